/*
 * Serializable pair of strings: a mod name and its link.
 */
using System;

namespace TalnoNor.Model
{
    [Serializable]
    public class SupportedMod
    {
        public string ModsName { get; set; }
        public string ModsLink { get; set; }
    }
}
