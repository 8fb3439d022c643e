using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;
using System.Linq.Expressions;
using BrivoLin.ViewModels.Interfaces;
using BrivoLin.ViewModels.Utils;
using BrivoLin.Utils;

namespace BrivoLin.ViewModels
{
    /// <summary>
    /// Tree view model
    /// </summary>
    public class TreeVM : VMBase, IFilterableVM<string>
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public TreeVM() : base()
        {
            // Items starts as an empty list, so the commands and ApplyFilter can iterate without a
            // null check.
            this.SetPropertyValue(() => this.Items, new List<TreeItemVM>());

            // commands for context menus
            ExpandAllCmd = new RelayCommand(param => ExpandAllCmdExecute(param));
            CollapseAllCmd = new RelayCommand(param => CollapseAllCmdExecute(param));
            CheckAllCmd = new RelayCommand(param => CheckAllCmdExecute(param));
            UnCheckAllCmd = new RelayCommand(param => UncheckAllCmdExecute(param));
        }

        #endregion

        #region Events

        /// <summary>
        /// Event handler for item selection
        /// </summary>
        public event EventHandler<TreeItemVMEventArgs> ItemSelected;

        #endregion

        #region Properties

        /// <summary>
        /// ContextMenu to be displayed on right mouse click
        /// </summary>
        public virtual int ContextMenuId
        {
            get
            {
                return -1; // no context menu
            }
        }

        /// <summary>
        /// Tree items
        /// </summary>
        public List<TreeItemVM> Items
        {
            get { return this.PropertyValue(() => this.Items); }
            set { this.SetPropertyValue(() => this.Items, value); }
        }

        /// <summary>
        /// Tree items view to support filter functions (i.e. SearchTool)
        /// The view to the tree data provides the following view filter capabilities:
        /// - Filtering by expanding matched items and collapsing all not-visible items
        ///   (This means that all subitems of a matched item will automatically visible)
        /// - Restrict visibility to the match only
        /// </summary>
        public ListCollectionView ItemsView
        {
            get { return this.PropertyValue(() => this.ItemsView); }
            set { this.SetPropertyValue(() => this.ItemsView, value); }
        }

        /// <summary>
        /// Currently selected item in tree (only single selection possible)
        /// </summary>
        public virtual TreeItemVM SelectedItem
        {
            get { return this.PropertyValue(() => this.SelectedItem); }
            set { 
                // ItemSelected is raised on every set, including null and setting the same item
                // again.
                this.SetPropertyValue(() => this.SelectedItem, value);
                if (ItemSelected != null)
                {
                    ItemSelected(this, new TreeItemVMEventArgs(value)); // inform those how want to know
                }
            }
        }

        /// <summary>
        /// String the tree is filtered with
        /// </summary>
        public string FilterCondition
        {
            get { return this.PropertyValue(() => this.FilterCondition); }
            set
            {
                this.SetPropertyValue(() => this.FilterCondition, value);
                // Filters only the top-level Items; a null Items throws here.
                this.ApplyFilter(value);
            }
        }

        /// <summary>
        /// Collapses all tree items down the hierarchy
        /// </summary>
        public RelayCommand CollapseAllCmd { get; set; }

        /// <summary>
        /// Expands all tree items down the hierarchy
        /// </summary>
        public RelayCommand ExpandAllCmd { get;  set; }

        /// <summary>
        /// Checks all tree items
        /// </summary>
        public RelayCommand CheckAllCmd { get; set; }

        /// <summary>
        /// Unchecks all tree items
        /// </summary>
        public RelayCommand UnCheckAllCmd { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Apply search filter to tree
        /// </summary>
        /// <param name="filterStr">Search filter</param>
        public void ApplyFilter(string filterStr)
        {
            foreach (TreeItemVM ivm in Items)
            {
                ivm.ApplyFilter(filterStr);
            }
        }

        /// <summary>
        /// Refresh the tree and all subitems (recursively)
        /// </summary>
        public void RefreshAll()
        {
            // The selection is cleared before refreshing so a refreshed item is not reported as
            // selected while its data changes.
            TreeItemVM prefSelected = this.SelectedItem;    // save selection for services to be refreshed
            if (prefSelected != null)
            {
                prefSelected.IsSelected = false;
            }

            // 1st step: refresh all items
            if (Items != null)
            {
                foreach (TreeItemVM memnode in Items)
                {
                    memnode.RefreshAll(prefSelected);
                }
            }

            // 2nd step: refresh collection view of tree
            if (ItemsView != null)
            {
                ItemsView.Refresh();

                // 3rd step: reselect prefSelected ivm, if it's visible (i.e. not filtered)
                if (prefSelected != null)
                {
                    // Root items are reselected here against ItemsView; child items were handled
                    // by their parent in RefreshAll.
                    if ((prefSelected.Parent == null) 
                        && (ItemsView.PassesFilter(prefSelected)))
                    {
                        prefSelected.IsSelected = true;
                    }
                }
            }

            if (prefSelected != null && prefSelected.IsSelected)
            {
                // Re-trigger ItemSelected event to notify subscribers
                // that a new list was created for this ivm.
                prefSelected.IsSelected = false;
                // Clearing then setting raises ItemSelected twice, the second time with the
                // refreshed item.
                prefSelected.IsSelected = true;
            }
        }
        #endregion

        #region Internal methods

        private void ExpandAllCmdExecute(object dummy)
        {
            foreach (TreeItemVM ivm in Items)
            {
                // Expands every item including ones the filter hides, because it walks Nodes
                // rather than the views.
                ivm.SetExpandStateAllItems(true);
            }
        }

        private void CollapseAllCmdExecute(object dummy)
        {
            foreach (TreeItemVM ivm in Items)
            {
                ivm.SetExpandStateAllItems(false);
            }
        }

        private void CheckAllCmdExecute(object dummy)
        {
            foreach (TreeItemVM item in Items)
            {
                // Each root propagates to its whole subtree through the IsChecked setter.
                item.IsChecked = true;
            }
        }

        private void UncheckAllCmdExecute(object dummy)
        {
            foreach (TreeItemVM item in Items)
            {
                item.IsChecked = false;
            }
        }
        #endregion
    }
}
