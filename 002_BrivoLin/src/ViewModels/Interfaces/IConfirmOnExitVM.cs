/*
 * View model can veto closing; false keeps the window open.
 */
namespace BrivoLin.ViewModels.Interfaces
{
   public interface IConfirmOnExitVM
   {
      bool ConfirmOnOK();

      bool ConfirmOnCancel();
   }
}
