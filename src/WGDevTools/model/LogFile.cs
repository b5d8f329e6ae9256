/*
 * Holds one report as a flat bag of auto-properties with no logic. Whole files are byte arrays,
 * groups of files are string-keyed dictionaries of bytes, and logs and config contents are
 * strings. Nothing is initialized, so every reference property starts as null and ClientIsChecked
 * as false until a producer sets them. Readers must expect null for anything that was not
 * collected. The class is marked Serializable, so if saved reports are read back by a field-based
 * serializer, renaming or retyping a property stops older files from mapping onto it.
 */
using System;
using System.Collections.Generic;

namespace WGDevTools.model
{
    /// <summary>
    /// Contents of a report file (.gch): the client's data, logs and the check's results.
    /// </summary>
    [Serializable]
    public class LogFile
    {
        /// <summary>
        /// A plain flag. Nothing in the class ties it to ClientCheckStatus, so the two can disagree
        /// unless the producer keeps them in step.
        /// </summary>
        public bool ClientIsChecked { get; set; }

        public byte[] VKPlayManifest { get; set; }

        /// <summary>
        /// Each entry maps a string key to one file's raw bytes. The dictionary is null, not empty,
        /// until assigned, so check it before iterating.
        /// </summary>
        public Dictionary<string, byte[]> DictReplays { get; set; }

        public Dictionary<string, byte[]> DictScreens { get; set; }

        /// <summary>
        /// Unsuffixed, 32 and 64 variants are three separate dictionaries. The class neither merges
        /// nor cross-checks them, so a consumer wanting all entries has to read each one.
        /// </summary>
        public Dictionary<string, byte[]> DictDampsWows { get; set; }

        public Dictionary<string, byte[]> DictDampsWows32 { get; set; }

        public Dictionary<string, byte[]> DictDampsWows64 { get; set; }

        /// <summary>
        /// These three dictionaries sit beside the three CrashesWows strings further down. Nothing
        /// here keeps the bytes and the text consistent with each other.
        /// </summary>
        public Dictionary<string, byte[]> DictCrashesWows { get; set; }

        public Dictionary<string, byte[]> DictCrashesWows32 { get; set; }

        public Dictionary<string, byte[]> DictCrashesWows64 { get; set; }

        /// <summary>
        /// Keyed and null-initialized like the other dictionaries.
        /// </summary>
        public Dictionary<string, byte[]> ZipFiles { get; set; }

        public string ClientName { get; set; }

        public string ClientPath { get; set; }

        public string ClientRegion { get; set; }

        public string ClientType { get; set; }

        public string ClientVersion { get; set; }

        public string ClientWasInstalled { get; set; }

        public string ClientCheckStatus { get; set; }

        public string CreationTime { get; set; }

        public string GameId { get; set; }

        public string TalnoNorLog { get; set; }

        public string TalnoNorExceptions { get; set; }

        public string NetworkDiagLog { get; set; }

        public string KirplotterLog { get; set; }

        public string PathPingLog { get; set; }

        public string PingMTULog { get; set; }

        public string IpconfigLog { get; set; }

        public string ConnectionsLog { get; set; }

        public string DXDiagLog { get; set; }

        public string ProcessLog { get; set; }

        public string StartupLog { get; set; }

        public string InstProgramsLog { get; set; }

        public string WindowsEventLog { get; set; }

        public string DiskSmartLog { get; set; }

        public string DirectXFilesLog { get; set; }

        /// <summary>
        /// Unlike the other logs, this one is held as bytes rather than text, so it is not readable
        /// as a string without decoding.
        /// </summary>
        public byte[] SensorsLog { get; set; }

        public string PowerScheme { get; set; }

        public string AppManifest { get; set; }

        public string AppEpicManifest { get; set; }

        public string AppXManifest { get; set; }

        public string AppTypeXml { get; set; }

        public string VersionXml { get; set; }

        public string GameInfoXml { get; set; }

        public string GameInfoXmlBak { get; set; }

        public string MetadataXml { get; set; }

        public string EngineConfigXml { get; set; }

        public string GuiUrlsXml { get; set; }

        public string LocaleConfigXml { get; set; }

        public string Preferences { get; set; }

        public string PreferencesBak { get; set; }

        public string UserPreferences { get; set; }

        public string LocalOptionsYaml { get; set; }

        /// <summary>
        /// Unsuffixed, 32 and 64 variants recur for several logs below. Each is an independent
        /// string that may be null while its siblings are set.
        /// </summary>
        public string PythonLog { get; set; }

        public string PythonLog32 { get; set; }

        public string PythonLog64 { get; set; }

        public string DebugLog { get; set; }

        public string DebugLog32 { get; set; }

        public string DebugLog64 { get; set; }

        public string MonitorLog32 { get; set; }

        public string MonitorLog64 { get; set; }

        public string CommonClientLog { get; set; }

        public string ClientrunnerLog { get; set; }

        public string CrashesWows { get; set; }

        public string CrashesWows32 { get; set; }

        public string CrashesWows64 { get; set; }

        public string WOTBlitzLogs { get; set; }

        public string WOTLauncherCfg { get; set; }

        public string WOTLauncherLog { get; set; }

        public string WOTLauncherLogBak { get; set; }

        public string WGCLog { get; set; }

        public string WGCNotificationsXml { get; set; }

        public string WGCPreferencesXml { get; set; }

        public string WGCPreferencesXmlBak { get; set; }

        public string WGCReportingCfg { get; set; }

        public string WGCVersionXml { get; set; }

        public string VKPlayMainLog { get; set; }

        public string VKPlayLastXml { get; set; }

        /// <summary>
        /// The file-check results are single strings, not collections, so any list of files has to
        /// be encoded into the text by whoever fills them.
        /// </summary>
        public string FileDidntExists { get; set; }

        public string FileModified { get; set; }

        public string FileLocaleDidntExists { get; set; }

        public string FileLocaleModified { get; set; }

        public string FileLauncherDidntExists { get; set; }

        public string FileLauncherModified { get; set; }

        public string FoundModificationFile { get; set; }

        public string FoundThirdPartyFile { get; set; }
    }
}
