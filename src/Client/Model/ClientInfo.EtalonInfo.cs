/*
 * Fills this ClientInfo's etalon version state (_etalonClientInfo, _etalonLocalizationInfo,
 * _etalonLauncherInfo and the HD-content and UD-sound etalon versions) from one of three sources,
 * chosen by ClientType and ClientRegion: a single GameCenterService.GetGameVersion request, a
 * chain of ClientManager patch queries walked one version at a time, or an XML version document
 * read through AppSettings.Properties.SupertestVerLinkFormatString. Each method returns false at
 * once if cancellation was already requested. Otherwise it logs a start message, and on success it
 * adds the DownloadEtalonInfoForClient share (or 1) to viewClientCheckInfo.ProgressValue. A
 * missing required version is thrown as an exception with a localized message, which the outer
 * catch logs and rethrows. Apart from cancellation, the only false result is the locale case in
 * DownloadEtalonInfoForClient. Client type and region pairs that no branch handles fetch nothing
 * but still advance progress and return true.
 */
using System;
using System.IO;
using System.Linq;
using WGDevTools.model;
using TalnoNor.Model;
using TalnoNor.Model.AppConfig;
using TalnoNor.Client.Model;
using TalnoNor.Model.Client;
using WGUpdateServiceApi.model;
using System.Threading;
using TalnoNor.Localization;
using System.Xml;
using System.Xml.Serialization;
using TalnoNor.Extensions;
using TalnoNor.Manager;
using TalnoNor.Manager.GameUpdaters;
using TalnoNor.EVRETIA.Requests;

namespace TalnoNor.Client.Model
{
    public partial class ClientInfo : ViewModelNotify, ICloneable
    {
        #region Methods
        
