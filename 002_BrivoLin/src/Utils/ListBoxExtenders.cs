/*
 * Attached properties that add three behaviors to a WPF ListBox, each wired by subscribing static
 * handlers to the list's events from the property's change callback. MultiSelection copies the
 * list's added and removed selections into each item's IsSelected flag, but only for a
 * virtualizing list that allows more than one selection. AutoScrollToCurrentItem scrolls a
 * selected item into view after each selection change; in DisableOnUserAction mode a click on an
 * unselected item sets a flag that makes the next scroll be skipped. SelectionObserver keeps a
 * static map from list to observer and sets the observer's SelectionHasChanged flag on every
 * selection change.
 */
using BrivoLin.ViewModels.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrivoLin.Utils
{
    public class ListBoxExtenders : DependencyObject
    {
        /// <summary>
        /// Attached bool; true subscribes OnMultiSelectionChanged and false unsubscribes it.
        /// </summary>
        public static readonly DependencyProperty MultiSelectionProperty =
            DependencyProperty.RegisterAttached("MultiSelection",
            typeof(bool),
            typeof(ListBoxExtenders), new UIPropertyMetadata(false, RegisterMultiSelectionChanged));

        /// <summary>
        /// Defaults to Disabled; the change callback decides which of the two handlers are
        /// attached.
        /// </summary>
        public static readonly DependencyProperty AutoScrollToCurrentItemProperty =
            DependencyProperty.RegisterAttached("AutoScrollToCurrentItem",
            typeof(AutoScrollToCurrentItem),
            typeof(ListBoxExtenders),
            new UIPropertyMetadata(AutoScrollToCurrentItem.Disabled, OnAutoScrollToCurrentItemChanged));

        /// <summary>
        /// The view model to notify on selection changes; its callback mirrors the value into
        /// Observers.
        /// </summary>
        public static readonly DependencyProperty SelectionObserverProperty =
            DependencyProperty.RegisterAttached("SelectionObserver", typeof(ISelectionObserverVM),
            typeof(ListBoxExtenders),
            new PropertyMetadata(null, OnSelectionObserverChanged));

        /// <summary>
        /// Map from each list box to its observer, read by HandleListBoxSelectionChanged; an entry
        /// is replaced on each new assignment.
        /// </summary>
        private static readonly Dictionary<ListBox, ISelectionObserverVM> Observers = new Dictionary<ListBox, ISelectionObserverVM>();

        /// <summary>
        /// Set by a click on an unselected item and consumed by the next auto-scroll
        /// SelectionChanged; one flag is shared by every list box that uses this class.
        /// </summary>
        private static bool userChanged = false;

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
            ListBox lb = s as ListBox;
            bool state = (bool)e.NewValue;
            if (state)
            {
                // The callback runs only when the value actually changes, so setting true twice in
                // a row does not subscribe twice.
                lb.SelectionChanged += OnMultiSelectionChanged;
            }
            else
            {
                lb.SelectionChanged -= OnMultiSelectionChanged;
            }
        }

        public static void OnMultiSelectionChanged(object s, SelectionChangedEventArgs args)
        {
            ListBox lb = s as ListBox;
            // Item flags are synced only when the list virtualizes and its mode is Multiple or
            // Extended; otherwise the handler does nothing.
            bool isVirtualizing = VirtualizingStackPanel.GetIsVirtualizing(lb);
            bool isMultiselect = (lb.SelectionMode != SelectionMode.Single);
            
            if (isVirtualizing)
            {
                if (isMultiselect)
                {
                    // OfType ignores items that do not implement IItemVM instead of failing on a
                    // cast.
                    foreach (IItemVM t in args.AddedItems.OfType<IItemVM>())
                    {
                        t.IsSelected = true;
                    }

                    foreach (IItemVM t in args.RemovedItems.OfType<IItemVM>())
                    {
                        t.IsSelected = false;
                    }
                }
            }
        }

        public static AutoScrollToCurrentItem GetAutoScrollToCurrentItem(DependencyObject obj)
        {
            return (AutoScrollToCurrentItem)obj.GetValue(AutoScrollToCurrentItemProperty);
        }

        public static void SetAutoScrollToCurrentItem(DependencyObject obj, AutoScrollToCurrentItem value)
        {
            obj.SetValue(AutoScrollToCurrentItemProperty, value);
        }

        public static ISelectionObserverVM GetSelectionObserver(DependencyObject obj)
        {
            return (ISelectionObserverVM)obj.GetValue(SelectionObserverProperty);
        }

        public static void SetSelectionObserver(DependencyObject obj, ISelectionObserverVM value)
        {
            obj.SetValue(SelectionObserverProperty, value);
        }

        public static void OnAutoScrollToCurrentItemChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            ListBox lb = s as ListBox;
            AutoScrollToCurrentItem state = (AutoScrollToCurrentItem)e.NewValue;
            // Both handlers are removed first, so switching between modes never leaves a doubled
            // subscription.
            lb.SelectionChanged -= OnAutoScrollToCurrentItem;
            lb.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;

            if (state == AutoScrollToCurrentItem.Enabled)
            {
                lb.SelectionChanged += OnAutoScrollToCurrentItem;
            }
            else if (state == AutoScrollToCurrentItem.DisableOnUserAction)
            {
                // This mode also hooks the mouse, so a selection made by clicking does not trigger
                // a scroll.
                lb.SelectionChanged += OnAutoScrollToCurrentItem;
                lb.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            }
            else
            {
                lb.SelectionChanged -= OnAutoScrollToCurrentItem;
                lb.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            }
        }

        private static void OnPreviewMouseLeftButtonDown(object o, MouseButtonEventArgs args)
        {
            // Walks up from the clicked element to its ListBoxItem; a click that is not inside an
            // item returns here and sets nothing.
            var item = StaticDialogUtils.FindVisualParent<ListBoxItem>((DependencyObject)args.OriginalSource);
            if (item == null)
            {
                return;
            }

            // Only a click on an unselected item changes the selection, so only that click sets
            // the flag; clicking an already selected item leaves the next scroll alone.
            if (!item.IsSelected)
            {
                userChanged = true;
            }
        }

        private static void OnAutoScrollToCurrentItem(object o, SelectionChangedEventArgs args)
        {
            // The flag covers exactly one SelectionChanged: it is reset here and only that one
            // scroll is skipped.
            if (userChanged)
            {
                userChanged = false;
                return;
            }
            ListBox lb = o as ListBox;
            if (lb == null)
            {
                return;
            }
            // Takes the first IItemVM in SelectedItems order whose IsSelected is true; if there is
            // none, nothing scrolls.
            IItemVM currentItem = lb.SelectedItems.OfType<IItemVM>().FirstOrDefault(x => x.IsSelected == true);
            if (currentItem != null)
            {
                lb.ScrollIntoView(currentItem);
            }
        }

        /// <summary>
        /// Observers are keyed by the list, one entry each. A value that is not an observer adds
        /// neither a handler nor an entry.
        /// </summary>
        private static void OnSelectionObserverChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListBox listBox = d as ListBox;
            if (listBox == null)
            {
                return;
            }
            // Removing the handler first keeps one subscription per list when the observer is
            // replaced.
            listBox.SelectionChanged -= HandleListBoxSelectionChanged;
            if (e.NewValue is ISelectionObserverVM)
            {
                listBox.SelectionChanged += HandleListBoxSelectionChanged;
                // Indexer assignment overwrites any earlier observer for this list instead of
                // throwing on a duplicate key.
                Observers[listBox] = (ISelectionObserverVM)e.NewValue;
            }
            else if (e.OldValue != null && Observers.ContainsKey(listBox) && ReferenceEquals(Observers[listBox], e.OldValue))
            {
                // The entry is dropped only while it still holds the old value, so an observer
                // stored later for the same list survives.
                Observers.Remove(listBox);
            }
        }

        private static void HandleListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (lb == null)
            {
                return;
            }
            // A list that has the handler but no map entry is ignored.
            if (Observers.ContainsKey(lb))
            {
                Observers[lb].SelectionHasChanged = true;
            }
        }
    }
}
