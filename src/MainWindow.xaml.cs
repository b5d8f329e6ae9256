using UpdaterClient;
using UpdaterClient.Interfaces.Logger;
using UpdaterClient.Logger;
using UpdaterClient.Models;
using TalnoNor.Client.Model;
using TalnoNor.Controls;
using TalnoNor.Extensions;
using TalnoNor.Localization;
using TalnoNor.Manager;
using TalnoNor.Model;
using TalnoNor.Model.Client;
using TalnoNor.Model.AppConfig;
using TalnoNor.Model.AppConfig.CommandLine;
using TalnoNor.Model.AppConfig.WGC;
using TalnoNor.Manager.GameUpdaters;
using TalnoNor.Diagnostics;
using TalnoNor.Model.Kirplotter;
using TalnoNor.Model.SensorsConfig.Logs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WGDevTools.model;

namespace TalnoNor
{
    public partial class MainWindow : Window
    {
        private static readonly string ConfigFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameCheckConfig.xml");

        private static readonly string GamesFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameCheckGames.xml");

        public static readonly DependencyProperty UsefulLinksProperty = DependencyProperty.Register(nameof(UsefulLinks), typeof(UsefulLinks), typeof(MainWindow));

        public static readonly DependencyProperty QueueProcessesProperty = DependencyProperty.Register(nameof(QueueProcesses), typeof(QueueProcesses), typeof(MainWindow));

        public static readonly DependencyProperty HardwareInfoPCProperty = DependencyProperty.Register(nameof(HardwareInfoPC), typeof(Model.SensorsConfig.HardwareInfo), typeof(MainWindow));

        public MainWindow()
        {
            InitializeComponent();
            // Кнопки «Таблица»/«График» вкладки NET переключают вид хопов (ToggleGraph контрола)
            listViewMtrChart_NET.ToggleGraph.SetBinding(ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding("IsChecked") { Source = ToggleGraphChart1_NET });
        }

        public TalnoNorConfig TalnoNorConfig { get; set; }

        public QueueProcesses QueueProcesses
        {
            get { return (QueueProcesses)GetValue(QueueProcessesProperty); }
            private set { SetValue(QueueProcessesProperty, value); }
        }

        public Model.SensorsConfig.HardwareInfo HardwareInfoPC
        {
            get { return (Model.SensorsConfig.HardwareInfo)GetValue(HardwareInfoPCProperty); }
            set { SetValue(HardwareInfoPCProperty, value); }
        }

        public KirplotterUserControl KirplotterChartControl => listViewMtrChart_NET;

        public UsefulLinks UsefulLinks
        {
            get { return (UsefulLinks)GetValue(UsefulLinksProperty); }
            set { SetValue(UsefulLinksProperty, value); }
        }

        private bool ClientLogDirectoryWasOpened;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Logging.OwnerWindow = this;
            Logging.Dialog = ModalDialog;
            Logging.GridWithDialogs = GridWithDialogs;
            Logging.InitializationPercentOfProcess();
            QueueProcesses = new QueueProcesses(ModalDialog);
            TalnoNorConfig = (File.Exists(ConfigFilePath) ? FileManager.ReadStringFromFile(ConfigFilePath, Encoding.UTF8).DeserializeFromXmlString<TalnoNorConfig>() : null) ?? new TalnoNorConfig();
            LocalizationManager.Language = new CultureInfo(TalnoNorConfig.Lang ?? CultureInfo.CurrentUICulture.Name);
            ResourceSwitcher.SwitchByRegion(TalnoNorConfig.Region);
            ComboBoxLangChange.SelectedItem = LocalizationManager.Language.Name == "en-GB" ? ComboBoxItemEnglishLang : LocalizationManager.Language.Name == "zh-CN" ? ComboBoxItemZhCnLang : ComboBoxItemRussianLang;
            TextBoxVersion.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            FindGameClients();
            var hardwareInfo = new Model.SensorsConfig.HardwareInfo();
            hardwareInfo.Open(Dispatcher);
            HardwareInfoPC = hardwareInfo;
            FillPCInformation();
            CheckVersionAndUpdate();
        }

