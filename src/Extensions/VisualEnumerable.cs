/*
 * Walks WPF visual and logical trees lazily and wires up hyperlinks so web links open. Both walks
 * are recursive iterators that yield each node and then its descendants, depth first.
 * SubscribeToAllHyperlinks uses the logical walk to attach HyperLink_RequestNavigate. That handler
 * passes http, https and mailto addresses to Process.Start and marks each request as handled.
 */
using System.Windows.Media;

namespace TalnoNor.Extensions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Navigation;

    public static class VisualEnumerable
    {
        // use: foreach (Button b in someVisual.GetVisualOfType<Button>())
        public static IEnumerable<T> GetVisualOfType<T>(this DependencyObject element)
        {
            // Accepts T itself or any class derived from it. An interface as T matches nothing,
            // because IsSubclassOf follows base classes only.
            return GetVisualTree(element).Where(t => t.GetType() == typeof(T) || t.GetType().IsSubclassOf(typeof(T))).Cast<T>();
        }

        //This returns all the visuals in an enumerable that you can enumerate
        public static IEnumerable<DependencyObject> GetVisualTree(this DependencyObject element)
        {
            // The root element itself is never yielded, only its descendants.
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                yield return child;
                foreach (DependencyObject subChild in GetVisualTree(child))
                    yield return subChild;
            }
        }

        public static IEnumerable<DependencyObject> GetLogicalTree(DependencyObject root)
        {
            // OfType skips logical children that are not DependencyObjects, such as plain strings.
            foreach (DependencyObject child in LogicalTreeHelper.GetChildren(root).OfType<DependencyObject>())
            {
                yield return child;
                foreach (DependencyObject descendant in GetLogicalTree(child))
                    yield return descendant;
            }
        }

        public static void SubscribeToAllHyperlinks(DependencyObject element)
        {
            try
            {
                // The logical walk is used because a Hyperlink inside a Span is a content element,
                // not a Visual, so a visual walk would not reach it.
                foreach (var h in GetLogicalTree(element).OfType<Hyperlink>())
                    h.RequestNavigate += HyperLink_RequestNavigate;
            }
            catch
            {
            }
        }

        static void HyperLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                if (IsWebLink(e.Uri))
                    Process.Start(e.Uri.ToString());
                // Handled is set even for links that are not opened, so other schemes are neither
                // launched here nor handled further.
                e.Handled = true;
            }
            catch
            {
            }
        }

        private static bool IsWebLink(Uri uri)
        {
            // A relative link such as "page.html" fails IsAbsoluteUri; absolute links pass only
            // with the http, https or mailto scheme.
            return uri != null && uri.IsAbsoluteUri &&
                   (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeMailto);
        }
    }
}
