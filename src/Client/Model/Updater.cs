namespace TalnoNor.Client.Model
{
    /// <summary>
    /// Where the client gets its updates; Unknown is the zero value and the default.
    /// </summary>
    public enum Updater
    {
        Unknown,
        WGC,
        GC,
        Launcher,
        Steam,
        MSStore,
        EpicStore,
        VKPlay
    }
}
