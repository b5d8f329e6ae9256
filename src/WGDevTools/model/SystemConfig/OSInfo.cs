/*
 * Operating system identity as strings plus memory and paging figures as longs.
 */
namespace WGDevTools.model.SystemConfig
{
    public class OSInfo
    {
        public string Caption { get; set; }

        /// <summary>
        /// OSBit is a string, not a number or bool, so compare it as text.
        /// </summary>
        public string OSBit { get; set; }

        public string BuildNumber { get; set; }

        public string CSDVersion { get; set; }

        public string Version { get; set; }

        public string WindowsDirectory { get; set; }

        public string OSLanguage { get; set; }

        public string Locale { get; set; }

        /// <summary>
        /// The five size fields default to 0 and are not checked against one another; their unit is
        /// not set here.
        /// </summary>
        public long TotalVisibleMemorySize { get; set; }

        public long TotalVirtualMemorySize { get; set; }

        public long FreeVirtualMemorySize { get; set; }

        public long FreePhysicalMemorySize { get; set; }

        public long FreeSpaceInPagingFiles { get; set; }
    }
}
