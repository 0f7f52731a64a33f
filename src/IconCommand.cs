/*
 * Implements ICommand with delegates. CanExecute returns true for a null parameter without calling
 * the predicate, and otherwise uses the predicate, or true if none was given. CanExecuteChanged
 * forwards to CommandManager.RequerySuggested, so WPF re-queries the command on its own.
 */
using System;
using System.Windows.Input;

namespace MetroGraphicsPackage
{
    public class IconCommand:ICommand
    {
        private Action<object> _execute;
        private Predicate<object> _canexecute;
        public IconCommand(Action<object> execute,Predicate<object> canexecute)
        {
            _execute = execute;
            _canexecute = canexecute;
        }
        /// <summary>
        /// Passes a null predicate, so CanExecute is always true for this form.
        /// </summary>
        public IconCommand(Action<object> execute)
            : this(execute,null)
        {
            _execute = execute;
        }
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            if (parameter == null)
                return true;
            return _canexecute == null || _canexecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion
    }
}
