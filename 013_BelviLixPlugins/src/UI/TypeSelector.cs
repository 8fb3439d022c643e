/*
 * Chooses the template for each list item. A DocumentProperty whose Type is "pdf" in any letter
 * case gets DocumentTemplate, and any other DocumentProperty gets HyperlinkTemplate. Every other
 * item, including null, gets PropertyTemplate.
 */
using BelviLix.Plugins.Models.AHU;
using System.Windows;
using System.Windows.Controls;

namespace BelviLix.Plugins.UI
{
  public class TypeSelector : DataTemplateSelector
  {
    #region Properties

    public DataTemplate DocumentTemplate { get; set; }

    public DataTemplate HyperlinkTemplate { get; set; }

    public DataTemplate PropertyTemplate { get; set; }

    #endregion

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item is DocumentProperty)
      {
        DocumentProperty documentProperty = item as DocumentProperty;
        if (documentProperty.Type.ToLower() == "pdf")
        {
          return DocumentTemplate;
        }
        return HyperlinkTemplate;
      }
      return PropertyTemplate;
    }
  }
}
