/*
 * Builds the view, binds it to a new MainViewModel, and closes the window when the finish button
 * is clicked.
 */
using System.Windows;

namespace ConfigureStatusMonitorServer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainViewModel();
        }

        private void FinishButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
