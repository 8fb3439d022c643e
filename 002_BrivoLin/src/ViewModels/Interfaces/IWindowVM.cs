namespace BrivoLin.ViewModels.Interfaces
{
   /// <summary>
   /// Notified of window lifecycle events by WindowBase.
   /// </summary>
   public interface IWindowVM
   {
      /// <summary>
      /// Method called right after the view (window) is loaded but still not visible.
      /// </summary>
      void OnWindowLoaded();

      /// <summary>
      /// Method called right after the view (window) has been closed. Result says whether the ok butto was pressed (
      /// or negative result if the user cancelled the dialog).
      /// </summary>
      void OnWindowClosed(bool result);
   }
}
