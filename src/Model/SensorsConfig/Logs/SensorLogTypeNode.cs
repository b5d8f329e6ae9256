/*
 * Groups the logged sensors of one type under a single tree node and writes that group as a header
 * line followed by one report line per sensor. The constructor keeps the raw type string, which
 * the hardware node matches against, and replaces the display name with a plural label. An
 * unrecognised type keeps the raw string as its name.
 */
using System;

namespace TalnoNor.Model.SensorsConfig.Logs
{
    /// <summary>
    /// Вывод отчёта по датчику
    /// </summary>
    class SensorLogTypeNode : Node
    {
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

        public SensorLogTypeNode(string sensorType)
            : base(sensorType)
        {
            this.SensorType = sensorType;

            // Data and SmallData both become Data, so one hardware node can show two groups with
            // the same label that stay separate by SensorType.
            switch (sensorType)
            {
                case "Voltage":
                    Name = "Voltages";
                    break;
                case "Clock":
                    Name = "Clocks";
                    break;
                case "Temperature":
                    Name = "Temperatures";
                    break;
                case "Load":
                    Name = "Load";
                    break;
                case "Fan":
                    Name = "Fans";
                    break;
                case "Flow":
                    Name = "Flows";
                    break;
                case "Control":
                    Name = "Controls";
                    break;
                case "Level":
                    Name = "Levels";
                    break;
                case "Factor":
                    Name = "Factors";
                    break;
                case "Power":
                    Name = "Powers";
                    break;
                case "Data":
                    Name = "Data";
                    break;
                case "SmallData":
                    Name = "Data";
                    break;
                case "Throughput":
                    Name = "Throughput";
                    break;
                    
            }
        }
        /// <summary>
        /// Вывод отчёта по датчикам
        /// "{0}  {1,-18} : {2,20:G6} {3,20:G6} {4,20:G6} {5,20:G6}"
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public override string Report(string space = " ")
        {
            string result = string.Empty;
            try
            {
                // The header's name column is 18 wide against 16 in sensor lines, and its last
                // four columns print literal labels instead of readings.
                result = string.Format("{0}  {1,-18} : {2,20:G6} {3,20:G6} {4,20:G6} {5,20:G6}",
                    space, Name, "Value", "Min", "Max", "Avrg") + Environment.NewLine;
                if (Nodes != null)
                {
                    foreach (var subH in Nodes)
                    {
                        // Each child gets the indent doubled, so the default single space becomes
                        // two, and a deeper call would pass four.
                        result += subH.Report(space + space);
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
