using System;
using System.Windows.Input;

namespace Brimeto.Ribbon._3DMeasure
{
    /// <summary>
    /// CanExecute is always true, and the CanExecuteChanged accessors drop every handler, so WPF
    /// never disables a bound control. A null action only fails when Execute runs.
    /// </summary>
    class SimpleRelayCommand : ICommand
    {
        private Action<object> _action;

        public SimpleRelayCommand(Action<object> action)
        {
            _action = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public void Execute(object parameter)
        {
            _action(parameter);
        }
    }
}
