/*
 * One physical drive, with its logical disks nested in an observable list that stays null until
 * assigned.
 */
using System.Collections.ObjectModel;

namespace WGDevTools.model.SystemConfig
{
    public class DiskDriveInfo
    {
        public string DeviceId { get; set; }

        public string Caption { get; set; }

        public string InterfaceType { get; set; }

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string SerialNumber { get; set; }

        public string MediaStatus { get; set; }

        /// <summary>
        /// Size is the only numeric field here; its unit is not fixed by this class.
        /// </summary>
        public long Size { get; set; }

        public ObservableCollection<LogicalDiskInfo> LogicalDiskInfoList { get; set; }
    }
}
