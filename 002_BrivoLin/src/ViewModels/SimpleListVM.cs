using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

using BrivoLin.ViewModels.Interfaces;

namespace BrivoLin.ViewModels
{
    /// <summary>
    /// View model for an abstract list of data items of a specific type with an item filter function.
    /// </summary>
    public class SimpleListVM : VMBase, IFilterableVM<string>
    {
        #region Public events

        /// <summary>
        /// This event is fired when the selected item changes
        /// </summary>
        public event EventHandler ItemSelected;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public SimpleListVM() : base()
        {
        }

        /// <summary>
        /// Construct from a list of strings.
        /// </summary>
        /// <param name="items">List of items for the list view</param>
        public SimpleListVM(List<string> items) : this()
        {
            // Each string becomes its own SimpleItemVM, in input order; a null list throws here
            // and an empty list gives an empty Items.
            List<SimpleItemVM> liuis = new List<SimpleItemVM>();

            foreach (string item in items)
            {
                liuis.Add(new SimpleItemVM(item));
            }
            Items = liuis;
        }

        #endregion

        #region Properties

        /// <summary>
        /// String the list is filtered with
        /// </summary>
        public virtual string FilterCondition
        {
            get { return this.PropertyValue(() => this.FilterCondition); }
            set 
            { 
                // The value is stored before filtering, so FilterCondition already holds the new
                // text when items re-evaluate.
                this.SetPropertyValue(() => this.FilterCondition, value);
                ApplyFilter(value); 
            }
        }
        
        /// <summary>
        /// List of list items
        /// </summary>
        public List<SimpleItemVM> Items
        {
            get { return this.PropertyValue(() => this.Items); }
            set { this.SetPropertyValue(() => this.Items, value); }
        }

        /// <summary>
        /// List of visible list items - computed property
        /// </summary>
        public List<SimpleItemVM> VisibleItems
        {
            get 
            {
                List<SimpleItemVM> visiteme = new List<SimpleItemVM>();

                // Computed on every read from Items and IsVisible; the stored value set through
                // the setter is never returned. A null Items throws here.
                foreach (SimpleItemVM item in this.Items)
                {
                    if (item.IsVisible)
                        visiteme.Add(item);
                }
                return visiteme;
            }
            // Setting any value only raises change notification, which makes bindings re-read the
            // computed list.
            set { this.SetPropertyValue(() => this.VisibleItems, value); }
        }

        /// <summary>
        /// The currently selected list item
        /// </summary>
        public SimpleItemVM SelectedItem
        {
            get { return this.PropertyValue(() => this.SelectedItem); }
            set
            {
                this.SetPropertyValue(() => this.SelectedItem, value);
                if (value != null)
                {
                    // The item is marked selected only when a non-null value is set; clearing the
                    // selection leaves the old item's IsSelected as it was.
                    this.SelectedItem.IsSelected = true;

                    // Raised only for non-null selections, so subscribers are not told when the
                    // selection is cleared.
                    if (ItemSelected != null)
                        ItemSelected(this, new EventArgs());
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Apply filter to list box
        /// </summary>
        /// <param name="filterText">Filter string</param>
        public virtual void ApplyFilter(string filterText)
        {
            // Items may be null before a list is assigned; filtering then does nothing.
            if (Items == null)
                return;

            foreach (SimpleItemVM item in Items)
            {
                if (item != null)
                {
                    item.ApplyFilter(filterText);
                }
            }
        }

        /// <summary>
        /// Finds an item based on its Text1 member.
        /// </summary>
        /// <param name="text">Search string</param>
        /// <returns>Item with Text1 that matches the search string</returns>
        public virtual SimpleItemVM ItemByText1(string text, bool exact = true)
        {
            foreach (SimpleItemVM item in Items)
            {
                // Exact matches are checked first on every item, but with exact false a partial
                // match on an earlier item wins over an exact match later on. Comparison and
                // Contains are case-sensitive.
                if (item.Text1.CompareTo(text) == 0)
                {
                    return item;
                }
                else if (!exact)
                {
                    if (item.Text1.Contains(text))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds an item based on its Id member.
        /// </summary>
        /// <param name="id">Search parameter</param>
        /// <returns>Item with Id as searched</returns>
        public virtual SimpleItemVM ItemById(int id)
        {
            // Returns the first item with the id; later duplicates are never reached.
            foreach (SimpleItemVM item in Items)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Refresh the list of visible (after filtering) items.
        /// </summary>
        public void RefreshVisibleItems()
        {
            // The null is ignored by the getter; this only raises notification so the view
            // recomputes VisibleItems.
            this.VisibleItems = null;
        }
        #endregion
    }
   

}
