/*
 * Base for window view models. It tracks whether the window is in use through the notifying InUse
 * property and records interrupts raised by InterruptCommand. Loading sets InUse and clears
 * Interrupted, and closing clears InUse. An interrupt sets Interrupted, stores a numeric id and
 * calls InterruptExecutedAction.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BrivoLin.Utils;
using BrivoLin.ViewModels.Interfaces;
using BrivoLin.ViewModels.Utils;

namespace BrivoLin.ViewModels
{
    public class WindowVM : VMBase, IWindowVM, IRestorableVM, IInterruptableWindowVM
    {
        public WindowVM()
            : base()
        {
            // VMBase's constructor sets InUse to true; this resets it so the window counts as in
            // use only once it is loaded.
            InUse = false;

            Interrupted = false;

            InterruptCommand = new RelayCommand(param =>
            {
                ExecuteInterruptCommand(param);
            },
            param =>
            {
                // can interrupt command be executed?
                return true;
            });
        }

        #region IInterruptableWindow implementation

        public ICommand InterruptCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Plain auto-property, like Interrupted, so changes to it raise no PropertyChanged, unlike
        /// InUse.
        /// </summary>
        public int InterruptId
        {
            get;
            set;
        }

        /// <summary>
        /// Interrupted occured flag
        /// </summary>
        public bool Interrupted
        {
            get;
            set;
        }

        public Action<object> InterruptExecutedAction { get; set; }

        #endregion

        #region IWindow implementation

        /// <summary>
        /// when OnWindowClosed set to false
        /// </summary>
        public virtual void OnWindowClosed(bool result)
        {
            InUse = false;
        }

        /// <summary>
        /// Raises on window loaded event
        /// </summary>
        public virtual void OnWindowLoaded()
        {
            InUse = true;
            Interrupted = false;
        }

        #endregion
                
        #region IRestorableVM Implementation

        /// <summary>
        /// Hands the restore to the given VMState; a null state throws NullReferenceException.
        /// </summary>
        public virtual void ApplyRestorableState(VMState state)
        {
            // do general state import/export
            state.ApplyTo(this);
        }

        public VMState GetRestorableState()
        {
            // do general state import/export
            return new VMState(this);
        }

        #endregion       

        #region Implemantation

        /// <summary>
        /// Desides which action should be taken when the InterruptCommand is called.
        /// </summary>
        /// <param name="param"></param>
        public void ExecuteInterruptCommand(object param)
        {
            Interrupted = true;

            int commandID = 0;

            // The parameter is parsed from its ToString. Example: "3" or the int 3 sets
            // InterruptId to 3, while null or "abc" leaves the previous id in place.
            if (param != null && Int32.TryParse(param.ToString(), out commandID))
            {
                InterruptId = commandID;                
            }

            if (InterruptExecutedAction != null)
            {
                // The action receives null, not the command parameter, so the id has to be read
                // from InterruptId.
                InterruptExecutedAction.Invoke(null);
            }

        }

        #endregion
    }
}
