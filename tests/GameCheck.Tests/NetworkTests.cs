using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading.Tasks;
using TalnoNor.Diagnostics;
using TalnoNor.Model.Kirplotter;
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

        [Fact]
        public void TabReportRoundTrip()
        {
            string section = Section(Hop(1, "127.0.0.2", "gw.local", 10, 12), Hop(2, "127.0.0.3", "dest.local", 20, -1));
            var reports = new KirPlotter().GetKirplotterReport(section);

            var report = Assert.Single(reports);
            Assert.Equal("h(01.01.20)", report.Name);
            Assert.Equal(new[] { "127.0.0.2", "127.0.0.3" }, report.AllNodes.Select(n => n.ServerIP));
            Assert.Equal("dest.local", report.AllNodes[1].ServerName);
            Assert.Equal(-1, report.AllNodes[1].PingsDictionary[1].Ping);
            Assert.Equal(50, report.AllNodes[1].LostPacketsPercent);
            Assert.Equal(12, report.AllNodes[0].MaxPing);

            // a section without node lines (an empty route) keeps the reports after it
            var withEmpty = new KirPlotter().GetKirplotterReport("-[e]-" + NL + "serverIP:\tserverName:\t" + NL + "-----------" + NL + section);
            Assert.Equal(new[] { 0, 2 }, withEmpty.Select(r => r.AllNodes.Count));

            // the long table shows each hop's own pings
            string row = new KirPlotter().ConvertKirplotterReportToLongTable2(section).Split(NL).Single(l => l.Contains("dest.local"));
            Assert.Equal(new[] { "2", "127.0.0.3", "dest.local", "20", "-1" }, row.Split('|').Select(c => c.Trim()).Where(c => c != ""));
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
            Assert.Equal(2, node.LostPackets);
            Assert.Equal(40, node.LostPacketsPercent);
            Assert.Equal((10, 30, 20, 20), (node.MinPing, node.MaxPing, node.AveragePing, node.LastPing));

            Assert.Equal(new[] { 20, 50, 120, 300 }, new[] { 19, 20, 120, 300 }.Select(max => { node.MaxPing = max; return node.AxisYChartMax; }));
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
    }
}
