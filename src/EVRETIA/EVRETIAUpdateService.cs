/*
 * Fetches update-service data over HTTP. Each public method turns a request object into GET query
 * parameters, resolves a fixed relative API path against request.Url, downloads the reply and
 * deserializes its UTF-8 XML with Serialize.DeserializeFromXmlString. The metadata call rebuilds a
 * minimal response with XPath when deserialization gives no app id. The integrity check call makes
 * one request per non-empty part version through the private helper and collects the replies in a
 * fixed order. A null request gives null, or an empty list for integrity checks.
 */
namespace TalnoNor.EVRETIA
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Net;
    using System.Text;
    using System.Xml;

    using Manager;

    using TalnoNor.EVRETIA.Requests;

    using Responses;

    /// <summary>
    /// Has no fields. Each call creates and disposes its own WebClient, so calls share no state and
    /// query parameters never carry over from one request to the next.
    /// </summary>
    public class EVRETIAUpdateService
    {
        #region Public Methods

        /// <summary>
        /// Queries api/v1/metadata/ with guid, chain_id and protocol_version. It returns the
        /// deserialized response, or a response rebuilt from the raw XML when that result is null
        /// or has a null App_id.
        /// </summary>
        public MetadataResponse GetMetadataResponse(MetadataRequest request)
        {
            if (request != null)
            {
                // WebClient.DownloadData throws WebException on a connection failure or an error
                // HTTP status. Nothing in this method catches it, so it reaches the caller.
                using (var webClient = new WebClient())
                {
                    // Each key is added only when its field is non-empty. A null or empty value
                    // leaves the parameter out of the URL instead of sending it blank, and the
                    // other methods follow the same rule.
                    if (!string.IsNullOrEmpty(request.Guid))
                    {
                        webClient.QueryString.Add("guid", request.Guid);
                    }

                    if (!string.IsNullOrEmpty(request.ChainId))
                    {
                        webClient.QueryString.Add("chain_id", request.ChainId);
                    }

                    if (!string.IsNullOrEmpty(request.ProtocolVersion))
                    {
                        webClient.QueryString.Add("protocol_version", request.ProtocolVersion);
                    }

                    // request.Url must hold an absolute URI; the Uri constructor throws for a null
                    // or relative string.
                    Uri uriRequest = new Uri(request.Url);
                    // Relative resolution keeps the base path only up to its last slash. A base
                    // path ending in /a/ gives /a/api/v1/metadata/, while one ending in /a gives
                    // /api/v1/metadata/. WebClient appends the query parameters collected above.
                    var responseXmlByte = webClient.DownloadData(new Uri(uriRequest, "api/v1/metadata/"));
                    // The raw text is kept for the XPath fallback below.
                    string responseXml = Encoding.UTF8.GetString(responseXmlByte);
                  
                    MetadataResponse response = 
                        Serialize.DeserializeFromXmlString<MetadataResponse>(
                            Encoding.UTF8.GetString(
                                responseXmlByte));
                    // A reply that deserializes but has no app_id bound directly under the root is
                    // treated like a failed one. It is replaced by a new object, so any other
                    // fields it did map are dropped.
                    if (response == null || response.App_id == null)
                    {
                        //Ложный ответ
                        response = new MetadataResponse();
                        XmlDocument doc = new XmlDocument();
                        // With the resolver cleared, loading resolves no external DTDs or
                        // entities. LoadXml throws XmlException for text that is not well-formed,
                        // and that exception also reaches the caller.
                        doc.XmlResolver = null;
                        doc.LoadXml(responseXml);
                        if (doc.DocumentElement != null)
                        {
                            // The // steps match app_id at any depth below predefined_section
                            // below a protocol element, and SelectSingleNode takes the first match
                            // in document order. A missing node leaves the property null.
                            var appIdNode = doc.DocumentElement.SelectSingleNode("//protocol//predefined_section//app_id");
                            if (appIdNode != null)
                            {
                                response.App_id = appIdNode.InnerText;
                            }
                            var chainIdNode = doc.DocumentElement.SelectSingleNode("//protocol//predefined_section//chain_id");
                            if (chainIdNode != null)
                            {
                                response.Chain_id = chainIdNode.InnerText;
                            }
                            // The metadata version element is looked up first; the protocol
                            // version element is the fallback.
                            var metadataVersionNode = doc.DocumentElement.SelectSingleNode("//protocol//predefined_section//metadata_version");
                            if (metadataVersionNode != null)
                            {
                                response.Metadata_version = metadataVersionNode.InnerText;
                            }
                            else
                            {
                                // This path selects a version element, not the version attribute
                                // of protocol. Because of //, a version element nested anywhere
                                // below protocol can match; the first in document order is used.
                                var versionNode = doc.DocumentElement.SelectSingleNode("//protocol//version");
                                if (versionNode != null)
                                {
                                    response.Metadata_version = versionNode.InnerText;
                                }
                            }
                        }
                    }
                    // On the fallback path only App_id, Chain_id and Metadata_version can be
                    // filled; every other property stays null.
                    return response;
                }
            }

            return null;
        }

        /// <summary>
        /// Asks api/v1/patches_chain/ for the patch chain, sending each non-empty request field
        /// under its own key. A null request gives null.
        /// </summary>
        public PatchesChainResponse GetPatchesChainResponse(PatchesChainRequest request)
        {
            if (request != null)
            {
                using (var webClient = new WebClient())
                {
                    if (!string.IsNullOrEmpty(request.ProtocolVersion))
                    {
                        webClient.QueryString.Add("protocol_version", request.ProtocolVersion);
                    }

                    if (!string.IsNullOrEmpty(request.ClientType))
                    {
                        webClient.QueryString.Add("client_type", request.ClientType);
                    }

                    if (!string.IsNullOrEmpty(request.Lang))
                    {
                        webClient.QueryString.Add("lang", request.Lang);
                    }

                    if (!string.IsNullOrEmpty(request.MetadataVersion))
                    {
                        webClient.QueryString.Add("metadata_version", request.MetadataVersion);
                    }

                    if (!string.IsNullOrEmpty(request.MetadataProtocolVersion))
                    {
                        webClient.QueryString.Add("metadata_protocol_version", request.MetadataProtocolVersion);
                    }

                    if (!string.IsNullOrEmpty(request.ChainId))
                    {
                        webClient.QueryString.Add("chain_id", request.ChainId);
                    }

                    if (!string.IsNullOrEmpty(request.InstallationId))
                    {
                        webClient.QueryString.Add("installation_id", request.InstallationId);
                    }

                    if (!string.IsNullOrEmpty(request.ClientCurrentVersion))
                    {
                        webClient.QueryString.Add("client_current_version", request.ClientCurrentVersion);
                    }

                    if (!string.IsNullOrEmpty(request.HdcontentCurrentVersion))
                    {
                        webClient.QueryString.Add("hdcontent_current_version", request.HdcontentCurrentVersion);
                    }

                    if (!string.IsNullOrEmpty(request.UdSoundCurrentVersion))
                    {
                        webClient.QueryString.Add("udsound_current_version", request.UdSoundCurrentVersion);
                    }

                    if (!string.IsNullOrEmpty(request.HotFixCurrentVersion))
                    {
                        webClient.QueryString.Add("hotfix_current_version", request.HotFixCurrentVersion);
                    }

                    // LocaleCurrentVersion is sent under a key chosen by GameId. A GameId
                    // containing "CLBR.RU." or "WOWP.WW." sends content_current_version; any other
                    // GameId, or an empty one, sends locale_current_version. For example, a GameId
                    // containing "WOWP" but not "WOWP.WW." still sends locale_current_version.
                    // Contains is ordinal and case-sensitive.
                    if (!string.IsNullOrEmpty(request.LocaleCurrentVersion))
                    {
                        if (!string.IsNullOrEmpty(request.GameId))
                        {
                            if (request.GameId.Contains("CLBR.RU.") || request.GameId.Contains("WOWP.WW."))
                            {
                                webClient.QueryString.Add("content_current_version", request.LocaleCurrentVersion);
                            }
                            else
                            {
                                webClient.QueryString.Add("locale_current_version", request.LocaleCurrentVersion);
                            }
                        }
                        else
                        {
                            webClient.QueryString.Add("locale_current_version", request.LocaleCurrentVersion);
                        }                    
                    }

                    if (!string.IsNullOrEmpty(request.SdcontentCurrentVersion))
                    {
                        webClient.QueryString.Add("sdcontent_current_version", request.SdcontentCurrentVersion);
                    }

                    if (!string.IsNullOrEmpty(request.TmCurrentVersion))
                    {
                        webClient.QueryString.Add("tm_current_version", request.TmCurrentVersion);
                    }

                    if (!string.IsNullOrEmpty(request.WwlocaleCurrentVersion))
                    {
                        webClient.QueryString.Add("wwlocale_current_version", request.WwlocaleCurrentVersion);
                    }

                    // game_id is sent as its own parameter whichever key was chosen above.
                    if (!string.IsNullOrEmpty(request.GameId))
                    {
                        webClient.QueryString.Add("game_id", request.GameId);
                    }

                    if (!string.IsNullOrEmpty(request.Win32CurrentVersion))
                    {
                        webClient.QueryString.Add("win32_current_version", request.Win32CurrentVersion);
                    }
                    
                    Uri uriRequest = new Uri(request.Url);

                    var responseXml =
                        Encoding.UTF8.GetString(webClient.DownloadData(new Uri(uriRequest, "api/v1/patches_chain/")));
                    // There is no fallback here; whatever the deserializer returns is passed
                    // straight back.
                    PatchesChainResponse response = Serialize.DeserializeFromXmlString<PatchesChainResponse>(responseXml);
                    return response;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the same request as GetPatchesChainResponse with two differences.
        /// LocaleCurrentVersion always goes out as content_current_version whatever GameId holds,
        /// and UdSoundCurrentVersion and HotFixCurrentVersion are never sent.
        /// </summary>
        public PatchesChainResponse GetPatchesChainResponseForWoWP(PatchesChainRequest request)
        {
            if (request != null)
            {
                using (var webClient = new WebClient())
                {
                    if (!string.IsNullOrEmpty(request.ProtocolVersion))
                    {
                        webClient.QueryString.Add("protocol_version", request.ProtocolVersion);
                    }

                    if (!string.IsNullOrEmpty(request.ClientType))
                    {
                        webClient.QueryString.Add("client_type", request.ClientType);
                    }

                    if (!string.IsNullOrEmpty(request.Lang))
                    {
                        webClient.QueryString.Add("lang", request.Lang);
                    }

                    if (!string.IsNullOrEmpty(request.MetadataVersion))
                    {
                        webClient.QueryString.Add("metadata_version", request.MetadataVersion);
                    }

                    if (!string.IsNullOrEmpty(request.MetadataProtocolVersion))
                    {
                        webClient.QueryString.Add("metadata_protocol_version", request.MetadataProtocolVersion);
                    }

                    if (!string.IsNullOrEmpty(request.ChainId))
                    {
                        webClient.QueryString.Add("chain_id", request.ChainId);
                    }

                    if (!string.IsNullOrEmpty(request.InstallationId))
                    {
                        webClient.QueryString.Add("installation_id", request.InstallationId);
                    }

                    if (!string.IsNullOrEmpty(request.ClientCurrentVersion))
                    {
                        webClient.QueryString.Add("client_current_version", request.ClientCurrentVersion);
                    }

                    if (!string.IsNullOrEmpty(request.HdcontentCurrentVersion))
                    {
                        webClient.QueryString.Add("hdcontent_current_version", request.HdcontentCurrentVersion);
                    }

                    // No GameId test: the content key is used for every game id.
                    if (!string.IsNullOrEmpty(request.LocaleCurrentVersion))
                    {
                        webClient.QueryString.Add("content_current_version", request.LocaleCurrentVersion);
                    }              

                    if (!string.IsNullOrEmpty(request.SdcontentCurrentVersion))
                    {
                        webClient.QueryString.Add("sdcontent_current_version", request.SdcontentCurrentVersion);
                    }

                    if (!string.IsNullOrEmpty(request.TmCurrentVersion))
                    {
                        webClient.QueryString.Add("tm_current_version", request.TmCurrentVersion);
                    }

                    if (!string.IsNullOrEmpty(request.WwlocaleCurrentVersion))
                    {
                        webClient.QueryString.Add("wwlocale_current_version", request.WwlocaleCurrentVersion);
                    }

                    if (!string.IsNullOrEmpty(request.GameId))
                    {
                        webClient.QueryString.Add("game_id", request.GameId);
                    }

                    if (!string.IsNullOrEmpty(request.Win32CurrentVersion))
                    {
                        webClient.QueryString.Add("win32_current_version", request.Win32CurrentVersion);
                    }

                    Uri uriRequest = new Uri(request.Url);

                    var responseXml =
                        Encoding.UTF8.GetString(webClient.DownloadData(new Uri(uriRequest, "api/v1/patches_chain/")));
                    PatchesChainResponse response = Serialize.DeserializeFromXmlString<PatchesChainResponse>(responseXml);
                    return response;
                }
            }

            return null;
        }
        /// <summary>
        /// Returns one IntegrityCheckResponse per non-empty check version, in the order client,
        /// locale, sdcontent, hdcontent, udsound, tm, wwlocale, hotfix. For example, a request with
        /// only ClientCheckVersion and TmCheckVersion set makes two HTTP calls and returns two
        /// entries, client first. A null request, or one with no versions set, gives an empty list.
        /// </summary>
        public ICollection<IntegrityCheckResponse> GetIntegrityCheckResponses(IntegrityCheckRequest request)
        {
            try
            {
                ICollection<IntegrityCheckResponse> responses = new List<IntegrityCheckResponse>();
                if (request != null)
                {
                    // One collection is reused for every part, and each later block clears it
                    // first so the next call carries only that part's keys. Reuse works because
                    // the helper copies the entries into its own client's query string before
                    // returning.
                    NameValueCollection versionCollection = new NameValueCollection();
                    if (!string.IsNullOrEmpty(request.ClientCheckVersion))
                    {
                        versionCollection.Add("client_check_version", request.ClientCheckVersion);
                        responses.Add(GetPartIntegrityCheckResponse(request, versionCollection));
                    }

                    // The locale part is requested only when both LocaleCheckVersion and
                    // LocaleLang are non-empty. A version without a language skips the part.
                    if (!string.IsNullOrEmpty(request.LocaleCheckVersion) && !string.IsNullOrEmpty(request.LocaleLang))
                    {
                        versionCollection.Clear();
                        // Branches are tested in order and the first match wins, so a GameId
                        // containing both "WOWP" and "WOWS." takes this branch. The "WOWP" and
                        // "CLBR.RU." branches send content_lang and content_check_version. The
                        // "WOWS." branch sends only locale_check_version, with no language key.
                        // Any other or empty GameId sends locale_lang and locale_check_version.
                        if (!string.IsNullOrEmpty(request.GameId) && request.GameId.Contains("WOWP"))
                        {
                            versionCollection.Add("content_lang", request.LocaleLang);
                            versionCollection.Add("content_check_version", request.LocaleCheckVersion);
                        }
                        else if (!string.IsNullOrEmpty(request.GameId) && request.GameId.Contains("CLBR.RU."))
                        {
                            versionCollection.Add("content_lang", request.LocaleLang);
                            versionCollection.Add("content_check_version", request.LocaleCheckVersion);
                        }
                        else if (!string.IsNullOrEmpty(request.GameId) && request.GameId.Contains("WOWS."))
                        {
                            versionCollection.Add("locale_check_version", request.LocaleCheckVersion);
                        }
                        else
                        {
                            versionCollection.Add("locale_lang", request.LocaleLang);
                            versionCollection.Add("locale_check_version", request.LocaleCheckVersion);
                        }

                        responses.Add(GetPartIntegrityCheckResponse(request, versionCollection));
                    }

                    if (!string.IsNullOrEmpty(request.SdcontentCheckVersion))
                    {
                        versionCollection.Clear();
                        versionCollection.Add("sdcontent_check_version", request.SdcontentCheckVersion);
                        responses.Add(GetPartIntegrityCheckResponse(request, versionCollection));
                    }

                    if (!string.IsNullOrEmpty(request.HdcontentCheckVersion))
                    {
                        versionCollection.Clear();
                        versionCollection.Add("hdcontent_check_version", request.HdcontentCheckVersion);
                        responses.Add(GetPartIntegrityCheckResponse(request, versionCollection));
                    }

                    if (!string.IsNullOrEmpty(request.UdSoundCheckVersion))
                    {
                        versionCollection.Clear();
                        versionCollection.Add("udsound_check_version", request.UdSoundCheckVersion);
                        responses.Add(GetPartIntegrityCheckResponse(request, versionCollection));
                    }

                    if (!string.IsNullOrEmpty(request.TmCheckVersion))
                    {
                        versionCollection.Clear();
                        versionCollection.Add("tm_check_version", request.TmCheckVersion);
                        responses.Add(GetPartIntegrityCheckResponse(request, versionCollection));
                    }

                    if (!string.IsNullOrEmpty(request.WwlocaleCheckVersion))
                    {
                        versionCollection.Clear();
                        versionCollection.Add("wwlocale_check_version", request.WwlocaleCheckVersion);
                        responses.Add(GetPartIntegrityCheckResponse(request, versionCollection));
                    }

                    if (!string.IsNullOrEmpty(request.HotfixCheckVersion))
                    {
                        versionCollection.Clear();
                        versionCollection.Add("hotfix_check_version", request.HotfixCheckVersion);
                        responses.Add(GetPartIntegrityCheckResponse(request, versionCollection));
                    }
                }

                return responses;
            }
            catch (Exception e)
            {
                // A failure in any part is logged with a timestamp, the message and the stack
                // trace, then rethrown. This covers the network, XML parsing and URI building.
                // Responses already collected for earlier parts are lost with it.
                Logging.AddLogToFile(string.Format(@"{0} - Ошибка при получении списка торрент файлов интегрити: {1}" + Environment.NewLine,
                    DateTime.Now.ToString(), e.Message.ToString() + "|" + e.StackTrace), null);
                throw;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Makes one call to api/v2/integrity_check/, the v2 path, where the other calls use v1. It
        /// sends protocol_version, game_id and chain_id from the request, plus the part-specific
        /// keys passed in versionCollection.
        /// </summary>
        private IntegrityCheckResponse GetPartIntegrityCheckResponse(IntegrityCheckRequest request, NameValueCollection versionCollection)
        {
            using (var webClient = new WebClient())
            {
                if (!string.IsNullOrEmpty(request.ProtocolVersion))
                {
                    webClient.QueryString.Add("protocol_version", request.ProtocolVersion);
                }

                if (!string.IsNullOrEmpty(request.GameId))
                {
                    webClient.QueryString.Add("game_id", request.GameId);
                }

                if (!string.IsNullOrEmpty(request.Сhainid))
                {
                    webClient.QueryString.Add("chain_id", request.Сhainid);
                }

                if (versionCollection != null)
                {
                    // NameValueCollection.Add copies every key and value into this client's query
                    // string, so the caller may clear its collection afterwards. A null collection
                    // sends only the common keys.
                    webClient.QueryString.Add(versionCollection);
                }

                // The same resolution rule as the metadata call applies: a base URL without a
                // trailing slash loses its last path segment.
                Uri uriRequest = new Uri(request.Url);
                var responseXmlByte = webClient.DownloadData(new Uri(uriRequest, "api/v2/integrity_check/"));
                // The bytes are decoded as UTF-8 whatever charset the server declares.
                return Serialize.DeserializeFromXmlString<IntegrityCheckResponse>(Encoding.UTF8.GetString(responseXmlByte));
            }
        }
        #endregion
    }
}
