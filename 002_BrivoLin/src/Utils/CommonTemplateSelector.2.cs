using System.Windows.Controls;

namespace BrivoLin.Utils
{
   /// <summary>Common datatemplate selector. This class allows decided (template) on the view side.</summary>
   /// <remarks>The delegate field, the constructor and SelectTemplate of this piece repeated the
   /// other half of the class; they are built once, in CommonTemplateSelector.cs.</remarks>
   public partial class CommonTemplateSelector : DataTemplateSelector
   {
   }
}
