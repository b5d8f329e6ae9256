/*
 * One logical volume: identity strings, numeric type codes and free and total space.
 */
namespace WGDevTools.model.SystemConfig
{
    public class LogicalDiskInfo
    {
        public string DriveName { get; set; }

        public string DeviceId { get; set; }

        public string FileSystem { get; set; }

        public string VolumeName { get; set; }

        public string VolumeSerial { get; set; }

        public bool DriveCompressed { get; set; }

        /// <summary>
        /// DriveType and DriveMediaType are raw integer codes, and no mapping to names is given
        /// here.
        /// </summary>
        public int DriveType { get; set; }

        public int DriveMediaType { get; set; }

        /// <summary>
        /// FreeSpace and TotalSpace are longs; the class does not check FreeSpace against
        /// TotalSpace.
        /// </summary>
        public long FreeSpace { get; set; }

        public long TotalSpace { get; set; }
    }
}
