// Stand-in for the self-update library of the program's maker (namespaces UpdaterClient.*); its update server cannot be
// had. It contacts no host and downloads nothing: UpdateAsyn finds no newer version and writes one line to the log.
using System;
using System.IO;
using UpdaterClient.Interfaces.Logger;
using UpdaterClient.Models;

namespace UpdaterClient.Models
{
    public class AppProperty
    {
        public string Language { get; set; }
        public string Name { get; set; }
        public string Region { get; set; }
        public Version VersionFrom { get; set; }
    }
}

namespace UpdaterClient.Interfaces.Logger
{
    public interface IUpdaterLogger
    {
        void Log(string message);
    }
}

namespace UpdaterClient.Logger
{
    public class UpdaterLogger : IUpdaterLogger
    {
        private readonly string logFilePath;

        public UpdaterLogger(string logFilePath)
        {
            this.logFilePath = logFilePath;
        }

        public void Log(string message)
        {
            try
            {
                File.AppendAllText(logFilePath, string.Format("{0} - {1}", DateTime.Now, message) + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}

namespace UpdaterClient
{
    public class UpdaterService
    {
        private readonly string link;
        private readonly AppProperty app;
        private readonly IUpdaterLogger logger;
        private readonly string json;

        public UpdaterService(string link, AppProperty app, IUpdaterLogger logger, string json)
        {
            this.link = link;
            this.app = app;
            this.logger = logger;
            this.json = json;
        }

        // This stand-in never updates, so no run is the first one after an update.
        public static bool IsNewVersionRun(string[] args)
        {
            return false;
        }

        public string GetUpdateData()
        {
            return json;
        }

        // No updater files are written by the stand-in, so there are none to delete.
        public void ClearUpdaterFiles()
        {
        }

        public void UpdateAsyn(Func<bool> checkNotRunningProcesses, Func<bool> closeRunnigProcesses, Action closeGameCheck)
        {
            logger.Log(string.Format("Updater: {0} {1} ({2}, {3}) kept, no newer version known; no request sent to {4}",
                app.Name, app.VersionFrom, app.Region, app.Language, link));
        }
    }
}
