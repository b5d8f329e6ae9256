/*
 * Collects PC and Windows information into the sections of a shared LogFile for a client check.
 * Each public step passes its work to Run as a delegate. Run checks the cancel token, adds the
 * step's progress share to the client's view, runs the work and turns any exception into a log
 * entry. Most steps assign their own LogFile field. GetSystemInfo instead appends to TalnoNorLog,
 * so calling it twice duplicates the text. GetDateTimeInfo is the only step outside Run: it
 * returns its text and adds no progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using TalnoNor.Client.Model;
using TalnoNor.Extensions;
using TalnoNor.Localization;
using TalnoNor.Manager;
using TalnoNor.Model.SensorsConfig;
using WGDevTools.model;

namespace TalnoNor.Diagnostics
{
    /// <summary>
    /// The PC parts of a report ("external reports"): each step returns at once when cancelled,
    /// adds its share of the progress and never throws, because the check calls them without a try.
    /// </summary>
    public static class SystemDiagnostic
    {
        /// <summary>
        /// PE COFF machine codes (DxDiagManager casts the header field to it).
        /// </summary>
        public enum MachineType : ushort
        {
            /// <summary>
            /// Values are the machine constants of the PE/COFF file header; 0 means the machine is
            /// not known.
            /// </summary>
            Unknown = 0,
            x86 = 0x014C,
            IA64 = 0x0200,
            x64 = 0x8664
        }

        /// <summary>
        /// Runs only when IsCheckDxDiag is set. It fills DXDiagLog with the raw dxdiag report and
        /// DirectXFilesLog with the DirectX file list.
        /// </summary>
        public static void CreateDxDiagReport(ClientInfo client, LogFile logFile, CancellationToken cancelToken)
        {
            Run(client, logFile, cancelToken, "CreateDxDiagReport", () =>
            {
                if (!client.SettingsForClientCheck.IsCheckDxDiag)
                {
                    return;
                }
                // The text report goes to DXDiag.txt in the working directory, the file DeleteLogs removes before a check.
                string path = Path.GetFullPath("DXDiag.txt");
                // Removing the old report first keeps the wait loop below from accepting a file
                // left by an earlier run. File.Delete does not throw when the file is missing.
                File.Delete(path);
                // UseShellExecute must be false for CreateNoWindow to take effect. /t writes the
                // text report to the quoted path.
                using (Process process = Process.Start(new ProcessStartInfo("dxdiag", (Environment.Is64BitOperatingSystem ? "/64bit " : string.Empty) + "/t \"" + path + "\"") { UseShellExecute = false, CreateNoWindow = true }))
                {
                    process.WaitForExit();
                }
                // With /64bit the started dxdiag hands over to the 64-bit one and may exit before the file is written.
                for (int i = 0; i < 60 && !File.Exists(path) && !cancelToken.IsCancellationRequested; i++)
                {
                    Thread.Sleep(1000);
                }
                logFile.DXDiagLog = File.ReadAllText(path);
                var directX = DxDiagManager.GetDirectXComponents();
                // A null result means the component scan failed, and the manager's error text is
                // stored in place of the file list.
                if (directX == null)
                {
                    logFile.DirectXFilesLog = DxDiagManager.ExceptionMessage;
                    return;
                }
                string text = string.Format("DirectX: {0}, DxDiag: {1}", directX.DirectXVersion, directX.DxDiagVersion) + Environment.NewLine;
                // System32 files come first, then SysWOW64. A missing file gets one "not found"
                // line; any other file gets a tab-separated row.
                foreach (var file in directX.System32Files.Concat(directX.SysWOW64Files))
                {
                    text += file.IsNotFound
                        ? file.FilePath + " - not found" + Environment.NewLine
                        : string.Format("{0} \t {1} \t {2} \t {3} \t {4}", file.FilePath, file.Version, file.MachineType, file.Size, file.FileHash) + Environment.NewLine;
                }
                logFile.DirectXFilesLog = text;
            });
        }

        public static void GetRuningProcesses(ClientInfo client, LogFile logFile, CancellationToken cancelToken)
        {
            Run(client, logFile, cancelToken, "GetRuningProcesses", () => logFile.ProcessLog = WMIManager.GetRuningProcesses());
        }

        /// <summary>
        /// Win32_StartupCommand lists the Run keys and the Startup folders of all users.
        /// </summary>
        public static void GetStartupProcesses(ClientInfo client, LogFile logFile, CancellationToken cancelToken)
        {
            // Each startup command goes on its own line.
            Run(client, logFile, cancelToken, "GetStartupProcesses", () =>
                logFile.StartupLog = string.Join(Environment.NewLine, WMIManager.GetHardwareInfo("Win32_StartupCommand", "Command")));
        }

        /// <summary>
        /// Uninstall keys of HKLM and HKCU in both registry views (64- and 32-bit programs).
        /// </summary>
        public static void GetInstalledPrograms(ClientInfo client, LogFile logFile, CancellationToken cancelToken)
        {
            Run(client, logFile, cancelToken, "GetInstalledPrograms", () =>
            {
                var programs = new List<string>();
                // Four hive and view pairs are searched, so a 32-bit program registered under
                // WOW6432Node is found too.
                foreach (var hive in new[] { RegistryHive.LocalMachine, RegistryHive.CurrentUser })
                {
                    foreach (var view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
                    {
                        // OpenSubKey returns null when the Uninstall key is absent, and the null
                        // checks below then yield no names.
                        using (RegistryKey key = RegistryKey.OpenBaseKey(hive, view).OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
                        {
                            foreach (string name in key?.GetSubKeyNames() ?? new string[0])
                            {
                                using (RegistryKey program = key.OpenSubKey(name))
                                {
                                    // Entries without a non-empty string DisplayName are skipped.
                                    if (program?.GetValue("DisplayName") is string displayName && displayName.Length > 0)
                                    {
                                        // The name is padded to 60 columns and the version to 20.
                                        // A missing version or publisher prints as empty.
                                        programs.Add(string.Format("{0,-60} \t {1,-20} \t {2}", displayName, program.GetValue("DisplayVersion"), program.GetValue("Publisher")));
                                    }
                                }
                            }
                        }
                    }
                }
                // Distinct compares whole lines, so a program seen in several views with the same
                // version and publisher is listed once.
                logFile.InstProgramsLog = string.Join(Environment.NewLine, programs.Distinct().OrderBy(p => p));
            });
        }

        /// <summary>
        /// Errors and warnings of the Application and System logs written between from and to, newest first.
        /// </summary>
        public static void GetEventLog(ClientInfo client, LogFile logFile, DateTime from, DateTime to, CancellationToken cancelToken)
        {
            // The progress key differs from the method name; it is the key looked up in
            // SelectedProcessPercent.
            Run(client, logFile, cancelToken, "GetWindowsLogs", () =>
            {
                var text = new StringBuilder();
                foreach (string logName in new[] { "Application", "System" })
                {
                    text.AppendLine("-------------------- " + logName + " --------------------");
                    using (var eventLog = new EventLog(logName))
                    {
                        // The walk runs from the newest entry backwards. It relies on entries
                        // being in time order, so the first entry older than from ends the scan of
                        // that log.
                        for (int i = eventLog.Entries.Count - 1; i >= 0 && !cancelToken.IsCancellationRequested; i--)
                        {
                            EventLogEntry entry = eventLog.Entries[i];
                            // With from set to 10:00, an entry written at 09:59 stops the scan
                            // even if older matching entries exist further back.
                            if (entry.TimeGenerated < from)
                            {
                                break;
                            }
                            // Entries newer than to are skipped, but the walk goes on, since older
                            // entries may still fall inside the range.
                            if (entry.TimeGenerated <= to && (entry.EntryType == EventLogEntryType.Error || entry.EntryType == EventLogEntryType.Warning))
                            {
                                text.AppendLine(string.Format("{0} {1} {2} {3}: {4}", entry.TimeGenerated, entry.EntryType, entry.Source, entry.InstanceId, entry.Message));
                            }
                        }
                    }
                }
                logFile.WindowsEventLog = text.ToString();
            });
        }

        /// <summary>
        /// Adds an inbound allow rule for the client's exe (the rule of an earlier check is replaced).
        /// </summary>
        public static void OpenFirewallPorts(ClientInfo client, LogFile logFile, CancellationToken cancelToken)
        {
            Run(client, logFile, cancelToken, "OpenFirewallPorts", () =>
            {
                // Runs only when IsAddToFirewall is set.
                if (!client.SettingsForClientCheck.IsAddToFirewall)
                {
                    return;
                }
                string exe = client.ClientType.GetParameters().GetClientExeFilePath(client.ClientDirectoryPath);
                // The rule is named after the exe path. Deleting by that name and then adding
                // replaces the rule of an earlier check instead of stacking copies.
                string rule = string.Format("name=\"{0}\"", exe);
                // cmd's & runs the add command whatever the delete returns. The delete's output is
                // discarded, so only the add's result reaches the log.
                var startInfo = new ProcessStartInfo(Path.Combine(Environment.SystemDirectory, "cmd.exe"),
                    string.Format("/c netsh advfirewall firewall delete rule {0} >nul & netsh advfirewall firewall add rule {0} dir=in action=allow program=\"{1}\" enable=yes", rule, exe))
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    StandardOutputEncoding = Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.OEMCodePage)
                };
                using (Process process = Process.Start(startInfo))
                {
                    // The output is read to the end before WaitForExit, so a full output pipe
                    // cannot block the child while this thread waits.
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    Logging.LogAction(logFile, "netsh advfirewall " + exe + ": " + output.Trim());
                }
            });
        }

        /// <summary>
        /// OS, BIOS, board, CPU, RAM, video cards and disks into TalnoNorLog; SMART and the sensors log into their sections.
        /// </summary>
        public static void GetSystemInfo(ClientInfo client, LogFile logFile, CancellationToken cancelToken)
        {
            Run(client, logFile, cancelToken, "GetSystemInfo", () =>
            {
                var os = WMIManager.GetOperatingSystem();
                var bios = WMIManager.GetBios();
                var board = WMIManager.GetMotherboard();
                var cpu = WMIManager.GetProcessor();
                var text = new StringBuilder();
                text.AppendLine("-------------------- System --------------------");
                // os, bios and board may be null; their fields then print as empty.
                text.AppendLine(string.Format("OS: {0} {1} {2} {3}", os?.Caption, os?.OSBit, os?.Version, os?.CSDVersion));
                text.AppendLine(string.Format("BIOS: {0} {1}", bios?.Manufacturer, bios?.SMBIOSBIOSVersion));
                text.AppendLine(string.Format("Motherboard: {0} {1} {2}", board?.Manufacturer, board?.Product, board?.Version));
                text.AppendLine(string.Format("CPU: {0}, {1} MHz", cpu.ProcessorFullName, cpu.CurrentClockSpeed));
                // 1048576 is 1024², so bytes become megabytes. For example, 17179869184 bytes
                // gives 16384 MB.
                text.AppendLine(string.Format("RAM: {0} MB", WMIManager.GetMemoryInfo().TotalRamMemory / 1048576));
                var cards = WMIManager.GetVideoController();
                // With the dxdiag check on, the cards' display memory is rewritten from dxdiag's
                // device list and their device keys are checked before printing.
                if (client.SettingsForClientCheck.IsCheckDxDiag)
                {
                    var displayDevices = DxDiagManager.GetDisplayDevices();
                    DxDiagManager.RewriteDisplayMemoryFromDisplayDeviceList(displayDevices, cards);
                    DxDiagManager.CheckVideoCardDeviceKey(displayDevices, cards);
                }
                foreach (var card in cards)
                {
                    // Loaded cards print DisplayMemory as given. Other cards print CardMemory
                    // converted from bytes to MB.
                    text.AppendLine(string.Format("Video: {0}, driver {1} ({2}), memory {3}, {4}, {5}", card.CardName, card.DriverVersion, card.DriverDate,
                        card.IsLoaded ? card.DisplayMemory : (card.CardMemory / 1048576) + " MB", card.VideoModeDescription, card.PNPDeviceId));
                }
                foreach (var disk in WMIManager.GetDiskDrive())
                {
                    // Dividing by 1073741824 (1024³) gives gigabytes. Each logical disk prints as
                    // name, file system, and free/total size.
                    text.AppendLine(string.Format("Disk: {0} {1}, {2} GB, {3} [{4}]", disk.Model, disk.InterfaceType, disk.Size / 1073741824, disk.MediaStatus,
                        string.Join(", ", disk.LogicalDiskInfoList.Select(d => string.Format("{0} {1} {2}/{3} GB", d.DriveName, d.FileSystem, d.FreeSpace / 1073741824, d.TotalSpace / 1073741824)))));
                }
                // The text is appended rather than assigned, so anything already in TalnoNorLog is
                // kept.
                logFile.TalnoNorLog += text.ToString();
                logFile.DiskSmartLog = HardwareInfo.GetDisksSmart();
                logFile.SensorsLog = HardwareInfo.GetByteHardwareLog();
            });
        }

        public static string GetDateTimeInfo(CancellationToken cancelToken)
        {
            // A cancelled check gets an empty string rather than partial text.
            if (cancelToken.IsCancellationRequested)
            {
                return string.Empty;
            }
            DateTime now = DateTime.Now;
            TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(now);
            // A custom TimeSpan format prints no sign, so the sign is added separately. An offset
            // of -5:30 prints as "UTC-05:30".
            return string.Format("Local time: {0:dd.MM.yyyy HH:mm:ss}{4}UTC time: {1:dd.MM.yyyy HH:mm:ss}{4}Time zone: {2} (UTC{3}{5:hh\\:mm}){4}",
                now, now.ToUniversalTime(), TimeZoneInfo.Local.Id, offset < TimeSpan.Zero ? "-" : "+", Environment.NewLine, offset);
        }

        private static void Run(ClientInfo client, LogFile logFile, CancellationToken cancelToken, string progressKey, Action step)
        {
            // A step that is cancelled before it starts adds no progress.
            if (cancelToken.IsCancellationRequested)
            {
                return;
            }
            try
            {
                // Progress is added before the work runs, so a step that fails still counts toward
                // the total. A key missing from the table adds 1.
                client.ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey(progressKey) ? Logging.SelectedProcessPercent[progressKey] : 1;
                step();
            }
            catch (Exception ex)
            {
                // Logging can fail too, for example while formatting the localized message. That
                // second exception is dropped so nothing leaves Run.
                try
                {
                    Logging.LogAction(logFile, string.Format(LocalizationManager.GetLocalizedString("Message_Error"), progressKey + ": " + ex.Message), false, ex);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }
    }
}
