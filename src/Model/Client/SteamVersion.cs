/*
 * A serializable holder of six version strings for separate components, with no parsing or
 * validation.
 */
using System;

namespace TalnoNor.Model.Client
{
    [Serializable]
    public class SteamVersion
    {
        public string Client { get; set; }
        public string Sdcontent { get; set; }
        public string Hdcontent { get; set; }
        public string UdSoundVersion { get; set; }
        public string Locale { get; set; }
        public string Steam { get; set; }
    }
}
