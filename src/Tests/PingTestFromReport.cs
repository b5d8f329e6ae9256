/*
 * Replays ping replies recorded in a saved diagnostics log. The constructor parses the log once
 * into a static KirplotterReport. Send then finds the route by request and the hop by options.Ttl,
 * and returns the recorded address and status after sleeping for the recorded ping time. All
 * instances share one Report, so only the first successful load counts.
 */
namespace TalnoNor.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Threading;

    using TalnoNor.Diagnostics;
    using TalnoNor.Manager;

    public class PingTestFromReport : IPingTest
    {
        /// <summary>
        /// Once non-null it is never reloaded; the constructor skips loading while it is set, so a
        /// new path or index needs Report reset to null first.
        /// </summary>
        public static TalnoNor.Model.Kirplotter.KirplotterReport Report;

        /// <summary>
        /// Divides every sleep: a 1500 ms ping sleeps 1500 ms with 1 and 150 ms with 10. It must
        /// not be zero, because the division sits outside the try.
        /// </summary>
        public static int SpeedTest = 1;

        /// <summary>
        /// Makes report parsing run one constructor at a time.
        /// </summary>
        private static object locker = new object();
        public PingTestFromReport(string reportPath, string logName = "NetworkDiagLog", int reportIndex = 0)
        {
            if (Report == null && File.Exists(reportPath))
            {
                lock (locker)
                {
                    var logFile = FileManager.GetDataFromGzipLog(reportPath, false);
                    var kirPlotter = new KirPlotter();
                    IList<TalnoNor.Model.Kirplotter.KirplotterReport> reports = null;
                    // Any logName other than these two leaves reports null, so Report stays unset and
                    // every Send times out.
                    if (logName == "NetworkDiagLog")
                    {
                        // A log containing the text RouteList is parsed with the route-aware
                        // reader; any other log uses the plain one.
                        if (logFile.NetworkDiagLog.IndexOf("RouteList") > -1)
                        {
                            reports = kirPlotter.GetKirplotterReportWithRoute(logFile.NetworkDiagLog);
                        }
                        else
                        {
                            reports = kirPlotter.GetKirplotterReport(logFile.NetworkDiagLog);
                        }
                    }
                    else if (logName == "KirplotterLog")
                    {
                        if (logFile.KirplotterLog.IndexOf("RouteList") > -1)
                        {
                            reports = kirPlotter.GetKirplotterReportWithRoute(logFile.KirplotterLog);
                        }
                        else
                        {
                            reports = kirPlotter.GetKirplotterReport(logFile.KirplotterLog);
                        }
                    }

                    // A reportIndex at or beyond the report count leaves Report unset.
                    if (reports != null && reports.Count > reportIndex)
                    {
                        Report = reports[reportIndex];
                    }
                }
            }
        }

        /// <summary>
        /// request selects the route in the report and options.Ttl selects the hop within it; ip
        /// and timeOut are not used.
        /// </summary>
        public PingReplyTest Send(string ip, int timeOut, byte[] bytes, PingOptions options, int request = 0)
        {
            PingReplyTest reply = new PingReplyTest
            {
                Status = IPStatus.TimedOut, 
                Address = null
            };

            // Sleep used when no matching route or hop is found.
            var pingTime = 1500;

            try
            {
                if (Report != null && Report.NewNodes != null && Report.NewNodes.Count > request)
                {
                    TalnoNor.Model.Kirplotter.RoutData pingRoute = Report.NewNodes[request];

                    if (pingRoute.NetworkNodes != null && pingRoute.NetworkNodes.Count > 0)
                    {
                        // Takes the first node whose Ttl equals options.Ttl; if none matches, the
                        // timed-out reply is kept.
                        TalnoNor.Model.Kirplotter.NetworkNode netNode = 
                            pingRoute.NetworkNodes.FirstOrDefault(n => n.Ttl == options.Ttl);
                        if (netNode != null)
                        {
                            reply.Address = netNode.ServerIP;
                            reply.Status = netNode.IPStatus;
                            if (netNode.PingsDictionary != null)
                            {
                                // Uses the Ping of the dictionary's last entry. An empty
                                // dictionary makes Last() throw; the catch swallows it, keeping
                                // the address and status already set and the 1500 ms sleep.
                                pingTime = netNode.PingsDictionary.Last().Value.Ping;
                                if (pingTime == -1)
                                {
                                    // A recorded ping of -1 is replaced by 3100 ms.
                                    pingTime = 3100;
                                }
                            }
                        }
                    }
                }
               
            }
            catch (Exception)
            {
                
            }
            // The sleep runs on every path, failures included. Integer division means a SpeedTest
            // larger than the ping time sleeps 0 ms.
            Thread.Sleep(pingTime/ SpeedTest);
            return reply;
        }
    }
}
