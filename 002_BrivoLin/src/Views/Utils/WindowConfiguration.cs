/*
 * Bundles how WindowManager shows a window: which IRestorableVM to use and under which view id its
 * state is kept, whether stored state is restored, and whether the window placement is remembered.
 * Instances come only from Create, which maps the flags onto PreservePosition.
 */
using System;
using BrivoLin.ViewModels.Interfaces;

namespace BrivoLin.Views.Utils
{
   /// <summary>
   /// Window manager configurations.
   /// </summary>
   [Flags]
   public enum WindowConfigurationFLags
   {
      NoConf = 0,

      /// <summary>
      /// Preserve and restore window position on open and close (incl. restore to this position in dirrefent scenarios (e.g. disconnect from heightened screen resolution)).
      /// </summary>
      PositionRestoreEnabled = 0x1
   }

   public class WindowConfiguration
   {
      #region construction

      /// <summary>
      /// Private, so Create is the only way in; the defaults restore state and remember no
      /// position.
      /// </summary>
      private WindowConfiguration()
      {
         RestoreState = true;
         PreservePosition = false;
         ViewId = string.Empty;
      }
      #endregion

      #region properties

      public IRestorableVM RestorableVm
      {
         get;
         set;
      }

      public string ViewId
      {
         get;
         set;
      }

      public bool RestoreState
      {
         get;
         set;
      }

      public bool PreservePosition
      {
         get;
         set;
      }

      #endregion

      public static WindowConfiguration Create()
      {
         // No view model and an empty id: WindowManager then neither saves nor restores any state.
         return Create(null, string.Empty, WindowConfigurationFLags.NoConf);
      }

      public static WindowConfiguration Create(IRestorableVM restorable, string vmId, WindowConfigurationFLags flags = WindowConfigurationFLags.NoConf)
      {
         WindowConfiguration conf = new WindowConfiguration()
         {
            RestorableVm = restorable,
            ViewId = vmId
         };

         if (conf.RestorableVm != null && string.IsNullOrEmpty(conf.ViewId) == false)
         {
            conf.RestoreState = true;
         }

         conf.ApplyFlags(flags);

         return conf;
      }

      private void ApplyFlags(WindowConfigurationFLags flags)
      {
         // Example: PositionRestoreEnabled gives PreservePosition true; NoConf (0) gives false.
         PreservePosition = flags.HasFlag(WindowConfigurationFLags.PositionRestoreEnabled);
      }
   }
}
