using System.Windows;

namespace ConfigureStatusMonitorServer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
