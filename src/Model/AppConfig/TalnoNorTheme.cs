namespace TalnoNor.Model.AppConfig
{
    /// <summary>
    /// Visual theme; WGC is the zero value and the default.
    /// </summary>
    public enum TalnoNorTheme
    {
        WGC,
        LGC
    }
}
