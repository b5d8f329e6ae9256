namespace TalnoNor.Components
{
    public enum HashMetod
    {
        MD5,
        SHA1
    }
}
