/*
 * Builds the reference ("etalon") list of files that a client install is checked against, then
 * hashes the files on disk for the same comparison. Each store-specific Download method first
 * calls GetRestrictFiles to fill _restrictFiles. It then reads a reference list, either from a
 * remote CheckList.xml or from a local VK gzip manifest, filters it into _etalonFileInfos and sets
 * _hashMethod. HashLocalClientData must run after that, because it relies on _restrictFiles and
 * _hashMethod to choose and hash the local files into _clientFileInfos. Each step returns false
 * when cancellation was already requested, advances ViewClientCheckInfo.ProgressValue, and logs
 * and rethrows on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Xml;
using System.Xml.Serialization;
using TalnoNor.Components;
using TalnoNor.Extensions;
using TalnoNor.Localization;
using TalnoNor.Manager;
using TalnoNor.Model;
using TalnoNor.Model.AppConfig;
using TalnoNor.Model.Client;
using WGDevTools.model;
using WGUpdateServiceApi.model;

namespace TalnoNor.Client.Model
{
    public partial class ClientInfo : ViewModelNotify, ICloneable
    {
        /// <summary>
        /// Steam path, accepting WorldOfTanks, WorldOfTanksM and WorldOfWarshipsM; any other
        /// ClientType throws inside the try and is logged and rethrown. Returns false only when
        /// cancellation was requested before any work started.
        /// </summary>
        private bool DownloadEtalonClientDataSteam(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested) return false;

            try
            {
                switch (ClientType)
                {
                    case ClientType.WorldOfTanks:
                    case ClientType.WorldOfTanksM:
                    case ClientType.WorldOfWarshipsM:
                        
                        // Must run before the filters below, which read _restrictFiles; it does
                        // not throw, and falls back to a generated list on failure.
                        GetRestrictFiles();
                        _etalonLocalesFileInfos = new List<ClientFileInfo>();
                        _etalonLauncherFileInfos = new List<ClientFileInfo>();

                        // The link is formatted from AppSettings with ClientType, ClientRegion,
                        // the target version and the file name as arguments, and XmlReader.Create
                        // fetches it; a network or parse failure lands in the catch below.
                        using (var reader = XmlReader.Create(String.Format(AppSettings.Properties.ClientEtalonLinkFormatString, ClientType, ClientRegion, _etalonClientInfo.VersionTo, "CheckList.xml")))
                        {
                            var serializer = new XmlSerializer(typeof(List<ClientFileInfo>));
                            // _etalonFileInfosWithoutFilter keeps every entry, including
                            // restricted ones, while _etalonFileInfos receives the filtered copy.
                            _etalonFileInfosWithoutFilter = (List<ClientFileInfo>)serializer.Deserialize(reader);
                        }

                        if (AppType != null && AppType.Equals("sd"))
                        {
                            // The "sd" variant also drops HD package files. Restrict entries match
                            // as case-insensitive substrings of the path, so an entry such as
                            // "res_mods" excludes every file whose path contains it anywhere.
                            _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item =>
                                _etalonLocalesFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                _etalonLauncherFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null &&
                                !item.FilePath.ToLower().Contains("_hd.pkg") &&
                                !item.FilePath.ToLower().Contains("_hd-part1.pkg") &&
                                !item.FilePath.ToLower().Contains("_hd-part2.pkg")).ToList();
                        }
                        else if (AppType != null && AppType.Equals("sandbox"))
                        {
                            _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item =>
                                _etalonLocalesFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                _etalonLauncherFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null).ToList();
                            // Then every .pkg file is removed unless its path contains one of the
                            // _sandboxFiles entries, compared case-insensitively. For example,
                            // with _sandboxFiles = {"gui"}, "res\packages\gui.pkg" stays and
                            // "res\packages\vehicles.pkg" goes, while non-.pkg files are
                            // untouched.
                            _etalonFileInfos.RemoveAll(item => item.FilePath.ToLower().EndsWith(".pkg") && _sandboxFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null);
                        }
                        else
                        {
                            _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item =>
                                _etalonLocalesFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                _etalonLauncherFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null).ToList();
                        }

                        Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Loaded_Info_For_Etalon_Client"), _etalonFileInfos.Count));
                        // Adds this step's configured share of the overall progress, or 1 when no
                        // share is configured under the key.
                        ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonClientData") ? Logging.SelectedProcessPercent["DownloadEtalonClientData"] : 1; 
                        // Tells HashLocalClientData to hash the local files with MD5.
                        _hashMethod = HashMethod.MD5;
                        return true;
                    default:
                        // Thrown inside the try, so the catch logs it with the same message before
                        // rethrowing.
                        throw new Exception(LocalizationManager.GetLocalizedString("Message_Unsopported_Client"));
                }

            }
            catch (Exception ex)
            {
                // Every failure, not only an unsupported client, is logged under the
                // unsupported-client message plus the exception text, and is then rethrown
                // unchanged with throw.
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Unsopported_Client") + ": \n" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Microsoft Store variant: only the two M client types are accepted, and the link format
        /// takes AppType as an extra argument between the region and the version.
        /// </summary>
        private bool DownloadEtalonClientDataMSStore(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested) return false;

            try
            {
                switch (ClientType)
                {
                    case ClientType.WorldOfTanksM:
                    case ClientType.WorldOfWarshipsM:

                        GetRestrictFiles();
                        _etalonLocalesFileInfos = new List<ClientFileInfo>();
                        _etalonLauncherFileInfos = new List<ClientFileInfo>();

                        using (var reader = XmlReader.Create(String.Format(AppSettings.Properties.ClientEtalonLinkMSStoreFormatString, ClientType, ClientRegion, AppType, _etalonClientInfo.VersionTo, "CheckList.xml")))
                        {
                            var serializer = new XmlSerializer(typeof(List<ClientFileInfo>));
                            _etalonFileInfosWithoutFilter = (List<ClientFileInfo>)serializer.Deserialize(reader);
                        }

                        _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item =>
                            _etalonLocalesFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                            _etalonLauncherFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                            _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null).ToList();

                        Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Loaded_Info_For_Etalon_Client"), _etalonFileInfos.Count));
                        ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonClientData") ? Logging.SelectedProcessPercent["DownloadEtalonClientData"] : 1;
                        _hashMethod = HashMethod.MD5;
                        return true;
                    default:
                        throw new Exception(LocalizationManager.GetLocalizedString("Message_Unsopported_Client"));
                }

            }
            catch (Exception ex)
            {
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Unsopported_Client") + ": \n" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Epic Store variant: accepts only WorldOfWarshipsL and uses the same link format as the
        /// Steam path, with no AppType-specific filtering.
        /// </summary>
        private bool DownloadEtalonClientDataEpicStore(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested) return false;

            try
            {
                switch (ClientType)
                {
                    case ClientType.WorldOfWarshipsL:
                        GetRestrictFiles();
                        _etalonLocalesFileInfos = new List<ClientFileInfo>();
                        _etalonLauncherFileInfos = new List<ClientFileInfo>();

                        using (var reader = XmlReader.Create(String.Format(AppSettings.Properties.ClientEtalonLinkFormatString, ClientType, ClientRegion, _etalonClientInfo.VersionTo, "CheckList.xml")))
                        {
                            var serializer = new XmlSerializer(typeof(List<ClientFileInfo>));
                            _etalonFileInfosWithoutFilter = (List<ClientFileInfo>)serializer.Deserialize(reader);
                        }

                        _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item =>
                                _etalonLocalesFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                _etalonLauncherFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null).ToList();

                        Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Loaded_Info_For_Etalon_Client"), _etalonFileInfos.Count));
                        ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonClientData") ? Logging.SelectedProcessPercent["DownloadEtalonClientData"] : 1;
                        _hashMethod = HashMethod.MD5;
                        return true;
                    default:
                        throw new Exception(LocalizationManager.GetLocalizedString("Message_Unsopported_Client"));
                }
            }
            catch (Exception ex)
            {
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Unsopported_Client") + ": \n" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// VK Play variant: there is no ClientType switch, and the reference list comes from the
        /// local gzip-compressed XML manifest at AppManifestPath instead of a downloaded
        /// CheckList.xml.
        /// </summary>
        private bool DownloadEtalonClientDataVkPlay(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested) return false;

            try
            {
                GetRestrictFiles();
                _etalonLocalesFileInfos = new List<ClientFileInfo>();
                _etalonLauncherFileInfos = new List<ClientFileInfo>();

                var manifest = Serialize.DeserializeGzipXMLFile<VKManifest>(AppManifestPath);

                // A missing manifest, or a build that differs from VKEtalonBuildVersion, stops the
                // check. The state becomes VersionsDidntMatch, the thread is marked interrupted
                // with a warning, and false is returned, so callers see no exception.
                if (manifest == null || !VKEtalonBuildVersion.Equals(manifest.Build))
                {
                    var message = $"{String.Format(LocalizationManager.GetLocalizedString("Message_Client_Versions_Didnt_Match"), clientDirectoryPath)}";
                    this.ClientCheckingState = CheckingState.VersionsDidntMatch;
                    SetThreadInterrupted(message, CheckingState.VersionsDidntMatch, InfoBlockIcon.WarningOrange);
                    return false;
                }

                // Only NonCompressedFiles are taken. Hashes are lowercased, Size goes through
                // Convert.ToInt64, which throws on a non-numeric value and lands in the catch, and
                // Http is left null.
                _etalonFileInfosWithoutFilter = manifest.NonCompressedFiles.File.Select(file => 
                new ClientFileInfo()
                {
                    FileHash = file.MD5.ToLower(),
                    FilePath = file.Name,
                    Size = Convert.ToInt64(file.Size),
                    Http = null
                }).ToList();

                // Only the restrict list filters here; this store has no HD or sandbox rules.
                _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item => _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null).ToList();
                
                Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Loaded_Info_For_Etalon_Client"), _etalonFileInfos.Count));
                ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonClientData") ? Logging.SelectedProcessPercent["DownloadEtalonClientData"] : 1;
                _hashMethod = HashMethod.MD5;
                return true;
            }
            catch (Exception ex)
            {
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Unsopported_Client") + ": \n" + ex.Message);
                throw;
            }
        }
        
        /// <summary>
        /// Fills _restrictFiles, the lowercase path fragments that are excluded from both the
        /// reference list and the local scan. It does not throw: any failure falls back to
        /// GenerateRestrictFiles.
        /// </summary>
        private void GetRestrictFiles()
        {
            try
            {
                using var reader = XmlReader.Create(String.Format(AppSettings.Properties.RestrictFilesLinkFormatString, ClientType));
                var serializer = new XmlSerializer(typeof(List<string>));
                _restrictFiles = (List<string>)serializer.Deserialize(reader);
                // Lowercased here because HashLocalClientData lowercases local paths and matches
                // them against these entries without lowering the entries again.
                _restrictFiles = _restrictFiles?.Select(f => f.ToLower()).ToList();
                if (SettingsForClientCheck.IsDumpEnabled)
                {
                    // With dumps enabled, the engine config file is also skipped; Path.Combine
                    // gives an already lowercase entry, so it matches the same way. If the
                    // downloaded list was null, this Add throws and the catch below takes the
                    // fallback path.
                    _restrictFiles.Add(Path.Combine("res", "engine_config.xml"));
                }
                // A null or empty list is replaced by the generated one.
                if(_restrictFiles == null || (_restrictFiles != null && _restrictFiles.Count == 0) )
                {
                    GenerateRestrictFiles();
                }
                
                // Runs on both paths, once the list is final.
                CheckRestrictFiles();

                Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Rescript_Files_Loaded"), _restrictFiles.Count, ClientType.GetParameters().ClientName));
            }
            catch (Exception ex)
            {
                // Fallback for any failure above, including an unreachable link or bad XML. The
                // same two calls run as on the normal path, and the error is logged instead of
                // rethrown.
                GenerateRestrictFiles();
                CheckRestrictFiles();
                Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Error_Occured_Rescript_Files_Loaded"), ClientType.GetParameters().ClientName) + ex.Message);
            }
        }

        /// <summary>
        /// Hashes every file under clientDirectoryPath that survives the local filters into
        /// _clientFileInfos, storing the relative path and hash and using the _hashMethod set by a
        /// Download method. Returns false if cancelled before or during the scan; per-file errors
        /// are logged and skipped, while errors from the directory scan are rethrown.
        /// </summary>
        private bool HashLocalClientData(CancellationToken cancelToken)
        {

            if (cancelToken.IsCancellationRequested) return false;
            try
            {
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Checking_Local_Client"), false, ViewClientCheckInfo);
                ViewClientCheckInfo.Message = "Message_Checking_Local_Client";
                var files = new List<string>();
                if (AppType != null && AppType.Equals("sd"))
                {
                    // The scan is recursive over all subfolders. Paths are lowercased before
                    // matching the already-lowercase restrict entries, and "sd" also drops HD
                    // packages.
                    files = Directory.GetFiles(clientDirectoryPath, "*.*", SearchOption.AllDirectories).Where(item =>
                        _restrictFiles.FirstOrDefault(locItem => item.ToLower().Contains(locItem)) == null &&
                        !item.Contains("_hd.pkg") &&
                        !item.Contains("_hd-part1.pkg") &&
                        !item.Contains("_hd-part2.pkg")).ToList();
                }
                else if (AppType != null && AppType.Equals("sandbox") && ClientType == ClientType.WorldOfTanksL)
                {
                    files = Directory.GetFiles(clientDirectoryPath, "*.*", SearchOption.AllDirectories).Where(item =>
                        _restrictFiles.FirstOrDefault(locItem => item.ToLower().Contains(locItem)) == null).ToList();
                }
                else
                {
                    files = Directory.GetFiles(clientDirectoryPath, "*.*", SearchOption.AllDirectories).Where(item =>
                        _restrictFiles.FirstOrDefault(locItem => item.ToLower().Contains(locItem)) == null).ToList();
                }


                // Rebuilt on each call, so results from an earlier run never mix in.
                _clientFileInfos = new List<ClientFileInfo>();
                foreach (var file in files)
                {
                    // Checked per file, so a long scan can stop between files; the partly filled
                    // list is left as it is.
                    if (cancelToken.IsCancellationRequested) return false;

                    // Turns an absolute path into the form the reference list uses. For example,
                    // clientDirectoryPath "C:\Games\WoT" and file "C:\Games\WoT\res\a.pkg" give
                    // "\res\a.pkg", which is trimmed to "res\a.pkg".
                    string relativePath = file.Replace(clientDirectoryPath, "");
                    if (relativePath.StartsWith("\\"))
                        relativePath = relativePath.TrimStart('\\');

                    try
                    {
                        // The "unknown" placeholder is overwritten in every branch; if hashing
                        // throws, the entry is never added.
                        string hash = "unknown";

                        switch (_hashMethod)
                        {
                            case HashMethod.MD5: hash = MD5.GetFilesMd5Hash(file);
                                break;

                            // SHA1 mode still uses MD5 for files matching a launcher reference
                            // entry and for res_mods files not listed in _restrictFilesFromHotfix;
                            // all other files get SHA1. Matching is a case-insensitive substring
                            // test on the relative path.
                            case HashMethod.SHA1:
                                if(_etalonLauncherFileInfos != null && _etalonLauncherFileInfos.FirstOrDefault(item => relativePath.ToLower().Contains(item.FilePath.ToLower())) != null)
                                {
                                    hash = MD5.GetFilesMd5Hash(file);
                                } 
                                else if(relativePath.ToLower().Contains("res_mods") && !_restrictFilesFromHotfix.Any(item => relativePath.ToLower().Contains(item.FilePath.ToLower())))
                                {
                                    hash = MD5.GetFilesMd5Hash(file);
                                }
                                else
                                {
                                    hash = MD5.GetFilesSha1Hash(file);
                                }
                                break;
                            default:
                                hash = MD5.GetFilesMd5Hash(file);
                                break;
                        }
                        
                        _clientFileInfos.Add(new ClientFileInfo() { FilePath = relativePath, FileHash = hash });

                    }
                    catch (Exception ex)
                    {
                        // The failing file is logged and left out of _clientFileInfos, and the
                        // loop moves on to the next file.
                        Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_Check_MD5_ForFile"), ex.Message));
                    }

                    // Spreads this step's configured share evenly over the files, so a share of 40
                    // over 200 files adds 40/200 per file. The division runs only inside the loop,
                    // so an empty file list never divides by zero, and progress advances even for
                    // files that failed.
                    ViewClientCheckInfo.ProgressValue += (Logging.SelectedProcessPercent.ContainsKey("HashLocalClientData") ? Logging.SelectedProcessPercent["HashLocalClientData"] : 0) / files.Count;
                }

                Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Loaded_Info_For_Checking_Client"), _clientFileInfos.Count));

                return true;
            }
            catch (IOException ex)
            {
                // An IOException from the directory scan gets the access-denied message before it
                // is rethrown; per-file errors never reach here, because the inner catch handles
                // them.
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Fatal_Error_Access_Denied") + ":\n" +
                                                               ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged with the per-file error message and rethrown.
                Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_Check_MD5_ForFile"), ex.Message));
                throw;
            }

        }

    }
}
