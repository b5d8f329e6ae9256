/*
 * Details for one DirectX file, filled property by property.
 */
namespace WGDevTools.model.SystemConfig
{
    public class DirectXFileInfo
    {
        public string FilePath { get; set; }

        public string MachineType { get; set; }

        public string FileHash { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }

        public long Size { get; set; }

        /// <summary>
        /// Size defaults to 0, so a zero size alone cannot tell a missing file from an empty one;
        /// this flag carries that.
        /// </summary>
        public bool IsNotFound { get; set; }
    }
}
