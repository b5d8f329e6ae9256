/*
 * Groups the string inputs of a patches chain request: protocol, client type, language and
 * metadata versions, chain and installation identifiers, the current version of each content part,
 * a game identifier and the target address. It only stores values, and nothing here checks or
 * formats them.
 */
namespace TalnoNor.EVRETIA.Requests
{
    public class PatchesChainRequest
    {
        public string ProtocolVersion { set; get; }
        public string ClientType { set; get; }
        public string Lang { set; get; }
        public string MetadataVersion { set; get; }
        public string MetadataProtocolVersion { set; get; }
        public string ChainId { set; get; }
        public string InstallationId { set; get; }
        public string ClientCurrentVersion { set; get; }
        public string HdcontentCurrentVersion { set; get; }
        public string UdSoundCurrentVersion { set; get; }
        public string LocaleCurrentVersion { set; get; }
        public string SdcontentCurrentVersion { set; get; }
        public string TmCurrentVersion { set; get; }
        public string WwlocaleCurrentVersion { set; get; }
        public string HotFixCurrentVersion { set; get; }
        public string GameId { set; get; }
        public string Win32CurrentVersion { set; get; }
        public string Url { set; get; }
    }
}
