/*
 * Holds version strings for the client, content parts, locale and launcher. The [Serializable]
 * attribute lets runtime binary serialization include it.
 */
using System;

namespace TalnoNor.Model
{
    [Serializable]
    public class SupertestVersion
    {
        public string Client { get; set; }
        public string Sdcontent { get; set; }
        public string Hdcontent { get; set; }
        public string UdSoundVersion { get; set; }
        public string Locale { get; set; }
        public string Launcher { get; set; }
    }
}
