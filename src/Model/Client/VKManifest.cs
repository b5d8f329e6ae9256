using System.Collections.Generic;
using System.Xml.Serialization;

namespace TalnoNor.Model.Client
{
    /// <summary>
    /// The VK Play integrity manifest (-gup-\...\distrib\manifest.xml.gz), laid out like its
    /// sibling last.xml: root Manifest with attributes.
    /// </summary>
    [XmlRoot("Manifest")]
    public class VKManifest
    {
        [XmlAttribute]
        public string Build { get; set; }

        public VKManifestFiles NonCompressedFiles { get; set; }
    }

    public class VKManifestFiles
    {
        [XmlElement("File")]
        public List<VKManifestFile> File { get; set; }
    }

    public class VKManifestFile
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string MD5 { get; set; }

        [XmlAttribute]
        public string Size { get; set; }
    }
}
