/*
 * Settable flag recording whether a view model's selection has changed.
 */
namespace BrivoLin.ViewModels.Interfaces
{
   public interface ISelectionObserverVM
   {
      bool SelectionHasChanged
      {
         get;
         set;
      }
   }
}
