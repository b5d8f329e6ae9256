/*
 * One recording device and its driver, all as strings.
 */
namespace WGDevTools.model.SystemConfig
{
    public class SoundCaptureDevice
    {
        public string Description { get; set; }

        public string DriverName { get; set; }

        public string DriverVersion { get; set; }

        public string DriverLanguage { get; set; }

        /// <summary>
        /// DriverBeta and DriverDebug are strings, not bools, so test their text.
        /// </summary>
        public string DriverBeta { get; set; }

        public string DriverDebug { get; set; }

        public string DriverDate { get; set; }

        /// <summary>
        /// Each default-device marker is text, not a flag.
        /// </summary>
        public string DefaultSoundRecording { get; set; }

        public string DefaultVoiceRecording { get; set; }
    }
}
