/*
 * A window whose content template is chosen by one static, application-wide ContentSelectorFunc
 * that receives the window itself. Until that delegate is assigned, selecting content throws
 * InvalidOperationException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BrivoLin.Utils;
using BrivoLin.Views.Utils;

namespace BrivoLin.Views.Windows
{
   public partial class ModalWindow : WindowBase
   {
      #region constructors

      static ModalWindow()
      {
         ContentSelectorFunc = (x) =>
         {
            throw new InvalidOperationException("ContentSelectorFunc property hasn't been set. In order to use this class, you need to implement mechanism that selects correct content for the modal dialogs and assign corresponding Func delegate to this class.");
         };
      }

      public ModalWindow()
      {
         InitializeComponent();

         ContentTemplateSelector = new CommonTemplateSelector((item, container) => ContentSelectFunc(item, container));
      }
      #endregion

      #region properties
      public static Func<ContentControl, DataTemplate> ContentSelectorFunc
      { get; set; }
      #endregion

      #region private methods
      /// <summary>
      /// Virtual hook: a subclass can pick its template without the static delegate. The item and
      /// container passed by the template selector are ignored.
      /// </summary>
      protected virtual DataTemplate SelectDialogContent()
      {
         return ContentSelectorFunc(this);
      }

      private DataTemplate ContentSelectFunc(object item, DependencyObject container)
      {
         return SelectDialogContent();
      }
      #endregion
   }
}
