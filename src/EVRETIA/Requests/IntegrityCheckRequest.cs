/*
 * Holds the string values for an integrity check request: protocol and locale, installation and
 * game identifiers, a target address, a chain identifier, and one check version for each content
 * part. It has no behavior.
 */
namespace TalnoNor.EVRETIA.Requests
{
    public class IntegrityCheckRequest
    {
        public string ProtocolVersion { get; set; }
        public string LocaleLang { get; set; }
        public string InstallationId { get; set; }
        public string ClientCheckVersion { get; set; }
        public string HdcontentCheckVersion { get; set; }
        public string UdSoundCheckVersion { get; set; }
        public string TmCheckVersion { get; set; }
        public string WwlocaleCheckVersion { get; set; }
        public string LocaleCheckVersion { get; set; }
        public string SdcontentCheckVersion { get; set; }
        public string HotfixCheckVersion { get; set; }
        public string GameId { get; set; }
        public string Url { get; set; }
        public string Сhainid { get; set; }
    }
}
