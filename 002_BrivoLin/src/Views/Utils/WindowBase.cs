/*
 * A base window that links a WPF window to its DataContext view model through optional interfaces.
 * IWindowVM is told about load and close, IConfirmOnExitVM can veto OK and Cancel, and
 * IModelessWindowVM hears about visibility changes. The button handlers route to the overridable
 * OkClicked and CancelClicked, which set DialogResult and close. The cancelConfirmed field carries
 * the fact that Cancel already asked for confirmation into OnClosing, so the question is asked
 * once. ShowExternalUI is a bindable trigger: it calls ExternalUICallback with the native window
 * handle and stores the int it returns in ExternalUIResult.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using BrivoLin.ViewModels;
using BrivoLin.ViewModels.Interfaces;
using BrivoLin.ViewModels.Utils;

namespace BrivoLin.Views.Utils
{
   public class WindowBase : Window
   {
      #region  attributes

      public static readonly DependencyProperty ExternalUIParamProperty = DependencyProperty.Register("ExternalUIParam", typeof(object), typeof(WindowBase), new PropertyMetadata(null));

      /// <summary>
      /// Setting it true calls ExternalUICallback synchronously, after which the callback resets it
      /// to false. Without a callback it stays true, so setting true again raises no further call.
      /// </summary>
      public static readonly DependencyProperty ShowExternalUIProperty = DependencyProperty.Register("ShowExternalUI", typeof(bool), typeof(WindowBase), new UIPropertyMetadata(false, new PropertyChangedCallback(OnShowExternalUIChanged)));

      public static readonly DependencyProperty ExternalUIResultProperty = DependencyProperty.Register("ExternalUIResult", typeof(int), typeof(WindowBase), new UIPropertyMetadata(0));

      /// <summary>
      /// Set by CancelClicked before the window closes and reset by the next OnClosing, so the
      /// cancel confirmation is not asked twice.
      /// </summary>
      private bool cancelConfirmed;

      #endregion

      #region construction

      public WindowBase()
      {
         Loaded += new RoutedEventHandler(Window_Loaded);
         IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnWindowVisibilityChanged);
      }

      /// <summary>
      /// A null view model is rejected; the parameterless constructor has already wired Loaded and
      /// IsVisibleChanged.
      /// </summary>
      public WindowBase(WindowVM viewModel)
         : this()
      {
         if (viewModel == null)
         {
            throw new ArgumentNullException("viewModel");
         }

         DataContext = viewModel;
      }

      #endregion

      #region properties

      /// <summary>
      /// Receives the native handle and ExternalUIParam; its return value becomes ExternalUIResult.
      /// </summary>
      public Func<IntPtr, object, int> ExternalUICallback
      {
         get;
         set;
      }

      public object ExternalUIParam
      {
         get
         {
            return GetValue(ExternalUIParamProperty);
         }

         set
         {
            SetValue(ExternalUIParamProperty, value);
         }
      }

      public int ExternalUIResult
      {
         get
         {
            return (int)GetValue(ExternalUIResultProperty);
         }

         set
         {
            SetValue(ExternalUIResultProperty, value);
         }
      }

      /// <summary>
      /// Show application specific UI from within window on XAML.
      /// </summary>
      public bool ShowExternalUI
      {
         get
         {
            return (bool)GetValue(ShowExternalUIProperty);
         }
         set
         {
            SetValue(ShowExternalUIProperty, value);
         }
      }

      #endregion

      #region public methods

      /// <summary>
      /// OnShowExternalUI changed callback hook. It calls method provided by user directly unless the 
      /// callback is NULL.
      /// </summary>
      /// <param name="s">Object whos prop has been changed.</param>
      /// <param name="e">Event args.</param>
      public static void OnShowExternalUIChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
      {
         WindowBase thiz = s as WindowBase;
         bool newValue = (bool)e.NewValue;
         bool oldValue = (bool)e.OldValue;
         // Ignores resets to false, including the one made below, and repeated true values.
         if (newValue == false || newValue == oldValue)
         {
            // discard this event
            return;
         }

         if (thiz.ExternalUICallback != null)
         {
            // The handle is zero until the window's native source has been created, for example
            // before the window is first shown.
            var windowHandle = new WindowInteropHelper(thiz).Handle;
            thiz.ExternalUIResult = thiz.ExternalUICallback(windowHandle, thiz.ExternalUIParam);
            // The reset re-enters this method with false, which returns at once, and readies the
            // property for the next request.
            thiz.ShowExternalUI = false;
         }
      }

      #endregion

      #region protected methods

      protected override void OnClosing(CancelEventArgs e)
      {
         // handle non-modal windows, modal windows must handle closing and cancel logic themselfs.
         bool alreadyConfirmed = cancelConfirmed;
         // Consumed at once, so a close that is later vetoed or requested again asks for
         // confirmation again.
         cancelConfirmed = false;
         // Confirmation applies only to a close without a positive result: DialogResult null
         // (title bar, Close from code) or false. After CancelClicked has already confirmed,
         // alreadyConfirmed is true and nothing is asked.
         if (!alreadyConfirmed && (DialogResult == null || DialogResult == false))
         {
            if (DataContext is IConfirmOnExitVM && !(DataContext as IConfirmOnExitVM).ConfirmOnCancel())
            {
               e.Cancel = true;
               return;
            }
         }

         RaiseClosingEvent(e);
      }

      /// <summary>
      /// This protected method exists to be accessible from subscribers of OnClosing event.
      /// </summary>
      /// <param name="e">Cancel event args.</param>
      protected void RaiseClosingEvent(CancelEventArgs e)
      {
         // Lets an override of OnClosing skip this class's confirmation and still raise the
         // Closing event.
         base.OnClosing(e);
      }

      protected override void OnClosed(EventArgs e)
      {
         if (DataContext is IWindowVM)
         {
            // A modeless window reports its ModelessDialogResult; a DialogResult that was never
            // set counts as false.
            bool dlgRes = this is ModelessWindowBase modeless ? modeless.ModelessDialogResult : (bool)(DialogResult.HasValue == false ? false : DialogResult);
            (DataContext as IWindowVM).OnWindowClosed(dlgRes);
         }

         base.OnClosed(e);
      }

      protected void Window_Loaded(object sender, RoutedEventArgs e)
      {
         OnLoaded();
      }

      /// <summary>
      /// Virtual so subclasses can extend the load step; an override that skips base loses the
      /// IWindowVM notification.
      /// </summary>
      protected virtual void OnLoaded()
      {
         if (DataContext is IWindowVM)
         {
            (DataContext as IWindowVM).OnWindowLoaded();
         }
      }

      protected void OnOkButton_Click(object sender, RoutedEventArgs e)
      {
         OkClicked();
      }

      /// <summary>
      /// A false ConfirmOnOK leaves the window open with DialogResult untouched; otherwise
      /// DialogResult true makes OnClosing skip the cancel confirmation.
      /// </summary>
      protected virtual void OkClicked()
      {
         if (DataContext is IConfirmOnExitVM)
         {
            IConfirmOnExitVM confirmVM = DataContext as IConfirmOnExitVM;
            if (!confirmVM.ConfirmOnOK())
            {
               return;
            }
         }

         DialogResult = true;
         Close();
      }

      protected void OnCancelButton_Click(object sender, RoutedEventArgs e)
      {
         CancelClicked();
      }

      /// <summary>
      /// Hides without closing, so no confirmation or close notification runs; IsVisibleChanged
      /// still reports false to an IModelessWindowVM.
      /// </summary>
      protected void OnHideButton_Click(object sender, RoutedEventArgs e)
      {
         Hide();
      }

      protected virtual void CancelClicked()
      {
         if (DataContext is IConfirmOnExitVM)
         {
            IConfirmOnExitVM confirmVM = DataContext as IConfirmOnExitVM;
            if (!confirmVM.ConfirmOnCancel())
            {
               return;
            }
         }

         // Set before DialogResult because assigning DialogResult on a dialog window starts
         // closing it, and OnClosing must already see the flag.
         cancelConfirmed = true;
         DialogResult = false;
         Close();
      }

      protected void OnWindowVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
      {
         if (DataContext is IModelessWindowVM)
         {
            // Reads the sender's Visibility rather than the event value; Hidden and Collapsed both
            // map to false.
            Visibility v = (sender as UIElement).Visibility;
            bool res = false;
            if (v == Visibility.Visible)
            {
               res = true;
            }

            (DataContext as IModelessWindowVM).OnWindowVisibilityChanged(res);
         }
      }
      #endregion
   }
}
