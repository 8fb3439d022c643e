/*
 * Shows windows owned by a shared native owner handle and keeps one VMState snapshot per view id,
 * so a view model shown again under the same id gets back the last saved state. Modal ShowWindow
 * restores or seeds the state, shows the dialog and saves only on a true result. Modeless windows
 * are handled the same way before Show, and their state is saved on close when a
 * ModelessWindowBase reports a positive result. With PreservePosition, the window placement XML is
 * cached per view id, applied at SourceInitialized and captured at Closing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using BrivoLin.ViewModels.Interfaces;
using BrivoLin.ViewModels.Utils;
using BrivoLin.ViewModels;

namespace BrivoLin.Views.Utils
{
   /// <summary>
   /// This class wraps window show services.
   /// </summary>
   public class WindowManager
   {
      #region attributes
      /// <summary>
      /// Static, unlike vmStates: positions are shared by all WindowManager instances, keyed by
      /// view id.
      /// </summary>
      private static readonly Dictionary<string, string> PositionCache = new Dictionary<string, string>();

      /// <summary>
      /// Last saved snapshot per view id; entries are replaced but never removed.
      /// </summary>
      private readonly Dictionary<string, VMState> vmStates;

      private static WindowManager instance;

      /// <summary>
      /// Holds the most recent modeless window; each window's close handler sets its own id and view
      /// model here before they are saved.
      /// </summary>
      private string modelessVmId;

      private IRestorableVM modelessVm;

      #endregion

      #region construction

      /// <summary>
      /// Public constructor: Instance hands out a lazily created shared manager, but a separately
      /// built manager keeps its own states.
      /// </summary>
      public WindowManager()
      {
         vmStates = new Dictionary<string, VMState>();
      }

      /// <summary>
      /// Gets window manager singleton instance.
      /// </summary>
      public static WindowManager Instance
      {
         get
         {
            if (instance == null)
            {
               instance = new WindowManager();
            }

            return instance;
         }
      }

      #endregion

      /// <summary>
      /// Native window set as owner of every window shown here; zero leaves windows without an
      /// owner.
      /// </summary>
      public IntPtr OwnerHandle
      {
         get;
         set;
      }

      public bool ShowWindow(Window wnd, IRestorableVM vm, string vmId)
      {
         // Restores state by default.
         return ShowWindow(wnd, vm, vmId, true);
      }

      public bool ShowWindow(Window wnd, IRestorableVM vm, string vmId, bool restoreState)
      {
         WindowInteropHelper helper = new WindowInteropHelper(wnd);
         helper.Owner = OwnerHandle;
         wnd.DataContext = vm;

         // On the first show under an id the initial state is stored, so the next show restores it
         // if this dialog does not end with OK. With restoreState false, stored state is only
         // seeded when absent and otherwise left as it is.
         if (restoreState)
         {
            if (RestoreState(vm, vmId) == false)
            {
               // init state - first time
               SaveState(vm, vmId);
            }
         }
         else if (HasStateForVm(vmId) == false)
         {
            // no state stored yet
            SaveState(vm, vmId);    // init state
         }

         // Blocks until closed; only true saves the edited state, so Cancel or a close with no
         // result leaves the previous snapshot for the next show.
         bool? dlgRes = wnd.ShowDialog();

         if (dlgRes == null)
         {
            return false;
         }
         else if ((bool)dlgRes)
         {
            SaveState(vm, vmId);
            return true;
         }
         else
         {
            return false;
         }
      }

      public bool ShowWindow(Window wnd, WindowConfiguration conf)
      {
         if (conf.PreservePosition)
         {
            // Hooked before the window is shown, so its SourceInitialized event is still ahead.
            HookPositionManagement(wnd, conf);
         }

         return ShowWindow(wnd, conf.RestorableVm, conf.ViewId, conf.RestoreState);
      }

      /// <summary>
      /// Shows without any state handling or close tracking.
      /// </summary>
      public void ShowModelessWindow(Window wnd, VMBase vm)
      {
         WindowInteropHelper helper = new WindowInteropHelper(wnd);
         helper.Owner = OwnerHandle;
         wnd.DataContext = vm;

         wnd.Show();
      }

      public void ShowModelessWindow(Window wnd, IRestorableVM vm, string vmId, bool restoreState)
      {
         WindowInteropHelper helper = new WindowInteropHelper(wnd);
         helper.Owner = OwnerHandle;
         wnd.DataContext = vm;

         modelessVm = vm;
         modelessVmId = vmId;

         if (restoreState)
         {
            if (RestoreState(vm, vmId) == false)
            {
               // init state - first time
               SaveState(vm, vmId);
            }
         }
         else if (HasStateForVm(vmId) == false)
         {
            // no state stored yet
            SaveState(vm, vmId);    // init state
         }

         wnd.Show();
         // The handler captures this call's vm and vmId for the save on close.
         wnd.Closed += (sender, args) =>
         {
            modelessVm = vm;
            modelessVmId = vmId;
            ModelessWindowClosed(sender, args);
         };
      }

      public void ShowModelessWindow(Window wnd, WindowConfiguration conf)
      {
         if (conf.PreservePosition)
         {
            HookPositionManagement(wnd, conf);
         }

         ShowModelessWindow(wnd, conf.RestorableVm, conf.ViewId, conf.RestoreState);
      }

      /// <summary>
      /// A null or empty id counts as having no state.
      /// </summary>
      public bool HasStateForVm(string vmId)
      {
         if (string.IsNullOrEmpty(vmId))
         {
            return false;
         }

         return vmStates.ContainsKey(vmId);
      }
      #region protected methods
      /// <summary>
      /// A null or empty id is a no-op, and a null snapshot from the view model keeps the previous
      /// one.
      /// </summary>
      protected void SaveState(IRestorableVM vm, string vmId)
      {
         if (string.IsNullOrEmpty(vmId))
         {
            return;
         }

         VMState state = vm.GetRestorableState();
         if (state != null)
         {
            if (vmStates.ContainsKey(vmId))
            {
               vmStates[vmId] = state;
            }
            else
            {
               vmStates.Add(vmId, state);
            }
         }
      }

      /// <summary>
      /// Returns false for an empty or unknown id; the callers then seed the state through
      /// SaveState.
      /// </summary>
      protected bool RestoreState(IRestorableVM vm, string vmId)
      {
         if (string.IsNullOrEmpty(vmId))
         {
            return false;
         }

         VMState state;
         if (vmStates.TryGetValue(vmId, out state))
         {
            vm.ApplyRestorableState(state);
            return true;
         }
         return false;
      }
      #endregion

      #region private methods
      private void ModelessWindowClosed(object sender, EventArgs e)
      {
         // Only a ModelessWindowBase carries a result; for other window types nothing is saved on
         // close.
         ModelessWindowBase modelessWnd = sender as ModelessWindowBase;
         if (modelessWnd != null)
         {
            if (modelessWnd.ModelessDialogResult && string.IsNullOrEmpty(modelessVmId) == false)
            {
               // we have some state to store, and the result is OK result
               SaveState(modelessVm, modelessVmId);
            }
         }
      }

      /// <summary>
      /// Prepare window for preserving window location.
      /// </summary>
      /// <param name="wnd">Window.</param>
      /// <param name="conf">Window configuration.</param>
      private void HookPositionManagement(Window wnd, WindowConfiguration conf)
      {
         wnd.SourceInitialized += (sender, args) =>
         {
            // Example: the first window under an id finds no cache entry and keeps its default
            // placement; its placement is cached on closing and applied to the next window with
            // that id.
            if (PositionCache.ContainsKey(conf.ViewId))
            {
               string position = PositionCache[conf.ViewId];
               if (string.IsNullOrEmpty(position) == false)
               {
                  // The native handle exists by SourceInitialized, which the placement call needs.
                  WindowPosition.SetPosition(wnd, position);
               }
            }
         };

         wnd.Closing += (sender, args) =>
         {
            // Captured on Closing, while the native handle still exists.
            string position = WindowPosition.GetPosition(wnd);
            if (string.IsNullOrEmpty(position) == false)
            {
               PositionCache[conf.ViewId] = position;
            }
         };
      }
      #endregion
   }
}
