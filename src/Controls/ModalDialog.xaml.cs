/*
 * Shows an in-place modal prompt inside the host window. ShowDialog fills in the message, icon and
 * button captions, makes the control visible, then loops and pumps the dispatcher until a click
 * handler sets the hide flag. OK, Cancel and the close area all end in HideHandlerDialog, which
 * sets _hideRequest and hides the control, and only OK leaves _result true. The same instance can
 * be shown again because each call resets both the result and the flag. Calls must come from the
 * dispatcher thread that owns the control, since the loop reads its Dispatcher and sets its
 * properties.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TalnoNor.Localization;

namespace TalnoNor.Controls
{
    /// <summary>
    /// Interaction logic for ModalDialog.xaml
    /// </summary>
    public partial class ModalDialog : UserControl
    {
        /// <summary>
        /// Dependency property holding the dialog text; it defaults to an empty string and
        /// ShowDialog overwrites it on every call.
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
           DependencyProperty.Register(nameof(Message), typeof(string), typeof(ModalDialog), new UIPropertyMetadata(string.Empty));

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        /// <summary>
        /// Set by HideHandlerDialog from a click handler; the wait loop in ShowDialog ends once it
        /// becomes true.
        /// </summary>
        private bool _hideRequest = false;
        /// <summary>
        /// True only after OkButton_Click; Cancel and the close area set it back to false, and
        /// ShowDialog returns it.
        /// </summary>
        private bool _result;

        public ModalDialog()
        {
            InitializeComponent();
            // Starts hidden; ShowDialog makes it visible and HideHandlerDialog hides it again.
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Blocks the caller until OK, Cancel or the close area is clicked, while still pumping the
        /// dispatcher so the UI keeps responding. It returns true only for OK. If the dispatcher
        /// shuts down or the wait fails before OK is clicked, it returns false.
        /// </summary>
        public bool ShowDialog(string message, InfoBlockIcon infoBlockIcon, ModalDialogButtons dialogButtons)
        {
            // A result left by an earlier dialog does not count for this one.
            _result = false;
            try
            {
                Message = message;

                // Each icon case looks up a named application resource and replaces the icon only
                // when the lookup succeeds, so a missing key or an unlisted enum value keeps
                // whatever icon was shown before.
                object iconContent = null;
                switch (infoBlockIcon)
                {
                    case InfoBlockIcon.Acept:
                        iconContent = Application.Current.TryFindResource("PathCircleAceptGeometry");
                        if (iconContent != null)
                            IconInfoBlock.Content = iconContent;
                        break;
                    case InfoBlockIcon.Info:
                        iconContent = Application.Current.TryFindResource("PathCircleInfoGeometry");
                        if (iconContent != null)
                            IconInfoBlock.Content = iconContent;
                        break;
                    case InfoBlockIcon.WarningRed:
                        iconContent = Application.Current.TryFindResource("AlarmIcon_Red");
                        if (iconContent != null)
                            IconInfoBlock.Content = iconContent;
                        break;
                    case InfoBlockIcon.WarningOrange:
                        iconContent = Application.Current.TryFindResource("AlarmIcon_Orange");
                        if (iconContent != null)
                            IconInfoBlock.Content = iconContent;
                        break;
                }

                // Each case sets the visibility of both buttons; captions come from the
                // localization manager except OK, which is a fixed padded string. An unlisted
                // value leaves the buttons as the previous call left them.
                switch (dialogButtons)
                {
                    case ModalDialogButtons.ContinueCancle:
                        OkButton.Visibility = Visibility.Visible;
                        CancelButton.Visibility = Visibility.Visible;
                        OkButton.Content = LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonContinue");
                        CancelButton.Content = LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonCancel");
                        break;
                    case ModalDialogButtons.OK:
                        OkButton.Visibility = Visibility.Visible;
                        CancelButton.Visibility = Visibility.Hidden;
                        OkButton.Content = "   OK   ";
                        break;
                    case ModalDialogButtons.Cancle:
                        OkButton.Visibility = Visibility.Hidden;
                        CancelButton.Visibility = Visibility.Visible;
                        CancelButton.Content = LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonCancel");
                        break;
                    case ModalDialogButtons.OKCancle:
                        OkButton.Visibility = Visibility.Visible;
                        CancelButton.Visibility = Visibility.Visible;
                        OkButton.Content = "   OK   ";
                        CancelButton.Content = LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonCancel");
                        break;
                    case ModalDialogButtons.YesNo:
                        OkButton.Visibility = Visibility.Visible;
                        CancelButton.Visibility = Visibility.Visible;
                        OkButton.Content = LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonYes");
                        CancelButton.Content = LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonNo");
                        break;
                }

                this.Visibility = Visibility.Visible;

                // Cleared right before the loop so a flag left by an earlier show cannot end this
                // one at once.
                _hideRequest = false;
                // Nested wait: each pass invokes an empty delegate at Background priority, and
                // Invoke returns only after queued work of higher priority, such as input, has
                // run, so the click handlers get to fire. The 10 ms sleep keeps the loop from
                // spinning a core.
                while (!_hideRequest)
                {
                    // Stops waiting once the dispatcher begins shutting down, so the method
                    // returns instead of pumping a dispatcher that is closing.
                    if (this.Dispatcher.HasShutdownStarted || this.Dispatcher.HasShutdownFinished)
                    {
                        break;
                    }
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
                    Thread.Sleep(10);
                }
            }
            catch (global::System.Exception)
            {
            }
            // Any exception from resource lookup, localization or the loop is swallowed, and the
            // result is returned as it stands, which is false unless OK was already clicked.
            return _result;
        }

        /// <summary>
        /// Shared end point of all three close paths; the loop in ShowDialog sees the flag on its
        /// next pass and returns.
        /// </summary>
        private void HideHandlerDialog()
        {
            _hideRequest = true;
            this.Visibility = Visibility.Hidden;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // The result is stored before the flag is set, so ShowDialog returns true once its
            // loop ends.
            _result = true;
            HideHandlerDialog();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            _result = false;
            HideHandlerDialog();
        }

        private void GridForClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A click on the close area counts the same as Cancel.
            _result = false;
            HideHandlerDialog();
        }
    }
}
