/*
 * A toggle button subclass that adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace TalnoNor.Controls
{
    public class TreeListViewExpander : ToggleButton
    {
        public TreeListViewExpander()
        {
        }


    }
}
