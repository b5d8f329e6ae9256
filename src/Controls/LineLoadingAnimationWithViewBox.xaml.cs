/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content and adds no
 * logic.
 */
using System.Windows.Controls;

namespace TalnoNor.Controls
{
    /// <summary>
    /// Interaction logic for LineLoadingAnimationWithViewBox.xaml
    /// </summary>
    public partial class LineLoadingAnimationWithViewBox : UserControl
    {
        public LineLoadingAnimationWithViewBox()
        {
            InitializeComponent();
        }
    }
}
