/*
 * Builds the reference ("etalon") file lists that a client check compares against, and the list of
 * path fragments that are left out of it. GenerateRestrictFiles and CheckRestrictFiles fill the
 * shared _restrictFiles list. The two download methods fetch the locale list, the launcher list
 * (second method only) and the client checklist as XML. They then drop every checklist entry whose
 * lowercased path contains a restricted fragment or matches a locale or launcher path. The
 * filtered result goes to _etalonFileInfos and the raw checklist to _etalonFileInfosWithoutFilter.
 * Both methods format _etalonClientInfo.VersionTo and _etalonLocalizationInfo.VersionTo into URLs,
 * so those must be set before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Net;
using System.IO;
using WGDevTools.model;
using TalnoNor.Model.Client;
using TalnoNor.Components;
using TalnoNor.Model;
using System.Threading;
using TalnoNor.Localization;
using TalnoNor.Manager;
using TalnoNor.Manager.GameUpdaters;
using TalnoNor.Model.AppConfig;
using System.Xml;



namespace TalnoNor.Client.Model
{
    public partial class ClientInfo : ViewModelNotify, ICloneable
    {
        #region methods
        /// <summary>
        /// Appends the common exclusion fragments, then the ones for the current client type, to
        /// _restrictFiles. Nothing here checks for existing entries, so each call adds the full set
        /// again; CheckRestrictFiles is the variant that skips some duplicates. The filters below
        /// match entries as substrings of a lowercased path, so a fragment excludes any path
        /// containing it anywhere, not only a whole file name.
        /// </summary>
        private void GenerateRestrictFiles()
        {
            // Any exception is swallowed here, such as ArgumentNullException from AddRange when
            // either external list is null, and _restrictFiles then keeps only the entries added
            // before the failure.
            try
            {
                #region загрузка маски
                // An existing list is kept rather than replaced, so entries from earlier calls
                // stay.
                if (_restrictFiles == null)
                    _restrictFiles = new List<String>();
                if (SettingsForClientCheck.IsDumpEnabled)
                {
                    _restrictFiles.Add(Path.Combine("res", "engine_config.xml"));
                }
                _restrictFiles.Add(@"app_type.xml");
                _restrictFiles.Add(@"availablecontent.xml");
                _restrictFiles.Add(@"launcher.cfg");
                _restrictFiles.Add(@"metadata.xml");
                // The trailing backslash limits the match to a folder of that name:
                // "game_metadata\" hits "game_metadata\x.xml" but not a file named
                // game_metadata.txt.
                _restrictFiles.Add(@"game_metadata\");
                _restrictFiles.Add(".wgc");
                // Settings values are added unchanged; their case does not matter to the download
                // filters, which lowercase both sides before comparing.
                _restrictFiles.AddRange(AppSettings.Properties.ReportExtensions);
                _restrictFiles.AddRange(GameCenterService.RestrictFiles);


                _restrictFiles.Add(@"__deleteafterlauncherdisable__");
                _restrictFiles.Add(@"wowslauncher.exe");
                _restrictFiles.Add(@"wotlauncher.exe");
                _restrictFiles.Add(@"platform.dll");
                _restrictFiles.Add(@"platform64.dll");
                _restrictFiles.Add(@"dravaza.net\gamecenter\");
                _restrictFiles.Add(@"dravaza_game_center_install.exe");
                _restrictFiles.Add(@"screenshots");
                _restrictFiles.Add(@"screenshot");

                _restrictFiles.Add(@"talnonor.exe");
                _restrictFiles.Add(@"talnonor_games.xml");
                _restrictFiles.Add(@"talnonor_config.xml");
                _restrictFiles.Add(@"talnonorerror.log");

                _restrictFiles.Add(@"gamecheck.exe");
                _restrictFiles.Add(@"gamecheck_games.xml");
                _restrictFiles.Add(@"gamecheck_config.xml");
                _restrictFiles.Add(@"gamecheckerror.log");

                // With separators on both sides this matches only a logs folder nested under
                // another one: "game\logs\a.txt" contains "\logs\", but a top-level "logs\a.txt"
                // does not.
                _restrictFiles.Add(@"\logs\");
                _restrictFiles.Add(@"crashes\");
                _restrictFiles.Add(@"profile\cef_cache\");
                _restrictFiles.Add(@"cef_cache");
                _restrictFiles.Add(@"install\");
                _restrictFiles.Add(@"updatesdata");
                _restrictFiles.Add(@"updates\");
                _restrictFiles.Add(@"unins000");
                // As a substring, "unins" matches every path that "unins000" matches, and also any
                // other path containing those letters, such as a folder named uninstaller.
                _restrictFiles.Add(@"unins");
                _restrictFiles.Add(@"eula_confirmation.xml");
                _restrictFiles.Add(@"wg_informer");
                _restrictFiles.Add(@"wgc_informer");
                _restrictFiles.Add(@"readme.txt");

                _restrictFiles.Add(@"placeholder.txt");
                // Extension-like fragments match anywhere in the path, not only at its end: ".log"
                // excludes "a.log", but also "x.log.old" and "a.logic\b.txt".
                _restrictFiles.Add(@".log");
                _restrictFiles.Add(@".bak");
                _restrictFiles.Add(@".patch");
                _restrictFiles.Add(@".wgpkg");
                _restrictFiles.Add(@".torrent");
                _restrictFiles.Add(@".killme");
                _restrictFiles.Add(@".download");
                _restrictFiles.Add(@".wotreplay");
                _restrictFiles.Add(@".wowpreplay");
                _restrictFiles.Add(@".wowsreplay");
                _restrictFiles.Add(@".url");

               
                _restrictFiles.Add(@"wg_autoupdateselector_launcher_patch.dll");
                _restrictFiles.Add(@"wg_hook_launcher_patch.dll");
                _restrictFiles.Add(@"wg_hook_locale_patch.dll");
                _restrictFiles.Add(@"_service\service.xml");
                _restrictFiles.Add(@"wg_soundqualityselector_launcher_patch");
                _restrictFiles.Add(@"-gup-");
                // Per-client entries come on top of the common ones. Entries stay lower case, because
                // HashLocalClientData lowercases only the local path.
                switch (clientType)
                {
                    case ClientType.WorldOfTanksL:
                        _restrictFiles.Add(@"worldoftanks.ico");
                        _restrictFiles.Add(@"talnonorlog_wot.wgc");
                        
                        break;
                    case ClientType.WorldOfWarshipsL:
                        _restrictFiles.Add(@"user_preferences.xml");
                        _restrictFiles.Add(@"preferences.xml");
                        _restrictFiles.Add(@"_wowsru.loc.xml");
                        _restrictFiles.Add(@"_wowseu.loc.xml");
                        _restrictFiles.Add(@"_wowsna.loc.xml");
                        _restrictFiles.Add(@"_wowsasia.loc.xml");
                        // By substring this also covers the four region-named .loc.xml files
                        // listed above.
                        _restrictFiles.Add(@".loc.xml");
                        _restrictFiles.Add(@"worldofwarships.ico");
                        _restrictFiles.Add(@"bfk.bin");
                        _restrictFiles.Add(@"_commonredist\");
                        _restrictFiles.Add(@"usermusic\");
                        _restrictFiles.Add(@"temparenainfo.json");
                        // For this client type the bare name excludes every path containing
                        // engine_config.xml, including the res\ one that the dump setting adds.
                        _restrictFiles.Add(@"engine_config.xml");
                        break;
                    case ClientType.WotblitzL:
                        _restrictFiles.Add(@"libcef.zip");
                        _restrictFiles.Add(@"_commonredist\");
                        break;
                    // Other client types get only the common entries above.
                    default:
                        break;
                }

               
               
                
                
                #endregion
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Works like GenerateRestrictFiles but handles only the first common entries and the two
        /// external lists, and adds each one only when an identical string is not already present.
        /// This lets it run on a list that GenerateRestrictFiles has already filled. The presence
        /// test is exact and case-sensitive: "App_Type.xml" in the list would not stop
        /// "app_type.xml" from being added.
        /// </summary>
        private void CheckRestrictFiles()
        {
            try
            {
                #region загрузка маски
                if (_restrictFiles == null)
                    _restrictFiles = new List<String>();
                // This entry has no presence check, so each call with dumping enabled appends
                // another copy.
                if (SettingsForClientCheck.IsDumpEnabled)
                {
                    _restrictFiles.Add(Path.Combine("res", "engine_config.xml"));
                }
                // With no braces, this if governs only the next Add; despite the indentation, the
                // checks that follow run on every call.
                if (_restrictFiles.FirstOrDefault(f => f.Equals(@"app_type.xml")) == null)
                    _restrictFiles.Add(@"app_type.xml");

                    if (_restrictFiles.FirstOrDefault(f => f.Equals(@"availablecontent.xml")) == null)
                        _restrictFiles.Add(@"availablecontent.xml");
                    if (_restrictFiles.FirstOrDefault(f => f.Equals(@"launcher.cfg")) == null)
                        _restrictFiles.Add(@"launcher.cfg");
                    if (_restrictFiles.FirstOrDefault(f => f.Equals(@"metadata.xml")) == null)
                        _restrictFiles.Add(@"metadata.xml");
                    if (_restrictFiles.FirstOrDefault(f => f.Equals(@"game_metadata\")) == null)
                        _restrictFiles.Add(@"game_metadata\");
                    if (_restrictFiles.FirstOrDefault(f => f.Equals(@".wgc")) == null)
                        _restrictFiles.Add(@".wgc");
                    // Except drops values already in the list and repeats within the source, using
                    // default case-sensitive string equality.
                    _restrictFiles.AddRange(AppSettings.Properties.ReportExtensions.Except(_restrictFiles));
                    _restrictFiles.AddRange(GameCenterService.RestrictFiles.Except(_restrictFiles));
                
               


                #endregion
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Loads the reference lists for the two handled client types without a launcher list: the
        /// launcher list is left empty, so only locale paths and restricted fragments are removed
        /// from the client checklist. It returns false only when cancellation was already requested
        /// on entry, and later cancellation is not observed. Any other client type, and any
        /// download or parse failure, is logged and rethrown to the caller.
        /// </summary>
        private bool DownloadEtalonClientDataForClientWGC(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
                return false;
            try
            {
                // Both handled types share one body; any other value falls out of the switch to
                // the throw below.
                switch (this.ClientType)
                {
                    case ClientType.WorldOfTanksL:
                    case ClientType.WorldOfWarshipsL:
                        GetRestrictFiles();
                        // The sandbox list is rebuilt only for WorldOfTanksL. For WorldOfWarshipsL
                        // in sandbox mode, _sandboxFiles keeps whatever it already held, and the
                        // .pkg filter below uses that.
                        if (AppType != null && AppType.Equals("sandbox"))
                        {
                            if (this.ClientType == ClientType.WorldOfTanksL)
                            {
                                // Cleared first, so the count test below sees only entries read by
                                // this call.
                                _sandboxFiles.Clear();
                                try
                                {
                                    using (WebClient wc = new WebClient())
                                    {
                                        // The text list URL takes the client's target version; any
                                        // failure here, network errors included, is swallowed so
                                        // that the XML fallback can run.
                                        string result = wc.DownloadString(new Uri(string.Format(AppSettings.Properties.MiniClientFileListLink, _etalonClientInfo.VersionTo)));
                                        // Lines are split only on Environment.NewLine, which is
                                        // \r\n on Windows; a list using bare \n would be read as a
                                        // single line.
                                        foreach (string line in result.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                                        {
                                            // A line may carry tab-separated fields, and only the
                                            // first, the path, is used; "res/packages/a.pkg", a
                                            // tab and "123" gives "res/packages/a.pkg".
                                            string[] lineInfo = line.Split(new[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                                            if (lineInfo.Length > 0)
                                            {
                                                // Splitting and recombining turns forward slashes
                                                // into the Windows separator, so
                                                // "res/packages/a.pkg" becomes "res\packages\a.pkg".
                                                // A bare "a.pkg" has an empty directory part and
                                                // stays "a.pkg".
                                                _sandboxFiles.Add(Path.Combine(Path.GetDirectoryName(lineInfo[0]), Path.GetFileName(lineInfo[0])));
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                // The XML list is fetched only when the text list produced
                                // nothing; a partly read text list is kept as it is.
                                if (_sandboxFiles.Count == 0)
                                {
                                    try
                                    {
                                        //Download sandbox file list
                                        using XmlReader xs = XmlReader.Create(string.Format(AppSettings.Properties.SandboxFilesLinkFormatString,  this.ClientType));
                                        XmlSerializer serializer = new XmlSerializer(typeof(List<String>));
                                        _sandboxFiles = ((List<String>)serializer.Deserialize(xs));
                                    }
                                    catch (Exception)
                                    {
                                        // When the fallback also fails the list is empty, and the
                                        // sandbox filter below then drops every .pkg entry.
                                        _sandboxFiles = new List<string>();
                                    }
                                }
                            }
                            
                        }
                        
                        //Download etalon locale files

                        #region 

                        
                        using (XmlReader xmlreader = XmlReader.Create(string.Format(AppSettings.Properties.LocaleEtalonLinkFormatString, 
                                                                             this.ClientType,
                                                                             this.ClientRegion,
                                                                             this.ClientLang,
                                                                             _etalonLocalizationInfo.VersionTo,
                                                                             this.ClientLang + ".xml")))
                        {
                            // Format placeholders are, in order: client type, region, language,
                            // the locale target version, and the language name plus ".xml".
                            XmlSerializer localeSerializer = new XmlSerializer(typeof(List<ClientFileInfo>));
                            // A locale entry is kept only if its lowercased path contains none of
                            // the restricted fragments. The client checklist filter below compares
                            // against this filtered list.
                            _etalonLocalesFileInfos = ((List<ClientFileInfo>)(localeSerializer.Deserialize(xmlreader))).Where(item => _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null).ToList();
                        }
                            
                        Logging.LogAction(LogFile,
                                          string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Locale_Files_Loaded"), _etalonLocalesFileInfos.Count, ClientLang), false);

                        #endregion

                        #region

                        // Left empty for this client family, so the launcher exclusions in the
                        // filters below match nothing.
                        _etalonLauncherFileInfos = new List<ClientFileInfo>();

                        #endregion

                        //Download etalon client info
                        #region 

                        using (XmlReader xmlreader = XmlReader.Create(String.Format(AppSettings.Properties.ClientEtalonLinkFormatString, 
                                                                   this.ClientType,
                                                                   this.ClientRegion,
                                                                   _etalonClientInfo.VersionTo,
                                                                   "CheckList.xml")))
                        {
                            XmlSerializer clientSerializer = new XmlSerializer(typeof(List<ClientFileInfo>));
                            // The raw checklist is kept separately; only _etalonFileInfos receives
                            // the exclusions.
                            _etalonFileInfosWithoutFilter = ((List<ClientFileInfo>)clientSerializer.Deserialize(xmlreader));
                        }
                        // AppType is matched exactly and case-sensitively; null or any other value
                        // takes the final branch.
                        if (AppType != null && AppType.Equals("sd"))
                        {
                            // Besides the common exclusions, "sd" drops paths containing _hd.pkg
                            // or its two part names: "res\packages\vehicles_hd.pkg" is removed
                            // here but kept by the other branches. Each item scans the whole
                            // locale, launcher and restricted lists, so the cost grows with their
                            // sizes times the checklist size.
                            _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item =>_etalonLocalesFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower()))== null && 
                                                                                          _etalonLauncherFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null && 
                                                                                          _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null &&
                                                                                          !item.FilePath.ToLower().Contains("_hd.pkg") &&
                                                                                          !item.FilePath.ToLower().Contains("_hd-part1.pkg") &&
                                                                                          !item.FilePath.ToLower().Contains("_hd-part2.pkg")
                                                                                         ).ToList();
                        }
                        else if (AppType != null && AppType.Equals("sandbox"))
                        {
                            _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item => _etalonLocalesFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                                                                          _etalonLauncherFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                                                                          _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null
                                                                                         ).ToList();
                            // Files that are not .pkg are all kept; a .pkg survives only if its
                            // lowercased path contains some sandbox entry. With the entry
                            // "res\packages\a.pkg", "res\packages\a.pkg" stays and
                            // "res\packages\b.pkg" goes. Checklist paths must use the same
                            // separators as the normalized sandbox entries to match.
                            _etalonFileInfos.RemoveAll(item => item.FilePath.ToLower().EndsWith(".pkg") && _sandboxFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null);
                        }
                        else
                        {
                            // Common exclusions only: locale and launcher paths by
                            // case-insensitive equality, restricted fragments by substring.
                            _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item =>_etalonLocalesFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower()))== null && 
                                                                                          _etalonLauncherFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null && _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null
                                                                                         ).ToList();
                        }
                        Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Loaded_Info_For_Etalon_Client"),_etalonFileInfos.Count), false);
                        // Advances progress by the configured share for this step, or by 1 when
                        // settings have no entry for it.
                        this.ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonClientData") ? Logging.SelectedProcessPercent["DownloadEtalonClientData"] : 1D;
                        // Set only after every download and filter has succeeded; a failure leaves
                        // _hashMethod unchanged.
                        _hashMethod = HashMethod.MD5;

                        return true;
                        #endregion       
                }
                // Reached only for client types without a case above, and caught at once by the
                // handler below.
                throw (new Exception(LocalizationManager.GetLocalizedString("Message_Unsopported_Client")));
            }
            catch (Exception ex)
            {
                // The unsupported-client text prefixes every failure logged here, download and XML
                // errors from the handled types included, with the exception's own message after
                // it. The bare throw keeps the original stack trace.
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Unsopported_Client") + ": \n" + ex.Message, false);
                throw;
            }
        }
        /// <summary>
        /// Same flow as the WGC variant, except that the launcher checklist is also downloaded, and
        /// its paths are removed from the client checklist along with the locale ones.
        /// </summary>
        private bool DownloadEtalonClientData(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
                return false;
            try
            {
                switch (this.ClientType)
                {
                    case ClientType.WorldOfTanksL:
                    case ClientType.WorldOfWarshipsL:
                        GetRestrictFiles();
                        // Same sandbox list rebuild as above: the text list first, the XML
                        // fallback when that yields nothing, and no rebuild for WorldOfWarshipsL.
                        if (AppType != null && AppType.Equals("sandbox"))
                        {
                            if (this.ClientType == ClientType.WorldOfTanksL)
                            {
                                _sandboxFiles.Clear();
                                try
                                {
                                    using (WebClient wc = new WebClient())
                                    {
                                        string result = wc.DownloadString(new Uri(string.Format(AppSettings.Properties.MiniClientFileListLink, _etalonClientInfo.VersionTo)));
                                        foreach (string line in result.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                                        {
                                            string[] lineInfo = line.Split(new[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                                            if (lineInfo.Length > 0)
                                            {
                                                _sandboxFiles.Add(Path.Combine(Path.GetDirectoryName(lineInfo[0]), Path.GetFileName(lineInfo[0])));
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                if (_sandboxFiles.Count == 0)
                                {
                                    try
                                    {
                                        //Download sandbox file list
                                        using XmlReader xs = XmlReader.Create(string.Format(AppSettings.Properties.SandboxFilesLinkFormatString,  this.ClientType));
                                        XmlSerializer serializer = new XmlSerializer(typeof(List<String>));
                                        _sandboxFiles = ((List<String>)serializer.Deserialize(xs));
                                    }
                                    catch (Exception)
                                    {
                                        _sandboxFiles = new List<string>();
                                    }
                                }
                            }
                            
                        }

                        //Download etalon locale files
                        #region 
                        

                        using (XmlReader xmlreader = XmlReader.Create(String.Format(AppSettings.Properties.LocaleEtalonLinkFormatString, 
                                                                             this.ClientType,
                                                                             this.ClientRegion,
                                                                             this.ClientLang,
                                                                             _etalonLocalizationInfo.VersionTo,
                                                                             this.ClientLang + ".xml")))
                        {
                            XmlSerializer localeSerializer = new XmlSerializer(typeof(List<ClientFileInfo>));
                            _etalonLocalesFileInfos = ((List<ClientFileInfo>)(localeSerializer.Deserialize(xmlreader))).Where(item => _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null).ToList();
                        }
                            
                        Logging.LogAction(LogFile,
                                          string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Locale_Files_Loaded"), _etalonLocalesFileInfos.Count, ClientLang), false);

                        #endregion

                        //Download etalon launcher files
                        #region 
                     
                        using (XmlReader xmlreader = XmlReader.Create(String.Format(AppSettings.Properties.LauncherEtalonLinkFormatString, 
                                                                   this.ClientType,
                                                                   this.ClientRegion,
                                                                   _etalonLauncherInfo.VersionTo,
                                                                   "CheckList.xml")))
                        {
                            XmlSerializer launcherSerializer = new XmlSerializer(typeof(List<ClientFileInfo>));
                            // Formats _etalonLauncherInfo.VersionTo into the URL, so that info
                            // must be set before this call; restricted fragments are filtered out
                            // as they are for locale files.
                            _etalonLauncherFileInfos = ((List<ClientFileInfo>)(launcherSerializer.Deserialize(xmlreader))).Where(item => _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null).ToList();
                        }
                            
                        Logging.LogAction(LogFile,
                                          string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Launcher_Files_Loaded"), _etalonLauncherFileInfos.Count), false);
                        #endregion
                        //Download etalon client info
                        #region 

                        using (XmlReader xmlreader = XmlReader.Create(String.Format(AppSettings.Properties.ClientEtalonLinkFormatString, 
                                                                   this.ClientType,
                                                                   this.ClientRegion,
                                                                   _etalonClientInfo.VersionTo,
                                                                   "CheckList.xml")))
                        {
                            XmlSerializer clientSerializer = new XmlSerializer(typeof(List<ClientFileInfo>));
                            // Kept unfiltered, as in the WGC variant.
                            _etalonFileInfosWithoutFilter = ((List<ClientFileInfo>)clientSerializer.Deserialize(xmlreader));
                        }
                        if (AppType != null && AppType.Equals("sd"))
                        {
                            // Same "sd" filter as in the WGC variant, except that launcher paths
                            // now come from the downloaded list and actually exclude entries.
                            _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item =>_etalonLocalesFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower()))== null && 
                                                                                          _etalonLauncherFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null && 
                                                                                          _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null &&
                                                                                          !item.FilePath.ToLower().Contains("_hd.pkg") && !item.FilePath.ToLower().Contains("_hd-part1.pkg") && !item.FilePath.ToLower().Contains("_hd-part2.pkg")
                                                                                         ).ToList();
                        }
                        else if (AppType != null && AppType.Equals("sandbox"))
                        {
                            _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item => _etalonLocalesFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                                                                          _etalonLauncherFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null &&
                                                                                          _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null
                                                                                         ).ToList();
                            // As above, an empty sandbox list removes every .pkg entry, and
                            // non-.pkg files are untouched.
                            _etalonFileInfos.RemoveAll(item => item.FilePath.ToLower().EndsWith(".pkg") && _sandboxFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null);
                        }
                        else
                        {
                            _etalonFileInfos = _etalonFileInfosWithoutFilter.Where(item =>_etalonLocalesFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower()))== null && 
                                                                                          _etalonLauncherFileInfos.FirstOrDefault(locItem => locItem.FilePath.ToLower().Equals(item.FilePath.ToLower())) == null && _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null
                                                                                         ).ToList();
                        }
                        Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Loaded_Info_For_Etalon_Client"), _etalonFileInfos.Count), false);
                        this.ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonClientData") ? Logging.SelectedProcessPercent["DownloadEtalonClientData"] : 1D;
                        _hashMethod = HashMethod.MD5;

                        return true;
                        #endregion       
                }
                throw (new Exception(LocalizationManager.GetLocalizedString("Message_Unsopported_Client")));
            }
            catch (Exception ex)
            {
                // As in the WGC variant, every failure is logged under the unsupported-client text
                // and then rethrown.
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Unsopported_Client") + ": \n" + ex.Message, false);
                throw;
            }
        }
        
        #endregion
    }
}
