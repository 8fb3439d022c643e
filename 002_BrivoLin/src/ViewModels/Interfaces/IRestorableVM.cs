/*
 * View model state captured into and reapplied from a VMState.
 */
using BrivoLin.ViewModels.Utils;

namespace BrivoLin.ViewModels.Interfaces
{
   public interface IRestorableVM
   {
      VMState GetRestorableState();

      void ApplyRestorableState(VMState state);
   }
}
