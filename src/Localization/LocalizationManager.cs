/*
 * Switches the UI language by loading one XAML resource dictionary into the application's merged
 * resources, and serves localized strings from that same dictionary. Setting Language updates the
 * thread's UI culture, swaps the dictionary and raises LanguageChanged. GetLocalizedString reads
 * only from the shared ResDict, so every key returns #NOSTRING until Language has been set once.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using TalnoNor.Manager;

namespace TalnoNor.Localization
{
    public class LocalizationManager
    {
        public static event EventHandler LanguageChanged;

        /// <summary>
        /// A single shared instance: each language change reloads it by setting Source, and this
        /// same object is the one placed in the merged dictionaries.
        /// </summary>
        private static ResourceDictionary ResDict = new ResourceDictionary();

        /// <summary>
        /// Язык программы
        /// </summary>
        public static CultureInfo Language
        {
            get
            {
                return Thread.CurrentThread.CurrentUICulture;
            }
            set
            {
                try
                {
                    Thread.CurrentThread.CurrentUICulture = value;
                    // ru-RU, en-GB and zh-CN each load their own lang file. Any other culture,
                    // such as de-DE, falls back to the ru-RU file while the thread's culture still
                    // becomes de-DE.
                    switch (value.Name)
                    {
                        case "ru-RU":
                            ResDict.Source = new Uri(String.Format("Localization/lang.{0}.xaml", value.Name), UriKind.Relative);
                            break;
                        case "en-GB":
                            ResDict.Source = new Uri(String.Format("Localization/lang.{0}.xaml", value.Name), UriKind.Relative);
                            break;
                        case "zh-CN":
                            ResDict.Source = new Uri(String.Format("Localization/lang.{0}.xaml", value.Name), UriKind.Relative);
                            break;
                        default:
                            ResDict.Source = new Uri("Localization/lang.ru-RU.xaml", UriKind.Relative);
                            break;
                    }
                    // The current language dictionary is found by its Source prefix and replaced
                    // at the same index. Merged dictionaries added later take precedence in
                    // lookups, so keeping the position keeps that precedence.
                    ResourceDictionary oldDict = (from d in Application.Current.Resources.MergedDictionaries
                                                  where d.Source != null && d.Source.OriginalString.StartsWith("Localization/lang.")
                                                  select d).FirstOrDefault();
                    if (oldDict != null)
                    {
                        int ind = Application.Current.Resources.MergedDictionaries.IndexOf(oldDict);
                        Application.Current.Resources.MergedDictionaries.Remove(oldDict);
                        Application.Current.Resources.MergedDictionaries.Insert(ind, ResDict);
                    }
                    else if (Application.Current.Resources.MergedDictionaries.IndexOf(ResDict) < 0)
                    {                        
                        Application.Current.Resources.MergedDictionaries.Add(ResDict);
                    }
                    if (LanguageChanged != null)
                    {
                        LanguageChanged(Application.Current, new EventArgs());
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged with the time, message and stack trace; the thread
                    // culture may already have changed.
                    Logging.AddLogToFile(string.Format("{0} - Ошибка при изменении локализации: {1}" + Environment.NewLine, DateTime.Now.ToString(), ex.Message.ToString() + "|" + ex.StackTrace), null);
                }
            }
        }

        /// <summary>
        /// Получить строку из словаря
        /// </summary>
        public static string GetLocalizedString(string sResourceName)
        {
            // Lookup failures are swallowed, and a missing or non-string value returns #NOSTRING.
            // Literal backslash-n pairs become real line breaks, so Line\nNext yields two lines.
            string str = null;
            try
            {
                str = ResDict[sResourceName] as string;
            }
            catch (Exception)
            {
            }

            if (str == null)
                return "#NOSTRING";
            else
                return str.Replace(@"\n", Environment.NewLine);
        }
    }
}
