namespace TalnoNor.Model.Client
{
    /// <summary>
    /// Extra button of an info block; Collapsed is the only value.
    /// </summary>
    public enum InfoBlockAdditionalButton
    {
        Collapsed
    }
}
