/*
 * Adapts a parameterless action to ICommand so WPF bindings can invoke it; the command always
 * reports itself executable.
 */
using System;
using System.Windows.Input;

namespace ConfigureStatusMonitorServer
{
    /// <summary>
    /// Runs the given action; it can always execute.
    /// </summary>
    internal class RelayCommand : ICommand
    {
        private Action ActionToExecute;

        public RelayCommand(Action actionToExecute)
        {
            ActionToExecute = actionToExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A command built with a null action does nothing when executed, and the command
            // parameter is ignored.
            ActionToExecute?.Invoke();
        }
    }
}