        /// <summary>
        /// Download etalon info for client wgc.
        /// </summary>
        /// <param name="cancelToken">CancellationToken object instance.</param>
        /// <returns>true, if info downloaded successfully, false otherwise.</returns>
        private bool DownloadEtalonInfoForClientWGC(CancellationToken cancelToken)
        {
            // Cancellation is checked only once, here at entry. After this point the method runs
            // to completion or to an exception, and the network call below is not interrupted by
            // the token.
            if (cancelToken.IsCancellationRequested) { return false; }

            // The trailing arguments pass ViewClientCheckInfo to the logger along with the start
            // message, so the message can reach the check view as well as LogFile.
            Manager.Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Load_Etalon_Client_Info"), false, ViewClientCheckInfo);

            try
            {
                // Each client type sends the same request shape and differs only in the ClientType
                // string ("hd", "high", "full") and in which component current versions are "0" or
                // null. Every current version is "0", so the reply describes the newest versions
                // rather than an update from an installed build.
                if (ClientType == ClientType.WorldOfTanksL)
                {
                    // The returned object is kept in the shared _gameVers field.
                    // DownloadEtalonInfoForClient and DownloadEtalonInfoForClientSteam reset that
                    // field to null, so it holds a value only after this method has run.
                    _gameVers = new GameCenterService().GetGameVersion(new PatchesChainRequest()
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

                    // A null reply and an empty Client version are both fatal. The exceptions
                    // thrown here are not handled locally; they fall to the outer catch, which
                    // logs them again with the generic prefix and rethrows.
                    if (_gameVers != null)
                    {
                        // The client version is written both to a new PatchResponse (VersionTo
                        // only, with no other patch data) and to the ClientEtalonVersion property,
                        // so callers can read it either way.
                        if (!string.IsNullOrEmpty(_gameVers.Client))
                        {
                            _etalonClientInfo = new PatchResponse();
                            _etalonClientInfo.VersionTo = _gameVers.Client;
                            ClientEtalonVersion = _gameVers.Client;

                            Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient"));

                        // For WorldOfTanksL, an empty Locale fails only outside region "ST". In
                        // that region the locally known clientLocaleVersion is used as the etalon
                        // locale instead, so the later comparison treats the installed locale as
                        // current.
                        if (!string.IsNullOrEmpty(_gameVers.Locale))
                        {
                            _etalonLocalizationInfo = new PatchResponse();
                            _etalonLocalizationInfo.VersionTo = _gameVers.Locale;
                            ClientEtalonLocaleVersion = _gameVers.Locale;
                        }
                        else if (ClientRegion.Equals("ST"))
                        {
                            _etalonLocalizationInfo = new PatchResponse();
                            _etalonLocalizationInfo.VersionTo = clientLocaleVersion;
                            ClientEtalonLocaleVersion = clientLocaleVersion;
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Content"));

                        // The HD-content version is optional on this path. When it is missing, a
                        // message is only logged and the method still succeeds, which differs from
                        // the XML-based paths in DownloadEtalonInfoForClient, where it is
                        // required.
                        if (!string.IsNullOrEmpty(_gameVers.Hdcontent))
                        {
                            HdContentEtalonVersion = _gameVers.Hdcontent;
                            Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_HDVersion_Info"), hdContentEtalonVersion));
                        }
                        else
                            Manager.Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_HDClient") + "\n");
                    }
                    else
                        throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Client"));

                }
                else if (ClientType == ClientType.WorldOfWarshipsL)
                {
                    // Unlike the WorldOfTanksL request, this one sends "0" for UD sound and hotfix
                    // and null for HD content. As a result, HD content is never read from the
                    // reply in this branch.
                    _gameVers = new GameCenterService().GetGameVersion(new PatchesChainRequest()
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
                        HotFixCurrentVersion = "0",
                        TmCurrentVersion = null,
                        WwlocaleCurrentVersion = null,
                        MetadataProtocolVersion = "7.4",
                        ProtocolVersion = "1.10",
                        MetadataVersion = "unknown",
                        InstallationId = "0"
                    }, PreinstallPatches, PartVersions);

                    if (_gameVers != null)
                    {
                        if (!string.IsNullOrEmpty(_gameVers.Client))
                        {
                            _etalonClientInfo = new PatchResponse();
                            _etalonClientInfo.VersionTo = _gameVers.Client;
                            ClientEtalonVersion = _gameVers.Client;

                            Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient"));

                        // UD sound is required only when appType is exactly "ultra". For any other
                        // appType, or when appType is empty, UdSoundEtalonVersion is left
                        // unchanged.
                        if (!string.IsNullOrEmpty(appType) && appType.Equals("ultra"))
                        {
                            if (!string.IsNullOrEmpty(_gameVers.UdSound))
                            {
                                UdSoundEtalonVersion = _gameVers.UdSound;
                                Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_UDVersion_Info"), udSoundEtalonVersion));
                            }
                            else
                                throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_UDClient"));
                        }

                        // The locale is required here, and there is no region fallback of the kind
                        // used in the WorldOfTanksL branch.
                        if (!string.IsNullOrEmpty(_gameVers.Locale))
                        {
                            _etalonLocalizationInfo = new PatchResponse();
                            _etalonLocalizationInfo.VersionTo = _gameVers.Locale;
                            ClientEtalonLocaleVersion = _gameVers.Locale;
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Content"));
                    }
                    else
                        throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Client"));

                }
                else if (ClientType == ClientType.WotblitzL)
                {
                    if (!updateHost.EndsWith("/"))
                        updateHost += "/";

                    // Only the client and locale current versions are sent as "0"; every other
                    // component is null. As a result, only the client version is read back below.
                    _gameVers = new GameCenterService().GetGameVersion(new PatchesChainRequest()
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
                    }, PreinstallPatches, PartVersions);

                    // For this client type, only the client version is stored. The locale, HD and
                    // launcher etalon fields keep whatever values they had before.
                    if (_gameVers != null)
                    {
                        if (!string.IsNullOrEmpty(_gameVers.Client))
                        {
                            _etalonClientInfo = new PatchResponse();
                            _etalonClientInfo.VersionTo = _gameVers.Client;
                            ClientEtalonVersion = _gameVers.Client;

                            Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient"));
                    }
                    else
                        throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Client"));
                }

                // The increment comes from the per-step table when it has a
                // DownloadEtalonInfoForClient entry, and is 1 otherwise. For example, with an
                // entry of 5 and ProgressValue at 40, the value becomes 45. The other two methods
                // use the same key, so the share is the same whichever method runs.
                viewClientCheckInfo.ProgressValue += Manager.Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonInfoForClient")
                            ? Manager.Logging.SelectedProcessPercent["DownloadEtalonInfoForClient"]
                            : 1;

                // This point is also reached for client types that match no branch above. In that
                // case nothing was fetched, yet progress still advances and the result is true.
                return true;
            }
            catch (Exception ex)
            {
                // The log line is written and the original exception is rethrown unchanged. The
                // caller must therefore handle exceptions; a failure is never turned into a false
                // return.
                Manager.Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient") + ": \n" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Download etalon info for client.
        /// </summary>
        /// <param name="cancelToken">CancellationToken object instance.</param>
        /// <returns>true, if info downloaded successfully, false otherwise.</returns>
        private bool DownloadEtalonInfoForClient(CancellationToken cancelToken)
        {
            // As in the other methods, only a cancellation that already exists at entry is
            // honoured. The polling loops below never look at the token.
            if (cancelToken.IsCancellationRequested) { return false; }

            Manager.Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Load_Etalon_Client_Info"), false, ViewClientCheckInfo);

            try
            {
                // _gameVers is cleared so that no GameCenterService result from an earlier
                // DownloadEtalonInfoForClientWGC call stays in the shared field while this path
                // fills the etalon fields.
                _gameVers = null;
                PatchResponse patch_response;
                // One ClientManager is reused for every patch, locale, HD, UD-sound and launcher
                // query in this call.
                ClientManager client_manager = new ClientManager();

                // The region "ST" test comes first because the plain WorldOfTanksL branch below
                // would otherwise catch it. Only this branch reads the XML SupertestVersion
                // document.
                if (ClientType == ClientType.WorldOfTanksL && ClientRegion.Equals("ST"))
                {
                    SupertestVersion supertest_object = null;

                    // The URL is built by formatting the configured string with the ClientType
                    // enum name and the region. XmlReader.Create opens it as a URI, and the reader
                    // is disposed when this try block ends.
                    try
                    {
                        using XmlReader xml_reader = XmlReader.Create(string.Format(AppSettings.Properties.SupertestVerLinkFormatString, ClientType, ClientRegion));
                        XmlSerializer serializer = new XmlSerializer(typeof(SupertestVersion));
                        supertest_object = (SupertestVersion)serializer.Deserialize(xml_reader);
                    }
                    catch (Exception ex)
                    {
                        Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Error_Occured_SupertestVersion_Loaded"), ClientType.GetParameters().ClientName) + ex.Message);
                    }

                    // A failed download or parse was only logged above, so supertest_object can be
                    // null here. In that case no etalon field is set, nothing is thrown, and the
                    // method still reports success.
                    if (supertest_object != null)
                    {
                        // Every version in the document is required on this path: Client, Locale,
                        // Hdcontent and Launcher. The first one that is empty throws, and the
                        // remaining ones are not read.
                        if (!string.IsNullOrEmpty(supertest_object.Client))
                        {
                            _etalonClientInfo = new PatchResponse();
                            _etalonClientInfo.VersionTo = supertest_object.Client;

                            Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient"));

                        // Only VersionTo is filled in this fresh PatchResponse. The client version
                        // is not copied into ClientEtalonVersion here, in contrast to
                        // DownloadEtalonInfoForClientWGC.
                        if (!string.IsNullOrEmpty(supertest_object.Locale))
                        {
                            _etalonLocalizationInfo = new PatchResponse();
                            _etalonLocalizationInfo.VersionTo = supertest_object.Locale;
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Content"));

                        // HD content is mandatory here. DownloadEtalonInfoForClientWGC, by
                        // contrast, only logs when the version is missing.
                        if (!string.IsNullOrEmpty(supertest_object.Hdcontent))
                        {
                            HdContentEtalonVersion = supertest_object.Hdcontent;
                            Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_HDVersion_Info"), HdContentEtalonVersion));
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_HDClient"));

                        // The launcher version is taken directly from the document. The plain
                        // WorldOfTanksL branch instead walks the launcher patch chain.
                        if (!string.IsNullOrEmpty(supertest_object.Launcher))
                        {
                            _etalonLauncherInfo = new PatchResponse();
                            _etalonLauncherInfo.VersionTo = supertest_object.Launcher;
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Launcher"));
                    }
                }
                else if (ClientType == ClientType.WorldOfTanksL)
                {
                    // A single query from the starting version "0.001" is made for the client,
                    // without walking a chain. The whole response object is stored, not just its
                    // VersionTo.
                    patch_response = client_manager.GetClientPatchResponse(updateHost, "0.001", false);

                    if (patch_response != null)
                    {
                        _etalonClientInfo = patch_response;

                        Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                    }
                    else
                        throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Client"));

                    // The locale info is queried for clientLang with the "locale" kind, and a null
                    // reply is fatal.
                    patch_response = client_manager.GetLocaleInfo(updateHost, clientLang, "locale", false);

                    if (patch_response != null)
                        _etalonLocalizationInfo = patch_response;
                    else
                        throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Content"));

                    // Only VersionTo of the HD-content response is kept, and it goes into
                    // HdContentEtalonVersion.
                    patch_response = client_manager.GetHdContentInfo(updateHost, false);

                    if (patch_response != null)
                    {
                        HdContentEtalonVersion = patch_response.VersionTo;
                        Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_HDVersion_Info"), HdContentEtalonVersion));
                    }
                    else
                        throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_HDClient"));

                    // "0.001" serves both as the first version to ask about and as the sentinel
                    // tested after the loop. If it is still present, no launcher step was ever
                    // found.
                    string versionToCheck = "0.001";

                    // This loop walks the launcher patch chain, using each reply's VersionTo as
                    // the next version to ask about. For example, 0.001 returns "2.0", the query
                    // for 2.0 returns "2.1", and the query for 2.1 returns null, so
                    // _etalonLauncherInfo holds the 2.1 response. The loop has no step limit; it
                    // ends only when a reply or its VersionTo is null.
                    do
                    {
                        patch_response = client_manager.GetLauncherInfo(updateHost, clientLang, versionToCheck, false);

                        // A reply with a null VersionTo ends the walk without replacing the last
                        // good response, so the stored info is always the latest step that had a
                        // version.
                        if (patch_response != null && patch_response.VersionTo != null)
                        {
                            _etalonLauncherInfo = patch_response;
                            versionToCheck = patch_response.VersionTo;
                        }
                        // The thread sleeps 20 ms between chain queries. Because this blocks the
                        // calling thread, a long chain adds 20 ms per step.
                        Thread.Sleep(20);
                    }
                    while (patch_response != null && patch_response.VersionTo != null);
                    // Launcher info is required: if the first query already returned nothing, the
                    // sentinel is unchanged and the method fails.
                    if (versionToCheck == "0.001")
                        throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Launcher"));
                }
                else if (ClientType == ClientType.WorldOfWarshipsL)
                {
                    // Region "Steam" reads the SteamVersion XML document instead of querying patch
                    // chains. It sets the client, locale and HD versions, but not the launcher
                    // version.
                    if (ClientRegion.Equals("Steam"))
                    {
                        SteamVersion steamVersion = null;

                        // As in the "ST" branch, failures here are logged and swallowed. A
                        // download or parse error therefore leaves steamVersion null, and the
                        // method succeeds without setting any etalon field.
                        try
                        {
                            using XmlReader xml_reader = XmlReader.Create(string.Format(AppSettings.Properties.SupertestVerLinkFormatString, ClientType, ClientRegion));
                            XmlSerializer serializer = new XmlSerializer(typeof(SteamVersion));
                            steamVersion = (SteamVersion)serializer.Deserialize(xml_reader);
                        }
                        catch (Exception ex)
                        {
                            Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Error_Occured_SupertestVersion_Loaded"), ClientType.GetParameters().ClientName) + ex.Message);
                        }

                        // All three versions read here (Client, Locale, Hdcontent) are required
                        // once the document has loaded; an empty one throws.
                        if (steamVersion != null)
                        {
                            if (!string.IsNullOrEmpty(steamVersion.Client))
                            {
                                _etalonClientInfo = new PatchResponse();
                                _etalonClientInfo.VersionTo = steamVersion.Client;

                                Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                            }
                            else
                                throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient"));

                            if (!string.IsNullOrEmpty(steamVersion.Locale))
                            {
                                _etalonLocalizationInfo = new PatchResponse();
                                _etalonLocalizationInfo.VersionTo = steamVersion.Locale;
                            }
                            else
                                throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Content"));

                            if (!string.IsNullOrEmpty(steamVersion.Hdcontent))
                            {
                                HdContentEtalonVersion = steamVersion.Hdcontent;
                                Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_HDVersion_Info"), HdContentEtalonVersion));
                            }
                            else
                                throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_HDClient"));
                        }
                    }
                    else
                    {
                        // The client version is found by walking the patch chain from "0.001" to
                        // its last step, in the same way as the launcher walk in the WorldOfTanksL
                        // branch.
                        string versionToCheck = "0.001";

                        do
                        {
                            // Each step's whole response replaces _etalonClientInfo, so after the
                            // loop it holds the final step of the chain.
                            patch_response = client_manager.GetClientPatchResponse(updateHost, versionToCheck, false);

                            if (patch_response != null && patch_response.VersionTo != null)
                            {
                                _etalonClientInfo = patch_response;
                                versionToCheck = patch_response.VersionTo;
                            }
                            Thread.Sleep(20);
                        }
                        while (patch_response != null && patch_response.VersionTo != null);

                        // If the sentinel is unchanged, the very first query gave no version, and
                        // this is treated as a failed client download.
                        if (versionToCheck != "0.001")
                            Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Client"));

                        // The UD-sound chain is walked only for appType "ultra". Its final
                        // VersionTo becomes UdSoundEtalonVersion.
                        if (!string.IsNullOrEmpty(appType) && appType.Equals("ultra"))
                        {
                            versionToCheck = "0.001";

                            do
                            {
                                // The walk restarts from "0.001" because versionToCheck still
                                // holds the final client version from the previous loop.
                                patch_response = client_manager.GetUdSoundInfo(updateHost, versionToCheck, false);

                                if (patch_response != null && patch_response.VersionTo != null)
                                {
                                    UdSoundEtalonVersion = patch_response.VersionTo;
                                    versionToCheck = patch_response.VersionTo;
                                }

                                Thread.Sleep(20);
                            }
                            while (patch_response != null && patch_response.VersionTo != null);

                            // When no UD-sound version is found, the method throws, unless
                            // UpdateHost contains one of the three staging host substrings tested
                            // here. In that case it goes on without a UD-sound version.
                            if (versionToCheck != "0.001")
                                Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_UDVersion_Info"), UdSoundEtalonVersion));
                            else if (string.IsNullOrEmpty(UpdateHost) || !UpdateHost.Contains("staging-alpha.example"))
                            {
                                // This point is reached when UpdateHost lacks the first substring.
                                // The method throws only if the host also lacks both of the other
                                // two.
                                if (!UpdateHost.Contains("staging-beta.example") && !UpdateHost.Contains("staging-gamma.example"))
                                {
                                    throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_UDClient"));
                                }
                            }
                        }

                        // This is the only failure in these methods that does not throw. A missing
                        // locale logs an error (third argument true) and returns false, skipping
                        // the launcher walk and the progress increment.
                        patch_response = client_manager.GetLocaleInfo(updateHost, clientLang, "locale", false);

                        if (patch_response != null)
                            _etalonLocalizationInfo = patch_response;
                        else
                        {
                            // Because of this return, the caller gets false even though the token
                            // was not cancelled. Callers must therefore not read a false result as
                            // cancellation alone.
                            Manager.Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Content") + "\n", true);
                            return false;
                        }

                        // The sentinel is reset before the launcher walk, since versionToCheck
                        // holds the last client or UD-sound version at this point.
                        versionToCheck = "0.001";

                        do
                        {
                            // The launcher chain is walked for clientLang in the same way as the
                            // WorldOfTanksL branch.
                            patch_response = client_manager.GetLauncherInfo(updateHost, clientLang, versionToCheck, false);

                            if (patch_response != null && patch_response.VersionTo != null)
                            {
                                _etalonLauncherInfo = patch_response;
                                versionToCheck = patch_response.VersionTo;
                            }
                            Thread.Sleep(20);
                        }
                        while (patch_response != null && patch_response.VersionTo != null);
                        // A launcher version is required on the non-Steam path; if the first query
                        // found no step, the method fails.
                        if (versionToCheck == "0.001")
                        {
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Launcher"));
                        }
                    } 
                }
                else if (ClientType == ClientType.WotblitzL && ClientRegion.Equals("Steam"))
                {
                    // This branch reads the same SteamVersion document as the Steam branch above,
                    // with the same swallowed load errors and the same required Client, Locale and
                    // Hdcontent fields. WotblitzL in other regions matches no branch.
                    SteamVersion steamVersion = null;

                    try
                    {
                        using XmlReader xml_reader = XmlReader.Create(string.Format(AppSettings.Properties.SupertestVerLinkFormatString, ClientType, ClientRegion));
                        XmlSerializer serializer = new XmlSerializer(typeof(SteamVersion));
                        steamVersion = (SteamVersion)serializer.Deserialize(xml_reader);
                    }
                    catch (Exception ex)
                    {
                        Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Error_Occured_SupertestVersion_Loaded"), ClientType.GetParameters().ClientName) + ex.Message);
                    }

                    // A null result here means the load failed and was only logged. The method
                    // then succeeds with the etalon fields left as they were.
                    if (steamVersion != null)
                    {
                        if (!string.IsNullOrEmpty(steamVersion.Client))
                        {
                            _etalonClientInfo = new PatchResponse();
                            _etalonClientInfo.VersionTo = steamVersion.Client;

                            Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient"));

                        if (!string.IsNullOrEmpty(steamVersion.Locale))
                        {
                            _etalonLocalizationInfo = new PatchResponse();
                            _etalonLocalizationInfo.VersionTo = steamVersion.Locale;
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Content"));

                        if (!string.IsNullOrEmpty(steamVersion.Hdcontent))
                        {
                            HdContentEtalonVersion = steamVersion.Hdcontent;
                            Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_HDVersion_Info"), HdContentEtalonVersion));
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_HDClient"));
                    }
                }

                // Progress is added with the same key and fallback of 1 as in
                // DownloadEtalonInfoForClientWGC. The locale early return above skips this step.
                viewClientCheckInfo.ProgressValue += Manager.Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonInfoForClient")
                            ? Manager.Logging.SelectedProcessPercent["DownloadEtalonInfoForClient"]
                            : 1;

                // Client type and region pairs that no branch handles, such as WotblitzL outside
                // region "Steam", reach this point without fetching anything.
                return true;
            }
            catch (Exception ex)
            {
                // Every exception thrown in the branches above is logged once more here and
                // rethrown to the caller.
                Manager.Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient") + ": \n" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Download etalon info for client from steam.
        /// </summary>
        /// <param name="cancelToken">CancellationToken object instance.</param>
        /// <returns>true, if info downloaded successfully, false otherwise.</returns>
        private bool DownloadEtalonInfoForClientSteam(CancellationToken cancelToken)
        {
            // This check returns false for a cancellation that already exists at entry; it is the
            // only false result this method has.
            if (cancelToken.IsCancellationRequested) { return false; }

            Manager.Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Load_Etalon_Client_Info"), false, ViewClientCheckInfo);

            try
            {
                // The shared _gameVers field is cleared so that no game-center result from an
                // earlier run stays next to the Steam values.
                _gameVers = null;

                // Only region "Steam" for WorldOfWarshipsL and WotblitzL is handled. Any other
                // client type or region fetches nothing and still reports success.
                if (ClientType == ClientType.WorldOfWarshipsL)
                {
                    if (ClientRegion.Equals("Steam"))
                    {
                        // The XML load here has no inner try, so a download or parse error goes
                        // straight to the outer catch, where it is logged and rethrown. The other
                        // two methods instead log such errors and continue.
                        SteamVersion steamVersion = null;

                        using XmlReader xml_reader = XmlReader.Create(string.Format(AppSettings.Properties.SupertestVerLinkFormatString, ClientType, ClientRegion));
                        XmlSerializer serializer = new XmlSerializer(typeof(SteamVersion));
                        steamVersion = (SteamVersion)serializer.Deserialize(xml_reader);

                        // Only Client and Locale are read on this path, and both are required. HD
                        // content, UD sound and launcher versions are left unchanged.
                        if (steamVersion != null)
                        {
                            if (!string.IsNullOrEmpty(steamVersion.Client))
                            {
                                _etalonClientInfo = new PatchResponse();
                                _etalonClientInfo.VersionTo = steamVersion.Client;

                                Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                            }
                            else
                                throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient"));

                            if (!string.IsNullOrEmpty(steamVersion.Locale))
                            {
                                _etalonLocalizationInfo = new PatchResponse();
                                _etalonLocalizationInfo.VersionTo = steamVersion.Locale;
                            }
                            else
                                throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Content"));
                        }
                    }
                }
                else if (ClientType == ClientType.WotblitzL && ClientRegion.Equals("Steam"))
                {
                    // The reader opened above is disposed at the end of this else-if block. Any
                    // failure while reading it is rethrown to the caller.
                    SteamVersion steamVersion = null;

                    using XmlReader xml_reader = XmlReader.Create(string.Format(AppSettings.Properties.SupertestVerLinkFormatString, ClientType, ClientRegion));
                    XmlSerializer serializer = new XmlSerializer(typeof(SteamVersion));
                    steamVersion = (SteamVersion)serializer.Deserialize(xml_reader);

                    if (steamVersion != null)
                    {
                        if (!string.IsNullOrEmpty(steamVersion.Client))
                        {
                            _etalonClientInfo = new PatchResponse();
                            _etalonClientInfo.VersionTo = steamVersion.Client;

                            Manager.Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient"));

                        if (!string.IsNullOrEmpty(steamVersion.Locale))
                        {
                            _etalonLocalizationInfo = new PatchResponse();
                            _etalonLocalizationInfo.VersionTo = steamVersion.Locale;
                        }
                        else
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Content"));
                    }
                }

                // Progress is added with the same key and fallback of 1 as the other two methods,
                // including when no branch matched.
                viewClientCheckInfo.ProgressValue += Manager.Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonInfoForClient")
                            ? Manager.Logging.SelectedProcessPercent["DownloadEtalonInfoForClient"]
                            : 1;

                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so a Steam document that cannot be
                // read makes the caller see an exception rather than false.
                Manager.Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient") + ": \n" + ex.Message);
                throw;
            }
        }
        #endregion
    }
}
