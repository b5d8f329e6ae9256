using System.Collections.Generic;

namespace WGUpdateServiceApi.model
{
    /// <summary>
    /// The legacy patch service's reply; no VersionTo means the asked version is the newest.
    /// </summary>
    public class PatchResponse
    {
        public string Description { get; set; }
        public string Target { get; set; }
        public string VersionFrom { get; set; }
        public string VersionTo { get; set; }
        public PatchContent Content { get; set; }
    }

    public class PatchContent
    {
        public List<PatchContentFile> Files { get; set; }
    }

    public class PatchContentFile
    {
        public string Patchid { get; set; }
        public string Name { get; set; }
        public string Crc { get; set; }
        public string Size { get; set; }
        public string Http { get; set; }
        public string Torrent { get; set; }
    }
}
