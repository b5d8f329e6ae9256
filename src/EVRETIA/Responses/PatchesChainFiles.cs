/*
 * Maps the file, files and urls elements of a patch-chain reply for XmlSerializer. Each repeated
 * file or url element becomes one list item.
 */
namespace TalnoNor.EVRETIA.Responses
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "file")]
    public class FilePatchChain
    {
        [XmlElement(ElementName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Sizes are kept as raw text for callers to parse.
        /// </summary>
        [XmlElement(ElementName = "size")]
        public string Size { get; set; }

        [XmlElement(ElementName = "unpacked_size")]
        public string Unpacked_size { get; set; }

        [XmlElement(ElementName = "diffs_size")]
        public string Diffs_size { get; set; }
    }

    [XmlRoot(ElementName = "files")]
    public class Files
    {
        [XmlElement(ElementName = "file")]
        public List<FilePatchChain> File { get; set; }
    }

    [XmlRoot(ElementName = "urls")]
    public class Urls
    {
        [XmlElement(ElementName = "url")]
        public List<string> Url { get; set; }
    }
}
