/*
 * Processor details, every one kept as a string.
 */
namespace WGDevTools.model.SystemConfig
{
    public class ProcessorInfo
    {
        public string Name { get; set; }

        /// <summary>
        /// Core and logical processor counts are strings, so parse them before doing arithmetic.
        /// </summary>
        public string NumberOfCores { get; set; }

        public string NumberOfLogicalProcessors { get; set; }

        public string ExtClock { get; set; }

        public string CurrentClockSpeed { get; set; }

        public string CurrentVoltage { get; set; }

        public string ProcessorFullName { get; set; }
    }
}
