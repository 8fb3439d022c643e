using System.Windows;

namespace BrivoLin.ViewModels.Interfaces
{
   /// <summary>
   /// Contract for a view model that drives a modal dialog shown in a host window.
   /// </summary>
   public interface IModalDlgVM
   {
      /// <summary>
      /// Gets of sets Result of modal dialog. 
      /// </summary>
      /// <remarks>Result is set to ModalDlgResult.None result before modal view is created.</remarks>
      int DialogResult
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets host window reference required for show dialog.
      /// </summary>
      Window HostWindow
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets whether dialog is currently open.
      /// </summary>
      /// <remarks> The toolkit currently doesn't support non-modal dialogs, this propery is used to control visiblitity
      /// of currently opened dialog.
      /// </remarks>
      bool IsOpen
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets dialog title.
      /// </summary>
      string Tittle
      {
         get;
         set;
      }
   }
}
