namespace TalnoNor.Model.Client
{
    /// <summary>
    /// Kind of process run; NetworkDiagnostic is the zero value and the default.
    /// </summary>
    public enum ProcessType
    {
        NetworkDiagnostic,
        WorldOfTanksCheck,
        WorldOfTanksLCheck,
        WorldOfTanksMCheck,
        WorldOfWarplanesCheck,
        WorldOfWarshipsLCheck,
        WorldOfWarshipsMCheck,
        WotblitzLCheck
    }
}
