/*
 * Routes status text to three places: an in-memory log, an optional view message and modal
 * dialogs. The dialogs are shown through static UI hooks that callers must set beforehand. Dialog
 * helpers marshal onto the owning control's dispatcher, swallow errors and report false when their
 * hook is null. The LogAction overloads append timestamped lines and exception records to a
 * LogFile's text properties. AddLogToFile writes straight to disk. The class also holds a table of
 * step weights turned into percentages of overall progress.
 */
using System.Diagnostics;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WGDevTools.model;
using TalnoNor.Model.Client;
using TalnoNor.Controls;
using TalnoNor.Model;

namespace TalnoNor.Manager
{
    public static class Logging
    {
        /// <summary>
        /// Each hook is read at call time by one of the helpers. While a hook is null, that helper
        /// shows nothing and returns false.
        /// </summary>
        public static ModalDialog Dialog { get; set; }
        public static Grid GridWithDialogs { get; set; }
        public static Window OwnerWindow { get; set; }

        /// <summary>
        /// Reuses the single shared Dialog control instead of creating one. The result is assigned
        /// inside the dispatcher callback, and Invoke runs synchronously, so the value is set
        /// before it is returned.
        /// </summary>
        public static bool ShowDialogWithoutHide(string message, InfoBlockIcon infoBlockIcon, ModalDialogButtons dialogButtons)
        {
            bool result = false;
            try
            {
                if (Dialog != null)
                {
                    Dialog.Dispatcher.Invoke(new Action(() => { result = Dialog.ShowDialog(message, infoBlockIcon, dialogButtons); }));
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return result;
        }
        /// <summary>
        /// Opens a new owned window on the owner's UI thread. A null or false ShowDialog result
        /// both count as false.
        /// </summary>
        public static bool ShowDialog(string message, InfoBlockIcon infoBlockIcon, ModalDialogButtons dialogButtons = ModalDialogButtons.OK)
        {
            bool result = false;
            try
            {
                if (OwnerWindow != null)
                {
                    OwnerWindow.Dispatcher.Invoke(new Action(() => {result = new ModalDialogWindow(OwnerWindow, message, infoBlockIcon, dialogButtons).ShowDialog() == true; }));
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Creates a fresh ModalDialog and places it in GridWithDialogs for the duration of the
        /// call. The grid's background is saved first and put back once the dialog is removed.
        /// </summary>
        public static bool ShowDialog_UserControl(string message, InfoBlockIcon infoBlockIcon, ModalDialogButtons dialogButtons)
        {
            bool result = false;
            try
            {
                if (GridWithDialogs != null)
                {
                    GridWithDialogs.Dispatcher.Invoke(new Action(() =>
                    {
                        ModalDialog _dialog = new ModalDialog();
                        Brush brush = GridWithDialogs.Background;
                        // Swaps the background for a semi-transparent dark brush to dim the grid
                        // behind the dialog.
                        GridWithDialogs.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BF1E1E1E"));
                        GridWithDialogs.Children.Add(_dialog);
                        result = _dialog.ShowDialog(message, infoBlockIcon, dialogButtons);
                        GridWithDialogs.Children.Remove(_dialog);
                        GridWithDialogs.Background = brush;
                    }));
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Central logging entry. Any failure inside is swallowed, so logging never throws to the
        /// caller. The log line, the view message, the dialog and the exception record are each
        /// independent, and each is controlled by its own argument.
        /// </summary>
        public static void LogAction(LogFile logFile, string actionString, bool showMessageBox = false, ViewParam viewClientCheckInfo = null, bool writeToTalnonorLog = true, Exception except = null, bool showMessageInUi = false)
        {
            try
            {
                if (writeToTalnonorLog)
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    // Text already containing "[" is stored unchanged, otherwise it is prefixed
                    // with the UTC time. Line breaks become spaces so each call adds exactly one
                    // line: "Done" becomes "<utc time>: Done" plus a newline.
                    stringBuilder = stringBuilder.AppendLine((actionString.Contains("[") ? actionString : $"{DateTime.Now.ToUniversalTime().ToString()}: {actionString}").Replace(Environment.NewLine, " ").Replace("\n", " "));
                    logFile.TalnoNorLog += stringBuilder?.ToString();
                }
                // The brackets around a message are dropped.
                if (actionString.StartsWith("[") && actionString.EndsWith("]"))
                {
                    actionString = actionString.Remove(0, 1);
                    actionString = actionString.Remove(actionString.Length - 1, 1);
                }
                if (viewClientCheckInfo != null)
                {
                    viewClientCheckInfo.Message = actionString;
                }

                if (showMessageBox)
                {
                    ShowDialog(actionString, InfoBlockIcon.Info, ModalDialogButtons.OK);
                }

                // Exception records use local time, unlike the UTC log lines. AppendLine plus the
                // extra NewLine leaves a blank line after each record.
                if (except != null && except.Message != null && except.StackTrace != null)
                {
                    StringBuilder exceptionBuilder = new StringBuilder();
                    exceptionBuilder = exceptionBuilder.AppendLine(DateTime.Now.ToString() + "|" + except.Message.ToString() + "|" + except.StackTrace + Environment.NewLine);
                    logFile.TalnoNorExceptions += exceptionBuilder?.ToString();
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Shorthand that logs to the file, sets no view message and shows no in-app notice.
        /// </summary>
        public static void LogAction(LogFile logFile, string actionString, bool showMessageBox, Exception except)
        {
            LogAction(logFile, actionString, showMessageBox, null, true, except);
        }

        /// <summary>
        /// Writes the log line only for WriteToLog.LogFile and shows the shared Dialog whenever an
        /// icon other than None is given. This overload has no try/catch, so errors reach the
        /// caller.
        /// </summary>
        public static void LogAction(LogFile logFile, string actionString, InfoBlockIcon messageIcon, ViewParam view, WriteToLog writeToLog, Exception except = null)
        {
            if (writeToLog == WriteToLog.LogFile)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder = stringBuilder.AppendLine((actionString.Contains("[") ? actionString : $"{DateTime.Now.ToUniversalTime().ToString()}: {actionString}").Replace(Environment.NewLine, " ").Replace("\n", " "));
                logFile.TalnoNorLog += stringBuilder?.ToString();
            }
            // Here the brackets may appear anywhere in the text, yet the first and last characters
            // are still removed. "[Ready]" gives "Ready", but "Error [x]" gives "rror [x".
            if (actionString.Contains("[") && actionString.Contains("]"))
            {
                actionString = actionString.Remove(0, 1);
                actionString = actionString.Remove(actionString.Length - 1, 1);
            }
            if (messageIcon != InfoBlockIcon.None && Dialog != null)
            {
                Dialog.Dispatcher.Invoke(new Action(() => { Dialog.ShowDialog(actionString, messageIcon, ModalDialogButtons.OK); }));
            }
            if (view != null)
            {
                view.Message = actionString;
            }

            if (except != null && except.Message != null && except.StackTrace != null)
            {
                StringBuilder exceptionBuilder = new StringBuilder();
                exceptionBuilder = exceptionBuilder.AppendLine(DateTime.Now.ToString() + "|" + except.Message.ToString() + "|" + except.StackTrace + Environment.NewLine);
                logFile.TalnoNorExceptions += exceptionBuilder?.ToString();
            }
        }

        /// <summary>
        /// With no path given, this writes to the same GameCheckError.log that GameCheckManager
        /// uses. Write failures are ignored.
        /// </summary>
        public static void AddLogToFile(string content, string filePath = null)
        {
            if(filePath == null)
            {
                filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameCheckError.log");
            }
            try
            {
                File.AppendAllText(filePath, content);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Raw weights for each named step, keyed by step name. Both dictionaries are replaced, not
        /// cleared, on every initialization.
        /// </summary>
        public static Dictionary<string, double> AllProcessPercent = new Dictionary<string, double>();
        public static Dictionary<string, double> SelectedProcessPercent = new Dictionary<string, double>();

        /// <summary>
        /// Fills the weights, then converts each one into its share of 100. The weights total 101,
        /// so HashLocalClientData at 25 becomes 2500 / 101 ≈ 24.75, and all shares together make
        /// 100.
        /// </summary>
        public static void InitializationPercentOfProcess()
        {
            AllProcessPercent = new Dictionary<string, double>();
            AllProcessPercent.Add("LoadCurrentClientData", 1);
            AllProcessPercent.Add("DownloadEtalonInfoForClient", 2);
            AllProcessPercent.Add("CheckClientVersions", 1);
            AllProcessPercent.Add("DownloadEtalonClientData", 1);

            AllProcessPercent.Add("HashLocalClientData", 25);
            AllProcessPercent.Add("CheckClientEtalonFiles", 15);
            AllProcessPercent.Add("CheckModsFiles", 2);
            AllProcessPercent.Add("CheckClientOtherFiles", 10);

            AllProcessPercent.Add("CreateOtherLogs", 2);
            AllProcessPercent.Add("CreateDxDiagReport", 4);
            AllProcessPercent.Add("GetSystemInfo", 1);
            AllProcessPercent.Add("GetRuningProcesses", 2);
            AllProcessPercent.Add("GetInstalledPrograms", 1);
            AllProcessPercent.Add("GetWindowsLogs", 2);
            AllProcessPercent.Add("OpenFirewallPorts", 1);
            AllProcessPercent.Add("CreatePathPingReport", 5);
            AllProcessPercent.Add("CreateKirPlotter", 20);
            AllProcessPercent.Add("CreatePingMTU", 5);
            AllProcessPercent.Add("PackReportsToArchive", 1);

            SelectedProcessPercent = new Dictionary<string, double>();
            // Sum of all weights, used as the divisor for every share.
            double Max = 0;
            foreach(double p in AllProcessPercent.Values)
            {
                Max += p;
            }
            // A key missing from AllProcessPercent would fall back to a weight of 1. Adding a step
            // means adding it in both blocks, or it gets no share.
            SelectedProcessPercent.Add("LoadCurrentClientData", 100 * (AllProcessPercent.ContainsKey("LoadCurrentClientData") ? AllProcessPercent["LoadCurrentClientData"] : 1) / Max);
            SelectedProcessPercent.Add("DownloadEtalonInfoForClient", 100 * (AllProcessPercent.ContainsKey("DownloadEtalonInfoForClient") ? AllProcessPercent["DownloadEtalonInfoForClient"] : 1) / Max);
            SelectedProcessPercent.Add("CheckClientVersions", 100 * (AllProcessPercent.ContainsKey("CheckClientVersions") ? AllProcessPercent["CheckClientVersions"] : 1) / Max);
            SelectedProcessPercent.Add("DownloadEtalonClientData", 100 * (AllProcessPercent.ContainsKey("DownloadEtalonClientData") ? AllProcessPercent["DownloadEtalonClientData"] : 1) / Max);
            
            SelectedProcessPercent.Add("HashLocalClientData", 100 * (AllProcessPercent.ContainsKey("HashLocalClientData") ? AllProcessPercent["HashLocalClientData"] : 1) / Max);
            SelectedProcessPercent.Add("CheckClientEtalonFiles", 100 * (AllProcessPercent.ContainsKey("CheckClientEtalonFiles") ? AllProcessPercent["CheckClientEtalonFiles"] : 1) / Max);
            SelectedProcessPercent.Add("CheckModsFiles", 100 * (AllProcessPercent.ContainsKey("CheckModsFiles") ? AllProcessPercent["CheckModsFiles"] : 1) / Max);
            SelectedProcessPercent.Add("CheckClientOtherFiles", 100 * (AllProcessPercent.ContainsKey("CheckClientOtherFiles") ? AllProcessPercent["CheckClientOtherFiles"] : 1) / Max);
            
            SelectedProcessPercent.Add("CreateOtherLogs", 100 * (AllProcessPercent.ContainsKey("CreateOtherLogs") ? AllProcessPercent["CreateOtherLogs"] : 1) / Max);
            SelectedProcessPercent.Add("CreateDxDiagReport", 100 * (AllProcessPercent.ContainsKey("CreateDxDiagReport") ? AllProcessPercent["CreateDxDiagReport"] : 1) / Max);
            SelectedProcessPercent.Add("GetSystemInfo", 100 * (AllProcessPercent.ContainsKey("GetSystemInfo") ? AllProcessPercent["GetSystemInfo"] : 1) / Max);
            SelectedProcessPercent.Add("GetRuningProcesses", 100 * (AllProcessPercent.ContainsKey("GetRuningProcesses") ? AllProcessPercent["GetRuningProcesses"] : 1) / Max);
            SelectedProcessPercent.Add("GetInstalledPrograms", 100 * (AllProcessPercent.ContainsKey("GetInstalledPrograms") ? AllProcessPercent["GetInstalledPrograms"] : 1) / Max);
            SelectedProcessPercent.Add("GetWindowsLogs", 100 * (AllProcessPercent.ContainsKey("GetWindowsLogs") ? AllProcessPercent["GetWindowsLogs"] : 1) / Max);
            SelectedProcessPercent.Add("OpenFirewallPorts", 100 * (AllProcessPercent.ContainsKey("OpenFirewallPorts") ? AllProcessPercent["OpenFirewallPorts"] : 1) / Max);
            SelectedProcessPercent.Add("CreatePathPingReport", 100 * (AllProcessPercent.ContainsKey("CreatePathPingReport") ? AllProcessPercent["CreatePathPingReport"] : 1) / Max);
            SelectedProcessPercent.Add("CreateKirPlotter", 100 * (AllProcessPercent.ContainsKey("CreateKirPlotter") ? AllProcessPercent["CreateKirPlotter"] : 1) / Max);
            SelectedProcessPercent.Add("CreatePingMTU", 100 * (AllProcessPercent.ContainsKey("CreatePingMTU") ? AllProcessPercent["CreatePingMTU"] : 1) / Max);
            SelectedProcessPercent.Add("PackReportsToArchive", 100 * (AllProcessPercent.ContainsKey("PackReportsToArchive") ? AllProcessPercent["PackReportsToArchive"] : 1) / Max);
        }
    }
}
