/*
 * Fetches the reference ("etalon") version data for a client and compares the installed client's
 * versions against it. The DownloadEtalonInfoForClient* methods fill _etalonClientInfo and
 * _etalonLocalizationInfo from a remote XML document, or VKEtalonBuildVersion from VKPlayService.
 * The matching CheckClientVersions* methods then read those values, so a download must run before
 * its check. Every method returns false at once when cancellation has been requested. Successful
 * steps advance viewClientCheckInfo.ProgressValue by a weight from Logging.SelectedProcessPercent,
 * or by 1 when no weight is configured.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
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
        #region Private methods 

        /// <summary>
        /// DownloadEtalonInfoForClient
        /// </summary>
        private Boolean DownloadEtalonInfoForClientMSStore(CancellationToken cancelToken)
        {
            //Если получен сигнал выхода, останавливаем процесс
            if (cancelToken.IsCancellationRequested)
            {
                // Cancellation is checked only here at entry, and this early return leaves the
                // etalon fields, the log and the progress value untouched.
                return false;
            }


            // log start DownloadEtalonInfoForClient
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Load_Etalon_Client_Info"), viewClientCheckInfo: ViewClientCheckInfo);

            // Any exception raised inside, including the validation exceptions below, is logged
            // with its message and then rethrown, so the caller still sees the failure.
            try
            {
                _gameVers = null;

                // The fetch runs only when ClientRegion is exactly "MSStore" (ordinal,
                // case-sensitive). Any other region skips to the progress step and returns true,
                // leaving the etalon fields as they were.
                if (ClientRegion.Equals("MSStore"))
                {
                    SteamVersion steamVersion = null;

                    using XmlReader xmlFile = XmlReader.Create(String.Format(AppSettings.Properties.MSStoreVerLinkFormatString, ClientType, ClientRegion, AppType));
                    // The URL comes from the configured format string with ClientType,
                    // ClientRegion and AppType as its three arguments. The using declaration
                    // disposes the reader at the end of this if block.
                    XmlSerializer serializer = new XmlSerializer(typeof(SteamVersion));
                    // Malformed XML makes Deserialize throw, which reaches the outer catch and is
                    // rethrown.
                    steamVersion = (SteamVersion)serializer.Deserialize(xmlFile);

                    if (steamVersion != null)
                    {
                        //client
                        if (!String.IsNullOrEmpty(steamVersion.Client))
                        {
                            // A new PatchResponse with only VersionTo set; CheckClientVersions and
                            // CheckClientVersionsSteam compare clientVersion against this value.
                            _etalonClientInfo = new PatchResponse();
                            _etalonClientInfo.VersionTo = steamVersion.Client;
                            Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                        }
                        else
                        {
                            // An empty Client value fails the whole download. The outer catch logs
                            // the same localized text again with this message appended.
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient"));
                        }

                        //language
                        if (!String.IsNullOrEmpty(steamVersion.Locale))
                        {
                            // The locale version is kept separately; no check in this file reads
                            // it.
                            _etalonLocalizationInfo = new PatchResponse();
                            _etalonLocalizationInfo.VersionTo = steamVersion.Locale;
                        }
                        else
                        {
                            // By this point _etalonClientInfo has already been replaced, so a
                            // missing locale fails the step but does not restore the old client
                            // value.
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Content"));
                        }
                    }

                }

                // Adds the configured weight for the "DownloadEtalonInfoForClient" key. For
                // example, a map entry of 5 adds 5, and a missing entry adds 1.
                viewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonInfoForClient") ? Logging.SelectedProcessPercent["DownloadEtalonInfoForClient"] : 1;

                return true;
            }
            catch (Exception eClientEtalon)
            {
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient") + ": \n" + eClientEtalon.Message);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Same steps as the MSStore variant, but it fetches only for WorldOfWarshipsL in the
        /// "EpicStore" region, builds the URL from SupertestVerLinkFormatString with two arguments,
        /// and handles a failed fetch as a soft stop.
        /// </summary>
        private Boolean DownloadEtalonInfoForClientEpicStore(CancellationToken cancelToken)
        {
            //Если получен сигнал выхода, останавливаем процесс
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }


            // log start DownloadEtalonInfoForClient
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Load_Etalon_Client_Info"), viewClientCheckInfo: ViewClientCheckInfo);

            try
            {
                _gameVers = null;

                // Any other type or region combination skips the fetch and still counts as a
                // success with progress added.
                if (ClientType == ClientType.WorldOfWarshipsL && ClientRegion.Equals("EpicStore"))
                {
                    SteamVersion steamVersion = null;

                    // This inner try covers only fetching and parsing. A network or XML failure is
                    // therefore turned into an interruption instead of an exception.
                    try
                    {
                        using XmlReader xmlFile = XmlReader.Create(String.Format(AppSettings.Properties.SupertestVerLinkFormatString, ClientType, ClientRegion));
                        XmlSerializer serializer = new XmlSerializer(typeof(SteamVersion));
                        steamVersion = (SteamVersion)serializer.Deserialize(xmlFile);
                    }
                    catch (Exception exp)
                    {
                        //бывают случаи когда интернет соединение в наличии, но получить xml не получается этим ошибка
                        SetThreadInterrupted(String.Format(LocalizationManager.GetLocalizedString("Message_Error_Occured_EpicStoreVersion_Loaded"), ClientType.GetParameters().ClientName) + exp.Message, CheckingState.ExceptionClientCheck, InfoBlockIcon.WarningOrange);

                        // Returning false here bypasses the outer catch. The caller gets a stop
                        // with a warning state and no exception.
                        Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Error_Occured_EpicStoreVersion_Loaded"), ClientType.GetParameters().ClientName) + exp.Message, true);
                        return false;
                    }

                    // A null steamVersion skips validation and returns true with the old etalon
                    // values kept.
                    if (steamVersion != null)
                    {
                        //client
                        if (!String.IsNullOrEmpty(steamVersion.Client))
                        {
                            _etalonClientInfo = new PatchResponse();
                            _etalonClientInfo.VersionTo = steamVersion.Client;
                            Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Client_Version_Info"), _etalonClientInfo.VersionTo));
                        }
                        else
                        {
                            // Unlike fetch errors, an empty field in a successfully parsed
                            // document throws and propagates through the outer catch.
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient"));
                        }

                        //language
                        if (!String.IsNullOrEmpty(steamVersion.Locale))
                        {
                            _etalonLocalizationInfo = new PatchResponse();
                            _etalonLocalizationInfo.VersionTo = steamVersion.Locale;
                        }
                        else
                        {
                            throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_While_Download_From_UpdateServer_Content"));
                        }
                    }

                }

                viewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("DownloadEtalonInfoForClient") ? Logging.SelectedProcessPercent["DownloadEtalonInfoForClient"] : 1;

                return true;
            }
            catch (Exception eClientEtalon)
            {
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient") + ": \n" + eClientEtalon.Message);
                throw;
            }
        }
        /// <summary>
        /// Asks VKPlayService for the reference build id of GameId. It stores no PatchResponse;
        /// CheckClientVersionsVkPlay compares build ids instead.
        /// </summary>
        private Boolean DownloadEtalonInfoForClientVkPlay(CancellationToken cancelToken)
        {
            //Если получен сигнал выхода, останавливаем процесс
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }


            // log start DownloadEtalonInfoForClient
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Load_Etalon_Client_Info"), viewClientCheckInfo: ViewClientCheckInfo);

            try
            {
                _gameVers = null;

                var downloader = new TalnoNor.Manager.GameUpdaters.VKPlayService();
                VKEtalonBuildVersion = downloader.GetEtalonBuildVersion(GameId);
                // Both a null and an empty build id count as a failed download.
                if (string.IsNullOrEmpty(VKEtalonBuildVersion))
                {
                    throw new Exception(LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient"));
                }
                Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Etalon_Build_Version_Info"), VKEtalonBuildVersion));
                // This path returns true without adding to ProgressValue, unlike the two store
                // variants.
                return true;
            }
            catch (Exception eClientEtalon)
            {
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_DownloadEtalonInfoForClient") + ": \n" + eClientEtalon.Message);
                throw;
            }
        }

        /// <summary>
        /// CheckClientVersions
        /// </summary>
        private Boolean CheckClientVersions(CancellationToken cancelToken)
        {
            //Если получен сигнал выхода, останавливаем процесс
            if (cancelToken.IsCancellationRequested)
            {
                // Returns before logging, so a cancelled check leaves no "version check" entry.
                return false;
            }

            // log start CheckClientVersions
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Base_Version_Check"), viewClientCheckInfo: ViewClientCheckInfo);

            //no need here actually, but just in case this thing moves somewhere else in future
            if (clientVersion == null || appType == null)
            {
                // Both the local version and appType must be set before comparing. A missing value
                // is treated as a malformed version file and thrown, not reported as a mismatch.
                throw new Exception(LocalizationManager.GetLocalizedString("Message_Wrong_Version_Client_File_Format") + ": \nclientLocalVersion is null");
            }

            //Сверяем версии
            if (!clientVersion.Equals(_etalonClientInfo.VersionTo))
            {
                // An ordinal string comparison: "0.12.3" against "0.12.4" interrupts the check
                // with VersionsDidntMatch and returns false without adding progress.
                SetThreadInterrupted(string.Format(LocalizationManager.GetLocalizedString("Message_Client_Versions_Didnt_Match"), clientDirectoryPath), CheckingState.VersionsDidntMatch, InfoBlockIcon.WarningOrange);
                return false;
            }

            // For "hd" clients the base version has already matched, and the HD content version
            // must match as well.
            if (appType.Equals("hd"))
            {

                //некоторые клиенты ВВ не имеют HDKontent при этом проходя проверку и им сравнивать нефиг вернем true в this situation
                if (HdContentVersion == null && HdContentEtalonVersion == null && ClientRegion.Equals("WW"))
                {
                    // A "WW" client with no HD content on either side is accepted. This returns
                    // before the final match log and progress increment.
                    return true;
                }
                // Accepts only equal, non-null versions, for example "1.2" against "1.2". One null
                // side, or both null outside "WW", falls through to the mismatch below.
                if (HdContentVersion != null && HdContentVersion.Equals(HdContentEtalonVersion))
                {
                    Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_HDClient_Matches"), clientDirectoryPath));
                    return true;
                }

                SetThreadInterrupted(string.Format(LocalizationManager.GetLocalizedString("Message_Client_Versions_Didnt_Match"), clientDirectoryPath), CheckingState.VersionsDidntMatch, InfoBlockIcon.WarningOrange);
                return false;
            }

            // For "ultra" clients the sound package version decides the result after the base
            // version has matched.
            if (appType.Equals("ultra"))
            {
                //если у нас есть ульта то нам нужно сравнивать её версию
                if (UdSoundVersion.Equals(UdSoundEtalonVersion))
                {
                    Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_UDClient_Matches"), clientDirectoryPath));
                    return true;
                }

                SetThreadInterrupted(string.Format(LocalizationManager.GetLocalizedString("Message_Client_Versions_Didnt_Match"), clientDirectoryPath), CheckingState.VersionsDidntMatch, InfoBlockIcon.WarningOrange);
                return false;
            }

            if (appType.Equals("incomplete"))
            {
                SetThreadInterrupted(string.Format(LocalizationManager.GetLocalizedString("Message_Client_Versions_Didnt_Match"), clientDirectoryPath), CheckingState.VersionsDidntMatch, InfoBlockIcon.WarningOrange);

            }

            //Зарегистрируем факт того клиент прошел проверку
            Logging.LogAction(LogFile, String.Format(LocalizationManager.GetLocalizedString("Message_Client_Matches"), clientDirectoryPath));

            // Progress is added only on this final path. The hd and ultra branches return earlier
            // without it. The key resolves to "CheckClientVersions".
            viewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey(nameof(CheckClientVersions)) ? Logging.SelectedProcessPercent[nameof(CheckClientVersions)] : 1;
            return true;
        }

        /// <summary>
        /// Compares only the base client version against _etalonClientInfo.VersionTo, with no
        /// appType-specific branches.
        /// </summary>
        private Boolean CheckClientVersionsSteam(CancellationToken cancelToken)
        {
            //Если получен сигнал выхода, останавливаем процесс
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }

            // log start CheckClientVersions
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Base_Version_Check"), viewClientCheckInfo: ViewClientCheckInfo);

            //no need here actually, but just in case this thing moves somewhere else in future
            if (clientVersion == null || appType == null)
            {
                throw new Exception(LocalizationManager.GetLocalizedString("Message_Wrong_Version_Client_File_Format") + ": \nclientLocalVersion is null");
            }

            //Сверяем версии
            if (!clientVersion.Equals(_etalonClientInfo.VersionTo))
            {
                // Sets ClientCheckingState itself and also passes the same state to
                // SetThreadInterrupted.
                ClientCheckingState = CheckingState.VersionsDidntMatch;
                SetThreadInterrupted(string.Format(LocalizationManager.GetLocalizedString("Message_Client_Versions_Didnt_Match"), clientDirectoryPath), CheckingState.VersionsDidntMatch, InfoBlockIcon.WarningOrange);
                return false;
            }

            // Shares the "CheckClientVersions" weight key with the general check.
            viewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey(nameof(CheckClientVersions)) ? Logging.SelectedProcessPercent[nameof(CheckClientVersions)] : 1;
            return true;
        }

        /// <summary>
        /// Compares VK build ids rather than clientVersion. It needs vKBuildVersion as well as
        /// clientVersion and appType to be non-null.
        /// </summary>
        private Boolean CheckClientVersionsVkPlay(CancellationToken cancelToken)
        {
            //Если получен сигнал выхода, останавливаем процесс
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }

            // log start CheckClientVersions
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Base_Version_Check"), viewClientCheckInfo: ViewClientCheckInfo);

            //no need here actually, but just in case this thing moves somewhere else in future
            if (clientVersion == null || appType == null || vKBuildVersion == null)
            {
                throw new Exception(LocalizationManager.GetLocalizedString("Message_Wrong_Version_Client_File_Format") + ": \nclientLocalVersion is null");
            }

            //Сверяем версии
            if (!vKBuildVersion.Equals(vKEtalonBuildVersion))
            {
                ClientCheckingState = CheckingState.VersionsDidntMatch;
                SetThreadInterrupted(string.Format(LocalizationManager.GetLocalizedString("Message_Client_Versions_Didnt_Match"), clientDirectoryPath), CheckingState.VersionsDidntMatch, InfoBlockIcon.WarningOrange);
                return false;
            }

            // The same weight key as the other checks, so each variant advances progress by the
            // same amount.
            viewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey(nameof(CheckClientVersions)) ? Logging.SelectedProcessPercent[nameof(CheckClientVersions)] : 1;
            return true;
        }
        #endregion
    }
}
