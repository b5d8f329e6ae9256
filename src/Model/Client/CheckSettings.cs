/*
 * Holds check options as bindable flags, together with four file lists, for a view to bind to.
 * Each setter stores its value and raises PropertyChanged with the property's name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using WGDevTools.model;

namespace TalnoNor.Model.Client
{
    public class CheckSettings : ViewModelNotify
    {
        /// <summary>
        /// Defaults: the client and DxDiag checks are on, and firewall, network check and dumps are
        /// off. The fields are set directly, so no PropertyChanged fires during construction.
        /// </summary>
        public CheckSettings()
        {
            isCheckClient = true;
            isAddToFirewall = false;
            isCheckNetwork = false;
            isCheckDxDiag = true;
            isDumpEnabled = false;
        }

        /// <summary>
        /// The four file lists start null until assigned, so readers must handle null.
        /// </summary>
        private ObservableCollection<FileInfo> screensFiles;
        private ObservableCollection<FileInfo> replayFiles;
        /// <summary>
        /// Unlike the ObservableCollection lists above, these plain Lists do not notify on Add or
        /// Remove; a view updates only when a new list is assigned through the setter.
        /// </summary>
        private List<FileInfo> dumpFiles;
        private List<FileInfo> crashFiles;

        public ObservableCollection<FileInfo> ScreensFiles
        {
            get { return screensFiles; }
            set
            {
                screensFiles = value;
                RaisePropertyChanged("ScreensFiles");
            }
        }

        public ObservableCollection<FileInfo> ReplayFiles
        {
            get { return replayFiles; }
            set
            {
                replayFiles = value;
                RaisePropertyChanged("ReplayFiles");
            }
        }

        public List<FileInfo> DumpFiles
        {
            get { return dumpFiles; }
            set
            {
                dumpFiles = value;
                RaisePropertyChanged("DumpFiles");
            }
        }

        public List<FileInfo> CrashFiles
        {
            get { return crashFiles; }
            set
            {
                crashFiles = value;
                RaisePropertyChanged("CrashFiles");
            }
        }

        /// <summary>
        /// Each flag setter raises PropertyChanged unconditionally, even when it assigns the same
        /// value.
        /// </summary>
        private bool isCheckClient;

        public bool IsCheckClient
        {
            get { return isCheckClient; }
            set
            {
                isCheckClient = value;
                RaisePropertyChanged("IsCheckClient");
            }
        }

        private bool isAddToFirewall;

        public bool IsAddToFirewall
        {
            get { return isAddToFirewall; }
            set
            {
                isAddToFirewall = value;
                RaisePropertyChanged("IsAddToFirewall");
            }
        }

        private bool isCheckNetwork;

        public bool IsCheckNetwork
        {
            get { return isCheckNetwork; }
            set
            {
                isCheckNetwork = value;
                RaisePropertyChanged("IsCheckNetwork");
            }
        }

        private bool isCheckDxDiag;

        public bool IsCheckDxDiag
        {
            get { return isCheckDxDiag; }
            set
            {
                isCheckDxDiag = value;
                RaisePropertyChanged("IsCheckDxDiag");
            }
        }

        private bool isDumpEnabled;

        public bool IsDumpEnabled
        {
            get { return isDumpEnabled; }
            set
            {
                isDumpEnabled = value;
                RaisePropertyChanged("IsDumpEnabled");
            }
        }
    }
}
