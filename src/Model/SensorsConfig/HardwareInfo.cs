/*
 * Reads PC hardware sensors through the OpenHardwareMonitor Computer and exposes them to bound UI
 * as observable collections, plus static helpers that turn the current readings into reports and
 * serializable logs. Open creates the shared static Computer, routes CPU, GPU and mainboard
 * devices into their view collections and a sensor tree, subscribes to devices and sensors that
 * appear later, and starts a one-second timer. Each tick refreshes the library's hardware first
 * and then the view models, so the views read fresh values. Close stops the timer and closes the
 * Computer. The static helpers work only after Open has set ComputerInfo.
 */
using OpenHardwareMonitor.Hardware;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using TalnoNor.Manager;
using TalnoNor.Model.SensorsConfig.Logs;
using WGDevTools.model;

namespace TalnoNor.Model.SensorsConfig
{
	public class HardwareInfo : ViewModelNotify
	{
		/// <summary>
		/// Static, so every instance and the static report and log helpers share the Computer from
		/// the latest Open; while it is null, GetHWReport and GetDisksSmart return null and
		/// GetHardwareLog() returns an empty list.
		/// </summary>
		public static OpenHardwareMonitor.Hardware.Computer ComputerInfo { get; set; }
		/// <summary>
		/// Chosen in Open; when non-null, adds to the bound collections run through it so they
		/// change on its thread, not the timer's thread.
		/// </summary>
		private Dispatcher dispatcher { get; set; }

		/// <summary>
		/// Drives UpdateSensors; idle until Open and again after Close.
		/// </summary>
		private Timer UpdateTimer { get; set; }
		private bool isLoaded;

		private ObservableCollection<HardwareNode> hardwareNodes { get; set; }
		public ObservableCollection<HardwareNode> HardwareNodes
		{
			get { return hardwareNodes; }
			set 
			{
				hardwareNodes = value;
				RaisePropertyChanged("HardwareNodes");
			}
		}
		private ObservableCollection<HardwareView> mainboardHardwares { get; set; }
		public ObservableCollection<HardwareView> MainboardHardwares
		{
			get { return mainboardHardwares; }
			set
			{
				mainboardHardwares = value;
				RaisePropertyChanged("MainboardHardwares");
			}
		}

		private ObservableCollection<HardwareView> cpuHardwares { get; set; }
		public ObservableCollection<HardwareView> CPUHardwares
		{
			get { return cpuHardwares; }
			set
			{
				cpuHardwares = value;
				RaisePropertyChanged("CPUHardwares");
			}
		}

		private ObservableCollection<HardwareView> gpuHardwares { get; set; }
		public ObservableCollection<HardwareView> GPUHardwares
		{
			get { return gpuHardwares; }
			set
			{
				gpuHardwares = value;
				RaisePropertyChanged("GPUHardwares");
			}
		}
		public bool IsLoaded
		{
			get { return isLoaded; }
			set 
			{
				isLoaded = value; 
				RaisePropertyChanged("IsLoaded");
			}
		}
		public HardwareInfo()
		{
			IsLoaded = false;
			// A due time of Timeout.Infinite keeps the callback from firing until Open calls
			// Change(0, 1000); the 1000 ms period is stored but takes effect only at that call.
			UpdateTimer = new Timer(new TimerCallback(UpdateSensors), new object(), Timeout.Infinite, 1000);
			CPUHardwares = new ObservableCollection<HardwareView>();
			GPUHardwares = new ObservableCollection<HardwareView>();
			MainboardHardwares = new ObservableCollection<HardwareView>();
			HardwareNodes = new ObservableCollection<HardwareNode>();
		}
		#region "Logs"

		/// <summary>
		/// JSON text of the snapshot that GetHardwareLog() builds from the live Computer.
		/// </summary>
		public static string GetStringHardwareLog()
		{
			return Serialize.SerializeJsonToString(GetHardwareLog());
		}

		public static byte[] GetByteHardwareLog()
		{
			return Serialize.SerializeJsonToByte(GetHardwareLog());
		}

