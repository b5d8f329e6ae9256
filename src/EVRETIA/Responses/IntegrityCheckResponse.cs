/*
 * Maps the service's XML replies onto objects for XmlSerializer. IntegrityCheckResponse and
 * MetadataResponse each bind a root element named protocol, and the other classes describe the
 * elements nested inside. IntegrityCheckResponse holds torrent entries and web seeds.
 * MetadataResponse holds the app's identity, launch options and metadata blocks, each tagged with
 * a language and listing client types and their parts. Leaf values are all kept as strings, so
 * sizes and flags such as x64_required are left for callers to parse.
 */
namespace TalnoNor.EVRETIA.Responses
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Shares the root name protocol with MetadataResponse, so the same document shape can be read
    /// as either type; the type argument chosen by the caller decides which one is built.
    /// </summary>
    [XmlRoot(ElementName = "protocol")]
    public class IntegrityCheckResponse
   {
	    [XmlElement(ElementName = "torrents")]
	    public Torrents Torrents { get; set; }
	    [XmlElement(ElementName = "web_seeds")]
	    public Web_seeds Web_seeds { get; set; }
	    /// <summary>
	    /// name and version are read from attributes of the protocol element, not from child
	    /// elements.
	    /// </summary>
	    [XmlAttribute(AttributeName = "name")]
	    public string Name { get; set; }
	    [XmlAttribute(AttributeName = "version")]
	    public string Version { get; set; }
    }
    /// <summary>
    /// XmlRoot on a nested class applies only when that class is deserialized as the root. Inside a
    /// parent, the element name comes from the parent property's XmlElement.
    /// </summary>
    [XmlRoot(ElementName = "torrent")]
    public class Torrent
    {
	    /// <summary>
	    /// XmlElement on a List maps each repeated file element directly under torrent to one
	    /// string, with no wrapping element.
	    /// </summary>
	    [XmlElement(ElementName = "file")]
	    public List<string> File { get; set; }
	    [XmlElement(ElementName = "part")]
	    public string Part { get; set; }
	    [XmlElement(ElementName = "version")]
	    public string Version { get; set; }
    }

    [XmlRoot(ElementName = "torrents")]
    public class Torrents
    {
	    /// <summary>
	    /// Each torrent child element becomes one Torrent; private_ptp_enabled is kept as raw text.
	    /// </summary>
	    [XmlElement(ElementName = "torrent")]
	    public List<Torrent> Torrent { get; set; }
	    [XmlElement(ElementName = "private_ptp_enabled")]
	    public string Private_ptp_enabled { get; set; }
    }
	

   /// <summary>
   /// XmlRoot(ElementName = "protocol")]
   /// </summary>
    [XmlRoot(ElementName = "protocol")]
    public class MetadataResponse
    {
        /// <summary>
        /// The service's fallback tests this property. Here app_id must be a direct child of
        /// protocol, while the XPath fallback looks for it under predefined_section, a path this
        /// mapping does not follow.
        /// </summary>
        [XmlElement(ElementName = "app_id")] 
        public string App_id { get; set; }

        [XmlElement(ElementName = "chain_id")]
        public string Chain_id { get; set; }

        /// <summary>
        /// Filled from the metadata_version element; the version attribute of the same root goes to
        /// Version.
        /// </summary>
        [XmlElement(ElementName = "metadata_version")]
        public string Metadata_version { get; set; }

        [XmlElement(ElementName = "default_language")]
        public string Default_language { get; set; }

        /// <summary>
        /// The leading underscore keeps the name element apart from Name, which binds the name
        /// attribute of the same protocol element.
        /// </summary>
        [XmlElement(ElementName = "name")]
        public string _Name { get; set; }

        [XmlElement(ElementName = "executable_name")]
        public string Executable_name { get; set; }

        [XmlElement(ElementName = "launch_options")]
        public Launch_options Launch_options { get; set; }

        [XmlElement(ElementName = "mutex_name")]
        public string Mutex_name { get; set; }

        [XmlElement(ElementName = "app_state")]
        public string App_state { get; set; }

        [XmlElement(ElementName = "content_service_url")]
        public string Content_service_url { get; set; }

        /// <summary>
        /// One entry per metadata element, each with its own language attribute, so a reply can
        /// hold several language variants.
        /// </summary>
        [XmlElement(ElementName = "metadata")]
        public List<Metadata> Metadata { get; set; }

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "version")]
        public string Version { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "image")]
    /// </summary>
    [XmlRoot(ElementName = "image")]
    public class Image
    {
        [XmlAttribute(AttributeName = "for")]
        public string For { get; set; }

        [XmlAttribute(AttributeName = "src")]
        public string Src { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "link")]
    /// </summary>
    [XmlRoot(ElementName = "link")]
    public class Link
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// XmlText puts the link element's text content in Text, next to its name and image
        /// attributes.
        /// </summary>
        [XmlText]
        public string Text { get; set; }

        /// <summary>
        /// The image attribute as plain text, unrelated to the Image class that Metadata uses.
        /// </summary>
        [XmlAttribute(AttributeName = "image")]
        public string Image { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "game_links")]
    /// </summary>
    [XmlRoot(ElementName = "game_links")]
    public class Game_links
    {
        [XmlElement(ElementName = "link")]
        public List<Link> Link { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "social_links")]
    /// </summary>
    [XmlRoot(ElementName = "social_links")]
    public class Social_links
    {
        [XmlElement(ElementName = "link")]
        public List<Link> Link { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "shop_link")]
    /// </summary>
    [XmlRoot(ElementName = "shop_link")]
    public class Shop_link
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlText]
        public string Text { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "client_part")]
    /// </summary>
    [XmlRoot(ElementName = "client_part")]
    public class Client_part
    {
        /// <summary>
        /// id, integrity, app_type and lang are attributes of client_part; only
        /// descriptions_progress_bar is a child element.
        /// </summary>
        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }

        [XmlAttribute(AttributeName = "integrity")]
        public string Integrity { get; set; }

        [XmlElement(ElementName = "descriptions_progress_bar")]
        public Descriptions_progress_bar Descriptions_progress_bar { get; set; }

        [XmlAttribute(AttributeName = "app_type")]
        public string App_type { get; set; }

        [XmlAttribute(AttributeName = "lang")]
        public string Lang { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "client_parts")]
    /// </summary>
    [XmlRoot(ElementName = "client_parts")]
    public class Client_parts
    {
        [XmlElement(ElementName = "client_part")]
        public List<Client_part> Client_part { get; set; }

        /// <summary>
        /// Holds a single client_part plus a type_id attribute, kept apart from the repeated
        /// client_part list above.
        /// </summary>
        [XmlElement(ElementName = "required")]
        public Required Required { get; set; }
    }
    /// <summary>
    /// XmlRoot(ElementName = "client_type")]
    /// </summary>
    [XmlRoot(ElementName = "client_type")]
    public class Client_type
    {
        [XmlElement(ElementName = "name")]
        public string Name { get; set; }

        [XmlElement(ElementName = "short_name")]
        public string Short_name { get; set; }

        [XmlElement(ElementName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Kept as text; nothing here converts units or numbers.
        /// </summary>
        [XmlElement(ElementName = "required_space")]
        public string Required_space { get; set; }

        [XmlElement(ElementName = "initial_app_type")]
        public string Initial_app_type { get; set; }

        [XmlElement(ElementName = "client_parts")]
        public Client_parts Client_parts { get; set; }

        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// An attribute string, so callers compare text rather than a bool.
        /// </summary>
        [XmlAttribute(AttributeName = "x64_required")]
        public string X64_required { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "metadata")]
    /// </summary>
    [XmlRoot(ElementName = "metadata")]
    public class Metadata
    {
        [XmlElement(ElementName = "name")]
        public string Name { get; set; }

        [XmlElement(ElementName = "image")]
        public Image Image { get; set; }

        [XmlElement(ElementName = "game_links")]
        public Game_links Game_links { get; set; }

        [XmlElement(ElementName = "social_links")]
        public Social_links Social_links { get; set; }

        [XmlElement(ElementName = "shop_link")]
        public Shop_link Shop_link { get; set; }

        [XmlElement(ElementName = "default_client_type")]
        public string Default_client_type { get; set; }

        /// <summary>
        /// Collects every client_type element of one metadata block; Default_client_type is kept
        /// beside them as plain text.
        /// </summary>
        [XmlElement(ElementName = "client_type")]
        public List<Client_type> Client_type { get; set; }

        [XmlAttribute(AttributeName = "language")]
        public string Language { get; set; }

    }

    /// <summary>
    /// XmlRoot(ElementName = "option")]
    /// </summary>
    [XmlRoot(ElementName = "option")]
    public class Option
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlText]
        public string Text { get; set; }
    }
    

    /// <summary>
    /// XmlRoot(ElementName = "launch_options")]
    /// </summary>
    [XmlRoot(ElementName = "launch_options")]
    public class Launch_options
    {
        /// <summary>
        /// Each option element becomes one Option with its name attribute and its text value.
        /// </summary>
        [XmlElement(ElementName = "option")]
        public List<Option> Option { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "info_before_install")]
    /// </summary>
    [XmlRoot(ElementName = "info_before_install")]
    public class Info_before_install
    {
        /// <summary>
        /// Info_before_install and Info_after_install have the same title and text shape but remain
        /// separate types.
        /// </summary>
        [XmlElement(ElementName = "title")]
        public string Title { get; set; }

        [XmlElement(ElementName = "text")]
        public string Text { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "info_after_install")]
    /// </summary>
    [XmlRoot(ElementName = "info_after_install")]
    public class Info_after_install
    {
        [XmlElement(ElementName = "title")]
        public string Title { get; set; }

        [XmlElement(ElementName = "text")]
        public string Text { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "descriptions_progress_bar")]
    /// </summary>
    [XmlRoot(ElementName = "descriptions_progress_bar")]
    public class Descriptions_progress_bar
    {
        [XmlElement(ElementName = "title")]
        public string Title { get; set; }

        [XmlElement(ElementName = "interrupted_message")]
        public string Interrupted_message { get; set; }

        [XmlElement(ElementName = "info_before_install")]
        public Info_before_install Info_before_install { get; set; }

        [XmlElement(ElementName = "info_after_install")]
        public Info_after_install Info_after_install { get; set; }
    }

    /// <summary>
    /// XmlRoot(ElementName = "required")]
    /// </summary>
    [XmlRoot(ElementName = "required")]
    public class Required
    {
        [XmlElement(ElementName = "client_part")]
        public Client_part Client_part { get; set; }

        [XmlAttribute(AttributeName = "type_id")]
        public string Type_id { get; set; }
    }


}
