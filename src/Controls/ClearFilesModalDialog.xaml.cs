using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TalnoNor.Manager;
using WGDevTools.model;

namespace TalnoNor.Controls
{
    /// <summary>
    /// Overlay in the host grid: lists the third-party and mod files a report found that still exist
    /// and deletes them when the user presses Delete. Cancel only closes it.
    /// </summary>
    public partial class ClearFilesModalDialog : UserControl
    {
        private readonly Grid _host;
        private readonly List<string> _files = new List<string>();

        public event EventHandler Closed;

        /// <summary>
        /// True if at least one listed file still exists.
        /// </summary>
        public bool IsContainFilesForDelete => _files.Count > 0;

        public ClearFilesModalDialog(Grid host, LogFile log, string reportPath, string message)
        {
            InitializeComponent();
            _host = host;
            MessageTextBlock.Text = message;
            try
            {
                // One file per line: third-party files relative to the client folder (else the report's
                // folder), mod files as full paths (Path.Combine keeps a full path as it is).
                foreach (string line in (log.FoundThirdPartyFile + Environment.NewLine + log.FoundModificationFile).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string path = Path.Combine(string.IsNullOrEmpty(log.ClientPath) ? Path.GetDirectoryName(reportPath) : log.ClientPath, line);
                    if (File.Exists(path) && !_files.Contains(path, StringComparer.OrdinalIgnoreCase))
                    {
                        _files.Add(path);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка при поиске файлов для удаления: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message + "|" + ex.StackTrace));
            }
            ListBoxFiles.ItemsSource = _files;
        }

        public void Show()
        {
            _host.Children.Add(this);
        }

        private void CloseDialog()
        {
            _host.Children.Remove(this);
            Closed?.Invoke(this, EventArgs.Empty);
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (string file in _files)
            {
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception ex)
                {
                    Logging.AddLogToFile(string.Format("{0} - Ошибка при удалении файла {1}: {2}" + Environment.NewLine, DateTime.Now.ToString(), file, ex.Message + "|" + ex.StackTrace));
                }
            }
            CloseDialog();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog();
        }
    }
}
