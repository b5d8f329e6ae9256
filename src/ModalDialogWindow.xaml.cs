using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TalnoNor
{
    /// <summary>
    /// Логика взаимодействия для ModalDialogWindow.xaml
    /// </summary>
    public partial class ModalDialogWindow : Window
    {
        #region Поля класса
        /// <summary>
        /// Родительское окно-владелец текущего окна
        /// </summary>
        private Window OwnerWindow { get; set; }
        #endregion


        #region Собственные методы
        /// <summary>
        /// Конструктор окна диалога с пользователем
        /// </summary>
        /// <param name="owner">Ссылка на родительское окно</param>
        /// <param name="message">Сообщение для пользователя</param>
        /// <param name="infoBlockIcon">Иконка сообщения</param>
        /// <param name="dialogButtons">Набор кнопок диалога</param>
        public ModalDialogWindow(Window owner, string message, InfoBlockIcon infoBlockIcon, TalnoNor.Controls.ModalDialogButtons dialogButtons)
        {
            // This must run first. MessageTextBlock, IconInfoBlock and both buttons are null until
            // the XAML has been loaded.
            InitializeComponent();

            // Сохраняем окно-владелец
            this.OwnerWindow = owner;

            // Сообщение
            this.MessageTextBlock.Text = message;

            // Проставлям иконку и заголовок окна в соответствии с тем, что в строке
            object newGeometryPath = null;

            // Проверяем на соответствие нашей иконке пришедшему перечислению
            switch (infoBlockIcon)
            {
                // TryFindResource returns null when the key is missing, and in that case
                // IconInfoBlock keeps its content from the XAML. An icon value not listed in this
                // switch also leaves it unchanged.
                case InfoBlockIcon.Acept:
                    newGeometryPath = Application.Current.TryFindResource("PathCircleAceptGeometry");
                    if (newGeometryPath != null)
                    {
                        this.IconInfoBlock.Content = newGeometryPath;
                    }
                    break;
                case InfoBlockIcon.Info:
                    newGeometryPath = Application.Current.TryFindResource("PathCircleInfoGeometry");
                    if (newGeometryPath != null)
                    {
                        this.IconInfoBlock.Content = newGeometryPath;
                    }
                    break;
                case InfoBlockIcon.WarningRed:
                    newGeometryPath = Application.Current.TryFindResource("AlarmIcon_Red");
                    if (newGeometryPath != null)
                    {
                        this.IconInfoBlock.Content = newGeometryPath;
                    }
                    break;
                case InfoBlockIcon.WarningOrange:
                    newGeometryPath = Application.Current.TryFindResource("AlarmIcon_Orange");
                    if (newGeometryPath != null)
                    {
                        this.IconInfoBlock.Content = newGeometryPath;
                    }
                    break;
            }

            // Проставляем соответствие заголовку нужный набор кнопок
            switch (dialogButtons)
            {
                // OkButton always sets DialogResult to true and CancelButton sets it to false,
                // whatever their captions are. The XAML marks them IsDefault and IsCancel, so
                // Enter and Esc map to the same results. A value not listed here leaves both
                // buttons visible with no caption.
                case TalnoNor.Controls.ModalDialogButtons.ContinueCancle:
                    this.OkButton.Visibility = Visibility.Visible;
                    this.CancelButton.Visibility = Visibility.Visible;
                    this.OkButton.Content = Localization.LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonContinue");
                    this.CancelButton.Content = Localization.LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonCancel");
                    break;
                case TalnoNor.Controls.ModalDialogButtons.OK:
                    this.OkButton.Visibility = Visibility.Visible;
                    this.CancelButton.Visibility = Visibility.Collapsed;
                    this.OkButton.Content = "   OK   ";
                    break;
                case TalnoNor.Controls.ModalDialogButtons.Cancle:
                    this.OkButton.Visibility = Visibility.Collapsed;
                    this.CancelButton.Visibility = Visibility.Visible;
                    this.CancelButton.Content = Localization.LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonCancel");
                    break;
                case TalnoNor.Controls.ModalDialogButtons.OKCancle:
                    this.OkButton.Visibility = Visibility.Visible;
                    this.CancelButton.Visibility = Visibility.Visible;
                    this.OkButton.Content = "   OK   ";
                    this.CancelButton.Content = Localization.LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonCancel");
                    break;

                case TalnoNor.Controls.ModalDialogButtons.YesNo:
                    this.OkButton.Visibility = Visibility.Visible;
                    this.CancelButton.Visibility = Visibility.Visible;
                    this.OkButton.Content = Localization.LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonYes");
                    this.CancelButton.Content = Localization.LocalizationManager.GetLocalizedString("Message_ModalDialogWindow_ButtonNo");
                    break;
            }

            // Если указан владелец окна, то делаем его родительским окном
            if (owner != null)
            {
                // Setting Owner lets WindowStartupLocation CenterOwner take effect. Matching the
                // owner's RestoreBounds size makes the translucent backdrop cover the owner.
                // RestoreBounds gives the normal-state size even when the owner is maximized.
                this.Owner = owner;
                this.Height = owner.RestoreBounds.Height;
                this.Width = owner.RestoreBounds.Width;
            }
        }//ModalDialogWindow()
        #endregion

        #region Обработчики событий окна
        /// <summary>
        /// Обработчик события, возникающего при активации текущего окна
        /// </summary>
        /// <param name="sender">Источник собтия</param>
        /// <param name="e">Аргументы события</param>
        private void Window_Activated(object sender, EventArgs e)
        {
            // When the owner is maximized or minimized, it is first returned to Normal. The dialog
            // then takes the owner's restored position and size so that the backdrop still lines
            // up with it.
            if (this.OwnerWindow != null && this.OwnerWindow.WindowState != WindowState.Normal)
            {
                this.OwnerWindow.WindowState = WindowState.Normal;
                this.Height = this.OwnerWindow.RestoreBounds.Height;
                this.Width = this.OwnerWindow.RestoreBounds.Width;
                this.Top = this.OwnerWindow.RestoreBounds.Top;
                this.Left = this.OwnerWindow.RestoreBounds.Left;
            }
        }//Window_Activated()


        /// <summary>
        /// Обработчик события клика по кнопке OK
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Произведен аккуратный выход с текущего окна редактирования
            this.DialogResult = true;

            // Закрываем окно
            CloseWindow();
        }// OkButton_Click()


        /// <summary>
        /// Обработчик события клика по кнопке закрытия окна
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void GridForClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult throws InvalidOperationException unless the window was opened
            // with ShowDialog. This handler swallows that exception, while the two button handlers
            // let it propagate.
            try
            {
                // Отображаем, что не нужно выполнять никаких действий
                this.DialogResult = false;

                // Закрываем окно
                CloseWindow();
            }
            catch
            {
            }//try-catch

        }//GridForClose_MouseLeftButtonDown()


        /// <summary>
        /// Обработчик события клика по кнопке Отменить
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Отображаем, что не нужно выполнять никаких действий
            this.DialogResult = false;

            // Закрываем окно
            CloseWindow();
        }//CancelButton_Click()
        #endregion

        #region Работа с GUI        

        /// <summary>
        /// Метод закрытия текущего окна
        /// </summary>
        private void CloseWindow()
        {
            // If Close throws, for example because it was called from a thread other than the
            // window's, it is retried through the window's Dispatcher. An exception from that
            // retry propagates to the caller.
            try
            {
                this.Close();
            }
            catch (Exception)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.Close();
                }));
            }
        }
        #endregion
    }
}
