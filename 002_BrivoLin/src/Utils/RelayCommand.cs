/*
 * An ICommand that forwards Execute to a required delegate and CanExecute to an optional
 * predicate; a missing predicate means the command can always execute.
 */
using System;
using System.Windows.Input;

namespace BrivoLin.Utils
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> exec)
            : this(exec, null)
        {
        }

        public RelayCommand(Action<object> exec, Predicate<object> canExec)
        {
            if (exec == null)
            {
                throw new ArgumentNullException("execute");
            }

            execute = exec;
            canExecute = canExec;
        }

        /// <summary>
        /// Handlers are passed on to CommandManager.RequerySuggested, so WPF re-queries CanExecute
        /// on its own triggers and this class never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameters)
        {
            return canExecute == null ? true : canExecute(parameters);
        }

        public void Execute(object parameters)
        {
            execute(parameters);
        }
    }
}
