namespace TalnoNor
{
    /// <summary>
    /// Icon kinds an info block can show, none to red warning.
    /// </summary>
    public enum InfoBlockIcon
    {
        None,
        Info,
        Acept,
        Progress,
        WarningOrange,
        WarningRed
    }
}
