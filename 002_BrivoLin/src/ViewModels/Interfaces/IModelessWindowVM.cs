/*
 * Receives true when its window becomes Visible, false otherwise.
 */
namespace BrivoLin.ViewModels.Interfaces
{
   public interface IModelessWindowVM
   {
      void OnWindowVisibilityChanged(bool isVisible);
   }
}
