/*
 * Bindable state for an information block in the view: an icon, an optional extra button,
 * alignment, message text, a NetDiagTimer string and progress values. Every setter stores its
 * value and raises PropertyChanged under the property's name. Language switches are also relayed,
 * so bindings re-read Message without it being reassigned.
 */
using System;
using System.Windows;
using TalnoNor.Localization;
using WGDevTools.model;

namespace TalnoNor.Model.Client
{
    public class ViewParam : ViewModelNotify
    {
        public ViewParam()
        {
            // The handler is subscribed before the defaults are set; it only re-raises Message and
            // leaves the stored text as it was.
            LocalizationManager.LanguageChanged += LocalizationManager_LanguageChanged;
            // The defaults are assigned through the properties, so each one raises
            // PropertyChanged, though no listener can be attached yet inside the constructor.
            AdditionalButton = InfoBlockAdditionalButton.Collapsed;
            InfoBlock = InfoBlockIcon.Info;
            InfoBlockHorizontalAlignment = HorizontalAlignment.Left;
        }

        private void LocalizationManager_LanguageChanged(object sender, EventArgs e)
        {
            // Raises the notification without changing message, so anything bound to Message reads
            // it again after a language switch.
            RaisePropertyChanged("Message");
        }

        private InfoBlockIcon infoBlock;

        private InfoBlockAdditionalButton additionalButton;

        private string message;

        private string netDiagTimer;

        private double progressValue;

        private bool progressIsIndeterminate;

        private HorizontalAlignment infoBlockHorizontalAlignment;

        private ProcessType processType;

        public ProcessType ProcessType
        {
            get { return processType; }
            set
            {
                processType = value;
                RaisePropertyChanged("ProcessType");
            }
        }

        public InfoBlockIcon InfoBlock
        {
            get { return infoBlock; }
            set
            {
                infoBlock = value;
                RaisePropertyChanged("InfoBlock");
            }
        }

        public InfoBlockAdditionalButton AdditionalButton
        {
            get { return additionalButton; }
            set
            {
                additionalButton = value;
                RaisePropertyChanged("AdditionalButton");
            }
        }

        public HorizontalAlignment InfoBlockHorizontalAlignment
        {
            get { return infoBlockHorizontalAlignment; }
            set
            {
                infoBlockHorizontalAlignment = value;
                RaisePropertyChanged("InfoBlockHorizontalAlignment");
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                RaisePropertyChanged("Message");
            }
        }

        public string NetDiagTimer
        {
            get { return netDiagTimer; }
            set
            {
                netDiagTimer = value;
                RaisePropertyChanged("NetDiagTimer");
            }
        }

        /// <summary>
        /// No range is enforced: whatever double is assigned is stored and announced as is.
        /// </summary>
        public double ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                RaisePropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// This is kept separate from ProgressValue; setting one does not touch the other.
        /// </summary>
        public bool ProgressIsIndeterminate
        {
            get { return progressIsIndeterminate; }
            set
            {
                progressIsIndeterminate = value;
                RaisePropertyChanged("ProgressIsIndeterminate");
            }
        }
    }
}
