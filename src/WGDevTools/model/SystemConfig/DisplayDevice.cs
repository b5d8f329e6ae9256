/*
 * One display adapter with its monitor, held only as strings. Memory sizes, modes, dates and
 * statuses all need parsing before any comparison or arithmetic.
 */
namespace WGDevTools.model.SystemConfig
{
    public class DisplayDevice
    {
        /// <summary>
        /// Adapter identity fields follow, then memory, then the monitor.
        /// </summary>
        public string CardName { get; set; }

        public string Manufacturer { get; set; }

        public string ChipType { get; set; }

        public string DACType { get; set; }

        public string DeviceKey { get; set; }

        /// <summary>
        /// Display, dedicated and shared memory are three separate strings, and the class does not
        /// keep any sum between them.
        /// </summary>
        public string DisplayMemory { get; set; }

        public string DedicatedMemory { get; set; }

        public string SharedMemory { get; set; }

        /// <summary>
        /// CurrentMode, NativeMode and MonitorMaxRes are free text, so matching one against another
        /// means parsing both.
        /// </summary>
        public string CurrentMode { get; set; }

        public string MonitorName { get; set; }

        public string MonitorModel { get; set; }

        public string MonitorId { get; set; }

        public string NativeMode { get; set; }

        public string OutputType { get; set; }

        public string MonitorMaxRes { get; set; }

        /// <summary>
        /// Driver fields, including DriverDate, are strings, so ordering them by date requires
        /// parsing.
        /// </summary>
        public string DriverName { get; set; }

        public string DriverFileVersion { get; set; }

        public string DriverVersion { get; set; }

        public string DriverLanguage { get; set; }

        public string DDIVersion { get; set; }

        public string DriverModel { get; set; }

        public string DriverDate { get; set; }

        public string DeviceIdentifier { get; set; }

        /// <summary>
        /// The trailing status fields are text as given, not flags.
        /// </summary>
        public string D3D9Overlay { get; set; }

        public string DXVAHD { get; set; }

        public string DDrawStatus { get; set; }

        public string D3DStatus { get; set; }

        public string AGPStatus { get; set; }
    }
}
