using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using TalnoNor.Client.Model;
using TalnoNor.Extensions;
using TalnoNor.Manager.GameUpdaters;
using TalnoNor.Model.AppConfig;
using TalnoNor.Model.AppConfig.WGC;
using TalnoNor.Model.Client;
using TalnoNor.Model.Client.GameInfo;

namespace TalnoNor.Manager
{
    /// <summary>
    /// Reads what an installed client tells about itself. The launcher config reader and the legacy
    /// patch requests (GetClientPatchResponse, GetLocaleInfo, ...) come from ClientData.
    /// </summary>
    public class ClientManager : ClientData
    {
        /// <summary>
        /// The launcher config (GC) values come from LoadCurrentClientData. A game_info.xml, when
        /// present, overrides them; it is read in this layout: protocol/game/{id, client_type,
        /// language, update_url, part_versions/part_version[@name, @installed, @available],
        /// preinstall_patches/patch[@part, @version_from, @version_to]}. A VK Play client then takes
        /// its values from its "-gup-" folder. Read errors reach the caller.
        /// </summary>
        public ClientInfo GetClientInfo(string clientDirectoryPath)
        {
            ClientInfo clientInfo = new ClientInfo();
            clientInfo.ViewClientCheckInfo = new ViewParam();
            clientInfo.SettingsForClientCheck = new CheckSettings();
            clientInfo.ClientDirectoryPath = clientDirectoryPath;
            clientInfo.ClientType = GetClientType(clientDirectoryPath);
            var parameters = clientInfo.ClientType.GetParameters();
            clientInfo.ClientName = parameters.ClientName;
            if (clientInfo.ClientType != ClientType.Error)
                clientInfo.ClientFilePath = parameters.GetClientExeFilePath(clientDirectoryPath);
            if (clientInfo.ClientType == ClientType.WorldOfTanksL || clientInfo.ClientType == ClientType.WorldOfWarshipsL)
            {
                clientInfo.LauncherCfgPath = Path.Combine(clientDirectoryPath, clientInfo.ClientType == ClientType.WorldOfTanksL ? "WoTLauncher.cfg" : "WoWsLauncher.cfg");
                clientInfo.LauncherExePath = clientInfo.ClientFilePath;
            }
            clientInfo.LastCreatedReportPath = Path.Combine(clientDirectoryPath, (parameters.ReportName ?? "GameCheck_" + parameters.Prefix) + AppSettings.Properties.CurrentReportExtension);
            if (File.Exists(clientInfo.LastCreatedReportPath))
                clientInfo.SelectedReportPath = clientInfo.LastCreatedReportPath;
            clientInfo.NetReportsDirectoryPath = Path.Combine(clientDirectoryPath, "NetReports");
            clientInfo.ClientVersionFromVerXml = Serialize.GetNodeValueFromXmlFile(Path.Combine(clientDirectoryPath, "version.xml"), "//version");

            GameCenterService gameCenterService = new GameCenterService();
            clientInfo.GameCenterType = gameCenterService.GetGameCenterType(clientDirectoryPath);
            clientInfo.WgcExePath = gameCenterService.GetGcApiExePath(clientDirectoryPath);
            clientInfo.WgcGameInfoPath = Path.Combine(clientDirectoryPath, "game_info.xml");

            LoadCurrentClientData(clientDirectoryPath);
            clientInfo.ClientVersion = ClientVersion;
            clientInfo.ClientRegion = ClientRegion;
            clientInfo.ClientLang = LocaleLang;
            clientInfo.SupportedLangs = SupportedLangs;
            clientInfo.ClientLocaleVersion = LocaleVersion;
            clientInfo.SdContentVersion = SdcontentVersion;
            clientInfo.HdContentVersion = HdcontentVersion;
            clientInfo.UdSoundVersion = "-";
            clientInfo.AppType = ClientAppType;
            clientInfo.UpdateHost = UpdateHost;

            // A store install: Steam keeps steamapps\appmanifest_*.acf two levels up (naming the
            // install folder), the MS Store an AppxManifest.xml, the Epic store a .egstore folder.
            DirectoryInfo directory = new DirectoryInfo(clientDirectoryPath);
            string steamAppsPath = directory.Parent?.Parent?.FullName;
            string steamManifestPath = Directory.Exists(steamAppsPath) ? Directory.GetFiles(steamAppsPath, "appmanifest_*.acf").FirstOrDefault(file => File.ReadAllText(file).Contains("\"" + directory.Name + "\"")) : null;
            string appxManifestPath = Path.Combine(clientDirectoryPath, "AppxManifest.xml");
            string epicStorePath = Path.Combine(clientDirectoryPath, ".egstore");

            if (Directory.Exists(Path.Combine(clientDirectoryPath, "-gup-")))
            {
                clientInfo.UpdaterType = Updater.VKPlay;
            }
            else if (clientInfo.GameCenterType == GameCenterTypeEnum.WGC || clientInfo.GameCenterType == GameCenterTypeEnum.WGC360 || clientInfo.GameCenterType == GameCenterTypeEnum.LGC)
            {
                clientInfo.UpdaterType = Updater.WGC;
            }
            else if (clientInfo.GameCenterType == GameCenterTypeEnum.WGCSteam || steamManifestPath != null)
            {
                clientInfo.UpdaterType = Updater.Steam;
                clientInfo.ClientRegion = "Steam";
                clientInfo.AppManifestPath = steamManifestPath;
            }
            else if (File.Exists(clientInfo.LauncherCfgPath))
            {
                clientInfo.UpdaterType = Updater.GC;
            }
            else if (File.Exists(appxManifestPath))
            {
                clientInfo.UpdaterType = Updater.MSStore;
                clientInfo.ClientRegion = "MSStore";
                clientInfo.AppManifestPath = appxManifestPath;
            }
            else if (Directory.Exists(epicStorePath))
            {
                clientInfo.UpdaterType = Updater.EpicStore;
                clientInfo.ClientRegion = "EpicStore";
                clientInfo.AppManifestPath = Directory.GetFiles(epicStorePath, "*.manifest").OrderBy(file => File.GetLastWriteTime(file)).LastOrDefault();
            }
            else
            {
                clientInfo.UpdaterType = Updater.Unknown;
            }

            clientInfo.PartVersions = new ObservableCollection<PartVersion>();
            clientInfo.PreinstallPatches = new ObservableCollection<PreinstallPatch>();
            if (File.Exists(clientInfo.WgcGameInfoPath))
            {
                XmlDocument gameInfo = new XmlDocument();
                gameInfo.Load(clientInfo.WgcGameInfoPath);
                string Node(string name) => gameInfo.SelectSingleNode("/protocol/game/" + name)?.InnerText;
                foreach (XmlNode part in gameInfo.SelectNodes("/protocol/game/part_versions/part_version"))
                {
                    clientInfo.PartVersions.Add(new PartVersion { Name = part.Attributes["name"]?.Value, Installed = part.Attributes["installed"]?.Value, Available = part.Attributes["available"]?.Value });
                }
                foreach (XmlNode patch in gameInfo.SelectNodes("/protocol/game/preinstall_patches/patch"))
                {
                    clientInfo.PreinstallPatches.Add(new PreinstallPatch { Part = patch.Attributes["part"]?.Value, Version_from = patch.Attributes["version_from"]?.Value, Version_to = patch.Attributes["version_to"]?.Value });
                }
                string Part(string name) => clientInfo.PartVersions.FirstOrDefault(p => p.Name == name)?.Installed;

                clientInfo.GameId = Node("id");
                clientInfo.AppType = Node("client_type") ?? "unknown";
                clientInfo.ClientLang = Node("language") ?? clientInfo.ClientLang;
                clientInfo.UpdateHost = Node("update_url") ?? clientInfo.UpdateHost;
                // Game ids read GAME.REGION.KIND.
                string[] gameIdParts = (clientInfo.GameId ?? string.Empty).Split('.');
                if (gameIdParts.Length > 1)
                    clientInfo.ClientRegion = gameIdParts[1].ToUpper();
                // A part the client lacks stays null, as CheckClientVersions expects of HD content.
                clientInfo.ClientVersion = Part("client");
                clientInfo.ClientLocaleVersion = Part("locale") ?? Part("content") ?? "-";
                clientInfo.SdContentVersion = Part("sdcontent");
                clientInfo.HdContentVersion = Part("hdcontent");
                clientInfo.UdSoundVersion = Part("udsound");
            }

            if (clientInfo.UpdaterType == Updater.VKPlay)
                new VKPlayService().GenerateLocalClientData(clientInfo);

            return clientInfo;
        }

