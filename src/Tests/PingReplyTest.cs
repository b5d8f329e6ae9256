/*
 * A minimal ping reply holding only a status and an address.
 */
namespace TalnoNor.Tests
{
    using System.Net.NetworkInformation;

    public class PingReplyTest
    {
        public IPStatus Status { get; set; }
        public string Address { get; set; }
    }
}
