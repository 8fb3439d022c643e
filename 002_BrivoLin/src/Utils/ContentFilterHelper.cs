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

		private static readonly DependencyProperty AttachedHelperProperty
			= DependencyProperty.RegisterAttached("AttachedHelper", typeof(ContentFilterHelper), typeof(ContentFilterHelper),
			new PropertyMetadata(null));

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
		/// The helper is stored on the target element so it can be detached later; the delegate on
		/// FilterConditionChanged also refers to it.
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
		/// Setting the property to null detaches the current filter.
		/// </summary>
		private static void OnStringFilterSet(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement target = d as FrameworkElement;
			if(target == null)
			{
				throw new InvalidOperationException("StringFilterControl attached property must be used with FrameworkElement.");
			}
			IFilterControl<string> filter = e.NewValue as IFilterControl<string>;
			if(filter == null && e.NewValue != null)
			{
				throw new InvalidOperationException("Given filter control doesn't implement IFilterControl<string>.");
			}
			ContentFilterHelper old = (ContentFilterHelper)target.GetValue(AttachedHelperProperty);
			if(old != null)
			{
				old.source.FilterConditionChanged -= old.OnFilterConditionChanged;
			}
			target.SetValue(AttachedHelperProperty, filter == null ? null : Create(filter, target));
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
