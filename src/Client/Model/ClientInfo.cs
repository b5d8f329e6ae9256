/*
 * Holds the state of one game client as a bindable view model: paths, installed and Etalon
 * versions, server lists, report files and the checking state, with most setters raising a
 * property-change notification. ReportsList rebuilds its collection on every read, dropping
 * vanished files, adding report files found under NetReportsDirectoryPath and placing
 * LastCreatedReportPath at the front while it exists. CloneForNet and CloneForRep make shallow
 * copies with a fresh ViewParam and CheckSettings and pick the newest report file in the report
 * folder. CheckClient runs the whole check: it starts network diagnostic tasks in the background
 * and runs the integrity check and system diagnostics on the calling thread. It then waits for
 * each task in turn, merges their output into LogFile and sets the final checking state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using TalnoNor.Components;
using TalnoNor.Controls;
using TalnoNor.Diagnostics;
using TalnoNor.Extensions;
using TalnoNor.Localization;
using TalnoNor.Manager;
using TalnoNor.Model;
using TalnoNor.Model.AppConfig;
using TalnoNor.Model.AppConfig.WGC;
using TalnoNor.Model.Client;
using TalnoNor.Model.Client.GameInfo;
using TalnoNor.Model.Statistics;
using WGDevTools.model;
using WGUpdateServiceApi.model;

namespace TalnoNor.Client.Model
{
    public partial class ClientInfo : ViewModelNotify, ICloneable
    {
        /// <summary>
        /// The event is static, so it is shared by every instance, clones included; the instance
        /// whose state changed is passed as sender. It fires from the ClientCheckingState setter
        /// before that setter's property notifications.
        /// </summary>
        public static event EventHandler CheckingStateChanged; // Событие, котрое возбуждается при смене состояния проверки клиента.

        /// <summary>
        /// Each property of this form writes its backing field and raises PropertyChanged with its
        /// own name. No equality check is made, so assigning the current value again still notifies
        /// bound views.
        /// </summary>
        public string ClientName
        {
            get { return clientName; }
            set
            {
                clientName = value;
                RaisePropertyChanged("ClientName");
            }
        }

        public string ClientRegion
        {
            get { return clientRegion; }
            set
            {
                clientRegion = value;
                RaisePropertyChanged("ClientRegion");
            }
        }

        public string ClientFilePath
        {
            get { return clientFilePath; }
            set
            {
                clientFilePath = value;
                RaisePropertyChanged("ClientFilePath");
            }
        }

        public string ClientDirectoryPath
        {
            get { return clientDirectoryPath; }
            set
            {
                clientDirectoryPath = value;
                RaisePropertyChanged("ClientDirectoryPath");
            }
        }

        public string NetReportsDirectoryPath
        {
            get { return netReportsDirectoryPath; }
            set
            {
                netReportsDirectoryPath = value;
                RaisePropertyChanged("NetReportsDirectoryPath");
            }
        }

        public string ClientVersion
        {
            get { return clientVersion; }
            set
            {
                clientVersion = value;
                RaisePropertyChanged("ClientVersion");
            }
        }

        public string SdContentVersion
        {
            get { return sdContentVersion; }
            set
            {
                sdContentVersion = value;
                RaisePropertyChanged("SdContentVersion");
            }
        }

        public string HdContentVersion
        {
            get { return hdContentVersion; }
            set
            {
                hdContentVersion = value;
                RaisePropertyChanged("HdContentVersion");
            }
        }

        public string UdSoundVersion
        {
            get { return udSoundVersion; }
            set
            {
                udSoundVersion = value;
                RaisePropertyChanged("UdSoundVersion");
            }
        }

        public string TmVersion
        {
            get { return tmVersion; }
            set
            {
                tmVersion = value;
                RaisePropertyChanged("TmVersion");
            }
        }

        public string WwlocaleVersion
        {
            get { return wwlocaleVersion; }
            set
            {
                wwlocaleVersion = value;
                RaisePropertyChanged("WwlocaleVersion");
            }
        }

        public string ClientLocaleVersion
        {
            get { return clientLocaleVersion; }
            set
            {
                clientLocaleVersion = value;
                RaisePropertyChanged("ClientLocaleVersion");
            }
        }

        public string ClientLang
        {
            get { return clientLang; }
            set
            {
                clientLang = value;
                RaisePropertyChanged("ClientLang");
            }
        }

        public string SupportedLangs
        {
            get { return supportedLangs; }
            set
            {
                supportedLangs = value;
                RaisePropertyChanged("SupportedLangs");
            }
        }

        public string ClientEtalonVersion
        {
            get { return clientEtalonVersion; }
            set
            {
                clientEtalonVersion = value;
                RaisePropertyChanged("ClientEtalonVersion");
            }
        }

        public string ClientEtalonLocaleVersion
        {
            get { return clientEtalonLocaleVersion; }
            set
            {
                clientEtalonLocaleVersion = value;
                RaisePropertyChanged("ClientEtalonLocaleVersion");
            }
        }

        public string SdContentEtalonVersion
        {
            get { return sdContentEtalonVersion; }
            set
            {
                sdContentEtalonVersion = value;
                RaisePropertyChanged("SdContentEtalonVersion");
            }
        }

        public string HdContentEtalonVersion
        {
            get { return hdContentEtalonVersion; }
            set
            {
                hdContentEtalonVersion = value;
                RaisePropertyChanged("HdContentEtalonVersion");
            }
        }

        public string UdSoundEtalonVersion
        {
            get { return udSoundEtalonVersion; }
            set
            {
                udSoundEtalonVersion = value;
                RaisePropertyChanged("UdSoundEtalonVersion");
            }
        }

        public string TmEtalonVersion
        {
            get { return tmEtalonVersion; }
            set
            {
                tmEtalonVersion = value;
                RaisePropertyChanged("TmEtalonVersion");
            }
        }

        public string WwlocaleEtalonVersion
        {
            get { return wwlocaleEtalonVersion; }
            set
            {
                wwlocaleEtalonVersion = value;
                RaisePropertyChanged("WwlocaleEtalonVersion");
            }
        }

        public string VKEtalonBuildVersion
        {
            get { return vKEtalonBuildVersion; }
            set
            {
                vKEtalonBuildVersion = value;
                RaisePropertyChanged("VKEtalonBuildVersion");
            }
        }

        public string VKBuildVersion
        {
            get { return vKBuildVersion; }
            set
            {
                vKBuildVersion = value;
                RaisePropertyChanged("VKBuildVersion");
            }
        }

        public string LauncherVersion
        {
            get { return launcherVersion; }
            set
            {
                launcherVersion = value;
                RaisePropertyChanged("LauncherVersion");
            }
        }

        public string ClientVersionFromVerXml
        {
            get { return clientVersionFromVerXml; }
            set
            {
                clientVersionFromVerXml = value;
                RaisePropertyChanged("ClientVersionFromVerXml");
            }
        }

        public string AppType
        {
            get { return appType; }
            set
            {
                appType = value;
                RaisePropertyChanged("AppType");
            }
        }

        /// <summary>
        /// These lowercase auto-properties are the storage read and written by Servers,
        /// UpdateServers and the ReportsList getter. Assigning them directly replaces the
        /// collection without raising PropertyChanged.
        /// </summary>
        public ObservableCollection<PathPingInfo> servers { get; set; }

        public ObservableCollection<PathPingInfo> updateServers { get; set; }

        public ObservableCollection<string> reportsList { get; set; }

        public ObservableCollection<PathPingInfo> Servers
        {
            get { return servers; }
            set
            {
                servers = value;
                RaisePropertyChanged("Servers");
            }
        }

        public ObservableCollection<PreinstallPatch> PreinstallPatches
        {
            get { return preinstallPatches; }
            set
            {
                preinstallPatches = value;
                RaisePropertyChanged("PreinstallPatches");
            }
        }

        public ObservableCollection<PartVersion> PartVersions
        {
            get { return partVersions; }
            set
            {
                partVersions = value;
                RaisePropertyChanged("PartVersions");
            }
        }

        public ObservableCollection<PathPingInfo> UpdateServers
        {
            get { return updateServers; }
            set
            {
                updateServers = value;
                RaisePropertyChanged("UpdateServers");
            }
        }

        /// <summary>
        /// The getter rebuilds the collection in place on every read, so each read touches the file
        /// system and can raise CollectionChanged through Add, Remove and Insert. Example: the list
        /// holds old.zip, which has been deleted, and the report folder holds new.zip with a listed
        /// extension; after the read old.zip is gone and new.zip is appended.
        /// </summary>
        public ObservableCollection<string> ReportsList
        {
            get
            {
                // Any exception thrown by the file-system calls stops the refresh where it
                // happened, and the list is returned as far as it got.
                try
                {
                    // Missing paths are gathered first and removed afterwards, because removing
                    // from reportsList inside its own foreach would invalidate the enumerator.
                    var notExistingReports = new List<string>();
                    if (reportsList == null)
                    {
                        reportsList = new ObservableCollection<string>();
                    }
                    else
                    {
                        foreach (var filePath in reportsList)
                        {
                            if (!File.Exists(filePath))
                            {
                                notExistingReports.Add(filePath);
                            }
                        }
                    }

                    foreach (var removedFile in notExistingReports)
                    {
                        reportsList.Remove(removedFile);
                    }

                    // Directory.Exists returns false for a null or empty path, so no scan happens
                    // until NetReportsDirectoryPath is set. Each extension e becomes the pattern
                    // "*" + e and is searched in all subfolders. A file that matches two patterns
                    // appears twice in files, but the Contains check adds it only once.
                    if (Directory.Exists(NetReportsDirectoryPath))
                    {
                        var files =
                            AppSettings.Properties.ReportExtensions
                                .SelectMany(e => Directory.GetFiles(NetReportsDirectoryPath,
                                    "*" + e, SearchOption.AllDirectories))
                                .ToArray();
                        if (files.Length > 0)
                        {
                            foreach (var file in files)
                            {
                                if (!reportsList.Contains(file))
                                {
                                    reportsList.Add(file);
                                }
                            }
                        }
                    }

                    // The last created report is inserted at index 0 only when it is not already
                    // listed. If the folder scan has already added it, it keeps its scanned
                    // position.
                    if (File.Exists(LastCreatedReportPath))
                    {
                        if (!reportsList.Contains(LastCreatedReportPath))
                        {
                            reportsList.Insert(0, LastCreatedReportPath);
                        }
                    }
                    else
                    {
                        // This removes a last-report path whose file has disappeared, including
                        // one that was not caught by the first pass.
                        if (reportsList.Contains(LastCreatedReportPath))
                        {
                            reportsList.Remove(LastCreatedReportPath);
                        }
                    }
                }
                catch (Exception)
                {
                }

                return reportsList;
            }
            // The setter replaces the collection as given; the next read prunes it and scans the
            // folder again.
            set
            {
                reportsList = value;
                RaisePropertyChanged("ReportsList");
            }
        }

        public string LastCreatedReportPath
        {
            get { return lastCreatedReportPath; }
            set
            {
                lastCreatedReportPath = value;
                RaisePropertyChanged("LastCreatedReportPath");
            }
        }
        public string UpdateHost
        {
            get { return updateHost; }
            set
            {
                updateHost = value;
                RaisePropertyChanged("UpdateHost");
            }
        }

        public string LauncherExePath
        {
            get { return launcherExePath; }
            set
            {
                launcherExePath = value;
                RaisePropertyChanged("LauncherExePath");
            }
        }

        public string LauncherCfgPath
        {
            get { return launcherCfgPath; }
            set
            {
                launcherCfgPath = value;
                RaisePropertyChanged("LauncherCfgPath");
            }
        }


        public string WgcExePath
        {
            get { return wgcExePath; }
            set
            {
                wgcExePath = value;
                RaisePropertyChanged("WgcExePath");
            }
        }

        public string WgcGameInfoPath
        {
            get { return wgcGameInfoPath; }
            set
            {
                wgcGameInfoPath = value;
                RaisePropertyChanged("WgcGameInfoPath");
            }
        }

        public GameCenterTypeEnum GameCenterType
        {
            get { return gameCenterType; }
            set
            {
                gameCenterType = value;
                RaisePropertyChanged("GameCenterType");
            }
        }

        public string AppManifestPath
        {
            get { return appManifestPath; }
            set
            {
                appManifestPath = value;
                RaisePropertyChanged("AppManifestPath");
            }
        }

        public string VkPlayLastXmlPath
        {
            get { return vkPlayLastXmlPath; }
            set
            {
                vkPlayLastXmlPath = value;
                RaisePropertyChanged("VkPlayLastXmlPath");
            }
        }

        public Updater UpdaterType
        {
            get { return updaterType; }
            set
            {
                updaterType = value;
                RaisePropertyChanged("UpdaterType");
            }
        }

        public ClientType ClientType
        {
            get { return clientType; }
            set
            {
                clientType = value;
                RaisePropertyChanged("ClientType");
            }
        }

        public string GameId
        {
            get { return gameId; }
            set
            {
                gameId = value;
                RaisePropertyChanged("GameId");
            }
        }

        public ViewParam ViewClientCheckInfo
        {
            get { return viewClientCheckInfo; }
            set
            {
                viewClientCheckInfo = value;
                RaisePropertyChanged("ViewClientCheckInfo");
            }
        }

        public CancellationTokenSource TokenSource { get; set; }

        /// <summary>
        /// Changing the state raises the static CheckingStateChanged event, then notifies
        /// ClientCheckingState, LastCreatedReportPath and ReportsList. Views that re-read
        /// ReportsList after that run its refresh, which is how reports created during a check
        /// appear in the list.
        /// </summary>
        public CheckingState ClientCheckingState
        {
            get { return сlientCheckingState; }
            set
            {
                сlientCheckingState = value;
                if (CheckingStateChanged != null)
                    CheckingStateChanged.Invoke(this, new EventArgs());
                RaisePropertyChanged("ClientCheckingState");
                RaisePropertyChanged("LastCreatedReportPath");
                RaisePropertyChanged("ReportsList");
            }
        }

        public string SelectedReportPath
        {
            get { return selectedReportPath; }
            set
            {
                selectedReportPath = value;
                RaisePropertyChanged("SelectedReportPath");
            }
        }

        public bool IsEnableSelectedReportPath
        {
            get { return isEnableSelectedReportPath; }
            set
            {
                isEnableSelectedReportPath = value;
                RaisePropertyChanged("IsEnableSelectedReportPath");
            }
        }

        public CheckSettings SettingsForClientCheck
        {
            get { return settingsForClientCheck; }
            set
            {
                settingsForClientCheck = value;
                RaisePropertyChanged("SettingsForClientCheck");
            }
        }

        public PathPingInfo SelectedServer
        {
            get { return selectedServer; }
            set
            {
                selectedServer = value;
                RaisePropertyChanged("SelectedServer");
            }
        }

        private readonly StatisticsService _statisticsService;
        private List<ClientFileInfo> _restrictFilesFromHotfix = new List<ClientFileInfo>();
        private List<FileInfo> _filesToCleanup = new List<FileInfo>();
        private List<FileInfo> _screenshotsSelected = new List<FileInfo>();
        private List<FileInfo> _replaysSelected = new List<FileInfo>();

        private List<FileInfo> _dumps = new List<FileInfo>();
        private List<FileInfo> _crashFiles = new List<FileInfo>();

        /// <summary>
        /// Starts as true for every new instance.
        /// </summary>
        private bool _checkClientIsEnable = true;

        /// <summary>
        /// This value is passed as the time argument of CreateKirPlotterReport when CheckClient
        /// starts that task.
        /// </summary>
        private int _networkDiagnosticsTime = 900;

        // Клиент
        private string clientName;
        private string clientRegion;
        private string clientFilePath;
        private string clientDirectoryPath;
        private string appType;
        private string lastCreatedReportPath;
        private string selectedReportPath;
        private bool isEnableSelectedReportPath;
        private string updateHost;
        private string wgcUpdateHost;
        private string launcherExePath;
        private string wgcExePath;
        private string launcherCfgPath;
        private string wgcGameInfoPath;
        private string appManifestPath;
        private string vkPlayLastXmlPath;

        private GameCenterTypeEnum gameCenterType;
        private Updater updaterType;
        private ClientType clientType;
        private string netReportsDirectoryPath;

        private string clientVersion;
        private string clientVersionFromVerXml;
        private string clientLocaleVersion;
        private string sdContentVersion;
        private string hdContentVersion;
        private string udSoundVersion;
        private string tmVersion;
        private string wwlocaleVersion;
        private string clientLang;
        private string supportedLangs;
        private string clientEtalonVersion;
        private string clientEtalonLocaleVersion;
        private string sdContentEtalonVersion;
        private string hdContentEtalonVersion;
        private string udSoundEtalonVersion;
        private string tmEtalonVersion;
        private string wwlocaleEtalonVersion;

        private string vKEtalonBuildVersion;
        private string vKBuildVersion;

        private string launcherVersion;

        private string gameId;
        private ViewParam viewClientCheckInfo;

        /// <summary>
        /// The first letter of this field name is the Cyrillic с, not the Latin c, so any code that
        /// refers to the field must use that same character.
        /// </summary>
        private TalnoNor.Model.Client.CheckingState сlientCheckingState;
        private CheckSettings settingsForClientCheck;

        private PathPingInfo selectedServer;

        // Инфо
        private ObservableCollection<PreinstallPatch> preinstallPatches;
        private ObservableCollection<PartVersion> partVersions;

        // Остальные параметры

        private HashMethod _hashMethod;

        private PatchResponse _etalonClientInfo;
        private PatchResponse _etalonLocalizationInfo;
        private PatchResponse _etalonLauncherInfo;

        private List<ClientFileInfo> _etalonFileInfos;
        private List<ClientFileInfo> _etalonFileInfosWithoutFilter;
        private GameVersion _gameVers;

        /// <summary>
        /// The field is static, so the list is shared by all ClientInfo instances and their clones
        /// rather than being held per client.
        /// </summary>
        private static List<ClientFileInfo> _clientFileInfos;

        private List<ClientFileInfo> _etalonLocalesFileInfos;
        private List<ClientFileInfo> _etalonLauncherFileInfos;

        private List<ClientFileInfo> _etalonModsFileInfos;
        private List<ClientFileInfo> _allEtalonModsFileInfos;
        private List<ClientFileInfo> _otherFileInfos;
        private List<string> _restrictFiles;
        private List<string> _sandboxFiles = new List<string>();

        private bool _aditionInfoIsEnable;

        /// <summary>
        /// The constructor subscribes this instance to the static LanguageChanged event. Clones
        /// made with MemberwiseClone do not run the constructor, so they are not subscribed
        /// themselves.
        /// </summary>
        public ClientInfo()
        {
            LocalizationManager.LanguageChanged += LocalizationManager_LanguageChanged;
            IsEnableSelectedReportPath = true;
            // The field is readonly, and MemberwiseClone copies the reference, so clones share
            // this StatisticsService instance.
            _statisticsService = new StatisticsService();
        }

        /// <summary>
        /// On a language change only ClientDirectoryPath is re-announced, so bindings on that
        /// property re-read their value.
        /// </summary>
        private void LocalizationManager_LanguageChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged("ClientDirectoryPath");
        }

        /// <summary>
        /// A shallow copy: collections, LogFile, TokenSource, ViewClientCheckInfo and
        /// SettingsForClientCheck are the same objects as in the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Copies the client for a network check. It gives the copy its own ViewParam and
        /// CheckSettings so that progress and options do not change the original's, then looks only
        /// at the top level of the report folder. Example: with a.zip last written at 10:00 and
        /// b.zip at 11:00, the ascending sort and LastOrDefault select b.zip. A missing or empty
        /// folder leaves the path empty.
        /// </summary>
        public ClientInfo CloneForNet()
        {
            var newClientInfo = (ClientInfo)MemberwiseClone();
            newClientInfo.ViewClientCheckInfo = new ViewParam();
            // Message holds a localization key rather than display text; CheckClient passes the
            // same kind of key to LocalizationManager.GetLocalizedString.
            newClientInfo.ViewClientCheckInfo.Message = "Message_CheckingState_Network_None";
            newClientInfo.SettingsForClientCheck = new CheckSettings();
            var lastCreatedReportPath = string.Empty;
            if (Directory.Exists(newClientInfo.NetReportsDirectoryPath))
            {
                var dir = new DirectoryInfo(newClientInfo.NetReportsDirectoryPath);
                var fileInfo =
                    (from file in AppSettings.Properties.ReportExtensions.SelectMany(e =>
                        dir.GetFiles("*" + e, SearchOption.TopDirectoryOnly)) orderby file.LastWriteTime select file)
                        .LastOrDefault();
                if (fileInfo != null)
                    lastCreatedReportPath = fileInfo.FullName;
            }
            newClientInfo.LastCreatedReportPath = lastCreatedReportPath;
            newClientInfo.SelectedReportPath = lastCreatedReportPath;
            // Assigning the state here raises the static CheckingStateChanged event with the new
            // clone as sender.
            newClientInfo.ClientCheckingState = CheckingState.NoneNetworkCheck;
            return newClientInfo;
        }

        /// <summary>
        /// Copies the client for report viewing. The folder is searched only when the current
        /// LastCreatedReportPath file no longer exists. Otherwise the copy keeps the original's
        /// LastCreatedReportPath and SelectedReportPath. ClientCheckingState is not assigned, so no
        /// state event fires.
        /// </summary>
        public ClientInfo CloneForRep()
        {
            var newClientInfo = (ClientInfo)MemberwiseClone();
            newClientInfo.ViewClientCheckInfo = new ViewParam();
            newClientInfo.ViewClientCheckInfo.Message = "Message_ReportView_ToReport";
            newClientInfo.SettingsForClientCheck = new CheckSettings();
            if (!File.Exists(newClientInfo.LastCreatedReportPath))
            {
                var lastCreatedReportPath = string.Empty;
                if (Directory.Exists(newClientInfo.NetReportsDirectoryPath))
                {
                    var dir = new DirectoryInfo(newClientInfo.NetReportsDirectoryPath);
                    var fileInfo =
                        (from file in AppSettings.Properties.ReportExtensions.SelectMany(e =>
                            dir.GetFiles("*" + e, SearchOption.TopDirectoryOnly)) orderby file.LastWriteTime select file)
                            .LastOrDefault();
                    if (fileInfo != null)
                        lastCreatedReportPath = fileInfo.FullName;
                }
                newClientInfo.LastCreatedReportPath = lastCreatedReportPath;
                newClientInfo.SelectedReportPath = lastCreatedReportPath;
            }
            return newClientInfo;
        }

        /// <summary>
        /// CheckClient replaces LogFile with a new instance on each run, so the log of a previous
        /// run is not kept here.
        /// </summary>
        public LogFile LogFile { get; set; }
        public LogFile SelectedLogFile { get; set; }

        /// <summary>
        /// Returns false only when the client process is already running and the command line
        /// contains neither report flag. Every other path returns true, including a cancelled run,
        /// where the final branch is skipped and this method sets no final state.
        /// </summary>
        public bool CheckClient(CancellationToken cancelToken)
        {
            var clientProcessName = ClientType.GetParameters().ProcessName;
            // The progress values are reset before the state is set, so handlers of
            // CheckingStateChanged already see a cleared progress bar.
            ViewClientCheckInfo.ProgressValue = 0;
            ViewClientCheckInfo.ProgressIsIndeterminate = false;
            ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Progress;
            ClientCheckingState = CheckingState.InProgressClientCheck;
            // When either command-line flag is present, the running-process check is skipped and
            // the check goes ahead even with the client open.
            if (!AppSettings.CommandLineOptions.CommandLine.Contains("--talnonorreport")
                && !AppSettings.CommandLineOptions.CommandLine.Contains("--gamecheckreport")
                && IsProcessAlreadyStarted(clientProcessName))
            {
                Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_Client_Is_Running"),
                    InfoBlockIcon.Info, ModalDialogButtons.OK);
                ClientCheckingState = CheckingState.ExceptionClientCheck;
                ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                ViewClientCheckInfo.Message = "Message_Client_Is_Running";
                return false;
            }
            // The new LogFile must exist before any Logging.LogAction call below, because each
            // call writes into it.
            LogFile = new LogFile(); //создание логов заново
            DeleteLogs(LastCreatedReportPath); // Удаление старых логов
            Logging.LogAction(LogFile,
                string.Format(LocalizationManager.GetLocalizedString("Message_Init_AppVersion"),
                    Assembly.GetExecutingAssembly().GetName().Version), false); // Инициализация - версия TalnoNor.
            // The WGC updater is logged as "GC"; every other updater is logged by its enum name.
            Logging.LogAction(LogFile,
                string.Format(LocalizationManager.GetLocalizedString("Message_Client_Installed_via"),
                    UpdaterType != Updater.WGC ? UpdaterType.ToString() : "GC"), false);

            #region Init Logs

            LogFile.ClientIsChecked = true;
            // Compatibility mode takes precedence: the scan-disabled message is logged only when
            // compatibility mode is not reported as true.
            if (TalnoNorConfig.IsCompatibilityMode == true)
            {
                Logging.LogAction(LogFile,
                    LocalizationManager.GetLocalizedString("Message_Compatibility_Mode_Enabled"), false);
            }
            else if (TalnoNorConfig.IsScan == false)
            {
                Logging.LogAction(LogFile,
                    LocalizationManager.GetLocalizedString("Message_Game_Client_Checking_Disabled"), false);
            }

            #endregion

            // One NetworkDiagnostic instance is shared by all the background tasks, which run at
            // the same time and each receive this client and the token.
            var netDiag = new NetworkDiagnostic();
            Task<string[]> taskKirPlotter = null, taskTracert = null, taskIpconfig = null, taskPingMtu = null;
            // Because the lambda takes a parameter, this StartNew overload receives cancelToken as
            // its state object, which the lambda ignores, rather than as the task's cancellation
            // token. Cancellation reaches the work only through the token captured inside the
            // lambda.
            taskKirPlotter = Task.Factory.StartNew(r => netDiag.CreateKirPlotterReport(this,
                _networkDiagnosticsTime, cancelToken), cancelToken);
            taskTracert = Task.Factory.StartNew(r => netDiag.CreateTracertReport(this, cancelToken), cancelToken);
            taskIpconfig = Task.Factory.StartNew(r => netDiag.CreateIpConfigReport(this, cancelToken), cancelToken);
            taskPingMtu = Task.Factory.StartNew(r => netDiag.CreatePingMtuReport(this, cancelToken), cancelToken);
            // The connections report runs beside them when the network box is on.
            Task<string[]> taskConnections = SettingsForClientCheck.IsCheckNetwork ? Task.Factory.StartNew(r => netDiag.CreateConnectionReport(this, cancelToken), cancelToken) : null;
            // These steps run one after another on the calling thread while the network tasks
            // started above, and the connections task when network checking is on, run alongside
            // them.
            ClientIntegrityCheck(cancelToken); // СНАЧАЛА ПРОВОДИТСЯ ПРОВЕРКА КЛИЕНТА
            CreateLogs(cancelToken);
            SystemDiagnostic.CreateDxDiagReport(this, LogFile, cancelToken);
            SystemDiagnostic.GetRuningProcesses(this, LogFile, cancelToken);
            SystemDiagnostic.GetStartupProcesses(this, LogFile, cancelToken);
            SystemDiagnostic.GetInstalledPrograms(this, LogFile, cancelToken);
            // The event log window runs from seven days before now to five hours after now.
            // Example: a check at 12:00 reads entries from 12:00 seven days earlier up to 17:00
            // today.
            SystemDiagnostic.GetEventLog(this, LogFile, DateTime.Now.AddDays(-7), DateTime.Now.AddHours(5), cancelToken);
            SystemDiagnostic.OpenFirewallPorts(this, LogFile, cancelToken);
            // ДИАГНОСТИКА СЕТИ
            if (SettingsForClientCheck.IsCheckNetwork && !cancelToken.IsCancellationRequested)
            {
                // This progress message appears only when network checking is on and the run has
                // not been cancelled. The traceroute, KirPlotter, ipconfig and ping/MTU tasks were
                // started in either case.
                Logging.LogAction(LogFile,
                    LocalizationManager.GetLocalizedString("Message_Creating_Performing_Network_Diagnostics"), false,
                    ViewClientCheckInfo, false);
                ViewClientCheckInfo.Message = "Message_Creating_Performing_Network_Diagnostics";
            }

            // The tasks are awaited in a fixed order: traceroute, KirPlotter, ipconfig, then
            // ping/MTU. That order sets the order in which their summaries are appended to
            // TalnoNorLog.
            if (taskTracert != null)
            {
                try
                {
                    // Wait(cancelToken) throws when the token is cancelled, and Result throws when
                    // the task faulted. Either exception is caught and ignored, so that report is
                    // skipped and the following tasks are still awaited. A result needs at least
                    // two elements: the first is appended to TalnoNorLog and the second becomes
                    // the dedicated log.
                    taskTracert.Wait(cancelToken);
                    var res = taskTracert.Result;
                    if (res != null && res.Length >= 2)
                    {
                        LogFile.TalnoNorLog += res[0];
                        LogFile.PathPingLog = res[1];
                    }
                }
                catch (Exception)
                {
                }
            }

            // KirPlotter is awaited second even though it was started first.
            if (taskKirPlotter != null)
            {
                try
                {
                    taskKirPlotter.Wait(cancelToken);
                    var res = taskKirPlotter.Result;
                    if (res != null && res.Length >= 2)
                    {
                        LogFile.TalnoNorLog += res[0];
                        LogFile.KirplotterLog = res[1];
                    }
                }
                catch (Exception)
                {
                }
            }
            if (taskIpconfig != null)
            {
                try
                {
                    taskIpconfig.Wait(cancelToken);
                    var res = taskIpconfig.Result;
                    if (res != null && res.Length >= 2)
                    {
                        LogFile.TalnoNorLog += res[0];
                        LogFile.IpconfigLog = res[1];
                    }
                }
                catch (Exception)
                {
                }
            }

            if (taskPingMtu != null)
            {
                try
                {
                    taskPingMtu.Wait(cancelToken);
                    var res = taskPingMtu.Result;
                    if (res != null && res.Length >= 2)
                    {
                        LogFile.TalnoNorLog += res[0];
                        LogFile.PingMTULog = res[1];
                    }
                }
                catch (Exception)
                {
                }
            }

            // The connections task, started only when network checking is on, is awaited last,
            // after ping/MTU, so its summary comes last in TalnoNorLog.
            if (taskConnections != null)
            {
                try
                {
                    taskConnections.Wait(cancelToken);
                    var res = taskConnections.Result;
                    if (res != null && res.Length >= 2)
                    {
                        LogFile.TalnoNorLog += res[0];
                        LogFile.ConnectionsLog = res[1];
                    }
                }
                catch (Exception)
                {
                }
            }

            // Runs after all the network waits, once their logs have been written into LogFile.
            CheckNetworkReportsInFolder(NetReportsDirectoryPath, cancelToken); // СРАВНЕНИЕ ОТЧЁТОВ СЕТИ
            SystemDiagnostic.GetSystemInfo(this, LogFile, cancelToken); // ИНФОРМАЦИЯ О СИСТЕМЕ
            GetDataAboutPC(cancelToken); // СХЕМА ЭЛЕКТРОПИТАНИЯ
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Time_Report"), false);
            // The date and time block is appended to TalnoNorLog directly rather than through
            // Logging.LogAction.
            LogFile.TalnoNorLog += SystemDiagnostic.GetDateTimeInfo(cancelToken);
            // On cancellation no reports are created, no statistics are sent and the state stays
            // as it was before this point.
            if (!cancelToken.IsCancellationRequested)
            {
                // Both branches create the reports and send statistics. Only the undamaged branch
                // calls OpenReportFolderAndTab, and it sets progress to 100 after that call,
                // whereas the damaged branch sets it before creating the reports.
                if (ClientIsDamaged(LogFile)) // КЛИЕНТ /СИЛЬНО ПОВРЕЖДЕН/
                {
                    ViewClientCheckInfo.ProgressValue = 100;
                    CreateReports(cancelToken); // СОЗДАВАТЬ ОТЧЕТЫ
                    SendStats(LogFile, ReportTypeEnum.Client);
                    // The final state change is delayed by half a second on the checking thread
                    // after progress reaches 100.
                    Thread.Sleep(500);
                    // This assignment raises CheckingStateChanged and makes views re-read
                    // ReportsList, which then picks up the reports just created.
                    ClientCheckingState = CheckingState.ClientDamaged;
                    ViewClientCheckInfo.InfoBlock = InfoBlockIcon.WarningRed;
                    ViewClientCheckInfo.AdditionalButton = InfoBlockAdditionalButton.Collapsed;
                    ViewClientCheckInfo.Message = "Message_CheckingState_ClientDamaged";
                }
                else
                {
                    CreateReports(cancelToken); // СОЗДАВАТЬ ОТЧЕТЫ
                    SendStats(LogFile, ReportTypeEnum.Client);
                    OpenReportFolderAndTab();
                    ViewClientCheckInfo.ProgressValue = 100;
                    Thread.Sleep(500);
                    // Same notification path as the damaged branch, ending in the Completed state
                    // with an info icon.
                    ClientCheckingState = CheckingState.Completed;
                    ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                    ViewClientCheckInfo.AdditionalButton = InfoBlockAdditionalButton.Collapsed;
                    ViewClientCheckInfo.Message = "Message_CheckingState_Completed";
                }
            }

            return true;
        }
    }
}
