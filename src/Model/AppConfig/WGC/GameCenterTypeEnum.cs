namespace TalnoNor.Model.AppConfig.WGC
{
    /// <summary>
    /// Kind of game center; Unknown is the zero value and the default.
    /// </summary>
    public enum GameCenterTypeEnum
    {
        Unknown,
        WGC,
        WGC360,
        WGCSteam,
        LGC
    }
}
