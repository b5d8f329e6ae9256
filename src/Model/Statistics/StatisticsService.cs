using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using TalnoNor.Diagnostics;
using TalnoNor.Manager;
using TalnoNor.Model.AppConfig;
using WGDevTools.model;

namespace TalnoNor.Model.Statistics
{
    /// <summary>
    /// Posts a short JSON summary of a finished check or network diagnostic to
    /// AppSettings.Properties.StatsLink.
    /// </summary>
    public class StatisticsService
    {
        /// <summary>
        /// ClientInfo.SendStats runs this on its own foreground thread, so the request is bounded by
        /// timeouts. Nothing is thrown: a failure is only written to the error log.
        /// </summary>
        public void SendGameCheckStats(LogFile log, ReportTypeEnum reportType)
        {
            try
            {
                // Only these summary fields are sent; none of the log contents go out.
                byte[] body = Encoding.UTF8.GetBytes(Serialize.SerializeJsonToString(new GameCheckStats
                {
                    ReportType = reportType.ToString(),
                    ClientType = log.ClientType,
                    ClientRegion = log.ClientRegion,
                    ClientVersion = log.ClientVersion,
                    GameId = log.GameId,
                    ClientWasInstalled = log.ClientWasInstalled,
                    ClientIsChecked = log.ClientIsChecked,
                    ClientCheckStatus = log.ClientCheckStatus,
                    ClientIsDamaged = !string.IsNullOrEmpty(log.FileModified + log.FileDidntExists + log.FileLocaleModified + log.FileLocaleDidntExists + log.FileLauncherModified + log.FileLauncherDidntExists),
                    AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                    SystemId = WMIManager.GetSystemID()
                }));

                // Timeout covers getting the request stream and the response; ReadWriteTimeout
                // covers writing the body.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(AppSettings.Properties.StatsLink);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Timeout = 10000;
                request.ReadWriteTimeout = 10000;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                // The response body is not read, and closing it frees the connection. An error
                // status throws WebException, which the catch below logs.
                request.GetResponse().Close();
            }
            catch (Exception ex)
            {
                // The message and the stack trace are joined by '|' on one log line.
                Logging.AddLogToFile(string.Format("{0} - Ошибка при отправке статистики: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
            }
        }

        /// <summary>
        /// Property names become the JSON keys, so renaming one changes what is sent.
        /// </summary>
        public class GameCheckStats
        {
            public string ReportType { get; set; }
            public string ClientType { get; set; }
            public string ClientRegion { get; set; }
            public string ClientVersion { get; set; }
            public string GameId { get; set; }
            public string ClientWasInstalled { get; set; }
            public bool ClientIsChecked { get; set; }
            public string ClientCheckStatus { get; set; }
            public bool ClientIsDamaged { get; set; }
            public string AppVersion { get; set; }
            public string SystemId { get; set; }
        }
    }
}
