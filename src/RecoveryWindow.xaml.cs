using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using ModsCheck.Manager;
using TalnoNor.Client.Model;
using TalnoNor.Components;
using TalnoNor.Localization;
using TalnoNor.Manager;
using TalnoNor.Model.Client;
using WGDevTools.model;

namespace TalnoNor
{
    /// <summary>
    /// Логика взаимодействия для RecoveryWindow.xaml
    /// </summary>
    public partial class RecoveryWindow : Window
    {
        #region Поля класса
        private LogFile LogFile { get; set; }

        private List<ClientFileInfo> EtalonFileInfos { get; set; }

        private List<ClientFileInfo> EtalonLocalesFileInfos { get; set; }

        private List<ClientFileInfo> EtalonLauncherFileInfos { get; set; }
        #endregion


        #region Собственные методы
        /// <summary>
        /// Конструктор окна автовосстановления клиента
        /// </summary>
        /// <param name="logFile">Журнал проверки клиента (списки поврежденных файлов)</param>
        /// <param name="reportPath">Путь к отчету, который упаковывается после восстановления</param>
        /// <param name="etalonFileInfos">Эталонные файлы клиента</param>
        /// <param name="etalonLocalesFileInfos">Эталонные файлы локализации</param>
        /// <param name="etalonLauncherFileInfos">Эталонные файлы лаунчера</param>
        public RecoveryWindow(LogFile logFile, string reportPath, List<ClientFileInfo> etalonFileInfos, List<ClientFileInfo> etalonLocalesFileInfos, List<ClientFileInfo> etalonLauncherFileInfos)
        {
            InitializeComponent();

            // ClientInfo only creates this window and runs RecoveryClient on its worker thread;
            // it never shows it. The report path is written by ClientInfo.CreateReports afterwards.
            this.LogFile = logFile;
            this.EtalonFileInfos = etalonFileInfos;
            this.EtalonLocalesFileInfos = etalonLocalesFileInfos;
            this.EtalonLauncherFileInfos = etalonLauncherFileInfos;

            // Окно центрируется по главному окну программы
            if (Application.Current.MainWindow != this)
            {
                this.Owner = Application.Current.MainWindow;
            }
        }//RecoveryWindow()


        /// <summary>
        /// Восстановление поврежденных файлов клиента (выполняется в рабочем потоке)
        /// </summary>
        /// <param name="client">Восстанавливаемый клиент</param>
        /// <param name="cancelToken">Токен для отмены задачи</param>
        public void RecoveryClient(ClientInfo client, CancellationToken cancelToken)
        {
            client.ViewClientCheckInfo.ProgressValue = 0;
            client.ViewClientCheckInfo.ProgressIsIndeterminate = false;
            client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Progress;
            client.ClientCheckingState = CheckingState.InProgressClientRepair;
            client.ViewClientCheckInfo.Message = "Message_CheckingState_InProgressClientRepair";
            try
            {
                // The six lists are what ClientInfo.EtalonFilesCheck.cs wrote: relative paths, each followed by
                // Environment.NewLine. Each pair is matched in its own reference list. Without a
                // check on this instance there are no reference lists and nothing to match.
                string[] damagedLists = EtalonFileInfos == null ? new string[6] : new string[] { LogFile.FileModified, LogFile.FileDidntExists, LogFile.FileLocaleModified, LogFile.FileLocaleDidntExists, LogFile.FileLauncherModified, LogFile.FileLauncherDidntExists };
                List<ClientFileInfo>[] etalonLists = { EtalonFileInfos, EtalonFileInfos, EtalonLocalesFileInfos, EtalonLocalesFileInfos, EtalonLauncherFileInfos, EtalonLauncherFileInfos };
                string[][] damagedFiles = damagedLists.Select(item => (item ?? String.Empty).Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
                int filesCount = damagedFiles.Sum(item => item.Length);

                if (filesCount == 0)
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Nothing_To_Repair"), false);
                    client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                    client.ViewClientCheckInfo.Message = "Message_Client_Nothing_To_Repair";
                    return;
                }

                int filesDone = 0;
                bool allRestored = true;
                for (int i = 0; i < damagedFiles.Length; i++)
                {
                    // Restored paths leave the list, so the report packed afterwards shows only
                    // what is still damaged. Paths not reached before a cancel stay in it.
                    StringBuilder notRestored = new StringBuilder();
                    foreach (string filePath in damagedFiles[i])
                    {
                        ShowProgress(filePath, filesDone, filesCount);
                        if (cancelToken.IsCancellationRequested || !RecoveryFile(client, etalonLists[i], filePath, cancelToken))
                        {
                            notRestored.Append(filePath + Environment.NewLine);
                            allRestored = false;
                        }
                        filesDone++;
                    }
                    damagedLists[i] = notRestored.Length > 0 ? notRestored.ToString() : null;
                }

                LogFile.FileModified = damagedLists[0];
                LogFile.FileDidntExists = damagedLists[1];
                LogFile.FileLocaleModified = damagedLists[2];
                LogFile.FileLocaleDidntExists = damagedLists[3];
                LogFile.FileLauncherModified = damagedLists[4];
                LogFile.FileLauncherDidntExists = damagedLists[5];

                // On cancel the queue sets the state and message itself.
                if (!cancelToken.IsCancellationRequested)
                {
                    client.ViewClientCheckInfo.InfoBlock = allRestored ? InfoBlockIcon.Acept : InfoBlockIcon.WarningOrange;
                    client.ViewClientCheckInfo.Message = allRestored ? "Message_Client_Repaired" : "Message_CheckingState_ClientDamaged";
                }
            }
            finally
            {
                // Задача выполнена - окно больше не нужно
                this.Dispatcher.BeginInvoke(new Action(() => { this.Close(); }));
            }
        }//RecoveryClient()


