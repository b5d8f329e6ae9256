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
using TalnoNor.Model.AppConfig;
using TalnoNor.Model.AppConfig.CommandLine;
using TalnoNor.Model.AppConfig.WGC;
using TalnoNor.Manager.GameUpdaters;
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
using System.Windows.Input;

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
            Logging.GridWithDialogs = GridWithlDialogs;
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
            HardwareInfoPC = new Model.SensorsConfig.HardwareInfo();
            HardwareInfoPC.Open(Dispatcher);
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
                directories.AddRange(ClientManager.GetLauncherGameDirectories(GameCenterService.GetDirectoty(gameCenterType)));
            }

            try
            {
                var registryManager = new RegistryManager();
                foreach (var parameters in Enum.GetValues(typeof(ClientType)).Cast<ClientType>().Select(t => t.GetParameters()).Where(p => !string.IsNullOrEmpty(p?.RegistryName)))
                {
                    var uninstallKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
                    var found = (uninstallKey != null ? registryManager.RegFindList(uninstallKey, parameters.RegistryName) : new List<RegFindValue>())
                        .Concat(registryManager.RegFindListForAllUsers(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", parameters.RegistryName));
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

        public bool CheckThertPartyFiles(ClientInfo client)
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
        }

        /// <summary>
        /// Загружает файл отчета во вкладку отчетов и открывает ее
        /// </summary>
        public void OpenReportFromFile(string reportPath)
        {
            var logFile = FileManager.GetDataFromGzipLog(reportPath, true);
            var clients = ListBoxClientInfo_REP.ItemsSource as IEnumerable<ClientInfo> ?? Enumerable.Empty<ClientInfo>();
            var client = clients.FirstOrDefault(c => c.ReportsList.Contains(reportPath)) ?? ListBoxClientInfo_REP.SelectedItem as ClientInfo;
            if (logFile == null || client == null)
                return;

            client.SelectedLogFile = logFile;
            client.SelectedReportPath = reportPath;
            ListBoxClientInfo_REP.SelectedItem = client;
            TabItemVewReports.IsSelected = true;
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
        /// Выбор скриншотов из файловой системы сканируемого клиента игры
        /// </summary>

        private void ButtonSelectScrins_Click(object sender, RoutedEventArgs e)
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
                    string relpay = "Replay files|*.wowsreplay;*.wotreplay;*.wowpreplay;*.wotbreplay";

                    string prefix = GetPrefixByControlName(btn.Name);

                    ListBox listBoxClientInfo = FindName($"ListBoxClientInfo_{prefix}") as ListBox;
                    ClientInfo clientInfo = listBoxClientInfo?.SelectedItem as ClientInfo;

                    if (clientInfo != null)
                    {
                        Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog()
                        {
                            Filter = relpay,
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

       
        private bool CloseRuningProcesses(ClientType clientType)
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
                    bool foundThirdPartyFile = CheckThertPartyFiles(client);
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
                        ClearFilesModalDialog clearFilesModalDialog = new ClearFilesModalDialog(GridWithlDialogs, client.SelectedLogFile, client.SelectedReportPath, log);
                        if (clearFilesModalDialog.IsContainFilesForDelete)
                        {
                            clearFilesModalDialog.Closed += (a, c) => {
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
                if (tabItem == TabItemVewReports && e.OriginalSource == TabItemVewReports)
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
