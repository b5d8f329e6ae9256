/*
 * One simulated hop: a delay range and the address it reports.
 */
namespace TalnoNor.Tests
{
    public class PingData
    {
        public int pingStart { get; set; }
        public int pingFinish { get; set; }
        public string Address { get; set; }
        
    }
}
