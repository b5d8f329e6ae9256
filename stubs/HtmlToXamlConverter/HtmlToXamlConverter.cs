// Stand-in for the HTML-to-XAML converter (namespace HTMLConverter) that TextBlockExtension calls; no registry serves it.
// It converts b/strong, i/em, br, a href and p; other tags are dropped, their text kept. No window text uses FormattedText.
using System.Collections.Generic;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace HTMLConverter
{
    public static class HtmlToXamlConverter
    {
        public static string ConvertHtmlToXaml(string html, bool asFlowDocument)
        {
            // Its one caller asks for a FlowDocument.
            var xaml = new StringBuilder("<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"><Paragraph>");
            var open = new Stack<string>();
            foreach (Match m in Regex.Matches(html, @"<(/?)(\w+)([^>]*)>|[^<]+|<"))
            {
                if (!m.Groups[2].Success)
                {
                    xaml.Append("<Run>" + SecurityElement.Escape(WebUtility.HtmlDecode(m.Value)) + "</Run>");
                    continue;
                }
                var tag = m.Groups[2].Value.ToLowerInvariant();
                var closing = m.Groups[1].Value == "/";
                var element = tag == "b" || tag == "strong" ? "Bold" : tag == "i" || tag == "em" ? "Italic" : tag == "a" ? "Hyperlink" : null;
                if (tag == "br")
                {
                    xaml.Append("<LineBreak />");
                }
                else if (tag == "p" && closing)
                {
                    Close(xaml, open, null);
                    xaml.Append("</Paragraph><Paragraph>");
                }
                else if (element != null && closing)
                {
                    Close(xaml, open, element);
                }
                else if (element != null)
                {
                    var href = Regex.Match(m.Groups[3].Value, "href\\s*=\\s*[\"']([^\"']*)[\"']", RegexOptions.IgnoreCase);
                    xaml.Append("<" + element + (tag == "a" && href.Success ? " NavigateUri=\"" + SecurityElement.Escape(WebUtility.HtmlDecode(href.Groups[1].Value)) + "\"" : "") + ">");
                    open.Push(element);
                }
            }
            Close(xaml, open, null);
            return xaml + "</Paragraph></FlowDocument>";
        }

        // Closes the open elements down to the given one (all of them for null); a closing tag with no opening one is dropped.
        private static void Close(StringBuilder xaml, Stack<string> open, string element)
        {
            if (element != null && !open.Contains(element))
                return;
            while (open.Count > 0)
            {
                var last = open.Pop();
                xaml.Append("</" + last + ">");
                if (last == element)
                    return;
            }
        }
    }
}
