/*
 * Plain holder of BIOS identity strings, all null until set.
 */
namespace WGDevTools.model.SystemConfig
{
    public class BiosInfo
    {
        public string Caption { get; set; }

        public string Manufacturer { get; set; }

        public string SMBIOSBIOSVersion { get; set; }

        /// <summary>
        /// Major and minor versions are strings, not numbers.
        /// </summary>
        public string SMBIOSMajorVersion { get; set; }

        public string SMBIOSMinorVersion { get; set; }
    }
}
