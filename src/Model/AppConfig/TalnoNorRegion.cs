namespace TalnoNor.Model.AppConfig
{
    /// <summary>
    /// Client region; RU is the zero value and the default.
    /// </summary>
    public enum TalnoNorRegion
    {
        RU,
        RUBY,
        EU,
        NA,
        ASIA,
        CN,
        WW
    }
}
