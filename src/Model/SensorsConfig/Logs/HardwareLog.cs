/*
 * Turns a sensor log stored as JSON bytes into a tree of display nodes and a plain-text report.
 * GetHardwares deserializes the bytes into HardwareLog records and wraps each one in a
 * HardwareLogNode. That constructor recursively builds child nodes for sub-hardware and groups the
 * visible sensors under one SensorLogTypeNode per sensor type. GetStringReport calls GetHardwares
 * and joins the Report output of each top-level node. Failures are swallowed: an error in one
 * child drops that child, and a deserialization failure is written to the log file and yields an
 * empty collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using TalnoNor.Manager;
using WGDevTools.model;

namespace TalnoNor.Model.SensorsConfig.Logs
{
    /// <summary>
    /// модель железа содержащиеся в логе датиков
    /// </summary>
    [DataContract]
    public class HardwareLog
    {
        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string HardwareType { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public List<HardwareLog> SubHardware { get; set; }
        [DataMember]
        public List<SensorLog> Sensors { get; set; }

        /// <summary>
        /// Starts both lists empty so code that creates a record here can iterate them without null
        /// checks.
        /// </summary>
        public HardwareLog()
        {
            SubHardware = new List<HardwareLog>();
            Sensors = new List<SensorLog>();
        }
    }

    /// <summary>
    /// Отображение железа в логе датчиков
    /// </summary>
    public class HardwareLogNode : Node
    {
        private HardwareLog hardware;

        /// <summary>
        /// Builds the whole subtree at once, sub-hardware first and then sensors, so child hardware
        /// nodes come before sensor-type groups in Nodes. Identifier, HardwareType and Sensors are
        /// read with no null check, so a record missing any of them throws here.
        /// </summary>
        public HardwareLogNode(HardwareLog hardware)
            : base(hardware.Name)
        {
            this.hardware = hardware;
            this.Identifier = hardware.Identifier.ToString();
            this.HardwareType = hardware.HardwareType.ToString();

            // SubHardware is null-checked but Sensors is not, so a null sensor list ends
            // construction with an exception.
            if (hardware.SubHardware != null)
            {
                foreach (var subH in hardware.SubHardware)
                {
                    HardwareAdded(subH);
                }
            }

            foreach (var s in hardware.Sensors)
            {
                SensorAdded(s);
            }
        }

        private string hardwareType;

        public string HardwareType
        {
            get
            {
                return hardwareType;
            }
            set
            {
                this.hardwareType = value;
                RaisePropertyChanged("HardwareType");
            }
        }

        /// <summary>
        /// Adds a child node only when no existing node has the same identifier, so a repeated
        /// sub-hardware entry appears once. Any exception, such as a null identifier, is swallowed
        /// and drops just that child.
        /// </summary>
        private void HardwareAdded(HardwareLog hardware)
        {
            try
            {
                if (Nodes.FirstOrDefault(n => n.Identifier == hardware.Identifier.ToString()) == null)
                {
                    Nodes.Add(new HardwareLogNode(hardware));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hidden sensors are skipped. Otherwise the sensor goes into the group whose SensorType
        /// equals its own, and that group is created and appended the first time the type appears.
        /// Within a group, a sensor whose identifier is already present is ignored. Example: two
        /// Temperature sensors and one Fan sensor give two groups, Temperatures with two nodes and
        /// Fans with one.
        /// </summary>
        private void SensorAdded(SensorLog sensor)
        {
            try
            {
                if (sensor.IsDefaultHidden)
                {
                    return;
                }

                Node sensorTypeNode = Nodes.FirstOrDefault(n => n is SensorLogTypeNode && ((SensorLogTypeNode)n).SensorType == sensor.SensorType.ToString());
                if (sensorTypeNode != null)
                {
                    if (sensorTypeNode.Nodes.FirstOrDefault(n => n.Identifier == sensor.Identifier.ToString()) == null)
                        sensorTypeNode.Nodes.Add(new SensorLogNode(sensor));
                }
                else
                {
                    sensorTypeNode = new SensorLogTypeNode(sensor.SensorType);
                    sensorTypeNode.Nodes.Add(new SensorLogNode(sensor));
                    Nodes.Add(sensorTypeNode);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///  вытаскиваем отчёт историй датчиков из данных
        /// </summary>
        /// <param name="hwData"></param>
        /// <returns></returns>
        public static string GetStringReport(byte[] hwData)
        {
            string report = string.Empty;
            try
            {
                // An empty result and a failed parse both return an empty string, so callers
                // cannot tell them apart.
                var hardwareNodes = GetHardwares(hwData);

                if (hardwareNodes != null && hardwareNodes.Count > 0)
                {
                    foreach (var model in hardwareNodes)
                    {
                        report += model.Report();
                    }
                    return report;
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }



        /// <summary>
        /// Returns a new collection on every call. It is empty when the bytes hold no list or
        /// parsing fails. If a constructor throws part-way through the loop, the nodes added before
        /// it stay in the collection.
        /// </summary>
        public static ObservableCollection<HardwareLogNode> GetHardwares(byte[] hwData)
        {
            var collection= new ObservableCollection<HardwareLogNode>();
            try
            {
                var hardwareLogs = Serialize.DeserializeJson<List<HardwareLog>>(hwData);

                if (hardwareLogs != null)
                { 
                    foreach (HardwareLog h in hardwareLogs)
                    {
                        HardwareLogNode hw = new HardwareLogNode(h);
                        collection.Add(hw);
                    }
                }
            }
            catch (Exception e)
            {
                // The message and stack trace go to the log file instead of propagating to the
                // caller.
                Logging.AddLogToFile(string.Format("{0} - Ошибка при открытии лога датчиков из отчета : {1}" + Environment.NewLine,
                    DateTime.Now.ToString(),
                    e.Message + "|" + e.StackTrace));
            }
            return collection;
        }
    }
}
