/*
 * Single-member enum; LogFile is 0, the default of any unset field of this type.
 */
namespace WGDevTools.model
{
    public enum WriteToLog
    {
        LogFile
    }
}
