/*
 * Edits a DataItem in place: the item is the DataContext, so bindings write straight into the
 * object, and OK or Cancel only sets DialogResult and closes, leaving the caller to decide whether
 * to keep the item.
 */
using System.Windows;
using System.Windows.Input;

namespace ConfigureStatusMonitorServer
{
    /// <summary>
    /// Interaction logic for EditDataItemWindow.xaml
    /// </summary>
    public partial class EditDataItemWindow : Window
    {
        public ICommand CancelCommand { get; private set; }
        public ICommand OkCommand { get; private set; }

        public EditDataItemWindow(DataItem viewModel)
        {
            DataContext = viewModel;
            CancelCommand = new RelayCommand(() =>
            {
                DialogResult = false;
                Close();
            });
            OkCommand = new RelayCommand(() =>
            {
                DialogResult = true;
                Close();
            });
            InitializeComponent();
        }
    }
}
