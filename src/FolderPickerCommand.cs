/*
 * Opens a folder browser, preselected to the parameter when it is a string, and hands the chosen
 * path to the callback only when the user confirms with OK; the command can always execute.
 */
using System;
using System.Windows.Forms;
using System.Windows.Input;

namespace ConfigureStatusMonitorServer
{
    internal class FolderPickerCommand : ICommand
    {
        private Action<string> ActionToExecuteAfter;

        public FolderPickerCommand(Action<string> actionToExecuteAfter)
        {
            ActionToExecuteAfter = actionToExecuteAfter;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A non-string parameter becomes null, so no folder is preselected.
            var stringParameter = parameter as string;
            var folderBrowserDialog = new FolderBrowserDialog { SelectedPath = stringParameter };

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                ActionToExecuteAfter?.Invoke(folderBrowserDialog.SelectedPath);
            }
        }
    }
}