        /// <summary>
        /// Клиенты игр из списков лаунчеров, реестра и сохраненного списка; вкладка клиента по префиксу его типа
        /// </summary>
        private void FindGameClients()
        {
            var directories = new List<string>();
            foreach (var gameCenterType in new[] { GameCenterTypeEnum.WGC, GameCenterTypeEnum.WGCSteam, GameCenterTypeEnum.WGC360, GameCenterTypeEnum.LGC })
            {
                directories.AddRange(ClientManager.GetLauncherGameDirectories(GameCenterService.GetDirectory(gameCenterType)));
            }

            try
            {
                var registryManager = new RegistryManager();
                foreach (var parameters in Enum.GetValues(typeof(ClientType)).Cast<ClientType>().Where(t => t != ClientType.Error).Select(t => t.GetParameters()).Where(p => !string.IsNullOrEmpty(p?.RegistryName)))
                {
                    var uninstallKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
                    var found = (uninstallKey != null ? registryManager.RegFindList(uninstallKey, parameters.RegistryName) : new List<RegFindValue>())
                        .Concat(registryManager.RegFindListForAllUsers(@"\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", parameters.RegistryName));
                    foreach (var regFindValue in found)
                    {
                        var exePath = Microsoft.Win32.Registry.GetValue(regFindValue.KeyName, "DisplayIcon", string.Empty)?.ToString().Split(',')[0].Trim('"');
                        if (!string.IsNullOrEmpty(exePath))
                            directories.Add(Path.GetDirectoryName(exePath));
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка при поиске клиентов в реестре: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }

            if (File.Exists(GamesFilePath))
            {
                var games = FileManager.ReadStringFromFile(GamesFilePath, Encoding.UTF8).DeserializeFromXmlString<List<GameCheckGame>>();
                directories.AddRange(games?.Select(g => g.DirectoryPath) ?? Enumerable.Empty<string>());
            }

            var lists = new Dictionary<string, ObservableCollection<ClientInfo>>();
            foreach (var prefix in new[] { "WOTL", "WOWSL", "WOTBlitzL", "NET", "REP" })
            {
                lists[prefix] = new ObservableCollection<ClientInfo>();
                ((ListBox)FindName($"ListBoxClientInfo_{prefix}")).ItemsSource = lists[prefix];
            }

            foreach (var directory in directories.Where(d => !string.IsNullOrEmpty(d) && Directory.Exists(d)).Select(d => d.TrimEnd('\\', '/')).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    if (ClientManager.GetClientType(directory) == ClientType.Error)
                        continue;

                    ClientInfo client = new ClientManager().GetClientInfo(directory);
                    client.Servers = client.UpdateServers = new GameCenterService().GetUpdateServers(client.GameCenterType);
                    if (lists.TryGetValue(client.ClientType.GetParameters().Prefix, out var list))
                        list.Add(client);
                    lists["NET"].Add(client.CloneForNet());
                    lists["REP"].Add(client.CloneForRep());
                }
                catch (Exception ex)
                {
                    Logging.AddLogToFile(string.Format("{0} - Ошибка при чтении клиента {1}: {2}" + Environment.NewLine, DateTime.Now.ToString(), directory, ex.Message.ToString() + "|" + ex.StackTrace));
                }
            }

            foreach (var prefix in lists.Keys)
            {
                ((ListBox)FindName($"ListBoxClientInfo_{prefix}")).SelectedIndex = 0;
            }
        }

        public void SaveAddedToTalnoNorGameClients()
        {
            var games = (ListBoxClientInfo_REP.ItemsSource as IEnumerable<ClientInfo> ?? Enumerable.Empty<ClientInfo>())
                .Select(c => new GameCheckGame { DirectoryPath = c.ClientDirectoryPath, Name = c.ClientName, Region = c.ClientRegion }).ToList();
            Serialize.SerializeXMLToFile(games, GamesFilePath);
            if (TalnoNorConfig != null)
                Serialize.SerializeXMLToFile(TalnoNorConfig, ConfigFilePath);
        }

        /// <summary>
        /// Суффикс имени элемента после последнего "_" (ButtonPause__REP → REP)
        /// </summary>
        public string GetPrefixByControlName(string controlName)
        {
            return controlName.Substring(controlName.LastIndexOf('_') + 1);
        }

        public bool CheckThirdPartyFiles(ClientInfo client)
        {
            return !string.IsNullOrEmpty(client.SelectedLogFile?.FoundThirdPartyFile);
        }

        public bool CheckModsFiles(ClientInfo client)
        {
            return !string.IsNullOrEmpty(client.SelectedLogFile?.FoundModificationFile);
        }

        /// <summary>
        /// Перечитывает отчет после очистки файлов
        /// </summary>
        public void CheckClientLog(ClientInfo client)
        {
            client.SelectedLogFile = FileManager.GetDataFromGzipLog(client.SelectedReportPath, false) ?? client.SelectedLogFile;
            TreeViewLogs_SelectedItemChanged(null, null);
        }

        /// <summary>
        /// Загружает файл отчета во вкладку отчетов и открывает ее
        /// </summary>
        public void OpenReportFromFile(string reportPath)
        {
            var logFile = FileManager.GetDataFromGzipLog(reportPath, true);
            var clients = ListBoxClientInfo_REP.ItemsSource as IEnumerable<ClientInfo> ?? Enumerable.Empty<ClientInfo>();
            var client = clients.FirstOrDefault(c => c.ReportsList.Contains(reportPath))
                ?? clients.FirstOrDefault(c => reportPath.StartsWith(c.ClientDirectoryPath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                ?? ListBoxClientInfo_REP.SelectedItem as ClientInfo;
            if (logFile == null || client == null)
                return;

            if (!client.ReportsList.Contains(reportPath))
                client.ReportsList.Add(reportPath);
            client.SelectedLogFile = logFile;
            client.SelectedReportPath = reportPath;
            ListBoxClientInfo_REP.SelectedItem = client;
            TabItemViewReports.IsSelected = true;
            ShowReportHeader(client);
            TreeViewItemTalnoNorLog.IsSelected = false;
            TreeViewItemTalnoNorLog.IsSelected = true;
        }

        /// <summary>
        /// Вывод на экран логов
        /// </summary>
        /// <param name="log"></param>
        /// <param name="textwrapping"></param>
        private void ViewTextLogInListBoxReport(string log, TextWrapping textwrapping)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                List<string> collection = new List<string>();
                using (StringReader sr = new StringReader(log))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        collection.Add(line);

                    }
                }

                DataTemplate dataTemplate = null;

                switch (textwrapping)
                {
                    case TextWrapping.NoWrap:
                        dataTemplate = TryFindResource("ListBoxReportLogWithNoWrapTemplate") as DataTemplate;
                        break;
                    case TextWrapping.Wrap:
                        dataTemplate = TryFindResource("ListBoxReportLogWithWrapTemplate") as DataTemplate;
                        break;
                    case TextWrapping.WrapWithOverflow:
                        dataTemplate = TryFindResource("ListBoxReportLogWithWrapTemplate") as DataTemplate;
                        break;
                }

                if (dataTemplate != null)
                    ListBoxReportLog.ItemTemplate = dataTemplate;

                ListBoxReportLog.ItemsSource = null;
                ListBoxReportLog.ItemsSource = collection;

                if (collection.Count > 0)
                    ListBoxReportLog.ScrollIntoView(collection[0]);

            }
            catch (Exception ex)
            {
            }

