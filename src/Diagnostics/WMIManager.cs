/*
 * Collects hardware, operating-system, process and user details from WMI on the local machine and
 * turns them into the project's info objects or into plain strings. Each public method builds a
 * WQL query, runs it through GetManagementObjectSearcher or a default-scope searcher, and copies
 * properties through GetDataFromQueryobj, which turns a missing or null property into an empty
 * string. Single-object methods (OS, BIOS, motherboard) stop at the first instance, while list
 * methods add one entry per instance. GetMemoryInfo combines GetPhysicalMemory with
 * GetOperatingSystem, and GetSystemID hashes values that Identifier collects from five classes.
 * Most failures are written to the log and end in null, an empty value, or the entries collected
 * so far.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using TalnoNor.Components;
using TalnoNor.Localization;
using TalnoNor.Manager;
using WGDevTools.model.SystemConfig;

namespace TalnoNor.Diagnostics
{
    public class WMIManager
    {
        /// <summary>
        /// Reads one property as text and returns an empty string instead of throwing. The indexer
        /// throws for a property the class lacks, and ToString throws on a null value. Both
        /// exceptions are swallowed, so callers cannot tell "absent" from "empty" and can feed the
        /// result straight into TryParse.
        /// </summary>
        private static string GetDataFromQueryobj(ManagementObject queryObj, string propertyName)
        {
            string propertyValue = string.Empty;

            try
            {
                propertyValue = queryObj[propertyName].ToString();
            }
            catch (Exception)
            { }

            return propertyValue;
        }

        /// <summary>
        /// Builds a text table of running processes: a header row of localized column titles, then
        /// one row per process, sorted. Any exception drops everything already built and returns an
        /// empty string.
        /// </summary>
        public static string GetRuningProcesses()
        {
            string runingProcesses = string.Empty;

            try
            {
                List<string> processes = new List<string>();
                // Column widths: name left-aligned and padded to 25 characters, memory
                // right-aligned in 13, path right-aligned in 5. Longer values are not cut, so
                // columns can shift.
                runingProcesses += string.Format("{0,-25} \t {1,13} \t {2,5} \r\n", LocalizationManager.GetLocalizedString("Message_Process_Name"), LocalizationManager.GetLocalizedString("Message_Used_Memory"), LocalizationManager.GetLocalizedString("Message_Process_File_Name"));
                // Only the three columns the table needs are selected, which keeps each returned
                // object small when there are many processes.
                ManagementObjectSearcher searcher = GetManagementObjectSearcher(@"SELECT Name, ExecutablePath, WorkingSetSize FROM Win32_Process", @"\\.\root\CIMV2");
                foreach (var process in searcher.Get())
                {
                    string name = string.Empty;
                    string execPath = string.Empty;
                    long workingSetSize = 0;
                    
                    // Processes the caller may not inspect can report null Name or ExecutablePath.
                    // Those fields keep their empty defaults rather than throwing and aborting the
                    // whole table.
                    if(process["Name"] != null)
                        name = process["Name"].ToString();

                    // TryParse sets workingSetSize to 0 when parsing fails, so a null or
                    // unparseable size prints as 0.
                    if (process["WorkingSetSize"] != null && !long.TryParse(process["WorkingSetSize"].ToString(), out workingSetSize))
                        workingSetSize = 0;
                    
                    if(process["ExecutablePath"] != null)
                        execPath = process["ExecutablePath"].ToString();
                    
                    // WorkingSetSize is in bytes and integer division turns it into kilobytes
                    // before the suffix is appended. For example, 10485760 bytes gives 10485760 /
                    // 1024 = 10240.
                    processes.Add(string.Format("{0,-25} \t {1,13} \t {2,5} \r\n", name, ((workingSetSize/1024).ToString() + " КБ"), execPath));
                }

                // Rows are sorted as whole strings. The name is the first field, so the order is
                // effectively by process name, and the header is kept out of the sort because it
                // is added separately.
                processes.Sort();

                foreach (string process in processes)
                    runingProcesses += process;

                return runingProcesses;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Fills OSInfo from the first Win32_OperatingSystem instance and returns it straight away.
        /// It returns null when the query yields no instances or when an exception is logged.
        /// </summary>
        public static OSInfo GetOperatingSystem()
        {
            OSInfo info = new OSInfo();
            try
            {
                ManagementObjectSearcher searcher = GetManagementObjectSearcher(@"SELECT * FROM Win32_OperatingSystem", @"\\.\root\CIMV2");

                foreach (ManagementObject queryObj in searcher.Get())
                {
                    info.Caption = GetDataFromQueryobj(queryObj, "Caption");
                    info.OSBit = GetDataFromQueryobj(queryObj, "OSArchitecture");
                    info.BuildNumber = GetDataFromQueryobj(queryObj, "BuildNumber");
                    info.CSDVersion = GetDataFromQueryobj(queryObj, "CSDVersion");
                    info.Version = GetDataFromQueryobj(queryObj, "Version");
                    info.WindowsDirectory = GetDataFromQueryobj(queryObj, "WindowsDirectory");
                    info.OSLanguage = GetDataFromQueryobj(queryObj, "OSLanguage");
                    info.Locale = GetDataFromQueryobj(queryObj, "Locale");
                    // Each memory figure is parsed separately and becomes 0 when the text is empty
                    // or not a number. These values stay in the units WMI reports; GetMemoryInfo
                    // multiplies TotalVisibleMemorySize by 1024 to get bytes.
                    long memory = 0;
                    long.TryParse(GetDataFromQueryobj(queryObj, "TotalVisibleMemorySize"), out memory);
                    info.TotalVisibleMemorySize = memory;
                    memory = 0;
                    long.TryParse(GetDataFromQueryobj(queryObj, "TotalVirtualMemorySize"), out memory);
                    info.TotalVirtualMemorySize = memory;
                    memory = 0;
                    long.TryParse(GetDataFromQueryobj(queryObj, "FreeVirtualMemory"), out memory);
                    info.FreeVirtualMemorySize = memory;
                    memory = 0;
                    long.TryParse(GetDataFromQueryobj(queryObj, "FreePhysicalMemory"), out memory);
                    info.FreePhysicalMemorySize = memory;
                    memory = 0;
                    long.TryParse(GetDataFromQueryobj(queryObj, "FreeSpaceInPagingFiles"), out memory);
                    info.FreeSpaceInPagingFiles = memory;
                    return info;
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка во время получения данных о ОС : {1}" + Environment.NewLine, System.DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace), null);
                return null;
            }
            return null;
        }
        /// <summary>
        /// Binds a parsed WQL select query to an explicit scope. Every caller passes
        /// \\.\root\CIMV2, which is the CIMV2 namespace on the local machine.
        /// </summary>
        private static ManagementObjectSearcher GetManagementObjectSearcher(string queryString, string path)
        {
            SelectQuery q = new SelectQuery(queryString);
            return new ManagementObjectSearcher(new ManagementScope(path), q);
        }
        /// <summary>
        /// Same pattern as GetOperatingSystem: the first Win32_BIOS instance wins, and null means
        /// no instance or a logged failure.
        /// </summary>
        public static BiosInfo GetBios()
        {
            BiosInfo info = new BiosInfo();
            try
            {
                ManagementObjectSearcher searcher = GetManagementObjectSearcher(@"SELECT * FROM Win32_BIOS", @"\\.\root\CIMV2");

                foreach (ManagementObject queryObj in searcher.Get())
                {
                    info.Caption = GetDataFromQueryobj(queryObj, "Caption");
                    info.Manufacturer = GetDataFromQueryobj(queryObj, "Manufacturer");
                    info.SMBIOSBIOSVersion = GetDataFromQueryobj(queryObj, "SMBIOSBIOSVersion");
                    info.SMBIOSMajorVersion = GetDataFromQueryobj(queryObj, "SMBIOSMajorVersion");
                    info.SMBIOSMinorVersion = GetDataFromQueryobj(queryObj, "SMBIOSMinorVersion");
                    return info;
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка во время получения данных о BIOS : {1}" + Environment.NewLine, System.DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace), null);
                return null;
            }
            return null;
        }
        /// <summary>
        /// Returns the first Win32_BaseBoard instance, or null when there is none or after logging
        /// an exception.
        /// </summary>
        public static MotherBoardInfo GetMotherboard()
        {
            MotherBoardInfo info = new MotherBoardInfo();
            try
            {
                ManagementObjectSearcher searcher = GetManagementObjectSearcher(@"SELECT * FROM Win32_BaseBoard", @"\\.\root\CIMV2");
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    info.Manufacturer = GetDataFromQueryobj(queryObj, "Manufacturer");
                    info.Product = GetDataFromQueryobj(queryObj, "Product");
                    info.Version = GetDataFromQueryobj(queryObj, "Version");
                    info.SerialNumber = GetDataFromQueryobj(queryObj, "SerialNumber");
                    return info;
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка во время получения данных о материнской плате: {1}" + Environment.NewLine, System.DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace), null);
                return null;
            }
            return null;
        }
        /// <summary>
        /// Scans processor instances until one has a non-empty Name, then builds the display name
        /// and returns. Unlike the OS and BIOS methods, this never returns null: with no named
        /// processor or after an error, the caller gets whatever the last instance wrote into info.
        /// </summary>
        public static ProcessorInfo GetProcessor()
        {
            ProcessorInfo info = new ProcessorInfo();
            try
            {
                ManagementObjectSearcher searcher = GetManagementObjectSearcher(@"SELECT * FROM Win32_Processor", @"\\.\root\CIMV2");

                foreach (ManagementObject queryObj in searcher.Get())
                {
                    info.Name = GetDataFromQueryobj(queryObj, "Name");

                    info.NumberOfCores = GetDataFromQueryobj(queryObj, "NumberOfCores");

                    info.NumberOfLogicalProcessors = GetDataFromQueryobj(queryObj, "NumberOfLogicalProcessors");

                    info.ExtClock = GetDataFromQueryobj(queryObj, "ExtClock");

                    info.CurrentClockSpeed = GetDataFromQueryobj(queryObj, "CurrentClockSpeed");

                    info.CurrentVoltage = GetDataFromQueryobj(queryObj, "CurrentVoltage");

                    if (!string.IsNullOrEmpty(info.Name))
                    {
                        // For example, a Name of "X" with 8 logical processors gives "X (8 CPUs)".
                        // The count is raw text, so an empty value produces "X ( CPUs)".
                        info.ProcessorFullName = string.Format("{0} ({1} CPUs)", info.Name, info.NumberOfLogicalProcessors);
                        return info;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка во время получения данных о процессоре: {1}" + Environment.NewLine, System.DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace), null);
            }
            return info;
        }
        /// <summary>
        /// Returns one VideoCardInfo per adapter. If an exception occurs partway through, the
        /// adapters already added are still returned, because the collection is created before the
        /// try.
        /// </summary>
        public static ObservableCollection<VideoCardInfo> GetVideoController()
        {
            ObservableCollection<VideoCardInfo> videoCardList = new ObservableCollection<VideoCardInfo>();
            try
            {
                ManagementObjectSearcher searcher = GetManagementObjectSearcher(@"SELECT * FROM Win32_VideoController", @"\\.\root\CIMV2");

                foreach (ManagementObject queryObj in searcher.Get())
                {
                    VideoCardInfo info = new VideoCardInfo();
                    info.CardName = GetDataFromQueryobj(queryObj, "Name");

                    info.VideoProcessor = GetDataFromQueryobj(queryObj, "VideoProcessor");

                    info.PNPDeviceId = GetDataFromQueryobj(queryObj, "PNPDeviceId");

                    long cardMemory = 0;
                    // AdapterRAM that is missing or not a number is stored as 0.
                    long.TryParse(GetDataFromQueryobj(queryObj, "AdapterRAM"), out cardMemory);
                    info.CardMemory = cardMemory;

                    info.DriverVersion = GetDataFromQueryobj(queryObj, "DriverVersion");

                    info.DriverDate = GetDataFromQueryobj(queryObj, "DriverDate");

                    info.Status = GetDataFromQueryobj(queryObj, "Status");
                    
                    info.VideoModeDescription = GetDataFromQueryobj(queryObj, "VideoModeDescription");
                    
                    videoCardList.Add(info);
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка во время получения данных о видеокарте: {1}" + Environment.NewLine, System.DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace), null);
            }
            return videoCardList;
        }
        /// <summary>
        /// Builds one entry per installed memory module. On a logged failure, the caller gets the
        /// modules read before the error.
        /// </summary>
        public static ObservableCollection<PhysicalMemory> GetPhysicalMemory()
        {
            ObservableCollection<PhysicalMemory> PhysicalMemoryList = new ObservableCollection<PhysicalMemory>();
            try
            {
                ManagementObjectSearcher searcher = GetManagementObjectSearcher(@"SELECT * FROM Win32_PhysicalMemory", @"\\.\root\CIMV2");

                foreach (ManagementObject queryObj in searcher.Get())
                {
                    PhysicalMemory physicalMemory = new PhysicalMemory();
                    physicalMemory.BankLabel = GetDataFromQueryobj(queryObj, "BankLabel");
                    long memory = 0;
                    // An empty or non-numeric Capacity becomes 0, and GetMemoryInfo relies on that
                    // when it adds up the modules.
                    long.TryParse(GetDataFromQueryobj(queryObj, "Capacity"), out memory);
                    physicalMemory.Capacity = memory;
                    physicalMemory.Manufacturer = GetDataFromQueryobj(queryObj, "Manufacturer");
                    physicalMemory.Speed = GetDataFromQueryobj(queryObj, "Speed");
                    PhysicalMemoryList.Add(physicalMemory);
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка во время получения данных о оперативной памяти: {1}" + Environment.NewLine, System.DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace), null);
            }
            return PhysicalMemoryList;
        }
        /// <summary>
        /// Computes total RAM in bytes from the module capacities and falls back to the OS-reported
        /// total only when that sum is 0. For example, modules of 4294967296 and 4294967296 bytes
        /// give 8589934592 directly.
        /// </summary>
        public static MemoryInfo GetMemoryInfo()
        {
            MemoryInfo memoryInfo = new MemoryInfo();
            memoryInfo.PhysicalMemoryList = GetPhysicalMemory();

            try
            {
                long totalRamAmount = 0;

                foreach (PhysicalMemory physicalMemory in memoryInfo.PhysicalMemoryList)
                {
                    totalRamAmount += physicalMemory.Capacity;
                }

                if (totalRamAmount == 0)
                {
                    // The fallback covers machines where Win32_PhysicalMemory returns no modules
                    // or no capacities. The OS figure is multiplied by 1024 to match the byte sum:
                    // for example, 8388608 becomes 8589934592.
                    OSInfo osInfo = GetOperatingSystem();
                    memoryInfo.TotalRamMemory = osInfo.TotalVisibleMemorySize * 1024;
                }
                else
                    memoryInfo.TotalRamMemory = totalRamAmount;
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка во время получения данных о оперативной памяти: {1}" + Environment.NewLine, System.DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace), null);
            }
            return memoryInfo;
        }
        /// <summary>
        /// Lists each physical disk together with the logical drives on it. It walks WMI
        /// associations from disk to partition, and then from partition to logical disk, so a disk
        /// with no partitions gets an empty LogicalDiskInfoList.
        /// </summary>
        public static ObservableCollection<DiskDriveInfo> GetDiskDrive()
        {
            ObservableCollection<DiskDriveInfo> diskDriveList = new ObservableCollection<DiskDriveInfo>();

            try
            {
                ManagementObjectSearcher searcher = GetManagementObjectSearcher(@"SELECT * FROM Win32_DiskDrive", @"\\.\root\CIMV2");

                foreach (ManagementObject diskq in searcher.Get())
                {
                    DiskDriveInfo diskDriveInfo = new DiskDriveInfo();

                    diskDriveInfo.DeviceId = GetDataFromQueryobj(diskq, "DeviceId");

                    diskDriveInfo.Caption = GetDataFromQueryobj(diskq, "Caption");

                    diskDriveInfo.InterfaceType = GetDataFromQueryobj(diskq, "InterfaceType");

                    diskDriveInfo.Manufacturer = GetDataFromQueryobj(diskq, "Manufacturer");

                    diskDriveInfo.Model = GetDataFromQueryobj(diskq, "Model");

                    diskDriveInfo.SerialNumber = GetDataFromQueryobj(diskq, "SerialNumber");

                    // TryParse writes 0 when parsing fails, so an unreadable Size ends up as 0,
                    // not as the -1 it starts with.
                    long diskSize = -1;

                    long.TryParse(GetDataFromQueryobj(diskq, "Size"), out diskSize);

                    diskDriveInfo.Size = diskSize;

                    diskDriveInfo.MediaStatus = GetDataFromQueryobj(diskq, "Status");

                    // The list is created before the association walk so that a disk with no
                    // partitions still has a non-null, empty collection.
                    diskDriveInfo.LogicalDiskInfoList = new ObservableCollection<LogicalDiskInfo>();

                    using ManagementObjectSearcher partitionSearcher = new ManagementObjectSearcher("associators of {" + diskq.Path.RelativePath + "} where AssocClass = Win32_DiskDriveToDiskPartition");
                    // Each searcher is declared with using, so it is disposed at the end of the
                    // loop body that contains it, once per disk or partition. The association
                    // queries run in the searcher's default scope, not through
                    // GetManagementObjectSearcher.
                    foreach (ManagementObject partition in partitionSearcher.Get())
                    {
                        using ManagementObjectSearcher logicalDiskSearcher = new ManagementObjectSearcher("associators of {" + partition.Path.RelativePath + "} where AssocClass = Win32_LogicalDiskToPartition");
                        foreach (ManagementObject logicalDisk in logicalDiskSearcher.Get())
                        {
                            LogicalDiskInfo diskInfo = new LogicalDiskInfo();

                            diskInfo.DriveName = GetDataFromQueryobj(logicalDisk, "Name");

                            diskInfo.DeviceId = GetDataFromQueryobj(logicalDisk, "DeviceId");

                            // Compressed is read directly from Properties rather than through
                            // GetDataFromQueryobj. Convert.ToBoolean turns a null value into
                            // false, but if the property is missing the exception reaches the
                            // outer catch and ends enumeration of all remaining disks.
                            diskInfo.DriveCompressed = Convert.ToBoolean(logicalDisk.Properties["Compressed"].Value);

                            diskInfo.FileSystem = GetDataFromQueryobj(logicalDisk, "FileSystem");

                            diskInfo.VolumeName = GetDataFromQueryobj(logicalDisk, "VolumeName");

                            diskInfo.VolumeSerial = GetDataFromQueryobj(logicalDisk, "VolumeSerialNumber");

                            int driveType = -1;
                            // As with the disk size, TryParse sets the value to 0 when parsing
                            // fails, so the initial -1 values for DriveType, FreeSpace, Size and
                            // MediaType do not survive a failed parse.
                            int.TryParse(GetDataFromQueryobj(logicalDisk, "DriveType"), out driveType);
                            diskInfo.DriveType = driveType;

                            long freeSpace = -1;
                            long.TryParse(GetDataFromQueryobj(logicalDisk, "FreeSpace"), out freeSpace);
                            diskInfo.FreeSpace = freeSpace;

                            long size = -1; 
                            long.TryParse(GetDataFromQueryobj(logicalDisk, "Size"), out size);
                            diskInfo.TotalSpace = size;

                            int mediaType = -1;
                            int.TryParse(GetDataFromQueryobj(logicalDisk, "MediaType"), out mediaType);
                            diskInfo.DriveMediaType = mediaType;

                            diskDriveInfo.LogicalDiskInfoList.Add(diskInfo);

                        }
                    }
                    diskDriveList.Add(diskDriveInfo);
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка во время получения данных о жетских дисках: {1}" + Environment.NewLine, System.DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace), null);
            }
            return diskDriveList;
        }
        /// <summary>
        /// A lighter version of GetDiskDrive. It reads only the disk-level fields and makes no
        /// association queries, so DeviceId, MediaStatus and LogicalDiskInfoList are left at
        /// whatever DiskDriveInfo sets by default.
        /// </summary>
        public static ObservableCollection<DiskDriveInfo> GetDiskDriveWithoutPartitions()
        {
            ObservableCollection<DiskDriveInfo> diskDriveList = new ObservableCollection<DiskDriveInfo>();

            try
            {
                ManagementObjectSearcher searcher = GetManagementObjectSearcher(@"SELECT * FROM Win32_DiskDrive", @"\\.\root\CIMV2");

                foreach (ManagementObject diskq in searcher.Get())
                {
                    DiskDriveInfo diskDriveInfo = new DiskDriveInfo();

                    diskDriveInfo.Caption = GetDataFromQueryobj(diskq, "Caption");
                    
                    diskDriveInfo.InterfaceType = GetDataFromQueryobj(diskq, "InterfaceType");

                    diskDriveInfo.Manufacturer = GetDataFromQueryobj(diskq, "Manufacturer");

                    diskDriveInfo.Model = GetDataFromQueryobj(diskq, "Model");
                    
                    diskDriveInfo.SerialNumber = GetDataFromQueryobj(diskq, "SerialNumber");
                    
                    long diskSize = 0;
                    
                    long.TryParse(GetDataFromQueryobj(diskq, "Size"), out diskSize);
                    
                    diskDriveInfo.Size = diskSize;
                    
                    diskDriveList.Add(diskDriveInfo);
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка во время получения данных о жетских дисках: {1}" + Environment.NewLine, System.DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace), null);
            }
            return diskDriveList;
        }
        /// <summary>
        /// Returns one trimmed string per instance of the named class for the given property. For
        /// example, ("Win32_Processor", "Name") gives each processor name.
        /// </summary>
        public static List<string> GetHardwareInfo(string WIN32_Class, string ClassItemField)
        {
            List<string> result = new List<string>();

            // The class name is joined into the query text, so it must be a single run of letters,
            // digits or underscores. Anything else, such as "Win32_Process WHERE", returns an
            // empty list without querying.
            if (string.IsNullOrEmpty(WIN32_Class) || !Regex.IsMatch(WIN32_Class, @"^\w+$"))
                return result;

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM " + WIN32_Class);

            try
            {
                // Errors are written to the console instead of the log file. A missing property or
                // a null value stops the loop, and the values collected before that point are
                // kept.
                foreach (ManagementObject share in searcher.Get())
                {
                    result.Add(share[ClassItemField].ToString().Trim());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return result;
        }
        /// <summary>
        /// Returns the user name of the interactive session without its domain prefix. For example,
        /// "DOMAIN\alice" becomes "alice".
        /// </summary>
        public static string GetCurrentUserName()
        {
            string user = string.Empty;

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher();
                searcher.Query = new ObjectQuery(string.Format("SELECT UserName FROM Win32_ComputerSystem")); // Create a query to get the user

                foreach (ManagementObject queryObj in searcher.Get()) // Only should run 1 time
                {
                    // When no one is logged on, UserName can be null, and ToString then throws
                    // into the catch, which returns an empty string.
                    user = queryObj["UserName"].ToString(); // Set the user
                    if (!string.IsNullOrEmpty(user))
                        return (user.Split('\\').Last());
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return string.Empty;
        }
        /// <summary>
        /// Builds a machine identifier from the first non-empty value of five WMI properties,
        /// joined in a fixed order. Changing the order or the set of classes changes the resulting
        /// ID for the same machine.
        /// </summary>
        public static string GetSystemID()
        {
            try
            {
                string hashString =
                Identifier(@"SELECT * FROM Win32_Processor", "ProcessorId")
                + Identifier(@"SELECT * FROM Win32_BaseBoard", "SerialNumber")
                + Identifier(@"SELECT * FROM Win32_ComputerSystemProduct", "UUID")
                + Identifier(@"SELECT * FROM Win32_NetworkAdapter", "GUID")
                + Identifier(@"SELECT * FROM Win32_OperatingSystem", "SerialNumber");

                // Returns the two helper results joined by a hyphen, with the second lowercased.
                // If every property came back empty, it returns "unknown" instead of hashing an
                // empty string.
                if (!string.IsNullOrEmpty(hashString))
                    return MD5.GetStringMD5Hash(hashString) + "-" + MD5.GetStringSha1Hash(hashString).ToLower();
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка во время получения ID устройства: {1}" + Environment.NewLine, System.DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace), null);
            }
            return "unknown";
        }
        /// <summary>
        /// Returns the first non-empty value of the property across all instances of the queried
        /// class, or an empty string. Errors are swallowed, so an unavailable class only adds
        /// nothing to the concatenation in GetSystemID.
        /// </summary>
        private static string Identifier(string queryString, string propertyName)
        {
            string propertyValue = string.Empty;
            try
            {
                ManagementObjectSearcher mos = GetManagementObjectSearcher(queryString, @"\\.\root\CIMV2");

                foreach (ManagementObject mo in mos.Get())
                {
                    propertyValue = GetDataFromQueryobj(mo, propertyName);

                    if (!string.IsNullOrEmpty(propertyValue))
                        return propertyValue;
                }
            }
            catch (Exception)
            {
                
            }
            return propertyValue;
        }
    }
}
