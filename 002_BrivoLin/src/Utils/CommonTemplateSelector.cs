using System;
using System.Windows;
using System.Windows.Controls;

namespace BrivoLin.Utils
{
	/// <summary>
	/// Template selector enabling defining generic template selector in-line.
	/// </summary>
	public partial class CommonTemplateSelector : DataTemplateSelector
	{
		private Func<object, DependencyObject, DataTemplate> templateSelectionFunc;

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="templateSelFunc">Function that performs template selection.</param>
		public CommonTemplateSelector(Func<object, DependencyObject, DataTemplate> templateSelFunc)
		{
			// Null is rejected here so SelectTemplate never invokes a null delegate.
			if(templateSelFunc == null)
			{
				throw new ArgumentNullException("templateSelFunc");
			}
			templateSelectionFunc = templateSelFunc;
		}

		/// <summary>
		/// Selects the template.
		/// </summary>
		/// <param name="item">The bound object.</param>
		/// <param name="container">The element to apply the template to.</param>
		/// <returns>
		/// This method returns a <see cref="T:System.Windows.DataTemplate"/>.
		/// </returns>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// The container is passed through, so the delegate can look up templates in the
			// container's resources.
			return templateSelectionFunc(item, container);
		}
	}
}
