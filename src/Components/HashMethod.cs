/*
 * Hash algorithms a caller can pick: MD5 or SHA1.
 */
namespace TalnoNor.Components
{
    public enum HashMethod
    {
        MD5,
        SHA1
    }
}
