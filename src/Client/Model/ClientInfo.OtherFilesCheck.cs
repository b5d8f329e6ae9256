/*
 * Checks a game client installation for files that match none of the reference file lists, and for
 * user modifications in its mod directories. It appends their paths to LogFile and logs progress
 * and status to the UI. CheckClientOtherFiles first separates unlisted client files, then works
 * out the versioned res_mods folder, and for WorldOfTanksL also the mods folder, from paths.xml or
 * from ClientLocaleVersion. Each such folder is created when absent or otherwise scanned, and a
 * missing readme.txt is written back. It reads _clientFileInfos and the etalon and restrict lists
 * as shared state, and it reports cancellation or any unhandled error by returning false.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using WGDevTools.model;
using File = System.IO.File;
using TalnoNor.Manager;
using TalnoNor.Localization;
using TalnoNor.Model.Client;

namespace TalnoNor.Client.Model
{
    public partial class ClientInfo : ViewModelNotify, ICloneable
    {
        /// <summary>
        /// Проверка комплектации клиента. Список прочих файлов (не эталонных)
        /// </summary>
        private bool CheckClientOtherFiles(CancellationToken cancelToken)
        {
            // A cancelled run stops before logging anything. Every later cancellation check also
            // returns false and leaves whatever paths were already appended to LogFile in place.
            if (cancelToken.IsCancellationRequested)
                return false;
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Other_File_Check"), false, ViewClientCheckInfo, true);
            // Message receives the same key that was localized for the log line above, not the
            // translated text.
            ViewClientCheckInfo.Message = "Message_Client_Other_File_Check";
            try
            {
                // When _checkClientIsEnable is false the whole unlisted-file pass is skipped, so
                // _otherFileInfos keeps its previous value and no third-party paths are logged.
                if (_checkClientIsEnable)
                {
                    // A client file counts as other when its path matches no entry in the main,
                    // locale or launcher reference lists. Paths are compared after ToLower, so
                    // "Bin/Game.exe" and "bin/game.exe" match. Each lookup scans a whole list, so
                    // the cost grows with client files times reference entries.
                    _otherFileInfos = (from clientItem in _clientFileInfos
                                       where _etalonFileInfos.FirstOrDefault(etalonItem => etalonItem.FilePath.ToLower() == clientItem.FilePath.ToLower()) == null &&
                                             _etalonLocalesFileInfos.FirstOrDefault(etalonLocaleItem => etalonLocaleItem.FilePath.ToLower() == clientItem.FilePath.ToLower()) == null &&
                                             _etalonLauncherFileInfos.FirstOrDefault(etalonLauncherItem => etalonLauncherItem.FilePath.ToLower() == clientItem.FilePath.ToLower()) == null
                                       select clientItem).ToList();

                    // Of those, only files whose lowercased path contains neither "res_mods" nor
                    // "mods", and that equal no reference mod path, are reported as third-party.
                    // Anything under a mod folder is left to the directory scans below.
                    foreach (var file in (from item in _otherFileInfos.Where(item => !(item.FilePath.ToLower().Contains("res_mods") || item.FilePath.ToLower().Contains("mods")))
                                                                     .Where(item => _allEtalonModsFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null)
                                          select item).ToList())
                    {
                        // Cancellation is checked per file, so a long list can be interrupted
                        // partway through.
                        if (cancelToken.IsCancellationRequested)
                            return false;
                        // Paths accumulate as newline-separated text on the log object rather than
                        // as a list.
                        LogFile.FoundThirdPartyFile += file.FilePath + Environment.NewLine;
                    }
                }

                // The step's share from SelectedProcessPercent, or 1 when the key is absent, is
                // added in two halves: one here and one just before the successful return. The
                // WotblitzL exit below, like cancelled or failed runs, receives only this first
                // half.
                ViewClientCheckInfo.ProgressValue += (Logging.SelectedProcessPercent.ContainsKey("CheckClientOtherFiles") ? Logging.SelectedProcessPercent["CheckClientOtherFiles"] : 1) / 2;
                // WotblitzL clients have no mod directory checks, so they finish after the file
                // comparison.
                if (ClientType == ClientType.WotblitzL)
                    return true;
                // Both versions start empty. They are filled from paths.xml where possible, and
                // otherwise derived from ClientLocaleVersion further down.
                string resModsVersion = string.Empty;
                string modsVersion = string.Empty;
                try
                {
                    // The default location is paths.xml in the client root. WorldOfWarshipsL
                    // instead looks in the bin64 folder of the latest version directory, then in
                    // bin32, and keeps the root path when neither holds the file.
                    string pathXml = Path.Combine(ClientDirectoryPath, "paths.xml");
                    if (ClientType == ClientType.WorldOfWarshipsL)
                    {
                        string lastVersionDirectoryPath = ClientManager.GetLastVersionDirectoryPath(ClientDirectoryPath);
                        if (File.Exists(Path.Combine(lastVersionDirectoryPath, "bin64", "paths.xml")))
                        {
                            pathXml = Path.Combine(lastVersionDirectoryPath, "bin64", "paths.xml");
                        }
                        else if (File.Exists(Path.Combine(lastVersionDirectoryPath, "bin32", "paths.xml")))
                        {
                            pathXml = Path.Combine(lastVersionDirectoryPath, "bin32", "paths.xml");
                        }
                    }
                    // Without a paths.xml both versions stay empty and the fallback below decides
                    // them.
                    if (File.Exists(pathXml))
                    {
                        XmlDocument pathsXmlDocument = new XmlDocument();
                        pathsXmlDocument.Load(pathXml);
                        // Every Path element under root/Paths at any depth is visited. A later
                        // match overwrites an earlier one, so the last res_mods entry and the last
                        // mods entry win.
                        XmlNodeList paths = pathsXmlDocument.SelectNodes("//root/Paths//Path");
                        if (paths != null && paths.Count > 0)
                        {
                            foreach (XmlNode node in paths)
                            {
                                // Text containing "res_mods" is tested first, so the mods branch
                                // only sees entries that mention "mods" without "res_mods".
                                if (node.InnerText.Contains("res_mods"))
                                {
                                    // The folder prefix and one kind of relative marker are
                                    // stripped to leave the version folder name, so
                                    // "../res_mods/1.2.3" becomes "../1.2.3" and then "1.2.3".
                                    // Only the first matching marker form is removed. Backslash
                                    // forms such as "..\res_mods\1.2.3" are handled only when no
                                    // forward-slash marker is present.
                                    resModsVersion = node.InnerText.Replace("res_mods/", string.Empty);
                                    if (resModsVersion.Contains(@"../"))
                                        resModsVersion = resModsVersion.Replace("../", string.Empty);
                                    else if (resModsVersion.Contains("./"))
                                        resModsVersion = resModsVersion.Replace("./", string.Empty);
                                    else if (resModsVersion.Contains("res_mods"))
                                        resModsVersion = resModsVersion.Replace(@"res_mods\", string.Empty).Replace(@"..\", string.Empty).Replace(@".\", string.Empty);
                                }
                                else if (node.InnerText.Contains("mods"))
                                {
                                    // The same stripping applies to the mods folder, so
                                    // "../mods/1.2.3" gives "1.2.3".
                                    modsVersion = node.InnerText.Replace("mods/", string.Empty);
                                    if (modsVersion.Contains(@"../"))
                                        modsVersion = modsVersion.Replace("../", string.Empty);
                                    else if (modsVersion.Contains("./"))
                                        modsVersion = modsVersion.Replace("./", string.Empty);
                                    else if (modsVersion.Contains("mods"))
                                        modsVersion = modsVersion.Replace(@"mods\", string.Empty).Replace(@"..\", string.Empty).Replace(@".\", string.Empty);
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // ignored
                }
                // Any error while reading or querying paths.xml is swallowed, so the version may
                // still be empty here and fall through to this fallback.
                if (string.IsNullOrEmpty(resModsVersion))
                {
                    switch (ClientType)
                    {
                        case ClientType.WorldOfTanksL:
                            string[] versionArray = ClientLocaleVersion.Split('.');
                            if (versionArray.Length >= 3)
                            {
                                resModsVersion = $"0.{versionArray[0]}.{versionArray[1]}";
                                DirectoryInfo resModsDir = new DirectoryInfo(Path.Combine(ClientDirectoryPath, "res_mods"));
                                if (resModsDir.Exists)
                                {
                                    var lastDir = resModsDir.GetDirectories(resModsVersion + "*", SearchOption.TopDirectoryOnly)
                                                            .OrderBy(dir => dir.CreationTime)
                                                            .LastOrDefault();
                                    if (lastDir != null)
                                        resModsVersion = lastDir.Name;
                                }
                            }
                            break;
                        case ClientType.WorldOfWarshipsL:
                            string[] version = ClientLocaleVersion.Split('.');
                            if (version.Length >= 3)
                            {
                                resModsVersion = $"{version[0]}.{version[1]}.{version[2]}";
                                DirectoryInfo resModsDir = new DirectoryInfo(Path.Combine(ClientDirectoryPath, "res_mods"));
                                if (resModsDir.Exists)
                                {
                                    var lastDir = resModsDir.GetDirectories(resModsVersion + "*", SearchOption.TopDirectoryOnly)
                                                            .OrderBy(dir => dir.CreationTime)
                                                            .LastOrDefault();
                                    if (lastDir != null)
                                        resModsVersion = lastDir.Name;
                                }
                            }
                            break;
                    }
                }

                // For WorldOfWarshipsL the logged version is blank because its res_mods folder is
                // not versioned.
                if (ClientType == ClientType.WorldOfWarshipsL)
                {
                    Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Checking_Mod_Directory"), "res_mods", string.Empty), false, showMessageInUi: true);
                }
                else
                {
                    Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Checking_Mod_Directory"), "res_mods", resModsVersion), false, showMessageInUi: true);
                }
                // Path.Combine skips an empty segment. An unresolved version therefore points at
                // res_mods itself, and the scan below then covers all of its subfolders.
                string resModDir = Path.Combine(ClientDirectoryPath, "res_mods", resModsVersion);
                if (ClientType == ClientType.WorldOfWarshipsL)
                {
                    // WorldOfWarshipsL replaces that path with the res_mods folder inside the
                    // latest version directory.
                    resModDir = Path.Combine(ClientManager.GetLastVersionDirectoryPath(ClientDirectoryPath), "res_mods");
                }
                // A missing folder is created and treated as clean, so no scan runs for it in this
                // pass.
                if (!Directory.Exists(resModDir))
                {
                    Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Creating_Mod_Directory"), resModDir), false, showMessageInUi: true);
                    Directory.CreateDirectory(resModDir);
                }
                else
                {
                    // Every file under the folder, recursively, counts as a modification unless
                    // its lowercased full path contains "readme.txt", a reference mod path, a
                    // restricted name or a hotfix restricted path. These are substring tests
                    // against the whole path, so one short entry can exclude many files.
                    var modificationFiles = Directory.GetFiles(resModDir, "*.*", SearchOption.AllDirectories)
                                                     .Where(item => !item.ToLower().Contains("readme.txt"))
                                                     .Where(item => _allEtalonModsFileInfos.FirstOrDefault(locItem => item.ToLower().Contains(locItem.FilePath.ToLower())) == null)
                                                     .Where(item => _restrictFiles.FirstOrDefault(locItem => item.ToLower().Contains(locItem.ToLower())) == null)
                                                     .Where(item => _restrictFilesFromHotfix.FirstOrDefault(locItem => item.ToLower().Contains(locItem.FilePath.ToLower())) == null).ToList();
                    if (modificationFiles.Any())
                    {
                        // The modified notice is logged once per folder, before the individual
                        // paths are appended.
                        Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Modified"), false, showMessageInUi: true);
                        foreach (var modificationFileName in modificationFiles)
                        {
                            if (cancelToken.IsCancellationRequested)
                                return false;
                            LogFile.FoundModificationFile += modificationFileName + Environment.NewLine;
                        }
                    }
                }
                // The readme path follows the same folder choice as above, so it lands in the
                // folder just created or scanned.
                string resModReadmeFile = Path.Combine(ClientDirectoryPath, "res_mods", resModsVersion, "readme.txt");
                if (ClientType == ClientType.WorldOfWarshipsL)
                {
                    resModReadmeFile = Path.Combine(ClientManager.GetLastVersionDirectoryPath(ClientDirectoryPath), "res_mods", "readme.txt");
                }
                if (!File.Exists(resModReadmeFile))
                {
                    // Only WorldOfTanksL and WorldOfWarshipsL get text; any other client type
                    // reaching here writes an empty readme.
                    string readmeText = string.Empty;
                    switch (ClientType)
                    {
                        case ClientType.WorldOfTanksL:
                            readmeText = "This folder is used for World of Tanks modifiers (mods).";
                            break;
                        case ClientType.WorldOfWarshipsL:
                            readmeText = "Use this directory for custom game mods.";
                            break;
                    }
                    // The restore message is logged before writing, and any write error is ignored
                    // so the check continues.
                    try
                    {
                        Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_File_Restored"), Path.Combine("res_mods", resModsVersion, "readme.txt")), false, showMessageInUi: true);
                        File.WriteAllText(resModReadmeFile, readmeText, Encoding.UTF8);
                    }
                    catch (Exception exc)
                    {
                        // ignored
                    }
                }
                // The mods folder and the extra res_mods subfolders are checked only for
                // WorldOfTanksL.
                if (ClientType == ClientType.WorldOfTanksL)
                {
                    if (string.IsNullOrEmpty(modsVersion))
                    {
                        if (ClientType == ClientType.WorldOfTanksL)
                        {
                            string[] versionArray = ClientLocaleVersion.Split('.');
                            if (versionArray.Length >= 3)
                            {
                                modsVersion = $"0.{versionArray[0]}.{versionArray[1]}";
                                DirectoryInfo modsDir = new DirectoryInfo(Path.Combine(ClientDirectoryPath, "mods"));
                                if (modsDir.Exists)
                                {
                                    var lastDir = modsDir.GetDirectories(modsVersion + "*", SearchOption.TopDirectoryOnly)
                                        .OrderBy(dir => dir.CreationTime)
                                        .LastOrDefault();
                                    if (lastDir != null)
                                        modsVersion = lastDir.Name;
                                }
                            }
                        }
                    }
                    Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Checking_Mod_Directory"), "mods", modsVersion), false, showMessageInUi: true);
                    // As with res_mods, an empty version makes this the mods root. A missing
                    // folder is created and not scanned.
                    string modDir = Path.Combine(ClientDirectoryPath, "mods", modsVersion);
                    if (!Directory.Exists(modDir))
                    {
                        Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Creating_Mod_Directory"), modDir), false, showMessageInUi: true);
                        Directory.CreateDirectory(modDir);
                    }
                    else
                    {
                        // The filtering here matches the res_mods scan.
                        var modificationFiles = Directory.GetFiles(modDir, "*.*", SearchOption.AllDirectories)
                                                         .Where(item => !item.ToLower().Contains("readme.txt"))
                                                         .Where(item => _allEtalonModsFileInfos.FirstOrDefault(locItem => item.ToLower().Contains(locItem.FilePath.ToLower())) == null)
                                                         .Where(item => _restrictFiles.FirstOrDefault(locItem => item.ToLower().Contains(locItem.ToLower())) == null)
                                                         .Where(item => _restrictFilesFromHotfix.FirstOrDefault(locItem => item.ToLower().Contains(locItem.FilePath.ToLower())) == null).ToList();
                        if (modificationFiles.Any())
                        {
                            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Modified"), false, showMessageInUi: true);
                            foreach (var modificationFileName in modificationFiles)
                            {
                                if (cancelToken.IsCancellationRequested)
                                    return false;
                                LogFile.FoundModificationFile += modificationFileName + Environment.NewLine;
                            }
                        }
                    }
                    // res_mods/configs is scanned regardless of version and is not created when
                    // absent.
                    string resConfigsDir = Path.Combine(ClientDirectoryPath, "res_mods", "configs");
                    if (Directory.Exists(resConfigsDir))
                    {
                        var modificationFiles = Directory.GetFiles(resConfigsDir, "*.*", SearchOption.AllDirectories)
                                                         .Where(item => !item.ToLower().Contains("readme.txt"))
                                                         .Where(item => _allEtalonModsFileInfos.FirstOrDefault(locItem => item.ToLower().Contains(locItem.FilePath.ToLower())) == null)
                                                         .Where(item => _restrictFiles.FirstOrDefault(locItem => item.ToLower().Contains(locItem.ToLower())) == null)
                                                         .Where(item => _restrictFilesFromHotfix.FirstOrDefault(locItem => item.ToLower().Contains(locItem.FilePath.ToLower())) == null).ToList();
                        if (modificationFiles.Any())
                        {
                            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Modified"), false, showMessageInUi: true);
                            foreach (var modificationFileName in modificationFiles)
                            {
                                if (cancelToken.IsCancellationRequested)
                                    return false;
                                LogFile.FoundModificationFile += modificationFileName + Environment.NewLine;
                            }
                        }
                    }
                    // res_mods/mods is scanned the same way, also without a version and without
                    // being created.
                    string resModsDir = Path.Combine(ClientDirectoryPath, "res_mods", "mods");
                    if (Directory.Exists(resModsDir))
                    {
                        var modificationFiles = Directory.GetFiles(resModsDir, "*.*", SearchOption.AllDirectories)
                                                         .Where(item => !item.ToLower().Contains("readme.txt"))
                                                         .Where(item => _allEtalonModsFileInfos.FirstOrDefault(locItem => item.ToLower().Contains(locItem.FilePath.ToLower())) == null)
                                                         .Where(item => _restrictFiles.FirstOrDefault(locItem => item.ToLower().Contains(locItem.ToLower())) == null)
                                                         .Where(item => _restrictFilesFromHotfix.FirstOrDefault(locItem => item.ToLower().Contains(locItem.FilePath.ToLower())) == null).ToList();
                        if (modificationFiles.Any())
                        {
                            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Modified"), false, showMessageInUi: true);
                            foreach (var modificationFileName in modificationFiles)
                            {
                                if (cancelToken.IsCancellationRequested)
                                    return false;
                                LogFile.FoundModificationFile += modificationFileName + Environment.NewLine;
                            }
                        }
                    }
                    // The mods readme is restored only in the versioned mods folder. That folder
                    // exists at this point, either because it was found or because it was just
                    // created.
                    string modReadmeFile = Path.Combine(ClientDirectoryPath, "mods", modsVersion, "readme.txt");
                    if (!File.Exists(modReadmeFile))
                    {
                        string readmeText = string.Empty;
                        if (ClientType == ClientType.WorldOfTanksL)
                        {
                            readmeText = "This folder is used for packaged World of Tanks modifiers (*.wotmods).";
                        }
                        // As with res_mods, write errors are ignored.
                        try
                        {
                            Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_File_Restored"), Path.Combine("mods", modsVersion, "readme.txt")), false, showMessageInUi: true);
                            File.WriteAllText(modReadmeFile, readmeText, Encoding.UTF8);
                        }
                        catch (Exception exc)
                        {
                            // ignored
                        }
                    }
                }
                // This second half of the step's progress share is reached only after every folder
                // check completes.
                ViewClientCheckInfo.ProgressValue += (Logging.SelectedProcessPercent.ContainsKey("CheckClientOtherFiles") ? Logging.SelectedProcessPercent["CheckClientOtherFiles"] : 1) / 2;
                return true;
            }
            catch (Exception exc)
            {
                // Any other exception, including I/O errors from directory creation or
                // enumeration, ends the check. It logs a localized error plus the exception
                // message and returns false without adding the second progress half.
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Fatal_Error_Occured_While_Checking_Other_Files") + ":\n" + exc.Message, false, showMessageInUi: true);
                return false;
            }
        }
    }
}
