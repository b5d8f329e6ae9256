/*
 * Builds the reference file lists that an installed client is checked against. It asks an update
 * service for the current part versions, then reads the file lists out of the torrents that the
 * service names. The single method runs in stages: resolve the update host and cache the part
 * versions in _gameVers, request integrity-check responses, pick the newest torrent for each part,
 * then assemble _etalonFileInfos, _etalonLocalesFileInfos and _etalonLauncherFileInfos from
 * ClientType, AppType and UpdaterType. Each stage logs a localized message and returns false on an
 * exception, so true means every list was built and _hashMethod was set. Paths matching
 * _restrictFiles are dropped from the lists before they are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using WGDevTools.model;
using TalnoNor.Components;
using TalnoNor.Localization;
using TalnoNor.Manager;
using TalnoNor.Manager.GameUpdaters;
using TalnoNor.Model.AppConfig;
using TalnoNor.Model.Client;
using TalnoNor.EVRETIA;
using TalnoNor.EVRETIA.Requests;
using TalnoNor.EVRETIA.Responses;
using Action = System.Action;

namespace TalnoNor.Client.Model
{
    public partial class ClientInfo : ViewModelNotify, ICloneable
    {
        #region  FromDeployClient

        /// <summary>
        /// Returns false on cancellation, on the client type refused below, or when any stage
        /// throws; progress and _hashMethod are only touched on the path that returns true.
        /// </summary>
        private bool DownloadTorrentEtalonClientDataForClientWGC(CancellationToken cancelToken)
        {
            // Cancellation is checked only once, before any work starts; a token cancelled later
            // does not stop the network calls or the torrent parsing.
            if (cancelToken.IsCancellationRequested)
                return false;

            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Loading_Etalon_Data"), false,
                ViewClientCheckInfo);

            try
            {
                // This client type is refused before any request is made: the error is logged and
                // the method reports failure without touching the etalon lists.
                if (ClientType == ClientType.WorldOfWarplanes)
                {
                    Logging.LogAction(LogFile,
                        LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_Loading_Etalon_Data"), false);
                    return false;
                }

                // The same ClientData instance parses every torrent below, and the update service
                // is used once for the integrity-check request.
                EVRETIAUpdateService updateService = new EVRETIAUpdateService();
                ClientData clientData = new ClientData();

                // The version lookup runs only while _gameVers is null, so a later call reuses the
                // versions cached by an earlier successful call and skips the host resolution as
                // well.
                if (_gameVers == null)
                {
                    try
                    {
                        if (ClientType == ClientType.WorldOfTanksL)
                        {
                            // Only when the updater is not Updater.WGC is UpdateHost rebuilt from
                            // the region, by formatting the lowercased ClientRegion into a
                            // configured template.
                            if (UpdaterType != Updater.WGC)
                            {
                                UpdateHost = string.Format(AppSettings.GameCenterLinks.WOTUpdateServerFormatString,
                                    ClientRegion.ToLower());
                            }

                            // The lookup asks for client type "hd" and reports every part it sends
                            // as version "0". Its result is stored in _gameVers and later supplies
                            // the check versions for the integrity request.
                            _gameVers = new GameCenterService().GetGameVersion(new PatchesChainRequest
                            {
                                Url = updateHost,
                                ChainId = "unknown",
                                GameId = GameId,
                                ClientType = "hd",
                                Lang = clientLang.ToUpper(),
                                ClientCurrentVersion = "0",
                                LocaleCurrentVersion = "0",
                                SdcontentCurrentVersion = "0",
                                HdcontentCurrentVersion = "0",
                                UdSoundCurrentVersion = null,
                                TmCurrentVersion = null,
                                WwlocaleCurrentVersion = null,
                                MetadataProtocolVersion = "7.4",
                                ProtocolVersion = "1.10",
                                MetadataVersion = "unknown",
                                InstallationId = "0"
                            }, PreinstallPatches, PartVersions);
                        }
                        else if (ClientType == ClientType.WorldOfWarshipsL)
                        {
                            // Outside Updater.WGC the host is chosen by exact, case-sensitive
                            // region match: "ST" and "RST" share one link, "PT", "RU", "EU", "NA"
                            // and "ASIA" each have their own, and any other region falls through
                            // to the format string.
                            if (UpdaterType != Updater.WGC)
                            {
                                if (ClientRegion.Equals("ST") || ClientRegion.Equals("RST"))
                                {
                                    UpdateHost = AppSettings.GameCenterLinks.WOWSSTUpdateServerLink;
                                }
                                else if (ClientRegion.Equals("PT"))
                                {
                                    UpdateHost = AppSettings.GameCenterLinks.WOWSPTUpdateServerLink;
                                }
                                else if (ClientRegion.Equals("RU"))
                                {
                                    UpdateHost = AppSettings.GameCenterLinks.WOWSRUUpdateServerLink;
                                }
                                else if (ClientRegion.Equals("EU"))
                                {
                                    UpdateHost = AppSettings.GameCenterLinks.WOWSEUUpdateServerLink;
                                }
                                else if (ClientRegion.Equals("NA"))
                                {
                                    UpdateHost = AppSettings.GameCenterLinks.WOWSNAUpdateServerLink;
                                }
                                else if (ClientRegion.Equals("ASIA"))
                                {
                                    UpdateHost = AppSettings.GameCenterLinks.WOWSASIAUpdateServerLink;
                                }
                                else
                                {
                                    // Fallback for unlisted regions, for example ClientRegion "XY"
                                    // is formatted into the template as "xy".
                                    UpdateHost = string.Format(AppSettings.GameCenterLinks.WOWSUpdateServerFormatString,
                                        ClientRegion.ToLower());
                                }
                            }

                            // This branch asks for client type "high" and, unlike the "hd" branch,
                            // sends "0" for the sound and hotfix parts and null for hdcontent.
                            _gameVers = new GameCenterService().GetGameVersion(new PatchesChainRequest
                            {
                                Url = updateHost,
                                ChainId = "unknown",
                                GameId = GameId,
                                ClientType = "high",
                                Lang = clientLang.ToUpper(),
                                ClientCurrentVersion = "0",
                                LocaleCurrentVersion = "0",
                                SdcontentCurrentVersion = "0",
                                HdcontentCurrentVersion = null,
                                UdSoundCurrentVersion = "0",
                                TmCurrentVersion = null,
                                WwlocaleCurrentVersion = null,
                                HotFixCurrentVersion = "0",
                                MetadataProtocolVersion = "7.4",
                                ProtocolVersion = "1.10",
                                MetadataVersion = "unknown",
                                InstallationId = "0"
                            }, PreinstallPatches, PartVersions);
                        }

                        else if (ClientType == ClientType.WotblitzL)
                        {
                            // The "full" branch formats the lowercased region into its link
                            // template, again only when the updater is not Updater.WGC.
                            if (UpdaterType != Updater.WGC)
                            {
                                UpdateHost =
                                    string.Format(AppSettings.GameCenterLinks.WOTBlitzUpdateServerLink,
                                        ClientRegion.ToLower());
                            }

                            // Only the client and locale parts are reported as version "0" here;
                            // the content parts are sent as null.
                            _gameVers = new GameCenterService().GetGameVersion(new PatchesChainRequest
                            {
                                Url = updateHost,
                                ChainId = "unknown",
                                GameId = GameId,
                                ClientType = "full",
                                Lang = clientLang.ToUpper(),
                                ClientCurrentVersion = "0",
                                LocaleCurrentVersion = "0",
                                SdcontentCurrentVersion = null,
                                HdcontentCurrentVersion = null,
                                UdSoundCurrentVersion = null,
                                TmCurrentVersion = null,
                                WwlocaleCurrentVersion = null,
                                MetadataProtocolVersion = "7.4",
                                ProtocolVersion = "1.10",
                                MetadataVersion = "unknown",
                                InstallationId = "0"
                            }
                                , PreinstallPatches, PartVersions);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed version lookup ends the method here, leaving _gameVers null so
                        // the next call retries the lookup.
                        Logging.LogAction(LogFile,
                            LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_Loading_Client_Version_From_WGC") + ex.Message, false,  ex);
                        return false;
                    }
                }

                ICollection<IntegrityCheckResponse> etalonTorrentFiles;
                try
                {
                    // The integrity request carries the versions returned by the lookup for each
                    // part, with the locale language lowercased. It is sent to UpdateHost using
                    // protocol "1.7", not the "1.10" used by the lookup.
                    IntegrityCheckRequest request = new IntegrityCheckRequest
                    {
                        Url = UpdateHost,
                        ProtocolVersion = "1.7",
                        GameId = GameId,
                        ClientCheckVersion = _gameVers.Client,
                        SdcontentCheckVersion = _gameVers.Sdcontent,
                        HdcontentCheckVersion = _gameVers.Hdcontent,
                        UdSoundCheckVersion = _gameVers.UdSound,
                        TmCheckVersion = _gameVers.Tm,
                        WwlocaleCheckVersion = _gameVers.Wwlocale,
                        HotfixCheckVersion = _gameVers.Hotfix,
                        LocaleLang = _gameVers.LocaleLang.ToLower(),
                        LocaleCheckVersion = _gameVers.Locale,
                        Сhainid = _gameVers.Сhainid

                    };
                    // Each returned response carries its own torrent collection, and the loop
                    // below walks all of them.
                    etalonTorrentFiles = updateService.GetIntegrityCheckResponses(request);
                }
                catch (Exception ex)
                {
                    Logging.LogAction(LogFile,
                        LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_Loading_list_torrent_files") + ex.Message, false,  ex);
                    return false;
                }

                // These per-part lists start empty, so a part with no matching torrent contributes
                // nothing when the lists are combined later.
                var clientFiles = new List<ClientFileInfo>();
                var sdFiles = new List<ClientFileInfo>();
                var hdFiles = new List<ClientFileInfo>();
                var udSoundFiles = new List<ClientFileInfo>();
                var hotfixFiles = new List<ClientFileInfo>();
                var wwlocaleFiles = new List<ClientFileInfo>();

                // The three etalon fields are reset before any torrent is parsed, so a failure
                // from here on leaves them empty or only partly filled while the method returns
                // false.
                _etalonFileInfos = new List<ClientFileInfo>();
                _etalonLocalesFileInfos = new List<ClientFileInfo>();
                _etalonLauncherFileInfos = new List<ClientFileInfo>();
                try
                {
                    // Each part variable is overwritten, not appended to, so when several
                    // responses carry the same part, the list from the last response wins.
                    foreach (var integrityCheck in etalonTorrentFiles)
                    {
                        #region

                        // Torrents are ordered by version length and then by version string, so
                        // that LastOrDefault picks the highest version even with differing digit
                        // counts. For example, "9" and "10" sort by length first, and "10" comes
                        // last.
                        var torrent = ((from item in integrityCheck.Torrents.Torrent
                            where item.Part.Equals("client")
                            orderby item.Version.Length, item.Version
                            select item).LastOrDefault());
                        // A torrent is used only if it exists and lists at least one file URL;
                        // otherwise the part keeps its previous list.
                        if (torrent != null && torrent.File != null && torrent.File.Count > 0)
                        {
                            // One URL is resolved from the torrent's file list, and the file
                            // entries are then parsed out of that torrent.
                            string filePath = NetworkUtils.GetFirstAvalibleUrl(torrent.File);
                            clientFiles = clientData.GetFilesInfoFromTorrent(filePath);
                        }

                        torrent = ((from item in integrityCheck.Torrents.Torrent
                            where item.Part.Equals("sdcontent")
                            orderby item.Version.Length, item.Version
                            select item).LastOrDefault());
                        if (torrent != null && torrent.File != null && torrent.File.Count > 0)
                        {
                            string filePath = NetworkUtils.GetFirstAvalibleUrl(torrent.File);
                            sdFiles = clientData.GetFilesInfoFromTorrent(filePath);
                        }

                        torrent = ((from item in integrityCheck.Torrents.Torrent
                            where item.Part.Equals("hdcontent")
                            orderby item.Version.Length, item.Version
                            select item).LastOrDefault());
                        if (torrent != null && torrent.File != null && torrent.File.Count > 0)
                        {
                            string filePath = NetworkUtils.GetFirstAvalibleUrl(torrent.File);
                            hdFiles = clientData.GetFilesInfoFromTorrent(filePath);
                        }

                        torrent = ((from item in integrityCheck.Torrents.Torrent
                            where item.Part.Equals("udsound")
                            orderby item.Version.Length, item.Version
                            select item).LastOrDefault());
                        if (torrent != null && torrent.File != null && torrent.File.Count > 0)
                        {
                            string filePath = NetworkUtils.GetFirstAvalibleUrl(torrent.File);
                            udSoundFiles = clientData.GetFilesInfoFromTorrent(filePath);
                        }

                        torrent = ((from item in integrityCheck.Torrents.Torrent
                            where item.Part.Equals("tm")
                            orderby item.Version.Length, item.Version
                            select item).LastOrDefault());
                        if (torrent != null && torrent.File != null && torrent.File.Count > 0)
                        {
                            string filePath = NetworkUtils.GetFirstAvalibleUrl(torrent.File);
                            clientData.GetFilesInfoFromTorrent(filePath);
                        }


                        torrent = ((from item in integrityCheck.Torrents.Torrent
                            where item.Part.Equals("wwlocale")
                            orderby item.Version.Length, item.Version
                            select item).LastOrDefault());
                        if (torrent != null && torrent.File != null && torrent.File.Count > 0)
                        {
                            string filePath = NetworkUtils.GetFirstAvalibleUrl(torrent.File);
                            clientData.GetFilesInfoFromTorrent(filePath);
                        }

                        torrent = ((from item in integrityCheck.Torrents.Torrent
                            where item.Part.Equals("hotfix")
                            orderby item.Version.Length, item.Version
                            select item).LastOrDefault());
                        if (torrent != null && torrent.File != null && torrent.File.Count > 0)
                        {
                            string filePath = NetworkUtils.GetFirstAvalibleUrl(torrent.File);
                            hotfixFiles = clientData.GetFilesInfoFromTorrent(filePath);
                        }

                        // Both the "locale" and "content" parts assign wwlocaleFiles, so when both
                        // are present the "content" list replaces the "locale" one.
                        torrent = ((from item in integrityCheck.Torrents.Torrent
                            where item.Part.Equals("locale")
                            orderby item.Version.Length, item.Version
                            select item).LastOrDefault());
                        if (torrent != null && torrent.File != null && torrent.File.Count > 0)
                        {
                            string filePath = NetworkUtils.GetFirstAvalibleUrl(torrent.File);
                            wwlocaleFiles = clientData.GetFilesInfoFromTorrent(filePath);
                        }

                        torrent = ((from item in integrityCheck.Torrents.Torrent
                            where item.Part.Equals("content")
                            orderby item.Version.Length, item.Version
                            select item).LastOrDefault());
                        if (torrent != null && torrent.File != null && torrent.File.Count > 0)
                        {
                            string filePath = NetworkUtils.GetFirstAvalibleUrl(torrent.File);
                            wwlocaleFiles = clientData.GetFilesInfoFromTorrent(filePath);


                        }

                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while resolving a URL or parsing a torrent aborts the whole
                    // build, not just the one part.
                    Logging.LogAction(LogFile,
                        LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_Generating_List_Etalon_Files") + ex.Message,
                        false,  ex);
                    return false;
                }

                // This call comes before the filters below, which read _restrictFiles to decide
                // which paths to drop.
                GetRestrictFiles();
                // A locale entry is kept only if its lowercased path contains none of the
                // lowercased restrict entries. For example, a restrict entry "readme" drops
                // "Docs/ReadMe.txt".
                _etalonLocalesFileInfos = wwlocaleFiles.Where(item =>
                    (from locItem in _restrictFiles where item.FilePath.ToLower().Contains(locItem.ToLower()) select item).FirstOrDefault() == null).ToList();
                Logging.LogAction(LogFile,
                    string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Locale_Files_Loaded"),
                        _etalonLocalesFileInfos.Count, ClientLang));

                // Launcher files are fetched only for the Launcher updater; for every other
                // updater the launcher list is emptied.
                if (UpdaterType == Updater.Launcher)
                {
                    #region Launcher Files

                    using XmlReader xmlReader =
                        XmlReader.Create(string.Format(AppSettings.Properties.LauncherEtalonLinkFormatString,
                            ClientType, ClientRegion, _etalonLauncherInfo.VersionTo, "CheckList.xml"));
                    // CheckList.xml is read from a URL built from the client type, region and
                    // _etalonLauncherInfo.VersionTo. It is deserialized as a List<ClientFileInfo>,
                    // and the same restrict filter is applied to it.
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<ClientFileInfo>));
                    _etalonLauncherFileInfos =
                        ((List<ClientFileInfo>)xmlSerializer.Deserialize(xmlReader)).Where(item =>
                            (from locItem in _restrictFiles where item.FilePath.ToLower().Contains(locItem.ToLower()) select item).FirstOrDefault() == null).ToList();
                    Logging.LogAction(LogFile,
                        string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Launcher_Files_Loaded"),
                            _etalonLauncherFileInfos.Count));

                    #endregion
                }
                else
                {
                    _etalonLauncherFileInfos = new List<ClientFileInfo>();
                }

                #region Client Files

                // For the "hd" branch the parts are cumulative by AppType: "sandbox" takes client
                // files only, "sd" adds sdcontent, and "hd" or any other value adds hdcontent as
                // well.
                if (ClientType == ClientType.WorldOfTanksL)
                {
                    switch (AppType)
                    {
                        case "sandbox":
                        {
                            _etalonFileInfos.AddRange(clientFiles);
                            break;
                        }
                        case "sd":
                        {
                            _etalonFileInfos.AddRange(clientFiles);
                            _etalonFileInfos.AddRange(sdFiles);
                            break;
                        }
                        case "hd":
                        {
                            _etalonFileInfos.AddRange(clientFiles);
                            _etalonFileInfos.AddRange(sdFiles);
                            _etalonFileInfos.AddRange(hdFiles);
                            break;
                        }
                        default:
                        {
                            _etalonFileInfos.AddRange(clientFiles);
                            _etalonFileInfos.AddRange(sdFiles);
                            _etalonFileInfos.AddRange(hdFiles);
                            break;
                        }
                    }
                    // The restrict filter runs after all parts are combined, so it removes matches
                    // from every part at once.
                    _etalonFileInfos = _etalonFileInfos.Where(item =>
                        (from locItem in _restrictFiles where item.FilePath.ToLower().Contains(locItem.ToLower()) select item).FirstOrDefault() == null).ToList();
                }
                else

                if (ClientType == ClientType.WorldOfWarshipsL)
                {
                    // For the "high" branch, "ultra" adds the sound part to client and sdcontent;
                    // "high" and any other value take client and sdcontent only.
                    switch (AppType)
                    {
                        case "high":
                        {
                            _etalonFileInfos.AddRange(clientFiles);
                            _etalonFileInfos.AddRange(sdFiles);
                            break;
                        }
                        case "ultra":
                        {
                            _etalonFileInfos.AddRange(clientFiles);
                            _etalonFileInfos.AddRange(sdFiles);
                            _etalonFileInfos.AddRange(udSoundFiles);
                            break;
                        }
                        default:
                        {
                            _etalonFileInfos.AddRange(clientFiles);
                            _etalonFileInfos.AddRange(sdFiles);
                            break;
                        }
                    }

                    // Hotfix entries are merged into the combined list before filtering, and the
                    // hotfix list itself is kept in _restrictFilesFromHotfix.
                    if (hotfixFiles.Count > 0)
                    {
                        _restrictFilesFromHotfix = hotfixFiles;

                        foreach (var hotfixFile in hotfixFiles)
                        {
                            // An entry with the same path, ignoring case, is taken first. Only
                            // without one is the first entry whose path contains the hotfix path
                            // updated, so any later such entries keep their old hash.
                            ClientFileInfo currentFile =
                                _etalonFileInfos.FirstOrDefault(
                                    locItem => locItem.FilePath.ToLower().Equals(hotfixFile.FilePath.ToLower())) ??
                                _etalonFileInfos.FirstOrDefault(
                                    locItem => locItem.FilePath.ToLower().Contains(hotfixFile.FilePath.ToLower()));
                            // A matched entry takes the hotfix hash, HTTP location and size; an
                            // unmatched hotfix entry is appended, so the list can grow by up to
                            // the number of hotfix entries.
                            if (currentFile != null)
                            {
                                currentFile.FileHash = hotfixFile.FileHash;
                                currentFile.Http = hotfixFile.Http;
                                currentFile.Size = hotfixFile.Size;
                            }
                            else
                            {
                                _etalonFileInfos.Add(hotfixFile);
                            }
                        }
                    }

                    // Filtering after the merge also removes any appended hotfix entries whose
                    // paths hit a restrict entry.
                    _etalonFileInfos = _etalonFileInfos.Where(item =>
                        (from locItem in _restrictFiles where item.FilePath.ToLower().Contains(locItem.ToLower()) select item).FirstOrDefault() == null).ToList();
                }

                else

                if (ClientType == ClientType.WotblitzL)
                {
                    // Both cases of the "full" branch take only the client files. Any other
                    // ClientType leaves _etalonFileInfos as the empty list created before parsing.
                    switch (AppType)
                    {
                        case "full":
                        {
                            _etalonFileInfos.AddRange(clientFiles);
                            break;
                        }
                        default:
                        {
                            _etalonFileInfos.AddRange(clientFiles);
                            break;
                        }
                    }

                    _etalonFileInfos = _etalonFileInfos.Where(item =>
                        (from locItem in _restrictFiles where item.FilePath.ToLower().Contains(locItem.ToLower()) select item).FirstOrDefault() == null).ToList();
                }

                #endregion

                // The count logged here is the size after filtering, not the number of entries
                // parsed from the torrents.
                Logging.LogAction(LogFile,
                    string.Format(LocalizationManager.GetLocalizedString("Message_Loaded_Info_For_Etalon_Client"),
                        _etalonFileInfos.Count));
                // Progress advances by the percentage configured under "DownloadEtalonClientData",
                // or by 1 when that key is absent.
                ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonClientData") ?
                    Logging.SelectedProcessPercent["DownloadEtalonClientData"] : 1;
                // The hash method is set only on success, marking the etalon hashes as SHA-1 for
                // the comparison that uses them.
                _hashMethod = HashMethod.SHA1;
                return true;
            }
            catch (Exception ex)
            {
                // This outer catch covers the later stages that have no handler of their own: the
                // XML download, the deserialization and the list assembly.
                Logging.LogAction(LogFile,
                    LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_Loading_Etalon_Data") + ex.Message, false, ex);
                return false;
            }
        }

        #endregion
    }
}
