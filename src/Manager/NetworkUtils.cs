using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace TalnoNor.Manager
{
    /// <summary>
    /// Small HTTP and TCP helpers; the report helpers give one line each, ending in a newline.
    /// </summary>
    public static class NetworkUtils
    {
        /// <summary>
        /// First URL that answers a HEAD request with 2xx; null when none does.
        /// </summary>
        public static string GetFirstAvalibleUrl(List<string> urls)
        {
            foreach (var url in urls)
            {
                try
                {
                    // Each URL can take up to 10 seconds, so the worst case is 10 s times the list
                    // length. A malformed URL throws here and is logged.
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "HEAD";
                    request.Timeout = 10000;
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        // Error statuses arrive as WebException, which the catch logs before
                        // moving on to the next URL.
                        if ((int)response.StatusCode >= 200 && (int)response.StatusCode < 300)
                            return url;
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and the loop goes on; null is returned only after every
                    // URL has failed.
                    Logging.AddLogToFile(String.Format("{0} - {1} недоступен: {2}" + Environment.NewLine, DateTime.Now, url, ex.Message));
                }
            }

            return null;
        }

        /// <summary>
        /// On failure the exception message is returned in place of the content, so the result is
        /// text either way.
        /// </summary>
        public static string DownloadString(string url)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    return webClient.DownloadString(url);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static string UrlExistsByGetRequest(string url)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 10000;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return String.Format("{0}: {1} {2}", url, (int)response.StatusCode, response.StatusCode) + Environment.NewLine;
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse response)
            {
                return String.Format("{0}: {1} {2}", url, (int)response.StatusCode, response.StatusCode) + Environment.NewLine;
            }
            catch (Exception ex)
            {
                // With no response at all, such as a DNS failure or a timeout, only the message is
                // given.
                return String.Format("{0}: {1}", url, ex.Message) + Environment.NewLine;
            }
        }

        public static string IsPortOpen(string host, int port, int timeoutSeconds)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    // A refused connect faults the task, so Wait throws AggregateException.
                    // GetBaseException below gives the socket error.
                    var open = client.ConnectAsync(host, port).Wait(TimeSpan.FromSeconds(timeoutSeconds)) && client.Connected;
                    return String.Format("{0}:{1} - {2}", host, port, open ? "open" : "closed") + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                return String.Format("{0}:{1} - {2}", host, port, ex.GetBaseException().Message) + Environment.NewLine;
            }
        }
    }
}
