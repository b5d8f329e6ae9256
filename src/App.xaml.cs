using System.Windows;

namespace TalnoNor
{
    /// <summary>
    /// Starts MainWindow (StartupUri) with the start dictionaries of App.xaml merged.
    /// </summary>
    public partial class App : Application
    {
    }
}
