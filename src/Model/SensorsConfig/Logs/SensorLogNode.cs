/*
 * Presents one logged sensor as a tree node that shows its current, minimum, maximum and average
 * readings as text with units, and writes it as one line of a text report. The constructor copies
 * identity fields from the SensorLog, chooses a format string from the sensor type and then calls
 * Update to raise change notifications. Every displayed value goes through ValueToString, so it
 * uses that format. Temperature sensors get special handling that ignores zero readings in the
 * history.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoNor.Model.SensorsConfig.Logs
{
    /// <summary>
    /// отображение основных параметров датчиков, как в агенте,
    /// + история 
    /// + AVrg
    /// </summary>
    class SensorLogNode : Node
    {
        /// <summary>
        /// Composite format chosen in the constructor from the sensor type; it is empty for
        /// unrecognised types.
        /// </summary>
        private string format;
        private SensorLog sensor;

        private int index;
        public int Index
        {
            get { return index; }
            set { index = value; RaisePropertyChanged("Index"); }
        }


        /// <summary>
        /// For Temperature, a missing or zero current reading is replaced by the last positive
        /// history value. Example: a reading of 0 with history 41, 0, 43.5 shows 43.5 °C. If no
        /// history point is positive, Last throws, the exception is swallowed and the raw reading
        /// is shown.
        /// </summary>
        public string Value
        {
            get
            {
                try
                {
                    if (SensorType == "Temperature")
                    {
                        if (!sensor.Value.HasValue || sensor.Value==0)
                        {
                            if (sensor.Values!=null 
                                && sensor.Values.Count>0) 
                               return ValueToString(sensor.Values.Where(s => s.Value > 0).Last().Value); 
                        }
                    }
                }
                catch (Exception)
                {
                }
                return ValueToString(sensor.Value);
            }
        }

        /// <summary>
        /// Min and Max fall back to the current reading when no extreme was logged, so they show a
        /// dash only when both are missing.
        /// </summary>
        public string Min
        {
            get
            {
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

        /// <summary>
        /// Averages the whole history; for Temperature only positive points count, so zero readings
        /// do not pull it down. Example: history 40, 0, 44 averages 42 for Temperature and 28 for
        /// other types. With no positive temperature points Average throws, and the current reading
        /// is shown instead.
        /// </summary>
        public string Avrg
        {
            get
            {
                try
                {
                    if (sensor.Values != null && sensor.Values.Count > 0)
                    {
                        if (SensorType == "Temperature")
                        {
                            return ValueToString(sensor.Values.Where(s => s.Value > 0).Average(s => s.Value));
                        }
                        return ValueToString(sensor.Values.Average(s => s.Value));
                    }
                }
                catch (Exception)
                {
                }
                return ValueToString(sensor.Value);
            }
        }

        public IEnumerable<SensorValue> Values
        {
            get
            {
                return sensor.Values;
            }
        }

        private string sensorType;

        public string SensorType
        {
            get
            {
                return sensorType;
            }
            set
            {
                sensorType = value;
                RaisePropertyChanged("SensorType");
            }
        }

        /// <summary>
        /// A record with a null Identifier or SensorType throws here; SensorAdded in the hardware
        /// node catches this and drops the sensor.
        /// </summary>
        public SensorLogNode(SensorLog sensor)
            : base(sensor.Name)
        {
            this.sensor = sensor;
            this.Identifier = sensor.Identifier.ToString();
            this.SensorType = sensor.SensorType.ToString();
            this.Visible = !sensor.IsDefaultHidden;
            this.Index = sensor.Index;

            // Picks decimal places and a unit per type; Control and Level share the percentage
            // format of Load. Example: a Voltage of 1.25 renders as 1.250 V.
            switch (sensor.SensorType)
            {
                case "Voltage":
                    format = "{0:F3} V";
                    break;
                case "Temperature":
                    format = "{0:F1} °C";
                    break;
                case "Clock":
                    format = "{0:F1} MHz";
                    break;
                case "Load":
                    format = "{0:F1} %";
                    break;
                case "Fan":
                    format = "{0:F0} RPM";
                    break;
                case "Flow":
                    format = "{0:F0} L/h";
                    break;
                case "Control":
                    format = "{0:F1} %";
                    break;
                case "Level":
                    format = "{0:F1} %";
                    break;
                case "Power":
                    format = "{0:F1} W";
                    break;
                case "Data":
                    format = "{0:F1} GB";
                    break;
                case "SmallData":
                    format = "{0:F1} MB";
                    break;
                case "Factor":
                    format = "{0:F3}";
                    break;
                case "Throughput":
                    format = "{0:F1} MB/s";
                    break;
                default:
                    format = "";
                    break;
            }

            Update();
        }



        /// <summary>
        /// A missing value shows as a dash. With the empty format of an unrecognised type,
        /// string.Format returns an empty string, so such sensors show blank text.
        /// </summary>
        public string ValueToString(float? value)
        {
            if (value.HasValue)
            {
                return string.Format(format, value);
            }
            else
            {
                return "-";
            }
        }
        /// <summary>
        /// Only raises notifications so bindings read the computed properties again; nothing is
        /// reloaded from the sensor record.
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

        /// <summary>
        /// Текстовый отчёт по датчику:
        /// "{0}  {1,-16} : {2,20:G6} {3,20:G6} {4,20:G6} {5,20:G6}"
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public override string Report(string space = " ")
        {
            string result = string.Empty;
            try
            {
                // Value, Min, Max and Avrg are already formatted strings, so the G6 specifier has
                // no effect on them. Only the width of 20 applies and right-aligns each column.
                // Name is left-aligned in 16 characters.
                result = string.Format("{0}  {1,-16} : {2,20:G6} {3,20:G6} {4,20:G6} {5,20:G6}",
                    space, Name, Value, Min, Max, Avrg) + Environment.NewLine;

            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
