using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading;
using TalnoNor.Localization;
using TalnoNor.Model.Client;

namespace ModsCheck.Manager
{
    /// <summary>
    /// Класс для реализации файзового менеджера TalnoNor
    /// Загрузка файлов и подсчет контролных сумм
    /// </summary>
    public class FileDownloader
    {
        #region Поля класса
        /// <summary>
        /// Прогресс бар для отображения данных о ходе загрузки
        /// </summary>
        private ProgressBar DownloadProgressBar;
        /// <summary>
        /// Токен для отмены задачи
        /// </summary>
        private CancellationToken DownLoadCancelToken;
        /// <summary>
        /// Строка получения файла
        /// </summary>
        private string Url;
        /// <summary>
        /// Флаг того, что загрузка файла завершена
        /// </summary>
        private bool DownloadComplete = false;
        #endregion

        #region Публичные методы

        /// <summary>
        /// Метод для загрузки файла по указанному урл
        /// </summary>
        /// <param name="url">Урл с которого грузим файл</param>
        /// <param name="filePath">Куда сохраняем файл</param>
        /// <param name="progressBar">Прогресбар для отображения загрузки</param>
        /// <param name="cancelToken">Токен для отмены задачи</param>
        /// <returns>Успешно или не успешно загрузился файл</returns>
        public bool DownloadFile(string url, string filePath, ProgressBar progressBar, CancellationToken cancelToken)
        {
            // Url, DownloadProgressBar, DownLoadCancelToken and DownloadComplete are instance fields shared
            // with the event handlers, so one instance runs one download at a time. The caller
            // blocks here until the transfer ends, and the bar is touched only through its
            // Dispatcher, so this can run on a thread other than the bar's.
            try
            {
                // Убеждаемся что папка для файла в наличии
                string directoryfile = System.IO.Path.GetDirectoryName(filePath);
                // GetDirectoryName returns the folder part of filePath. If filePath has no folder
                // part, the resulting exception is caught below and reported through Error.
                if (!Directory.Exists(directoryfile))
                {
                    Directory.CreateDirectory(directoryfile);
                }

                // Сохраняем токен отмены задачи
                DownLoadCancelToken = cancelToken;

                // Очищаем состояние об ошибках
                Error = String.Empty;

                // Сохраняем Урл
                Url = url;

                // Настраиваем прогресбар 
                progressBar.Dispatcher.Invoke(new Action(() =>
                {
                    progressBar.Minimum = 0;
                    progressBar.Value = progressBar.Minimum;
                    progressBar.Maximum = 100; // процент куда будем грузить
                }));

                // Сохраняем прогресбар
                DownloadProgressBar = progressBar;

                // Обнулеяем флаг состояния того, что загрузка была завершена
                this.DownloadComplete = false;

                // сюда будем грузить закаченное на данный момент значение
                double previousvalue = 0;

                using (WebClient wc = new WebClient())
                {
                    // Для того чтобы скорость загрузки была максимальной
                    wc.Proxy = null;

                    // Присваиваем обработчик событий
                    wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(HandleDownloadProgress);
                    // The completion handler is the only place that sets DownloadComplete, which
                    // ends the wait loop below. It also fills Error when the transfer fails.
                    wc.DownloadFileCompleted += new AsyncCompletedEventHandler(HandleDownloadComplete);

                    // Начинаем загрузку
                    wc.DownloadFileAsync(new Uri(url), filePath, cancelToken);
                    // This counts consecutive half-second polls in which the bar's value did not
                    // change. At 120 polls, or about 60 seconds without a change, the download is
                    // treated as timed out. The check is on the bar's whole-percent value, not on
                    // bytes, so a transfer that stays inside one percent for that long also counts
                    // as stalled.
                    int repeatcount = 0;

                    // Ждем, загрузка не зачавершнеа, не возникло таймаута
                    while (!DownLoadCancelToken.IsCancellationRequested 
                        && !this.DownloadComplete 
                        && repeatcount <= 120)
                    {
                        // Ждем пока загрузка проходит
                        Thread.Sleep(500);

                        // текущее значение прогресса
                        double currentProgress = 0;

                        // Узнаем текущее значение прогресса
                        progressBar.Dispatcher.Invoke(new Action(() =>
                        {
                            // The value is read back from the bar rather than from the event, so
                            // the stall check sees exactly what HandleDownloadProgress last wrote.
                            currentProgress = progressBar.Value;
                        }));

                        // Если текущий прогресс равен предыдущему - зачит возможно возник таймаут
                        if (previousvalue == currentProgress && !this.DownloadComplete)
                        {
                            // Any change in the value resets the counter, so only an unbroken run
                            // of 120 equal readings ends the wait.
                            repeatcount++;
                        }
                        else
                        {
                            // сохраняем аткуальное значение загруженного
                            previousvalue = currentProgress;

                            // обнлуем счетиик перерыва
                            repeatcount = 0;
                        }
                    }

                    // Если запрошена отмена работы - возвращаем неуспешное окончание
                    if (cancelToken.IsCancellationRequested)
                    {
                        // Останавливаем загрузку, чтобы она не продолжалась после выхода
                        wc.CancelAsync();

                        // Error is not set on cancellation. Any value it has at this point came
                        // from the completion handler.
                        return false;
                    }

                    // Если возник таймаут
                    if (repeatcount >= 120)
                    {
                        // The transfer is stopped before the using block disposes the client. A
                        // cancelled completion is skipped by the handler's error branch, so the
                        // timeout message set next is the one that stays.
                        wc.CancelAsync();

                        // Данные об ошибке
                        this.Error = String.Format(LocalizationManager.GetLocalizedString("Message_Error_Unable_to_Download_File"), url);

                        // Загрузка сорвалась
                        return false;
                    }

                    // Если файл загружен - загрузка успешна
                    if (File.Exists(filePath) && String.IsNullOrEmpty(Error))
                    {
                        // Success needs both a file on disk and an empty Error. The completion
                        // handler fills Error when the async transfer ends with a failure.
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Записываем ошибку
                this.Error = String.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"), url, ex.Message);

                // This also covers a malformed url, which makes new Uri throw before any transfer
                // starts, and failures while creating the folder.
                return false;
            }
        }//DownloadFile()


        /// <summary>
        /// Обработчик события того, что загрузка выполнена
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void HandleDownloadComplete(object sender, AsyncCompletedEventArgs e)
        {
            // Если загрузка не закончилась, возникла ошибка
            if (e.Error != null && !e.Cancelled)
            {
                // Сохраняем данные об отшибке
                if (e.Error.InnerException != null && e.Error.InnerException.Message != null)
                {
                    // Url is the value stored by the call that started this transfer. The inner
                    // exception's message is used when there is one, otherwise the outer one.
                    this.Error = String.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"), Url, e.Error.InnerException.Message);
                }
                else
                {
                    this.Error = String.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"), Url, e.Error.Message);
                }

                // Получаем ссылку на вебклиента
                WebClient wb = sender as WebClient;

                // Останавливает работу клиента
                if (wb != null)
                {
                    wb.CancelAsync();
                }
            }

            // Устанавливаем флаг состояния того, что загрузка была завершена
            this.DownloadComplete = true;
        }//HandleDownloadComplete()


        /// <summary>
        /// Обработчик события того, что происходит загрузка
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void HandleDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            // Если запрошена остановка, то останавливаем загрузку
            if (DownLoadCancelToken.IsCancellationRequested)
            {
                // Получаем ссылку на вебклиента
                WebClient wb = sender as WebClient;

                // Останавливает работу клиента
                if (wb != null)
                {
                    // Cancellation reaches the client here and after DownloadFile's wait loop,
                    // whichever sees the token first.
                    wb.CancelAsync();
                }
            }

            // Присваиваем новое значение прогресса
            DownloadProgressBar.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
            {
                // Присваиваем значение
                if (e.ProgressPercentage <= DownloadProgressBar.Maximum)
                {
                    // Values above Maximum are clamped, so the bar never goes past the 100 set
                    // when the download began.
                    DownloadProgressBar.Value = e.ProgressPercentage;
                }
                else
                {
                    // Присваиваем последнее доступное (максимальное значение)
                    DownloadProgressBar.Value = DownloadProgressBar.Maximum;
                }
            }));
        }//HandleDownloadProgress()

