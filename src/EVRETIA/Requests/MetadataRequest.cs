/*
 * Carries four string values for a metadata request and holds no logic.
 */
namespace TalnoNor.EVRETIA.Requests
{
    public class MetadataRequest
    {
        public string Guid { get; set; }
        public string ChainId { get; set; }
        public string ProtocolVersion { get; set; }
        public string Url { get; set; }
    }
}
