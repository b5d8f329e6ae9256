namespace TalnoNor.Manager
{
    /// <summary>
    /// Target of a lookup; Value is the zero value and the default.
    /// </summary>
    public enum RegFindIn
    {
        Value,
        Property
    }
}
