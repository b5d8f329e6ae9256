using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading.Tasks;
using TalnoNor.Diagnostics;
using TalnoNor.Model.Kirplotter;
using TalnoNor.Tests;
using Xunit;

namespace GameCheck.Tests
{
    public class NetworkTests
    {
        private static readonly string NL = Environment.NewLine;
        private static readonly DateTime Start = DateTime.Today.AddHours(10);

        private static NetworkNode Hop(int number, string ip, string name, params int[] pings)
        {
            var node = new NetworkNode { Number = number, ServerIP = ip, ServerName = name, Ttl = number };
            for (int i = 0; i < pings.Length; i++)
            {
                node.PingsDictionary[i] = new IcmpPing { Ping = pings[i], RequestTime = Start.AddSeconds(i) };
            }
            return node;
        }

        // one report section as NetworkDiag writes it, in the tab format of SaveReportToStringInLine
        private static string Section(params NetworkNode[] hops) =>
            "-[h(01.01.20)]-" + NL + new KirPlotter(new ObservableCollection<NetworkNode>(hops)).SaveReportToStringInLine()
            + NL + "-----------" + NL;

        private static string Reply(IPingTest pinger, int ttl)
        {
            PingReplyTest reply = pinger.Send("127.0.0.9", 3000, new byte[28], new PingOptions(ttl, true));
            return reply.Status + " " + reply.Address;
        }

        [Fact]
        public void TabReportRoundTrip()
        {
            var reports = new KirPlotter().GetKirplotterReport(
                Section(Hop(1, "127.0.0.2", "gw.local", 10, 12), Hop(2, "127.0.0.3", "dest.local", 20, -1)));

            var report = Assert.Single(reports);
            Assert.Equal("h(01.01.20)", report.Name);
            Assert.Equal(new[] { "127.0.0.2", "127.0.0.3" }, report.AllNodes.Select(n => n.ServerIP));
            Assert.Equal("dest.local", report.AllNodes[1].ServerName);
            Assert.Equal(-1, report.AllNodes[1].PingsDictionary[1].Ping);
            Assert.Equal(50, report.AllNodes[1].LostPaketsPercent);
            Assert.Equal(12, report.AllNodes[0].MaxPing);
        }

        [Fact]
        public void LongTablePrintsEachHopWithItsOwnNameAndPings()
        {
            string text = new KirPlotter().ConvertKirplotterReportToLongTable2(
                Section(Hop(1, "127.0.0.2", "gw.local", 10, 12), Hop(2, "127.0.0.3", "dest.local", 20, -1)));

            string[] lines = text.Split(NL);
            Assert.Equal("h(01.01.20)", lines[0]);
            string row1 = lines.Single(l => l.StartsWith("| 1 "));
            string row2 = lines.Single(l => l.StartsWith("| 2 "));
            Assert.Equal(new[] { "2", "127.0.0.3", "dest.local", "20", "-1" },
                row2.Trim('|', ' ').Split(" | ").Select(c => c.Trim()));
            // columns padded to the widest cell; rows longer than the header still print
            Assert.Equal(row1.Length, row2.Length);
            Assert.Equal(row1.IndexOf("gw.local"), row2.IndexOf("dest.local"));
        }

        [Fact]
        public void HopAccounting()
        {
            var node = new NetworkNode();
            node.AddPing(0, Start, IPStatus.Success, 10, 3000);
            node.AddPing(0, Start, IPStatus.Success, 90, 3000);
            node.AddPing(1, Start, IPStatus.TtlExpired, 30, 3000);
            node.AddPing(2, Start, IPStatus.TtlExpired, 3000, 3000);
            node.AddPing(3, Start, IPStatus.TimedOut, 5, 3000);
            node.AddEmptyPing(4, Start);
            node.AddPing(5, Start, IPStatus.Success, 20, 3000);

            Assert.Equal(new[] { 10, 30, -1, -1, -3, 20 }, Enumerable.Range(0, 6).Select(i => node.PingsDictionary[i].Ping));
            Assert.Equal(5, node.SentPackets);
            Assert.Equal(2, node.LostPakets);
            Assert.Equal(40, node.LostPaketsPercent);
            Assert.Equal((10, 30, 20, 20), (node.MinPing, node.MaxPing, node.AveragePing, node.LastPing));

            Assert.Equal(new[] { 20, 50, 120, 300 }, new[] { 19, 20, 120, 300 }.Select(max => { node.MaxPing = max; return node.AxysYChartMax; }));
        }

        [Fact]
        public async Task RouteUpdateWithAnotherAddressAtOneHopEnds()
        {
            var plotter = new KirPlotter { HostIP = "127.0.0.9" };
            var route = new ObservableCollection<NetworkNode> { Hop(1, "127.0.0.2", "a"), Hop(2, "127.0.0.3", "b"), Hop(3, "127.0.0.9", "c") };
            var pass = new ObservableCollection<NetworkNode> { Hop(1, "127.0.0.2", "a", 0, 10), Hop(2, "127.0.0.4", "d", 0, 20), Hop(3, "127.0.0.9", "c", 0, 30) };
            MethodInfo update = typeof(KirPlotter).GetMethod("UpdateRoute", BindingFlags.NonPublic | BindingFlags.Instance);

            await Task.Run(() => update.Invoke(plotter, new object[] { route, route, pass, 1, Start })).WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(new[] { 10, -1, 30 }, route.Select(n => n.PingsDictionary[1].Ping));
        }

        [Fact]
        public void SimulatedPingerAnswersPerTtl()
        {
            File.WriteAllLines(Path.Combine(Directory.GetCurrentDirectory(), "rout1.txt"), new[]
            {
                "nr|1|2", "127.0.0.2|1|2", "nr|1|2", "127.0.0.3unreach|1|2", "127.0.0.9|1|2"
            });
            var pinger = new PingTest();
            Assert.Equal("TtlExpired 127.0.0.2", Reply(pinger, 1));
            Assert.Equal("TimedOut ", Reply(pinger, 2));
            Assert.Equal("DestinationNetworkUnreachable 127.0.0.3", Reply(pinger, 3));
            Assert.Equal("Success 127.0.0.9", Reply(pinger, 4));
            Assert.Equal("TimedOut ", Reply(pinger, 9));
        }

        [Fact]
        public void ReplayFromReport()
        {
            var hop = Hop(1, "127.0.0.2", "gw.local", 7);
            hop.IPStatus = IPStatus.TtlExpired;
            PingTestFromReport.SpeedTest = 1000;
            PingTestFromReport.Report = new KirplotterReport
            {
                NewNodes = new ObservableCollection<RoutData> { new RoutData("10:00:00", 0, Start, Start, new ObservableCollection<NetworkNode> { hop }) }
            };
            var pinger = new PingTestFromReport("");
            Assert.Equal("TtlExpired 127.0.0.2", Reply(pinger, 1));
            Assert.Equal("TimedOut ", Reply(pinger, 2));
        }
    }
}
