/*
 * Collects game client files for diagnostic reports and packs and unpacks those reports. Path
 * helpers pick between the current profile folder and one built by swapping in the WMI-reported
 * user name, keeping the most recently written candidate. Readers return framed text blocks that
 * the log and config getters join into one string. Reports go through serialize, gzip, then
 * encrypt with the shared static key and IV, and are read back by reversing those steps, either
 * from a loose file or from an entry inside a zip archive. Most methods catch their own exceptions
 * and return an empty string, null or an empty stream instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Xml;
using TalnoNor.Client.Model;
using TalnoNor.Controls;
using TalnoNor.Diagnostics;
using TalnoNor.Localization;
using TalnoNor.Model.Client;
using WGDevTools.model;

namespace TalnoNor.Manager
{
    public class FileManager
    {
        /// <summary>
        /// The DES key and IV are used both by PackReportsToGzip and by both GetDataFromGzipLog
        /// overloads, so changing either value makes every existing report unreadable. DES needs
        /// exactly 8 bytes for each.
        /// </summary>
        private static readonly byte[] _key = { 1, 2, 3, 4, 5, 6, 7, 8 };
        private static readonly byte[] _iv = { 1, 2, 3, 4, 5, 6, 7, 8 };
        /// <summary>
        /// The decode methods replace this shared instance on every call, while PackReportsToGzip
        /// builds its own local provider.
        /// </summary>
        private static DESCryptoServiceProvider _desProvider = new DESCryptoServiceProvider();

        /// <summary>
        /// Recursive depth-first collection: the files matching the pattern in a directory come
        /// before those in its subdirectories. Each recursive call has its own catch, so an
        /// unreadable subfolder loses only its own branch. A failure at the top level returns
        /// whatever was gathered before it, possibly an empty list.
        /// </summary>
        public static List<String> GetFiles(String path, String pattern)
        {
            var files = new List<String>();

            try
            {
                files.AddRange(Directory.GetFiles(path, pattern, SearchOption.TopDirectoryOnly));
                foreach (var directory in Directory.GetDirectories(path))
                    files.AddRange(GetFiles(directory, pattern));
            }
            catch (Exception) { }

            return files;
        }

        /// <summary>
        /// Shortens a path to at most limit characters while keeping the file name. With
        /// "C:\Users\docs\report.txt" (24 chars) and a one-character delimiter: limit 20 gives
        /// "C:\Users…\report.txt", limit 11 gives "…report.txt", limit 8 gives "…report…", and
        /// limit 2 gives "". Any exception is logged and the full path is returned.
        /// </summary>
        public static String PathShortener(String absolutepath, Int32 limit, String delimiter = "…")
        {
            try
            {
                if (String.IsNullOrEmpty(absolutepath))
                    return "";

                var filename = Path.GetFileName(absolutepath);

                // A path ending in a separator has no file name, so the last non-empty segment
                // stands in for it. If there is no such segment, Last throws and the catch returns
                // the input unchanged.
                if (String.IsNullOrEmpty(filename))
                {
                    var separator = Path.DirectorySeparatorChar;
                    var splittedTokens = absolutepath.Split(separator);

                    if (splittedTokens.Length > 0)
                        filename = splittedTokens.Last(item => !String.IsNullOrEmpty(item));
                }

                var fileLength = filename.Length;
                var absoluteLength = absolutepath.Length;

                var front = absolutepath.Substring(0, absoluteLength - fileLength);
                var delimiterLength = delimiter.Length;
                var totalLength = fileLength + delimiterLength;
                // The separator put back after the delimiter follows the input's style: "/" if the
                // path contains any forward slash, otherwise a backslash.
                var separatorString = absolutepath.IndexOf("/", StringComparison.Ordinal) > -1
                    ? "/" : "\\";

                // Below 2 * delimiterLength + 1 there is no room for two delimiters plus one
                // character of the name.
                if (limit < 2 * delimiterLength + 1)
                    return "";

                if (limit >= absoluteLength)
                    return absolutepath;

                // The name alone doesn't fit, so it is cut to limit minus two delimiters and
                // wrapped on both sides, which gives exactly limit characters.
                if (limit < totalLength)
                    return delimiter + filename.Substring(0, limit - 2 * delimiterLength) + delimiter;

                if (limit == totalLength)
                    return delimiter + filename;

                // The front is cut so that the front, delimiter, one separator and the file name
                // add up to exactly limit characters.
                return front.Substring(0, limit - (totalLength + 1)) + delimiter + separatorString + filename;
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка при обрезании длинного пути к файлу или папке : {1}" + Environment.NewLine,
                        DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }
           
            return absolutepath;
        }

        /// <summary>
        /// Returns String.Empty both when the file is missing and when reading fails, so an empty
        /// result can't be told apart from an empty file.
        /// </summary>
        public static String ReadStringFromFile(String filePath, Encoding encoding)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    // FileShare.ReadWrite lets the read succeed while another process still has
                    // the file open for writing, as is common with live logs.
                    using (FileStream sourceStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamReader reader = new StreamReader(sourceStream, encoding))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception) { }

            return String.Empty;
        }

        /// <summary>
        /// Unlike ReadStringFromFile, a missing or unreadable file gives null here, not an empty
        /// array.
        /// </summary>
        public static Byte[] ReadByteFromFile(String filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    return File.ReadAllBytes(filePath);
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Чтение настроек в зависимости от типа клиента и его папки установки
        /// </summary>
        public static String GetPreferences(ClientType clientType, String clientRegion, String clientPath)
        {
            // When the two user names differ, the method also tries the roaming folder with the
            // environment user name replaced by the other name.
            String userName = WMIManager.GetCurrentUserName();
            String environmentUserName = Environment.UserName;
            String prefPath = String.Empty;
            String prefPathSubDirectory = String.Empty;

            switch (clientType)
            {
                case ClientType.WorldOfTanksL:
                    // The region string picks the preferences file name. The comparison is exact
                    // and case-sensitive, and any other region falls back to the default
                    // preferences.xml.
                    if (clientRegion.Equals("SANDBOX"))
                    {
                        prefPathSubDirectory = @"\Lesta\MirTankov\preferences_sb.xml";
                    }
                    else if (clientRegion.Equals("CT"))
                    {
                        prefPathSubDirectory = @"\Lesta\MirTankov\preferences_ct.xml";
                    }
                    else if (clientRegion.Equals("WW"))
                    {
                        prefPathSubDirectory = @"\Lesta\MirTankov\preferences_wot_classic.xml";
                    }
                    else
                    {
                        prefPathSubDirectory = @"\Lesta\MirTankov\preferences.xml";
                    }
                    if (userName == environmentUserName)
                    {
                        prefPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + prefPathSubDirectory;
                    }
                    else
                    {
                        List<FileInfo> fileList = new List<FileInfo>();
                        // Only paths that exist are candidates. If neither exists, prefPath stays
                        // empty and the final read returns String.Empty.
                        if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + prefPathSubDirectory))
                        {
                            fileList.Add(new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + prefPathSubDirectory));
                        }
                        if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Replace(environmentUserName, userName) + prefPathSubDirectory))
                        {
                            fileList.Add(new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Replace(environmentUserName, userName) + prefPathSubDirectory));
                        }
                        if (fileList.Count > 0)
                        {
                            // Sorting ascending by LastWriteTime and taking the last item picks
                            // the most recently written of the candidates.
                            prefPath = fileList.OrderBy(file => file.LastWriteTime).LastOrDefault().FullName;
                        }
                    }
                    break;
                case ClientType.WorldOfWarshipsL:
                    prefPath = Path.Combine(clientPath, "preferences.xml");
                    break;
                case ClientType.WotblitzL:
                    prefPath = Path.Combine(clientPath, "Data", @"GraphicsPresets.yaml");
                    break;
            }

            // Code page 1251 is a Windows single-byte code page, and every reader in this class
            // uses it.
            return FileManager.ReadStringFromFile(prefPath, Encoding.GetEncoding(1251));
        }

        /// <summary>
        /// Собирает очень большой файл логов WOWS
        /// </summary>
        public static String GetPythonLogWOWS(String clientPath, LogFile logFile)
        {
            String pythonLog = string.Empty;
            try
            {
                // The rotated logs are appended in the order 3, 2, 1, then the unnumbered log. A
                // missing file adds nothing because ReadStringFromFile returns an empty string.
                pythonLog = FileManager.ReadStringFromFile(Path.Combine(clientPath, @"profile\python_3.log"), Encoding.GetEncoding(1251));
                pythonLog = pythonLog + FileManager.ReadStringFromFile(Path.Combine(clientPath, @"profile\python_2.log"), Encoding.GetEncoding(1251));
                pythonLog = pythonLog + FileManager.ReadStringFromFile(Path.Combine(clientPath, @"profile\python_1.log"), Encoding.GetEncoding(1251));
                pythonLog = pythonLog + FileManager.ReadStringFromFile(Path.Combine(clientPath, @"profile\python.log"), Encoding.GetEncoding(1251));

                // Only the last 16,000,000 characters are kept, and the cut moves forward to the
                // first separator line so the text begins at a record boundary.
                pythonLog = FileManager.CutLargeStringFromStart(pythonLog, 16000000, "========================================================================", logFile);
            }
            catch (Exception ex)
            {
                Logging.LogAction(logFile, LocalizationManager.GetLocalizedString("Message_Error") + ex.Message, false, null);

                return pythonLog;
            }

            return pythonLog;
        }

        /// <summary>
        /// Keeps the tail of the string. With a length of 20,000,000 and a maxSize of 16,000,000,
        /// the first 4,000,000 characters are removed. If the separator is then found at index 500,
        /// 498 more are removed, so the text starts two characters before the separator. An index
        /// of 2 or less, or no match (-1), leaves the cut as it is.
        /// </summary>
        public static String CutLargeStringFromStart(String largeString,int maxSize,String separator, LogFile logFile)
        {
            String retval = largeString;
            try
            {
                // A null input throws here. The catch logs the error and returns null unchanged.
                if (retval.Length > maxSize)
                {
                    retval = retval.Remove(0, retval.Length - maxSize);

                    int index = retval.IndexOf(separator);
                    if (index > 2)
                    {
                        retval = retval.Remove(0, index - 2);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogAction(logFile, LocalizationManager.GetLocalizedString("Message_Error") + ex.Message, false, null);
            }

            return retval;
        }

        /// <summary>
        /// Keeps whole lines from the start until their total length, not counting line breaks,
        /// reaches maxSize. The line that crosses the limit is kept in full, so the result can be
        /// longer than maxSize. With maxSize 10 and lines "abcdef", "ghijkl", "mn", the result is
        /// the first two lines, each followed by a newline.
        /// </summary>
        public static String CutLargeStringFromEnd(String largeString, int maxSize)
        {
            try
            {
                if (largeString.Length > maxSize)
                {
                    using (StringReader reader = new StringReader(largeString))
                    {
                        string content = string.Empty;
                        string line;
                        int currentSize = 0;
                        // ReadLine runs before the size check, so one extra line is consumed and
                        // then dropped when the loop ends.
                        while ((line = reader.ReadLine()) != null && currentSize < maxSize)
                        {
                            currentSize += line.Length;
                            content = content + line + Environment.NewLine;
                        }
                        return content;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(String.Format("{0} - Ошибка при обрезании большого файла : {1}" + Environment.NewLine,
                        DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }

            return largeString;
        }

        /// <summary>
        /// Builds one text block per matching file, oldest write first. Each block is a "-[name]-"
        /// header, the file content and a "[-----------]" footer. A missing directory or any
        /// failure gives an empty string, or what had been built so far.
        /// </summary>
        public static String ReadLogsFromDirectory(String filesDirectory, String searchPattern, Encoding encoding, int? countLogs = null)
        {
            String retval = String.Empty;

            try
            {
                if (Directory.Exists(filesDirectory))
                {
                    DirectoryInfo d = new DirectoryInfo(filesDirectory);
                    List<FileInfo> Files = d.GetFiles(searchPattern, SearchOption.TopDirectoryOnly).OrderBy(file => file.LastWriteTime).ToList();

                    if (countLogs != null)
                    {
                        // Takes the newest countLogs files and puts them back in oldest-first
                        // order. With five files and countLogs 3, the three newest are read,
                        // oldest of those first. A countLogs of 0 reads nothing.
                        Files = Files.OrderByDescending(file => file.LastWriteTime).Take((int)countLogs).OrderBy(file => file.LastWriteTime).ToList();
                    }

                    foreach (var file in Files)
                    {
                        retval = retval + String.Format("-[{0}]-", file.Name) + Environment.NewLine;
                        retval = retval + ReadStringFromFile(file.FullName, encoding) + Environment.NewLine;
                        retval = retval + "[-----------]" + Environment.NewLine;
                    }
                }
            }
            catch (Exception) { }

            return retval;
        }

        /// <summary>
        /// Returns the folder that holds the most recently written file matching the pattern,
        /// choosing between the given directory and the one built from the WMI user name. When the
        /// two user names match, the directory is returned unchecked. When no file matches, the
        /// result is an empty string, which callers reject through Directory.Exists.
        /// </summary>
        public static string GetSpecialFolderForFilePattern(string directory, string filePattern)
        {
            String retval = String.Empty;

            try
            {
                String userName = WMIManager.GetCurrentUserName();
                String environmentUserName = Environment.UserName;

                if (userName == environmentUserName)
                {
                    retval = directory;
                }
                else
                {
                    List<FileInfo> fileList = new List<FileInfo>();
                    if (Directory.Exists(directory))
                    {
                        DirectoryInfo d = new DirectoryInfo(directory);
                        fileList.AddRange(d.GetFiles(filePattern, SearchOption.TopDirectoryOnly).OrderBy(file => file.LastWriteTime).ToList());
                    }
                    if (Directory.Exists(directory.Replace(environmentUserName, userName)))
                    {
                        DirectoryInfo d = new DirectoryInfo(directory.Replace(environmentUserName, userName));
                        fileList.AddRange(d.GetFiles(filePattern, SearchOption.TopDirectoryOnly).OrderBy(file => file.LastWriteTime).ToList());
                    }
                    if (fileList.Count > 0)
                    {
                        retval = fileList.OrderBy(file => file.LastWriteTime).LastOrDefault().DirectoryName;
                    }
                }
            }
            catch (Exception) { }

            return retval;
        }

        /// <summary>
        /// When the user names differ, picks the existing candidate folder with the latest
        /// CreationTime, not the latest write time. If neither folder exists, LastOrDefault returns
        /// null, which GetDirectoryCreationTimeInfo reports as not found.
        /// </summary>
        public static DirectoryInfo GetSpecialDirectory(string directory)
        {
            try
            {
                String userName = WMIManager.GetCurrentUserName();
                String environmentUserName = Environment.UserName;

                if (userName == environmentUserName)
                {
                    return new DirectoryInfo(directory);
                }
                else
                {
                    List<DirectoryInfo> DirectoryList = new List<DirectoryInfo>();
                    if (Directory.Exists(directory))
                    {
                        DirectoryList.Add(new DirectoryInfo(directory));
                    }
                    if (Directory.Exists(directory.Replace(environmentUserName, userName)))
                    {
                        DirectoryList.Add(new DirectoryInfo(directory.Replace(environmentUserName, userName)));
                    }
                    return DirectoryList.OrderBy(dir => dir.CreationTime).LastOrDefault();
                }
            }
            catch (Exception) { }

            // Reached only after an exception, and then falls back to the unresolved directory.
            return new DirectoryInfo(directory);
        }

        public static string GetWOTBSpecialDirectoriesCreationTime(Updater updater)
        {
            try
            {
                String retval = String.Empty;

                // For the store-installed client there are two folders, each reported on its own
                // line. Other updaters have one folder followed by a trailing newline.
                if (updater == Updater.MSStore)
                {
                    DirectoryInfo appDataPath = GetSpecialDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages", @"7458BE2C.WorldofTanksBlitz_x4tje2y229k00", "LocalState", "DAVAProject"));
                    retval += GetDirectoryCreationTimeInfo(appDataPath);
                    retval += Environment.NewLine;

                    appDataPath = GetSpecialDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages", @"7458BE2C.WorldofTanksBlitz_x4tje2y229k00", "LocalState", "packs"));
                    retval += GetDirectoryCreationTimeInfo(appDataPath);

                    return retval;
                }
                else
                {
                    DirectoryInfo appDataPath = GetSpecialDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TanksBlitz"));
                    retval += GetDirectoryCreationTimeInfo(appDataPath);
                    retval += Environment.NewLine;

                    return retval;
                }
            }
            catch (Exception) { }

            return String.Empty;
        }

        public static string GetWOTSpecialDirectoriesCreationTime()
        {
            try
            {
                String retval = String.Empty;

                DirectoryInfo appDataPath = GetSpecialDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Talritra", "MirTankov"));

                // The prefix labels the line in the report in place of the full folder path.
                return retval + GetDirectoryCreationTimeInfo(appDataPath, "AppData\\Roaming\\(cache)\\");
            }
            catch (Exception) { }

            return String.Empty;
        }

        /// <summary>
        /// Locates the multiplayer log the same way GetPreferences does, then reads four fixed log
        /// names from its folder. Because each pattern is an exact name, each call adds at most one
        /// framed block.
        /// </summary>
        public static String GetTWALogs()
        {
            try
            {
                String userName = WMIManager.GetCurrentUserName();
                String environmentUserName = Environment.UserName;
                String prefPath = String.Empty;
                String prefPathSubDirectory = @"\The Creative Assembly\Arena\logs\mp_log.txt";

                if (userName == environmentUserName)
                {
                    prefPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + prefPathSubDirectory;
                }
                else
                {
                    List<FileInfo> fileList = new List<FileInfo>();
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + prefPathSubDirectory))
                    {
                        fileList.Add(new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + prefPathSubDirectory));
                    }
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Replace(environmentUserName, userName) + prefPathSubDirectory))
                    {
                        fileList.Add(new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Replace(environmentUserName, userName) + prefPathSubDirectory));
                    }
                    if (fileList.Count > 0)
                    {
                        prefPath = fileList.OrderBy(file => file.LastWriteTime).LastOrDefault().FullName;
                    }
                }

                // Checks that the chosen file exists, so an empty prefPath or missing file returns
                // String.Empty.
                if (File.Exists(prefPath))
                {
                    String directoryPath = Path.GetDirectoryName(prefPath);

                    String retval = String.Empty + ReadLogsFromDirectory(directoryPath, "ca_auth.log", Encoding.GetEncoding(1251));
                    retval += ReadLogsFromDirectory(directoryPath, "gfx.log.txt", Encoding.GetEncoding(1251));
                    retval += ReadLogsFromDirectory(directoryPath, "modified.log", Encoding.GetEncoding(1251));
                    retval += ReadLogsFromDirectory(directoryPath, "mp_log.txt", Encoding.GetEncoding(1251));

                    return retval;

                }
            }
            catch (Exception) { }

            return string.Empty;
        }

        public static String GetWOTBLogs(Updater updater)
        {
            try
            {
                // The folder under Documents is the default. For the store updater it is replaced
                // by the package's LocalState folder, and the first lookup's result is discarded.
                String logsDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\TanksBlitz";
                String logsDirectoryPath = GetSpecialFolderForFilePattern(logsDirectory, "blitz-logs*");

                if (updater == Updater.MSStore)
                {
                    logsDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages", @"7458BE2C.WorldofTanksBlitz_x4tje2y229k00", "LocalState", "DAVAProject");
                    logsDirectoryPath = GetSpecialFolderForFilePattern(logsDirectory, "blitz-logs*");
                }

                if (Directory.Exists(logsDirectoryPath))
                {
                    String retval = String.Empty + ReadLogsFromDirectory(logsDirectoryPath, "crash_data.log", Encoding.GetEncoding(1251));
                    // Only the three newest per-session logs are included, after the crash log.
                    retval += ReadLogsFromDirectory(logsDirectoryPath, "blitz-logs_*.txt", Encoding.GetEncoding(1251), 3);

                    return retval;
                }
            }
            catch (Exception) { }

            return String.Empty;
        }

        public static String GetSteelHuntersLogs()
        {
            try
            {
                // The local app-data path is derived by replacing "Roaming" with "Local" in the
                // roaming folder path.
                String logFileDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Replace(@"Roaming", @"Local") + @"\ProjectR3\Saved\Logs";
                String logFileDirectoryPath = GetSpecialFolderForFilePattern(logFileDirectory, "ProjectR*");

                if (Directory.Exists(logFileDirectoryPath))
                {
                    String retval = String.Empty + ReadLogsFromDirectory(logFileDirectoryPath, "ProjectR*.log", Encoding.GetEncoding(1251), 3);

                    return retval;
                }
            }
            catch (Exception) { }

            return string.Empty;
        }

        public static String GetSteelHuntersConfigs()
        {
            try
            {
                // The folder is located through Game.ini, but every file in it is then read, each
                // as its own framed block.
                String logFileDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Replace(@"Roaming", @"Local") + @"\ProjectR3\Saved\Config\WindowsNoEditor";
                String logFileDirectoryPath = GetSpecialFolderForFilePattern(logFileDirectory, "Game.ini");

                if (Directory.Exists(logFileDirectoryPath))
                {
                    DirectoryInfo d = new DirectoryInfo(logFileDirectoryPath);
                    FileInfo[] Files = d.GetFiles("*", SearchOption.TopDirectoryOnly);

                    String strRetval = string.Empty;

                    foreach (var file in Files)
                    {
                        // Each file name is used as the search pattern, so each call reads just
                        // that file.
                        strRetval += ReadLogsFromDirectory(logFileDirectoryPath, file.Name, Encoding.GetEncoding(1251));
                    }

                    return strRetval;
                }
            }
            catch (Exception) { }

            return string.Empty;
        }

        /// <summary>
        /// Распаковывает предварительно шифрованый gzip файл
        /// </summary>
        public static LogFile GetDataFromGzipLog(String filePath, bool showError)
        {
          LogFile retVal = new LogFile();

            try
            {
              _desProvider = new DESCryptoServiceProvider();
                using (FileStream sourceStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    using (CryptoStream cs = new CryptoStream(sourceStream, _desProvider.CreateDecryptor(_key, _iv), CryptoStreamMode.Read))
                    {
                        using (GZipStream decompressionStream = new GZipStream(cs, CompressionMode.Decompress))
                        {
                            retVal = (LogFile)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter() { Binder = new PreMergeToMergedDeserializationBinder() }.Deserialize(decompressionStream);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // If deserialization finished but an exception came later, for example while the
                // nested streams were closing, the object is still returned as long as its
                // ClientName is set.
                if (retVal != null && retVal.ClientName != null)
                {
                    return retVal;
                }
                if (showError)
                {
                    // Clears any cursor override before the modal dialog so the pointer isn't left
                    // in a busy state.
                    Mouse.OverrideCursor = null;
                    Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_FormViewer_Error_Occured_Open_Report") + ex.Message, InfoBlockIcon.WarningOrange, ModalDialogButtons.OK);
                }
                Logging.AddLogToFile(String.Format("{0} - Ошибка при чтении данных с файла отчета: {1}" + Environment.NewLine,
                        DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
                
                return null;
            }

            return retVal;
        }

        /// <summary>
        /// Распаковывает предварительно шифрованый gzip файл
        /// </summary>
        public static LogFile GetDataFromGzipLog(Stream stream, bool showError)
        {
            LogFile retVal = new LogFile();

            try
            {
                _desProvider = new DESCryptoServiceProvider();
                using (CryptoStream cs = new CryptoStream(stream, _desProvider.CreateDecryptor(_key, _iv), CryptoStreamMode.Read))
                {
                    using (GZipStream decompressionStream = new GZipStream(cs, CompressionMode.Decompress))
                    {
                        retVal = (LogFile)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter() { Binder = new PreMergeToMergedDeserializationBinder() }.Deserialize(decompressionStream);
                    }
                }

            }
            catch (Exception ex)
            {
                if (retVal != null && retVal.ClientName != null)
                {
                    return retVal;
                }
                if (showError)
                {
                    Mouse.OverrideCursor = null;
                    Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_FormViewer_Error_Occured_Open_Report") + ex.Message, InfoBlockIcon.WarningOrange, ModalDialogButtons.OK);
                }
                Logging.AddLogToFile(String.Format("{0} - Ошибка при чтении данных с файла отчета: {1}" + Environment.NewLine,
                        DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));

                return null;
            }

            return retVal;
        }

        /// <summary>
        /// Получает данные из файла лога
        /// </summary>
        public static LogFile GetDataFromZipFile(String filePath, String extension, bool showError)
        {
            LogFile retVal = new LogFile();

            try
            {
                if (File.Exists(filePath))
                {
                    using (ZipStorer ZipStorer = ZipStorer.Open(filePath, FileAccess.Read))
                    {
                        foreach (ZipStorer.ZipFileEntry entry in ZipStorer.ReadCentralDir())
                        {
                            if (Path.GetFileName(entry.FilenameInZip).EndsWith(extension))
                            {
                                using (MemoryStream zipStream = new MemoryStream())
                                {
                                    if (ZipStorer.ExtractFile(entry, zipStream))
                                    {
                                        // The extraction leaves the position at the end, so it
                                        // must be rewound before decoding or the deserializer
                                        // reads nothing.
                                        zipStream.Position = 0;

                                        retVal = FileManager.GetDataFromGzipLog(zipStream, showError);
                                        return retVal;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                if (retVal != null && retVal.ClientName != null)
                {
                    return retVal;
                }
                if (showError)
                {
                    Mouse.OverrideCursor = null;
                    Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_FormViewer_Error_Occured_Open_Report") + ex.Message, InfoBlockIcon.WarningOrange, ModalDialogButtons.OK);
                }
                Logging.AddLogToFile(String.Format("{0} - Ошибка при чтении данных с файла отчета: {1}" + Environment.NewLine,
                        DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));

                return null;
            }

            return retVal;
        }

        /// <summary>
        /// Finds the entry by exact file name, without its folder path inside the archive. The
        /// caller owns the returned stream, which starts at position 0. When nothing matches, or on
        /// error, an empty MemoryStream is returned, never null.
        /// </summary>
        public static Stream GetStreamFromZipFile(String filePath, String fileNameInZip, bool showError)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    using (ZipStorer ZipStorer = ZipStorer.Open(filePath, FileAccess.Read))
                    {
                        foreach (ZipStorer.ZipFileEntry entry in ZipStorer.ReadCentralDir())
                        {
                            if (Path.GetFileName(entry.FilenameInZip).Equals(fileNameInZip))
                            {
                                Stream zipStream = new MemoryStream();
                                if (ZipStorer.ExtractFile(entry, zipStream))
                                {
                                    zipStream.Position = 0;
                                    return zipStream;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                if (showError)
                {
                    Mouse.OverrideCursor = null;
                    Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_FormViewer_Error_Occured_Open_Report") + ex.Message, InfoBlockIcon.WarningOrange, ModalDialogButtons.OK);
                }
                Logging.AddLogToFile(String.Format("{0} - Ошибка при чтении данных с файла отчета: {1}" + Environment.NewLine,
                        DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace));
            }

            return new MemoryStream();
        }
        /// <summary>
        /// Упаковывает отчет в шифрованый gzip файл
        /// </summary>
        public static Boolean PackReportsToGzip(LogFile logFile, String path)
        {
            try
            {
                // Шифруем DES ключом, чтобы содержимое архива нельзя было прочитать на чужих устройствах
                DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();

                using (FileStream compressedFileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    using (CryptoStream cs = new CryptoStream(compressedFileStream, desProvider.CreateEncryptor(_key, _iv), CryptoStreamMode.Write))
                    {
                        // The nested using blocks close the gzip stream first, writing its
                        // trailer, and then the CryptoStream, which writes the final padded block.
                        // A different close order would produce a file the decoder can't read.
                        using (GZipStream compressionStream = new GZipStream(cs, CompressionMode.Compress, false))
                        {
                            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                            binaryFormatter.Serialize(compressionStream, logFile);
                        }
                    }
                }
            }
            catch (Exception) { return false; }

            return true;
        }

        /// <summary>
        /// Удаление почтового адреса
        /// </summary>
        public static String DeleteMailFromPref(String xml)
        {
            try
            {
                String fixedXml = FixIllegalXMLNodes(xml);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(fixedXml);

                if (doc.DocumentElement != null)
                {
                    // Чтение стандартных настроек
                    XmlNode element1 = doc.DocumentElement.SelectSingleNode(@"/root/scriptsPreferences/net_credentials/login");
                    if (element1 != null && !String.IsNullOrEmpty(element1.InnerText))
                    {
                        // Replacing the value in the raw string keeps the original node names
                        // intact, even those that FixIllegalXMLNodes would have renamed.
                        xml = xml.Replace(element1.InnerText, String.Empty);
                    }

                    element1 = doc.DocumentElement.SelectSingleNode(@"/root/scriptsPreferences/net_credentials/token");
                    if (element1 != null && !String.IsNullOrEmpty(element1.InnerText))
                    {
                        xml = xml.Replace(element1.InnerText, String.Empty);
                    }

                    element1 = doc.DocumentElement.SelectSingleNode(@"/root/scriptsPreferences/net_credentials/base/login");
                    if (element1 != null && !String.IsNullOrEmpty(element1.InnerText))
                    {
                        xml = xml.Replace(element1.InnerText, String.Empty);
                    }

                    element1 = doc.DocumentElement.SelectSingleNode(@"/root/scriptsPreferences/net_credentials/base/token");
                    if (element1 != null && !String.IsNullOrEmpty(element1.InnerText))
                    {
                        xml = xml.Replace(element1.InnerText, String.Empty);
                    }
                }
            }
            catch (Exception) { return String.Empty; }

            return xml;
        }

        /// <summary>
        /// Makes preference XML loadable by renaming tags that start with a digit or hyphen, which
        /// XML names don't allow, and stripping the listed symbols from tag names. For example,
        /// "&lt;1080p&gt;x&lt;/1080p&gt;" becomes "&lt;num1080p&gt;x&lt;/num1080p&gt;". Null or
        /// empty input returns String.Empty, and a regex failure returns the input unchanged.
        /// </summary>
        public static String FixIllegalXMLNodes(string xml)
        {
            if (String.IsNullOrEmpty(xml))
                return String.Empty;
            try
            {
                // The lookbehind and lookahead match only the empty position right after "<" or
                // "</", so "num" is inserted without consuming any characters.
                string regexPattern = "(?<=</?)(?=[-0-9])";
                String retval = Regex.Replace(xml, regexPattern, "num");
                retval = DeleteSymbolsFromNodes(retval, new string[] { "@", "{", "}", ":", "[", "]", "|", ",", "+" });
                return retval;
            }
            catch (Exception) { }

            return xml;
        }

        /// <summary>
        /// Each symbol is handled in its own try, so a failure for one symbol doesn't stop the
        /// rest.
        /// </summary>
        public static String DeleteSymbolsFromNodes(String xml, String[] symbolCollection)
        {
            foreach (var symbol in symbolCollection)
            {
                try
                {
                    // Matches begin right after "</", so they are found in closing tags. The
                    // string-wide Replace then also fixes the matching opening tag: "<a:b>1</a:b>"
                    // becomes "<ab>1</ab>".
                    string pattern = String.Format(@"(?<=</).*?{0}.*?(?=>)", Regex.Escape(symbol));
                    foreach (Match match in Regex.Matches(xml, pattern))
                    {
                        xml = xml.Replace(match.Value, match.Value.Replace(symbol, string.Empty));
                    }
                }
                catch (Exception) { }
            }
            return xml;
        }

        //Метод возвращает время создания директории в формате UTC
        public static String GetDirectoryCreationTimeInfo(DirectoryInfo directory, String specialDirectoryPrefix = "")
        {
            // Produces a line such as "prefix + name directory creation time(UTC): time". For a
            // missing folder the time reads "directory not found", and a null directory gives an
            // empty name, so this never throws on null.
            if (directory != null && directory.Exists)
            {
                return String.Format("{0}{1} directory creation time(UTC): {2}", specialDirectoryPrefix, directory.Name, directory.CreationTimeUtc.ToString());
            }
            else
            {
                return String.Format("{0}{1} directory creation time(UTC): {2}", specialDirectoryPrefix, directory != null ? directory.Name : String.Empty, "directory not found");
            }
        }
    }
}
