/*
 * Read-only filter condition of type T plus a change event.
 */
using System;

namespace BrivoLin.Views.Interfaces
{
   public interface IFilterControl<T>
   {
      event EventHandler FilterConditionChanged;

      T FilterCondition
      {
         get;
      }
   }
}
