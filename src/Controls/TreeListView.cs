/*
 * Extends TreeView with two dependency properties, a GridViewColumnCollection and a column-reorder
 * flag, and keys its default style to this class. The code itself only stores these values.
 */
using System.Windows;
using System.Windows.Controls;

namespace TalnoNor.Controls
{
    public class TreeListView : TreeView
    {
        public static readonly DependencyProperty AllowsColumnReorderProperty =
            DependencyProperty.Register(nameof(AllowsColumnReorder), typeof(bool),
                typeof(TreeListView), new UIPropertyMetadata(false));

        /// <summary>
        /// The registered default is null, but the constructor gives each instance its own
        /// collection, so instances never share one default collection object.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register(nameof(Columns), typeof(GridViewColumnCollection),
                typeof(TreeListView), new UIPropertyMetadata(null));

        static TreeListView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListView),
                new FrameworkPropertyMetadata(typeof(TreeListView)));
        }

        public TreeListView()
        {
            Columns = new GridViewColumnCollection();
        }

        public GridViewColumnCollection Columns
        {
            get { return (GridViewColumnCollection)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public bool AllowsColumnReorder
        {
            get { return (bool)GetValue(AllowsColumnReorderProperty); }
            set { SetValue(AllowsColumnReorderProperty, value); }
        }
    }
}
