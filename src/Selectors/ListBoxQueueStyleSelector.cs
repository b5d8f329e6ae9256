/*
 * Chooses one of two styles for each ListBox item. The item directly above the selected one gets
 * the style without a separator, and every other item gets the separator style. Missing
 * containers, other container types and any exception also lead to the separator style.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TalnoNor.Selectors
{
    public class ListBoxQueueStyleSelector : StyleSelector
    {
        public Style ItemWithSeparatorStyle
        {
            get; set;
        }
        public Style ItemWithOutSeparatorStyle
        {
            get; set;
        }

        ListBox LBox { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            try
            {
                ListBoxItem listBoxItem = container as ListBoxItem;
                if (listBoxItem != null)
                {
                    // The ListBox is found once from the first container and cached, so one
                    // selector instance serves one ListBox.
                    if (LBox == null)
                    {
                        LBox = VisualTreeFinder.FindParent<ListBox>(listBoxItem);
                    }

                    // Example: with SelectedIndex 3, only Items[2] gets the no-separator style,
                    // and with SelectedIndex 0 or -1 every item gets the separator style. The ==
                    // check compares references.
                    if (LBox != null && LBox.SelectedIndex - 1 >= 0)
                    {
                        if (LBox.Items[LBox.SelectedIndex - 1] == item)
                        {
                            return ItemWithOutSeparatorStyle;
                        }
                    }
                    else
                    {
                        return ItemWithSeparatorStyle;
                    }
                }
            }
            catch (Exception)
            {

            }
            return ItemWithSeparatorStyle;
        }
    }
}
