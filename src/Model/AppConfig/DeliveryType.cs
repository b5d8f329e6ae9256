namespace TalnoNor.Model.AppConfig
{
    /// <summary>
    /// How the client is delivered; CDN is the zero value and the default.
    /// </summary>
    public enum DeliveryType
    {
        CDN,
        LGC,
        MSStore
    }
}
