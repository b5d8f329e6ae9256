/*
 * Provides an attached FormattedText property that fills a TextBlock with inline content built
 * from an HTML string. Setting the property calls FormattedTextPropertyChanged, which converts the
 * HTML to XAML and renames the FlowDocument root to Span. It also strips paragraph markup so the
 * text can be loaded as inline content. It then hooks the hyperlinks through VisualEnumerable and
 * moves the Span's inlines into the TextBlock. Errors go to the log file instead of being raised.
 */
using HTMLConverter;
using TalnoNor.Manager;

namespace TalnoNor.Extensions
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Markup;
    using System.Text.RegularExpressions;
    using System.Text;

    public class TextBlockExtension
    {
        #region FormattedText

        /// <summary>
        /// AffectsMeasure makes layout measure the TextBlock again after its text changes.
        /// </summary>
        public static readonly DependencyProperty FormattedTextProperty = DependencyProperty.RegisterAttached(
                                                                                                                "FormattedText",
                                                                                                                typeof(string),
                                                                                                                typeof(TextBlockExtension),
                                                                                                                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure, FormattedTextPropertyChanged));
        public static void SetFormattedText(DependencyObject obj, string value)
        {
            obj.SetValue(FormattedTextProperty, value);
        }

        public static string GetFormattedText(DependencyObject obj)
        {
            return (string)obj.GetValue(FormattedTextProperty);
        }

        static void FormattedTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // On elements other than a TextBlock, the property value is stored but has no
                // effect.
                if ((d is TextBlock) == false)
                    return;

                TextBlock tb = (TextBlock)d;
                string html = e.NewValue as string;

                // Old inlines are removed first, so a null value leaves the TextBlock empty.
                tb.Inlines.Clear();

                if (html != null)
                {
                    // Renaming the root makes XamlReader produce a Span, whose inlines can be
                    // moved into a TextBlock.
                    var output = HtmlToXamlConverter.ConvertHtmlToXaml(html, true).Replace("FlowDocument", "Span");

                    //  strip all xml tags from "par", Im sure there is a better way but I couldnt find one yet :(
                    output = Regex.Replace(output, "<Paragraph>", string.Empty);
                    output = Regex.Replace(output, "</Paragraph>", string.Empty);

                    //  strip all empty paragraph tags
                    output = Regex.Replace(output, "<Paragraph />", string.Empty);
                    output = Regex.Replace(output, "<Paragraph />", string.Empty);
                    // Also removes paragraphs that contain only whitespace.
                    output = Regex.Replace(output, "<Paragraph>\\s*?</Paragraph>", string.Empty);

                    output = Regex.Replace(output, "<Paragraph><LineBreak />", "<Paragraph>");
                    output = Regex.Replace(output, "<LineBreak /></Paragraph>", "</Paragraph>");

                    output = Regex.Replace(output, "<Paragraph>(<(Run|LineBreak) />\\s)*?</Paragraph>", string.Empty);

                    output = Regex.Replace(output, "<Paragraph><Run> </Run></Paragraph>", string.Empty);

                    // The XAML text is encoded as UTF-8 bytes so that XamlReader.Load can read it
                    // from a stream.
                    using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(output)))
                    {
                        var result = XamlReader.Load(ms) as Span;
                        // Handlers are attached on the loaded Span's logical tree, before its
                        // inlines move into the TextBlock.
                        VisualEnumerable.SubscribeToAllHyperlinks(result);
                        // ToList takes a copy first, because adding an inline to the TextBlock
                        // removes it from the Span and would change the collection while it is
                        // being enumerated.
                        tb.Inlines.AddRange(result.Inlines.ToList<Inline>());
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure after the clear leaves the TextBlock empty, and the message and stack
                // trace are appended to the log file.
                Logging.AddLogToFile($"{DateTime.Now.ToString()} - Ошибка при генерации ссылок в сообщениях : {ex.Message.ToString() + "|" + ex.StackTrace}" + Environment.NewLine);
            }
          
        }
        #endregion
    }
}
