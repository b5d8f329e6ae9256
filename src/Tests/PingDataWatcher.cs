/*
 * Keeps a list of ping ranges loaded from rout1.txt in the application's base directory and
 * reloads it when text files there change. The constructor loads the file once and then starts a
 * FileSystemWatcher. Changed, Created and Deleted events for any .txt file reload the list from
 * that event's file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;

namespace TalnoNor.Tests
{
    public class PingDataWatcher
    {
        public List<PingData> PingDataList { get; set; }

        public PingDataWatcher()
        {
            if (PingDataList == null)
            {
                // The file is read from the base directory, the one the watcher observes.
                GetDataList(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rout1.txt"));
                Run();
            }
        }

        /// <summary>
        /// Each line must be address|start|finish with integer start and finish; host|10|20 gives
        /// Address host, pingStart 10 and pingFinish 20. The lines are read before the list is
        /// cleared, so an unreadable file keeps the old data. A bad line stops parsing and leaves
        /// only the entries before it.
        /// </summary>
        void GetDataList(string filepath)
        {
            try
            {
                string[] strDataList = File.ReadAllLines(filepath);
                if (PingDataList == null)
                {
                    PingDataList = new List<PingData>();
                }

                PingDataList.Clear();

                foreach (string item in strDataList)
                {
                    string[] dataList = item.Split('|');
                    PingDataList.Add(new PingData() { Address = dataList[0], pingStart = int.Parse(dataList[1]), pingFinish = int.Parse(dataList[2]) });
                }
            }
            catch (Exception) { }
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public void Run()
        {
            FileSystemWatcher watcher = new FileSystemWatcher();
            watcher.Path = AppDomain.CurrentDomain.BaseDirectory;

            watcher.NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite
                                 | NotifyFilters.FileName | NotifyFilters.DirectoryName;

            watcher.Filter = "*.txt";

            // Notifications for any .txt file in the folder reach OnChanged, not only those for
            // rout1.txt.
            watcher.Changed += new FileSystemEventHandler(OnChanged);
            watcher.Created += new FileSystemEventHandler(OnChanged);
            // A Deleted event passes a file that no longer exists, so the read fails and the list
            // stays as it was.
            watcher.Deleted += new FileSystemEventHandler(OnChanged);
            watcher.Renamed += new RenamedEventHandler(OnRenamed);

            watcher.EnableRaisingEvents = true;
        }

        private void OnChanged(object source, FileSystemEventArgs e)
        {
            GetDataList(e.FullPath);
        }

        private static void OnRenamed(object source, RenamedEventArgs e)
        {
        }
    }
}
