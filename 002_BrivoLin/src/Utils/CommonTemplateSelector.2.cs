using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BrivoLin.Utils
{
   /// <summary>Common datatemplate selector. This class allows decided (template) on the view side.</summary>
   public class CommonTemplateSelector : DataTemplateSelector
   {
      #region attributes
      private Func<object, DependencyObject, DataTemplate> contentSelectFunc;
      #endregion

      #region construction

      /// <summary>
      /// Creates instance of CommonTemplateSelector Data template Selector.
      /// </summary>
      /// <param name="theSelectFunc">Delegate having following signature: Func&lt;object, DependencyObject, DataTemplate&gt;.</param>
      public CommonTemplateSelector(Func<object, DependencyObject, DataTemplate> theSelectFunc)
      {
         contentSelectFunc = theSelectFunc;
      }
      #endregion

      #region public methods

      public override DataTemplate SelectTemplate(object item, DependencyObject container)
      {
         // No null check: a selector built with a null delegate throws here.
         return contentSelectFunc(item, container);
      }
      #endregion
   }
}
