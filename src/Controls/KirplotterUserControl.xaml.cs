using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using TalnoNor.Model.Kirplotter;

namespace TalnoNor.Controls
{
    /// <summary>
    /// Hops of a network diagnostic: a table, and their chart while ToggleGraph is checked.
    /// </summary>
    public partial class KirplotterUserControl : UserControl
    {
        public KirplotterUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the nodes in the table and, all visible, in the chart. The live view shows the last
        /// 100 s of the chart; a saved report passes false to show its whole range.
        /// </summary>
        public void InitializeAllNodes(ObservableCollection<NetworkNode> nodes, bool isSize100ScaleView = true)
        {
            foreach (NetworkNode node in nodes ?? Enumerable.Empty<NetworkNode>())
                node.IsChartVisible = true;
            ListViewNodes.ItemsSource = nodes;
            ChartNodes.InitializeAllNodes(nodes, isSize100ScaleView);
        }

        /// <summary>
        /// Right click on a row: the chart's menu (copy, show graph) for the selected rows.
        /// </summary>
        private void ListViewNodes_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            NetworkNode node = ListViewNodes.SelectedItem as NetworkNode;
            if (node != null)
            {
                ChartNodes.ShowMenu(node, ListViewNodes.SelectedItems.Cast<object>().ToList());
            }
        }
    }
}
