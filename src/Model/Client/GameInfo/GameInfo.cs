/*
 * Two serializable records: PartVersion pairs a part's installed and available version, and
 * PreinstallPatch pairs a part's from and to version, all as strings.
 */
using System;

namespace TalnoNor.Model.Client.GameInfo
{
    [Serializable]
    public class PartVersion
    {
        public string Installed { get; set; }
        public string Available { get; set; }
        public string Name { get; set; }
    }

    [Serializable]
    public class PreinstallPatch
    {
        public string Part { get; set; }
        public string Version_from { get; set; }
        public string Version_to { get; set; }
    }
}
