namespace WGUpdateServiceApi.model
{
    /// <summary>
    /// A request to the legacy patch service; empty fields get the service's defaults.
    /// </summary>
    public class PatchRequest
    {
        public string Url { get; set; }
        public string Target { get; set; }
        public string ClientVer { get; set; }
        public string ContentLang { get; set; }
        public string ContentVer { get; set; }
        public string SdContentVer { get; set; }
        public string HdContentVer { get; set; }
        public string UdSoundVer { get; set; }
        public string LauncherVer { get; set; }
        public string Lang { get; set; }
        public string ProtocolVer { get; set; }
    }
}
