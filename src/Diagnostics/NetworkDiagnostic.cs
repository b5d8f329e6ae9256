/*
 * Builds text network diagnostics for a client's servers, and each public method returns a
 * two-element array. Index 0 holds progress and error log lines, and index 1 holds the report
 * body. Shell tools run through RunCmd, which drives a hidden cmd.exe over standard input and
 * collects its output, and host strings first pass through SanitizeHost. The per-server methods
 * add to client.ViewClientCheckInfo.ProgressValue as they go, weighted by
 * Logging.SelectedProcessPercent entries with 1 as the fallback. A cancellation seen at entry or
 * at the top of a per-host loop returns two empty strings, dropping the text gathered so far.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TalnoNor.Client.Model;
using TalnoNor.Localization;
using TalnoNor.Manager;
using TalnoNor.Model;

namespace TalnoNor.Diagnostics
{
    /// <summary>
    /// Has no fields: each call builds its own result array, and the only state the methods change
    /// is on the client object they are given.
    /// </summary>
    class NetworkDiagnostic
    {
        public string[] CreateKirPlotterReport(ClientInfo client, int toDoTime, CancellationToken cancelToken)
        {
            string[] values = new string[] { String.Empty, String.Empty };

            if (cancelToken.IsCancellationRequested)
            {
                return new string[] { String.Empty, String.Empty };
            }
            values[0] += LocalizationManager.GetLocalizedString("Message_Creating_Extended_Network_Diagnostics") + Environment.NewLine;
            // When network checking is off, nothing is run and the method falls through to append
            // the message under the Report_Canceled key.
            if (client.SettingsForClientCheck.IsCheckNetwork)
            {
                try
                {
                    // ToList fixes the selection once, so the task array and the loop indices stay
                    // aligned.
                    var selectedServers = client.Servers.Where(s => s.IsSelected).ToList();
                    var allTasks = new Task<KirPlotter>[selectedServers.Count];
                    for (int i = 0; i < selectedServers.Count; i++)
                    {
                        if (cancelToken.IsCancellationRequested)
                        {
                            return new string[] { String.Empty, String.Empty };
                        }
                        // Copied into per-iteration locals so each task's lambda captures its own
                        // host and 1-based number; capturing i directly would let tasks see a
                        // later value of the loop variable.
                        string server = selectedServers[i].ServerIp;
                        int serverNumber = i + 1;
                        // With this overload the token is passed as the unused state argument r,
                        // not as the task's cancellation token. The work observes cancellation
                        // only through the cancelToken that the lambda captures and hands to
                        // RunNetDiagnostic.
                        allTasks[i] = Task.Factory.StartNew(r =>
                        {
                            KirPlotter kirPlotter = new KirPlotter();
                            kirPlotter.RunNetDiagnostic(server, toDoTime, cancelToken, null, null, serverNumber, false);
                            return kirPlotter;
                        }, cancelToken, TaskCreationOptions.LongRunning);

                        // Starts are staggered by 121 ms each, so with five selected servers the
                        // fifth task starts about 0.48 s after the first.
                        Thread.Sleep(121);
                    }
                    Thread progressBarAnimationThread = new Thread(() =>
                    {
                        DateTime startOperation = DateTime.Now;
                        double progressBarValue = 0;
                        while ((DateTime.Now - startOperation).TotalSeconds <= toDoTime && !cancelToken.IsCancellationRequested)
                        {
                            var currentValue = ((DateTime.Now - startOperation).TotalSeconds / toDoTime);
                            client.ViewClientCheckInfo.ProgressValue += (currentValue - progressBarValue) * (Logging.SelectedProcessPercent.ContainsKey("CreateKirPlotter") ? Logging.SelectedProcessPercent["CreateKirPlotter"] : 1);
                            progressBarValue = currentValue;
                            Thread.Sleep(5000);
                        }
                    });
                    progressBarAnimationThread.Start();
                    // WaitAll throws OperationCanceledException on cancellation and
                    // AggregateException if a task faulted. Both are swallowed here. A faulted
                    // task's error goes to the log below, and the other servers' reports are kept.
                    try
                    {
                        Task.WaitAll(allTasks, cancelToken);
                    }
                    catch (Exception)
                    { }

                    // On cancellation the per-server results are skipped, and only the starting
                    // line in values[0] is returned.
                    if (!cancelToken.IsCancellationRequested)
                    {
                        for (int i = 0; i < allTasks.Length; i++)
                        {
                            // A faulted task wraps its error in an AggregateException, so the
                            // message comes from InnerException; that server gets a log line and
                            // no body section.
                            if (allTasks[i].IsFaulted)
                            {
                                values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_Extended_Network_Diagnostics") + allTasks[i].Exception.InnerException.Message + Environment.NewLine;
                                continue;
                            }
                            values[0] += allTasks[i].Result.MessageForLogs;
                            // The header date is local time in day.month.two-digit-year form,
                            // while log lines use UTC timestamps.
                            values[1] += String.Format("-[{0}({1})]-", allTasks[i].Result.HostNameOrAddress, DateTime.Now.ToString("dd.MM.yy")) + Environment.NewLine;
                            values[1] += allTasks[i].Result.SaveReportToStringInLineWithRoute(allTasks[i].Result.HostNameOrAddress) + Environment.NewLine;
                            values[1] += "-----------" + Environment.NewLine;
                        }
                    }

                    return values;
                }
                catch (Exception ex)
                {
                    // Covers failures while building tasks or reading results; text already
                    // appended is kept and the error is added after it.
                    values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_Extended_Network_Diagnostics") + ex.Message + Environment.NewLine;
                    return values;
                }
            }
            values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + LocalizationManager.GetLocalizedString("Message_Extended_Network_Diagnostics_Report_Canceled") + Environment.NewLine;
            return values;
        }

        /// <summary>
        /// Runs tracert against every server in client.Servers one after another, adding a numbered
        /// log line per server and appending its output and a separator to the body. Output is
        /// decoded with code page 866, and each server adds one Servers.Count-th of the
        /// CreatePathPingReport weight to progress.
        /// </summary>
        public string[] CreateTracertReport(ClientInfo client, CancellationToken cancelToken)
        {
            string[] values = new string[] { String.Empty, String.Empty };

            if (cancelToken.IsCancellationRequested)
            {
                return new string[] { String.Empty, String.Empty };
            }
            values[0] += LocalizationManager.GetLocalizedString("Message_Creating_Tracert") + Environment.NewLine;
            if (client.SettingsForClientCheck.IsCheckNetwork)
            {
                try
                {
                    int i = 1;
                    foreach (var server in client.Servers)
                    {
                        if (cancelToken.IsCancellationRequested)
                        {
                            return new string[] { String.Empty, String.Empty };
                        }
                        values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + String.Format(LocalizationManager.GetLocalizedString("Message_Creating_Tracert_Info"), server.ServerName + " (" + i.ToString() + "/" + client.Servers.Count().ToString() + ")") + Environment.NewLine;
                        // SanitizeHost strips everything but letters, digits, '.', '-' and ':'
                        // before the host is put on the command line.
                        values[1] += RunCmd("tracert " + SanitizeHost(server.ServerIp), Encoding.GetEncoding(866));
                        values[1] += "----------------------------------------------------------------------------------------------------------------" + Environment.NewLine;
                        i++;

                        if (!cancelToken.IsCancellationRequested)
                        {
                            // Progress is added only if the run was not cancelled during this
                            // server's tracert.
                            client.ViewClientCheckInfo.ProgressValue += (Logging.SelectedProcessPercent.ContainsKey("CreatePathPingReport") ? Logging.SelectedProcessPercent["CreatePathPingReport"] : 1) / client.Servers.Count;
                        }
                    }

                    return values;
                }
                catch (Exception ex)
                {
                    values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_Tracert") + ex.Message + Environment.NewLine;
                    return values;
                }
            }
            values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + LocalizationManager.GetLocalizedString("Message_Tracert_Report_Canceled") + Environment.NewLine;
            return values;
        }

        /// <summary>
        /// Collects proxy registry values, ipconfig /all, the IPv4 subinterface list and the text
        /// of one fixed URL into the body. Unlike the other reports, it does not check
        /// IsCheckNetwork, checks cancellation only on entry and adds nothing to progress.
        /// </summary>
        public string[] CreateIpConfigReport(ClientInfo client, CancellationToken cancelToken)
        {
            string[] values = new string[] { String.Empty, String.Empty };

            if (cancelToken.IsCancellationRequested)
            {
                return new string[] { String.Empty, String.Empty };
            }
            values[0] += LocalizationManager.GetLocalizedString("Message_Creating_IpConfig") + Environment.NewLine;
            try
            {
                values[1] += Environment.NewLine + "--------------------proxy information--------------------------------------------------------------------" + Environment.NewLine;
                // find /i keeps only the matching value line from the reg query output,
                // case-insensitively; these two calls read output with the default encoding.
                values[1] += RunCmd(@"reg query ""HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings"" | find /i ""proxyenable""");
                values[1] += Environment.NewLine;
                values[1] += RunCmd(@"reg query ""HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings"" | find /i ""proxyserver""");
                values[1] += Environment.NewLine;

                values[1] += Environment.NewLine + "--------------------ipconfig/all-------------------------------------------------------------------------" + Environment.NewLine;
                values[1] += RunCmd("ipconfig/all", Encoding.GetEncoding(866));
                values[1] += Environment.NewLine;

                values[1] += Environment.NewLine + "--------------------netsh interface ipv4 show subinterfaces----------------------------------------------" + Environment.NewLine;
                // netsh output is read as UTF-8 while ipconfig is read with code page 866; RunCmd
                // writes its chcp line before the command in both cases.
                values[1] += RunCmd("netsh interface ipv4 show subinterfaces", Encoding.UTF8);

                string url = "http://iam.gcdn.co/info";
                values[1] += Environment.NewLine + String.Format("--------------------Url: {0}----------------------------------------------", url) + Environment.NewLine;
                // The downloaded text is appended as-is; an exception ends the report through the
                // catch below, keeping the sections already written.
                values[1] += NetworkUtils.DownloadString(url) + Environment.NewLine;

                values[1] += "----------------------------------------------------------------------------------------------------" + Environment.NewLine;

                return values;
            }
            catch (Exception ex)
            {
                values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_Ipconfig") + ex.Message + Environment.NewLine;
                return values;
            }
        }

        /// <summary>
        /// Pings a fixed public host and then every client server with the don't-fragment flag at
        /// seven payload sizes, from 1472 down to 400 bytes, appending each output under a header.
        /// The body therefore shows which payload sizes get through each path without
        /// fragmentation.
        /// </summary>
        public string[] CreatePingMtuReport(ClientInfo client, CancellationToken cancelToken)
        {
            string[] values = new string[] { String.Empty, String.Empty };

            if (cancelToken.IsCancellationRequested)
            {
                return new string[] { String.Empty, String.Empty };
            }
            values[0] += LocalizationManager.GetLocalizedString("Message_Creating_PingMTU") + Environment.NewLine;
            if (client.SettingsForClientCheck.IsCheckNetwork)
            {
                try
                {
                    List<PathPingInfo> testServers = new List<PathPingInfo>();
                    // The extra host is added first, so it appears as entry 1 of N in the log; its
                    // constructor also receives the list itself.
                    testServers.Add(new PathPingInfo("Google.com", "google.com", testServers));
                    // The foreach takes each client.Servers entry as a PathPingInfo.
                    foreach (PathPingInfo server in client.Servers)
                    {
                        testServers.Add(server);
                    }
                    int i = 1;
                    foreach (PathPingInfo testServer in testServers)
                    {
                        if (cancelToken.IsCancellationRequested)
                        {
                            return new string[] { String.Empty, String.Empty };
                        }
                        // Headers print the raw ServerIp, but only the sanitized form reaches the
                        // command line.
                        string safeServerIp = SanitizeHost(testServer.ServerIp);
                        values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + String.Format(LocalizationManager.GetLocalizedString("Message_Creating_Ping_Info"), testServer.ServerName + " (" + i.ToString() + "/" + testServers.Count().ToString() + ")") + Environment.NewLine;
                        values[1] += string.Format("-[{0}]-", testServer.ServerName) + Environment.NewLine;
                        values[1] += string.Format("--------------------ping {0} -f -l 1472-----------------------------------------------------------", testServer.ServerIp) + Environment.NewLine;
                        values[1] += Environment.NewLine;
                        values[1] += RunCmd(string.Format("ping {0} -f -l 1472", safeServerIp));
                        values[1] += string.Format("--------------------ping {0} -f -l 1400-----------------------------------------------------------", testServer.ServerIp) + Environment.NewLine;
                        values[1] += Environment.NewLine;
                        values[1] += RunCmd(string.Format("ping {0} -f -l 1400", safeServerIp));
                        values[1] += string.Format("--------------------ping {0} -f -l 1300-----------------------------------------------------------", testServer.ServerIp) + Environment.NewLine;
                        values[1] += Environment.NewLine;
                        values[1] += RunCmd(string.Format("ping {0} -f -l 1300", safeServerIp));
                        values[1] += string.Format("--------------------ping {0} -f -l 1000-----------------------------------------------------------", testServer.ServerIp) + Environment.NewLine;
                        values[1] += Environment.NewLine;
                        values[1] += RunCmd(string.Format("ping {0} -f -l 1000", safeServerIp));
                        values[1] += string.Format("--------------------ping {0} -f -l 800-----------------------------------------------------------", testServer.ServerIp) + Environment.NewLine;
                        values[1] += Environment.NewLine;
                        values[1] += RunCmd(string.Format("ping {0} -f -l 800", safeServerIp));
                        values[1] += string.Format("--------------------ping {0} -f -l 600-----------------------------------------------------------", testServer.ServerIp) + Environment.NewLine;
                        values[1] += Environment.NewLine;
                        values[1] += RunCmd(string.Format("ping {0} -f -l 600", safeServerIp));
                        values[1] += string.Format("--------------------ping {0} -f -l 400-----------------------------------------------------------", testServer.ServerIp) + Environment.NewLine;
                        values[1] += Environment.NewLine;
                        values[1] += RunCmd(string.Format("ping {0} -f -l 400", safeServerIp));
                        values[1] += "[-----------]" + Environment.NewLine;
                        i++;

                        if (!cancelToken.IsCancellationRequested)
                        {
                            // The weight is divided by testServers.Count, which includes the added
                            // host, so three client servers give four shares.
                            client.ViewClientCheckInfo.ProgressValue += (Logging.SelectedProcessPercent.ContainsKey("CreatePingMTU") ? Logging.SelectedProcessPercent["CreatePingMTU"] : 1) / testServers.Count;
                        }
                    }
                    return values;
                }
                catch (Exception ex)
                {
                    values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + LocalizationManager.GetLocalizedString("Message_Error_Ocurred_While_PingMTU") + ex.Message + Environment.NewLine;
                    return values;
                }
            }
            values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + LocalizationManager.GetLocalizedString("Message_PingMTU_Report_Canceled") + Environment.NewLine;
            return values;
        }

        /// <summary>
        /// Checks a set of fixed HTTP(S) URLs with GET requests and port 5222 on five fixed XMPP
        /// hosts, appending NetworkUtils' result text to the body. It runs regardless of
        /// IsCheckNetwork; an exception logs a formatted error and the text gathered so far is
        /// returned.
        /// </summary>
        public string[] CreateConnectionReport(ClientInfo client, CancellationToken cancelToken)
        {
            string[] values = new string[] { String.Empty, String.Empty };

            if (cancelToken.IsCancellationRequested)
            {
                return new string[] { String.Empty, String.Empty };
            }
            try
            {
                values[0] += LocalizationManager.GetLocalizedString("Message_Connections_Check") + Environment.NewLine;
                values[1] += "Test HTTP requsts: " + Environment.NewLine + Environment.NewLine;
                values[1] += NetworkUtils.UrlExistsByGetRequest(@"http://public.gameregistry.example/gameid_registry/game-eu.json");
                values[1] += NetworkUtils.UrlExistsByGetRequest(@"http://s3-eu-west-1.amazonaws.com/public.gameregistry.example/gameid_registry/game-eu.json");
                values[1] += NetworkUtils.UrlExistsByGetRequest(@"https://s3-eu-west-1.amazonaws.com/public.gameregistry.example/gameid_registry/game-eu.json");
                values[1] += NetworkUtils.UrlExistsByGetRequest(@"https://live-config.gameservers.example/public/stack_config");
                values[1] += Environment.NewLine + Environment.NewLine;
                values[1] += "Test TCP connection to xmpp:" + Environment.NewLine + Environment.NewLine;
                string[] servers = new string[] { "live-xmpp.gameservers.example", "ru.xmpp.publisher.example", "eu.xmpp.publisher.example", "na.xmpp.publisher.example", "asia.xmpp.publisher.example" };
                foreach (string server in servers)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        return new string[] { String.Empty, String.Empty };
                    }
                    // Cancellation is checked before each host here but not between the HTTP
                    // requests above.
                    values[1] += NetworkUtils.IsPortOpen(server, 5222, 3);
                }
                values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + LocalizationManager.GetLocalizedString("Message_Connections_Check_Done") + Environment.NewLine;
            }
            catch (Exception ex)
            {
                values[0] += DateTime.Now.ToUniversalTime().ToString() + ": " + string.Format(LocalizationManager.GetLocalizedString("Message_Error"), ex.Message) + Environment.NewLine;
            }

            return values;
        }

        /// <summary>
        /// A null or empty host gives an empty string. Otherwise, disallowed characters are dropped
        /// rather than escaped, so "host.example &amp; x" becomes "host.examplex".
        /// Char.IsLetterOrDigit also accepts non-ASCII letters, and keeping ':' leaves IPv6
        /// addresses intact.
        /// </summary>
        private static string SanitizeHost(string host)
        {
            if (String.IsNullOrEmpty(host))
            {
                return String.Empty;
            }
            return new string(host.Where(ch => Char.IsLetterOrDigit(ch) || ch == '.' || ch == '-' || ch == ':').ToArray());
        }

        /// <summary>
        /// Runs one command in a hidden cmd.exe by writing a code-page switch, the command and exit
        /// to its standard input, then returns the collected standard output lines. Blank lines,
        /// the chcp echo and any line containing "exit" are dropped. Unless isShowCommand is true,
        /// any line containing the command text is also dropped, which removes the echoed prompt
        /// line. A null encoding leaves StandardOutputEncoding at the process default.
        /// </summary>
        private string RunCmd(string command, Encoding encoding = null, bool isShowCommand = false)
        {
            if (String.IsNullOrEmpty(command))
            {
                return String.Empty;
            }
            String result = string.Empty;
            // On a 64-bit OS the path is pointed at the syswow64 folder; Replace is
            // case-sensitive, so it only changes a path containing lowercase "system32".
            var systemDir = Environment.Is64BitOperatingSystem ? Environment.SystemDirectory.Replace("system32", "syswow64") : Environment.SystemDirectory;
            // /K keeps the shell reading further commands from standard input until the exit line
            // ends it.
            ProcessStartInfo processStartInfo = new ProcessStartInfo { FileName = systemDir + @"\cmd.exe", Arguments = "/K", RedirectStandardOutput = true, RedirectStandardInput = true, RedirectStandardError = true, UseShellExecute = false, CreateNoWindow = true, StandardOutputEncoding = encoding };
            string chcp = "chcp 65001 >nul";
            using Process process = new Process();
            process.StartInfo = processStartInfo;
            process.OutputDataReceived += (object s, DataReceivedEventArgs e) =>
            {
                // The handler is called once per output line on a pool thread, and a null Data
                // marks the end of the stream.
                if (String.IsNullOrEmpty(e.Data) || e.Data.Contains(chcp) || e.Data.Contains("exit"))
                {
                    return;
                }
                if (!isShowCommand && e.Data.Contains(command))
                {
                    return;
                }
                if (!String.IsNullOrEmpty(e.Data))
                {
                    result += e.Data + Environment.NewLine;
                }
            };
            process.EnableRaisingEvents = true;
            process.Start();
            process.BeginOutputReadLine();
            // Standard error is read asynchronously so a full pipe cannot stall the shell, but no
            // ErrorDataReceived handler is attached, so its text is discarded.
            process.BeginErrorReadLine();
            process.StandardInput.WriteLine(chcp);
            process.StandardInput.WriteLine(command);
            process.StandardInput.WriteLine("exit");
            // Without a timeout, WaitForExit also waits for the asynchronous output reading to
            // finish, so result is complete when returned; a command that never ends blocks this
            // call.
            process.WaitForExit();
            return result;
        }
    }
}
