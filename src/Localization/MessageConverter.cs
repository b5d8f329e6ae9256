using System;
using System.Globalization;
using System.Windows.Data;

namespace TalnoNor.Localization
{
    /// <summary>
    /// Shows a message that holds a dictionary key as its localized text, and any other text
    /// (a message already written out) as it is.
    /// </summary>
    public class MessageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string message = value as string;
            if (string.IsNullOrEmpty(message))
                return message;

            string text = LocalizationManager.GetLocalizedString(message);
            return text == "#NOSTRING" ? message : text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
