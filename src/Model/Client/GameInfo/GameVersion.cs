namespace TalnoNor.Model.Client.GameInfo
{
    /// <summary>
    /// Reference versions of a game's parts, as the update service gives them.
    /// </summary>
    public class GameVersion
    {
        public string Client { get; set; }
        public string Locale { get; set; }
        public string LocaleLang { get; set; }
        public string Sdcontent { get; set; }
        public string Hdcontent { get; set; }
        public string UdSound { get; set; }
        public string Tm { get; set; }
        public string Wwlocale { get; set; }
        public string Hotfix { get; set; }
        public string Сhainid { get; set; }
    }
}
