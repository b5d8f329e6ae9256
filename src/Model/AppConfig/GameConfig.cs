/*
 * Maps the application's XML settings document, with root GameCheckConfig, to TalnoNorConfig, and
 * maps a per-game entry to GameCheckGame, for XmlSerializer. Every TalnoNorConfig setter raises
 * PropertyChanged so bound views update. The Scan and Compatibility setters also copy their value
 * into static properties that can be read without an instance. The nullable settings are written
 * only when they hold a value, through the ShouldSerialize methods.
 */
using WGDevTools.model;
using System.Xml.Serialization;

namespace TalnoNor.Model.AppConfig
{
    /// <summary>
    /// A game entry with three string elements; an element missing from the XML leaves its property
    /// null.
    /// </summary>
    [XmlRootAttribute("GameCheckGame")]
    public class GameCheckGame
    {
        [XmlElement("DirectoryPath")]
        public string DirectoryPath
        {
            get;
            set;
        }

        [XmlElement("Name")]
        public string Name
        {
            get;
            set;
        }

        [XmlElement("Region")]
        public string Region
        {
            get;
            set;
        }
    }

    [XmlRootAttribute("GameCheckConfig")]
    public class TalnoNorConfig : ViewModelNotify
    {
        private TalnoNorRegion region;

        private string lang;

        private bool? powerSchemeChecked;

        private bool? scan;

        private bool? compatibility;

        [XmlElement("PowerSchemeChecked")]
        public bool? PowerSchemeChecked
        {
            get { return powerSchemeChecked; }
            set
            {
                powerSchemeChecked = value;
                RaisePropertyChanged("PowerSchemeChecked");
            }
        }

        /// <summary>
        /// Region has no ShouldSerialize method, so unlike the nullable settings its output is not
        /// gated.
        /// </summary>
        [XmlElement("Region")]
        public TalnoNorRegion Region
        {
            get { return region; }
            set
            {
                region = value;
                RaisePropertyChanged("Region");
            }
        }

        [XmlElement("Lang")]
        public string Lang
        {
            get { return lang; }
            set
            {
                lang = value;
                RaisePropertyChanged("Lang");
            }
        }

        [XmlElement("Scan")]
        public bool? Scan
        {
            get { return scan; }
            set
            {
                // XmlSerializer assigns through this setter when loading, so reading a config also
                // updates the static IsScan. If the element is absent, the setter is not called
                // and IsScan keeps its earlier value.
                TalnoNorConfig.IsScan = value;
                scan = value;
                RaisePropertyChanged("Scan");
            }
        }

        [XmlElement("Compatibility")]
        public bool? Compatibility
        {
            get { return compatibility; }
            set
            {
                compatibility = value;
                TalnoNorConfig.IsCompatibilityMode = value;
                RaisePropertyChanged("Compatibility");
            }
        }

        [XmlIgnore]
        public static bool? IsScan { get; set; }

        [XmlIgnore]
        public static bool? IsCompatibilityMode { get; set; }

        /// <summary>
        /// XmlSerializer looks for a method named ShouldSerialize plus the property name; returning
        /// false omits the element, so a null value leaves no empty tag.
        /// </summary>
        public bool ShouldSerializePowerSchemeChecked()
        {
            return PowerSchemeChecked != null;
        }

        public bool ShouldSerializeLang()
        {
            return Lang != null;
        }

        public bool ShouldSerializeScan()
        {
            return Scan != null;
        }

        public bool ShouldSerializeCompatibility()
        {
            return Compatibility != null;
        }
    }
}
