/*
 * Holds the service addresses and report settings for one build variant. The base class carries
 * the default values behind virtual getters. PropertiesLGC, PropertiesStaging and PropertiesDebug
 * override only CdnBaseLink, StatsLink and UpdaterLink, each backed by its own private fields. The
 * format-string properties are not virtual and are rebuilt from CdnBaseLink on each read, so
 * overriding CdnBaseLink moves every etalon, version, mods and restricts link with it.
 */
namespace TalnoNor.Model.AppConfig
{
    /// <summary>
    /// Базовый класс, описывает конфигурацию для обычного продуткта.
    /// </summary>
    public class Properties
    {
        /// <summary>
        /// The constructor does nothing: every value comes from field initializers and getters, so
        /// subclasses need no constructor logic.
        /// </summary>
        public Properties()
        {
            
        }

        /// <summary>
        /// New reports are written with this extension, but both extensions in ReportExtensions are
        /// read.
        /// </summary>
        private readonly string currentReportExtension = ".gch";
        /// <summary>
        /// The getters below return these arrays directly, so every caller receives the same array
        /// instance rather than a copy.
        /// </summary>
        private readonly string[] reportExtensions = {".wgc", ".gch"};
        private readonly string[] installIds = {"WGCHK", "GCHK"};

        /// <summary>
        /// This address has one {0} slot between wot_ and _client for the caller to fill.
        /// </summary>
        private readonly string miniClientFileListLink = "http://gamecenter-cdn.example/ru/references/wot_{0}_client.filelist.txt";
        /// <summary>
        /// It has no trailing slash; each format string below supplies its own leading slash when
        /// appending to it.
        /// </summary>
        private readonly string cdnBaseLink = "http://support-cdn.example/wot/ru/talnonor";
        private readonly string statsLink = "http://203.0.113.11/stats/talnonorstats";
        private readonly string updaterLink = "http://support-cdn.example/update";
        private readonly string vkplayMetaLink = "https://api.vkplay.ru/gamecenter/meta_xml/?id={0}";

        public virtual string CurrentReportExtension
        {
            get { return currentReportExtension; }
        }

        public virtual string[] ReportExtensions
        {
            get { return reportExtensions; }
        }

        public virtual string[] InstallIds
        {
            get { return installIds; }
        }

        public virtual string MiniClientFileListLink
        {
            get { return miniClientFileListLink; }
        }

        public virtual string CdnBaseLink
        {
            get { return cdnBaseLink; }
        }

        public virtual string StatsLink
        {
            get { return statsLink; }
        }

        public virtual string UpdaterLink
        {
            get { return updaterLink; }
        }

        public string ClientEtalonLinkFormatString
        {
            get { return CdnBaseLink + "/{0}/{1}/CLIENT/{2}/{3}"; }
        }

        public string ClientEtalonLinkMSStoreFormatString
        {
            // Same shape as the client link, but with an extra segment before CLIENT, so it takes
            // five arguments.
            get { return CdnBaseLink + "/{0}/{1}/{2}/CLIENT/{3}/{4}"; }
        }

        public string LocaleEtalonLinkFormatString
        {
            get { return CdnBaseLink + "/{0}/{1}/CONTENT/{2}/{3}/{4}"; }
        }

        public string LauncherEtalonLinkFormatString
        {
            get { return CdnBaseLink + "/{0}/{1}/LAUNCHER/{2}/{3}"; }
        }

        public string SupertestVerLinkFormatString
        {
            get { return CdnBaseLink + "/{0}/{1}/version.xml"; }
        }

        public string MSStoreVerLinkFormatString
        {
            get { return CdnBaseLink + "/{0}/{1}/{2}/version.xml"; }
        }

        public string ModsEtalonLinkFormatString
        {
            get { return CdnBaseLink + "/{0}/{1}/mods/{2}/{3}"; }
        }

        public string ModsLinkFormatString
        {
            get { return CdnBaseLink + "/{0}/{1}/mods/Mods.xml"; }
        }

        public string RestrictFilesLinkFormatString // Format: CDN/[Region]/Restricts/restricts.xml
        {
            // Unlike the other format strings it has a single slot, so the restricts and sandbox
            // files sit under one {0} segment with no second level.
            get { return CdnBaseLink + "/{0}/Restricts/restricts.xml"; }
        }

        public string SandboxFilesLinkFormatString // Format: CDN/[Region]/Restricts/sandbox.xml
        {
            get { return CdnBaseLink + "/{0}/Restricts/sandbox.xml"; }
        }

        /// <summary>
        /// No variant overrides it, so every variant uses the same meta address.
        /// </summary>
        public virtual string VkPlayMetaLink
        {
            get { return vkplayMetaLink; }
        }
    }

    /// <summary>
    /// Класс наследуется от Properties, описывает конфигурацию для второго GameCenter
    /// </summary>
    public class PropertiesLGC : Properties
    {
        /// <summary>
        /// These private fields share names with the base fields but are separate storage, reached
        /// only through the overrides below.
        /// </summary>
        private readonly string cdnBaseLink = "https://support-s3.example/support/gamecheck";
        private readonly string statsLink = "https://stats-prod.example/api/Recommendations/AddStats";
        private readonly string updaterLink = "https://support-s3.example/update";

        /// <summary>
        /// Only these three addresses change; ReportExtensions, InstallIds, MiniClientFileListLink
        /// and VkPlayMetaLink fall through to the base values.
        /// </summary>
        public override string CdnBaseLink { get { return cdnBaseLink; } }
        public override string StatsLink { get { return statsLink; } }
        public override string UpdaterLink { get { return updaterLink; } }
    }

    /// <summary>
    /// Класс наследуется от Properties, описывает конфигурацию для второго GameCenter
    /// </summary>
    public class PropertiesStaging : Properties
    {
        private readonly string cdnBaseLink = "https://support-s3.example/support/gamecheck";
        /// <summary>
        /// PropertiesStaging differs from PropertiesLGC only in this stats address; its CDN and
        /// updater addresses are identical.
        /// </summary>
        private readonly string statsLink = "https://stats-staging.example/api/Recommendations/AddStats";
        private readonly string updaterLink = "https://support-s3.example/update";

        public override string CdnBaseLink { get { return cdnBaseLink; } }
        public override string StatsLink { get { return statsLink; } }
        public override string UpdaterLink { get { return updaterLink; } }
    }

    /// <summary>
    /// Класс наследуется от Properties, описывает конфигурацию для второго GameCenter
    /// </summary>
    public class PropertiesDebug : Properties
    {
        private readonly string cdnBaseLink = "https://support-s3.example/support/gamecheck";
        /// <summary>
        /// Stats go to a local port on the same machine, while the CDN and updater addresses match
        /// PropertiesLGC.
        /// </summary>
        private readonly string statsLink = "https://localhost:44310/api/Recommendations/AddStats";
        private readonly string updaterLink = "https://support-s3.example/update";

        public override string CdnBaseLink { get { return cdnBaseLink; } }
        public override string StatsLink { get { return statsLink; } }
        public override string UpdaterLink { get { return updaterLink; } }
    }
}