        /// <summary>
        /// Загрузка одного файла из эталонного списка вместо поврежденного
        /// </summary>
        /// <param name="client">Восстанавливаемый клиент</param>
        /// <param name="etalonFiles">Эталонный список, в котором ищется файл</param>
        /// <param name="filePath">Относительный путь файла</param>
        /// <param name="cancelToken">Токен для отмены задачи</param>
        /// <returns>Файл загружен, его размер и хэш совпали с эталоном</returns>
        private bool RecoveryFile(ClientInfo client, List<ClientFileInfo> etalonFiles, string filePath, CancellationToken cancelToken)
        {
            try
            {
                ClientFileInfo etalonFile = etalonFiles?.FirstOrDefault(item => item.FilePath.ToLower().Equals(filePath.ToLower()));

                // VKPlay lists carry no download address
                if (etalonFile == null || String.IsNullOrEmpty(etalonFile.Http))
                {
                    Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Error_Unable_to_Download_File"), filePath), false, client.ViewClientCheckInfo);
                    return false;
                }

                // DownloadFileWithResume appends to an existing file, so the damaged one goes first
                string targetPath = Path.Combine(client.ClientDirectoryPath, etalonFile.FilePath);
                if (File.Exists(targetPath))
                {
                    File.Delete(targetPath);
                }

                FileDownloader fileDownloader = new FileDownloader();
                if (!fileDownloader.DownloadFileWithResume(etalonFile.Http, targetPath, client.ViewClientCheckInfo, cancelToken))
                {
                    if (!cancelToken.IsCancellationRequested)
                    {
                        Logging.LogAction(LogFile, fileDownloader.Error, false, client.ViewClientCheckInfo);
                    }
                    return false;
                }

                // A size of 0 means the list gave none. The hash kind follows its length:
                // 40 hex digits are SHA-1 (torrent lists), otherwise MD5.
                string notMatchKey = null;
                if (etalonFile.Size > 0 && new FileInfo(targetPath).Length != etalonFile.Size)
                {
                    notMatchKey = "Message_Error_Downloading_File_File_Not_Match";
                }
                else if (!(etalonFile.FileHash.Length == 40 ? MD5.GetFilesSha1Hash(targetPath) : MD5.GetFilesMd5Hash(targetPath)).Equals(etalonFile.FileHash, StringComparison.OrdinalIgnoreCase))
                {
                    notMatchKey = "Message_Error_Downloading_File_Hash_Not_Match";
                }

                if (notMatchKey != null)
                {
                    Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"), filePath, LocalizationManager.GetLocalizedString(notMatchKey)), false, client.ViewClientCheckInfo);
                    return false;
                }

                Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_File_Restored"), filePath), false, client.ViewClientCheckInfo);
                return true;
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile($"{DateTime.Now.ToString()} - Ошибка при восстановлении файла {filePath}: {ex.Message + "|" + ex.StackTrace}" + Environment.NewLine);
                Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"), filePath, ex.Message), false, client.ViewClientCheckInfo, true, ex);
                return false;
            }
        }//RecoveryFile()
        #endregion

        #region Работа с GUI
        /// <summary>
        /// Показ текущего файла и числа обработанных файлов через Dispatcher окна
        /// </summary>
        /// <param name="filePath">Текущий файл</param>
        /// <param name="filesDone">Обработано файлов</param>
        /// <param name="filesCount">Всего файлов</param>
        private void ShowProgress(string filePath, int filesDone, int filesCount)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.FileTextBlock.Text = filePath;
                this.FileProgressBar.Maximum = filesCount;
                this.FileProgressBar.Value = filesDone;
            }));
        }//ShowProgress()
        #endregion
    }
}
