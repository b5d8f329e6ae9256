/*
 * One playback device with its identifiers and driver details, all strings.
 */
namespace WGDevTools.model.SystemConfig
{
    public class SoundDevice
    {
        public string Description { get; set; }

        /// <summary>
        /// Hardware, manufacturer and product IDs are stored separately; none is derived from
        /// another.
        /// </summary>
        public string HardwareID { get; set; }

        public string ManufacturerID { get; set; }

        public string ProductID { get; set; }

        public string Type { get; set; }

        public string DriverName { get; set; }

        public string DriverVersion { get; set; }

        public string DriverLanguage { get; set; }

        /// <summary>
        /// Beta, debug and WHQL markers are strings rather than bools.
        /// </summary>
        public string DriverBeta { get; set; }

        public string DriverDebug { get; set; }

        public string DriverWHQLLogo { get; set; }

        public string DriverDate { get; set; }

        public string DriverProvider { get; set; }

        public string HwAccelLevel { get; set; }

        /// <summary>
        /// Default playback markers are text values, not flags.
        /// </summary>
        public string DefaultSoundPlayback { get; set; }

        public string DefaultVoicePlayback { get; set; }
    }
}
