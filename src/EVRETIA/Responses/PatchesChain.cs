/*
 * Maps an XML reply onto objects through XmlSerializer attributes. The root protocol element
 * carries name and version attributes. It holds any number of patches_chain elements, one
 * web_seeds element and a meta_need_update value. Each chain lists patch elements, and each patch
 * has files, a part, a target version and a torrent with a hash and urls. Every leaf value is kept
 * as a string, so callers must parse numbers and flags themselves.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TalnoNor.EVRETIA.Responses
{
    [XmlRoot(ElementName = "torrent")]
    public class TorrentPatchChain
    {
        [XmlElement(ElementName = "hash")]
        public string Hash { get; set; }
        [XmlElement(ElementName = "urls")]
        public Urls Urls { get; set; }
    }

    [XmlRoot(ElementName = "patch")]
    public class Patch
    {
        [XmlElement(ElementName = "files")]
        public Files Files { get; set; }
        [XmlElement(ElementName = "torrent")]
        public TorrentPatchChain Torrent { get; set; }
        [XmlElement(ElementName = "part")]
        public string Part { get; set; }
        [XmlElement(ElementName = "version_to")]
        public string Version_to { get; set; }
    }

    [XmlRoot(ElementName = "url")]
    public class Url
    {
        [XmlAttribute(AttributeName = "threads")]
        public string Threads { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        /// <summary>
        /// [XmlText] fills Text from the url element's inner text, while threads and name come from
        /// its attributes.
        /// </summary>
        [XmlText]
        public string Text { get; set; }
    }

    [XmlRoot(ElementName = "web_seeds")]
    public class Web_seeds
    {
        [XmlElement(ElementName = "url")]
        public Url Url { get; set; }
    }

    [XmlRoot(ElementName = "patches_chain")]
    public class Patches_chain
    {
        /// <summary>
        /// Repeated patch elements sit directly under patches_chain with no wrapping element, and
        /// each becomes one list entry in document order.
        /// </summary>
        [XmlElement(ElementName = "patch")]
        public List<Patch> Patch { get; set; }
        [XmlElement(ElementName = "private_ptp_enabled")]
        public string Private_ptp_enabled { get; set; }
        [XmlElement(ElementName = "version_name")]
        public string Version_name { get; set; }
        [XmlAttribute(AttributeName = "type")]
        public string Type { get; set; }
    }

    [XmlRoot(ElementName = "protocol")]
    public class PatchesChainResponse
    {
        [XmlElement(ElementName = "patches_chain")]
        public List<Patches_chain> Patches_chain { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName = "version")]
        public string Version { get; set; }
        [XmlElement(ElementName = "web_seeds")]
        public Web_seeds Web_seeds { get; set; }
        [XmlElement(ElementName = "meta_need_update")]
        public string Meta_need_update { get; set; }
    }
}
