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
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TalnoNor
{
    public partial class MainWindow : Window
    {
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
                if (tabItem == TabItemVewReports)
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
