namespace TalnoNor.Model.Statistics
{
    /// <summary>
    /// Kind of report; its name is sent as ReportType in the statistics.
    /// </summary>
    public enum ReportTypeEnum
    {
        Client,
        Network
    }
}
