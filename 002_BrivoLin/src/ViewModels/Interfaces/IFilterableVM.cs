/*
 * Readable and writable filter condition of type T on a view model.
 */
namespace BrivoLin.ViewModels.Interfaces
{
   public interface IFilterableVM<T>
   {
      T FilterCondition
      {
         get;
         set;
      }
   }
}
