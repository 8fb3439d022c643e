using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Data;

namespace BrivoLin.Utils
{
	/// <summary>
	/// Editional Selector utils (controls that inherit from Selector).
	/// </summary>
	public class SelectorUtils : DependencyObject
	{
		/// <summary>
		/// This property determines whether the two-way binding between the ItemsSource and the SelectedItem of the ListBox,
		/// and the synchronization with the current item of the ICollectionView behind them is working properly.
		/// </summary>
		public static readonly DependencyProperty CurrentItemSynchronizationFixProperty
			= DependencyProperty.RegisterAttached(
				"CurrentItemSynchronizationFix",
				typeof(bool),
				typeof(SelectorUtils),
				new PropertyMetadata(
					false, new PropertyChangedCallback(OnHandleCurrentItemSynchronization)));

		/// <summary>
		/// Holds the handlers attached to a selector so that the same instances can be detached later.
		/// </summary>
		private static readonly DependencyProperty SynchronizationHandlersProperty
			= DependencyProperty.RegisterAttached(
				"SynchronizationHandlers",
				typeof(Tuple<EventHandler, SelectionChangedEventHandler>),
				typeof(SelectorUtils),
				new PropertyMetadata(null));

		/// <summary>
		/// This getter only exists to be able to attach the property
		/// in XAML syntax instead of the method syntax.
		/// </summary>
		/// <param name="obj">The dependency object that owns the attached property</param>
		public static bool GetCurrentItemSynchronizationFix(DependencyObject obj)
		{
			return (bool)obj.GetValue(CurrentItemSynchronizationFixProperty);
		}

		/// <summary>
		/// Sets synchronization fix property value.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetCurrentItemSynchronizationFix(DependencyObject obj, bool value)
		{
			obj.SetValue(CurrentItemSynchronizationFixProperty, value);
		}

		/// <summary>
		/// Handles the change of the CurrentItemSynchronizationFix attached property.
		/// </summary>
		private static void OnHandleCurrentItemSynchronization(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Check whether the target object is valid.
			if (d as Selector == null)
			{
				return;
			}
			// Non-bool values are ignored, so the handlers are attached only for a true or false
			// value.
			if (!(e.OldValue is bool) || !(e.NewValue is bool) || e.OldValue == e.NewValue)
			{
				return;
			}

			var shouldFixSynchronization = (bool)e.NewValue;
			// Both lambdas capture view. It is set only when ItemsSource changes after the
			// property is turned on, so until then the selection handler does nothing.
			ICollectionView view = null;
			var synchronizedSelector = d as Selector;
			// This event handler synchronizes the view changes with the ListBox changes.
			EventHandler onViewChanged = (s, e2) =>
			{
				view = synchronizedSelector.ItemsSource as ICollectionView;
				if (view == null)
				{
					// When ItemsSource is not itself a view, the default view is requested for the
					// items source.
					view = CollectionViewSource.GetDefaultView(synchronizedSelector.ItemsSource);
				}
			};
			// This event handler synchronizes the ListBox selected item changes with the view.
			var onSelectionChanged = new SelectionChangedEventHandler((s, e2) =>
			{
				// The correction runs only when synchronization is on and the selection has
				// drifted from the view's current item.
				if (view != null &&
					 synchronizedSelector.IsSynchronizedWithCurrentItem == true &&
					 synchronizedSelector.SelectedItem != view.CurrentItem)
				{
					// Disable a native synchronization mechanism to tighten the interaction with the view.
					synchronizedSelector.IsSynchronizedWithCurrentItem = false;
					// Set up the current item of the view as the new selection in the list box.
					synchronizedSelector.SelectedItem = view.CurrentItem;
					// Enable the native synchronization again.
					synchronizedSelector.IsSynchronizedWithCurrentItem = true;
				}
			});

			if (shouldFixSynchronization)
			{
				// ItemsSource is a dependency property with no change event, so its property
				// descriptor is used to hear changes.
				var descriptor = TypeDescriptor.GetProperties(synchronizedSelector)["ItemsSource"];
				descriptor.AddValueChanged(synchronizedSelector, onViewChanged);
				synchronizedSelector.SelectionChanged += onSelectionChanged;
				synchronizedSelector.SetValue(SynchronizationHandlersProperty,
					Tuple.Create(onViewChanged, onSelectionChanged));
			}
			else
			{
				var descriptor = TypeDescriptor.GetProperties(synchronizedSelector)["ItemsSource"];
				var handlers = (Tuple<EventHandler, SelectionChangedEventHandler>)synchronizedSelector.GetValue(SynchronizationHandlersProperty);
				if (handlers == null)
				{
					return;
				}
				descriptor.RemoveValueChanged(synchronizedSelector, handlers.Item1);
				synchronizedSelector.SelectionChanged -= handlers.Item2;
				synchronizedSelector.ClearValue(SynchronizationHandlersProperty);
			}
		}
	}
}
