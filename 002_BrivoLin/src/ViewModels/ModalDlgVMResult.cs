namespace BrivoLin.ViewModels
{
   /// <summary>Enums GenericUserResult says what action user undertook in a dialog.</summary>
   public enum ModalDlgVMResult
   {
      /// <summary>Dialog result is not set.</summary>
      None,

      /// <summary>User pressed OK button. This denotes Yes as well.</summary>
      OK,

      /// <summary>User pressed Cancel button. This denotes No as well.</summary>
      Cancel
   }
}
