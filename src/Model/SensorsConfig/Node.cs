/*
 * Builds the sensor tree shown in the UI: plain Node objects form a named hierarchy with
 * visibility, SensorNode wraps one library sensor and formats its live readings by sensor type,
 * and SensorTypeNode groups sensors under a readable type name. Update walks the tree downward; on
 * a SensorNode it raises change notifications so bindings re-read the formatted values. Report
 * renders the tree as indented text.
 */
using OpenHardwareMonitor.Hardware;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using WGDevTools.model;

namespace TalnoNor.Model.SensorsConfig
{
	public class Node : ViewModelNotify
	{
		public string Identifier { get; set; }
		private string name;
		public string Name
		{
			get { return name; }
			set
			{
				name = value;
				RaisePropertyChanged("Name");
			}
		}

		private Node parent;
		public Node Parent
		{
			get { return parent; }
			set
			{
				parent = value;
				RaisePropertyChanged("Parent");
			}
		}

		private ObservableCollection<Node> nodes;
		public ObservableCollection<Node> Nodes
		{
			get { return nodes; }
			set
			{
				nodes = value;
				RaisePropertyChanged("Nodes");
			}
		}

		private bool visible;
		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				RaisePropertyChanged("Visible");
			}
		}

		/// <summary>
		/// Nodes starts empty and nodes start visible, so a new node shows unless a subclass
		/// changes it.
		/// </summary>
		public Node(string name)
		{
			Name = name;
			Nodes = new ObservableCollection<Node>();
			Visible = true;
		}

		/// <summary>
		/// Recurses into every child; exceptions anywhere in the subtree are swallowed so one
		/// failing node does not stop the caller.
		/// </summary>
		public virtual void Update()
		{
			try
			{
				if (Nodes != null)
				{
					foreach (var node in Nodes)
					{
						node.Update();
					}
				}
			}
			catch (Exception)
			{
				
			}
		}

		/// <summary>
		/// The indent doubles per level: with the default " ", the root gets one space, its
		/// children two and grandchildren four, each line starting "+ " then the name.
		/// </summary>
		public virtual string Report(string space = " ")
		{
			var strRep = space + "+ " + Name + Environment.NewLine;

			try
			{
				if (Nodes != null)
				{
					foreach (var node in Nodes)
					{
						// The child's text already ends with a newline, so the extra one leaves a
						// blank line after each child.
						strRep += node.Report(space + space) + Environment.NewLine;
					}
				}
			}
			catch (Exception)
			{
				
			}

			return strRep;
		}
	}

	/// <summary>
	/// Keeps no copy of readings: Value, Min, Max and Avrg read the wrapped sensor on each get and
	/// format it with the unit chosen in the constructor.
	/// </summary>
	class SensorNode : Node
	{
		public int Index
		{
			get { return index; }
			set
			{
				index = value;
				RaisePropertyChanged("Index");
			}
		}

		public string Value
		{
			get
			{
				try
				{
					// A temperature of null or 0 is shown as the last positive sample in the
					// history; if no sample is positive, Last throws, the exception is caught and
					// the current value is shown instead.
					if (SensorType == "Temperature" && (sensor.Value == null || sensor.Value == 0))
					{
						if (sensor.Values != null && sensor.Values.Count() > 0)
						{
							var val = sensor.Values.Where(s => s.Value > 0).Last();
							return ValueToString(val.Value);
						}
					}
				}
				catch (Exception)
				{
					
				}

				return ValueToString(sensor.Value);
			}
		}

		public string Min
		{
			get
			{
				// Falls back to the current value when the sensor has no min yet; Max below does
				// the same.
				return ValueToString(sensor.Min.HasValue ? sensor.Min : sensor.Value);
			}
		}

		public string Max
		{
			get
			{
				return ValueToString(sensor.Max.HasValue ? sensor.Max : sensor.Value);
			}
		}

		public string Avrg
		{
			get
			{
				try
				{
					if (sensor.Values != null && sensor.Values.Count() > 0)
					{
						if (SensorType == "Temperature")
						{
							// Temperature averages skip zero and negative samples; if none remain,
							// Average throws and the catch leads to the current value.
							return ValueToString(sensor.Values.Where(s => s.Value > 0).Average(s => s.Value));
						}

						return ValueToString(sensor.Values.Average(s => s.Value));
					}
				}
				catch (Exception)
				{
					
				}

				// Reached when there is no history or averaging failed.
				return ValueToString(sensor.Value);
			}
		}

		public System.Collections.Generic.IEnumerable<SensorValue> Values
		{
			get
			{
				return sensor.Values;
			}
		}

		private string format;

		private ISensor sensor;

		private int index;

		private string sensorType;
		public string SensorType
		{
			get { return sensorType; }
			set
			{
				sensorType = value;
				RaisePropertyChanged("SensorType");
			}
		}

		public SensorNode(ISensor sensor)
			: base(sensor.Name)
		{
			this.sensor = sensor;
			Identifier = sensor.Identifier.ToString();
			SensorType = sensor.SensorType.ToString();
			Visible = !sensor.IsDefaultHidden;
			Index = sensor.Index;

			// Chooses the display unit and precision once; for example a Temperature of 45.27
			// later prints as "45.3 °C".
			switch (sensor.SensorType)
			{
				case OpenHardwareMonitor.Hardware.SensorType.Voltage:
					format = "{0:F3} V"; break;
				case OpenHardwareMonitor.Hardware.SensorType.Temperature:
					format = "{0:F1} °C"; break;
				case OpenHardwareMonitor.Hardware.SensorType.Clock:
					format = "{0:F1} MHz"; break;
				case OpenHardwareMonitor.Hardware.SensorType.Load:
					format = "{0:F1} %"; break;
				case OpenHardwareMonitor.Hardware.SensorType.Fan:
					format = "{0:F0} RPM"; break;
				case OpenHardwareMonitor.Hardware.SensorType.Flow:
					format = "{0:F0} L/h"; break;
				case OpenHardwareMonitor.Hardware.SensorType.Control:
					format = "{0:F1} %"; break;
				case OpenHardwareMonitor.Hardware.SensorType.Level:
					format = "{0:F1} %"; break;
				case OpenHardwareMonitor.Hardware.SensorType.Power:
					format = "{0:F1} W"; break;
				case OpenHardwareMonitor.Hardware.SensorType.Data:
					format = "{0:F1} GB"; break;
				case OpenHardwareMonitor.Hardware.SensorType.SmallData:
					format = "{0:F1} MB"; break;
				case OpenHardwareMonitor.Hardware.SensorType.Factor:
					format = "{0:F3}"; break;
				case OpenHardwareMonitor.Hardware.SensorType.Throughput:
					format = "{0:F1} MB/s"; break;
				default:
					// Unlisted types format to an empty string, while a missing value still prints
					// "-".
					format = ""; break;
            }

            // Raises the first change notifications so bindings read the values right after
            // construction.
            Update();
		}

		public string ValueToString(float? value)
		{
			if (value.HasValue)
				return string.Format(format, value);
			else
				return "-";
		}

		/// <summary>
		/// Raising the notifications is enough, since each getter reads the sensor live; the caller
		/// must update the hardware itself beforehand.
		/// </summary>
		public override void Update()
		{
			try
			{
				if (sensor != null)
				{
					RaisePropertyChanged("Value");
					RaisePropertyChanged("Min");
					RaisePropertyChanged("Max");
					RaisePropertyChanged("Avrg");
				}
			}
			catch (Exception)
			{
				
			}
		}
	}

	/// <summary>
	/// A grouping node under a device that holds sensors of one type.
	/// </summary>
	public class SensorTypeNode : Node
	{
		private string sensorType;
		public string SensorType
		{
			get { return sensorType; }
			set
			{
				sensorType = value;
				RaisePropertyChanged("SensorType");
			}
		}

		/// <summary>
		/// Sets only the name; SensorType stays null for nodes built this way.
		/// </summary>
		public SensorTypeNode(string name)
			: base(name)
		{
			
		}

		public SensorTypeNode(OpenHardwareMonitor.Hardware.SensorType sensorType)
			: base(sensorType.ToString())
		{
			SensorType = sensorType.ToString();
			switch (sensorType)
			{
				case OpenHardwareMonitor.Hardware.SensorType.Voltage:
					Name = "Voltages";
					break;
				case OpenHardwareMonitor.Hardware.SensorType.Clock:
					Name = "Clocks";
					break;
				case OpenHardwareMonitor.Hardware.SensorType.Temperature:
					Name = "Temperatures";
					break;
				case OpenHardwareMonitor.Hardware.SensorType.Load:
					Name = "Load";
					break;
				case OpenHardwareMonitor.Hardware.SensorType.Fan:
					Name = "Fans";
					break;
				case OpenHardwareMonitor.Hardware.SensorType.Flow:
					Name = "Flows";
					break;
				case OpenHardwareMonitor.Hardware.SensorType.Control:
					Name = "Controls";
					break;
				case OpenHardwareMonitor.Hardware.SensorType.Level:
					Name = "Levels";
					break;
				case OpenHardwareMonitor.Hardware.SensorType.Factor:
					Name = "Factors";
					break;
				case OpenHardwareMonitor.Hardware.SensorType.Power:
					Name = "Powers";
					break;
				case OpenHardwareMonitor.Hardware.SensorType.Data:
					Name = "Data";
					break;
				// Data and SmallData get the same name, so the two groups look alike in the tree.
				case OpenHardwareMonitor.Hardware.SensorType.SmallData:
					Name = "Data";
					break;
				case OpenHardwareMonitor.Hardware.SensorType.Throughput:
					Name = "Throughput";
					break;
				// Other types keep the enum name set by the base constructor.
				default:
					break;
			}
		}
	}
}