        #endregion

        #region Работа по докачиванию

        /// <summary>
        /// Метод для загрузки файла с докачиванием (Докачивает в порядке указанного кол-ва КБ != МБ!!!)
        /// </summary>
        /// <param name="url">Урл с которого грузим файл</param>
        /// <param name="filePath">Куда сохраняем файл</param>
        /// <param name="progressBar">Прогресбар для отображения загрузки</param>
        /// <param name="cancelToken">Токен для проверки отмены задачи</param>
        /// <returns>Успешно или неуспешно загрузился файл</returns>
        public bool DownloadFileWithResume(string url, string filePath, ProgressBar progressBar, CancellationToken cancelToken)
        {
            // Проверяем выполнена ли отмена задачи
            if (cancelToken.IsCancellationRequested)
            {
                // This returns before Error is cleared, so Error still holds whatever the previous
                // call left in it.
                return false;
            }
            try
            {
                // Настраиваем прогресбар 
                progressBar.Dispatcher.Invoke(new Action(() =>
                {
                    progressBar.Minimum = 0;
                    progressBar.Value = progressBar.Minimum;
                    progressBar.Maximum = 100; // процент куда будем грузить
                }));

                // полный размер файла
                long fileSize = 0;

                // количество грузим KБайт за раз
                int bufferSize = 1024; // стандартно 1 МБ
                // 1024 * 1000 gives a buffer of 1,024,000 bytes. That is slightly under 1 MiB,
                // which is 1,048,576 bytes.
                bufferSize *= 1000;

                // Количестов байт уже загружено    
                long fromByteCount = 0;

                // Очищаем состояние об ошибках
                Error = String.Empty;

                // Сохраняем Урл
                Url = url;

                // Убеждаемся что папка для файла в наличии
                string directoryfile = System.IO.Path.GetDirectoryName(filePath);
                if (!Directory.Exists(directoryfile))
                {
                    Directory.CreateDirectory(directoryfile);
                }

                // Проверяем есть ли у нас файл, если есть, то как много в нем данных и дозагружаем, в противном случае начинаем загрузку заново 
                if (File.Exists(filePath))
                {
                    System.IO.FileInfo file = new System.IO.FileInfo(filePath);
                    // Bytes already on disk are kept and treated as the start of the remote file.
                    // The request below asks only for the bytes after them.
                    fromByteCount = file.Length;
                }

                // Метод открытия потока для файла
                FileMode fileMode = FileMode.Append;
                // An existing empty file gets the same Create mode as a missing one. The Append
                // assigned above is always replaced by this choice.
                if (fromByteCount > 0)
                {
                    // Продолжаем загрузку в конец файла
                    fileMode = FileMode.Append;
                }
                else
                {
                    // Создаем новый файл
                    fileMode = FileMode.Create;
                }

                // Получаем файл из сети через http запрос
                System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(url);

                // если уже есть локальный файл, установим его кол-во байт для докачки, в противном случае 0
                req.AddRange(fromByteCount);

                // Получаем ответ
                using (System.Net.HttpWebResponse res = (System.Net.HttpWebResponse)req.GetResponse())                
                {
                    // Получаем поток с данными от сервера
                    using (Stream resStream = res.GetResponseStream())
                    {
                        // Открываем файл для записи информации            
                        // A server that ignores the range sends the whole file (200): write it anew.
                        if (res.StatusCode != System.Net.HttpStatusCode.PartialContent)
                        {
                            fileMode = FileMode.Create;
                            fromByteCount = 0;
                        }

                        using (FileStream writer = new FileStream(filePath, fileMode, FileAccess.Write, FileShare.ReadWrite))
                        {
                            // заменил на ContentLength вместо resStream.Length так как последнее делает многие устройства дохнут прост так при использовании загрузок более мб
                            fileSize = res.ContentLength + fromByteCount;

                            // будем докачивать указанными порциями данных
                            int chunkSize;

                            // буфер для обработки потока
                            byte[] buffer = new byte[bufferSize];
                            
                            // Пока данные докачиваем
                            while ((chunkSize = resStream.Read(buffer, 0, buffer.Length)) > 0 && !cancelToken.IsCancellationRequested)                            
                            {
                                {
                                    // записываємо 
                                    writer.Write(buffer, 0, chunkSize);

                                    // вычисляем в процентах сколько грузим
                                    double PercentProgress = res.ContentLength < 0 ? 0 : writer.Length * 100 / (fileSize);

                                    // Присваиваем новое значение прогресса
                                    progressBar.Dispatcher.Invoke(new Action(() =>
                                    {
                                        // The percent is computed in long arithmetic on the whole
                                        // file length, so it moves in whole steps and includes
                                        // bytes from earlier runs. For example, with 300,000 bytes
                                        // on disk and a ContentLength of 700,000, fileSize is
                                        // 1,000,000. After the first 1,024,000-byte read limit
                                        // yields, say, 200,000 bytes, the file is 500,000 long and
                                        // the bar shows 50.
                                        progressBar.Value = PercentProgress;
                                    }));
                                }                                
                            }

                            // Без ContentLength (-1) размер файла известен только по окончании потока
                            if (res.ContentLength < 0)
                            {
                                fileSize = writer.Length;
                            }
                        }                                
                    }
                } 
                
                // Если запрошена отмена задачи - заканчиваем работу
                if (cancelToken.IsCancellationRequested)
                {
                    // The file stream is already closed here, and the partial file stays on disk.
                    // The next call resumes from its length.
                    return false;
                }

                //проверка того, скачался ли файл
                if (File.Exists(filePath) && String.IsNullOrEmpty(Error))
                {
                    System.IO.FileInfo file = new System.IO.FileInfo(filePath);
                    // The whole file on disk must equal the size already on disk at the start plus
                    // ContentLength (with no ContentLength, the stream's end sets the size). If the
                    // stream ended early, the file is shorter and goes to the mismatch branch, and
                    // its bytes are kept for a later resume.
                    if (file.Length == fileSize)
                    {
                        //файл успешно загружен , проверки успешно выполнены
                        return true;
                    }
                    else
                    {
                        // Вываод ошибки
                        this.Error = String.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"), url, LocalizationManager.GetLocalizedString("Message_Error_Downloading_File_File_Not_Match"));

                        //файл загружен не верно провер
                        return false;
                    }
                }
                else
                {
                    // Вываод ошибки
                    this.Error = String.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"), url, String.Format(LocalizationManager.GetLocalizedString("Message_File_Not_Found"), filePath));

                    //неверная проверка - файл вообще не загружен
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Записываем ошибку
                this.Error = String.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"), url, ex.Message);

                // GetResponse throws WebException for HTTP error statuses, and that lands here
                // too. Whatever was written before the failure stays in the file.
                return false;
            }
        }//DownloadFileWithResume()


        /// <summary>
        /// Метод для загрузки файла с докачиванием (Докачивает в порядке указанного кол-ва КБ != МБ!!!)
        /// </summary>
        /// <param name="url">Урл с которого грузим файл</param>
        /// <param name="filePath">Куда сохраняем файл</param>
        /// <param name="view">Вью для загрузки процесса</param>
        /// <param name="cancelToken">Токен для отмены задачи</param>
        /// <returns>Успешно или неуспешно загрузился файл</returns>
        public bool DownloadFileWithResume(string url, string filePath, ViewParam view, CancellationToken cancelToken)
        {
            // Проверяем выполнена ли отмена задачи
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }
            // This follows the same flow as the ProgressBar overload. The only difference is that
            // progress goes straight to view.ProgressValue, with no Dispatcher call.
            try
            {
                // Очищаем прогрессбар
                view.ProgressValue = 0;

                // полный размер файла
                long fileSize = 0;

                // количество грузим KБайт за раз
                int bufferSize = 1024; // стандартно 1 МБ
                // This is the same 1,024,000-byte read buffer as in the other overload.
                bufferSize *= 1000;

                // Количестов байт уже загружено    
                long fromByteCount = 0;

                // Очищаем состояние об ошибках
                Error = String.Empty;

                // Сохраняем Урл
                Url = url;

                // Убеждаемся что папка для файла в наличии
                string directoryfile = System.IO.Path.GetDirectoryName(filePath);
                if (!Directory.Exists(directoryfile))
                {
                    Directory.CreateDirectory(directoryfile);
                }

                // Проверяем есть ли у нас файл, если есть, то как много в нем данных и дозагружаем, в противном случае начинаем загрузку заново 
                if (File.Exists(filePath))
                {
                    System.IO.FileInfo file = new System.IO.FileInfo(filePath);
                    // As in the other overload, existing bytes are kept as the start of the file,
                    // and only the remainder is requested.
                    fromByteCount = file.Length;
                }

                // Метод открытия потока для файла
                FileMode fileMode = FileMode.Append;
                if (fromByteCount > 0)
                {
                    // Продолжаем загрузку в конец файла
                    fileMode = FileMode.Append;
                }
                else
                {
                    // Создаем новый файл
                    fileMode = FileMode.Create;
                }

                // Получаем файл из сети через http запрос
                System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(url);

                // если уже есть локальный файл, установим его кол-во байт для докачки, в противном случае 0
                req.AddRange(fromByteCount);

                // Получаем ответ
                using (System.Net.HttpWebResponse res = (System.Net.HttpWebResponse)req.GetResponse())
                {
                    // Получаем поток с данными от сервера
                    using (Stream resStream = res.GetResponseStream())
                    {
                        // Открываем файл для записи информации            
                        // A server that ignores the range sends the whole file (200): write it anew.
                        if (res.StatusCode != System.Net.HttpStatusCode.PartialContent)
                        {
                            fileMode = FileMode.Create;
                            fromByteCount = 0;
                        }

                        using (FileStream writer = new FileStream(filePath, fileMode, FileAccess.Write, FileShare.ReadWrite))
                        {
                            // заменил на ContentLength вместо resStream.Length так как последнее делает многие устройства дохнут прост так при использовании загрузок более мб
                            fileSize = res.ContentLength + fromByteCount;

                            // будем докачивать указанными порциями данных
                            int chunkSize;

                            // буфер для обработки потока
                            byte[] buffer = new byte[bufferSize];

                            // Пока данные докачиваем
                            while ((chunkSize = resStream.Read(buffer, 0, buffer.Length)) > 0 && !cancelToken.IsCancellationRequested)
                            {
                                {
                                    // записываємо 
                                    writer.Write(buffer, 0, chunkSize);

                                    // вычисляем в процентах сколько грузим
                                    double PercentProgress = res.ContentLength < 0 ? 0 : writer.Length * 100 / (fileSize);

                                    // Присваиваем новое значение прогресса
                                    view.ProgressValue = PercentProgress;                                    
                                }
                            }

                            // Без ContentLength (-1) размер файла известен только по окончании потока
                            if (res.ContentLength < 0)
                            {
                                fileSize = writer.Length;
                            }
                        }
                    }
                }

                // Если запрошена отмена задачи - заканчиваем работу
                if (cancelToken.IsCancellationRequested)
                {
                    // On cancellation the partial file is kept, so a later call continues from its
                    // length.
                    return false;
                }

                //проверка того, скачался ли файл
                if (File.Exists(filePath) && String.IsNullOrEmpty(Error))
                {
                    System.IO.FileInfo file = new System.IO.FileInfo(filePath);
                    // This compares the total file length to the bytes on disk at the start plus
                    // ContentLength, or to the bytes written when there is no ContentLength.
                    if (file.Length == fileSize)
                    {
                        //файл успешно загружен, проверки успешно выполнены
                        return true;
                    }
                    else
                    {
                        // Вываод ошибки
                        this.Error = String.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"), url, LocalizationManager.GetLocalizedString("Message_Error_Downloading_File_File_Not_Match"));

                        //файл загружен не верно провер
                        return false;
                    }                    
                }
                else
                {
                    // Вываод ошибки
                    this.Error = String.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"), url, String.Format(LocalizationManager.GetLocalizedString("Message_File_Not_Found"), filePath));

                    //неверная проверка - файл вообще не загружен
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Записываем ошибку
                this.Error = String.Format(LocalizationManager.GetLocalizedString("Message_Error_Downloading_File"), url, ex.Message);

                // Every failure, including HTTP errors raised by GetResponse, is reported through
                // Error with the URL and the exception message.
                return false;
            }
        }//DownloadFileWithResume()

        #endregion



        /// <summary>
        /// Строка об ошибке
        /// </summary>
        public string Error = String.Empty;
    }
}
