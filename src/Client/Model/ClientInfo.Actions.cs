/*
 * Runs the client check, recovery, report and network diagnostic actions of ClientInfo.
 * LoadCurrentClientData first fills the client fields from the install folder.
 * ClientIntegrityCheck and CreateLogs then branch on the UpdaterType and GameCenterType it set,
 * and pick the download, version check and log steps for each install source. Results collect in
 * the shared LogFile, whose ClientIsChecked and ClientCheckStatus record whether a check ran.
 * CreateReports and NetworkDiag pack that log into a gzip report, add its path to ReportsList on
 * the UI dispatcher and pass the log to SendStats on a separate thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using TalnoNor.Client.Model;
using TalnoNor.Diagnostics;
using TalnoNor.Manager;
using TalnoNor.Model.AppConfig;
using TalnoNor.Model.AppConfig.WGC;
using TalnoNor.Model.Client;
using TalnoNor.Model.Client.GameInfo;
using TalnoNor.Model.Statistics;
using TalnoNor.Extensions;
using TalnoNor.Localization;
using WGDevTools.model;

namespace TalnoNor.Client.Model
{
    public partial class ClientInfo : ViewModelNotify, ICloneable
    {
        /// <summary>
        /// Checks the installed client against etalon data for its install source and never throws.
        /// Any exception from a step sets ClientIsChecked to false and ClientCheckStatus to
        /// "error", and adds the timestamp, message and stack trace to TalnoNorExceptions.
        /// </summary>
        private void ClientIntegrityCheck(CancellationToken cancelToken)
        {
            try
            {
                // Starts an empty hotfix restriction list on each run, so entries from an earlier
                // check don't carry into this one.
                _restrictFilesFromHotfix = new List<ClientFileInfo>();

                // This must come first, because it sets the UpdaterType, GameCenterType,
                // ClientType and ClientRegion that every branch below tests. It throws when the
                // client info can't be read or AppType is "unknown", which ends the check in the
                // catch.
                LoadCurrentClientData(cancelToken);

                // In compatibility mode no files are checked at all, and the log only records that
                // the client wasn't checked.
                if (TalnoNorConfig.IsCompatibilityMode == true)
                {
                    LogFile.ClientIsChecked = false;
                }
                else
                {
                    // A Steam install whose GameCenterType is WGCSteam takes this WGC path, so
                    // this test must stay ahead of the plain Updater.Steam branch.
                    if (UpdaterType == Updater.WGC || (UpdaterType == Updater.Steam && GameCenterType == GameCenterTypeEnum.WGCSteam))
                    {
                        // Without the game info file at WgcGameInfoPath the WGC steps aren't run,
                        // and the check is marked as not done.
                        if (!File.Exists(WgcGameInfoPath))
                        {
                            LogFile.ClientIsChecked = false;
                        }
                        else
                        {
                            // Every branch keeps the same order: fetch etalon info, compare
                            // versions, fetch etalon file data, hash the local files, compare them
                            // with the etalon, then check mods and other files.
                            DownloadEtalonInfoForClientWGC(cancelToken);
                            CheckClientVersions(cancelToken);
                            // The file scan is skipped for WorldOfWarshipsL in region "ST" or
                            // "RST", and for any client when IsScan is false. For example, a
                            // WorldOfWarshipsL client in "EU" with IsScan true is scanned, while
                            // the same client in "RST" is not.
                            if ((ClientType != ClientType.WorldOfWarshipsL || (!ClientRegion.Equals("ST") && !ClientRegion.Equals("RST"))) && TalnoNorConfig.IsScan != false)
                            {
                                // The torrent download is tried first, and the etalon data is
                                // fetched the regular way only when it returns false.
                                if (!DownloadTorrentEtalonClientDataForClientWGC(cancelToken))
                                    DownloadEtalonClientDataForClientWGC(cancelToken);
                                HashLocalClientData(cancelToken);
                                CheckClientEtalonFilesForClientWGC(cancelToken);
                                CheckModsFiles(cancelToken);
                                CheckClientOtherFiles(cancelToken);
                            }
                            else
                            {
                                LogFile.ClientIsChecked = false;
                            }
                        }
                    }
                    else if (UpdaterType == Updater.GC)
                    {
                        // The GC branch runs the same steps with its own etalon info download and
                        // file comparison. Its skip list adds "SANDST" to "ST" and "RST".
                        DownloadEtalonInfoForClient(cancelToken);
                        CheckClientVersions(cancelToken);
                        if ((ClientType != ClientType.WorldOfWarshipsL || (!ClientRegion.Equals("ST") && !ClientRegion.Equals("RST") && !ClientRegion.Equals("SANDST"))) && TalnoNorConfig.IsScan != false)
                        {
                            // The WGC torrent download is tried here too, with
                            // DownloadEtalonClientData as the fallback when it returns false.
                            if (!DownloadTorrentEtalonClientDataForClientWGC(cancelToken))
                                DownloadEtalonClientData(cancelToken);
                            HashLocalClientData(cancelToken);
                            CheckClientEtalonFiles(cancelToken);
                            CheckModsFiles(cancelToken);
                            CheckClientOtherFiles(cancelToken);
                        }
                        else
                        {
                            LogFile.ClientIsChecked = false;
                        }
                    }
                    else if (UpdaterType == Updater.Steam)
                    {
                        // The Steam, MSStore, EpicStore and VKPlay branches don't consult IsScan.
                        // They skip the scan only for the WorldOfWarshipsL regions tested below.
                        DownloadEtalonInfoForClientSteam(cancelToken);

                        CheckClientVersionsSteam(cancelToken);

                        if (ClientType == ClientType.WorldOfWarshipsL && (ClientRegion.Equals("ST") || ClientRegion.Equals("RST")))
                        {
                            LogFile.ClientIsChecked = false;
                        }
                        else
                        {
                            DownloadEtalonClientDataSteam(cancelToken);
                            HashLocalClientData(cancelToken);
                            CheckClientEtalonFiles(cancelToken);
                            CheckModsFiles(cancelToken);
                            CheckClientOtherFiles(cancelToken);
                        }
                    }
                    else if (UpdaterType == Updater.MSStore)
                    {
                        DownloadEtalonInfoForClientMSStore(cancelToken);

                        // MSStore and EpicStore reuse the Steam version comparison.
                        CheckClientVersionsSteam(cancelToken);

                        // Unlike the other store branches, only region "ST" is skipped here, so a
                        // client in "RST" is scanned.
                        if (ClientType == ClientType.WorldOfWarshipsL && ClientRegion.Equals("ST"))
                        {
                            LogFile.ClientIsChecked = false;
                        }
                        else
                        {
                            DownloadEtalonClientDataMSStore(cancelToken);
                            HashLocalClientData(cancelToken);
                            CheckClientEtalonFiles(cancelToken);
                            CheckModsFiles(cancelToken);
                            CheckClientOtherFiles(cancelToken);
                        }
                    }
                    else if (UpdaterType == Updater.EpicStore)
                    {
                        DownloadEtalonInfoForClientEpicStore(cancelToken);

                        CheckClientVersionsSteam(cancelToken);

                        if (ClientType == ClientType.WorldOfWarshipsL && (ClientRegion.Equals("ST") || ClientRegion.Equals("RST")))
                        {
                            LogFile.ClientIsChecked = false;
                        }
                        else
                        {
                            DownloadEtalonClientDataEpicStore(cancelToken);
                            HashLocalClientData(cancelToken);
                            CheckClientEtalonFiles(cancelToken);
                            CheckModsFiles(cancelToken);
                            CheckClientOtherFiles(cancelToken);
                        }
                    }
                    else if (UpdaterType == Updater.VKPlay)
                    {
                        DownloadEtalonInfoForClientVkPlay(cancelToken);

                        CheckClientVersionsVkPlay(cancelToken);

                        if (ClientType == ClientType.WorldOfWarshipsL && (ClientRegion.Equals("ST") || ClientRegion.Equals("RST")))
                        {
                            LogFile.ClientIsChecked = false;
                        }
                        else
                        {
                            DownloadEtalonClientDataVkPlay(cancelToken);
                            HashLocalClientData(cancelToken);
                            CheckClientEtalonFiles(cancelToken);
                            CheckModsFiles(cancelToken);
                            CheckClientOtherFiles(cancelToken);
                        }
                    }
                    else if (UpdaterType == Updater.Unknown)
                    {
                        // An Unknown updater gets no check. Any UpdaterType not named in these
                        // branches leaves ClientIsChecked as it was.
                        LogFile.ClientIsChecked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed step leaves the check unfinished, so it is marked unchecked and in
                // error rather than passed on to the caller.
                LogFile.ClientIsChecked = false;
                LogFile.ClientCheckStatus = "error";
                StringBuilder sb = new StringBuilder();
                // Each entry is one line of timestamp, message and stack trace separated by "|",
                // followed by an extra blank line.
                sb = sb.AppendLine(DateTime.Now + "|" + ex.Message + "|" + ex.StackTrace + Environment.NewLine);
                LogFile.TalnoNorExceptions += sb?.ToString();
            }
        }

        /// <summary>
        /// Процесс автовосстановления
        /// </summary>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        public bool RecoveryClient(CancellationToken cancelToken, Controls.ModalDialog dialog)
        {
            // With no dialog the recovery itself is skipped, but the report steps below still run
            // unless the token is cancelled.
            if (dialog != null)
            {
                RecoveryWindow recoveryWindow = null;
                // RecoveryWindow is a WPF object, so it is created on the dialog's dispatcher
                // thread, and Invoke blocks until it exists. Recovery then runs on the calling
                // thread with the current LogFile, the last report path and the etalon file lists
                // gathered by the check.
                dialog.Dispatcher.Invoke((Action)(() =>
                {
                    recoveryWindow = new RecoveryWindow(LogFile, LastCreatedReportPath, _etalonFileInfos, _etalonLocalesFileInfos, _etalonLauncherFileInfos);
                }));

                if (recoveryWindow != null)
                {
                    recoveryWindow.RecoveryClient(this, cancelToken);
                }
            }

            // On cancellation no report is built and the state isn't set to Completed, yet the
            // method still returns true, as it does on every path.
            if (!cancelToken.IsCancellationRequested)
            {
                // The info block icon and message are saved here and put back after the report
                // steps. The user then ends up seeing the state that recovery left, whatever those
                // steps display meanwhile.
                InfoBlockIcon lastIconState = ViewClientCheckInfo.InfoBlock;
                string lastMessage = ViewClientCheckInfo.Message;
                CreateReports(cancelToken);
                // Stats are sent as a client report. SendStats returns at once and sends on its
                // own thread.
                SendStats(LogFile, ReportTypeEnum.Client);

                OpenReportFolderAndTab();

                ViewClientCheckInfo.InfoBlock = lastIconState;
                ViewClientCheckInfo.Message = lastMessage;
                ClientCheckingState = CheckingState.Completed;
            }
            return true;
        }

        /// <summary>
        /// Процесс автовосстановления
        /// </summary>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        public bool ClearClient(CancellationToken cancelToken, Controls.ModalDialog dialog)
        {
            // Runs the same steps as RecoveryClient: recovery through a RecoveryWindow when a
            // dialog is given, then reports, stats and the restored info block.
            if (dialog != null)
            {
                RecoveryWindow recoveryWindow = null;
                dialog.Dispatcher.Invoke((Action)(() =>
                {
                    recoveryWindow = new RecoveryWindow(LogFile, LastCreatedReportPath, _etalonFileInfos, _etalonLocalesFileInfos, _etalonLauncherFileInfos);
                }));

                if (recoveryWindow != null)
                {
                    recoveryWindow.RecoveryClient(this, cancelToken);
                }
            }

            if (!cancelToken.IsCancellationRequested)
            {
                // The info block is saved and restored the same way as in RecoveryClient.
                InfoBlockIcon lastIconState = ViewClientCheckInfo.InfoBlock;
                string lastMessage = ViewClientCheckInfo.Message;
                CreateReports(cancelToken);
                SendStats(LogFile, ReportTypeEnum.Client);

                OpenReportFolderAndTab();

                ViewClientCheckInfo.InfoBlock = lastIconState;
                ViewClientCheckInfo.Message = lastMessage;
                ClientCheckingState = CheckingState.Completed;
            }
            return true;
        }

        /// <summary>
        /// Packs the current LogFile into the gzip report at LastCreatedReportPath, which
        /// LoadCurrentClientData takes from the client info, and selects that report. Calling it
        /// again for the same path adds the path to ReportsList only once.
        /// </summary>
        public void CreateReports(CancellationToken cancelToken)
        {
            FileManager.PackReportsToGzip(LogFile, LastCreatedReportPath);
            SelectedReportPath = LastCreatedReportPath;

            if (!ReportsList.Contains(LastCreatedReportPath))
            {
                // ReportsList is bound to the UI, so it is changed on the dispatcher thread. The
                // dispatcher is reached inside a delegate, so CreateReports runs without WPF until it adds.
                Action addOnDispatcher = () => Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    ReportsList.Add(LastCreatedReportPath);
                }));
                addOnDispatcher();
            }
        }

        /// <summary>
        /// Переход в папку с последним отчетом
        /// </summary>
        public void OpenReportFolderAndTab()
        {
            // Runs only when the command line contains "--talnonorreport" or "--gamecheckreport".
            if ((AppSettings.CommandLineOptions.CommandLine.Contains("--talnonorreport")) || (AppSettings.CommandLineOptions.CommandLine.Contains("--gamecheckreport")))
            {
                try
                {
                    // The client's processes are killed before the report opens. The bool result
                    // is ignored, so a failed kill still lets the report open, and
                    // CloseRunningProcesses logs its own errors.
                    CloseRunningProcesses(ClientType);
                    // Запуск просмотра отчета по игре
                    if (!string.IsNullOrEmpty(LastCreatedReportPath) && File.Exists(LastCreatedReportPath))
                    {
                        // The main window is reached only through the UI dispatcher. A missing or
                        // empty report path skips this step.
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            ((MainWindow)Application.Current.MainWindow).OpenReportFromFile(LastCreatedReportPath);
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // Failures are written only to the app log file, and the caller isn't told.
                    Logging.AddLogToFile(string.Format("{0} - Ошибка при автоматическом открытии вкладки с отчетом : {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
                }
            }
        }

        /// <summary>
        /// Метод работы с сетевой диагностикой
        /// </summary>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        public bool NetworkDiag(CancellationToken cancelToken)
        {
            // Puts the view into an indeterminate progress display and the InProgressNetworkCheck
            // state for the whole run.
            ViewClientCheckInfo.ProgressValue = 0;
            ViewClientCheckInfo.NetDiagTimer = string.Empty;
            ViewClientCheckInfo.ProgressIsIndeterminate = true;
            ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Progress;
            ClientCheckingState = CheckingState.InProgressNetworkCheck;

            // A new LogFile replaces any log from an earlier check, so the network report carries
            // only this run. ClientIsChecked is false because no file check happens here.
            LogFile = new LogFile();
            LogFile.ClientIsChecked = false;
            Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Init_AppVersion"), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()));
            Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Client_Installed_via"), UpdaterType == Updater.WGC ? "GC" : UpdaterType.ToString()));
            // Client data is loaded for the log details and for the branch choice in CreateLogs. A
            // failure here, including AppType "unknown", is logged by LoadCurrentClientData and
            // then ignored, so diagnostics still run with whatever client fields were already set.
            try
            {
                LoadCurrentClientData(cancelToken);
            }
            catch (Exception)
            {
                // ignored
            }

            // The system reports are collected in this order into the same LogFile, and each one
            // takes the token. The event log window runs from seven days before now to five hours
            // after now.
            SystemDiagnostic.CreateDxDiagReport(this, LogFile, cancelToken);
            SystemDiagnostic.GetRuningProcesses(this, LogFile, cancelToken);
            SystemDiagnostic.GetStartupProcesses(this, LogFile, cancelToken);
            SystemDiagnostic.GetInstalledPrograms(this, LogFile, cancelToken);
            SystemDiagnostic.GetEventLog(this, LogFile, DateTime.Now.AddDays(-7), DateTime.Now.AddHours(5), cancelToken);
            SystemDiagnostic.GetSystemInfo(this, LogFile, cancelToken);
            GetDataAboutPC(cancelToken);

            NetworkDiagnostic networkDiagnostic = new NetworkDiagnostic();
            string[] ipConfig = networkDiagnostic.CreateIpConfigReport(this, cancelToken);

            // The ipconfig result is used only when it has at least two parts. The first part is
            // appended to the main log and the second becomes IpconfigLog; a null or shorter
            // result is dropped.
            if (ipConfig != null && ipConfig.Length >= 2)
            {
                LogFile.TalnoNorLog += ipConfig[0];
                LogFile.IpconfigLog = ipConfig[1];
            }

            KirPlotter kirPlotter = new KirPlotter();
            // If the token is cancelled before this point, nothing is written to disk and no stats
            // are sent. The state also stays InProgressNetworkCheck, though true is still
            // returned.
            if (!cancelToken.IsCancellationRequested)
            {
                ViewClientCheckInfo.Message = "Message_CheckingState_InProgressNetworkCheck";

                // The diagnostic targets the selected server. Its messages and a report with the
                // route are appended to the logs afterwards.
                kirPlotter.RunNetDiagnostic(SelectedServer.ServerIp, 3600, cancelToken, null, this);

                LogFile.TalnoNorLog += LocalizationManager.GetLocalizedString("Message_Creating_Extended_Network_Diagnostics") + Environment.NewLine;
                LogFile.TalnoNorLog += kirPlotter.MessageForLogs;
                // Each network block is headed by the host and today's date as dd.MM.yy, and
                // closed with a dashed line.
                LogFile.NetworkDiagLog += String.Format("-[{0}({1})]-", kirPlotter.HostNameOrAddress, DateTime.Now.ToString("dd.MM.yy")) + Environment.NewLine; ;
                LogFile.NetworkDiagLog += kirPlotter.SaveReportToStringInLineWithRoute(kirPlotter.HostNameOrAddress) + Environment.NewLine;
                LogFile.NetworkDiagLog += "-----------" + Environment.NewLine;

                // Logs for the install source are gathered with a default token, which can never
                // be cancelled, so this step runs through even if the caller cancels meanwhile.
                CreateLogs(default(CancellationToken));

                if (!Directory.Exists(NetReportsDirectoryPath))
                {
                    Directory.CreateDirectory(NetReportsDirectoryPath);
                }

                string lastReportName = SelectedServer.ServerIp.Replace("https://", string.Empty).Replace("http://", string.Empty) + "(" + DateTime.Now.ToString("dd.MM.yy") + ")" + AppSettings.Properties.CurrentReportExtension;

                LastCreatedReportPath = Path.Combine(NetReportsDirectoryPath, lastReportName);

                FileManager.PackReportsToGzip(LogFile, LastCreatedReportPath);

                // Stats are sent as a network report, after the file is packed.
                SendStats(LogFile, ReportTypeEnum.Network);

                SelectedReportPath = LastCreatedReportPath;

                // As in CreateReports, the path is added to the bound list only once and only on
                // the UI thread.
                if (!ReportsList.Contains(LastCreatedReportPath))
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        ReportsList.Add(LastCreatedReportPath);
                    }));
                }

                // Завершено
                ClientCheckingState = CheckingState.Completed;
            
                ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                ViewClientCheckInfo.ProgressIsIndeterminate = false;
                ViewClientCheckInfo.AdditionalButton = InfoBlockAdditionalButton.Collapsed;
                // The final message names the saved file and its folder.
                ViewClientCheckInfo.Message = String.Format(LocalizationManager.GetLocalizedString("Message_File_Is_Saved_In_Folder"), lastReportName, NetReportsDirectoryPath);
            }
            return true;
        }

        /// <summary>
        /// Picks the log collection method for the install source. The WGCSteam test comes before
        /// the plain Steam one, and Unknown or any other value falls back to the WGC logs.
        /// </summary>
        private void CreateLogs(CancellationToken cancellationToken)
        {
            if (UpdaterType == Updater.WGC || (UpdaterType == Updater.Steam && GameCenterType == GameCenterTypeEnum.WGCSteam))
                CreateOtherLogsForWGC(cancellationToken);
            else if (UpdaterType == Updater.Steam)
                CreateOtherLogsSteam(cancellationToken);
            else if (UpdaterType == Updater.MSStore)
                CreateOtherLogsMSStore(cancellationToken);
            else if (UpdaterType == Updater.EpicStore)
                CreateOtherLogsEpicStore(cancellationToken);
            else if (UpdaterType == Updater.VKPlay)
                CreateOtherLogsVKPlay(cancellationToken);
            else if (UpdaterType == Updater.GC)
                CreateOtherLogs(cancellationToken);
            else
                CreateOtherLogsForWGC(cancellationToken);
        }

        /// <summary>
        /// Sends statistics on a new thread and returns without waiting. A failure to create or
        /// start the thread is swallowed, and errors thrown inside the send aren't caught here. A
        /// new Thread is a foreground thread by default, so the process doesn't end until the send
        /// finishes.
        /// </summary>
        private void SendStats(LogFile log, ReportTypeEnum reportType)
        {
            try
            {
                Thread thread = new Thread(() => _statisticsService.SendGameCheckStats(log, reportType));
                thread.Start();
            }
            catch (Exception)
            {
            }
        }

        private bool DeleteLogs(string logFilePath)
        {
            try
            {
                // "DXDiag.txt" is a relative path, so it is looked up in the current working
                // directory. Missing files are skipped.
                if (File.Exists("DXDiag.txt"))
                {
                    File.Delete("DXDiag.txt");
                }

                if (File.Exists(logFilePath))
                {
                    File.Delete(logFilePath);
                }

                return true;
            }
            catch (Exception ex)
            {
                // The first delete that fails is logged and makes the method return false, and any
                // file after it is left in place.
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Delete_Log_Crash") + ex.Message, true);
                return false;
            }
        }

        public bool IsProcessAlreadyStarted(string name)
        {
            // Matches by case-sensitive substring over all running processes. A name "ab" also
            // matches "abc" and "xab", and an empty name matches every process.
            return Process.GetProcesses().Any(clsProcess => clsProcess.ProcessName.Contains(name));
        }

        private bool CloseRunningProcesses(ClientType clientType)
        {
            try
            {
                // The process name comes from the client type's parameters and is matched by
                // substring, as in IsProcessAlreadyStarted.
                string utilityName = clientType.GetParameters().ProcessName;

                if (Process.GetProcesses().Any(clsProcess => clsProcess.ProcessName.Contains(utilityName)))
                {
                    // The process list is read a second time here. The first Kill that throws ends
                    // the loop, is logged to the file and makes the method return false, leaving
                    // later matches running.
                    foreach (var process in Process.GetProcesses().Where(clsProcess => clsProcess.ProcessName.Contains(utilityName)))
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка при закрытии процесса клиента: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
                return false;
            }

            return true;
        }

        private bool LoadCurrentClientData(CancellationToken cancelToken)
        {
            // Progress grows by the share set for this step in SelectedProcessPercent, or by 1
            // when none is set. It grows even when the call then returns on cancellation.
            ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey(nameof(LoadCurrentClientData)) ? Logging.SelectedProcessPercent[nameof(LoadCurrentClientData)] : 1;

            // A cancelled call returns false without changing any client field.
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }

            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Load_Local_Client_Info"), false, ViewClientCheckInfo);

            try
            {
                // ClientManager builds a separate ClientInfo from ClientDirectoryPath, and its
                // values are copied onto this instance field by field.
                ClientManager clientManager = new ClientManager();
                ClientInfo clientInfo = clientManager.GetClientInfo(ClientDirectoryPath);

                ClientFilePath = clientInfo.ClientFilePath;
                ClientVersionFromVerXml = clientInfo.ClientVersionFromVerXml;
                AppType = clientInfo.AppType;
                // An "unknown" AppType aborts the copy. By then ClientFilePath,
                // ClientVersionFromVerXml and AppType are already replaced, while UpdaterType and
                // the rest keep their earlier values.
                if (AppType.Equals("unknown"))
                {
                    throw new Exception(LocalizationManager.GetLocalizedString("Message_Wrong_Version_Client_File_Format"));
                }
                UpdaterType = clientInfo.UpdaterType;
                WgcGameInfoPath = clientInfo.WgcGameInfoPath;
                WgcExePath = clientInfo.WgcExePath;
                GameCenterType = clientInfo.GameCenterType;
                ClientRegion = clientInfo.ClientRegion;
                ClientName = clientInfo.ClientName;
                ClientType = clientInfo.ClientType;
                LastCreatedReportPath = clientInfo.LastCreatedReportPath;
                LauncherCfgPath = clientInfo.LauncherCfgPath;
                LauncherExePath = clientInfo.LauncherExePath;
                ClientVersion = clientInfo.ClientVersion;
                ClientLocaleVersion = clientInfo.ClientLocaleVersion;
                ClientLang = clientInfo.ClientLang;
                SupportedLangs = clientInfo.SupportedLangs;
                UpdateHost = clientInfo.UpdateHost;
                SdContentVersion = clientInfo.SdContentVersion;
                HdContentVersion = clientInfo.HdContentVersion;
                UdSoundVersion = clientInfo.UdSoundVersion;
                ClientRegion = clientInfo.ClientRegion;
                GameId = clientInfo.GameId;
                PartVersions = clientInfo.PartVersions;
                PreinstallPatches = clientInfo.PreinstallPatches;
                VKBuildVersion = clientInfo.VKBuildVersion;

                // Only non-empty version values are logged, and the UD sound version is logged
                // only for an "ultra" app type.
                if (!string.IsNullOrEmpty(ClientVersion))
                {
                    Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Selected_Client_Version_Info"), ClientVersion));
                }
                if (!string.IsNullOrEmpty(AppType))
                {
                    Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Version_Local_Client_WGC"), AppType));
                }
                if (!string.IsNullOrEmpty(SdContentVersion))
                {
                    Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Selected_Client_SDVersion_Info"), SdContentVersion));
                }
                if (!string.IsNullOrEmpty(HdContentVersion))
                {
                    Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Selected_Client_HDVersion_Info"), HdContentVersion));
                }
                if ((!string.IsNullOrEmpty(UdSoundVersion)) && (!string.IsNullOrEmpty(appType)) && (appType.Equals("ultra")))
                {
                    Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Selected_Client_UDVersion_Info"), UdSoundVersion));
                }
                if (!string.IsNullOrEmpty(VKBuildVersion))
                {
                    Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Selected_Build_Version_Info"), VKBuildVersion));
                }

                return true;
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown unchanged, so each caller decides what to
                // do: ClientIntegrityCheck marks the check as failed, and NetworkDiag ignores it.
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadLocalInfoForClient") + ex.Message);
                throw;
            }
        }
    }
}
