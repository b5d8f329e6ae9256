using TalnoNor.Helpers.Attributes;

namespace TalnoNor.Client.Model
{
    /// <summary>
    /// Client types; prefix = suffix of the client's tab elements, exe names decide the type of a folder.
    /// </summary>
    public enum ClientType
    {
        [ClientTypeParametersEnum("Error", new string[0], "Error", "Error", null, null, null)]
        Error,
        [ClientTypeParametersEnum("WorldOfTanks", new[] { "WorldOfTanks.exe" }, "WorldOfTanks", "WorldOfTanks", "WorldOfTanks.exe", null, null)]
        WorldOfTanks,
        [ClientTypeParametersEnum("WOTL", new[] { "wotlauncher.exe" }, "WorldOfTanksL", "WorldOfTanks", "wotlauncher.exe", null, null)]
        WorldOfTanksL,
        [ClientTypeParametersEnum("WorldOfTanksM", new[] { "WorldOfTanks.exe" }, "WorldOfTanksM", "WorldOfTanks", "WorldOfTanks.exe", null, null)]
        WorldOfTanksM,
        [ClientTypeParametersEnum("WorldOfWarplanes", new[] { "WorldOfWarplanes.exe" }, "WorldOfWarplanes", "WorldOfWarplanes", "WorldOfWarplanes.exe", null, null)]
        WorldOfWarplanes,
        [ClientTypeParametersEnum("WOWSL", new[] { "wowslauncher.exe" }, "WorldOfWarshipsL", "WorldOfWarships", "wowslauncher.exe", null, null)]
        WorldOfWarshipsL,
        [ClientTypeParametersEnum("WorldOfWarshipsM", new[] { "WorldOfWarships.exe" }, "WorldOfWarshipsM", "WorldOfWarships", "WorldOfWarships.exe", null, null)]
        WorldOfWarshipsM,
        [ClientTypeParametersEnum("WOTBlitzL", new[] { "wotblitz.exe" }, "WotblitzL", "wotblitz", "wotblitz.exe", null, null)]
        WotblitzL
    }
}
