/*
 * Describes an item view model: an identifier, a read-only activity flag, selection, highlight and
 * visibility flags, and two texts, all settable except IsActive.
 */
namespace BrivoLin.ViewModels.Interfaces
{
   public interface IItemVM
   {
      bool IsActive
      {
         get;
      }

      int Id
      {
         get;
         set;
      }

      bool IsSelected
      {
         get;
         set;
      }

      bool IsHighlighted
      {
         get;
         set;
      }

      bool IsVisible
      {
         get;
         set;
      }

      string Text1
      {
         get;
         set;
      }

      string Text2
      {
         get;
         set;
      }
   }
}
