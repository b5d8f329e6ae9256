/*
 * Applies a region's settings to the running application. It resets Properties and GameCenterLinks
 * to their base types, and RU and RUBY switch them to the LGC variants and theme. It then loads
 * the region's useful-links list from embedded XML into the main window. Last, it swaps two merged
 * resource dictionaries, external links by region and special icons by theme. Each new dictionary
 * goes in the slot of the one it replaces.
 */
using System;
using System.Linq;
using System.Windows;
using TalnoNor.Model;
using TalnoNor.Model.AppConfig;

namespace TalnoNor.Manager
{
    public static class ResourceSwitcher
    {
        /// <summary>
        /// The doubled braces in these interpolated strings leave a literal {0} for string.Format.
        /// Cutting "{0}.xaml" leaves the prefix used to find the dictionary being replaced.
        /// </summary>
        private static string _externalLinksSourceFormat = $"Themes/ExternalLinks/ExternalLinks.{{0}}.xaml";
        private static string _iconsSpecialSourceFormat = $"Themes/Icons/Icons.Special.{{0}}.xaml";

        public static void SwitchByRegion(TalnoNorRegion region)
        {
            var theme = TalnoNorTheme.WGC;
            // Defaults are set before the switch, so every region except RU and RUBY ends with the
            // base settings.
            AppSettings.Properties = new Model.AppConfig.Properties();
            AppSettings.GameCenterLinks = new GameCenterLinks();
            switch (region)
            {
                case TalnoNorRegion.RU:
                case TalnoNorRegion.RUBY:
                {
                    theme = TalnoNorTheme.LGC;
                    AppSettings.Properties = new PropertiesLGC();
                    AppSettings.GameCenterLinks = new GameCenterLinksLGC();
                    ((MainWindow)App.Current.MainWindow).UsefulLinks = TalnoNor.Properties.Resources.UsefulLinks_ru.DeserializeFromXmlString<UsefulLinks>();
                    break;
                }
                case TalnoNorRegion.EU:
                    ((MainWindow)App.Current.MainWindow).UsefulLinks = TalnoNor.Properties.Resources.UsefulLinks_eu.DeserializeFromXmlString<UsefulLinks>();
                    break;
                case TalnoNorRegion.NA:
                    ((MainWindow)App.Current.MainWindow).UsefulLinks = TalnoNor.Properties.Resources.UsefulLinks_na.DeserializeFromXmlString<UsefulLinks>();
                    break;
                case TalnoNorRegion.ASIA:
                    ((MainWindow)App.Current.MainWindow).UsefulLinks = TalnoNor.Properties.Resources.UsefulLinks_asia.DeserializeFromXmlString<UsefulLinks>();
                    break;
                case TalnoNorRegion.CN:
                    ((MainWindow)App.Current.MainWindow).UsefulLinks = TalnoNor.Properties.Resources.UsefulLinks_cn.DeserializeFromXmlString<UsefulLinks>();
                    break;
                // WW reuses the EU links list. A region not listed leaves UsefulLinks as it was.
                case TalnoNorRegion.WW:
                    ((MainWindow)App.Current.MainWindow).UsefulLinks = TalnoNor.Properties.Resources.UsefulLinks_eu.DeserializeFromXmlString<UsefulLinks>();
                    break;
            }

            // For EU this removes the dictionary starting with
            // "Themes/ExternalLinks/ExternalLinks." and inserts
            // "Themes/ExternalLinks/ExternalLinks.EU.xaml".
            SwitchResource($"{_externalLinksSourceFormat.Replace("{0}.xaml", string.Empty)}", $"{string.Format(_externalLinksSourceFormat, region.ToString())}");
            SwitchResource($"{_iconsSpecialSourceFormat.Replace("{0}.xaml", string.Empty)}", $"{string.Format(_iconsSpecialSourceFormat, theme.ToString())}");
        }

        /// <summary>
        /// Only the first merged dictionary whose source starts with the prefix is replaced.
        /// Errors, including a failed load from the new Uri, are written to the error log rather
        /// than thrown.
        /// </summary>
        private static void SwitchResource(string resourceForRemove, string resourceForInsert)
        {
            try
            {
                var res = new ResourceDictionary();
                res.Source = new Uri(resourceForInsert, UriKind.Relative);
                var targetRes = Application.Current.Resources.MergedDictionaries.Where(d => d.Source != null && d.Source.OriginalString.StartsWith(resourceForRemove)).FirstOrDefault();
                if (targetRes != null)
                {
                    var index = Application.Current.Resources.MergedDictionaries.IndexOf(targetRes);
                    Application.Current.Resources.MergedDictionaries.Remove(targetRes);
                    // Inserting at the old index keeps the lookup order of the other merged
                    // dictionaries unchanged.
                    Application.Current.Resources.MergedDictionaries.Insert(index, res);
                }
                else
                {
                    // With no existing match, the new dictionary is appended last.
                    Application.Current.Resources.MergedDictionaries.Add(res);
                }
            }
            catch (Exception ex)
            {
                Logging.AddLogToFile($"{DateTime.Now.ToString()} - Ошибка при изменении ресурсов: {ex.Message.ToString() + "|" + ex.StackTrace}{Environment.NewLine}");
            }
        }
    }
}
