/*
 * One memory module.
 */
namespace WGDevTools.model.SystemConfig
{
    public class PhysicalMemory
    {
        public string BankLabel { get; set; }

        public string Manufacturer { get; set; }

        /// <summary>
        /// Speed is text while Capacity is numeric.
        /// </summary>
        public string Speed { get; set; }

        public long Capacity { get; set; }
    }
}
