/*
 * Finds where each launcher variant is installed and which one a game client uses, picks regional
 * update servers for it, and queries an update service for the latest version of each game part.
 * Each installation directory is read from a path file under the common application data folder
 * and accepted only if the launcher executable is in it. GetUpdateServers reads the region from a
 * resources file in that directory and caches the server list in static fields, so every instance
 * shares it. GetGameVersion must run its metadata request before the patches-chain request,
 * because the second request is filled from the first response.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using TalnoNor.Model;
using TalnoNor.Model.AppConfig.WGC;
using TalnoNor.Model.Client;
using TalnoNor.Model.Client.GameInfo;
using TalnoNor.EVRETIA;
using TalnoNor.EVRETIA.Requests;
using TalnoNor.EVRETIA.Responses;

namespace TalnoNor.Manager.GameUpdaters
{
    /// <summary>
    /// Most members are static, but several are instance methods; instances hold no fields of their
    /// own, so every instance works on the same static caches.
    /// </summary>
    public class GameCenterService
    {
        /// <summary>
        /// Per-launcher caches of update servers, filled lazily by GetUpdateServers; an empty or
        /// null cache counts as not loaded.
        /// </summary>
        private static ObservableCollection<PathPingInfo> _wgCUpdateServers;
        private static ObservableCollection<PathPingInfo> _wgC360UpdateServers;
        private static ObservableCollection<PathPingInfo> _wgCSteamUpdateServers;
        private static ObservableCollection<PathPingInfo> _lgCUpdateServers;

        /// <summary>
        /// Builds a new list on every access. It holds the launcher API executables and libraries,
        /// game_info.xml and the marker file named by GameConfigPathFileName.
        /// </summary>
        public static IEnumerable<string> RestrictFiles =>
            new List<string>() { "game_info.xml", "wgc_api.exe", "wgcs_api.exe", "wgc360_api.exe", "lgc_api.exe", "wgc_api.dll", "wgcs_api.dll", "wgc360_api.dll", "lgc_api.dll", GameConfigPathFileName };

        #region GDer

        public static string WgcDirectoryPath
        {
            get
            {
                try
                {
                    // The path file's whole text is taken as the directory; GetFullPath normalizes
                    // it, so a relative value resolves against the current working directory.
                    var gcDirectory = Path.GetFullPath(
                        FileManager.ReadStringFromFile(
                            Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                "Dravaza.net",
                                "GameCenter",
                                "data",
                                "wgc_path.dat"
                            ), Encoding.UTF8
                        )
                    );
                    
                    // A directory counts as a launcher install only if wgc.exe is in it; a stale
                    // path file gives an empty string rather than a dead path.
                    if (File.Exists(Path.Combine(gcDirectory, "wgc.exe")))
                    {
                        return gcDirectory;
                    }

                    return string.Empty;
                }
                catch (Exception e)
                {
                    // Any failure, such as a missing path file or an invalid path string, becomes
                    // an empty string, which callers treat as not installed.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same lookup as WgcDirectoryPath, but it reads the path file from the folder of the Steam
        /// variant.
        /// </summary>
        public static string WgcSteamDirectoryPath
        {
            get
            {
                try
                {
                    var gcDirectory = Path.GetFullPath(
                        FileManager.ReadStringFromFile(
                            Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                "Dravaza.net",
                                "GameCenter for Steam",
                                "data",
                                "wgc_path.dat"
                            ), Encoding.UTF8
                        )
                    );
                    
                    if (File.Exists(Path.Combine(gcDirectory, "wgc.exe")))
                    {
                        return gcDirectory;
                    }

                    return string.Empty;
                }
                catch (Exception e)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same lookup as WgcDirectoryPath, with its own path file under a different vendor folder.
        /// </summary>
        public static string Wgc360DirectoryPath
        {
            get
            {
                try
                {
                    var gcDirectory = Path.GetFullPath(
                        FileManager.ReadStringFromFile(
                            Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                "360 Dravaza",
                                "GameCenter",
                                "data",
                                "wgc_path.dat"
                            ), Encoding.UTF8
                        )
                    );

                    if (File.Exists(Path.Combine(gcDirectory, "wgc.exe")))
                    {
                        return gcDirectory;
                    }

                    return string.Empty;
                }
                catch (Exception e)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same pattern, but both the path file and the executable it checks use the lgc names
        /// instead of wgc.
        /// </summary>
        public static string LgcDirectoryPath
        {
            get
            {
                try
                {
                    var gcDirectory = Path.GetFullPath(
                        FileManager.ReadStringFromFile(
                            Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                "Talritra",
                                "GameCenter",
                                "data",
                                "lgc_path.dat"
                            ), Encoding.UTF8
                        )
                    );

                    if (File.Exists(Path.Combine(gcDirectory, "lgc.exe")))
                    {
                        return gcDirectory;
                    }

                    return string.Empty;
                }
                catch (Exception e)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Resolves the launcher directory, then builds and caches its regional server list.
        /// Because an empty list is rebuilt on the next call, a missing or unrecognized launcher is
        /// looked up again every time, while a non-empty list is kept in the static field until the
        /// process ends.
        /// </summary>
        public ObservableCollection<PathPingInfo> GetUpdateServers(GameCenterTypeEnum gamecenterType)
        {
            switch (gamecenterType)
            {
                case GameCenterTypeEnum.WGC:
                    // Checking Count as well as null lets a later call retry after a first attempt
                    // found no servers, for example when the launcher was installed after that
                    // attempt.
                    if (_wgCUpdateServers == null || _wgCUpdateServers.Count == 0)
                        _wgCUpdateServers = GetWGCUpdateServers(WgcDirectoryPath);

                    return _wgCUpdateServers;
                case GameCenterTypeEnum.WGC360:
                    if (_wgC360UpdateServers == null || _wgC360UpdateServers.Count == 0)
                        _wgC360UpdateServers = GetWGCUpdateServers(Wgc360DirectoryPath);

                    return _wgC360UpdateServers;
                case GameCenterTypeEnum.WGCSteam:
                    if (_wgCSteamUpdateServers == null || _wgCSteamUpdateServers.Count == 0)
                        _wgCSteamUpdateServers = GetWGCUpdateServers(WgcSteamDirectoryPath);

                    return _wgCSteamUpdateServers;
                case GameCenterTypeEnum.LGC:
                    if (_lgCUpdateServers == null || _lgCUpdateServers.Count == 0)
                        _lgCUpdateServers = GetLGCUpdateServers(LgcDirectoryPath);

                    return _lgCUpdateServers;
                // Unknown and any other value get a fresh empty collection that is never cached,
                // so changes to it are not shared.
                case GameCenterTypeEnum.Unknown:
                default:
                    return new ObservableCollection<PathPingInfo>();
            }
        }

        /// <summary>
        /// Reads the path file again on each call, because the properties it maps to keep no cache.
        /// </summary>
        public static string GetDirectory(GameCenterTypeEnum gamecenterType)
        {
            switch (gamecenterType)
            {
                case GameCenterTypeEnum.WGC:
                    return WgcDirectoryPath;
                case GameCenterTypeEnum.WGC360:
                    return Wgc360DirectoryPath;
                case GameCenterTypeEnum.WGCSteam:
                    return WgcSteamDirectoryPath;
                case GameCenterTypeEnum.LGC:
                    return LgcDirectoryPath;
                case GameCenterTypeEnum.Unknown:
                default:
                    return string.Empty;
            }
        }

        #endregion GDer

        /// <summary>
        /// Maps each launcher's API executable name to its launcher type. GetGcApiExePath and
        /// GetGameCenterType walk these entries in the dictionary's enumeration order and stop at
        /// the first executable they find.
        /// </summary>
        public static readonly Dictionary<string, GameCenterTypeEnum> GameCenterTypeDict = new Dictionary<string, GameCenterTypeEnum>
        {
            {"wgc_api.exe", GameCenterTypeEnum.WGC},
            {"wgcs_api.exe", GameCenterTypeEnum.WGCSteam},
            {"wgc360_api.exe", GameCenterTypeEnum.WGC360},
            {"lgc_api.exe", GameCenterTypeEnum.LGC}
        };

        /// <summary>
        /// Marker file inside a client directory. When it is present, the API executable is looked
        /// for in the parent directory first.
        /// </summary>
        public static readonly string GameConfigPathFileName = "wgcs_game_config_path.dat";

        /// <summary>
        /// For each known API executable, this tries the parent directory (only if the marker file
        /// exists), then the client directory, then bin64, then bin32, and returns the first path
        /// found. If nothing matches it returns an empty string. Exceptions are not caught here,
        /// unlike in GetGameCenterType.
        /// </summary>
        public string GetGcApiExePath(string clientDirectoryPath)
        {
            DirectoryInfo directory = new DirectoryInfo(clientDirectoryPath);
            foreach (KeyValuePair<string, GameCenterTypeEnum> gcType in GameCenterTypeDict)
            {
                // The && short-circuits, so directory.Parent is read only when the marker file
                // exists in the client directory.
                if (File.Exists(Path.Combine(clientDirectoryPath, GameConfigPathFileName)) &&
                    File.Exists(Path.Combine(directory.Parent.FullName, gcType.Key)))
                {
                    return Path.Combine(directory.Parent.FullName, gcType.Key);
                }
                else if (File.Exists(Path.Combine(clientDirectoryPath, gcType.Key)))
                {
                    return Path.Combine(clientDirectoryPath, gcType.Key);
                }
                else if (Environment.Is64BitOperatingSystem && File.Exists(Path.Combine(clientDirectoryPath, "bin64", gcType.Key)))
                {
                    // bin64 is tried only on a 64-bit OS; on a 32-bit OS the search goes on to
                    // bin32.
                    return Path.Combine(clientDirectoryPath, "bin64", gcType.Key);
                }
                else if (File.Exists(Path.Combine(clientDirectoryPath, "bin32", gcType.Key)))
                {
                    return Path.Combine(clientDirectoryPath, "bin32", gcType.Key);
                }
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Uses the same search order as GetGcApiExePath but returns the launcher type instead of
        /// the path, and any exception yields Unknown.
        /// </summary>
        public GameCenterTypeEnum GetGameCenterType(string clientDirectoryPath)
        {
            try
            {
                DirectoryInfo directory = new DirectoryInfo(clientDirectoryPath);
                foreach (KeyValuePair<string, GameCenterTypeEnum> gcType in GameCenterTypeDict)
                {
                    if (File.Exists(Path.Combine(clientDirectoryPath, GameConfigPathFileName)) &&
                        File.Exists(Path.Combine(directory.Parent.FullName, gcType.Key)))
                    {
                        return gcType.Value;
                    }
                    else if (File.Exists(Path.Combine(clientDirectoryPath, gcType.Key)))
                    {
                        return gcType.Value;
                    }
                    else if (File.Exists(Path.Combine(clientDirectoryPath, "bin64", gcType.Key)))
                    {
                        // Unlike GetGcApiExePath, bin64 is checked here whatever the OS bitness,
                        // so the two methods can disagree on a 32-bit OS that has only a bin64
                        // executable.
                        return gcType.Value;
                    }
                    else if (File.Exists(Path.Combine(clientDirectoryPath, "bin32", gcType.Key)))
                    {
                        return gcType.Value;
                    }
                }

                return GameCenterTypeEnum.Unknown;
            }
            catch
            {
                return GameCenterTypeEnum.Unknown;
            }
        }

        /// <summary>
        /// First asks the update service for metadata to learn the current app id, metadata version
        /// and chain id. It then requests the patch chains and takes the highest target version of
        /// each part from the chosen chain. Parts with no patch keep the GameVersion defaults.
        /// </summary>
        public GameVersion GetGameVersion(PatchesChainRequest patchesChainRequest, ICollection<PreinstallPatch> preinstallPatches, ICollection<PartVersion> partVersions)
        {
            GameVersion gameVersion = new GameVersion();
            var wgcUpdateService = new EVRETIAUpdateService();

            // Built from the caller's patches-chain request, which must already carry the URL,
            // chain id, game id and metadata protocol version.
            MetadataRequest metadataRequest = new MetadataRequest()
            {
                Url = patchesChainRequest.Url,
                ChainId = patchesChainRequest.ChainId,
                Guid = patchesChainRequest.GameId,
                ProtocolVersion = patchesChainRequest.MetadataProtocolVersion
            };

            MetadataResponse metadataResponse = wgcUpdateService.GetMetadataResponse(metadataRequest);

            if (metadataResponse != null)
            {
                if (metadataResponse.Chain_id != null)
                {
                    // The chain id is copied only when the response has one, so a missing value
                    // leaves the GameVersion default in place.
                    gameVersion.Сhainid = metadataResponse.Chain_id;
                }
            }

            // These assignments change the caller's request object, so the caller sees the ids
            // from the metadata response after this method returns.
            patchesChainRequest.GameId = metadataResponse.App_id;
            patchesChainRequest.MetadataVersion = metadataResponse.Metadata_version;
            patchesChainRequest.ChainId = metadataResponse.Chain_id;

            PatchesChainResponse patchesChainResponse = wgcUpdateService.GetPatchesChainResponse(patchesChainRequest);

            #region patch

            // Decides between the install and preinstall chains based on the installed client
            // version; see GetPatchChainType.
            string patchesChainType = GetPatchChainType(partVersions, patchesChainResponse);

            // Ordering by length and then by text puts the highest version last when parts have
            // the same shape. For example, "9" and "10" sort as "9" then "10", because length 1
            // comes before 2, while a plain string sort would put "10" first. If the chosen chain
            // type is absent, ?. makes the whole expression null and the part is left unset.
            var client = patchesChainResponse.Patches_chain.FirstOrDefault(p => p.Type.Equals(patchesChainType))?
                .Patch.Where(item => item.Part.Equals("client"))
                .OrderBy(file => file.Version_to.Length)
                .ThenBy(c => c.Version_to)
                .LastOrDefault();

            if (client != null)
            {
                gameVersion.Client = client.Version_to;
            }

            var locale = patchesChainResponse.Patches_chain.FirstOrDefault(p => p.Type.Equals(patchesChainType))?
                .Patch.Where(item => item.Part.Equals("locale"))
                .OrderBy(file => file.Version_to.Length)
                .ThenBy(c => c.Version_to)
                .LastOrDefault();

            if (locale != null)
            {
                gameVersion.Locale = locale.Version_to;
            }

            var content = patchesChainResponse.Patches_chain.FirstOrDefault(p => p.Type.Equals(patchesChainType))?
                .Patch.Where(item => item.Part.Equals("content"))
                .OrderBy(file => file.Version_to.Length)
                .ThenBy(c => c.Version_to)
                .LastOrDefault();

            if (content != null)
            {
                gameVersion.Locale = content.Version_to;
            }

            var sdcontent = patchesChainResponse.Patches_chain.FirstOrDefault(p => p.Type.Equals(patchesChainType))?
                .Patch.Where(item => item.Part.Equals("sdcontent"))
                .OrderBy(file => file.Version_to.Length)
                .ThenBy(c => c.Version_to)
                .LastOrDefault();

            if (sdcontent != null)
            {
                gameVersion.Sdcontent = sdcontent.Version_to;
            }

            var hdcontent = patchesChainResponse.Patches_chain.FirstOrDefault(p => p.Type.Equals(patchesChainType))?
                .Patch.Where(item => item.Part.Equals("hdcontent"))
                .OrderBy(file => file.Version_to.Length)
                .ThenBy(c => c.Version_to)
                .LastOrDefault();

            if (hdcontent != null)
            {
                gameVersion.Hdcontent = hdcontent.Version_to;
            }

            var udsound = patchesChainResponse.Patches_chain.FirstOrDefault(p => p.Type.Equals(patchesChainType))?
                .Patch.Where(item => item.Part.Equals("udsound"))
                .OrderBy(file => file.Version_to.Length)
                .ThenBy(c => c.Version_to)
                .LastOrDefault();

            if (udsound != null)
            {
                gameVersion.UdSound = udsound.Version_to;
            }

            var tm = patchesChainResponse.Patches_chain.FirstOrDefault(p => p.Type.Equals(patchesChainType))?
                .Patch.Where(item => item.Part.Equals("tm"))
                .OrderBy(file => file.Version_to.Length)
                .ThenBy(c => c.Version_to)
                .LastOrDefault();

            if (tm != null)
            {
                gameVersion.Tm = tm.Version_to;
            }

            var wwlocale = patchesChainResponse.Patches_chain.FirstOrDefault(p => p.Type.Equals(patchesChainType))?
                .Patch.Where(item => item.Part.Equals("wwlocale"))
                .OrderBy(file => file.Version_to.Length)
                .ThenBy(c => c.Version_to)
                .LastOrDefault();

            if (wwlocale != null)
            {
                gameVersion.Wwlocale = wwlocale.Version_to;
            }

            var hotfix = patchesChainResponse.Patches_chain.FirstOrDefault(p => p.Type.Equals(patchesChainType))?
                .Patch.Where(item => item.Part.Equals("hotfix"))
                .OrderBy(file => file.Version_to.Length)
                .ThenBy(c => c.Version_to)
                .LastOrDefault();

            if (hotfix != null)
            {
                gameVersion.Hotfix = hotfix.Version_to;
            }

            // The language is taken from the request, not from the service response, and only when
            // it is non-empty.
            if (!string.IsNullOrEmpty(patchesChainRequest.Lang))
            {
                gameVersion.LocaleLang = patchesChainRequest.Lang;
            }

            #endregion patch

            return gameVersion;
        }

        /// <summary>
        /// Returns "preinstall" only when a preinstall chain exists, it has a client patch, and
        /// that patch's target version equals the installed client version. For example, a target
        /// of 1.5 with 1.5 installed selects preinstall, while 1.4 installed stays on "install". A
        /// null partVersions also gives "install".
        /// </summary>
        private string GetPatchChainType(ICollection<PartVersion> partVersions, PatchesChainResponse patchesChainResponse)
        {
            #region patch

            string patchesChainType = "install";

            var preinstallPatch = patchesChainResponse.Patches_chain.FirstOrDefault(p => p.Type.Equals("preinstall"));
            
            if (preinstallPatch != null)
            {
                var clientPreinstall = preinstallPatch.Patch?.FirstOrDefault(p => p.Part.Equals("client"));
                var installedClient = partVersions?.FirstOrDefault(p => p.Name.Equals("client"));

                // The comparison is an exact string match, so version strings that differ only in
                // format are treated as different.
                if (clientPreinstall != null && installedClient != null && clientPreinstall.Version_to.Equals(installedClient.Installed))
                {
                    patchesChainType = "preinstall";
                }
            }

            #endregion patch

            return patchesChainType;
        }

        /// <summary>
        /// Returns the text between "resources_region=" and the first occurrence of a quote
        /// followed by a comma and a space. For example, text containing resources_region=eu", next
        /// yields eu. A missing file or a missing key gives an empty string.
        /// </summary>
        private string GetResourcesRegion(string resDatFilePath)
        {
            if (!File.Exists(resDatFilePath)) return string.Empty;
            string text = FileManager.ReadStringFromFile(resDatFilePath, Encoding.UTF8);
            int indOf = text.IndexOf("resources_region=");
            if (indOf < 0) return string.Empty;
            string result = text.Substring(indOf + "resources_region=".Length);
            // If the terminator is absent, IndexOf returns -1 and Substring throws; both
            // server-list builders call this inside a try block and log the exception.
            result = result.Substring(0, result.IndexOf("\", "));
            return result;
        }

        /// <summary>
        /// Searches the current user's uninstall registry entries for ones matched by RegFindList
        /// with the launcher's display name. It returns the folder of the first entry whose
        /// DisplayIcon points into an existing directory. Errors are logged and an empty string is
        /// returned.
        /// </summary>
        private string FindWgcDirectoryPath()
        {
            string directoryPath;
            try
            {
                List<RegFindValue> regFindValues = new List<RegFindValue>();
                RegistryManager rm = new RegistryManager();
                using RegistryKey registryKey = Registry.CurrentUser
                    .OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall");
                if (registryKey != null)
                {
                    // RegFindList returns the matching entries; KeyName of each is passed straight
                    // to Registry.GetValue below.
                    regFindValues = rm.RegFindList(registryKey, "Dravaza.net Game Center");

                    foreach (RegFindValue findValue in regFindValues)
                    {
                        // DisplayIcon holds an executable path, so its directory is taken as the
                        // install folder.
                        string exePath = Registry.GetValue(findValue.KeyName, "DisplayIcon", string.Empty).ToString();
                        if (!string.IsNullOrEmpty(exePath))
                        {
                            directoryPath = Path.GetDirectoryName(exePath);
                            // Entries whose folder no longer exists are skipped, so the loop goes
                            // on to the next match.
                            if (Directory.Exists(directoryPath))
                                return directoryPath;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The log line is the current time, the message text, the exception message and
                // the stack trace.
                Logging.AddLogToFile(string.Format("{0} - {1}",
                    DateTime.Now.ToString(), "Ошибка при поиске Game Center в реестре: " + e.Message.ToString() + '|' +
                                             e.StackTrace + Environment.NewLine));
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads the region from dlls/wgc_res.dat inside the launcher directory and adds that
        /// region's update hosts. Each check is a lower-cased substring test, and the first one
        /// that matches, in the order ru, eu, na, asia, cn, decides the result. An unmatched region
        /// or any failure leaves the collection empty.
        /// </summary>
        private ObservableCollection<PathPingInfo> GetWGCUpdateServers(string gcDirectory)
        {
            var pathPingInfosCollection = new ObservableCollection<PathPingInfo>();

            // No directory means no launcher, so an empty collection comes back. GetUpdateServers
            // does not cache an empty result and will try again on the next call.
            if (string.IsNullOrEmpty(gcDirectory))
                return pathPingInfosCollection;

            try
            {
                var region = GetResourcesRegion(Path.Combine(gcDirectory, "dlls", "wgc_res.dat"));
                // Because these are substring tests, order matters: a region value containing both
                // "ru" and "eu" gets only the RU host.
                if (region.ToLower().Contains("ru"))
                {
                    pathPingInfosCollection.Add(new PathPingInfo(@"GC Upd RU", @"update-ru.launcher.example",
                        pathPingInfosCollection));
                }
                else if (region.ToLower().Contains("eu"))
                {
                    pathPingInfosCollection.Add(new PathPingInfo(@"GC Upd EU", @"update-eu.launcher.example",
                        pathPingInfosCollection));
                }
                else if (region.ToLower().Contains("na"))
                {
                    // A region containing "na" is the only case that adds two hosts. For example,
                    // "NA" lowercases to "na" and yields NA plus CT.
                    pathPingInfosCollection.Add(new PathPingInfo(@"GC Upd NA", @"update-na.launcher.example",
                        pathPingInfosCollection));
                    pathPingInfosCollection.Add(new PathPingInfo(@"GC Upd CT", @"update-ct.launcher.example",
                        pathPingInfosCollection));
                }
                else if (region.ToLower().Contains("asia"))
                {
                    pathPingInfosCollection.Add(new PathPingInfo(@"GC Upd ASIA", @"update-asia.launcher.example",
                        pathPingInfosCollection));
                }
                else if (region.ToLower().Contains("cn"))
                {
                    pathPingInfosCollection.Add(new PathPingInfo(@"GC Upd CN", @"update-cn.launcher.example",
                        pathPingInfosCollection));
                }
            }
            catch (Exception e)
            {
                Logging.AddLogToFile(string.Format("{0} - {1}",
                    DateTime.Now.ToString(),
                    "Ошибка при получении информации о серверах обновлений WGC: " + e.Message.ToString() + '|' +
                    e.StackTrace + Environment.NewLine));
            }

            return pathPingInfosCollection;
        }

        /// <summary>
        /// Same flow as GetWGCUpdateServers, but it reads dlls/lgc_res.dat and recognizes only a
        /// region containing "ru"; any other region gives an empty collection.
        /// </summary>
        private ObservableCollection<PathPingInfo> GetLGCUpdateServers(string gcDirectory)
        {
            var pathPingInfosCollection = new ObservableCollection<PathPingInfo>();

            if (string.IsNullOrEmpty(gcDirectory))
                return pathPingInfosCollection;

            try
            {
                var region = GetResourcesRegion(Path.Combine(gcDirectory, "dlls", "lgc_res.dat"));
                if (region.ToLower().Contains("ru"))
                {
                    pathPingInfosCollection.Add(new PathPingInfo(@"LGC Upd RU", @"update-ru.altlauncher.example",
                        pathPingInfosCollection));
                }
            }
            catch (Exception e)
            {
                Logging.AddLogToFile(string.Format("{0} - {1}",
                    DateTime.Now.ToString(),
                    "Ошибка при получении информации о серверах обновлений WGC: " + e.Message.ToString() + '|' +
                    e.StackTrace + Environment.NewLine));
            }

            return pathPingInfosCollection;
        }
    }
}
