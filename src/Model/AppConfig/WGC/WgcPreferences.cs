/*
 * Maps a game-center preferences XML document to classes for XmlSerializer. It starts at the
 * protocol root (WgcPreferences) and nests through application into the manager sections, the user
 * interface and the window geometry. Every leaf value is a string, so numbers and flags are read
 * as raw text and any parsing is left to the caller. Elements absent from the file leave their
 * properties null, and elements with no matching property are skipped during deserialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TalnoNor.Model.AppConfig.WGC
{
    [XmlRoot(ElementName = "protocol")]
    public class WgcPreferences
    {
        [XmlElement(ElementName = "application")]
        public WgcApplication Application { get; set; }
        /// <summary>
        /// Version and Name are read from attributes of the root element, as in &lt;protocol
        /// version=... name=...&gt;, not from child elements.
        /// </summary>
        [XmlAttribute(AttributeName = "version")]
        public string Version { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// XmlRoot on this class and the other nested classes is used only when the type itself is the
    /// serializer's root; when nested, the parent's XmlElement name picks the tag.
    /// </summary>
    [XmlRoot(ElementName = "localization_manager")]
    public class Localization_manager
    {
        [XmlElement(ElementName = "current_localization")]
        public string Current_localization { get; set; }
    }

    [XmlRoot(ElementName = "game")]
    public class Game
    {
        /// <summary>
        /// Only working_dir is mapped; other children of a game element are ignored.
        /// </summary>
        [XmlElement(ElementName = "working_dir")]
        public string Working_dir { get; set; }
    }

    [XmlRoot(ElementName = "games")]
    public class Games
    {
        /// <summary>
        /// XmlElement on a list without XmlArray means each game element sits directly inside games
        /// and is added in document order: &lt;games&gt;&lt;game/&gt;&lt;game/&gt;&lt;/games&gt;
        /// fills a two-item list.
        /// </summary>
        [XmlElement(ElementName = "game")]
        public List<Game> Game { get; set; }
    }

    [XmlRoot(ElementName = "accepted_licenses")]
    public class Accepted_licenses
    {
        /// <summary>
        /// Repeated value elements are collected the same way, one string per element.
        /// </summary>
        [XmlElement(ElementName = "value")]
        public List<string> Value { get; set; }
    }

    [XmlRoot(ElementName = "selectedGames")]
    public class SelectedGames
    {
        /// <summary>
        /// Only WOWP and WOWS children are mapped; a selection for any other game is dropped on
        /// load.
        /// </summary>
        [XmlElement(ElementName = "WOWP")]
        public string WOWP { get; set; }

        [XmlElement(ElementName = "WOWS")]
        public string WOWS { get; set; }
    }

    [XmlRoot(ElementName = "games_manager")]
    public class Games_manager
    {
        [XmlElement(ElementName = "games")]
        public Games Games { get; set; }

        [XmlElement(ElementName = "accepted_licenses")]
        public Accepted_licenses Accepted_licenses { get; set; }

        /// <summary>
        /// Paths and update intervals stay as text: an empty element gives an empty string, and a
        /// missing one gives null.
        /// </summary>
        [XmlElement(ElementName = "default_install_path")]
        public string Default_install_path { get; set; }

        [XmlElement(ElementName = "keep_up_to_date")]
        public string Keep_up_to_date { get; set; }

        [XmlElement(ElementName = "game_update_interval")]
        public string Game_update_interval { get; set; }

        [XmlElement(ElementName = "content_update_interval")]
        public string Content_update_interval { get; set; }

        [XmlElement(ElementName = "start_auto_import")]
        public string Start_auto_import { get; set; }

        [XmlElement(ElementName = "current_game")]
        public string Current_game { get; set; }

        /// <summary>
        /// Element names are matched case-sensitively, so this camelCase selectedGames tag must
        /// match exactly, unlike its snake_case neighbours.
        /// </summary>
        [XmlElement(ElementName = "selectedGames")]
        public SelectedGames SelectedGames { get; set; }

        [XmlElement(ElementName = "update_check_threshold")]
        public string Update_check_threshold { get; set; }
    }

    [XmlRoot(ElementName = "download_manager")]
    public class Download_manager
    {
        [XmlElement(ElementName = "download_speed_limit")]
        public string Download_speed_limit { get; set; }

        [XmlElement(ElementName = "upload_speed_limit")]
        public string Upload_speed_limit { get; set; }

        /// <summary>
        /// The port is kept as a string, so its value is not range-checked here.
        /// </summary>
        [XmlElement(ElementName = "incoming_connections_port")]
        public string Incoming_connections_port { get; set; }
    }

    [XmlRoot(ElementName = "upcoming_updates")]
    public class Upcoming_updates
    {
        [XmlElement(ElementName = "enabled")]
        public string Enabled { get; set; }

        [XmlElement(ElementName = "download_speed_limit")]
        public string Download_speed_limit { get; set; }
    }

    [XmlRoot(ElementName = "packages_manager")]
    public class Packages_manager
    {
        /// <summary>
        /// These four tuning values are carried through as text only; no logic in this type reads
        /// them.
        /// </summary>
        [XmlElement(ElementName = "dbg_patch_unpacking_writes_before_delay")]
        public string Dbg_patch_unpacking_writes_before_delay { get; set; }

        [XmlElement(ElementName = "dbg_patch_unpacking_write_delay_length")]
        public string Dbg_patch_unpacking_write_delay_length { get; set; }

        [XmlElement(ElementName = "dbg_patch_unpacking_idle_writes_before_delay")]
        public string Dbg_patch_unpacking_idle_writes_before_delay { get; set; }

        [XmlElement(ElementName = "dbg_patch_unpacking_idle_write_delay_length")]
        public string Dbg_patch_unpacking_idle_write_delay_length { get; set; }
    }

    [XmlRoot(ElementName = "main_window")]
    public class Main_window
    {
        /// <summary>
        /// Window position and size are stored as text; a caller converting them must handle
        /// missing or non-numeric values.
        /// </summary>
        [XmlElement(ElementName = "left")]
        public string Left { get; set; }

        [XmlElement(ElementName = "top")]
        public string Top { get; set; }

        [XmlElement(ElementName = "width")]
        public string Width { get; set; }

        [XmlElement(ElementName = "height")]
        public string Height { get; set; }

        [XmlElement(ElementName = "maximized")]
        public string Maximized { get; set; }
    }

    [XmlRoot(ElementName = "user_interface")]
    public class User_interface
    {
        [XmlElement(ElementName = "disable_bg_mode_notification")]
        public string Disable_bg_mode_notification { get; set; }

        [XmlElement(ElementName = "disable_tooltip_divergence_languages")]
        public string Disable_tooltip_divergence_languages { get; set; }

        [XmlElement(ElementName = "main_window")]
        public Main_window Main_window { get; set; }
    }

    [XmlRoot(ElementName = "application")]
    public class WgcApplication
    {
        /// <summary>
        /// The stored text is kept verbatim, with no conversion to bool or number.
        /// </summary>
        [XmlElement(ElementName = "autorun_wgc")]
        public string Autorun_wgc { get; set; }

        [XmlElement(ElementName = "max_fs_operation_retries")]
        public string Max_fs_operation_retries { get; set; }

        [XmlElement(ElementName = "fs_operation_retry_timeout")]
        public string Fs_operation_retry_timeout { get; set; }

        [XmlElement(ElementName = "max_net_operation_retries")]
        public string Max_net_operation_retries { get; set; }

        [XmlElement(ElementName = "net_operation_retry_timeout")]
        public string Net_operation_retry_timeout { get; set; }

        [XmlElement(ElementName = "max_unpacking_threads_ssd")]
        public string Max_unpacking_threads_ssd { get; set; }

        [XmlElement(ElementName = "max_unpacking_threads_hdd")]
        public string Max_unpacking_threads_hdd { get; set; }

        [XmlElement(ElementName = "user_info_stat_event_send_interval")]
        public string User_info_stat_event_send_interval { get; set; }

        /// <summary>
        /// Each section property is null when its element is missing, so code walking from
        /// Application down to, for example, Games_manager.Games.Game must check each level.
        /// </summary>
        [XmlElement(ElementName = "localization_manager")]
        public Localization_manager Localization_manager { get; set; }

        [XmlElement(ElementName = "games_manager")]
        public Games_manager Games_manager { get; set; }

        [XmlElement(ElementName = "download_manager")]
        public Download_manager Download_manager { get; set; }

        [XmlElement(ElementName = "upcoming_updates")]
        public Upcoming_updates Upcoming_updates { get; set; }

        [XmlElement(ElementName = "packages_manager")]
        public Packages_manager Packages_manager { get; set; }

        [XmlElement(ElementName = "user_interface")]
        public User_interface User_interface { get; set; }
    }
}
