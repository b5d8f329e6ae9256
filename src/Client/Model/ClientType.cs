using TalnoNor.Helpers.Attributes;

namespace TalnoNor.Client.Model
{
    /// <summary>
    /// Client types; prefix = suffix of the client's tab elements, exe names decide the type of a folder: the
    /// first type whose exe is there, so the launcher types come before the plain clients.
    /// </summary>
    public enum ClientType
    {
        [ClientTypeParametersEnum("Error", new string[0], "Error", "Error", null, null, null)]
        Error,
        [ClientTypeParametersEnum("WOTL", new[] { "wotlauncher.exe" }, "WorldOfTanksL", "WorldOfTanks", "wotlauncher.exe", null, null)]
        WorldOfTanksL,
        [ClientTypeParametersEnum("WOWSL", new[] { "wowslauncher.exe" }, "WorldOfWarshipsL", "WorldOfWarships", "wowslauncher.exe", null, null)]
        WorldOfWarshipsL,
        [ClientTypeParametersEnum("WOTBlitzL", new[] { "wotblitz.exe" }, "WotblitzL", "wotblitz", "wotblitz.exe", null, null)]
        WotblitzL,
        [ClientTypeParametersEnum("WorldOfTanks", new[] { "WorldOfTanks.exe" }, "WorldOfTanks", "WorldOfTanks", "WorldOfTanks.exe", null, null)]
        WorldOfTanks,
        [ClientTypeParametersEnum("WorldOfTanksM", new[] { "WorldOfTanks.exe" }, "WorldOfTanksM", "WorldOfTanks", "WorldOfTanks.exe", null, null)]
        WorldOfTanksM,
        [ClientTypeParametersEnum("WorldOfWarplanes", new[] { "WorldOfWarplanes.exe" }, "WorldOfWarplanes", "WorldOfWarplanes", "WorldOfWarplanes.exe", null, null)]
        WorldOfWarplanes,
        [ClientTypeParametersEnum("WorldOfWarshipsM", new[] { "WorldOfWarships.exe" }, "WorldOfWarshipsM", "WorldOfWarships", "WorldOfWarships.exe", null, null)]
        WorldOfWarshipsM
    }
}
