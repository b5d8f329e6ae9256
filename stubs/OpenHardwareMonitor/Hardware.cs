// Stand-in for the OpenHardwareMonitor sensor library (namespace OpenHardwareMonitor.Hardware). The real one reads the
// devices through a kernel driver and is served by no registry. Only the members GameCheck calls; Open() finds no hardware.
using System;
using System.Collections.Generic;

namespace OpenHardwareMonitor.Hardware
{
    public delegate void HardwareEventHandler(IHardware hardware);

    public delegate void SensorEventHandler(ISensor sensor);

    public enum HardwareType { Mainboard, SuperIO, CPU, GpuNvidia, GpuAti, TBalancer, Heatmaster, HDD }

    public enum SensorType { Voltage, Clock, Temperature, Load, Fan, Flow, Control, Level, Factor, Power, Data, SmallData, Throughput }

    // The real one names a device or sensor by its path; the code only calls ToString().
    public class Identifier
    {
    }

    public struct SensorValue
    {
        public float Value { get; }
        public DateTime Time { get; }
    }

    public interface IHardware
    {
        string Name { get; }
        Identifier Identifier { get; }
        HardwareType HardwareType { get; }
        IHardware[] SubHardware { get; }
        ISensor[] Sensors { get; }
        void Update();
        string GetReport();
        event SensorEventHandler SensorAdded;
    }

    public interface ISensor
    {
        IHardware Hardware { get; }
        SensorType SensorType { get; }
        Identifier Identifier { get; }
        string Name { get; }
        int Index { get; }
        bool IsDefaultHidden { get; }
        float? Value { get; }
        float? Min { get; }
        float? Max { get; }
        IEnumerable<SensorValue> Values { get; }
        void ResetMin();
        void ResetMax();
    }

    public class Computer
    {
        public bool MainboardEnabled { get; set; }
        public bool CPUEnabled { get; set; }
        public bool GPUEnabled { get; set; }
        public bool HDDEnabled { get; set; }
        public bool RAMEnabled { get; set; }
        public bool FanControllerEnabled { get; set; }

        // Without the driver no device is ever found, so the list stays empty and nothing is added later.
        public IHardware[] Hardware { get; } = new IHardware[0];

        public event HardwareEventHandler HardwareAdded { add { } remove { } }

        public void Open()
        {
        }

        public void Close()
        {
        }

        // No hardware is found, so there is nothing to report.
        public string GetReport()
        {
            return string.Empty;
        }
    }
}
