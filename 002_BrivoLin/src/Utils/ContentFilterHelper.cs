using System;
using BrivoLin.Views.Interfaces;
using BrivoLin.ViewModels.Interfaces;
using System.Windows;

namespace BrivoLin.Utils
{
	/// <summary>
	/// Allows configuring content filtering per WPF controls.
	/// </summary>
	public class ContentFilterHelper
	{
		private IFilterControl<string> source;
		private FrameworkElement target;

		/// <summary>
		/// Holds information about string filter control which should perform filtering of current DataContext of attached dependency object.
		/// </summary>
		public static readonly DependencyProperty StringFilterControlProperty
			= DependencyProperty.RegisterAttached("StringFilterControl", typeof(IFilterControl<string>), typeof(ContentFilterHelper),
			new PropertyMetadata(null, OnStringFilterSet));

		/// <summary>
		/// Gets attached property value.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static IFilterControl<string> GetStringFilterControl(DependencyObject obj)
		{
			return (IFilterControl<string>)obj.GetValue(StringFilterControlProperty);
		}

		/// <summary>
		/// Sets attached property value.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetStringFilterControl(DependencyObject obj, IFilterControl<string> value)
		{
			obj.SetValue(StringFilterControlProperty, value);
		}

		/// <summary>
		/// No field keeps the helper; only the delegate on FilterConditionChanged refers to it, so
		/// it lives as long as the filter source does.
		/// </summary>
		private static ContentFilterHelper Create(IFilterControl<string> filterSource, FrameworkElement filterTarget)
		{
			ContentFilterHelper filter = new ContentFilterHelper();
			filter.target = filterTarget;
			filter.source = filterSource;
			filterSource.FilterConditionChanged += filter.OnFilterConditionChanged;
			return filter;
		}

		/// <summary>
		/// Setting the property to null also throws, because null fails the
		/// IFilterControl&lt;string&gt; cast.
		/// </summary>
		private static void OnStringFilterSet(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement target = d as FrameworkElement;
			if(target == null)
			{
				throw new InvalidOperationException("StringFilterControl attached property must be used with FrameworkElement.");
			}
			IFilterControl<string> filter = e.NewValue as IFilterControl<string>;
			if(filter == null)
			{
				throw new InvalidOperationException("Given filter control doesn't implement IFilterControl<string>.");
			}
			Create(filter, target);
		}

		/// <summary>
		/// DataContext is read on each change, not when attached, so a DataContext set or replaced
		/// later is picked up.
		/// </summary>
		private void OnFilterConditionChanged(object s, EventArgs e)
		{
			//Filterable target vm
			IFilterableVM<string> vm = target.DataContext as IFilterableVM<string>;
			//Filter control
			IFilterControl<string> filter = s as IFilterControl<string>;
			// Changes are dropped silently when the DataContext does not implement
			// IFilterableVM<string>.
			if(vm == null || filter == null)
			{
				return;
			}
			vm.FilterCondition = filter.FilterCondition;
		}
	}
}
