namespace TalnoNor.Tests
{
    using System.Net.NetworkInformation;

    /// <summary>
    /// A simulated pinger: the reply for one echo with the given TTL options; request is the
    /// diagnostic's request number.
    /// </summary>
    public interface IPingTest
    {
        PingReplyTest Send(string ip, int timeOut, byte[] bytes, PingOptions options, int request = 0);
    }
}
