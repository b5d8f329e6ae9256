/*
 * Gathers the extra data a client check puts into its report and then packs the collected files
 * into a zip. That data is store-launcher logs and manifests, crash and dump files, files the user
 * picked, network diagnostics from report archives and power-plan data. The steps that take a
 * CancellationToken return false when it is already cancelled or when they catch an exception, so
 * a caller can stop at the first false. Crash and dump lookups append what they find to
 * SettingsForClientCheck lists, which CollectReportsToZip reads later, so the lookups must run
 * before archiving. Several steps delete the .dmp and .crash files they read, so the order of
 * reading and cleanup matters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using TalnoNor.Extensions;
using TalnoNor.Localization;
using TalnoNor.Manager;
using TalnoNor.Manager.GameUpdaters;
using TalnoNor.Model;
using TalnoNor.Model.Client;
using WGDevTools.model.SystemConfig;

namespace TalnoNor.Client.Model
{
    public partial class ClientInfo : global::WGDevTools.model.ViewModelNotify, ICloneable
    {
        /// <summary>
        /// Returns true only for a WorldOfWarshipsL client, after its log is built and the app
        /// manifest is read. Any other type returns false after just the progress step, so false
        /// here does not always mean an error.
        /// </summary>
        private bool CreateOtherLogsEpicStore(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }

            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Reading_Client_Other_Files"));
            try
            {
                // Advances the progress bar by the share configured for the CreateOtherLogs step,
                // or by 1.0 when no share is configured.
                ViewClientCheckInfo.ProgressValue +=
                    Logging.SelectedProcessPercent.ContainsKey("CreateOtherLogs")
                        ? Logging.SelectedProcessPercent["CreateOtherLogs"]
                        : 1.0;
                if (ClientType == ClientType.WorldOfWarshipsL)
                {
                    CreateWOWSLog(ClientType);
                    // The manifest is decoded with the Windows-1251 code page. An exception here
                    // goes to the catch, and the method returns false.
                    LogFile.AppEpicManifest = FileManager.ReadStringFromFile(AppManifestPath, Encoding.GetEncoding(1251));
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // The exception message is appended directly to the localized prefix, with no
                // separator added here.
                Logging.LogAction(
                    LogFile,
                    LocalizationManager.GetLocalizedString("Message_Error_While_Reading_Client_Other_Files") +
                    ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Unlike the Epic Store variant, this reads the launcher log, the last XML and the
        /// manifest for every client type before the type check. LogFile therefore holds them even
        /// when the method returns false.
        /// </summary>
        private bool CreateOtherLogsVKPlay(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }

            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Reading_Client_Other_Files"));
            try
            {
                ViewClientCheckInfo.ProgressValue +=
                    Logging.SelectedProcessPercent.ContainsKey("CreateOtherLogs")
                        ? Logging.SelectedProcessPercent["CreateOtherLogs"]
                        : 1.0;
                LogFile.VKPlayMainLog = StringSearchExtension.ReplaceByRegexPattern(
                    FileManager.ReadStringFromFile(VKPlayService.LogFilePath, Encoding.GetEncoding(1251)),
                    @"([a-zA-Z0-9._-]+@[a-zA-Z0-9._-]+\.[a-zA-Z0-9_-]+)", "deleted by gamecheck");
                LogFile.VKPlayLastXml = FileManager.ReadStringFromFile(VkPlayLastXmlPath, Encoding.GetEncoding(1251));
                // The manifest is kept as raw bytes, unlike the Epic Store manifest, which is
                // decoded as text.
                LogFile.VKPlayManifest = FileManager.ReadByteFromFile(AppManifestPath);
                if (ClientType == ClientType.WorldOfWarshipsL)
                {
                    CreateWOWSLog(ClientType);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Logging.LogAction(
                    LogFile,
                    LocalizationManager.GetLocalizedString("Message_Error_While_Reading_Client_Other_Files") +
                    ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Only a WorldOfWarshipsL client has its crashes folder read. Any other type, or a missing
        /// folder, returns an empty string and leaves _crashFiles and _dumps as they were. As a
        /// side effect both lists are filled newest first, and CleanupCrashes deletes those files
        /// later.
        /// </summary>
        private string GetCrashesAndDumps(ClientType clientType, string clientPath)
        {
            var crashesText = string.Empty;
            if (clientType == ClientType.WorldOfWarshipsL)
            {
                var path = Path.Combine(clientPath, "crashes");
                if (Directory.Exists(path))
                {
                    var directoryInfo = new DirectoryInfo(path);
                    // Sorted newest first by creation time, so the returned text starts with the
                    // most recent crash.
                    _crashFiles = directoryInfo.GetFiles("*.crash").OrderByDescending(file => file.CreationTime).ToList();
                    foreach (var crashFile in _crashFiles)
                    {
                        // Each crash adds a block made of its name in -[ ]- brackets, its
                        // Windows-1251 text and a dashed separator line. Two crashes give two such
                        // blocks, one after the other.
                        crashesText = crashesText + $"-[{crashFile.Name}]-{Environment.NewLine}";
                        crashesText = crashesText + FileManager.ReadStringFromFile(crashFile.FullName, Encoding.GetEncoding(1251)) + Environment.NewLine;
                        crashesText = crashesText + "-----------" + Environment.NewLine;
                    }

                    // Dumps are only recorded here so they can be deleted later; they are not
                    // read.
                    _dumps = directoryInfo.GetFiles("*.dmp").OrderByDescending(file => file.CreationTime).ToList();
                }
            }

            return crashesText;
        }

        /// <summary>
        /// Collects the newest small dump files into a map from file name to bytes. A WorldOfTanksL
        /// client takes at most one .zip and a WorldOfWarshipsL client at most five .dmp files; any
        /// other type returns an empty map. Files over 10,000,000 bytes are filtered out before the
        /// count is applied. With newest-first sizes of 12 MB, 3 MB and 4 MB, the first is passed
        /// over and the 3 MB one is the next candidate.
        /// </summary>
        private Dictionary<string, byte[]> GetMiniDumps(ClientType clientType, string directoryPath, bool isClearCrashes)
        {
            var dictionary = new Dictionary<string, byte[]>();
            try
            {
                if (clientType == ClientType.WorldOfTanksL)
                {
                    if (Directory.Exists(directoryPath))
                    {
                        var directoryInfo = new DirectoryInfo(directoryPath);
                        var files = directoryInfo.GetFiles("*.zip").OrderByDescending(file => file.CreationTime).ToList();
                        if (SettingsForClientCheck.DumpFiles == null)
                        {
                            SettingsForClientCheck.DumpFiles = new List<FileInfo>();
                        }

                        // Every matching file, oversized ones included, is appended to the shared
                        // DumpFiles list, which CollectReportsToZip later packs under crashes.
                        // Repeated calls append the files again.
                        SettingsForClientCheck.DumpFiles.AddRange(files);
                        // Take has already fixed the candidate, so a file that fails to read is
                        // skipped silently and no other file replaces it.
                        foreach (var file in files.Where(item => item.Length <= 10000000L).Take(1))
                        {
                            try
                            {
                                dictionary.Add(file.Name, File.ReadAllBytes(file.FullName));
                            }
                            catch (Exception) { }
                        }

                        // Cleanup deletes every .dmp and .crash file in this folder.
                        if (isClearCrashes)
                        {
                            CleanupCrashesAndDumps(directoryPath);
                        }
                    }
                }
                else if (clientType == ClientType.WorldOfWarshipsL && Directory.Exists(directoryPath))
                {
                    var directoryInfo = new DirectoryInfo(directoryPath);
                    var files = directoryInfo.GetFiles("*.dmp").OrderByDescending(file => file.CreationTime).ToList();
                    if (SettingsForClientCheck.DumpFiles == null)
                    {
                        SettingsForClientCheck.DumpFiles = new List<FileInfo>();
                    }

                    SettingsForClientCheck.DumpFiles.AddRange(files);
                    // With newest-first .dmp sizes of 2, 15, 3, 4, 5 and 6 MB, the 15 MB file is
                    // dropped and the 2, 3, 4, 5 and 6 MB files are read.
                    foreach (var file in files.Where(item => item.Length <= 10000000L).Take(5))
                    {
                        try
                        {
                            dictionary.Add(file.Name, File.ReadAllBytes(file.FullName));
                        }
                        catch (Exception) { }
                    }

                    // This deletes the .crash files too, so GetCrashesForDumps finds nothing in
                    // the folder after a call that clears it. GetCrashesForDumps has to run first.
                    if (isClearCrashes)
                    {
                        CleanupCrashesAndDumps(directoryPath);
                    }
                }
            }
            catch (Exception) { }

            return dictionary;
        }

        /// <summary>
        /// Keeps only the crash files whose matching dump was read: X.crash is kept only when dumps
        /// holds the key X.dmp, which limits crashes to the dumps GetMiniDumps returned. Only
        /// WorldOfWarshipsL clients are handled. Every .crash file found is still appended to
        /// SettingsForClientCheck.CrashFiles.
        /// </summary>
        private Dictionary<string, byte[]> GetCrashesForDumps(ClientType clientType, string directoryPath, Dictionary<string, byte[]> dumps, bool isClearCrashes)
        {
            var dictionary = new Dictionary<string, byte[]>();
            try
            {
                if (clientType == ClientType.WorldOfWarshipsL && Directory.Exists(directoryPath))
                {
                    var directoryInfo = new DirectoryInfo(directoryPath);
                    var list =
                        directoryInfo.GetFiles("*.crash").OrderByDescending(file => file.CreationTime).ToList();
                    if (SettingsForClientCheck.CrashFiles == null)
                    {
                        SettingsForClientCheck.CrashFiles = new List<FileInfo>();
                    }

                    SettingsForClientCheck.CrashFiles.AddRange(list);
                    foreach (var file in list)
                    {
                        try
                        {
                            // Replace swaps every .crash occurrence in the name, so game.crash is
                            // looked up as game.dmp.
                            if (File.Exists(file.FullName) && dumps.Keys.Contains(file.Name.Replace(".crash", ".dmp")))
                            {
                                dictionary.Add(file.Name, File.ReadAllBytes(file.FullName));
                            }
                        }
                        catch (Exception) { }
                    }

                    // Clearing also removes the .dmp files, but only after the crash files have
                    // been matched and read.
                    if (isClearCrashes)
                    {
                        CleanupCrashesAndDumps(directoryPath);
                    }
                }
            }
            catch (Exception) { }

            return dictionary;
        }

        /// <summary>
        /// Deletes all .dmp files, then all .crash files, in the folder. A single try covers both
        /// loops, so the first delete that throws stops every later one. A missing folder does
        /// nothing.
        /// </summary>
        private void CleanupCrashesAndDumps(string directoryPath)
        {
            try
            {
                if (Directory.Exists(directoryPath))
                {
                    var directoryInfo = new DirectoryInfo(directoryPath);
                    var dumpFiles = directoryInfo.GetFiles("*.dmp");
                    var crashFiles = directoryInfo.GetFiles("*.crash");
                    foreach (var fileInfo in dumpFiles)
                    {
                        fileInfo.Delete();
                    }

                    foreach (var fileInfo in crashFiles)
                    {
                        fileInfo.Delete();
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Reads every user-selected file into a map from name to bytes; null gives an empty map. A
        /// file that fails to read is logged with its name and the error and left out, and the
        /// remaining files are still read.
        /// </summary>
        private Dictionary<string, byte[]> GetAdditionalFiles(ObservableCollection<FileInfo> files)
        {
            var dictionary = new Dictionary<string, byte[]>();
            try
            {
                if (files == null)
                {
                    return dictionary;
                }

                foreach (var file in files)
                {
                    try
                    {
                        dictionary.Add(file.Name, File.ReadAllBytes(file.FullName));
                    }
                    catch (Exception ex)
                    {
                        // The localized message is a format string that takes the file name and
                        // then the error text.
                        Logging.LogAction(
                            LogFile,
                            string.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"),
                                file.Name, ex.Message));
                    }
                }
            }
            catch (Exception) { }

            return dictionary;
        }

        /// <summary>
        /// Searches path and all its subfolders for each extension in ReportExtensions. Returns
        /// true even when the folder is missing or holds no reports; false only on cancellation or
        /// an exception. NetworkDiagLog is appended to, so calls for several folders concatenate
        /// their results.
        /// </summary>
        private bool CheckNetworkReportsInFolder(string path, CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }

            try
            {
                Logging.LogAction(LogFile,
                    string.Format(LocalizationManager.GetLocalizedString("Message_Searching_Net_Diag_In_Folder"), path));
                if (Directory.Exists(path))
                {
                    // Runs one recursive search per configured extension and joins the results in
                    // the order of ReportExtensions.
                    var reportFiles = TalnoNor.Model.AppConfig.AppSettings.Properties.ReportExtensions
                        .SelectMany(e => Directory.GetFiles(path, "*" + e, SearchOption.AllDirectories)).ToArray();
                    if (reportFiles.Length != 0)
                    {
                        foreach (var filename in reportFiles)
                        {
                            // Cancellation is checked again between files, so a long list stops at
                            // the next file rather than at the end.
                            if (cancelToken.IsCancellationRequested)
                            {
                                return false;
                            }

                            // A report that gives no object or an empty NetworkDiagLog is skipped
                            // without a log line.
                            var dataFromGzipLog = FileManager.GetDataFromGzipLog(filename, false);
                            if (dataFromGzipLog != null && !string.IsNullOrEmpty(dataFromGzipLog.NetworkDiagLog))
                            {
                                // Appended with no separator, so reports holding A and then B give
                                // AB.
                                LogFile.NetworkDiagLog += dataFromGzipLog.NetworkDiagLog;
                                var fileInfo = new FileInfo(filename);
                                Logging.LogAction(LogFile,
                                    string.Format(
                                        LocalizationManager.GetLocalizedString("Message_Loaded_Info_From_File"),
                                        fileInfo.Name));
                            }
                        }
                    }
                    else
                    {
                        Logging.LogAction(LogFile,
                            LocalizationManager.GetLocalizedString("Message_NetReports_Not_Found"));
                    }
                }
                else
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Folder_Not_Found"));
                }

                return true;
            }
            catch (Exception ex)
            {
                Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Error"), ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Treats the client as damaged when any of the six modified or missing file fields in
        /// logFile is non-empty. The exceptions return false: type Error, WorldOfTanksL in region
        /// ST or updated through Steam, WorldOfWarshipsL in any listed region, and WotblitzL with
        /// any updater but WGC. For example, a WotblitzL client updated through WGC with
        /// FileModified set returns true. A null ClientRegion throws inside Equals, is caught, and
        /// gives false.
        /// </summary>
        private bool ClientIsDamaged(global::WGDevTools.model.LogFile logFile)
        {
            try
            {
                if (!string.IsNullOrEmpty(logFile.FileModified) ||
                     !string.IsNullOrEmpty(logFile.FileDidntExists) ||
                     !string.IsNullOrEmpty(logFile.FileLocaleModified) ||
                     !string.IsNullOrEmpty(logFile.FileLocaleDidntExists) ||
                     !string.IsNullOrEmpty(logFile.FileLauncherModified) ||
                     !string.IsNullOrEmpty(logFile.FileLauncherDidntExists))
                {
                    if (ClientType == ClientType.Error)
                    {
                        return false;
                    }

                    if (ClientType == ClientType.WorldOfTanksL)
                    {
                        if (ClientRegion.Equals("ST") || UpdaterType == Updater.Steam)
                        {
                            return false;
                        }
                    }
                    if (ClientType == ClientType.WorldOfWarshipsL)
                    {
                        if (ClientRegion.Equals("CN") || ClientRegion.Equals("ST") || ClientRegion.Equals("RST") ||
                             ClientRegion.Equals("PT") || ClientRegion.Equals("Steam") ||
                             ClientRegion.Equals("MSStore") || ClientRegion.Equals("EpicStore") ||
                             ClientRegion.Equals("VKPlay"))
                        {
                            return false;
                        }
                    }
                    if (ClientType == ClientType.WotblitzL && UpdaterType != Updater.WGC)
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// On success the power manager's log text is appended to TalnoNorLog. The power scheme is
        /// stored as JSON only when one was read.
        /// </summary>
        private bool GetDataAboutPC(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }

            try
            {
                LogFile.TalnoNorLog += PowerManager.LogForPowerManager;
                if (PowerManager.PowScheme != null)
                {
                    LogFile.PowerScheme = Serialize.SerializeJsonToString(PowerManager.PowScheme);
                }

                return true;
            }
            catch (Exception ex)
            {
                Logging.LogAction(
                    LogFile,
                    LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_GetDataAboutPC") +
                    ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Builds the report zip at archivePath from files gathered by earlier steps: screenshots
        /// under screenshots, replays under replays, DumpFiles entries under crashes, and the last
        /// created report and engine_config.xml at the root. Returns true only when the archive
        /// finished without cancellation. The client's crashes folder is then cleared of .dmp and
        /// .crash files.
        /// </summary>
        private bool CollectReportsToZip(string archivePath, CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }

            try
            {
                // Progress restarts from zero as a determinate bar for the archiving phase.
                ViewClientCheckInfo.ProgressValue = 0.0;
                ViewClientCheckInfo.ProgressIsIndeterminate = false;
                ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Progress;
                using (var zipStorer = ZipStorer.Create(archivePath, string.Empty, cancelToken))
                {
                    // Entry names are stored as UTF-8, so file names outside ASCII keep their
                    // characters in the archive.
                    zipStorer.EncodeUTF8 = true;
                    // A null ScreensFiles, ReplayFiles or DumpFiles list throws when enumerated.
                    // That takes the catch path: the archive is deleted and the check is marked
                    // interrupted.
                    foreach (var fileInfo in SettingsForClientCheck.ScreensFiles)
                    {
                        if (cancelToken.IsCancellationRequested)
                        {
                            break;
                        }

                        if (fileInfo.Exists && !cancelToken.IsCancellationRequested)
                        {
                            Logging.LogAction(LogFile,
                                string.Format(LocalizationManager.GetLocalizedString("Message_Archiving_Data"),
                                    fileInfo.Name), false, ViewClientCheckInfo, false);
                            zipStorer.AddFile(ZipStorer.Compression.Deflate, fileInfo.FullName,
                                Path.Combine("screenshots", fileInfo.Name), null, ViewClientCheckInfo);
                        }
                    }

                    foreach (var fileInfo in SettingsForClientCheck.ReplayFiles)
                    {
                        if (cancelToken.IsCancellationRequested)
                        {
                            break;
                        }

                        if (fileInfo.Exists && !cancelToken.IsCancellationRequested)
                        {
                            Logging.LogAction(LogFile,
                                string.Format(LocalizationManager.GetLocalizedString("Message_Archiving_Data"),
                                    fileInfo.Name), false, ViewClientCheckInfo, false);
                            zipStorer.AddFile(ZipStorer.Compression.Deflate, fileInfo.FullName,
                                Path.Combine("replays", fileInfo.Name), null, ViewClientCheckInfo);
                        }
                    }

                    foreach (var fileInfo in SettingsForClientCheck.DumpFiles)
                    {
                        if (cancelToken.IsCancellationRequested)
                        {
                            break;
                        }

                        if (fileInfo.Exists && !cancelToken.IsCancellationRequested)
                        {
                            Logging.LogAction(LogFile,
                                string.Format(LocalizationManager.GetLocalizedString("Message_Archiving_Data"),
                                    fileInfo.Name), false, ViewClientCheckInfo, false);
                            zipStorer.AddFile(ZipStorer.Compression.Deflate, fileInfo.FullName,
                                Path.Combine("crashes", fileInfo.Name), null, ViewClientCheckInfo);
                        }
                    }

                    if (File.Exists(LastCreatedReportPath) && !cancelToken.IsCancellationRequested)
                    {
                        Logging.LogAction(LogFile,
                            string.Format(LocalizationManager.GetLocalizedString("Message_Archiving_Data"),
                                Path.GetFileName(LastCreatedReportPath)), false, ViewClientCheckInfo, false);
                        zipStorer.AddFile(ZipStorer.Compression.Deflate, LastCreatedReportPath, Path.GetFileName(LastCreatedReportPath), null, ViewClientCheckInfo);
                    }

                    // For WorldOfWarshipsL, engine_config.xml is looked up under res in the latest
                    // version directory that ClientManager returns. Other types look under res in
                    // the client folder itself.
                    if (ClientType == ClientType.WorldOfWarshipsL)
                    {
                        var lastVersionDirectoryPath = ClientManager.GetLastVersionDirectoryPath(ClientDirectoryPath);
                        if (File.Exists(Path.Combine(lastVersionDirectoryPath, "res", "engine_config.xml")) &&
                             !cancelToken.IsCancellationRequested)
                        {
                            Logging.LogAction(LogFile,
                                string.Format(LocalizationManager.GetLocalizedString("Message_Archiving_Data"),
                                    "engine_config.xml"), false, ViewClientCheckInfo, false);
                            zipStorer.AddFile(ZipStorer.Compression.Deflate,
                                Path.Combine(lastVersionDirectoryPath, "res", "engine_config.xml"),
                                "engine_config.xml", null, ViewClientCheckInfo);
                        }
                    }
                    else if (File.Exists(Path.Combine(ClientDirectoryPath, "res", "engine_config.xml")) &&
                              !cancelToken.IsCancellationRequested)
                    {
                        Logging.LogAction(LogFile,
                            string.Format(LocalizationManager.GetLocalizedString("Message_Archiving_Data"),
                                "engine_config.xml"), false, ViewClientCheckInfo, false);
                        zipStorer.AddFile(ZipStorer.Compression.Deflate,
                            Path.Combine(ClientDirectoryPath, "res", "engine_config.xml"), "engine_config.xml",
                            null, ViewClientCheckInfo);
                    }
                }

                // The using block has disposed the archive by this point, so a cancelled partial
                // zip can be deleted.
                if (cancelToken.IsCancellationRequested)
                {
                    if (File.Exists(archivePath))
                    {
                        File.Delete(archivePath);
                    }
                    return false;
                }
                else
                {
                    // Runs only after the zip is complete, so dumps listed from this folder were
                    // packed before they are deleted.
                    CleanupCrashesAndDumps(Path.Combine(ClientDirectoryPath, "crashes"));
                }

                return true;
            }
            catch (Exception ex)
            {
                // Deleting the partial archive has its own try, so a failed delete does not
                // replace the original error report.
                try
                {
                    if (File.Exists(archivePath))
                    {
                        File.Delete(archivePath);
                    }
                }
                catch (Exception) { }

                // Marks the whole check as interrupted with state ExceptionClientCheck and an
                // orange warning icon. The shown message is the localized prefix followed directly
                // by the exception text.
                SetThreadInterrupted(
                    LocalizationManager.GetLocalizedString("Message_Error_Archiving_Data") + ex.Message,
                    CheckingState.ExceptionClientCheck, InfoBlockIcon.WarningOrange);
                Logging.LogAction(LogFile,
                    LocalizationManager.GetLocalizedString("Message_Error_Archiving_Data") + ex.Message, true, null, false);
                return false;
            }
        }

        /// <summary>
        /// Deletes the files recorded by GetCrashesAndDumps. If those lists were never filled, the
        /// null reference is caught. The first failed delete stops the rest, and the method always
        /// returns true.
        /// </summary>
        private bool CleanupCrashes()
        {
            try
            {
                foreach (var dump in _dumps)
                {
                    dump.Delete();
                }

                foreach (var crash in _crashFiles)
                {
                    crash.Delete();
                }
            }
            catch (Exception) { }

            return true;
        }

        /// <summary>
        /// Cancels TokenSource first, so any step checking a token from that source stops, then
        /// sets the check state and the icon and message shown in the view.
        /// </summary>
        private void SetThreadInterrupted(string message, CheckingState checkingState, InfoBlockIcon infoblock)
        {
            TokenSource.Cancel();
            ClientCheckingState = checkingState;
            ViewClientCheckInfo.InfoBlock = infoblock;
            ViewClientCheckInfo.Message = message;
        }

        private void GenerateException(string message)
        {
            throw new Exception(message);
        }
    }
}