            Mouse.OverrideCursor = null;
        }

        private void ViewCollectionInListBoxReport(List<string> collection, TextWrapping textwrapping)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                DataTemplate dataTemplate = null;

                switch (textwrapping)
                {
                    case TextWrapping.NoWrap:
                        dataTemplate = TryFindResource("ListBoxReportLogWithNoWrapTemplate") as DataTemplate;
                        break;
                    case TextWrapping.Wrap:
                        dataTemplate = TryFindResource("ListBoxReportLogWithWrapTemplate") as DataTemplate;
                        break;
                    case TextWrapping.WrapWithOverflow:
                        dataTemplate = TryFindResource("ListBoxReportLogWithWrapTemplate") as DataTemplate;
                        break;
                }

                if (dataTemplate != null)
                    ListBoxReportLog.ItemTemplate = dataTemplate;

                ListBoxReportLog.ItemsSource = null;
                ListBoxReportLog.ItemsSource = collection;

                if (collection.Count > 0)
                    ListBoxReportLog.ScrollIntoView(collection[0]);

            }
            catch (Exception ex)
            {
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Узлы дерева отчета (имя TreeViewItem) → часть отчета; узлы-группы и поля, которых нет в отчете, показывают пустой список
        /// </summary>
        private static readonly Dictionary<string, Func<LogFile, object>> ReportNodes = new Dictionary<string, Func<LogFile, object>>
        {
            ["TreeViewItemDamageClientFiles"] = l => l.FileModified + l.FileDidntExists,
            ["TreeViewItemDamageLocalFiles"] = l => l.FileLocaleModified + l.FileLocaleDidntExists,
            ["TreeViewItemDamageLauncherFiles"] = l => l.FileLauncherModified + l.FileLauncherDidntExists,
            ["TreeViewItemExtraneousFiles"] = l => l.FoundThirdPartyFile,
            ["TreeViewItemModsFiles"] = l => l.FoundModificationFile,
            ["TreeViewItemTalnoNorLog"] = l => l.TalnoNorLog,
            ["TreeViewItemPythonLog"] = l => l.PythonLog,
            ["TreeViewItemPythonLog32"] = l => l.PythonLog32,
            ["TreeViewItemPythonLog64"] = l => l.PythonLog64,
            ["TreeViewItemMonitorLog32"] = l => ReportBlocks.Split(l.MonitorLog32),
            ["TreeViewItemMonitorLog64"] = l => ReportBlocks.Split(l.MonitorLog64),
            ["TreeViewItemWOTBLogs"] = l => ReportBlocks.Split(l.WOTBlitzLogs),
            ["TreeViewItemVersionXml"] = l => l.VersionXml,
            ["TreeViewItemApp_typeXml"] = l => l.AppTypeXml,
            ["TreeViewItemClientRunnerLog"] = l => l.ClientrunnerLog,
            ["TreeViewItemEngineConfigXml"] = l => l.EngineConfigXml,
            ["TreeViewItemGuiUrlsXml"] = l => l.GuiUrlsXml,
            ["TreeViewItemLocaleConfigXml"] = l => l.LocaleConfigXml,
            ["TreeViewItemCommonClientLog"] = l => l.CommonClientLog,
            ["TreeViewItemNodeDebugLog"] = l => l.DebugLog,
            ["TreeViewItemNodeDebugLog32"] = l => l.DebugLog32,
            ["TreeViewItemNodeDebugLog64"] = l => l.DebugLog64,
            ["TreeViewItemCrashesWows"] = l => ReportBlocks.Split(l.CrashesWows),
            ["TreeViewItemCrashesWows32"] = l => ReportBlocks.Split(l.CrashesWows32),
            ["TreeViewItemCrashesWows64"] = l => ReportBlocks.Split(l.CrashesWows64),
            ["TreeViewItemDumpsWows"] = l => ReportBlocks.Dumps(l.DictDampsWows, l.DictCrashesWows),
            ["TreeViewItemDumpsWows32"] = l => ReportBlocks.Dumps(l.DictDampsWows32, l.DictCrashesWows32),
            ["TreeViewItemDumpsWows64"] = l => ReportBlocks.Dumps(l.DictDampsWows64, l.DictCrashesWows64),
            ["TreeViewItemZipFiles"] = l => ReportBlocks.ZipEntries(l.ZipFiles),
            ["TreeViewItemUserPreferencesXml"] = l => l.UserPreferences,
            ["TreeViewItemPreferencesXml"] = l => l.Preferences,
            ["TreeViewItemPreferencesXmlBak"] = l => l.PreferencesBak,
            ["TreeViewItemlocalOptionsYaml"] = l => l.LocalOptionsYaml,
            ["TreeViewItemScreenshots"] = l => l.DictScreens?.Values.Select(ToImage).ToList(),
            ["TreeViewItemReplays"] = l => l.DictReplays?.Select(r => $"{r.Key}  {r.Value.Length:N0} B").ToList(),
            ["TreeViewItemLauncherCfg"] = l => l.WOTLauncherCfg,
            ["TreeViewItemLauncherLog"] = l => l.WOTLauncherLog,
            ["TreeViewItemLauncherLogBak"] = l => l.WOTLauncherLogBak,
            ["TreeViewItemMetadataXml"] = l => l.MetadataXml,
            ["TreeViewItemGameInfoXml"] = l => l.GameInfoXml,
            ["TreeViewItemGameInfoXmlBak"] = l => l.GameInfoXmlBak,
            ["TreeViewItemWGCNotificationsXml"] = l => l.WGCNotificationsXml,
            ["TreeViewItemWGCPreferencesXml"] = l => l.WGCPreferencesXml,
            ["TreeViewItemWGCPreferencesXmlBak"] = l => l.WGCPreferencesXmlBak,
            ["TreeViewItemWGCReportingCfg"] = l => l.WGCReportingCfg,
            ["TreeViewItemWGCVersionXml"] = l => l.WGCVersionXml,
            ["TreeViewItemWGCLog"] = l => ReportBlocks.Split(l.WGCLog),
            ["TreeViewItemAppmanifest"] = l => l.AppManifest,
            ["TreeViewItemAppxmanifest"] = l => l.AppXManifest,
            ["TreeViewItemEpicStoremanifest"] = l => l.AppEpicManifest,
            ["TreeViewItemVKPlayLastXml"] = l => l.VKPlayLastXml,
            ["TreeViewItemVKPlayMainLog"] = l => l.VKPlayMainLog,
            ["TreeViewItemVkPlaymanifestXmlGz"] = l => Serialize.DeserializeGzipToString(l.VKPlayManifest),
            ["TreeViewItemDXDiagLog"] = l => l.DXDiagLog,
            ["TreeViewItemProcessLog"] = l => l.ProcessLog,
            ["TreeViewItemStartupLog"] = l => l.StartupLog,
            ["TreeViewItemInstProgramsLog"] = l => l.InstProgramsLog,
            ["TreeViewItemWindowsEventLog"] = l => l.WindowsEventLog,
            ["TreeViewItemDiskSmartLog"] = l => l.DiskSmartLog,
            ["TreeViewItemDirectXFilesLog"] = l => l.DirectXFilesLog,
            ["TreeViewItemSensorsLog"] = l => HardwareLogNode.GetHardwares(l.SensorsLog),
            ["TreeViewItemNetworkDiagLog"] = l => NetworkReports(l.NetworkDiagLog),
            ["TreeViewItemServersLog"] = l => NetworkReports(l.KirplotterLog),
            ["TreeViewItemTracertLog"] = l => l.PathPingLog,
            ["TreeViewItemIPConfigLog"] = l => l.IpconfigLog,
            ["TreeViewItemConnectionsLog"] = l => l.ConnectionsLog,
            ["TreeViewItemPingMTULog"] = l => ReportBlocks.Split(l.PingMTULog),
        };

        private static BitmapImage ToImage(byte[] bytes)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(bytes);
            image.EndInit();
            return image;
        }

        /// <summary>
        /// Отчеты сетевой диагностики по хостам; формат с маршрутами (JSON) узнается по "RouteList"
        /// </summary>
        private static List<KeyValuePair<string, KirplotterReport>> NetworkReports(string log)
        {
            KirPlotter kirPlotter = new KirPlotter();
            return (log != null && log.Contains("RouteList") ? kirPlotter.GetKirplotterReportWithRoute(log) : kirPlotter.GetKirplotterReport(log))
                .Select(r => new KeyValuePair<string, KirplotterReport>(r.Name, r)).ToList();
        }

        private void ShowReportHeader(ClientInfo client)
        {
            TextBlockReportFile_REP.Text = Path.GetFileName(client?.SelectedReportPath);
            RunBlockReportCreated_REP.Text = client?.SelectedLogFile?.CreationTime;
        }

        /// <summary>
        /// Показ части отчета: текст, список именованных частей (ComboBoxLogList), скриншоты, датчики или сетевая диагностика
        /// </summary>
        private void ShowReportSection(object section)
        {
            try
            {
                UIElement view = section is List<BitmapImage> ? ListBoxImageLog : section is ObservableCollection<HardwareLogNode> ? listTreeViewSens_REP : section is KirplotterReport ? listViewMtrChart_REP : (UIElement)ListBoxReportLog;
                foreach (UIElement element in new UIElement[] { ListBoxReportLog, ListBoxImageLog, listTreeViewSens_REP, listViewMtrChart_REP })
                    element.Visibility = element == view ? Visibility.Visible : Visibility.Collapsed;

                switch (section)
                {
                    case List<BitmapImage> images:
                        ListBoxImageLog.ItemsSource = images;
                        break;
                    case ObservableCollection<HardwareLogNode> hardwares:
                        listTreeViewSens_REP.ItemsSource = hardwares;
                        break;
                    case KirplotterReport report:
                        listViewMtrChart_REP.InitializeAllNodes(report.AllNodes, false);
                        break;
                    case List<string> lines:
                        ViewCollectionInListBoxReport(lines, TextWrapping.NoWrap);
                        break;
                    case System.Collections.IEnumerable parts when !(section is string):
                        ListBoxReportLog.ItemsSource = null;
                        StackPanelLogList.Visibility = Visibility.Visible;
                        ComboBoxLogList.ItemsSource = parts;
                        ComboBoxLogList.SelectedIndex = 0;
                        break;
                    default:
                        ViewTextLogInListBoxReport(section as string ?? string.Empty, TextWrapping.NoWrap);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка при показе части отчета: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }
        }

        private void TreeViewLogs_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            LogFile logFile = (ListBoxClientInfo_REP.SelectedItem as ClientInfo)?.SelectedLogFile;
            StackPanelLogList.Visibility = Visibility.Collapsed;
            ComboBoxLogList.ItemsSource = null;
            ShowReportSection(logFile != null && TreeViewLogs.SelectedItem is TreeViewItem item && ReportNodes.TryGetValue(item.Name, out var read) ? read(logFile) : null);
        }

        private void ComboBoxLogList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowReportSection(ComboBoxLogList.SelectedValue);
        }

        /// <summary>
        /// Выбор отчета в списке: загрузка файла и показ выбранного узла
        /// </summary>
        private void ComboBoxReportsList_REP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ClientInfo client = ComboBoxReportsList_REP.DataContext as ClientInfo;
            string reportPath = ComboBoxReportsList_REP.SelectedItem as string;
            if (client != null && reportPath != null)
            {
                LogFile logFile = FileManager.GetDataFromGzipLog(reportPath, true);
                if (logFile == null)
                    return;

                client.SelectedLogFile = logFile;
                client.SelectedReportPath = reportPath;
            }

            ShowReportHeader(client);
            TreeViewLogs_SelectedItemChanged(null, null);
        }

        private void TextBoxOpenFolder_REP_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OpenClientLogDirectory((ListBoxClientInfo_REP.SelectedItem as ClientInfo)?.SelectedReportPath);
        }

        /// <summary>
        /// Протокола отправки нет: файл отчета показывается в папке, чтобы приложить его вручную (как ссылки подсказки кнопки)
        /// </summary>
        private void ButtonSendReport_REP_Click(object sender, RoutedEventArgs e)
        {
            OpenClientLogDirectory((ListBoxClientInfo_REP.SelectedItem as ClientInfo)?.SelectedReportPath);
        }

        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy ||
                e.Command == ApplicationCommands.Cut ||
                e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }



        private void TextBlockSensors_PC_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// ОС, процессор, память, видеокарты, файлы DirectX и схема электропитания на вкладке ПК: читаются вне потока UI, показываются через Dispatcher
        /// </summary>
        private void FillPCInformation()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    PowerManager.ReadActiveScheme();
                    Dispatcher.Invoke(new Action(ShowPowerScheme));
                    var os = Diagnostics.WMIManager.GetOperatingSystem();
                    var cpu = Diagnostics.WMIManager.GetProcessor();
                    var ram = Diagnostics.WMIManager.GetMemoryInfo();
                    var cards = Diagnostics.WMIManager.GetVideoController();
                    var displayDevices = Diagnostics.DxDiagManager.GetDisplayDevices();
                    Diagnostics.DxDiagManager.RewriteDisplayMemoryFromDisplayDeviceList(displayDevices, cards);
                    Diagnostics.DxDiagManager.CheckVideoCardDeviceKey(displayDevices, cards);
                    var directX = Diagnostics.DxDiagManager.GetDirectXComponents();
                    Dispatcher.Invoke(new Action(() =>
                    {
                        TextBlockOSName_PC.Text = os == null ? string.Empty : os.Caption + " " + os.Version;
                        TextBlockOSBit_PC.Text = os?.OSBit;
                        TextBlockProcessorName_PC.Text = cpu.ProcessorFullName;
                        RunCpuClockInfo_PC.Text = cpu.CurrentClockSpeed + " MHz";
                        TextBlockRAM_PC.Text = ram.TotalRamMemory / 1048576 + " MB";
                        ListBoxVideoCards_PC.ItemsSource = cards.Select(c => string.Format("{0}, {1} ({2}), {3}", c.CardName, c.DriverVersion, c.DriverDate,
                            c.IsLoaded ? c.DisplayMemory : (c.CardMemory / 1048576) + " MB")).ToList();
                        if (directX != null)
                        {
                            ListBoxDirectXComponents_PC.ItemsSource = new[] { directX.DirectXVersion }
                                .Concat(directX.System32Files.Concat(directX.SysWOW64Files).Select(f => f.FilePath + "  " + (f.IsNotFound ? "-" : f.Version))).ToList();
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Logging.AddLogToFile(string.Format("{0} - Ошибка при получении данных о ПК: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
                }
            });
        }

        /// <summary>
        /// Отмечает кнопку активной схемы электропитания (ни одну, если активна другая схема) и пишет ее имя
        /// </summary>
        private void ShowPowerScheme()
        {
            var guid = PowerManager.PowScheme?.Guid;
            TextBoxPowerPlan_PC.Text = PowerManager.PowScheme?.Name;
            RadioButtonPowerPlan_High.IsChecked = guid == PowerManager.HighPerformance;
            RadioButtonPowerPlan_Middle.IsChecked = guid == PowerManager.Balanced;
            RadioButtonPowerPlan_Low.IsChecked = guid == PowerManager.PowerSaver;
        }

        /// <summary>
        /// Делает активной схему нажатой кнопки: высокая производительность, сбалансированная, экономия энергии
        /// </summary>
        private void radioButtonPowerScheme_Click(object sender, RoutedEventArgs e)
        {
            TalnoNorConfig.PowerSchemeChecked = true;
            PowerManager.SetActiveScheme(sender == RadioButtonPowerPlan_High ? PowerManager.HighPerformance : sender == RadioButtonPowerPlan_Middle ? PowerManager.Balanced : PowerManager.PowerSaver);
            ShowPowerScheme();
        }

        /// <summary>
        /// Выбор скриншотов из файловой системы сканируемого клиента игры
        /// </summary>

        private void ButtonSelectScreens_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (sender is Button btn)
                {
                    string prefix = GetPrefixByControlName(btn.Name);

                    ListBox listBoxClientInfo = FindName($"ListBoxClientInfo_{prefix}") as ListBox;
                    ClientInfo clientInfo = listBoxClientInfo?.SelectedItem as ClientInfo;

                    if (clientInfo != null)
                    {
                        Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog()
                        {
                            Filter = "Screenshot files|*.JPEG;*.JPG;*.PNG",
                            RestoreDirectory = true
                        };

                        openFileDialog.Multiselect = true;
                        openFileDialog.InitialDirectory = clientInfo.ClientDirectoryPath;

                        if (openFileDialog.ShowDialog() == true)
                        {

                            if (openFileDialog.FileNames.Length > 3)
                            {
                                Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_MaxScreens"),InfoBlockIcon.Info, ModalDialogButtons.OK);
                                return;
            }

                            

                            if (clientInfo.SettingsForClientCheck.ScreensFiles != null)
                            {
                                clientInfo.SettingsForClientCheck.ScreensFiles.Clear();// пока очищаем предыдущий выбор
                            }
                            else
                            {
                                clientInfo.SettingsForClientCheck.ScreensFiles= new ObservableCollection<FileInfo>();
                            }

                            foreach (string fileName in openFileDialog.FileNames)
                            {
                                clientInfo.SettingsForClientCheck.ScreensFiles.Add(new FileInfo(fileName));
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {

                Logging.AddLogToFile(string.Format("{0} - Ошибка при добавлении файлов скриншотов: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }
        }

        private void ButtonSelectReplays_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (sender is Button btn)
                {
                    string prefix = GetPrefixByControlName(btn.Name);

                    ListBox listBoxClientInfo = FindName($"ListBoxClientInfo_{prefix}") as ListBox;
                    ClientInfo clientInfo = listBoxClientInfo?.SelectedItem as ClientInfo;

                    if (clientInfo != null)
                    {
                        Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog()
                        {
                            Filter = "Replay files|*.wowsreplay;*.wotreplay;*.wowpreplay;*.wotbreplay",
                            RestoreDirectory = true
                        };

                        openFileDialog.Multiselect = true;
                        openFileDialog.InitialDirectory = clientInfo.ClientDirectoryPath;

                        if (openFileDialog.ShowDialog() == true)
                        {

                            if (openFileDialog.FileNames.Length > 3)
                            {
                                Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_MaxReplayes"), InfoBlockIcon.Info, ModalDialogButtons.OK);
                                return;
                            }


                           
                            if (clientInfo.SettingsForClientCheck.ReplayFiles != null)
                            {
                                clientInfo.SettingsForClientCheck.ReplayFiles.Clear();// пока очищаем предыдущий выбор
                            }
                            else
                            {
                                clientInfo.SettingsForClientCheck.ReplayFiles = new ObservableCollection<FileInfo>();
                            }

                            foreach (string fileName in openFileDialog.FileNames)
                            {
                                clientInfo.SettingsForClientCheck.ReplayFiles.Add(new FileInfo(fileName));
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка при добавлении реплеев: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
                }
            }

       
        private bool CloseRunningProcesses(ClientType clientType)
        {
            try
            {
                string processName = clientType.GetParameters().ProcessName;
                Process[] processes = Process.GetProcesses().Where(s => s.ProcessName.ToLower().Contains(processName.ToLower())).ToArray();
                foreach (var process in processes)
                {
                    process.Kill();
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
#if !DEBUG
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdaterError.log"), string.Format("{0} - Не удалось закрыть запущенные процессы. Ошибка: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));

                Logging.ShowDialog(string.Format("Ошибка при закрытии запущенных процессов: {0}" + Environment.NewLine +
                    "Закройте все запущенные копии программы и повторите попытку.", ex.Message.ToString()), InfoBlockIcon.WarningRed, ModalDialogButtons.OK);

                return false;
#endif
            }
            return true;
        }



        private void MainTalnoNorWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                SaveAddedToTalnoNorGameClients();
                if (HardwareInfoPC != null)
                {
                    HardwareInfoPC.Close();
                }

            }
            catch (Exception ex)
            {

            }
        }


       

        private void ButtonClearInfoBlock_REP_Click(object sender, RoutedEventArgs e)
        {

            ClientInfo clientInfo = ListBoxClientInfo_REP.SelectedItem as ClientInfo;
            ClearClientFiles(clientInfo);
        }

        private void ClearClientFiles(ClientInfo client)
        {
            try
            {
                if (client != null)
                {
                    bool foundThirdPartyFile = CheckThirdPartyFiles(client);
                    bool foundModFile = CheckModsFiles(client);
                    if ((foundThirdPartyFile || foundModFile) && client.UpdaterType != Updater.MSStore && client.UpdaterType != Updater.EpicStore)
                    {
                        string log = string.Empty;

                        if (foundThirdPartyFile && foundModFile)
                        {
                            log = log + LocalizationManager.GetLocalizedString("Message_FormViewer_FoundThirdPartyFile_ModificationFile_List_info") + " " + Environment.NewLine;
                            log = log + LocalizationManager.GetLocalizedString("Message_RecoveryWindow_ThirdPartyFile_FoundModificationFile_must_be_deleted") + " " + Environment.NewLine;
                        }
                        else if (foundThirdPartyFile)
                        {
                            log = log + LocalizationManager.GetLocalizedString("Message_FormViewer_FoundThirdPartyFile_List_info") + " " + Environment.NewLine;
                            log = log + LocalizationManager.GetLocalizedString("Message_RecoveryWindow_ThirdPartyFile_must_be_deleted") + " " + Environment.NewLine;
                        }
                        else if (foundModFile)
                        {
                            log = log + LocalizationManager.GetLocalizedString("Message_FormViewer_FoundModificationFile_List_info") + " " + Environment.NewLine;
                            log = log + LocalizationManager.GetLocalizedString("Message_RecoveryWindow_FoundModificationFile_must_be_deleted") + " " + Environment.NewLine;
                        }
                        log = log + Environment.NewLine + LocalizationManager.GetLocalizedString("Message_RecoveryWindow_Press_button_Delete") + " " + Environment.NewLine;
                        ClearFilesModalDialog clearFilesModalDialog = new ClearFilesModalDialog(GridWithDialogs, client.SelectedLogFile, client.SelectedReportPath, log);
                        if (clearFilesModalDialog.IsContainFilesForDelete)
                        {
                            clearFilesModalDialog.Closed += (s, args) => {
#if !DEBUG
                                CheckClientLog(client);
                                if (AppSettings.CommandLineOptions.CommandLine.Contains("--talnonorreport") ||
                                    AppSettings.CommandLineOptions.CommandLine.Contains("--gamecheckreport"))
                                {
                                    if (!ClientLogDirectoryWasOpened)
                                    {
                                        ClientLogDirectoryWasOpened = true;
                                        OpenClientLogDirectory(client.SelectedReportPath);
                                    }
                                }
#endif
                            };

                            if (client.SelectedLogFile != null && !string.IsNullOrEmpty(client.SelectedLogFile.TalnoNorLog))
                            {
                                TreeViewItemTalnoNorLog.IsSelected = false;
                                TreeViewItemTalnoNorLog.IsSelected = true;
                            }
                            clearFilesModalDialog.Show();
                        }


                    }
                    else
                    if (AppSettings.CommandLineOptions.CommandLine.Contains("--talnonorreport") ||
                        AppSettings.CommandLineOptions.CommandLine.Contains("--gamecheckreport"))
                    {
                        OpenClientLogDirectory(client.SelectedReportPath);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void OpenClientLogDirectory(string reportPath)
        {
            try
            {
                if (!string.IsNullOrEmpty(reportPath) && File.Exists(reportPath))
                {
                    string argument = $@"/e, /select, ""{reportPath}""";
                    Process.Start(new ProcessStartInfo() { FileName = "explorer", Arguments = argument });
                }
                else
                {
                    Logging.ShowDialog(string.Format(LocalizationManager.GetLocalizedString("Message_FileReport_Not_Found"), reportPath), InfoBlockIcon.WarningOrange, ModalDialogButtons.OK);

                }

            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка при автоматическом открытии папки с отчетом : {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }

        }

        private void OnTabSelected(object sender, RoutedEventArgs e)
        {

            TabItem tabItem = sender as TabItem;
            if (tabItem != null)
            {
                if (tabItem == TabItemViewReports && e.OriginalSource == TabItemViewReports)
                {
                    ClientInfo clientInfo = ListBoxClientInfo_REP.SelectedItem as ClientInfo;
                    ClearClientFiles(clientInfo);
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {


                CheckBox checkbox = sender as CheckBox;
                if (checkbox != null)
                {
                    PathPingInfo pathPingInfo = checkbox.DataContext as PathPingInfo;

                    if (pathPingInfo != null)
                    {

                        int count = pathPingInfo.Servers.Where(s => s.IsSelected == true).Count();

                        if (count > 4)
                        {
                            //Тестирование не более 4 серверов
                            Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_Select_NoMoreThanServers"), InfoBlockIcon.Info, ModalDialogButtons.OK);
                            pathPingInfo.IsSelected = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private ClientInfo GetClientOfTab(object sender)
        {
            return (FindName("ListBoxClientInfo_" + GetPrefixByControlName(((FrameworkElement)sender).Name)) as ListBox)?.SelectedItem as ClientInfo;
        }

        /// <summary>
        /// Проверка клиента или диагностика сети выбранного клиента вкладки (у вкладки PC клиента нет)
        /// </summary>
        private void ButtonCheckStart_Click(object sender, RoutedEventArgs e)
        {
            ClientInfo client = GetClientOfTab(sender);
            if (client == null)
                return;

            if (GetPrefixByControlName(((FrameworkElement)sender).Name) != "NET")
                QueueProcesses.AddAndRunProcess(client, CheckingState.InQueueClientCheck);
            else if (client.SelectedServer == null)
                client.ClientCheckingState = CheckingState.ServerDidntSelected;
            else
                QueueProcesses.AddAndRunProcess(client, CheckingState.InQueueNetworkCheck);
        }

        private void ButtonStart_Click(object sender, RoutedEventArgs e)
        {
            ButtonCheckStart_Click(sender, e);
        }

        private void TextBoxCheckRestart_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ButtonCheckStart_Click(sender, e);
            e.Handled = true;
        }

        private void ButtonPause_Click(object sender, RoutedEventArgs e)
        {
            QueueProcesses.CancelProcess(GetClientOfTab(sender));
        }

        private void ButtonRepairInfoBlock_Click(object sender, RoutedEventArgs e)
        {
            QueueProcesses.AddAndRunProcess(GetClientOfTab(sender), CheckingState.InQueueClientRepair);
        }

        private void ReportViewButton_Click(object sender, RoutedEventArgs e)
        {
            ClientInfo client = GetClientOfTab(sender);
            if (client != null)
                OpenReportFromFile(client.LastCreatedReportPath);
        }

        private void TextBoxViewReport_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ReportViewButton_Click(sender, e);
            e.Handled = true;
        }

        /// <summary>
        /// Выбор файла отчета (.wgc, .gch), начиная с папки сетевых отчетов клиента вкладки
        /// </summary>
        private void TextBoxOpenReport_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            try
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog()
                {
                    Filter = "Report files|" + string.Join(";", AppSettings.Properties.ReportExtensions.Select(x => "*" + x)),
                    RestoreDirectory = true,
                    InitialDirectory = GetClientOfTab(sender)?.NetReportsDirectoryPath
                };

                if (openFileDialog.ShowDialog() == true)
                    OpenReportFromFile(openFileDialog.FileName);
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка при открытии файла отчета: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }
        }

        private void RunBlocAdditional_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ClientInfo client = ((FrameworkContentElement)sender).DataContext as ClientInfo;
            if (client != null)
                OpenClientLogDirectory(client.LastCreatedReportPath);
            e.Handled = true;
        }

        /// <summary>
        /// Закрывает список клиентов после выбора (Preview приходит раньше выбора)
        /// </summary>
        private void ListBoxClientInfo_All_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            if (ItemsControl.ContainerFromElement(listBox, (DependencyObject)e.OriginalSource) is ListBoxItem)
            {
                ToggleButton toggleButton = (ToggleButton)FindName("ToggleButtonClientInfo_" + GetPrefixByControlName(listBox.Name));
                Dispatcher.BeginInvoke(new Action(() => toggleButton.IsChecked = false));
            }
        }

        private void ListBoxClientInfo_All_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ToggleButton)FindName("ToggleButtonClientInfo_" + GetPrefixByControlName(((FrameworkElement)sender).Name))).IsChecked = false;
        }

        private void ListBoxClientInfoWOWS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBoxClientInfo_All_SelectionChanged(sender, e);
        }

        private void ListBoxClientInfo_WOTL_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ClientInfo client = ListBoxClientInfo_WOTL.SelectedItem as ClientInfo;
            if (client != null)
                ComboBoxEnableDumps_WOTL.SelectedItem = client.SettingsForClientCheck.IsDumpEnabled ? ComboBoxItemDumpEnable_WOTL : ComboBoxItemDumpDisable_WOTL;
            ListBoxClientInfo_All_SelectionChanged(sender, e);
        }

        private void CheckBoxEnableDumps_WOTL_Click(object sender, RoutedEventArgs e)
        {
            ClientInfo client = GetClientOfTab(sender);
            if (client != null)
                client.SettingsForClientCheck.IsDumpEnabled = ((CheckBox)sender).IsChecked == true;
        }

        private void CheckBoxEnableDumpsWOWS_Click(object sender, RoutedEventArgs e)
        {
            CheckBoxEnableDumps_WOTL_Click(sender, e);
        }

        /// <summary>
        /// Выбор режима дампов; "отключено" снимает IsDumpEnabled (по привязке гаснет и сам список)
        /// </summary>
        private void ComboBoxEnableDumps_WOTL_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ComboBoxEnableDumps_WOTL.SelectedItem = sender;
            ComboBoxEnableDumps_WOTL.IsDropDownOpen = false;
            ClientInfo client = ListBoxClientInfo_WOTL.SelectedItem as ClientInfo;
            if (client != null)
                client.SettingsForClientCheck.IsDumpEnabled = sender != ComboBoxItemDumpDisable_WOTL;
        }

        private void ComboBoxItemDX_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ComboBoxGraphicApi_WOWSL.SelectedItem = sender;
        }

        /// <summary>
        /// Пересчитывает разделители очереди (селектор стилей срабатывает только при создании элементов)
        /// </summary>
        private void ListBoxQueue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            StyleSelector styleSelector = ListBoxQueue.ItemContainerStyleSelector;
            ListBoxQueue.ItemContainerStyleSelector = null;
            ListBoxQueue.ItemContainerStyleSelector = styleSelector;
        }

        /// <summary>
        /// Щелчок по элементу очереди (не по его кнопкам) открывает вкладку его клиента
        /// </summary>
        private void ListBoxQueue_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem item = ItemsControl.ContainerFromElement(ListBoxQueue, (DependencyObject)e.OriginalSource) as ListBoxItem;
            if (item == null || Selectors.VisualTreeFinder.FindParent<Button>(e.OriginalSource as FrameworkElement) != null)
                return;

            foreach (string prefix in new[] { "WOTL", "WOWSL", "WOTBlitzL", "NET" })
            {
                ListBox listBox = (ListBox)FindName("ListBoxClientInfo_" + prefix);
                if (listBox.Items.Contains(item.Content))
                {
                    listBox.SelectedItem = item.Content;
                    ((TabItem)FindName("TabItem_" + prefix)).IsSelected = true;
                    tabControlLeftMenu.SelectedIndex = -1;
                    return;
                }
            }
        }

        private void ButtonQueueCancel_Click(object sender, RoutedEventArgs e)
        {
            QueueProcesses.CancelProcess(((FrameworkElement)sender).DataContext as ClientInfo);
        }

        private void ButtonQueueRemove_Click(object sender, RoutedEventArgs e)
        {
            QueueProcesses.RemoveProcess(((FrameworkElement)sender).DataContext as ClientInfo);
        }

        private void GridForWindowMove_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void GridForMinimize_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void GridForCloseApp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Окно без рамки: размер меняется за уголок, пока нажата кнопка мыши
        /// </summary>
        private void WindowResize(object sender, MouseButtonEventArgs e)
        {
            Point start = e.GetPosition(this);
            double width = ActualWidth - start.X;
            double height = ActualHeight - start.Y;
            MouseEventHandler move = null;
            move = (s, a) =>
            {
                if (a.LeftButton == MouseButtonState.Pressed)
                {
                    Point point = a.GetPosition(this);
                    Width = Math.Max(400, point.X + width);
                    Height = Math.Max(300, point.Y + height);
                }
                else
                {
                    resizeGrip.MouseMove -= move;
                    resizeGrip.ReleaseMouseCapture();
                }
            };
            resizeGrip.MouseMove += move;
            resizeGrip.CaptureMouse();
            e.Handled = true;
        }

        /// <summary>
        /// Щелчок вне открытого выпадающего блока (кнопка + Expander/Popup) закрывает его
        /// </summary>
        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                List<DependencyObject> clicked = new List<DependencyObject>();
                for (DependencyObject d = e.OriginalSource as DependencyObject; d != null; d = LogicalTreeHelper.GetParent(d) ?? (d is Visual ? VisualTreeHelper.GetParent(d) : null))
                {
                    clicked.Add(d);
                }

                foreach (string prefix in new[] { "PC", "WOTL", "WOWSL", "WOTBlitzL", "NET", "REP" })
                {
                    foreach (string[] names in new[] { new[] { "ClientInfo", "ClientInfo" }, new[] { "Settings", "Settings" }, new[] { "Links", "Links" }, new[] { "PowerPlan", "PowerPlan" }, new[] { "CheckStart", "StartToolTip" }, new[] { "SendReport", "SendReportToolTip" } })
                    {
                        if (FindName($"ToggleButton{names[0]}_{prefix}") is ToggleButton toggleButton && toggleButton.IsChecked == true
                            && !clicked.Contains(toggleButton) && !clicked.Contains(FindName($"Expander{names[1]}_{prefix}") as DependencyObject))
                            toggleButton.IsChecked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка при закрытии выпадающих блоков: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }
        }

        private void tbControlLeftMenu_Loaded(object sender, RoutedEventArgs e)
        {
            tabControlLeftMenu.SelectedIndex = -1;
            BlockGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Сюда же всплывают SelectionChanged очереди и выбора языка - их пропускаем
        /// </summary>
        private void tabControlLeftMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != tabControlLeftMenu)
                return;

            BlockGrid.Visibility = tabControlLeftMenu.SelectedIndex < 0 ? Visibility.Collapsed : Visibility.Visible;
            if (TabItemNotifications.IsSelected && QueueProcesses != null)
                QueueProcesses.AlarmNotification = false;
        }

        private void TabItem_PreviewMouseLeftButtonDown_LeftMenuAnimation(object sender, MouseButtonEventArgs e)
        {
            if (((TabItem)sender).IsSelected)
            {
                tabControlLeftMenu.SelectedIndex = -1;
                e.Handled = true;
            }
        }

        private void BlockGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            tabControlLeftMenu.SelectedIndex = -1;
        }

        private void TextBoxAbout_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlockVersionInfo.Text = TextBoxVersion.Text;
            BlockGridForAbout.Visibility = Visibility.Visible;
            AboutGrid.Visibility = Visibility.Visible;
            e.Handled = true;
        }

        private void GridForCloseAbout_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BlockGridForAbout.Visibility = Visibility.Collapsed;
            AboutGrid.Visibility = Visibility.Collapsed;
        }

        private void ExpanderGeneral_Expanded(object sender, RoutedEventArgs e)
        {
            foreach (Expander expander in new[] { ExpanderGeneral, ExpanderUpdates, ExpanderConnections })
            {
                if (expander != sender)
                    expander.IsExpanded = false;
            }
        }

        /// <summary>
        /// Список внутри панели, который еще может прокручиваться в эту сторону, оставляет колесо себе; иначе колесо уходит дальше
        /// </summary>
        private void StackPanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            for (DependencyObject d = e.OriginalSource as DependencyObject; d != null && d != sender; d = d is Visual ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d))
            {
                if (d is ScrollViewer scrollViewer)
                {
                    if (e.Delta > 0 ? scrollViewer.VerticalOffset <= 0 : scrollViewer.VerticalOffset >= scrollViewer.ScrollableHeight)
                        StackPanel_MouseWheel(sender, e);
                    return;
                }
            }
        }

        /// <summary>
        /// Передает колесо родителю панели (внешнему ScrollViewer)
        /// </summary>
        private void StackPanel_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            (VisualTreeHelper.GetParent((DependencyObject)sender) as UIElement)?.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = UIElement.MouseWheelEvent, Source = sender });
        }

        private void TextBoxOpenLink_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            try
            {
                Link link = ((FrameworkElement)sender).DataContext as Link;
                if (link != null && Uri.TryCreate(link.Adress, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeMailto))
                    Process.Start(uri.ToString());
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка при открытии ссылки: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }
        }

        private void comboBoxLangChange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string name = ComboBoxLangChange.SelectedItem == ComboBoxItemEnglishLang ? "en-GB" : ComboBoxLangChange.SelectedItem == ComboBoxItemZhCnLang ? "zh-CN" : "ru-RU";
            if (TalnoNorConfig == null || LocalizationManager.Language.Name == name)
                return;

            LocalizationManager.Language = new CultureInfo(name);
            TalnoNorConfig.Lang = name;
            Serialize.SerializeXMLToFile(TalnoNorConfig, ConfigFilePath);
        }

        private void CheckVersionAndUpdate()
        {
            GameCheckManager gameCheckManager = new GameCheckManager();
            if (gameCheckManager.GetDeliveryType() == DeliveryType.MSStore)
                return;

            //если программа уже запущена из AppData
            if (AppDomain.CurrentDomain.BaseDirectory.Contains("AppData") && AppDomain.CurrentDomain.BaseDirectory.Contains(@"Local\Temp"))
                return;

            AppProperty application = new AppProperty
            {
                Language = TalnoNorConfig.Lang,
                Name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name,
                Region = TalnoNorConfig.Region.ToString(),
                VersionFrom = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version
            };

            IUpdaterLogger logger = new UpdaterLogger(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameCheckError.log"));
            var jsonCommand = Serialize.SerializeJsonToString(new CommandLineOptions(Environment.GetCommandLineArgs(), Environment.CommandLine));
            var updaterService = new UpdaterService(AppSettings.Properties.UpdaterLink, application, logger, jsonCommand);

            if (UpdaterService.IsNewVersionRun(Environment.GetCommandLineArgs()))
            {
                //Если программа запущена из AppData (новая версия после обновления) поиск файлов лога и получения данных
                AppSettings.CommandLineOptions = Serialize.DeserializeJson<CommandLineOptions>(updaterService.GetUpdateData()) ?? new CommandLineOptions(Environment.GetCommandLineArgs(), Environment.CommandLine);
                updaterService.ClearUpdaterFiles();
                return;
            }

            updaterService.UpdateAsyn(checkNotRunningProcesses: null,
                                        closeRunnigProcesses: null,
                                        closeGameCheck: null);
        }

        private bool IsUpdateQuestion()
        {
#if !DEBUG
            return Logging.ShowDialog("Обновить?", InfoBlockIcon.Info, ModalDialogButtons.YesNo);
#else
            return false;
#endif
        }

        private void TextBlockRouteListName_NET_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Test()
        {


        }
    }
}
