/*
 * One video card's details, mostly strings plus a numeric memory size and a load flag.
 */
namespace WGDevTools.model.SystemConfig
{
    public class VideoCardInfo
    {
        public string CardName { get; set; }

        public string VideoProcessor { get; set; }

        public string PNPDeviceId { get; set; }

        public string DriverVersion { get; set; }

        public string DriverDate { get; set; }

        public string Status { get; set; }

        public string VideoModeDescription { get; set; }

        /// <summary>
        /// DisplayMemory and DedicatedMemory are strings beside the numeric CardMemory, and nothing
        /// keeps them consistent.
        /// </summary>
        public string DisplayMemory { get; set; }

        public string DedicatedMemory { get; set; }

        public long CardMemory { get; set; }

        /// <summary>
        /// Defaults to false until a producer sets it.
        /// </summary>
        public bool IsLoaded { get; set; }
    }
}