		/// <summary>
		/// Returns the library's full text report with every occurrence of the fixed prefix
		/// removed, or null when the Computer is not open or the report throws.
		/// </summary>
		public static string GetHWReport()
		{
			try
			{
				if (ComputerInfo != null)
				{
					var str = ComputerInfo.GetReport();
					return str.Replace("Open Hardware Monitor ", string.Empty);
				}
			}
			catch (Exception ex)
			{
				// Errors here go to a log file in the application's base directory instead of
				// through Logging, and the method then returns null.
				File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameCheckError.log"), 
					string.Format("{0} - Ошибка при получении репорта для датчиков : {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
			}
			return null;
		}

		/// <summary>
		/// Concatenates the report of each HDD-type device, each followed by a separator line. With
		/// no disks the result is an empty string; null means no Computer or a failure.
		/// </summary>
		public static string GetDisksSmart()
		{
			var smart = string.Empty;
			try
			{
				if (ComputerInfo != null)
				{
					foreach (var hardware in ComputerInfo.Hardware.Where(h => h.HardwareType == HardwareType.HDD))
					{
						smart += hardware.GetReport() + AddSeparator();
					}
					return smart;
				}
			}
			catch (Exception ex)
			{
				File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameCheckError.log"),
					string.Format("{0} - Ошибка при получении SMART : {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
			}
			
			return null;
		}

		/// <summary>
		/// Rebuilds log tree nodes from serialized bytes. Returns null when deserialization yields
		/// null or throws, so callers must tell null apart from an empty collection.
		/// </summary>
		public static ObservableCollection<HardwareLogNode> GetHardwareLog(byte[] hwData)
		{
			try
			{
				var logNodeCol = new ObservableCollection<HardwareLogNode>();
				var hardwarelogs = Serialize.DeserializeJson<List<HardwareLog>>(hwData);
				if (hardwarelogs != null)
				{
					foreach (var hardwarelog in hardwarelogs)
					{
						var logNode = new HardwareLogNode(hardwarelog);
						logNodeCol.Add(logNode);
					}
				}
				else
				{
					return null;
				}
				return logNodeCol;
			}
			catch (Exception ex)
			{
				Logging.AddLogToFile(string.Format("{0} - Ошибка при открытии лога датчиков из отчета : {1}" + 
					Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
			}
			return null;
		}

		/// <summary>
		/// Copies the live device tree into plain HardwareLog and SensorLog objects, including each
		/// sensor's stored history, so it can be serialized.
		/// </summary>
		public static List<HardwareLog> GetHardwareLog()
		{
			var hardwarelogsCol = new List<HardwareLog>();
			try
			{
				if (ComputerInfo != null && ComputerInfo.Hardware != null)
				{
					foreach (var hardware in ComputerInfo.Hardware)
					{
						var hardwarelog = new HardwareLog
						{
							Name = hardware.Name,
							Identifier = hardware.Identifier.ToString(),
							HardwareType = hardware.HardwareType.ToString(),
						};
						// Only one level of sub-hardware is copied; deeper sub-hardware is not
						// walked.
						if (hardware.SubHardware != null)
						{
							foreach (var subhard in hardware.SubHardware)
							{
								var subHardwarelog = new HardwareLog
								{
									Name = subhard.Name,
									Identifier = subhard.Identifier.ToString(),
									HardwareType = subhard.HardwareType.ToString(),
								};
								// Sensors are sorted by type so each device's log groups voltages,
								// temperatures and the rest together.
								foreach (var sensor in subhard.Sensors.OrderBy(s => s.SensorType))
								{
									var sensorlog = new SensorLog
									{
										Name = sensor.Name,
										Identifier = sensor.Identifier.ToString(),
										Index = sensor.Index,
										IsDefaultHidden = sensor.IsDefaultHidden,
										Min = sensor.Min,
										Max = sensor.Max,
										SensorType = sensor.SensorType.ToString(),
										Value = sensor.Value,
										Parent = sensor.Hardware.Identifier.ToString(),
									};

									// Copies every stored sample with its timestamp, not just the
									// current value.
									foreach (var value in sensor.Values)
									{
										sensorlog.Values.Add(new Logs.SensorValue(value.Value, value.Time));
									}

									subHardwarelog.Sensors.Add(sensorlog);
								}
								hardwarelog.SubHardware.Add(subHardwarelog);
							}
						}

						foreach (var sensor in hardware.Sensors.OrderBy(s => s.SensorType))
						{
							var sensorlog = new SensorLog
							{
								Name = sensor.Name,
								Identifier = sensor.Identifier.ToString(),
								Index = sensor.Index,
								IsDefaultHidden = sensor.IsDefaultHidden,
								Min = sensor.Min,
								Max = sensor.Max,
								SensorType = sensor.SensorType.ToString(),
								Value = sensor.Value,
								Parent = sensor.Hardware.Identifier.ToString(),
							};

							foreach (var value in sensor.Values)
							{
								sensorlog.Values.Add(new Logs.SensorValue(value.Value, value.Time));
							}

							hardwarelog.Sensors.Add(sensorlog);
						}
						hardwarelogsCol.Add(hardwarelog);
					}
				}
			}
			catch (Exception ex)
			{
				Logging.AddLogToFile(string.Format("{0} - Ошибка при сохранении лога датчиков : {1}" +
					Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
			}
			// After an exception the list holds whatever devices were finished before it, not
			// null.
			return hardwarelogsCol;
		}

		#endregion

		/// <summary>
		/// A null dispatcher falls back to the application's dispatcher, so calling Open before a
		/// WPF Application exists throws and is only logged.
		/// </summary>
		public void Open(Dispatcher dispatcher = null)
		{
			try
			{
				if (dispatcher != null)
					this.dispatcher = dispatcher;
				else
					this.dispatcher = Application.Current.Dispatcher;

				// Replaces the shared static Computer; the static helpers read this new instance
				// from now on.
				ComputerInfo = new Computer();

				ComputerInfo.Open();

				// The device groups are enabled after Open, and the initial routing below reads
				// whatever Hardware the Computer lists at that point.
				ComputerInfo.MainboardEnabled = true;
				ComputerInfo.CPUEnabled = true;
				ComputerInfo.GPUEnabled = true;

				ComputerInfo.HDDEnabled = true;
				ComputerInfo.RAMEnabled = true;
				ComputerInfo.FanControllerEnabled = true;

				// CPUs are routed before the mainboard on purpose: mainboard fan sensors are
				// attached to views already in CPUHardwares, so the CPU views must exist first.
				if (ComputerInfo.Hardware != null)
				{
					foreach (var hardware in ComputerInfo.Hardware.Where(h => h.HardwareType == HardwareType.CPU))
					{
						ComputerInfo_HardwareAdded(hardware);
					}
					foreach (var hardware in ComputerInfo.Hardware.Where(h => h.HardwareType == HardwareType.GpuAti || h.HardwareType == HardwareType.GpuNvidia))
					{
						ComputerInfo_HardwareAdded(hardware);
					}
					foreach (var hardware in ComputerInfo.Hardware.Where(h => h.HardwareType == HardwareType.Mainboard))
					{
						ComputerInfo_HardwareAdded(hardware);
					}
				}


				// Devices that appear from now on take the same path as the initial pass.
				ComputerInfo.HardwareAdded += ComputerInfo_HardwareAdded;
				// Closes the shared Computer when the Windows session ends.
				Microsoft.Win32.SystemEvents.SessionEnded += (a, c) =>
				{
					if (ComputerInfo != null)
						ComputerInfo.Close();
				};
				// Starts the refresh: first tick at once, then every 1000 ms.
				UpdateTimer.Change(0, 1000);
			}
			catch (Exception ex)
			{
				Logging.AddLogToFile(string.Format("{0} - Ошибка во время открытия и инициализации датчиков ПК : {1}" + 
					Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
			}

			// Runs even after a failure in the try block, so IsLoaded means Open has finished, not
			// that sensors are ready.
			IsLoaded = true;
		}

		/// <summary>
		/// Reset all hardware sensors
		/// </summary>
		public void Reset()
		{
			try
			{
				// Each device is updated first, then the min and max of its sensors and those of
				// its direct sub-hardware are cleared; any exception, including a null
				// ComputerInfo, is swallowed.
				foreach (IHardware hardware in ComputerInfo.Hardware)
				{
					hardware.Update();
					if (hardware.SubHardware != null)
					{
						foreach (IHardware subhard in hardware.SubHardware)
						{
							subhard.Update();
							foreach (ISensor sensor in subhard.Sensors)
							{
								sensor.ResetMin();
								sensor.ResetMax();
							}
						}
					}

					foreach (ISensor sensor in hardware.Sensors)
					{
						sensor.ResetMin();
						sensor.ResetMax();
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Initialize hardware sensors views
		/// </summary>
		private void InitializeHardwareNodes(IHardware hardware)
		{
			try
			{
				// Identifiers keep the tree to one node per device when the same hardware is
				// reported again.
				if(HardwareNodes.FirstOrDefault(h=> h.Identifier == hardware.Identifier.ToString()) == null)
				{
					var hwn = new HardwareNode(hardware);
					// The add runs on the dispatcher's thread because the collection is bound to
					// the UI; without a dispatcher it is added on the calling thread.
					if (dispatcher != null)
						dispatcher.Invoke(new Action(() => { HardwareNodes.Add(hwn); }));
					else
						HardwareNodes.Add(hwn);
				}
			}
			catch (Exception)
			{

			}
		}

		private static string AddSeparator()
		{
			// A newline, a line of 80 dashes, and a newline.
			return Environment.NewLine + string.Concat(Enumerable.Repeat("-", 80)) + Environment.NewLine;
		}

		/// <summary>
		/// Adds the device's node to the sensor tree, then routes it to its view collection by type
		/// and skips any whose identifier is already listed. Other hardware types get no view.
		/// </summary>
		private void ComputerInfo_HardwareAdded(IHardware hardware)
		{
			InitializeHardwareNodes(hardware);
			try
			{
				switch (hardware.HardwareType)
				{
					// Besides getting a view, the mainboard's existing sensors and those of its
					// sub-hardware are fed to Hardware_SensorAdded, and handlers are attached for
					// sensors added later.
					case HardwareType.Mainboard:
						if (MainboardHardwares.FirstOrDefault(h => h.Identifier == hardware.Identifier.ToString()) == null)
						{
							if (dispatcher != null)
								dispatcher.Invoke(new Action(() => { MainboardHardwares.Add(new HardwareView(hardware, dispatcher)); }));
							else
								MainboardHardwares.Add(new HardwareView(hardware, dispatcher));
						}
						foreach (ISensor sensor in hardware.Sensors)
						{
							Hardware_SensorAdded(sensor);
						}
						if (hardware.SubHardware != null)
						{
							foreach (var subhard in hardware.SubHardware)
							{
								foreach (ISensor sensor in subhard.Sensors)
								{
									Hardware_SensorAdded(sensor);
								}
								subhard.SensorAdded += Hardware_SensorAdded;
							}
						}
						hardware.SensorAdded += Hardware_SensorAdded;
						break;
					// CPU and GPU devices get a view only; their sensors are not sent to
					// Hardware_SensorAdded.
					case HardwareType.CPU:
						if (CPUHardwares.FirstOrDefault(h => h.Identifier == hardware.Identifier.ToString()) == null)
						{
							if (dispatcher != null)
								dispatcher.Invoke(new Action(() => { CPUHardwares.Add(new HardwareView(hardware, dispatcher)); }));
							else
								CPUHardwares.Add(new HardwareView(hardware, dispatcher));
						}
						break;
					case HardwareType.GpuAti:
					case HardwareType.GpuNvidia:
						if (GPUHardwares.FirstOrDefault(h => h.Identifier == hardware.Identifier.ToString()) == null)
						{
							if (dispatcher != null)
								dispatcher.Invoke(new Action(() => { GPUHardwares.Add(new HardwareView(hardware, dispatcher)); }));
							else
								GPUHardwares.Add(new HardwareView(hardware, dispatcher));
						}
						break;
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				Logging.AddLogToFile(string.Format("{0} - Ошибка во время добавления Hardware : {1}" + 
					Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
			}
		}

		private void Hardware_SensorAdded(ISensor sensor)
		{
			try
			{
				switch (sensor.SensorType)
				{
					case SensorType.Fan:
						// Only fan sensors whose name contains "fan" in any letter case are used;
						// other sensor types are ignored.
						if (sensor.Name.ToLower().Contains("fan"))
						{
							// Each matching sensor is added to every CPU view present at that
							// moment, with a resource key and the value 3000f passed through.
							foreach (var cpuhardware in CPUHardwares)
							{
								if (dispatcher != null)
									dispatcher.Invoke(new Action(() => { cpuhardware.AddExternalSensorView(sensor, "Message_Sensors_CPU_Fan_Speed", 3000f); }));
								else
									cpuhardware.AddExternalSensorView(sensor, "Message_Sensors_CPU_Fan_Speed", 3000f);
							}
						}
						break;
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				Logging.AddLogToFile(string.Format("{0} - Ошибка во время добавления Hardware_Sensor : {1}" + 
					Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
			}
		}

		/// <summary>
		/// Обновляет все датчики оборудования
		/// </summary>
		private void UpdateSensors(object state)
		{
			try
			{
				// Runs on a thread-pool thread once a second. The library's devices are refreshed
				// before the view models so the views read the new values.
				foreach (IHardware hardware in ComputerInfo.Hardware)
				{
					hardware.Update();

					if (hardware.SubHardware != null)
					{
						foreach (var subhard in hardware.SubHardware)
						{
							subhard.Update();
						}
					}
				}

				// CPU and GPU views and the sensor tree are refreshed here; an exception at any
				// point ends this tick, is logged, and the next tick tries again.
				foreach (var hw in CPUHardwares)
				{
					hw.Update();
				}

				foreach (var hw in GPUHardwares)
				{
					hw.Update();
				}

				foreach (var hw in HardwareNodes)
				{
					hw.Update();
				}
			}
			catch (Exception ex)
			{
				Logging.AddLogToFile(string.Format("{0} - Ошибка во время обновления датчиков ПК : {1}" + 
					Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
			}
		}

		public void Close()
		{
			try
			{
				// Stops further ticks; ComputerInfo stays set, so the static helpers keep using
				// the closed Computer.
				UpdateTimer.Change(Timeout.Infinite, 1000);
				if (ComputerInfo != null)
					ComputerInfo.Close();
			}
			catch (Exception)
			{
				
			}
		}
	}
}
