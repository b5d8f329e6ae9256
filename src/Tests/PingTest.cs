/*
 * Simulates ping replies from a table of hops instead of the network. options.Ttl picks a hop, a
 * random delay from that hop's range is slept, and the hop's address decides the status. The hop
 * table is a static PingDataWatcher shared by every instance.
 */
namespace TalnoNor.Tests
{
    using System;
    using System.Net.NetworkInformation;
    using System.Threading;

    public class PingTest : IPingTest
    {
        private System.Random random;

        public static PingDataWatcher PingData
        {
            get;
            set;
        }

        public PingTest()
        {
            if (PingData == null)
            {
                PingData = new PingDataWatcher();
            }            
            random = new Random();
        }
        
        public PingReplyTest Send(string ip, int timeOut, byte[] bytes, PingOptions options, int request = 0)
        {
            PingReplyTest reply = new PingReplyTest {Status = IPStatus.TimedOut, Address = null};
            // Any exception, such as null options or pingStart above pingFinish, is swallowed and
            // returns the timed-out reply.
            try
            {                
                // A hop exists only when the list is longer than Ttl. Otherwise the default
                // TimedOut reply returns at once, without sleeping.
                if (PingData != null && PingData.PingDataList != null && PingData.PingDataList.Count > options.Ttl)
                {
                    // PingData here names the hop type, not the static property of the same name.
                    PingData hop = PingData.PingDataList[options.Ttl];
                    // Random.Next excludes the upper bound: pingStart 20 and pingFinish 50 give 20
                    // to 49 ms.
                    var delay = random.Next(hop.pingStart, hop.pingFinish);
                    // A delay above timeOut, or the address "nr", means no reply, yet the delay is
                    // still slept.
                    if (delay > timeOut || hop.Address == "nr")
                    {
                        reply.Address = null;
                        reply.Status = IPStatus.TimedOut;
                    }
                    else if (hop.Address.Contains("unreach"))
                    {
                        // The hop is reported with the "unreach" text removed, so "unreachX"
                        // reports X.
                        reply.Address = hop.Address.Replace("unreach", string.Empty);
                        reply.Status = IPStatus.DestinationNetworkUnreachable;
                    }
                    else
                    {
                        // A match with ip means the target answered; any other address is reported
                        // as an intermediate hop.
                        if (hop.Address == ip)
                        {
                            reply.Status = IPStatus.Success;
                        }
                        else
                        {
                            reply.Status = IPStatus.TtlExpired;
                        }
                        reply.Address = hop.Address;
                    }

                    Thread.Sleep(delay);
                }                                 
            }
            catch (Exception)
            {      
            }

            return reply;
        }
    }
}
