/*
 * Collects what an installed game client reports about itself and what the update server reports
 * as the current reference release, then checks whether the two match. Load runs four steps in a
 * fixed order: LoadCurrentClientData reads the launcher config, paths.xml and app_type.xml into
 * the local fields, and DownloadEtalonInfoForClient asks the update host named in that config for
 * the latest versions. GetPkgListLinks and GetEtalonMD5ListLinks then turn those versions into
 * links and fetch file lists. The steps share state only through the public properties, using the
 * strings "unknown", "error", "-" and "NO" as status markers, and ClientIsValid reads the combined
 * result.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using TalnoNor.Client.Model;
using TalnoNor.Extensions;
using TalnoNor.Manager;
using TalnoNor.Model.AppConfig;
using WGUpdateServiceApi;
using WGUpdateServiceApi.model;

namespace TalnoNor.Model.Client
{
    /// <summary>
    /// Instances are mutable and have no locking. Each step resets the fields it owns before
    /// filling them, so calling a step again replaces its earlier results rather than merging with
    /// them.
    /// </summary>
    public class ClientData
    {
        /// <summary>
        /// Set by LoadCurrentClientData and always ends with a backslash, so file names such as
        /// paths.xml can be appended to it directly.
        /// </summary>
        public string ClientPath { get; set; }
        /// <summary>
        /// Local versions are read from the launcher config, and each matching *EtalonVersion
        /// property comes from the update server. A local value stays "unknown" when its config
        /// node is missing, except the sdcontent and hdcontent versions, which become "-" in that
        /// case.
        /// </summary>
        public string LauncherVersion { get; set; }
        public string LauncherEtalonVersion { get; set; }
        public string ClientVersion { get; set; }
        public string ClientEtalonVersion { get; set; }
        /// <summary>
        /// One of RU, EU, NA, KR or ASIA, derived from substring tests on the supported_langs
        /// config value. It stays "unknown" when no rule matches, and then no package link can be
        /// built.
        /// </summary>
        public string ClientRegion { get; set; }
        public string LocaleLang { get; set; }
        /// <summary>
        /// Raw text of the supported_langs node, kept as read.
        /// </summary>
        public string SupportedLangs { get; set; }
        public string LocaleVersion { get; set; }
        public string LocaleEtalonVersion { get; set; }
        public string SdcontentVersion { get; set; }
        public string SdcontentEtalonVersion { get; set; }
        public string HdcontentVersion { get; set; }
        public string HdcontentEtalonVersion { get; set; }
        /// <summary>
        /// Read from the app_type node of app_type.xml in the client folder; stays "unknown" when
        /// that file or node is absent.
        /// </summary>
        public string ClientAppType { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// Short tag set together with the detected client type. When no type matches it keeps its
        /// previous value, which is "wot" on a fresh instance.
        /// </summary>
        public string MiniClientName { get; set; }
        /// <summary>
        /// Either taken from the res_mods entry in paths.xml or derived from ClientVersion and the
        /// res_mods subfolders; stays "0" when the launcher config could not be read.
        /// </summary>
        public string ResModsVersion { get; set; }
        /// <summary>
        /// First item under patch_info_urls in the launcher config. It is passed as the request
        /// address to every update-server call and stays empty when the config has no such item.
        /// </summary>
        public string UpdateHost { get; set; }

        /// <summary>
        /// Last responses from the update server for each component, null until
        /// DownloadEtalonInfoForClient gets an answer for that component. For components fetched in
        /// a chain loop they hold the final response that still carried a version_to value.
        /// </summary>
        public PatchResponse etalonClientInfo { get; set; }
        public PatchResponse etalonLocaleInfo { get; set; }
        public PatchResponse etalonLauncherInfo { get; set; }
        public PatchResponse etalonSdContentInfo { get; set; }
        public PatchResponse etalonHdContentInfo { get; set; }

        /// <summary>
        /// Each holds a built link, "unknown" when no link could be built, "error" when the list
        /// behind it was missing, empty or had no ".pkg" text, or "-" when the component does not
        /// apply to the client type.
        /// </summary>
        public string ClientPKGListLink { get; set; }
        public string SdcontentPKGListLink { get; set; }
        public string HdcontentPKGListLink { get; set; }

        /// <summary>
        /// Entries from every package list fetched by GetPkgListLinks, appended in the order
        /// client, sdcontent, hdcontent; duplicates across lists are kept.
        /// </summary>
        public List<ClientFileInfo> PkgFileList { get; set; }

        /// <summary>
        /// Each holds the link whose checksum list loaded with at least one entry, "NO" when
        /// loading gave nothing, or "unknown" when an input needed to build it was missing.
        /// </summary>
        public string ClientEtalonMD5Link { get; set; }
        public string LocaleEtalonMD5Link { get; set; }
        public string LauncherEtalonMD5Link { get; set; }

        /// <summary>
        /// Entries deserialised from the checksum lists named by the links above; empty, or null
        /// after a failed load, when the matching link is not a real link.
        /// </summary>
        public List<ClientFileInfo> ClientEtalonMD5FileInfoList { get; set; }
        public List<ClientFileInfo> LocaleEtalonMD5FileInfoList { get; set; }
        public List<ClientFileInfo> LauncherEtalonMD5FileInfoList { get; set; }

        public bool ClientIsValid
        {
            get
            {
                // All five local versions must equal their reference versions and none may be
                // "unknown", and no package link may be "unknown" or "error". "-" passes both
                // tests, so for the WorldOfWarshipsL type, whose HdcontentEtalonVersion is set to
                // "-", a config without hdcontent_ver gives HdcontentVersion "-" and the hdcontent
                // check holds. A reference value of "error" fails unless the local value is the
                // same string.
                if (ClientVersion != "unknown" && ClientVersion == ClientEtalonVersion
                    && LocaleVersion != "unknown" && LocaleVersion == LocaleEtalonVersion
                    && SdcontentVersion != "unknown" && SdcontentVersion == SdcontentEtalonVersion
                    && HdcontentVersion != "unknown" && HdcontentVersion == HdcontentEtalonVersion
                    && LauncherVersion != "unknown" && LauncherVersion == LauncherEtalonVersion
                    && ClientPKGListLink != "unknown" && ClientPKGListLink != "error" && SdcontentPKGListLink != "unknown" && SdcontentPKGListLink != "error"
                    && HdcontentPKGListLink != "unknown" && HdcontentPKGListLink != "error" && PkgFileList != null && PkgFileList.Count > 0
                    )
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Starts every text field at "unknown" so string comparisons never meet null before Load
        /// runs. ResModsVersion starts at "0", MiniClientName at "wot", UpdateHost empty, and every
        /// list empty rather than null.
        /// </summary>
        public ClientData()
        {
            LauncherVersion = "unknown";
            LauncherEtalonVersion = "unknown";
            ClientVersion = "unknown";
            ClientEtalonVersion = "unknown";
            ClientRegion = "unknown";
            LocaleLang = "unknown";
            SupportedLangs = "unknown";
            LocaleVersion = "unknown";
            LocaleEtalonVersion = "unknown";
            SdcontentVersion = "unknown";
            SdcontentEtalonVersion = "unknown";
            HdcontentVersion = "unknown";
            HdcontentEtalonVersion = "unknown";
            ClientAppType = "unknown";
            ClientName = "unknown";
            ResModsVersion = "0";
            MiniClientName = "wot";
            UpdateHost = string.Empty;

            etalonClientInfo = null;
            etalonLocaleInfo = null;
            etalonLauncherInfo = null;
            etalonSdContentInfo = null;
            etalonHdContentInfo = null;

            ClientPKGListLink = "unknown";
            SdcontentPKGListLink = "unknown";
            HdcontentPKGListLink = "unknown";

            PkgFileList = new List<ClientFileInfo>();

            ClientEtalonMD5Link = "unknown";
            LocaleEtalonMD5Link = "unknown";
            LauncherEtalonMD5Link = "unknown";

            ClientEtalonMD5FileInfoList = new List<ClientFileInfo>();
            LocaleEtalonMD5FileInfoList = new List<ClientFileInfo>();
            LauncherEtalonMD5FileInfoList = new List<ClientFileInfo>();
        }

        /// <summary>
        /// The order matters. Reference versions need UpdateHost, ClientName and LocaleLang from the
        /// local config. The package and checksum links are then built from those reference
        /// versions.
        /// </summary>
        public void Load(string clientPath)
        {
            // clientPath must not be null, because LoadCurrentClientData calls EndsWith on it
            // first. Failed downloads show up as marker strings in the properties and as message
            // boxes, not as exceptions out of this method.
            LoadCurrentClientData(clientPath);
            DownloadEtalonInfoForClient();
            GetPkgListLinks();
            GetEtalonMD5ListLinks();
        }

        /// <summary>
        /// Builds the package file-list link for each component of the detected client type from
        /// ClientRegion and the matching reference version, downloads each list through
        /// GetPkgFileList and appends its entries to PkgFileList. It depends on
        /// DownloadEtalonInfoForClient having filled the reference versions; a version still
        /// "unknown" leaves that component's link "unknown" and nothing is fetched for it.
        /// </summary>
        public void GetPkgListLinks()
        {
            // Resetting here keeps a second call from leaving stale links or appending to the list
            // built by an earlier call.
            ClientPKGListLink = "unknown";
            SdcontentPKGListLink = "unknown";
            HdcontentPKGListLink = "unknown";

            PkgFileList = new List<ClientFileInfo>();

            // This client type uses three components. The region picks the path segment, with NA
            // mapped to "us" and ASIA to "sea", while KR is served from a separate host; the
            // reference version is inserted as the folder just before filelist.txt.
            if (ClientName.Equals(ClientType.WorldOfTanksL.GetParameters().ClientName))
            {
                if (ClientRegion.Equals("RU") && ClientEtalonVersion != "unknown")
                {
                    ClientPKGListLink = string.Format("http://dl.wargaming.net/wot/ru/references/client/{0}/filelist.txt",
                        ClientEtalonVersion);
                }
                else if (ClientRegion.Equals("EU") && ClientEtalonVersion != "unknown")
                {
                    ClientPKGListLink = string.Format("http://dl.wargaming.net/wot/eu/references/client/{0}/filelist.txt",
                        ClientEtalonVersion);
                }
                else if (ClientRegion.Equals("NA") && ClientEtalonVersion != "unknown")
                {
                    ClientPKGListLink = string.Format("http://dl.wargaming.net/wot/us/references/client/{0}/filelist.txt",
                        ClientEtalonVersion);
                }
                else if (ClientRegion.Equals("ASIA") && ClientEtalonVersion != "unknown")
                {
                    ClientPKGListLink = string.Format("http://dl.wargaming.net/wot/sea/references/client/{0}/filelist.txt",
                        ClientEtalonVersion);
                }
                else if (ClientRegion.Equals("KR") && ClientEtalonVersion != "unknown")
                {
                    ClientPKGListLink = string.Format("http://wargaming.dl.cdn.cloudn.co.kr/wot/kr/references/client/{0}/filelist.txt",
                        ClientEtalonVersion);
                }
                else
                {
                    ClientPKGListLink = "unknown";
                }

                // A null or empty list turns the link into "error", which ClientIsValid rejects; a
                // non-empty list is appended as it stands.
                if (!ClientPKGListLink.Equals("unknown"))
                {
                    List<ClientFileInfo> fileList = GetPkgFileList(ClientPKGListLink);
                    if (fileList != null && fileList.Count > 0)
                    {
                        PkgFileList.AddRange(fileList);
                    }
                    else
                        ClientPKGListLink = "error";
                }

                // Same region mapping for the sdcontent component, keyed on
                // SdcontentEtalonVersion; its entries follow the client entries in PkgFileList.
                if (ClientRegion.Equals("RU") && SdcontentEtalonVersion != "unknown")
                {
                    SdcontentPKGListLink = string.Format("http://dl.wargaming.net/wot/ru/references/sdcontent/{0}/filelist.txt",
                        SdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("EU") && SdcontentEtalonVersion != "unknown")
                {
                    SdcontentPKGListLink = string.Format("http://dl.wargaming.net/wot/eu/references/sdcontent/{0}/filelist.txt",
                        SdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("NA") && SdcontentEtalonVersion != "unknown")
                {
                    SdcontentPKGListLink = string.Format("http://dl.wargaming.net/wot/us/references/sdcontent/{0}/filelist.txt",
                        SdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("ASIA") && SdcontentEtalonVersion != "unknown")
                {
                    SdcontentPKGListLink = string.Format("http://dl.wargaming.net/wot/sea/references/sdcontent/{0}/filelist.txt",
                        SdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("KR") && SdcontentEtalonVersion != "unknown")
                {
                    SdcontentPKGListLink = string.Format("http://wargaming.dl.cdn.cloudn.co.kr/wot/kr/references/sdcontent/{0}/filelist.txt",
                        SdcontentEtalonVersion);
                }
                else
                {
                    SdcontentPKGListLink = "unknown";
                }

                if (!SdcontentPKGListLink.Equals("unknown"))
                {
                    List<ClientFileInfo> fileList = GetPkgFileList(SdcontentPKGListLink);
                    if (fileList != null && fileList.Count > 0)
                    {
                        PkgFileList.AddRange(fileList);
                    }
                    else
                        SdcontentPKGListLink = "error";
                }

                // Same region mapping for the hdcontent component, keyed on
                // HdcontentEtalonVersion; its entries come last in PkgFileList.
                if (ClientRegion.Equals("RU") && HdcontentEtalonVersion != "unknown")
                {
                    HdcontentPKGListLink = string.Format("http://dl.wargaming.net/wot/ru/references/hdcontent/{0}/filelist.txt",
                        HdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("EU") && HdcontentEtalonVersion != "unknown")
                {
                    HdcontentPKGListLink = string.Format("http://dl.wargaming.net/wot/eu/references/hdcontent/{0}/filelist.txt",
                        HdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("NA") && HdcontentEtalonVersion != "unknown")
                {
                    HdcontentPKGListLink = string.Format("http://dl.wargaming.net/wot/us/references/hdcontent/{0}/filelist.txt",
                        HdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("ASIA") && HdcontentEtalonVersion != "unknown")
                {
                    HdcontentPKGListLink = string.Format("http://dl.wargaming.net/wot/sea/references/hdcontent/{0}/filelist.txt",
                        HdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("KR") && HdcontentEtalonVersion != "unknown")
                {
                    HdcontentPKGListLink = string.Format("http://wargaming.dl.cdn.cloudn.co.kr/wot/kr/references/hdcontent/{0}/filelist.txt",
                        HdcontentEtalonVersion);
                }
                else
                {
                    HdcontentPKGListLink = "unknown";
                }

                if (!HdcontentPKGListLink.Equals("unknown"))
                {
                    List<ClientFileInfo> fileList = GetPkgFileList(HdcontentPKGListLink);
                    if (fileList != null && fileList.Count > 0)
                    {
                        PkgFileList.AddRange(fileList);
                    }
                    else
                        HdcontentPKGListLink = "error";
                }
            }
            else if (ClientName.Equals("WorldOfWarplanes"))
            {
                // This branch compares ClientName with a fixed string rather than a ClientType
                // parameter. NA and ASIA use their own path segments here, and there is no KR
                // case, so a KR region leaves the client link "unknown".
                if (ClientRegion.Equals("RU") && ClientEtalonVersion != "unknown")
                {
                    ClientPKGListLink = string.Format("http://dl.wargaming.net/wowp/ru/references/client/{0}/filelist.txt",
                        ClientEtalonVersion);
                }
                else if (ClientRegion.Equals("EU") && ClientEtalonVersion != "unknown")
                {
                    ClientPKGListLink = string.Format("http://dl.wargaming.net/wowp/eu/references/client/{0}/filelist.txt",
                        ClientEtalonVersion);
                }
                else if (ClientRegion.Equals("NA") && ClientEtalonVersion != "unknown")
                {
                    ClientPKGListLink = string.Format("http://dl.wargaming.net/wowp/na/references/client/{0}/filelist.txt",
                        ClientEtalonVersion);
                }
                else if (ClientRegion.Equals("ASIA") && ClientEtalonVersion != "unknown")
                {
                    ClientPKGListLink = string.Format("http://dl.wargaming.net/wowp/asia/references/client/{0}/filelist.txt",
                        ClientEtalonVersion);
                }

                else
                {
                    ClientPKGListLink = "unknown";
                }

                if (!ClientPKGListLink.Equals("unknown"))
                {
                    List<ClientFileInfo> fileList = GetPkgFileList(ClientPKGListLink);
                    if (fileList != null && fileList.Count > 0)
                    {
                        PkgFileList.AddRange(fileList);
                    }
                    else
                        ClientPKGListLink = "error";
                }

                // This type has no sdcontent list; "-" marks it as not applicable and still passes
                // the link checks in ClientIsValid.
                SdcontentPKGListLink = "-";

                // Hdcontent follows the same region rules as the client list of this branch, again
                // with no KR case.
                if (ClientRegion.Equals("RU") && HdcontentEtalonVersion != "unknown")
                {
                    HdcontentPKGListLink = string.Format("http://dl.wargaming.net/wowp/ru/references/hdcontent/{0}/filelist.txt",
                        HdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("EU") && HdcontentEtalonVersion != "unknown")
                {
                    HdcontentPKGListLink = string.Format("http://dl.wargaming.net/wowp/eu/references/hdcontent/{0}/filelist.txt",
                        HdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("NA") && HdcontentEtalonVersion != "unknown")
                {
                    HdcontentPKGListLink = string.Format("http://dl.wargaming.net/wowp/na/references/hdcontent/{0}/filelist.txt",
                       HdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("ASIA") && HdcontentEtalonVersion != "unknown")
                {
                    HdcontentPKGListLink = string.Format("http://dl.wargaming.net/wowp/asia/references/hdcontent/{0}/filelist.txt",
                       HdcontentEtalonVersion);
                }
                else
                {
                    HdcontentPKGListLink = "unknown";
                }

                if (!HdcontentPKGListLink.Equals("unknown"))
                {
                    List<ClientFileInfo> fileList = GetPkgFileList(HdcontentPKGListLink);
                    if (fileList != null && fileList.Count > 0)
                    {
                        PkgFileList.AddRange(fileList);
                    }
                    else
                        HdcontentPKGListLink = "error";
                }
            }
            else if (ClientName.Equals(ClientType.WorldOfWarshipsL.GetParameters().ClientName))
            {
                // This type has no separate client list, so only the sdcontent list is fetched;
                // the client and hdcontent links are "-" and PkgFileList holds only sdcontent
                // entries. A KR region has no case here, so the sdcontent link stays "unknown".
                ClientPKGListLink = "-";

                if (ClientRegion.Equals("RU") && SdcontentEtalonVersion != "unknown")
                {
                    SdcontentPKGListLink = string.Format("http://wg.gcdn.co/wows_a/ru/references/sdcontent/{0}/filelist.txt",
                        SdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("EU") && SdcontentEtalonVersion != "unknown")
                {
                    SdcontentPKGListLink = string.Format("http://wg.gcdn.co/wows_a/eu/references/sdcontent/{0}/filelist.txt",
                        SdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("NA") && SdcontentEtalonVersion != "unknown")
                {
                    SdcontentPKGListLink = string.Format("http://wg.gcdn.co/wows_a/na/references/sdcontent/{0}/filelist.txt",
                        SdcontentEtalonVersion);
                }
                else if (ClientRegion.Equals("ASIA") && SdcontentEtalonVersion != "unknown")
                {
                    SdcontentPKGListLink = string.Format("http://wg.gcdn.co/wows_a/asia/references/sdcontent/{0}/filelist.txt",
                        SdcontentEtalonVersion);
                }
                else
                {
                    SdcontentPKGListLink = "unknown";
                }


                if (!SdcontentPKGListLink.Equals("unknown"))
                {
                    List<ClientFileInfo> fileList = GetPkgFileList(SdcontentPKGListLink);
                    if (fileList != null && fileList.Count > 0)
                    {
                        PkgFileList.AddRange(fileList);
                    }
                    else
                        SdcontentPKGListLink = "error";
                }
                HdcontentPKGListLink = "-";
            }
        }


        /// <summary>
        /// Builds checksum-list links from the format strings in AppSettings and loads each list
        /// through GetEtalonFileInfoList. A link is kept only when its list gave at least one
        /// entry, otherwise it becomes "NO"; when a needed input is still "unknown", no request is
        /// made and the link stays "unknown".
        /// </summary>
        public void GetEtalonMD5ListLinks()
        {
            ClientEtalonMD5Link = "unknown";
            LocaleEtalonMD5Link = "unknown";
            LauncherEtalonMD5Link = "unknown";

            ClientEtalonMD5FileInfoList = new List<ClientFileInfo>();
            LocaleEtalonMD5FileInfoList = new List<ClientFileInfo>();
            LauncherEtalonMD5FileInfoList = new List<ClientFileInfo>();

            if (!ClientName.Equals("unknown") && !ClientRegion.Equals("unknown") && !ClientEtalonVersion.Equals("unknown"))
            {
                // The format string receives, in order, ClientName, ClientRegion,
                // ClientEtalonVersion and the fixed file name CheckList.xml, so its placeholders
                // {0} to {3} take those values.
                string link = string.Format(AppSettings.Properties.ClientEtalonLinkFormatString, ClientName, ClientRegion, ClientEtalonVersion, "CheckList.xml");
                ClientEtalonMD5FileInfoList = GetEtalonFileInfoList(link);

                if (ClientEtalonMD5FileInfoList != null && ClientEtalonMD5FileInfoList.Count > 0)
                {
                    ClientEtalonMD5Link = link;
                }
                else
                    ClientEtalonMD5Link = "NO";
            }
            else
                ClientEtalonMD5Link = "unknown";

            // The locale link also needs LocaleLang, which is passed twice: as its own argument
            // and as the base of the file name, so LocaleLang "en" gives the file name en.xml.
            if (!ClientName.Equals("unknown") && !ClientRegion.Equals("unknown") && !LocaleLang.Equals("unknown") & !LocaleEtalonVersion.Equals("unknown"))
            {
                string link = string.Format(AppSettings.Properties.LocaleEtalonLinkFormatString, ClientName, ClientRegion, LocaleLang, LocaleEtalonVersion, LocaleLang + ".xml");
                LocaleEtalonMD5FileInfoList = GetEtalonFileInfoList(link);

                if (LocaleEtalonMD5FileInfoList != null && LocaleEtalonMD5FileInfoList.Count > 0)
                {
                    LocaleEtalonMD5Link = link;
                }
                else
                    LocaleEtalonMD5Link = "NO";
            }
            else
                LocaleEtalonMD5Link = "unknown";

            if (!ClientName.Equals("unknown") && !ClientRegion.Equals("unknown") && !LauncherEtalonVersion.Equals("unknown"))
            {
                string link = string.Format(AppSettings.Properties.LauncherEtalonLinkFormatString, ClientName, ClientRegion, LauncherEtalonVersion, "CheckList.xml");
                LauncherEtalonMD5FileInfoList = GetEtalonFileInfoList(link);

                if (LauncherEtalonMD5FileInfoList != null && LauncherEtalonMD5FileInfoList.Count > 0)
                {
                    LauncherEtalonMD5Link = link;
                }
                else
                    LauncherEtalonMD5Link = "NO";
            }
            else
                LauncherEtalonMD5Link = "unknown";
        }

        /// <summary>
        /// Downloads a plain-text file list and turns each line with at least three
        /// whitespace-separated fields into a ClientFileInfo holding path, size and hash. It
        /// returns null, not an empty list, when the text contains no ".pkg" anywhere or any
        /// exception occurs, and the callers treat null and empty alike.
        /// </summary>
        private List<ClientFileInfo> GetPkgFileList(string url)
        {
            List<ClientFileInfo> tempFileList = new List<ClientFileInfo>();

            try
            {
                using (WebClient wClient = new WebClient())
                {
                    string etalonFileList = wClient.DownloadString(new Uri(url));

                    if (etalonFileList.Contains(".pkg"))
                    {
                        // Lines are split on Environment.NewLine, and RemoveEmptyEntries drops
                        // blank lines.
                        string[] textSplit = etalonFileList.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                        foreach (string line in textSplit)
                        {
                            // Tabs become spaces so either separator works, and empty entries are
                            // removed so runs of spaces count as one. The line
                            // "res/packages/gui.pkg 1024 h1" yields the path, "1024" and "h1";
                            // lines with fewer than three fields are skipped silently and fields
                            // past the third are ignored.
                            string[] lineSplit = line.Replace("\t", " ").Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                            if (lineSplit.Length >= 3)
                            {
                                ClientFileInfo fileInfo = new ClientFileInfo();

                                // Splitting into directory and file name and joining them again
                                // rewrites the separators to the platform's own, so
                                // "res/packages/gui.pkg" becomes "res\packages\gui.pkg" on
                                // Windows.
                                fileInfo.FilePath = Path.Combine(Path.GetDirectoryName(lineSplit[0]), Path.GetFileName(lineSplit[0]));
                                // The download address replaces filelist.txt in the list's address
                                // with "data/" and appends the raw path with its forward slashes,
                                // so each entry sits under a data folder beside the list.
                                fileInfo.Http = url.Replace("filelist.txt", "data/") + lineSplit[0];

                                long longOutResult = 0;
                                // A size that does not parse becomes 0 instead of causing the line
                                // to be skipped.
                                fileInfo.Size = long.TryParse(lineSplit[1], out longOutResult) ? longOutResult : 0;

                                fileInfo.FileHash = lineSplit[2];

                                tempFileList.Add(fileInfo);
                            }
                        }
                        return tempFileList;
                    }
                    else
                        return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the XML at the given address and deserialises it as a list of ClientFileInfo, so
        /// the document must follow XmlSerializer's default layout for List&lt;ClientFileInfo&gt;,
        /// whose root element is ArrayOfClientFileInfo. Any failure, whether network, parsing or
        /// layout, returns null.
        /// </summary>
        public List<ClientFileInfo> GetEtalonFileInfoList(string url)
        {
            try
            {
                using XmlReader xReader = XmlReader.Create(url);
                XmlSerializer serializer = new XmlSerializer(typeof(List<ClientFileInfo>));
                return (List<ClientFileInfo>)serializer.Deserialize(xReader);
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Resets the local fields and every derived link and list, detects the client type from
        /// the folder contents, then reads the launcher config, paths.xml and app_type.xml.
        /// Reference versions and the etalon responses are not reset here, so they keep the values
        /// from an earlier DownloadEtalonInfoForClient until that runs again.
        /// </summary>
        public void LoadCurrentClientData(string clientPath)
        {
            LauncherVersion = "unknown";
            ClientVersion = "unknown";
            ClientRegion = "unknown";
            LocaleLang = "unknown";
            SupportedLangs = "unknown";
            LocaleVersion = "unknown";
            SdcontentVersion = "unknown";
            HdcontentVersion = "unknown";
            ClientAppType = "unknown";
            ClientName = "unknown";
            ResModsVersion = "0";
            UpdateHost = string.Empty;

            ClientPKGListLink = "unknown";
            SdcontentPKGListLink = "unknown";
            HdcontentPKGListLink = "unknown";
            PkgFileList = new List<ClientFileInfo>();

            ClientEtalonMD5Link = "unknown";
            LocaleEtalonMD5Link = "unknown";
            LauncherEtalonMD5Link = "unknown";

            ClientEtalonMD5FileInfoList = new List<ClientFileInfo>();
            LocaleEtalonMD5FileInfoList = new List<ClientFileInfo>();
            LauncherEtalonMD5FileInfoList = new List<ClientFileInfo>();

            string localClientConfig = string.Empty;

            // ClientPath always ends with a backslash afterwards: "D:\Game" becomes "D:\Game\",
            // while "D:\Game\" is kept as it is.
            if (clientPath.EndsWith("\\"))
            {
                ClientPath = clientPath;
            }
            else
            {
                ClientPath = clientPath + '\\';
            }

            // The client type comes from the folder contents. When no known type matches,
            // ClientName stays "unknown" and no launcher config path is set, so no config is read.
            if (ClientType.WorldOfTanksL.GetParameters().IsClientTypeContainInDirectory(ClientPath))
            {
                ClientName = ClientType.WorldOfTanksL.GetParameters().ClientName;
                localClientConfig = ClientPath + "\\WoTLauncher.cfg";
                MiniClientName = "wot";
            }
            else if (ClientType.WorldOfWarshipsL.GetParameters().IsClientTypeContainInDirectory(ClientPath))
            {
                ClientName = ClientType.WorldOfWarshipsL.GetParameters().ClientName;
                localClientConfig = ClientPath + "\\WoWsLauncher.cfg";
                MiniClientName = "wows";
            }
            else
            {
                ClientName = "unknown";
            }

            // localClientConfig stays empty when no type matched, and File.Exists returns false
            // for an empty string, so in that case only app_type.xml is read below.
            if (File.Exists(localClientConfig))
            {
                XmlDocument tempXmlDoc = new XmlDocument();
                try
                {
                    // A config that fails to parse is ignored here; the DocumentElement check
                    // below then skips every node, leaving the fields at their reset values.
                    tempXmlDoc.Load(localClientConfig);
                }
                catch (Exception)
                {
                }

                if (tempXmlDoc.DocumentElement != null)
                {
                    try
                    {
                        XmlNode tempNode;
                        /* ClientVersion */
                        tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//client_ver");
                        // The "//" path matches the first client_ver anywhere in the document.
                        // When there is none, clientb1_ver is tried, and if both are missing
                        // ClientVersion stays "unknown".
                        if (tempNode != null)
                        {
                            ClientVersion = tempNode.InnerText;
                        }
                        else
                        {
                            tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//clientb1_ver");
                            if (tempNode != null)
                            {
                                ClientVersion = tempNode.InnerText;
                            }
                        }

                        //ResModsVersion
                        ResModsVersion = string.Empty;
                        // ResModsVersion was cleared just above, so an empty value after this
                        // block means paths.xml gave nothing and the version must be derived from
                        // ClientVersion. Errors while reading paths.xml are ignored.
                        try
                        {
                            if (File.Exists(ClientPath + "paths.xml"))
                            {
                                XmlDocument pathsXmlDoc = new XmlDocument();
                                pathsXmlDoc.Load(ClientPath + "paths.xml");

                                XmlNodeList pathNodeList = pathsXmlDoc.SelectNodes("//root/Paths//Path");
                                if (pathNodeList != null && pathNodeList.Count > 0)
                                {
                                    foreach (XmlNode pathNode in pathNodeList)
                                    {
                                        // Every Path node containing res_mods is processed, and
                                        // the last one wins. For "./res_mods/1.2.3", removing
                                        // "res_mods/" gives "./1.2.3" and removing "./" gives
                                        // "1.2.3".
                                        if (pathNode.InnerText.Contains("res_mods"))
                                        {
                                            ResModsVersion = pathNode.InnerText.Replace("res_mods/", string.Empty);
                                            if(ResModsVersion.Contains("./"))
                                            {
                                                ResModsVersion = ResModsVersion.Replace("./", string.Empty);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        if (ClientName.Equals(ClientType.WorldOfTanksL.GetParameters().ClientName))
                        {
                            if (string.IsNullOrEmpty(ResModsVersion))
                            {
                                string[] res = ClientVersion.Split('.');
                                if (res.Length >= 3)
                                {
                                    ResModsVersion = string.Format("0.{0}.{1}", res[0], res[1]);

                                    DirectoryInfo dInfo = new DirectoryInfo(Path.Combine(ClientPath, "res_mods"));
                                    if (dInfo.Exists)
                                    {
                                        // Among the res_mods subfolders whose names start with the
                                        // derived prefix, the one created last is chosen, so
                                        // "0.9.22" can become a folder name such as "0.9.22.0.1".
                                        // When none match, the prefix itself is kept.
                                        DirectoryInfo dResModInfo = dInfo.GetDirectories(ResModsVersion + "*", SearchOption.TopDirectoryOnly).OrderBy(dir => dir.CreationTime).LastOrDefault();
                                        if (dResModInfo != null)
                                        {
                                            ResModsVersion = dResModInfo.Name;
                                        }
                                    }
                                }
                            }

                            /* Region */
                            tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//supported_langs");
                            if (tempNode != null)
                            {
                                SupportedLangs = tempNode.InnerText;

                                // The tests are substring checks in a fixed order and the first
                                // match wins, so any value containing "ru" is RU whatever else it
                                // lists. A value containing both "ko" and "zh_sg" skips KR and
                                // becomes ASIA, and with no match ClientRegion stays "unknown".
                                if (tempNode.InnerText.Contains("ru"))
                                {
                                    ClientRegion = "RU";
                                }
                                else if (tempNode.InnerText.Contains("ro"))
                                {
                                    ClientRegion = "EU";
                                }
                                else if (tempNode.InnerText.Contains("es_ar"))
                                {
                                    ClientRegion = "NA";
                                }
                                else if (tempNode.InnerText.Contains("ko") && !tempNode.InnerText.Contains("zh_sg"))
                                {
                                    ClientRegion = "KR";
                                }
                                else if (tempNode.InnerText.Contains("zh_sg"))
                                {
                                    ClientRegion = "ASIA";
                                }
                            }
                        }
                        else if(ClientName.Equals(ClientType.WorldOfWarshipsL.GetParameters().ClientName))
                        {
                            if (string.IsNullOrEmpty(ResModsVersion))
                            {
                                string[] res = ClientVersion.Split('.');
                                if (res.Length >= 3)
                                {
                                    ResModsVersion = string.Format("{0}.{1}.{2}", res[0], res[1], res[2]);

                                    DirectoryInfo dInfo = new DirectoryInfo(Path.Combine(ClientPath, "res_mods"));
                                    if (dInfo.Exists)
                                    {
                                        DirectoryInfo dResModInfo = dInfo.GetDirectories(ResModsVersion + "*", SearchOption.TopDirectoryOnly).OrderBy(dir => dir.CreationTime).LastOrDefault();
                                        if (dResModInfo != null)
                                        {
                                            ResModsVersion = dResModInfo.Name;
                                        }
                                    }
                                }
                            }

                            /* Region */
                            tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//supported_langs");
                            if (tempNode != null)
                            {
                                SupportedLangs = tempNode.InnerText;

                                // Checked after "ru", EU needs both "pl" and "de", then "es_mx"
                                // gives NA, "ko" KR and "ja" ASIA, with the first match winning.
                                if (tempNode.InnerText.Contains("ru"))
                                {
                                    ClientRegion = "RU";
                                }
                                else if (tempNode.InnerText.Contains("pl") && tempNode.InnerText.Contains("de"))
                                {
                                    ClientRegion = "EU";
                                }
                                else if (tempNode.InnerText.Contains("es_mx"))
                                {
                                    ClientRegion = "NA";
                                }
                                else if (tempNode.InnerText.Contains("ko"))
                                {
                                    ClientRegion = "KR";
                                }
                                else if (tempNode.InnerText.Contains("ja"))
                                {
                                    ClientRegion = "ASIA";
                                }
                            }
                        }

                        /* LauncherVersion */
                        tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//launcher_ver");
                        if (tempNode != null)
                        {
                            LauncherVersion = tempNode.InnerText;
                        }

                        /* SdcontentVersion */
                        tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//sdcontent_ver");
                        // A missing sdcontent_ver or hdcontent_ver node gives "-" rather than
                        // "unknown", marking the component as absent; ClientIsValid then passes it
                        // only if the reference value is also "-".
                        if (tempNode != null)
                        {
                            SdcontentVersion = tempNode.InnerText;
                        }
                        else
                        {
                            SdcontentVersion = "-";
                        }

                        /* HdcontentVersion */
                        tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//hdcontent_ver");
                        if (tempNode != null)
                        {
                            HdcontentVersion = tempNode.InnerText;
                        }
                        else
                        {
                            HdcontentVersion = "-";
                        }

                        /* Locale */
                        tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//lang");
                        if (tempNode != null)
                        {
                            LocaleLang = tempNode.InnerText;
                        }

                        /* SupportedLangs */
                        tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//supported_langs");
                        // supported_langs is read again here for any client type; for the two
                        // detected types it stores the same text already kept above.
                        if (tempNode != null)
                        {
                            SupportedLangs = tempNode.InnerText;
                        }

                        /*LocaleVersion */
                        tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//locale_ver");
                        // locale_ver is preferred, with content_ver as the fallback, and the value
                        // is upper-cased before it is stored; with neither node LocaleVersion
                        // stays "unknown".
                        if (tempNode != null)
                        {
                            LocaleVersion = tempNode.InnerText.ToUpper();
                        }
                        else
                        {
                            tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//content_ver");
                            if (tempNode != null)
                            {
                                LocaleVersion = tempNode.InnerText.ToUpper();
                            }
                        }

                        // Only the first item under patch_info_urls is used, and it becomes the
                        // address for every update-server request; without it UpdateHost stays
                        // empty.
                        tempNode = tempXmlDoc.DocumentElement.SelectSingleNode("//patch_info_urls//item");
                        if (tempNode != null)
                        {
                            UpdateHost = tempNode.InnerText;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An unexpected error while reading nodes shows a message box. Fields read
                        // before the error keep their values and the rest stay at their reset
                        // values.
                        MessageBox.Show("Ошибка при загрузке данных о выбранном клиенте игры: " + ex.Message);
                    }
                }
            }

            
            // app_type.xml is checked for any folder, even when no client type was detected; parse
            // and read errors are ignored and ClientAppType then stays "unknown".
            if (File.Exists(ClientPath + "\\app_type.xml"))
            {
                XmlDocument appXMLDoc = new XmlDocument();
                try
                {
                    appXMLDoc.Load(ClientPath + "\\app_type.xml");
                }
                catch (Exception)
                {
                }

                if (appXMLDoc.DocumentElement != null)
                {
                    try
                    {
                        /* ClientAppType */
                        XmlNode tempNode = appXMLDoc.DocumentElement.SelectSingleNode("//app_type");
                        if (tempNode != null)
                        {
                            ClientAppType = tempNode.InnerText;
                        }

                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Resets the reference versions, responses and package links, then asks UpdateHost for the
        /// latest version of each component, using ClientName and LocaleLang from
        /// LoadCurrentClientData. The first type asks once from "0.001" for client, locale,
        /// hdcontent and sdcontent and walks the launcher chain; the second walks the client,
        /// sdcontent and launcher chains, asks once for locale and sets hdcontent to "-". Any other
        /// ClientName leaves every reference version "unknown".
        /// </summary>
        public void DownloadEtalonInfoForClient()
        {
            LauncherEtalonVersion = "unknown";
            ClientEtalonVersion = "unknown";
            LocaleEtalonVersion = "unknown";
            SdcontentEtalonVersion = "unknown";
            HdcontentEtalonVersion = "unknown";

            etalonClientInfo = null;
            etalonLocaleInfo = null;
            etalonHdContentInfo = null;
            etalonSdContentInfo = null;
            etalonLauncherInfo = null;

            ClientPKGListLink = "unknown";
            SdcontentPKGListLink = "unknown";
            HdcontentPKGListLink = "unknown";

            PkgFileList = new List<ClientFileInfo>();

            try
            {
                PatchResponse _patchResponse;
                if (ClientName.Equals(ClientType.WorldOfTanksL.GetParameters().ClientName))
                {
                    // A null response means the request failed and the helper has already shown a
                    // message, so the version becomes "error"; a response without version_to
                    // leaves it "unknown".
                    _patchResponse = GetClientPatchResponse(UpdateHost, "0.001", true);
                    if (_patchResponse != null)
                    {
                        etalonClientInfo = _patchResponse;
                        // VersionTo is null if the response had no version_to node. In that
                        // case the reference version stays "unknown".
                        ClientEtalonVersion = _patchResponse.VersionTo ?? "unknown";
                    }
                    else
                        ClientEtalonVersion = "error";

                    _patchResponse = GetLocaleInfo(UpdateHost, LocaleLang, "locale", true);
                    if (_patchResponse != null)
                    {
                        etalonLocaleInfo = _patchResponse;
                        LocaleEtalonVersion = etalonLocaleInfo.VersionTo ?? "unknown";
                    }
                    else
                        LocaleEtalonVersion = "error";

                    _patchResponse = GetHdContentInfo(UpdateHost, true);
                    if (_patchResponse != null)
                    {
                        etalonHdContentInfo = _patchResponse;
                        // Here VersionTo is copied without a fallback, so a response lacking
                        // version_to leaves HdcontentEtalonVersion null rather than "unknown"; the
                        // sdcontent case below works the same way.
                        HdcontentEtalonVersion = _patchResponse.VersionTo;
                    }
                    else
                        HdcontentEtalonVersion = "error";

                    _patchResponse = GetSdContentInfo(UpdateHost, "0.001", true);
                    if (_patchResponse != null)
                    {
                        etalonSdContentInfo = _patchResponse;
                        SdcontentEtalonVersion = _patchResponse.VersionTo;
                    }
                    else
                        SdcontentEtalonVersion = "error";

                    // Each request names the last version found and the server answers with the
                    // next version_to until none remains. Starting from "0.001", a reply of "1.0",
                    // then "1.1" when asking from "1.0", then a reply without version_to ends the
                    // loop with LauncherEtalonVersion "1.1". A null reply breaks out at once and
                    // keeps the last good value.
                    string launcherLastExistedVer = "0.001";
                    do
                    {
                        _patchResponse = GetLauncherInfo(UpdateHost, LocaleLang, launcherLastExistedVer, true);
                        if (_patchResponse != null && _patchResponse.VersionTo != null)
                        {
                            etalonLauncherInfo = _patchResponse;
                            LauncherEtalonVersion = _patchResponse.VersionTo;
                            launcherLastExistedVer = _patchResponse.VersionTo;
                        }
                        // A 20 ms pause separates successive requests in the chain.
                        Thread.Sleep(20);
                        if (_patchResponse == null)
                            break;

                    } while (_patchResponse.VersionTo != null);

                }
                else if (ClientName.Equals(ClientType.WorldOfWarshipsL.GetParameters().ClientName))
                {

                    // Same chain walk for the client. If the first reply fails or has no
                    // version_to, ClientEtalonVersion stays "unknown" rather than becoming
                    // "error".
                    string clientLastExistedVer = "0.001";
                    do
                    {
                        _patchResponse = GetClientPatchResponse(UpdateHost, clientLastExistedVer, true);
                        if (_patchResponse != null && _patchResponse.VersionTo != null)
                        {
                            etalonClientInfo = _patchResponse;
                            ClientEtalonVersion = _patchResponse.VersionTo;
                            clientLastExistedVer = _patchResponse.VersionTo;
                        }
                        Thread.Sleep(20);
                    } while (_patchResponse != null && _patchResponse.VersionTo != null);

                    _patchResponse = GetLocaleInfo(UpdateHost, LocaleLang, "locale", true);
                    if (_patchResponse != null)
                    {
                        etalonLocaleInfo = _patchResponse;
                        LocaleEtalonVersion = etalonLocaleInfo.VersionTo ?? "unknown";
                    }
                    else
                        LocaleEtalonVersion = "error";

                    string sdContentLastExistedVer = "0.001";
                    do
                    {
                        // The sdcontent and launcher requests for this type rely on the helpers'
                        // default showErrorMessage, which is also true.
                        _patchResponse = GetSdContentInfo(UpdateHost, sdContentLastExistedVer);
                        if (_patchResponse != null && _patchResponse.VersionTo != null)
                        {
                            etalonSdContentInfo = _patchResponse;
                            SdcontentEtalonVersion = _patchResponse.VersionTo;
                            sdContentLastExistedVer = _patchResponse.VersionTo;
                        }
                        Thread.Sleep(20);
                    } while (_patchResponse != null && _patchResponse.VersionTo != null);

                    string launcherLastExistedVer = "0.001";
                    do
                    {
                        _patchResponse = GetLauncherInfo(UpdateHost, LocaleLang, launcherLastExistedVer);
                        if (_patchResponse != null && _patchResponse.VersionTo != null)
                        {
                            etalonLauncherInfo = _patchResponse;
                            LauncherEtalonVersion = _patchResponse.VersionTo;
                            launcherLastExistedVer = _patchResponse.VersionTo;
                        }
                        Thread.Sleep(20);
                    } while (_patchResponse != null && _patchResponse.VersionTo != null);

                    // This type has no hdcontent component, so "-" matches the "-" that
                    // LoadCurrentClientData sets when the config has no hdcontent_ver.
                    HdcontentEtalonVersion = "-";
                }
            }
            catch (Exception ex)
            {
                // Covers exceptions the helpers do not catch themselves; fields set before the
                // failure keep their values.
                System.Windows.MessageBox.Show("Ошибка во время загрузи информации о эталонном клиенте: " + ex.Message);
            }

        }

        /// <summary>
        /// Builds a request for the "client" target with the given starting version and protocol
        /// "4", hands it to WgUpdateService and returns its response. Any exception becomes null,
        /// after an optional message box, so callers test for null instead of catching.
        /// </summary>
        public PatchResponse GetClientPatchResponse(string updateHost, string clientVer, bool showErrorMessage = true)
        {
            try
            {
                PatchRequest _patchRequest = new PatchRequest()
                {
                    Url = updateHost,
                    Target = "client",
                    ClientVer = clientVer,
                    ProtocolVer = "4"
                };

                WgUpdateService _service = new WgUpdateService(_patchRequest);
                return _service.GetPatchResponse();
            }
            catch (Exception ex)
            {
                if (showErrorMessage)
                {
                    System.Windows.MessageBox.Show("Ошибка при получении версии клиента с сервера обновлений: " + ex.Message);
                }
                return null;
            }
        }

        /// <summary>
        /// The target is a parameter, so the same helper can ask for "locale" or "content". The
        /// language goes into ContentLang and the starting version is fixed at "0.001", so each
        /// call answers from the start of the chain.
        /// </summary>
        public PatchResponse GetLocaleInfo(string updateHost, string localeLang, string target, bool showErrorMessage = true)
        {
            try
            {
                PatchRequest _patchRequest = new PatchRequest()
                {
                    Url = updateHost,
                    Target = target,
                    ContentLang = localeLang,
                    ContentVer = "0.001",
                    ProtocolVer = "4"
                };

                WgUpdateService _service = new WgUpdateService(_patchRequest);
                return _service.GetPatchResponse();
            }
            catch (Exception ex)
            {
                if (showErrorMessage)
                {
                    System.Windows.MessageBox.Show("Ошибка при получении версии локали клиента игры с сервера обновлений: " + ex.Message);
                }
                return null;
            }
        }

        /// <summary>
        /// The starting version comes from the caller, which lets DownloadEtalonInfoForClient walk
        /// the sdcontent chain one reply at a time.
        /// </summary>
        public PatchResponse GetSdContentInfo(string updateHost, string sdContentVer, bool showErrorMessage = true)
        {
            try
            {
                PatchRequest _patchRequest = new PatchRequest()
                {
                    Url = updateHost,
                    Target = "sdcontent",
                    SdContentVer = sdContentVer,
                    ProtocolVer = "4"
                };

                WgUpdateService _service = new WgUpdateService(_patchRequest);
                return _service.GetPatchResponse();
            }
            catch (Exception ex)
            {
                if (showErrorMessage)
                {
                    System.Windows.MessageBox.Show("Ошибка при получении версии sdcontent с сервера обновлений: " + ex.Message);
                }
                return null;
            }
        }

        /// <summary>
        /// The starting version is fixed at "0.001", so only a single step from the start of the
        /// chain can be requested.
        /// </summary>
        public PatchResponse GetHdContentInfo(string updateHost, bool showErrorMessage = true)
        {
            try
            {
                PatchRequest _patchRequest = new PatchRequest()
                {
                    Url = updateHost,
                    Target = "hdcontent",
                    HdContentVer = "0.001",
                    ProtocolVer = "4"
                };

                WgUpdateService _service = new WgUpdateService(_patchRequest);
                return _service.GetPatchResponse();
            }
            catch (Exception ex)
            {
                if (showErrorMessage)
                {
                    System.Windows.MessageBox.Show("Ошибка при получении версии hdcontent с сервера обновлений: " + ex.Message);
                }
                return null;
            }
        }

        /// <summary>
        /// Same pattern for the "udsound" target, with the starting version supplied by the caller.
        /// </summary>
        public PatchResponse GetUdSoundInfo(string updateHost, string udSoundVer, bool showErrorMessage = true)
        {
            try
            {
                PatchRequest _patchRequest = new PatchRequest()
                {
                    Url = updateHost,
                    Target = "udsound",
                    UdSoundVer = udSoundVer,
                    ProtocolVer = "4"
                };

                WgUpdateService _service = new WgUpdateService(_patchRequest);
                return _service.GetPatchResponse();
            }
            catch (Exception ex)
            {
                if (showErrorMessage)
                {
                    System.Windows.MessageBox.Show("Ошибка при получении версии udsound с сервера обновлений: " + ex.Message);
                }
                return null;
            }
        }

        /// <summary>
        /// Sends both the language and the caller's starting version, which lets the launcher chain
        /// walk advance by passing each version_to back in.
        /// </summary>
        public PatchResponse GetLauncherInfo(string updateHost, string localeLang, string version, bool showErrorMessage = true)
        {
            try
            {
                PatchRequest _patchRequest = new PatchRequest()
                {
                    Url = updateHost,
                    Target = "launcher",
                    Lang = localeLang,
                    LauncherVer = version,
                    ProtocolVer = "4"
                };

                WgUpdateService _service = new WgUpdateService(_patchRequest);
                return _service.GetPatchResponse();
            }
            catch (Exception ex)
            {
                if (showErrorMessage)
                {
                    System.Windows.MessageBox.Show("Ошибка при получении версии лончера с сервера обновлений: " + ex.Message);
                }
                return null;
            }
        }

        /// <summary>
        /// Reads a multi-file torrent from the given address and lists its files with size, SHA-1
        /// hash and an HTTP address derived from the torrent address itself. It expects the info
        /// and files keys; a missing key or an entry of another shape throws, and nothing is caught
        /// here.
        /// </summary>
        public List<ClientFileInfo> GetFilesInfoFromTorrent(string torrentUrl)
        {
            List<ClientFileInfo> fileInfoList = new List<ClientFileInfo>();

            Uri torrentUri = new Uri(torrentUrl);
            string projectType = string.Empty;
            // projectType is the part of the path before "references" with its slashes and the
            // prefixes projectsST22, projectsPT and projectsRPT removed; a local path starting
            // "/ab/cd/references/" gives "abcd". Without "references" in the path it stays empty.
            int index = torrentUri.LocalPath.IndexOf("references");
            if (index >= 0)
            {
                projectType = torrentUri.LocalPath.Substring(0, index).Replace("/", "").Replace("projectsST22", "").Replace("projectsPT", "").Replace("projectsRPT", "");
            }

            // The HTTP base is the torrent address with ".torrent" turned into "/" and the project
            // tag removed from the file name, so "x.abcd_1.torrent" becomes "x_1/"; a few fixed
            // tag forms are collapsed as well. Because the base then ends in "/", each file path
            // resolves beneath it instead of replacing its last segment.
            Uri etalonHttpUrl = new Uri(torrentUrl.Replace(".torrent", "/").Replace("." + projectType + "_", "_").Replace("wowp.ww_", "wowp_").Replace("wows.ru_", "wows_").Replace("wows.rpt_", "wows_").Replace("wows.na_", "wows_"));
            TorrentReader torrentReader = new TorrentReader();
            torrentReader.ReadFromLink(torrentUrl);

            foreach (Dictionary<string, object> fileAttr in ((torrentReader.Dict["info"] as Dictionary<string, object>)["files"] as List<object>))
            {
                object val;
                if (fileAttr.TryGetValue("attr", out val))
                {
                    // File with attribute "p" is padding data designed to align the body of torrent
                    if (val.ToString() == "p")
                        continue;
                }

                // path is a list of segments that Path.Combine joins with the platform separator;
                // an entry with no segments is skipped.
                List<object> path = fileAttr["path"] as List<object>;

                if (path != null && path.Count > 0)
                {
                    string filePath = Path.Combine(path.Select(s => s.ToString()).ToArray());

                    Uri fileHttpUrl = new Uri(etalonHttpUrl, filePath);

                    // sha1 and length are read by direct indexing, so an entry missing either key
                    // throws KeyNotFoundException.
                    fileInfoList.Add(new ClientFileInfo()
                    {
                        FileHash = fileAttr["sha1"].ToString(),
                        Size = Convert.ToInt64(fileAttr["length"]),
                        FilePath = filePath,
                        Http = fileHttpUrl.OriginalString
                    });
                }
            }

            return fileInfoList;
        }

        /// <summary>
        /// Posts an update-server request as form fields and parses the XML reply into a
        /// PatchResponse. Each known target adds its version field, defaulting to "0.001" when
        /// empty, and launcher, locale and content also add a language defaulting to "ru"; an
        /// unknown target sends only target and protocol_ver. Network and XML errors are not caught
        /// here.
        /// </summary>
        internal static PatchResponse GetPatchResponse(PatchRequest _patchRequest)
        {
            using (WebClient _webClient = new WebClient())
            {
                NameValueCollection paramsCollection = new NameValueCollection();
                paramsCollection["target"] = _patchRequest.Target;


                switch (_patchRequest.Target)
                {
                    case "launcher":
                        paramsCollection["launcher_ver"] = string.IsNullOrEmpty(_patchRequest.LauncherVer) ? "0.001" : _patchRequest.LauncherVer;
                        paramsCollection["lang"] = string.IsNullOrEmpty(_patchRequest.Lang) ? "ru" : _patchRequest.Lang;
                        break;

                    case "client":
                        paramsCollection["client_ver"] = string.IsNullOrEmpty(_patchRequest.ClientVer) ? "0.001" : _patchRequest.ClientVer;
                        break;

                    case "locale":
                        paramsCollection["locale_lang"] = string.IsNullOrEmpty(_patchRequest.ContentLang) ? "ru" : _patchRequest.ContentLang;
                        paramsCollection["locale_ver"] = string.IsNullOrEmpty(_patchRequest.ContentVer) ? "0.001" : _patchRequest.ContentVer;
                        break;

                    case "content":
                        paramsCollection["content_lang"] = string.IsNullOrEmpty(_patchRequest.ContentLang) ? "ru" : _patchRequest.ContentLang;
                        paramsCollection["content_ver"] = string.IsNullOrEmpty(_patchRequest.ContentVer) ? "0.001" : _patchRequest.ContentVer;
                        break;

                    case "hdcontent":
                        paramsCollection["hdcontent_ver"] = string.IsNullOrEmpty(_patchRequest.HdContentVer) ? "0.001" : _patchRequest.HdContentVer;
                        break;

                    case "sdcontent":
                        paramsCollection["sdcontent_ver"] = string.IsNullOrEmpty(_patchRequest.SdContentVer) ? "0.001" : _patchRequest.SdContentVer;
                        break;

                    case "udsound":
                        paramsCollection["udsound_ver"] = string.IsNullOrEmpty(_patchRequest.UdSoundVer) ? "0.001" : _patchRequest.UdSoundVer;
                        break;
                }
                // protocol_ver defaults to "3" when empty; the request helpers in this class each
                // set "4".
                paramsCollection["protocol_ver"] = string.IsNullOrEmpty(_patchRequest.ProtocolVer) ? "3" : _patchRequest.ProtocolVer;

                // UploadValues sends the collection as a form-urlencoded POST body, and the reply
                // bytes are decoded as UTF-8 whatever charset the server declares.
                byte[] responseData = _webClient.UploadValues(_patchRequest.Url, "POST", paramsCollection);
                string responseXML = Encoding.UTF8.GetString(responseData);

                XmlDocument xmlResponseDoc = new XmlDocument();
                // With no resolver, the parser does not fetch external DTDs or entities that the
                // reply refers to.
                xmlResponseDoc.XmlResolver = null;
                xmlResponseDoc.LoadXml(responseXML);

                PatchResponse _patchResponse = new PatchResponse();

                // Each "//" lookup takes the first matching element anywhere in the reply, and a
                // missing element leaves its property null. A null VersionTo is what ends the
                // chain loops in DownloadEtalonInfoForClient.
                XmlNode nDescription = xmlResponseDoc.DocumentElement.SelectSingleNode("//description");
                if (nDescription != null)
                {
                    _patchResponse.Description = nDescription.InnerText;
                }

                XmlNode nTarget = xmlResponseDoc.DocumentElement.SelectSingleNode("//target");
                if (nTarget != null)
                {
                    _patchResponse.Target = nTarget.InnerText;
                }

                XmlNode nVersionFrom = xmlResponseDoc.DocumentElement.SelectSingleNode("//version_from");
                if (nVersionFrom != null)
                {
                    _patchResponse.VersionFrom = nVersionFrom.InnerText;
                }

                XmlNode nVersionTo = xmlResponseDoc.DocumentElement.SelectSingleNode("//version_to");
                if (nVersionTo != null)
                {
                    _patchResponse.VersionTo = nVersionTo.InnerText;
                }

              
                PatchContent _patchContent = new PatchContent();

                List<PatchContentFile> _patchContentFileList = new List<PatchContentFile>();
               
                // Every file element nested anywhere under a content element becomes a
                // PatchContentFile. Its patchid attribute and its name, crc, size, http and
                // torrent children are copied as text when present, so size stays a string.
                XmlNodeList nContentFiles = xmlResponseDoc.DocumentElement.SelectNodes("//content//file");

                if (nContentFiles != null)
                {
                    foreach (XmlNode nContentFilesItem in nContentFiles)
                    {
                        PatchContentFile _patchContentFile = new PatchContentFile();

                        if (nContentFilesItem.Attributes != null && nContentFilesItem.Attributes["patchid"] != null)
                        {
                            _patchContentFile.Patchid = nContentFilesItem.Attributes["patchid"].InnerText;
                        }

                        XmlNode nContentFilesItemName = nContentFilesItem.SelectSingleNode("name");
                        if (nContentFilesItemName != null)
                        {
                            _patchContentFile.Name = nContentFilesItemName.InnerText;
                        }

                        XmlNode nContentFilesItemCrc = nContentFilesItem.SelectSingleNode("crc");
                        if (nContentFilesItemCrc != null)
                        {
                            _patchContentFile.Crc = nContentFilesItemCrc.InnerText;
                        }

                        XmlNode nContentFilesItemSize = nContentFilesItem.SelectSingleNode("size");
                        if (nContentFilesItemSize != null)
                        {
                            _patchContentFile.Size = nContentFilesItemSize.InnerText;
                        }

                        XmlNode nContentFilesItemHttp = nContentFilesItem.SelectSingleNode("http");
                        if (nContentFilesItemHttp != null)
                        {
                            _patchContentFile.Http = nContentFilesItemHttp.InnerText;
                        }

                        XmlNode nContentFilesItemTorrent = nContentFilesItem.SelectSingleNode("torrent");
                        if (nContentFilesItemTorrent != null)
                        {
                            _patchContentFile.Torrent = nContentFilesItemTorrent.InnerText;
                        }

                        _patchContentFileList.Add(_patchContentFile);
                    }
                    _patchContent.Files = _patchContentFileList;

                    // Content is assigned only inside this block, so when the node list is null it
                    // keeps whatever value a new PatchResponse starts with.
                    _patchResponse.Content = _patchContent;
                }

                return _patchResponse;
            }
        }
    }
}
