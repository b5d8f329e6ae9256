using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TalnoNor.Selectors
{
    public class VisualTreeFinder
    {
        /// <summary>
        /// Depth-first search returning the first descendant of type T, or null.
        /// </summary>
        public static T GetVisualChild<T>(FrameworkElement parent) where T : Visual
        {
            if (parent == null)
            {
                return null;
            }
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                // A child that is not a FrameworkElement, such as a plain Visual, is skipped
                // with its subtree.
                FrameworkElement v = VisualTreeHelper.GetChild(parent, i) as FrameworkElement;
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// Walks up the visual tree; returns the nearest ancestor of type T, or null when none is
        /// found or the walk throws.
        /// </summary>
        public static T FindParent<T>(FrameworkElement child) where T : DependencyObject
        {
            if (child == null)
            {
                return null;
            }
            //get parent item
            T foundParent = null;
            try
            {
                DependencyObject childParentItem = VisualTreeHelper.GetParent(child);

                //we've reached the end of the tree
                while (childParentItem != null)
                {
                    //check if the parent matches the type we're looking for
                    if (childParentItem is T)
                    {
                        foundParent = childParentItem as T;
                        break;
                    }

                    childParentItem = VisualTreeHelper.GetParent(childParentItem);
                }
            }
            catch (Exception)
            {

            }
            return foundParent;
        }

        /// <summary>
        /// Like FindParent, but stops at the given listBox so that ancestors outside it are never
        /// returned.
        /// </summary>
        public static T FindParentInListBox<T>(FrameworkElement child, ListBox listBox) where T : DependencyObject
        {
            if (child == null || listBox == null)
            {
                return null;
            }
            //get parent item
            T foundParent = null;
            try
            {
                DependencyObject childParentItem = VisualTreeHelper.GetParent(child);

                //we've reached the end of the tree
                while (childParentItem != null)
                {
                    //check if the parent matches the type we're looking for
                    if (childParentItem is T)
                    {
                        foundParent = childParentItem as T;
                        break;
                    }
                    else if (childParentItem is ListBox && childParentItem == listBox)
                    {
                        break;
                    }

                    childParentItem = VisualTreeHelper.GetParent(childParentItem);
                }
            }
            catch (Exception)
            {

            }
            return foundParent;
        }

        /// <summary>
        /// Depth-first search for a T whose Name equals name; it stops on the first T that matches.
        /// </summary>
        public static T FindChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }
            T foundChild = null;
            try
            {
                int count = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    foundChild = child as T;
                    if (foundChild == null)
                    {
                        foundChild = FindChildByName<T>(child, name);
                    }
                    // A T whose name differs is dropped and not searched below, and the loop goes
                    // on with the next child; null is returned when no T has the name.
                    if (foundChild != null)
                    {
                        FrameworkElement childElement = foundChild as FrameworkElement;
                        // Name is compared case-sensitively with string.Equals.
                        if (childElement != null && childElement.Name.Equals(name))
                        {
                            break;
                        }
                        foundChild = null;
                    }
                }
            }
            catch (Exception)
            {

            }
            return foundChild;
        }
    }
}
