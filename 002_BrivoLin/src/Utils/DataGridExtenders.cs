using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using BrivoLin.ViewModels.Interfaces;

namespace BrivoLin.Utils
{
	/// <summary>
	/// Holds attached properties with additional functionality for DataGrid
	/// </summary>
	public class DataGridExtenders
	{
		/// <summary>
		/// Information about whether DataGrid should automatically scroll to current item
		/// when current item changes
		/// </summary>
		public static readonly DependencyProperty AutoScrollToCurrentItemProperty
		= DependencyProperty.RegisterAttached("AutoScrollToCurrentItem", typeof(AutoScrollToCurrentItem), typeof(DataGridExtenders),
			 new UIPropertyMetadata(AutoScrollToCurrentItem.Disabled, OnAutoScrollToCurrentItemChanged));


		/// <summary>
		/// Gets attached property value.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static AutoScrollToCurrentItem GetAutoScrollToCurrentItem(DependencyObject obj)
		{
			return (AutoScrollToCurrentItem)obj.GetValue(AutoScrollToCurrentItemProperty);
		}
		/// <summary>
		/// Sets attached property value
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetAutoScrollToCurrentItem(DependencyObject obj, AutoScrollToCurrentItem value)
		{
			obj.SetValue(AutoScrollToCurrentItemProperty, value);
		}

		/// <summary>
		/// Disabled detaches both handlers; removing a handler that was never attached has no
		/// effect.
		/// </summary>
		public static void OnAutoScrollToCurrentItemChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
		{
			DataGrid grid = (DataGrid)s;
			//Auto scroll to current item option
			AutoScrollToCurrentItem autoScroll = (AutoScrollToCurrentItem)e.NewValue;
			grid.SelectionChanged -= OnAutoScrollToCurrentItem;
			grid.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
			if (autoScroll == AutoScrollToCurrentItem.Enabled)
			{
				grid.SelectionChanged += OnAutoScrollToCurrentItem;
			} else if (autoScroll == AutoScrollToCurrentItem.DisableOnUserAction) {
				// Unlike Enabled, this also watches clicks, so a selection the user makes by mouse
				// does not scroll the grid.
				grid.SelectionChanged += OnAutoScrollToCurrentItem;
				grid.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
			} else
			{
				grid.SelectionChanged -= OnAutoScrollToCurrentItem;
				grid.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
			}
		}

		/// <summary>
		/// Scrolls to current item only when current item did change.
		/// </summary>
		/// <param name="o"></param>
		/// <param name="args"></param>
		private static void OnAutoScrollToCurrentItem(object o, SelectionChangedEventArgs args)
		{
			//Skip scroll on user change
			if (userChanged)
			{
				// The flag is cleared so only the one selection change that follows the click is
				// skipped. The flag is static and shared by all grids.
				userChanged = false;
				return;
			}
			DataGrid grid = o as DataGrid;
			if (grid == null)
			{
				return;
			}
			//Scroll
			IItemVM item = grid.SelectedItems.OfType<IItemVM>().FirstOrDefault(x => x.IsSelected);
			// Only items implementing IItemVM with IsSelected true are scroll targets; a grid of
			// other item types never scrolls.
			if (item != null)
			{
				grid.ScrollIntoView(item);
			}
		}

		/// <summary>
		/// Selection changed means user selected a cell.
		/// </summary>
		/// <param name="o"></param>
		/// <param name="args"></param>
		private static void OnPreviewMouseLeftButtonDown(object o, MouseButtonEventArgs args)
		{
			// Walks up from the clicked element to its row. When no row is returned, as for a
			// header click, nothing is flagged.
			var cell = StaticDialogUtils.FindVisualParent<DataGridRow>((DependencyObject)args.OriginalSource);
			if (cell == null)
			{
				return;
			}
			// A click on an already selected row raises no SelectionChanged to clear the flag, so
			// only unselected rows set it.
			if (!cell.IsSelected)
			{
				userChanged = true;
			}
		}

		/// <summary>
		/// Informs whether multiselection should be mappend into DataGrid SelectedItems property.
		/// </summary>
		public static readonly DependencyProperty MultiSelectionProperty
			= DependencyProperty.RegisterAttached("MultiSelection", typeof(bool), typeof(DataGridExtenders),
			new UIPropertyMetadata(false, RegisterMultiSelectionChanged));
		public static bool GetMultiSelection(DependencyObject obj)
		{
			return (bool)obj.GetValue(MultiSelectionProperty);
		}
		public static void SetMultiSelection(DependencyObject obj, bool value)
		{
			obj.SetValue(MultiSelectionProperty, value);
		}
		public static void RegisterMultiSelectionChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
		{
			DataGrid grid = s as DataGrid;
			bool newVal = (bool)e.NewValue;
			if (newVal)
			{
				grid.SelectionChanged += OnMultiSelectionChanged;
			}
			else
			{
				grid.SelectionChanged -= OnMultiSelectionChanged;
			}
		}

		/// <summary>
		/// value
		/// </summary>
		private static bool userChanged = false;

		public static void OnMultiSelectionChanged(object s, SelectionChangedEventArgs args)
		{
			DataGrid grid = s as DataGrid;
			bool virtualized = VirtualizingStackPanel.GetIsVirtualizing(grid);
			bool multi = grid.SelectionMode != DataGridSelectionMode.Single;
			// Item flags are written only when the grid virtualizes and allows more than one
			// selection; otherwise this handler does nothing.
			if (virtualized)
			{
				if(multi)
				{
					// Items not implementing IItemVM are skipped. Added items are set before
					// removed items are cleared.
					foreach(IItemVM item in args.AddedItems.OfType<IItemVM>())
					{
						item.IsSelected = true;
					}
					foreach (IItemVM item in args.RemovedItems.OfType<IItemVM>())
					{
						item.IsSelected = false;
					}
				}
			}
		}
	}
}
