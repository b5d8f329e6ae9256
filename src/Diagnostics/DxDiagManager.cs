/*
 * Runs the system DirectX diagnostic tool (dxdiag) once per process, keeps its XML report in a
 * static cache, and turns parts of it into model objects: display devices, sound playback devices,
 * sound capture devices, and DirectX version details. Any of the Get* readers can trigger the run,
 * and all of them then share the cached text. If the run fails, IsException stops any further runs
 * and later readers return what they can after logging the parse error. The readers' results are
 * then merged into a separate video-card list by the two Check/Rewrite helpers. A further group of
 * helpers calls the takeown and icacls command-line tools to change the owner and access rules of
 * a file or directory and records each step's console output.
 */
namespace TalnoNor.Diagnostics
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Management;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using TalnoNor.Components;
    using TalnoNor.Diagnostics;
    using TalnoNor.Localization;
    using TalnoNor.Manager;

    using WGDevTools.model.SystemConfig;
    #endregion

    public class DxDiagManager
    {
        /// <summary>
        /// Set once the report run fails, and never cleared here. Callers can show ExceptionMessage
        /// to explain why the device lists are empty.
        /// </summary>
        public static bool IsException;
        /// <summary>
        /// Set together with IsException. It holds the localized dxdiag error text followed by the
        /// exception's message, and it keeps its last value after that.
        /// </summary>
        public static string ExceptionMessage;
        /// <summary>
        /// Cached report text shared by all readers. It is filled by assigning the return value of
        /// GetDxdiagXml, and stays null or empty after a failed run, so each later LoadXml call
        /// throws and is logged.
        /// </summary>
        private static string dxDiagData;
        /// <summary>
        /// Builds one DisplayDevice per DisplayDevice element in the report. On any failure it logs
        /// the problem and returns the devices collected up to that point, possibly none, instead
        /// of throwing.
        /// </summary>
        public static ObservableCollection<DisplayDevice> GetDisplayDevices()
        {
            ObservableCollection<DisplayDevice> displayDevices = new ObservableCollection<DisplayDevice>();
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, the parser does not fetch external DTDs or entities that the
                // report might reference.
                doc.XmlResolver = null;
                // The report is produced at most once per process and then cached in dxDiagData,
                // shared by all the Get* readers. Once IsException is set, dxdiag is not run again,
                // and dxDiagData stays empty.
                if (string.IsNullOrEmpty(dxDiagData) && !IsException)
                {
                    dxDiagData = GetDxdiagXml();
                }
                // An empty cache makes LoadXml throw an XmlException. That happens after a failed
                // dxdiag run, and the catch below turns it into a log entry and an empty
                // collection.
                doc.LoadXml(dxDiagData);
                if (doc.DocumentElement != null)
                {
                    // The absolute path needs the root element to be named DxDiag; a report with
                    // any other root yields no nodes and so an empty collection.
                    XmlNodeList nodeList = doc.SelectNodes("//DxDiag/DisplayDevices/DisplayDevice");
                    if (nodeList != null)
                    {
                        foreach (XmlNode nd in nodeList)
                        {
                            // Each property is copied only when its child element exists; a
                            // missing element leaves the property at the DisplayDevice default.
                            // The values are kept as raw text, so memory sizes and modes stay in
                            // dxdiag's own formatting.
                            DisplayDevice displayDevice = new DisplayDevice();
                            XmlNode node = nd.SelectSingleNode("CardName");
                            if (node != null)
                            {
                                displayDevice.CardName = node.InnerText;
                            }
                            node = nd.SelectSingleNode("Manufacturer");
                            if (node != null)
                            {
                                displayDevice.Manufacturer = node.InnerText;
                            }
                            node = nd.SelectSingleNode("ChipType");
                            if (node != null)
                            {
                                displayDevice.ChipType = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DACType");
                            if (node != null)
                            {
                                displayDevice.DACType = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DeviceKey");
                            if (node != null)
                            {
                                displayDevice.DeviceKey = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DisplayMemory");
                            if (node != null)
                            {
                                displayDevice.DisplayMemory = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DedicatedMemory");
                            if (node != null)
                            {
                                displayDevice.DedicatedMemory = node.InnerText;
                            }
                            node = nd.SelectSingleNode("SharedMemory");
                            if (node != null)
                            {
                                displayDevice.SharedMemory = node.InnerText;
                            }
                            node = nd.SelectSingleNode("CurrentMode");
                            if (node != null)
                            {
                                displayDevice.CurrentMode = node.InnerText;
                            }
                            node = nd.SelectSingleNode("MonitorName");
                            if (node != null)
                            {
                                displayDevice.MonitorName = node.InnerText;
                            }
                            node = nd.SelectSingleNode("MonitorModel");
                            if (node != null)
                            {
                                displayDevice.MonitorModel = node.InnerText;
                            }
                            node = nd.SelectSingleNode("MonitorId");
                            if (node != null)
                            {
                                displayDevice.MonitorId = node.InnerText;
                            }
                            node = nd.SelectSingleNode("NativeMode");
                            if (node != null)
                            {
                                displayDevice.NativeMode = node.InnerText;
                            }
                            node = nd.SelectSingleNode("OutputType");
                            if (node != null)
                            {
                                displayDevice.OutputType = node.InnerText;
                            }
                            node = nd.SelectSingleNode("MonitorMaxRes");
                            if (node != null)
                            {
                                displayDevice.MonitorMaxRes = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverName");
                            if (node != null)
                            {
                                displayDevice.DriverName = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverFileVersion");
                            if (node != null)
                            {
                                displayDevice.DriverFileVersion = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverVersion");
                            if (node != null)
                            {
                                displayDevice.DriverVersion = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverLanguage");
                            if (node != null)
                            {
                                displayDevice.DriverLanguage = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DDIVersion");
                            if (node != null)
                            {
                                displayDevice.DDIVersion = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverModel");
                            if (node != null)
                            {
                                displayDevice.DriverModel = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverDate");
                            if (node != null)
                            {
                                displayDevice.DriverDate = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DeviceIdentifier");
                            if (node != null)
                            {
                                displayDevice.DeviceIdentifier = node.InnerText;
                            }
                            node = nd.SelectSingleNode("D3D9Overlay");
                            if (node != null)
                            {
                                displayDevice.D3D9Overlay = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DXVAHD");
                            if (node != null)
                            {
                                displayDevice.DXVAHD = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DDrawStatus");
                            if (node != null)
                            {
                                displayDevice.DDrawStatus = node.InnerText;
                            }
                            node = nd.SelectSingleNode("D3DStatus");
                            if (node != null)
                            {
                                displayDevice.D3DStatus = node.InnerText;
                            }
                            node = nd.SelectSingleNode("AGPStatus");
                            if (node != null)
                            {
                                displayDevice.AGPStatus = node.InnerText;
                            }
                            displayDevices.Add(displayDevice);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Logs a local timestamp, the exception message and the stack trace. The
                // collection is still returned below, so a failure partway through keeps the
                // devices already added.
                Logging.AddLogToFile(string.Format("{0} - Ошибка во время получения данных о мониторах: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }
            return displayDevices;
        }
        /// <summary>
        /// Reads the report the same way as GetDisplayDevices, but from the playback-device section
        /// under DirectSound, mapping each child element onto a SoundDevice property when it is
        /// present.
        /// </summary>
        public static ObservableCollection<SoundDevice> GetSoundDevices()
        {
            ObservableCollection<SoundDevice> soundDevices = new ObservableCollection<SoundDevice>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                if (string.IsNullOrEmpty(dxDiagData) && !IsException)
                {
                    dxDiagData = GetDxdiagXml();
                }
                doc.LoadXml(dxDiagData);
                if (doc.DocumentElement != null)
                {
                    // Only playback devices are listed here; capture devices sit under a sibling
                    // element and are read by GetSoundCaptureDevices.
                    XmlNodeList nodeList = doc.SelectNodes("//DxDiag/DirectSound/SoundDevices/SoundDevice");
                    if (nodeList != null)
                    {
                        foreach (XmlNode nd in nodeList)
                        {
                            SoundDevice soundDevice = new SoundDevice();
                            XmlNode node = nd.SelectSingleNode("Description");
                            if (node != null)
                            {
                                soundDevice.Description = node.InnerText;
                            }
                            node = nd.SelectSingleNode("HardwareID");
                            if (node != null)
                            {
                                soundDevice.HardwareID = node.InnerText;
                            }
                            node = nd.SelectSingleNode("ManufacturerID");
                            if (node != null)
                            {
                                soundDevice.ManufacturerID = node.InnerText;
                            }
                            node = nd.SelectSingleNode("ProductID");
                            if (node != null)
                            {
                                soundDevice.ProductID = node.InnerText;
                            }
                            node = nd.SelectSingleNode("Type");
                            if (node != null)
                            {
                                soundDevice.Type = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverName");
                            if (node != null)
                            {
                                soundDevice.DriverName = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverVersion");
                            if (node != null)
                            {
                                soundDevice.DriverVersion = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverLanguage");
                            if (node != null)
                            {
                                soundDevice.DriverLanguage = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverBeta");
                            if (node != null)
                            {
                                soundDevice.DriverBeta = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverDebug");
                            if (node != null)
                            {
                                soundDevice.DriverDebug = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverWHQLLogo");
                            if (node != null)
                            {
                                soundDevice.DriverWHQLLogo = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverDate");
                            if (node != null)
                            {
                                soundDevice.DriverDate = node.InnerText;
                            }
                            node = nd.SelectSingleNode("HardwareID");
                            if (node != null)
                            {
                                soundDevice.HardwareID = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverProvider");
                            if (node != null)
                            {
                                soundDevice.DriverProvider = node.InnerText;
                            }
                            node = nd.SelectSingleNode("HwAccelLevel");
                            if (node != null)
                            {
                                soundDevice.HwAccelLevel = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DefaultSoundPlayback");
                            if (node != null)
                            {
                                soundDevice.DefaultSoundPlayback = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DefaultVoicePlayback");
                            if (node != null)
                            {
                                soundDevice.DefaultVoicePlayback = node.InnerText;
                            }
                            soundDevices.Add(soundDevice);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка во время получения данных о звуковых устройствах воспроизведения: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }
            return soundDevices;
        }
        /// <summary>
        /// Uses the same cache, parse and logging pattern as the other readers, for the
        /// SoundCaptureDevices list under DirectSound. It returns an empty collection when the
        /// report is missing or cannot be parsed.
        /// </summary>
        public static ObservableCollection<SoundCaptureDevice> GetSoundCaptureDevices()
        {
            ObservableCollection<SoundCaptureDevice> soundCaptureDevices = new ObservableCollection<SoundCaptureDevice>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                if (string.IsNullOrEmpty(dxDiagData) && !IsException)
                {
                    dxDiagData = GetDxdiagXml();
                }
                doc.LoadXml(dxDiagData);
                if (doc.DocumentElement != null)
                {
                    // If the section is absent, SelectNodes returns an empty list rather than
                    // null, so the loop does nothing and the result is empty.
                    XmlNodeList nodeList = doc.SelectNodes("//DxDiag/DirectSound/SoundCaptureDevices/SoundCaptureDevice");
                    if (nodeList != null)
                    {

                        foreach (XmlNode nd in nodeList)
                        {
                            SoundCaptureDevice soundCaptureDevice = new SoundCaptureDevice();
                            XmlNode node = nd.SelectSingleNode("Description");
                            if (node != null)
                            {
                                soundCaptureDevice.Description = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverName");
                            if (node != null)
                            {
                                soundCaptureDevice.DriverName = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverVersion");
                            if (node != null)
                            {
                                soundCaptureDevice.DriverVersion = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverLanguage");
                            if (node != null)
                            {
                                soundCaptureDevice.DriverLanguage = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverBeta");
                            if (node != null)
                            {
                                soundCaptureDevice.DriverBeta = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverDebug");
                            if (node != null)
                            {
                                soundCaptureDevice.DriverDebug = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DriverDate");
                            if (node != null)
                            {
                                soundCaptureDevice.DriverDate = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DefaultSoundRecording");
                            if (node != null)
                            {
                                soundCaptureDevice.DefaultSoundRecording = node.InnerText;
                            }
                            node = nd.SelectSingleNode("DefaultVoiceRecording");
                            if (node != null)
                            {
                                soundCaptureDevice.DefaultVoiceRecording = node.InnerText;
                            }
                            soundCaptureDevices.Add(soundCaptureDevice);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка во время получения данных о звуковых устройствах записи: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }
            return soundCaptureDevices;
        }
        /// <summary>
        /// Runs dxdiag, which writes its XML report to a file under CommonApplicationData. The
        /// method reads that file back as UTF-8, deletes it, and returns the text. On any failure
        /// it sets IsException and ExceptionMessage, logs the localized message, and returns an empty
        /// string.
        /// </summary>
        public static string GetDxdiagXml()
        {
            // This local shadows the static cache. The method never writes the cache itself;
            // callers store its return value.
            string dxDiagData = string.Empty;
            try
            {
                string dxDiagPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DXDiag.xml");
                string arguments = string.Empty;
                // On a 64-bit system the /64bit switch is passed along with /x. For example, with
                // CommonApplicationData at C:\ProgramData the arguments become "/64bit /x
                // C:\ProgramData\DXDiag.xml".
                if (Environment.Is64BitOperatingSystem)
                {
                    arguments = "/64bit /x " + dxDiagPath;
                }
                else
                {
                    arguments = "/x " + dxDiagPath;
                }
                // With UseShellExecute false, "dxdiag" is resolved as an executable name through
                // the normal process search, and no console window is created.
                Process process = new Process()
                {
                    StartInfo =
                    {
                        FileName = "dxdiag",
                        Arguments = arguments,
                        CreateNoWindow = true,
                        UseShellExecute = false
                    }
                };
                process.Start();
                process.WaitForExit();
                // The read below follows both the wait for dxdiag to exit and a fixed five-second
                // pause, so every uncached run takes at least that long and blocks the calling
                // thread.
                Thread.Sleep(5000);
                // If dxdiag did not produce the file, ReadAllText throws here. Control jumps to
                // the catch, the file is not deleted, and the empty string is returned with
                // IsException set.
                dxDiagData = File.ReadAllText(dxDiagPath, Encoding.UTF8);
                // The report is removed once it has been read into memory, so the next run writes
                // a fresh file at the same fixed path.
                if (File.Exists(dxDiagPath))
                {
                    File.Delete(dxDiagPath);
                }
                try
                {
                    // Any error from disposing the process is ignored, so it cannot turn a
                    // successful read into a failure.
                    process.Dispose();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                // This flag is what keeps the readers from calling dxdiag again in this process.
                DxDiagManager.IsException = true;
                DxDiagManager.ExceptionMessage = LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DxDiag") + ex.Message;
                Logging.AddLogToFile(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DxDiag") + ex.Message);
            }
            return dxDiagData;
        }
        /// <summary>
        /// Another way to get the same report: it picks an explicit dxdiag.exe path by OS caption
        /// and bitness and runs it through the shell. On failure it sets IsException and
        /// ExceptionMessage, logs the message, and returns an empty string, just like GetDxdiagXml.
        /// </summary>
        public static string GetDxdiagXmlOLD()
        {
            string dxDiagData = string.Empty;
            try
            {
                string dxDiagApp = string.Empty;
                // The caption from WMIManager decides the branch. Only captions that contain the
                // text "Windows 10" take the first one.
                var operatingSystemInfo = WMIManager.GetOperatingSystem();
                if (operatingSystemInfo.Caption.Contains("Windows 10"))
                {
                    #region Win10
                    // On 64-bit, the default is the copy in the syswow64 path, built by replacing
                    // "system32" in the system directory. The system32 copy is used instead only
                    // if it exists and its PE header reports x64.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        dxDiagApp = Path.Combine(Environment.SystemDirectory.Replace("system32", "syswow64"), "dxdiag.exe");
                        if (File.Exists(Path.Combine(Environment.SystemDirectory, "dxdiag.exe")) && GetAppCompiledMachineType(Path.Combine(Environment.SystemDirectory, "dxdiag.exe")) == SystemDiagnostic.MachineType.x64)
                            dxDiagApp = Path.Combine(Environment.SystemDirectory, "dxdiag.exe");
                    }
                    else
                    {
                        // On a 32-bit OS, the system32 copy is the default. The syswow64-path copy
                        // replaces it only when that file exists and is marked x86.
                        dxDiagApp = Path.Combine(Environment.SystemDirectory, "dxdiag.exe");
                        if (File.Exists(Path.Combine(Environment.SystemDirectory.Replace("system32", "syswow64"), "dxdiag.exe")) && GetAppCompiledMachineType(Path.Combine(Environment.SystemDirectory.Replace("system32", "syswow64"), "dxdiag.exe")) == SystemDiagnostic.MachineType.x86)
                            dxDiagApp = Path.Combine(Environment.SystemDirectory.Replace("system32", "syswow64"), "dxdiag.exe");
                    }
                }
                else
                {
                    // On any caption without "Windows 10", no PE header is checked: 64-bit systems
                    // always get the syswow64-path copy and 32-bit systems the system32 copy.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        dxDiagApp = Path.Combine(Environment.SystemDirectory.Replace("system32", "syswow64"), "dxdiag.exe");
                    }
                    else
                    {
                        dxDiagApp = Path.Combine(Environment.SystemDirectory, "dxdiag.exe");
                    }
                }
                #endregion
                string pathFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                string dxDiagPath = Path.Combine(pathFolder, "DXDiag.xml");
                // Unlike GetDxdiagXml, this run uses the shell, sets the working directory to the
                // report folder, and passes no /64bit switch, so the bitness comes from the
                // executable chosen above.
                Process process = new Process()
                {
                    StartInfo =
                    {
                        FileName = dxDiagApp,
                        Arguments = "/x " + dxDiagPath,
                        WorkingDirectory = pathFolder,
                        UseShellExecute = true
                    }
                };
                process.Start();
                process.WaitForExit();
                // It uses the same fixed five-second pause after exit before the report is read.
                Thread.Sleep(5000);

                dxDiagData = File.ReadAllText(dxDiagPath, Encoding.UTF8);
                if (File.Exists(dxDiagPath))
                {
                    File.Delete(dxDiagPath);
                }
                try
                {
                    process.Dispose();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                DxDiagManager.IsException = true;
                DxDiagManager.ExceptionMessage = LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DxDiag") + ex.Message;
                Logging.AddLogToFile(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DxDiag") + ex.Message);
            }
            return dxDiagData;
        }
        /// <summary>
        /// Reads the CPU machine type from a file's PE header. It returns Unknown when the file
        /// cannot be opened or the header offsets fall outside the first 4096 bytes read.
        /// </summary>
        static SystemDiagnostic.MachineType GetAppCompiledMachineType(string filePath)
        {
            try
            {
                byte[] data = new byte[4096];
                int header;
                using (Stream input = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    // Only the first 4096 bytes are read, in a single Read call. A shorter file
                    // leaves the rest of the buffer as zeros.
                    input.Read(data, 0, 4096);
                }
                // Offset 60 (0x3C) of the DOS header holds the offset of the PE signature, per the
                // PE format.
                header = BitConverter.ToInt32(data, 60);
                // The machine field comes right after the four-byte "PE\0\0" signature. For
                // example, if offset 60 holds 248, the field is read as a 16-bit value at byte
                // 252. An offset past the buffer makes ToUInt16 throw, which leads to Unknown.
                return (SystemDiagnostic.MachineType)BitConverter.ToUInt16(data, header + 4);
            }
            catch (Exception)
            {
                return SystemDiagnostic.MachineType.Unknown;
            }
        }
        /// <summary>
        /// Unlike the collection readers, this returns null when the report cannot be parsed or has
        /// no root element, so callers must check for null. On success it also inspects the DirectX
        /// files named in the embedded resource.
        /// </summary>
        public static DirectXComponent GetDirectXComponents()
        {
            DirectXComponent directX = new DirectXComponent();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                if (string.IsNullOrEmpty(dxDiagData) && !IsException)
                {
                    dxDiagData = GetDxdiagXml();
                }
                doc.LoadXml(dxDiagData);
                if (doc.DocumentElement != null)
                {
                    // The version strings are copied as written in the SystemInformation section.
                    // If a node is missing, its property keeps its default.
                    XmlNode node = doc.SelectSingleNode("//DxDiag/SystemInformation/DirectXVersion");
                    if (node != null)
                    {
                        directX.DirectXVersion = node.InnerText;
                    }
                    node = doc.SelectSingleNode("//DxDiag/SystemInformation/DxDiagVersion");
                    if (node != null)
                    {
                        directX.DxDiagVersion = node.InnerText;
                    }
                    node = doc.SelectSingleNode("//DxDiag/SystemInformation/DxDiag64Bit");
                    if (node != null)
                    {
                        // Only the exact text "0" means false. Any other value, including an empty
                        // element, sets true, and a missing element leaves the default.
                        if (node.InnerText.Equals("0"))
                        {
                            directX.IsDxDiag64Bit = false;
                        }
                        else
                        {
                            directX.IsDxDiag64Bit = true;
                        }
                    }
                    // New collections are created on every call, so the lists never carry files
                    // from an earlier call.
                    directX.System32Files = new ObservableCollection<DirectXFileInfo>();
                    directX.SysWOW64Files = new ObservableCollection<DirectXFileInfo>();
                    directX.Is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
                    // The resource is split into one file name per line. Blank lines are dropped,
                    // and each remaining name is joined to the system folders below.
                    string[] files = TalnoNor.Properties.Resources.directxFiles.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string file in files)
                    {
                        // On 64-bit, each name is looked up twice: once in the system directory
                        // and once in the syswow64 path made by replacing "system32" in it. On
                        // 32-bit, only the first lookup is made.
                        if (Environment.Is64BitOperatingSystem)
                        {
                            DirectXFileInfo fileInfo = GetDirectXFileInfo(Path.Combine(Environment.SystemDirectory, file));
                            if (fileInfo != null)
                            {
                                directX.System32Files.Add(fileInfo);
                            }
                            // A null result means GetDirectXFileInfo hit an exception. Missing
                            // files still come back as entries with IsNotFound set, so they do
                            // appear in the lists.
                            DirectXFileInfo file32Info = GetDirectXFileInfo(Path.Combine(Environment.SystemDirectory.Replace("system32", "syswow64"), file));
                            if (file32Info != null)
                            {
                                directX.SysWOW64Files.Add(file32Info);
                            }
                        }
                        else
                        {
                            DirectXFileInfo fileInfo = GetDirectXFileInfo(Path.Combine(Environment.SystemDirectory, file));
                            if (fileInfo != null)
                            {
                                directX.System32Files.Add(fileInfo);
                            }
                        }
                    }
                    // The early return is the only success exit. Falling through the if, or
                    // through the catch, reaches the null return.
                    return directX;
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка во время получения данных о файлах DirectX: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }
            // Reached when the XML has no document element or any step above threw.
            return null;
        }
        /// <summary>
        /// Describes one file on disk. It returns an entry with IsNotFound when the file does not
        /// exist, and null only when an exception occurs, which it logs with the file path.
        /// </summary>
        private static DirectXFileInfo GetDirectXFileInfo(string filePath)
        {
            try
            {
                DirectXFileInfo directXFileInfo = new DirectXFileInfo();
                // The Windows folder prefix is removed to give a shorter display path. For
                // example, C:\Windows\System32\d3d9.dll with the Windows folder C:\Windows becomes
                // \System32\d3d9.dll.
                directXFileInfo.FilePath = filePath.Replace(Environment.GetFolderPath(System.Environment.SpecialFolder.Windows), string.Empty);
                if (File.Exists(filePath))
                {
                    // This reuses the PE header reader, so a file whose header cannot be read
                    // shows up as Unknown instead of failing the entry.
                    directXFileInfo.MachineType = GetAppCompiledMachineType(filePath).ToString();
                    directXFileInfo.FileHash = MD5.GetFilesMd5Hash(filePath);
                    var fileversionInfo = FileVersionInfo.GetVersionInfo(filePath);
                    if (fileversionInfo != null)
                    {
                        // The version shown is the product version from the file's version
                        // resource, not the file version, alongside its description.
                        directXFileInfo.Version = fileversionInfo.ProductVersion;
                        directXFileInfo.Description = fileversionInfo.FileDescription;
                    }
                    var fileInfo = new FileInfo(filePath);
                    if (fileInfo != null)
                    {
                        directXFileInfo.Size = fileInfo.Length;
                    }
                }
                else
                {
                    // The path is still set, but the machine type, hash, version, description and
                    // size stay at their defaults.
                    directXFileInfo.IsNotFound = true;
                }
                return directXFileInfo;
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка во время получения данных о файлe {1} DirectX: {2}" + Environment.NewLine, DateTime.Now.ToString(), filePath, ex.Message.ToString() + "|" + ex.StackTrace));
            }
            return null;
        }
        /// <summary>
        /// Overwrites a target file and records every step in a text log. If the target already
        /// exists, it takes ownership and grants the current account full control first. After
        /// copying, it sets the owner back and leaves the account with read and execute. The log is
        /// appended to DirecX.log and also returned.
        /// </summary>
        private string CopyDirectXFile(string filePathFrom, string filePathTo)
        {
            string resultLog = string.Empty;
            try
            {
                resultLog += string.Format("Copy From {0}", filePathFrom) + Environment.NewLine;
                resultLog += string.Format("Copy To {0}", filePathTo) + Environment.NewLine;
                string account = Environment.UserDomainName + "\\" + Environment.UserName;
                resultLog += "Current Account: ";
                resultLog += account + Environment.NewLine;
                string owner = string.Empty;

                // The owner is recorded and the access rules changed only for an existing target.
                // For a new file, owner stays empty, and the fallback after the copy supplies one.
                if (File.Exists(filePathTo))
                {
                    // The owner SID is translated to an account name so it can be passed back to
                    // icacls /setowner after the copy.
                    owner = File.GetAccessControl(filePathTo).GetOwner(typeof(SecurityIdentifier)).Translate(typeof(NTAccount)).ToString();
                    resultLog += string.Format("Owner: {0}", owner) + Environment.NewLine;
                    // Take Owner
                    resultLog += "Take owner. ";
                    // takeown makes the current user the owner, which lets the next step rewrite
                    // the access rules.
                    string result = TakeOwn(filePathTo);
                    resultLog += result.Replace(Environment.NewLine, string.Empty) + Environment.NewLine;

                    // Grant Access
                    resultLog += string.Format("Grant Full access for {0}. ", account);
                    // /grant:r replaces any existing explicit grant for the account rather than
                    // adding to it, and F means full control.
                    string result1 = GrantAccess_Icacls(filePathTo, account, "F");
                    resultLog += result1.Replace(Environment.NewLine, string.Empty) + Environment.NewLine;
                }

                // Replace File
                try
                {
                    // The copy error is caught here on its own, so the owner and access steps
                    // below still run and the outcome is written into the log.
                    File.Copy(filePathFrom, filePathTo, true);
                    resultLog += "Copy file. Success." + Environment.NewLine;
                }
                catch (Exception ex)
                {
                    resultLog += "Copy file. Error: " + ex.Message + Environment.NewLine;
                }
                // This runs for both fresh and overwritten targets, as long as the path exists
                // after the copy attempt, even if the copy itself failed.
                if (File.Exists(filePathTo))
                {
                    // When no owner was recorded (the target did not exist before), ownership goes
                    // to the TrustedInstaller service account.
                    if (string.IsNullOrEmpty(owner))
                        owner = @"NT SERVICE\TrustedInstaller";

                    resultLog += string.Format("Set owner to {0}. ", owner);
                    string result2 = SetOwner_Icacls(filePathTo, owner);
                    resultLog += result2 + Environment.NewLine;

                    // Grant Access
                    resultLog += string.Format("Grant RX access for {0}. ", account);
                    // Because /grant:r replaces the earlier full-control grant, the account is
                    // left with only read and execute on the file.
                    string result1 = GrantAccess_Icacls(filePathTo, account, "RX");
                    resultLog += result1.Replace(Environment.NewLine, string.Empty) + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                resultLog += "Error while copy directX file: " + ex.Message + Environment.NewLine;
            }
            resultLog += "/=====================/" + Environment.NewLine;
            // The relative path puts DirecX.log in the process's current working directory. Each
            // call appends a block that ends with the separator line.
            File.AppendAllText("DirecX.log", resultLog);
            return resultLog;
        }
        /// <summary>
        /// Runs takeown /f on the quoted path and returns its standard output decoded with code
        /// page 866. If starting the tool fails, it returns the exception message and a newline
        /// instead.
        /// </summary>
        private static string TakeOwn(string filePath)
        {
            try
            {
                string parameters = string.Format("/f \"{0}\"", filePath);
                string result = string.Empty;
                ProcessStartInfo startinfo = new ProcessStartInfo
                {
                    FileName = "takeown",
                    Arguments = parameters,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    StandardOutputEncoding = Encoding.GetEncoding(866),
                    StandardErrorEncoding = Encoding.GetEncoding(866)
                };
                using Process p1 = new Process
                {
                    StartInfo = startinfo
                };
                p1.Start();
                // Only standard output is returned. Text the tool writes to standard error is
                // redirected but never read, so it is not in the result.
                result = p1.StandardOutput.ReadToEnd();
                p1.WaitForExit();
                return result;
            }
            catch (Exception ex)
            {
                return ex.Message + Environment.NewLine;
            }
        }
        /// <summary>
        /// Runs icacls to grant the given rights to the account. /C continues past errors, /L acts
        /// on a symbolic link itself rather than its target, and /Q suppresses success messages, so
        /// the returned output is often short or empty.
        /// </summary>
        private static string GrantAccess_Icacls(string filePath, string owner, string access)
        {
            try
            {
                // For example, path C:\x\a.dll, account DOM\me and access RX give the arguments
                // "C:\x\a.dll" /grant:r "DOM\me":RX /C /L /Q.
                string parameters = string.Format("\"{0}\" /grant:r \"{1}\":{2} /C /L /Q", filePath, owner, access);
                string result = string.Empty;
                ProcessStartInfo startinfo = new ProcessStartInfo
                {
                    FileName = "icacls",
                    Arguments = parameters,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    StandardOutputEncoding = Encoding.GetEncoding(866),
                    StandardErrorEncoding = Encoding.GetEncoding(866)
                };
                using Process p1 = new Process
                {
                    StartInfo = startinfo
                };
                p1.Start();
                result = p1.StandardOutput.ReadToEnd();
                p1.WaitForExit();
                return result;
            }
            catch (Exception ex)
            {
                return ex.Message + Environment.NewLine;
            }
        }
        /// <summary>
        /// Runs icacls /setowner with the same /C /L /Q switches. Unlike the other two helpers, it
        /// returns just the first output line, or the exception message if the tool cannot be
        /// started.
        /// </summary>
        private static string SetOwner_Icacls(string filePath, string owner)
        {
            try
            {
                string parameters = string.Format("\"{0}\" /setowner \"{1}\" /C /L /Q", filePath, owner);
                string result = string.Empty;
                ProcessStartInfo startinfo = new ProcessStartInfo
                {
                    FileName = "icacls",
                    Arguments = parameters,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    StandardOutputEncoding = Encoding.GetEncoding(866),
                    StandardErrorEncoding = Encoding.GetEncoding(866)
                };
                using Process p1 = new Process
                {
                    StartInfo = startinfo
                };
                p1.Start();
                // ReadLine returns null when the tool prints nothing. The callers join the result
                // with a newline, and C# string concatenation treats null as empty.
                result = p1.StandardOutput.ReadLine();
                p1.WaitForExit();
                return result;
            }
            catch (Exception ex)
            {
                return ex.Message + Environment.NewLine;
            }
        }
        /// <summary>
        /// Applies the same sequence to a directory as CopyDirectXFile does to a file: take
        /// ownership, grant full control, restore the owner, then grant read and execute. The
        /// directory's contents are left as they are. The step log is built but not written out.
        /// Errors go to the general log.
        /// </summary>
        public static void GrantReadRunAccessForDirectory(string filePathTo)
        {
            try
            {
                string account = Environment.UserDomainName + "\\" + Environment.UserName;
                string resultLog = string.Empty;
                string owner = string.Empty;
                if (Directory.Exists(filePathTo))
                {
                    // Ownership and the access rules are changed only when the directory exists;
                    // any other path leaves the method without doing anything.
                    owner = File.GetAccessControl(filePathTo).GetOwner(typeof(SecurityIdentifier)).Translate(typeof(NTAccount)).ToString();
                    resultLog += string.Format("Owner: {0}", owner) + Environment.NewLine;
                    // Take Owner
                    resultLog += "Take owner. ";
                    string result = TakeOwn(filePathTo);
                    resultLog += result.Replace(Environment.NewLine, string.Empty) + Environment.NewLine;

                    // Grant Access
                    resultLog += string.Format("Grant Full access for {0}. ", account);
                    string result1 = GrantAccess_Icacls(filePathTo, account, "F");
                    resultLog += result1.Replace(Environment.NewLine, string.Empty) + Environment.NewLine;

                    // The fallback applies only if the translated owner name comes back empty.
                    if (string.IsNullOrEmpty(owner))
                        owner = @"NT SERVICE\TrustedInstaller";

                    resultLog += string.Format("Set owner to {0}. ", owner);
                    string result2 = SetOwner_Icacls(filePathTo, owner);
                    resultLog += result2 + Environment.NewLine;
                    // Grant Access
                    resultLog += string.Format("Grant RX access for {0}. ", account);
                    // /grant:r replaces the full-control grant given above, leaving read and
                    // execute.
                    string result3 = GrantAccess_Icacls(filePathTo, account, "RX");
                    resultLog += result3.Replace(Environment.NewLine, string.Empty) + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка при получении доступа к папке: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
            }
        }
        /// <summary>
        /// Copies memory figures from the dxdiag display devices onto matching video-card entries
        /// and marks those entries as loaded. Cards are matched by name, ignoring case, and the
        /// first device whose DisplayMemory is not empty is used. Any exception is swallowed.
        /// </summary>
        public static void RewriteDisplayMemoryFromDisplayDeviceList(ObservableCollection<DisplayDevice> displayDevicelist, ObservableCollection<VideoCardInfo> videoCardInfoList)
        {
            try
            {
                foreach (var videoCardInfo in videoCardInfoList)
                {
                    // The empty-memory check is part of the match. So if two devices share a name
                    // and only the second has DisplayMemory, the second one is used.
                    var displayDevice = displayDevicelist.FirstOrDefault(d => d.CardName.Equals(videoCardInfo.CardName, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(d.DisplayMemory));
                    if (displayDevice != null)
                    {
                        // IsLoaded is set only when a match is found. Cards with no match keep
                        // their previous values and flag.
                        videoCardInfo.IsLoaded = true;
                        videoCardInfo.DisplayMemory = displayDevice.DisplayMemory;
                        videoCardInfo.DedicatedMemory = displayDevice.DedicatedMemory;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Fills in a missing PNPDeviceId from the DeviceKey of a display device with the same card
        /// name. Cards that already have an id are left alone, and any exception is swallowed.
        /// </summary>
        public static void CheckVideoCardDeviceKey(ObservableCollection<DisplayDevice> displayDevicelist, ObservableCollection<VideoCardInfo> videoCardInfoList)
        {
            try
            {
                foreach (var videoCard in videoCardInfoList)
                {
                    if (string.IsNullOrEmpty(videoCard.PNPDeviceId))
                    {
                        // Only the first device with a matching name is considered here, unlike
                        // RewriteDisplayMemoryFromDisplayDeviceList, which filters inside the
                        // match.
                        var displayDevice = displayDevicelist.FirstOrDefault(d => d.CardName.Equals(videoCard.CardName, StringComparison.OrdinalIgnoreCase));
                        // If that first match has an empty DeviceKey, the card keeps its empty id
                        // even when another device with the same name has a key.
                        if (displayDevice != null && !String.IsNullOrEmpty(displayDevice.DeviceKey))
                        {
                            videoCard.PNPDeviceId = displayDevice.DeviceKey;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