        /// <summary>
        /// The first client type whose exe is in the folder; Error, the first value, has no exe names, so it is what
        /// remains when nothing matches.
        /// </summary>
        public static ClientType GetClientType(string clientDirectoryPath)
        {
            return Enum.GetValues(typeof(ClientType)).Cast<ClientType>().FirstOrDefault(type => type.GetParameters().IsClientTypeContainInDirectory(clientDirectoryPath));
        }

        /// <summary>
        /// Game folders listed in a launcher's preferences.xml (protocol/application/games_manager/games/game/working_dir).
        /// </summary>
        public static string[] GetLauncherGameDirectories(string launcherDirectory)
        {
            string preferencesPath = Path.Combine(launcherDirectory, "preferences.xml");
            if (string.IsNullOrEmpty(launcherDirectory) || !File.Exists(preferencesPath))
                return new string[0];

            WgcPreferences preferences = FileManager.ReadStringFromFile(preferencesPath, Encoding.UTF8).DeserializeFromXmlString<WgcPreferences>();
            return preferences?.Application?.Games_manager?.Games?.Game?.Select(game => game.Working_dir).ToArray() ?? new string[0];
        }

        /// <summary>
        /// The newest build folder of a client that keeps its builds under bin\NNN\ (with res\,
        /// bin32\, bin64\ inside): the highest number wins, so other folders such as clientrunner are
        /// skipped. Without one the client folder itself is returned, so callers can always combine.
        /// </summary>
        public static string GetLastVersionDirectoryPath(string clientDirectoryPath)
        {
            try
            {
                DirectoryInfo lastVersionDirectory = new DirectoryInfo(Path.Combine(clientDirectoryPath, "bin")).GetDirectories()
                    .Where(directory => directory.Name.All(char.IsDigit))
                    .OrderBy(directory => directory.Name.Length)
                    .ThenBy(directory => directory.Name)
                    .LastOrDefault();
                if (lastVersionDirectory != null)
                    return lastVersionDirectory.FullName;
            }
            catch (Exception) { }

            return clientDirectoryPath;
        }
    }
}
