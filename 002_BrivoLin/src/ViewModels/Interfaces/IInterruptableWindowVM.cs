using System.Windows.Input;

namespace BrivoLin.ViewModels.Interfaces
{
   /// <summary>Interface describes basic scheme for window that supports interruption.</summary>
   public interface IInterruptableWindowVM
   {
      /// <summary>Command which enables to hook up interrupt command in editor.</summary>
      ICommand InterruptCommand
      {
         get;
         set;
      }

      /// <summary>This flag detects wethter interrupt has been pressed.</summary>
      bool Interrupted
      {
         get;
         set;
      }

      /// <summary>Interrupt ID for debugging purposes.</summary>
      int InterruptId
      {
         get;
         set;
      }
   }
}
