using System.Linq.Expressions;
using System.Windows;
using BrivoLin.Utils;
using BrivoLin.ViewModels.Interfaces;

namespace BrivoLin.ViewModels
{
    /// <summary>
    /// View model for Modal dialog.
    /// </summary>
    /// <example>
    /// Fill in dlg.Tittle, dlg.Message, dlg.Image and dlg.DialogResult,
    /// OK and Cancel messages are hard coded in this VM.
    /// </example>
    public class ModalDlgVM : WindowVM, IModalDlgVM
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ModalDlgVM()
            : base()
        {
            // Close always executes; OK close asks the overridable CanExecuteOKCloseCOmmand.
            this.CloseCommand = new RelayCommand(
                param => this.CloseCommandExecute());

            this.CloseOKCommand = new RelayCommand
            (
                param => this.OKCloseCommandExecute(),
                param => this.CanOKCloseCommandExecute()
            );

            this.CheckBoxVisible = false;

            this.DoNotShowAnymore = false;

            // No icon until the caller sets one.
            this.Image = MessageBoxImage.None;
        }

        #region Public API

        /// <summary>
        /// CheckBox visibility flag - Do Not Show Anymore - for this dialog.
        /// </summary>
        public bool CheckBoxVisible
        {
            get;
            set;
        }

        /// <summary>
        /// MessageBox working simulation - dialog result enum member
        /// </summary>
        public int DialogResult
        {
            get;
            set;
        }

        /// <summary>
        /// CheckBox Do NOT Show Anymore state.
        /// </summary>
        public bool DoNotShowAnymore
        {
            get;
            set;
        }

        public bool ExecuteShowExternalUI
        {
            get
            {
                return this.PropertyValue(() => ExecuteShowExternalUI);
            }

            set
            {
                this.SetPropertyValue(() => ExecuteShowExternalUI, value);
            }
        }

        /// <summary>
        /// Dlg open/close flag.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return this.PropertyValue(() => IsOpen);
            }

            set
            {
                // Opening a closed dialog resets DialogResult to 0, so a result left from the last
                // showing cannot leak into this one. Setting true while already open keeps the
                // result.
                if (IsOpen == false)
                {
                    if (value)
                    {
                        this.DialogResult = 0;
                    }
                }

                // Setting IsOpen to false is the close signal for the view; results are set before
                // it so listeners see them.
                this.SetPropertyValue(() => IsOpen, value);
            }
        }

        /// <summary>
        /// Message image.
        /// </summary>
        public MessageBoxImage Image
        {
            get
            {
                return this.PropertyValue(() => Image);
            }

            set
            {
                this.SetPropertyValue(() => Image, value);
            }
        }

        /// <summary>
        /// Message.
        /// </summary>
        public string Message
        {
            get
            {
                return this.PropertyValue(() => Message);
            }

            set
            {
                this.SetPropertyValue(() => Message, value);
            }
        }

        /// <summary>
        /// Dlg tittle.
        /// </summary>
        public string Tittle
        {
            get
            {
                return this.PropertyValue(() => Tittle);
            }

            set
            {
                this.SetPropertyValue(() => Tittle, value);
            }
        }

        /// <summary>
        /// Host window.
        /// </summary>
        public Window HostWindow
        {
            get;
            set;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Close dlg with closing parameters.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Close dlg with closing parameters.
        /// </summary>
        public RelayCommand CloseOKCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Execute close with OK command.
        /// </summary>
        protected virtual void ExecuteOKCloseCommand()
        {
            // The result is written before IsOpen changes so a listener on IsOpen reads 1 for OK.
            DialogResult = 1;
            IsOpen = false;
        }

        /// <summary>
        /// Can execute close with OK command.
        /// </summary>
        protected virtual bool CanExecuteOKCloseCOmmand()
        {
            return true;
        }


        /// <summary>
        /// Execute close command.
        /// </summary>
        protected virtual void ExecuteCloseCommand()
        {
            // Plain close reports 2; OK reports 1 and an unanswered dialog stays at 0.
            DialogResult = 2;
            IsOpen = false;
        }

        #endregion

        #region Private

        /// <summary>
        /// Close command implementation.
        /// </summary>
        private void CloseCommandExecute()
        {
            this.ExecuteCloseCommand();
        }

        /// <summary>
        /// OK close command implementation.
        /// </summary>
        private void OKCloseCommandExecute()
        {
            this.ExecuteOKCloseCommand();
        }

        /// <summary>
        /// OK close can execute implementation.
        /// </summary>
        /// <returns></returns>
        private bool CanOKCloseCommandExecute()
        {
            return this.CanExecuteOKCloseCOmmand();
        }
        #endregion
    }
}
