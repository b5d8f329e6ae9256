/*
 * Gathers a game client's secondary files (configuration XML, launcher, python and monitor logs,
 * preferences, crash dumps, replays and screenshots) into the shared LogFile object, through four
 * entry methods: CreateOtherLogsForWGC, CreateOtherLogs, CreateOtherLogsSteam and
 * CreateOtherLogsMSStore. Each entry method checks cancellation once, logs a start message,
 * advances ViewClientCheckInfo.ProgressValue, then switches on ClientType, and each one hands its
 * WorldOfWarshipsL branch to CreateWOWSLog. They return true when a branch runs to its end, and
 * false on cancellation, on a client type without a case, or on any exception, whose message goes
 * into LogFile. Fields assigned before a failure stay set on LogFile.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows;
using TalnoNor.Manager;
using TalnoNor.Localization;
using WGDevTools.model;
using TalnoNor.Model.AppConfig.WGC;
using TalnoNor.Model.Client;
using TalnoNor.Manager.GameUpdaters;
using System.IO;

namespace TalnoNor.Client.Model
{
    public partial class ClientInfo : ViewModelNotify, ICloneable
    {
        #region Resource methods
        /// <summary>
        /// Entry method that first reads client metadata and game center files that do not depend
        /// on the client type, then fills the type-specific fields. Because the shared reads come
        /// before the switch, an unknown client type still leaves those fields populated even
        /// though the method returns false.
        /// </summary>
        private bool CreateOtherLogsForWGC(CancellationToken cancelToken)
        {
            // Cancellation is only checked here; once reading has started, the token is not looked
            // at again, so a cancel request during file reads does not stop this method.
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Reading_Client_Other_Files"));
            try
            {
                // Progress advances before any file is read, so it moves even when reading later
                // fails. If SelectedProcessPercent maps "CreateOtherLogs" to 5.0, a ProgressValue
                // of 40 becomes 45; without that key it becomes 41.
                ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("CreateOtherLogs") ? Logging.SelectedProcessPercent["CreateOtherLogs"] : 1.0;

                // These client-folder XML files are read as UTF-8, while most client logs below
                // use code page 1251, so changing an encoding here changes how the stored text is
                // decoded.
                LogFile.MetadataXml = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "game_metadata", "metadata.xml"), Encoding.UTF8);
                LogFile.GameInfoXml = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "game_info.xml"), Encoding.UTF8);
                LogFile.GameInfoXmlBak = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "game_info.xml.bak"), Encoding.UTF8);

                // A null or empty directory from GameCenterService skips every WGC* field, leaving
                // them at whatever value LogFile already held.
                var wgcDir = GameCenterService.GetDirectory(GameCenterType);
                if (!string.IsNullOrEmpty(wgcDir))
                {
                    LogFile.WGCNotificationsXml = FileManager.ReadStringFromFile(Path.Combine(wgcDir, "notifications.xml"), Encoding.UTF8);
                    LogFile.WGCPreferencesXml = FileManager.ReadStringFromFile(Path.Combine(wgcDir, "preferences.xml"), Encoding.UTF8);
                    LogFile.WGCPreferencesXmlBak = FileManager.ReadStringFromFile(Path.Combine(wgcDir, "preferences.xml.bak"), Encoding.UTF8);
                    LogFile.WGCReportingCfg = FileManager.ReadStringFromFile(Path.Combine(wgcDir, "reporting.cfg"), Encoding.UTF8);
                    LogFile.WGCVersionXml = FileManager.ReadStringFromFile(Path.Combine(wgcDir, "version.xml"), Encoding.UTF8);
                    // Unlike the monitor log reads further down, this directory read passes no
                    // trailing count argument and matches every *.log file in the logs folder.
                    LogFile.WGCLog = FileManager.ReadLogsFromDirectory(Path.Combine(wgcDir, "logs"), "*.log", Encoding.GetEncoding(1251));
                }
                // Each handled branch fills LogFile and returns true from inside the try, so the
                // catch below covers every read made in any case.
                switch (this.ClientType)
                {
                    case ClientType.WorldOfTanksL:
                        {
                            LogFile.ClientPath = clientDirectoryPath;
                            // The region decides the stored name suffix: for ClientName "Client",
                            // region "SANDBOX" gives "Client_SB", "ST" gives "Client_ST", "CT"
                            // gives "Client_CT" and any other region stores "Client" unchanged.
                            // string.Equals here is ordinal and case-sensitive, so "sandbox" falls
                            // to the last branch, and a null ClientRegion throws, which ends in
                            // the catch and returns false.
                            if (ClientRegion.Equals("SANDBOX"))
                            {
                                LogFile.ClientName = ClientName + "_SB";
                            }
                            else if (ClientRegion.Equals("ST"))
                            {
                                LogFile.ClientName = ClientName + "_ST";
                            }
                            else if (ClientRegion.Equals("CT"))
                            {
                                LogFile.ClientName = ClientName + "_CT";
                            }
                            else
                            {
                                LogFile.ClientName = ClientName;
                            }
                            // The current time is converted to UTC but formatted with the current
                            // culture's default pattern and no zone marker, so the text depends on
                            // the machine's culture settings.
                            LogFile.CreationTime = DateTime.Now.ToUniversalTime().ToString();
                            LogFile.ClientVersion = ClientVersion;
                            LogFile.GameId = GameId;
                            LogFile.ClientType = ClientType.ToString();
                            LogFile.ClientRegion = ClientRegion;
                            // ClientWasInstalled stores the name of the Updater enum value, for
                            // example "Steam", rather than a path or version.
                            LogFile.ClientWasInstalled = UpdaterType.ToString();
                            LogFile.VersionXml = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "version.xml"), Encoding.GetEncoding(1251));
                            LogFile.PythonLog = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "python.log"), Encoding.GetEncoding(1251));
                            LogFile.PythonLog32 = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "win32", "python.log"), Encoding.GetEncoding(1251));
                            LogFile.PythonLog64 = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "win64", "python.log"), Encoding.GetEncoding(1251));
                            LogFile.AppTypeXml = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "app_type.xml"), Encoding.GetEncoding(1251));
                            // Replays and screenshots come from the file lists chosen in
                            // SettingsForClientCheck, not from a folder scan, so an empty
                            // selection yields whatever GetAdditionalFiles returns for an empty
                            // list.
                            LogFile.DictReplays = GetAdditionalFiles(SettingsForClientCheck.ReplayFiles);
                            LogFile.DictScreens = GetAdditionalFiles(SettingsForClientCheck.ScreensFiles);
                            // Monitor logs are read separately from the win32 and win64 Logs
                            // folders with the pattern monitor*.log, so each architecture keeps
                            // its own field.
                            LogFile.MonitorLog32 = FileManager.ReadLogsFromDirectory(Path.Combine(ClientDirectoryPath, "win32", "Logs"), "monitor*.log", Encoding.GetEncoding(1251), 10);
                            LogFile.MonitorLog64 = FileManager.ReadLogsFromDirectory(Path.Combine(ClientDirectoryPath, "win64", "Logs"), "monitor*.log", Encoding.GetEncoding(1251), 10);
                            // Only a client installed through Updater.Steam has its app manifest
                            // read in this branch; for other updaters AppManifest is not assigned
                            // here.
                            if (UpdaterType == Updater.Steam)
                            {
                                LogFile.AppManifest = FileManager.ReadStringFromFile(AppManifestPath, Encoding.GetEncoding(1251));
                            }
                            LogFile.Preferences = FileManager.GetPreferences(this.ClientType, ClientRegion, clientDirectoryPath);
                            // Minidumps for this client type are collected from the Reports folder
                            // under the client directory into ZipFiles.
                            LogFile.ZipFiles = GetMiniDumps(ClientType, Path.Combine(ClientDirectoryPath, "Reports"), false);
                            LogFile.CommonClientLog = FileManager.GetWOTSpecialDirectoriesCreationTime();

                            return true;
                        }
                    case ClientType.WorldOfWarshipsL:
                        {
                            // All field filling for this client type happens in CreateWOWSLog; any
                            // exception it raises propagates here and is handled by this method's
                            // catch.
                            CreateWOWSLog(this.ClientType);
                            return true;
                        }
                    case ClientType.WotblitzL:
                        {
                            LogFile.ClientPath = ClientDirectoryPath;
                            LogFile.ClientName = ClientName;
                            LogFile.CreationTime = DateTime.Now.ToUniversalTime().ToString();
                            LogFile.ClientVersion = ClientVersion;
                            LogFile.GameId = GameId;
                            LogFile.ClientType = ClientType.ToString();
                            LogFile.ClientRegion = ClientRegion;
                            LogFile.ClientWasInstalled = UpdaterType.ToString();
                            // For this client type the app manifest is read for every updater,
                            // unlike the WorldOfTanksL branch above, which reads it only for
                            // Updater.Steam.
                            LogFile.AppManifest = FileManager.ReadStringFromFile(AppManifestPath, Encoding.GetEncoding(1251));
                            LogFile.DictReplays = GetAdditionalFiles(SettingsForClientCheck.ReplayFiles);
                            LogFile.DictScreens = GetAdditionalFiles(SettingsForClientCheck.ScreensFiles);
                            LogFile.WOTBlitzLogs = FileManager.GetWOTBLogs(UpdaterType);
                            // The options file lives in a subfolder of the user's
                            // Documents\TanksBlitz folder that GetSpecialFolderForFilePattern
                            // locates by the pattern blitz-logs*. If that lookup returns null,
                            // Path.Combine on the next line throws and the method returns false
                            // through the catch.
                            var optionsYamlPath = FileManager.GetSpecialFolderForFilePattern(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TanksBlitz"), "blitz-logs*");
                            LogFile.LocalOptionsYaml = FileManager.ReadStringFromFile(Path.Combine(optionsYamlPath, "ExportedOptions.yaml"), Encoding.GetEncoding(1251));
                            LogFile.CommonClientLog = FileManager.GetWOTBSpecialDirectoriesCreationTime(UpdaterType);

                            return true;
                        }
                    // Reaching this case still leaves the metadata, game info and WGC fields read
                    // above on LogFile.
                    default:
                        {
                            //log-file for unknown type of game client
                            return false;
                        }
                }
            }
            catch (Exception ex)
            {
                // The localized prefix is joined directly to the exception message with no
                // separator, and only the message is logged, not the stack trace.
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_While_Reading_Client_Other_Files") + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Entry method that skips the metadata and game center reads and, for WorldOfTanksL,
        /// stores the launcher log, its .bak copy and the launcher config. It also sends each
        /// python log through CutLargeStringFromStart before storing it.
        /// </summary>
        private bool CreateOtherLogs(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Reading_Client_Other_Files"));
            try
            {
                ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("CreateOtherLogs") ? Logging.SelectedProcessPercent["CreateOtherLogs"] : 1.0;
                switch (this.ClientType)
                {
                    case ClientType.WorldOfTanksL:
                        {
                            // The region suffix logic below matches CreateOtherLogsForWGC:
                            // "SANDBOX", "ST" and "CT" add _SB, _ST and _CT to the stored name.
                            LogFile.ClientPath = ClientDirectoryPath;
                            if (ClientRegion.Equals("SANDBOX"))
                            {
                                LogFile.ClientName = ClientName + "_SB";
                            }
                            else if (ClientRegion.Equals("ST"))
                            {
                                LogFile.ClientName = ClientName + "_ST";
                            }
                            else if (ClientRegion.Equals("CT"))
                            {
                                LogFile.ClientName = ClientName + "_CT";
                            }
                            else
                            {
                                LogFile.ClientName = ClientName;
                            }
                            LogFile.CreationTime = DateTime.Now.ToUniversalTime().ToString();
                            LogFile.ClientVersion = ClientVersion;
                            LogFile.GameId = GameId;
                            LogFile.ClientType = ClientType.ToString();
                            LogFile.ClientRegion = ClientRegion;
                            LogFile.ClientWasInstalled = UpdaterType.ToString();
                            LogFile.VersionXml = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "version.xml"), Encoding.GetEncoding(1251));
                            // Launcher files are read from the client root with code page 1251;
                            // the .bak copy is read as its own file, not merged into the main log.
                            LogFile.WOTLauncherLog = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "WoTLauncher.log"), Encoding.GetEncoding(1251));
                            LogFile.WOTLauncherLogBak = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "WoTLauncher.log.bak"), Encoding.GetEncoding(1251));
                            LogFile.WOTLauncherCfg = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "WoTLauncher.cfg"), Encoding.GetEncoding(1251));
                            LogFile.AppTypeXml = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "app_type.xml"), Encoding.GetEncoding(1251));
                            // The three python logs are read into locals first so each can be
                            // passed through CutLargeStringFromStart. That call gets the threshold
                            // 16000000, a dashed marker line and LogFile, and only its result is
                            // stored.
                            var pythonLog = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "python.log"), Encoding.GetEncoding(1251));
                            var pythonLog32 = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "win32", "python.log"), Encoding.GetEncoding(1251));
                            var pythonLog64 = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "win64", "python.log"), Encoding.GetEncoding(1251));
                            LogFile.PythonLog = FileManager.CutLargeStringFromStart(pythonLog, 16000000, "/-----------------------------------------", LogFile);
                            LogFile.PythonLog32 = FileManager.CutLargeStringFromStart(pythonLog32, 16000000, "/-----------------------------------------", LogFile);
                            LogFile.PythonLog64 = FileManager.CutLargeStringFromStart(pythonLog64, 16000000, "/-----------------------------------------", LogFile);
                            // The preferences lookup gets the client type, region and directory,
                            // so its result can differ per region even for the same installation.
                            LogFile.Preferences = FileManager.GetPreferences(this.ClientType, ClientRegion, ClientDirectoryPath);
                            // Unlike the other branches in this method, this one reads no app
                            // manifest for any updater.
                            LogFile.ZipFiles = GetMiniDumps(ClientType, Path.Combine(ClientDirectoryPath, "Reports"), false);
                            LogFile.DictReplays = GetAdditionalFiles(SettingsForClientCheck.ReplayFiles);
                            LogFile.DictScreens = GetAdditionalFiles(SettingsForClientCheck.ScreensFiles);
                            LogFile.MonitorLog32 = FileManager.ReadLogsFromDirectory(Path.Combine(ClientDirectoryPath, "win32", "Logs"), "monitor*.log", Encoding.GetEncoding(1251), 10);
                            LogFile.MonitorLog64 = FileManager.ReadLogsFromDirectory(Path.Combine(ClientDirectoryPath, "win64", "Logs"), "monitor*.log", Encoding.GetEncoding(1251), 10);
                            // GetWOTSpecialDirectoriesCreationTime takes no arguments, so what it
                            // returns does not depend on this client's path or region.
                            LogFile.CommonClientLog = FileManager.GetWOTSpecialDirectoriesCreationTime();
                            return true;
                        }
                    case ClientType.WorldOfWarshipsL:
                        {
                            CreateWOWSLog(this.ClientType);
                            return true;
                        }
                    default:
                        {
                            //log-file for unknown type of game client
                            return false;
                        }
                }
            }
            catch (Exception ex)
            {
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_While_Reading_Client_Other_Files") + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Fills LogFile for the WorldOfWarshipsL client from two roots: ClientDirectoryPath for
        /// the launcher, profile and preference files, and the directory returned by
        /// GetLastVersionDirectoryPath for the res, bin32 and bin64 files. It has no try or
        /// cancellation check, so a failing read stops it midway and the exception goes to the
        /// calling method's catch, with earlier fields already set.
        /// </summary>
        private void CreateWOWSLog(ClientType clientType)
        {
            // Resolved once so that every res, bin32 and bin64 path below points into the same
            // version directory.
            var clientBinPath = ClientManager.GetLastVersionDirectoryPath(ClientDirectoryPath);

            LogFile.ClientPath = ClientDirectoryPath;
            LogFile.ClientName = ClientName;
            LogFile.CreationTime = DateTime.Now.ToUniversalTime().ToString();
            LogFile.ClientVersion = ClientVersion;
            LogFile.GameId = GameId;
            // LogFile.ClientType is taken from the ClientType property, while the preferences and
            // dump calls below use the clientType parameter; every caller passes this.ClientType,
            // so both carry the same value.
            LogFile.ClientType = ClientType.ToString();
            LogFile.ClientRegion = ClientRegion;
            LogFile.ClientWasInstalled = UpdaterType.ToString();
            // This client's launcher log, .bak copy and config are stored in the same WOTLauncher*
            // fields that CreateOtherLogs fills for WorldOfTanksL, so those fields hold whichever
            // client type was processed.
            LogFile.WOTLauncherLog = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "WoWSLauncher.log"), Encoding.GetEncoding(1251));
            LogFile.WOTLauncherLogBak = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "WoWSLauncher.log.bak"), Encoding.GetEncoding(1251));
            LogFile.WOTLauncherCfg = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "WoWSLauncher.cfg"), Encoding.GetEncoding(1251));
            LogFile.AppTypeXml = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "app_type.xml"), Encoding.GetEncoding(1251));
            // The res files come from the version directory, not the client root, so they follow
            // the version folder chosen by GetLastVersionDirectoryPath.
            LogFile.EngineConfigXml = FileManager.ReadStringFromFile(Path.Combine(clientBinPath, "res//engine_config.xml"), Encoding.GetEncoding(1251));
            LogFile.GuiUrlsXml = FileManager.ReadStringFromFile(Path.Combine(clientBinPath, "res//gui_urls.xml"), Encoding.GetEncoding(1251));
            LogFile.LocaleConfigXml = FileManager.ReadStringFromFile(Path.Combine(clientBinPath, "res//locale_config.xml"), Encoding.GetEncoding(1251));
            // debug.log is collected from three places: the client root profile folder and the
            // profile folders under bin32 and bin64 in the version directory.
            LogFile.DebugLog = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "profile//debug.log"), Encoding.GetEncoding(1251));
            LogFile.DebugLog32 = FileManager.ReadStringFromFile(Path.Combine(clientBinPath, "bin32", "profile//debug.log"), Encoding.GetEncoding(1251));
            LogFile.DebugLog64 = FileManager.ReadStringFromFile(Path.Combine(clientBinPath, "bin64", "profile//debug.log"), Encoding.GetEncoding(1251));
            // Python logs are taken through GetPythonLogWOWS, which receives a directory and
            // LogFile, for the same three locations as the debug logs.
            LogFile.PythonLog = FileManager.GetPythonLogWOWS(ClientDirectoryPath, LogFile);
            LogFile.PythonLog32 = FileManager.GetPythonLogWOWS(Path.Combine(clientBinPath, "bin32"), LogFile);
            LogFile.PythonLog64 = FileManager.GetPythonLogWOWS(Path.Combine(clientBinPath, "bin64"), LogFile);
            LogFile.UserPreferences = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "user_preferences.xml"), Encoding.GetEncoding(1251));
            LogFile.Preferences = FileManager.GetPreferences(clientType, ClientRegion, ClientDirectoryPath);
            LogFile.PreferencesBak = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "preferences.xml.bak"), Encoding.GetEncoding(1251));
            // The client runner log path depends on the updater: for Updater.Steam it is
            // bin\clientrunner\profile\clientrunner.log, otherwise profile\clientrunner.log
            // directly under the client root.
            LogFile.ClientrunnerLog = UpdaterType == Updater.Steam ? FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "bin", "clientrunner", "profile", "clientrunner.log"), Encoding.GetEncoding(1251))
                                                                   : FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "profile", "clientrunner.log"), Encoding.GetEncoding(1251));
            // Crash files and dumps are gathered per root, for the client folder and for the bin32
            // and bin64 folders of the version directory.
            LogFile.CrashesWows = GetCrashesAndDumps(clientType, ClientDirectoryPath);
            LogFile.CrashesWows32 = GetCrashesAndDumps(clientType, Path.Combine(clientBinPath, "bin32"));
            LogFile.CrashesWows64 = GetCrashesAndDumps(clientType, Path.Combine(clientBinPath, "bin64"));
            // The dump dictionary for each crashes folder is built first and then passed to
            // GetCrashesForDumps for that same folder. The crash lookup depends on it, so each
            // GetMiniDumps call must stay ahead of its paired GetCrashesForDumps call.
            LogFile.DictDampsWows = GetMiniDumps(clientType, Path.Combine(ClientDirectoryPath, "crashes"), false);
            LogFile.DictCrashesWows = GetCrashesForDumps(clientType, Path.Combine(ClientDirectoryPath, "crashes"), LogFile.DictDampsWows, false);
            LogFile.DictDampsWows32 = GetMiniDumps(clientType, Path.Combine(clientBinPath, "bin32", "crashes"), false);
            LogFile.DictCrashesWows32 = GetCrashesForDumps(clientType, Path.Combine(clientBinPath, "bin32", "crashes"), LogFile.DictDampsWows32, false);
            LogFile.DictDampsWows64 = GetMiniDumps(clientType, Path.Combine(clientBinPath, "bin64", "crashes"), false);
            LogFile.DictCrashesWows64 = GetCrashesForDumps(clientType, Path.Combine(clientBinPath, "bin64", "crashes"), LogFile.DictDampsWows64, false);
            LogFile.DictReplays = GetAdditionalFiles(SettingsForClientCheck.ReplayFiles);
            LogFile.DictScreens = GetAdditionalFiles(SettingsForClientCheck.ScreensFiles);
            // Only MonitorLog64 is assigned for this client type, from the profile folder under
            // the client root; MonitorLog32 is left unchanged.
            LogFile.MonitorLog64 = FileManager.ReadLogsFromDirectory(Path.Combine(ClientDirectoryPath, "profile"), "monitor*.log", Encoding.GetEncoding(1251), 10);

        }

        /// <summary>
        /// Entry method whose branches read the same client files as CreateOtherLogsForWGC, minus
        /// the metadata, game center and manifest-gated reads. It also handles WorldOfWarshipsL by
        /// adding the app manifest after CreateWOWSLog.
        /// </summary>
        private bool CreateOtherLogsSteam(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Reading_Client_Other_Files"));
            try
            {
                ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("CreateOtherLogs") ? Logging.SelectedProcessPercent["CreateOtherLogs"] : 1.0;
                switch (this.ClientType)
                {
                    case ClientType.WorldOfTanksL:
                        {
                            // Apart from not reading the app manifest, this branch fills the same
                            // fields as the WorldOfTanksL branch of CreateOtherLogsForWGC, and its
                            // python logs are stored without the cutting that CreateOtherLogs
                            // applies.
                            LogFile.ClientPath = clientDirectoryPath;
                            if (ClientRegion.Equals("SANDBOX"))
                            {
                                LogFile.ClientName = ClientName + "_SB";
                            }
                            else if (ClientRegion.Equals("ST"))
                            {
                                LogFile.ClientName = ClientName + "_ST";
                            }
                            else if (ClientRegion.Equals("CT"))
                            {
                                LogFile.ClientName = ClientName + "_CT";
                            }
                            else
                            {
                                LogFile.ClientName = ClientName;
                            }
                            LogFile.CreationTime = DateTime.Now.ToUniversalTime().ToString();
                            LogFile.ClientVersion = ClientVersion;
                            LogFile.GameId = GameId;
                            LogFile.ClientType = ClientType.ToString();
                            LogFile.ClientRegion = ClientRegion;
                            LogFile.ClientWasInstalled = UpdaterType.ToString();
                            LogFile.VersionXml = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "version.xml"), Encoding.GetEncoding(1251));
                            LogFile.PythonLog = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "python.log"), Encoding.GetEncoding(1251));
                            LogFile.PythonLog32 = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "win32", "python.log"), Encoding.GetEncoding(1251));
                            LogFile.PythonLog64 = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "win64", "python.log"), Encoding.GetEncoding(1251));
                            LogFile.AppTypeXml = FileManager.ReadStringFromFile(Path.Combine(ClientDirectoryPath, "app_type.xml"), Encoding.GetEncoding(1251));
                            LogFile.Preferences = FileManager.GetPreferences(this.ClientType, ClientRegion, clientDirectoryPath);
                            LogFile.ZipFiles = GetMiniDumps(ClientType, Path.Combine(ClientDirectoryPath, "Reports"), false);
                            LogFile.DictReplays = GetAdditionalFiles(SettingsForClientCheck.ReplayFiles);
                            LogFile.DictScreens = GetAdditionalFiles(SettingsForClientCheck.ScreensFiles);
                            LogFile.MonitorLog32 = FileManager.ReadLogsFromDirectory(Path.Combine(ClientDirectoryPath, "win32", "Logs"), "monitor*.log", Encoding.GetEncoding(1251), 10);
                            LogFile.MonitorLog64 = FileManager.ReadLogsFromDirectory(Path.Combine(ClientDirectoryPath, "win64", "Logs"), "monitor*.log", Encoding.GetEncoding(1251), 10);
                            LogFile.CommonClientLog = FileManager.GetWOTSpecialDirectoriesCreationTime();
                            return true;
                        }
                    case ClientType.WotblitzL:
                        {
                            LogFile.ClientPath = ClientDirectoryPath;
                            LogFile.ClientName = ClientName;
                            LogFile.CreationTime = DateTime.Now.ToUniversalTime().ToString();
                            LogFile.ClientVersion = ClientVersion;
                            LogFile.GameId = GameId;
                            LogFile.ClientType = ClientType.ToString();
                            LogFile.ClientRegion = ClientRegion;
                            LogFile.ClientWasInstalled = UpdaterType.ToString();
                            // The app manifest is read from AppManifestPath for this client type
                            // without any updater check.
                            LogFile.AppManifest = FileManager.ReadStringFromFile(AppManifestPath, Encoding.GetEncoding(1251));
                            LogFile.DictReplays = GetAdditionalFiles(SettingsForClientCheck.ReplayFiles);
                            LogFile.DictScreens = GetAdditionalFiles(SettingsForClientCheck.ScreensFiles);
                            LogFile.WOTBlitzLogs = FileManager.GetWOTBLogs(UpdaterType);
                            // The options lookup searches under Documents\DAVAProject rather than
                            // the TanksBlitz folder used by CreateOtherLogsForWGC, using the same
                            // blitz-logs* pattern.
                            var optionsYamlPath = FileManager.GetSpecialFolderForFilePattern(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DAVAProject"), "blitz-logs*");
                            LogFile.LocalOptionsYaml = FileManager.ReadStringFromFile(Path.Combine(optionsYamlPath, "ExportedOptions.yaml"), Encoding.GetEncoding(1251));
                            LogFile.CommonClientLog = FileManager.GetWOTBSpecialDirectoriesCreationTime(UpdaterType);
                            return true;
                        }
                    case ClientType.WorldOfWarshipsL:
                        {
                            // CreateWOWSLog runs first; the manifest read on the next line only
                            // happens if it finishes without throwing, since an exception jumps
                            // straight to the catch.
                            CreateWOWSLog(this.ClientType);
                            LogFile.AppManifest = FileManager.ReadStringFromFile(AppManifestPath, Encoding.GetEncoding(1251));
                            return true;
                        }
                    default:
                        {
                            //log-file for unknown type of game client
                            return false;
                        }
                }
            }
            catch (Exception ex)
            {
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_While_Reading_Client_Other_Files") + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Entry method that handles only WorldOfWarshipsL and WotblitzL. A WorldOfTanksL client
        /// falls to the default branch and returns false after the progress value has already been
        /// advanced.
        /// </summary>
        private bool CreateOtherLogsMSStore(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Reading_Client_Other_Files"));
            try
            {
                ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("CreateOtherLogs") ? Logging.SelectedProcessPercent["CreateOtherLogs"] : 1.0;
                switch (this.ClientType)
                {
                    case ClientType.WorldOfWarshipsL:
                        {
                            CreateWOWSLog(this.ClientType);
                            // Here the manifest text goes into AppXManifest rather than
                            // AppManifest, the field the Steam and WGC methods fill.
                            LogFile.AppXManifest = FileManager.ReadStringFromFile(AppManifestPath, Encoding.GetEncoding(1251));
                            return true;
                        }
                    case ClientType.WotblitzL:
                        {
                            LogFile.ClientPath = ClientDirectoryPath;
                            LogFile.ClientName = ClientName;
                            LogFile.CreationTime = DateTime.Now.ToUniversalTime().ToString();
                            LogFile.ClientVersion = ClientVersion;
                            LogFile.GameId = GameId;
                            LogFile.ClientType = ClientType.ToString();
                            LogFile.ClientRegion = ClientRegion;
                            LogFile.ClientWasInstalled = UpdaterType.ToString();
                            // The same AppManifestPath is read, but the result is stored in
                            // AppXManifest, so code reading AppManifest sees nothing from this
                            // method.
                            LogFile.AppXManifest = FileManager.ReadStringFromFile(AppManifestPath, Encoding.GetEncoding(1251));
                            LogFile.DictReplays = GetAdditionalFiles(SettingsForClientCheck.ReplayFiles);
                            LogFile.DictScreens = GetAdditionalFiles(SettingsForClientCheck.ScreensFiles);
                            LogFile.WOTBlitzLogs = FileManager.GetWOTBLogs(UpdaterType);
                            // The options search starts inside the LocalState\DAVAProject folder
                            // of the named package under the user's local application data
                            // Packages folder, and again picks a blitz-logs* subfolder.
                            var optionsYamlPath = FileManager.GetSpecialFolderForFilePattern(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages", "7458BE2C.WorldofTanksBlitz_x4tje2y229k00", "LocalState", "DAVAProject"), "blitz-logs*");
                            LogFile.LocalOptionsYaml = FileManager.ReadStringFromFile(Path.Combine(optionsYamlPath, "ExportedOptions.yaml"), Encoding.GetEncoding(1251));
                            LogFile.CommonClientLog = FileManager.GetWOTBSpecialDirectoriesCreationTime(UpdaterType);
                            return true;
                        }
                    default:
                        {
                            // No message is logged for an unhandled client type; the caller only
                            // sees the false result.
                            return false;
                        }
                }
            }
            catch (Exception ex)
            {
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_While_Reading_Client_Other_Files") + ex.Message);
                return false;
            }

        }
        #endregion
    }
}
