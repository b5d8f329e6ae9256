/*
 * Builds a tree node for an OpenHardwareMonitor hardware item and keeps it growing. The
 * constructor copies the name, identifier and type, and adds a child node for each sub-hardware
 * item. It then groups sensors under one node per sensor type, in sensor-type order. Later sensors
 * arrive through the hardware's SensorAdded event and are grouped the same way. Each add first
 * checks identifiers, so repeats are skipped, and any exception during an add is swallowed.
 */
using OpenHardwareMonitor.Hardware;
using System;
using System.Linq;

namespace TalnoNor.Model.SensorsConfig
{
    public class HardwareNode : Node
    {

        public HardwareNode(IHardware hardware)
            : base(hardware.Name)
        {
            this.hardware = hardware;
            this.Identifier = hardware.Identifier.ToString();
            HardwareType = hardware.HardwareType.ToString();


            if (hardware.SubHardware != null)
            {
                foreach (var sub in hardware.SubHardware)
                {
                    HardwareAdded(sub);
                }
            }
            // Sorting by type makes the initial group nodes appear in SensorType order, while a
            // group first created by a later sensor is appended at the end.
            foreach (ISensor sensor in hardware.Sensors.OrderBy(s => s.SensorType))
                SensorAdded(sensor);

            // The handler is attached only after the initial pass, so sensors that already exist
            // are not added a second time through the event.
            hardware.SensorAdded += SensorAdded;
        }

        private IHardware hardware;

        string hardwareType;
        public string HardwareType
        {
            get { return hardwareType; }
            set
            {
                hardwareType = value;
                RaisePropertyChanged("HardwareType");
            }
        }

        private void HardwareAdded(IHardware hardware)
        {
            try
            {
                var node = Nodes.FirstOrDefault(n => n.Identifier == hardware.Identifier.ToString());
                if (node == null)
                    Nodes.Add(new HardwareNode(hardware));
            }
            catch (Exception) { }
        }

        private void SensorAdded(ISensor sensor)
        {
            try
            {
                if (sensor.IsDefaultHidden)
                    return;
                // Temperature sensors whose names contain "Temperature #" are dropped, and the
                // type is matched by its text name.
                if (sensor.SensorType.ToString().Equals("Temperature") && sensor.Name.Contains("Temperature #"))
                    return;
                Node sensorTypeNode = Nodes.FirstOrDefault(n => n is SensorTypeNode && ((SensorTypeNode)n).SensorType == sensor.SensorType.ToString());
                if (sensorTypeNode != null)
                {
                    var node = sensorTypeNode.Nodes.FirstOrDefault(n => n.Identifier == sensor.Identifier.ToString());
                    if (node == null)
                        sensorTypeNode.Nodes.Add(new SensorNode(sensor));
                }
                else
                {
                    // The first sensor of a type creates its group node and is added without a
                    // duplicate check, because the group is new.
                    sensorTypeNode = new SensorTypeNode(sensor.SensorType);
                    sensorTypeNode.Nodes.Add(new SensorNode(sensor));
                    Nodes.Add(sensorTypeNode);
                }
            }
            catch (Exception) { }
        }
    }
}
