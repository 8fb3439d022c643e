/*
 * A window that closes without a dialog result of its own, recording the outcome in
 * ModelessDialogResult and running the optional OkAction or CancelAction after Close returns. The
 * OK paths set the result true, mark OkActionExecuted, close and then call OkAction. The cancel
 * paths mark CancelActionExecuted, close and call CancelAction only if the close was not vetoed.
 * OnClosing asks an IConfirmOnExitVM for confirmation when the result is false, and on a veto it
 * clears CancelActionExecuted. OnClosed runs CancelAction for a window closed any other way, when
 * both actions are set and neither has run.
 */
using System.ComponentModel;
using System;
using System.Windows;
using BrivoLin.ViewModels.Interfaces;
using BrivoLin.Utils;

namespace BrivoLin.Views.Utils
{
   public class ModelessWindowBase : WindowBase
   {
      #region constructors

      public ModelessWindowBase()
      {
         ModelessDialogResult = false;

         CancelCommand = new RelayCommand(
            (param) =>
            {
               if (CancelAction != null)
               {
                  CancelActionExecuted = true;
                  Close();
                  // Close runs OnClosing at once; a veto there clears CancelActionExecuted, the
                  // window stays open and CancelAction is skipped.
                  if (CancelActionExecuted)
                  {
                     CancelAction(null);
                  }
               }
            });

         OkCommand = new RelayCommand(
            (param) =>
            {
               if (OkAction != null)
               {
                  // With the result already true, OnClosing asks no confirmation, and OkAction
                  // runs after Close returns.
                  ModelessDialogResult = true;
                  OkActionExecuted = true;
                  Close();
                  OkAction(null);
               }
            });
      }
      #endregion

      #region properties

      public Action<object> CancelAction
      {
         get;
         set;
      }

      public RelayCommand CancelCommand
      {
         get;
         private set;
      }

      public Action<object> OkAction
      {
         get;
         set;
      }

      /// <summary>
      /// Gets View OK (positive) command.
      /// </summary>
      public RelayCommand OkCommand
      {
         get;
         private set;
      }

      public bool ModelessDialogResult
      {
         get;
         set;
      }

      public bool OkActionExecuted
      {
         get;
         set;
      }

      public bool CancelActionExecuted
      {
         get;
         set;
      }
      #endregion
      #region public methods

      /// <summary>
      /// Sets the result that OnClosing checks and that WindowBase.OnClosed reports to an
      /// IWindowVM, then closes.
      /// </summary>
      public void CloseWithResult(bool result)
      {
         ModelessDialogResult = result;
         Close();
      }
      #endregion

      #region protected methods
      protected override void OkClicked()
      {
         if (DataContext is IConfirmOnExitVM)
         {
            IConfirmOnExitVM confirmVM = DataContext as IConfirmOnExitVM;
            if (!confirmVM.ConfirmOnOK())
            {
               return;
            }
         }

         ModelessDialogResult = true;
         if (OkAction != null)
         {
            OkActionExecuted = true;
            Close();
            OkAction(null);
         }
         else
         {
            Close();
         }
      }

      protected override void CancelClicked()
      {
         ModelessDialogResult = false;
         if (CancelAction != null)
         {
            CancelActionExecuted = true;
            Close();
            if (CancelActionExecuted)
            {
               CancelAction(null);
            }
         }
         else
         {
            Close();
         }
      }

      protected override void OnClosing(CancelEventArgs e)
      {
         // Only a negative outcome needs confirmation. On a veto the cancel flag is cleared, so
         // the caller's pending CancelAction is skipped and a later close can still run it from
         // OnClosed.
         if (ModelessDialogResult == false)
         {
            if (DataContext is IConfirmOnExitVM && !(DataContext as IConfirmOnExitVM).ConfirmOnCancel())
            {
               CancelActionExecuted = false;
               e.Cancel = true;
               return;
            }
         }

         // Calls Window.OnClosing directly, so WindowBase's own confirmation logic does not run a
         // second time.
         RaiseClosingEvent(e);
      }

      protected override void OnClosed(EventArgs e)
      {
         // Covers closes that bypass the commands, such as the title bar close button: with both
         // actions set and neither run, the close counts as a cancel.
         if (OkActionExecuted == false && OkAction != null && CancelActionExecuted == false && CancelAction != null)
         {
            CancelActionExecuted = true;
            CancelAction(null);
         }

         base.OnClosed(e);
      }
      #endregion
   }
}
