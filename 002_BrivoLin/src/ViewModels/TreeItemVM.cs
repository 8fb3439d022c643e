using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using BrivoLin.Utils;

namespace BrivoLin.ViewModels
{
    /// <summary>
    /// Base class of tree item view models.
    /// </summary>
    public class TreeItemVM : VMBase, IComparable
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="owner">Tree owning this item</param>
        /// <param name="parent">Parent list item</param>
        /// <param name="text1">Text for the first line of the tree item</param>
        public TreeItemVM(TreeVM owner, TreeItemVM parent, string text1)
            : base()
        {
            // Parent has no setter, so it can only be set here; root items keep a null parent.
            if (parent != null)
            {
                this.SetPropertyValue(() => this.Parent, parent);
            }
            // Nodes is always non-null after construction, which SelectedChild and SetIsChecked
            // rely on.
            this.SetPropertyValue(() => this.Nodes, new List<TreeItemVM>());
            OwnerTree = owner;
            Text1 = text1;
            Text2 = String.Empty;
            IsHighlighted = false;
            IsVisible = true;
            IsActive = true;
        }

        /// <summary>
        /// Extended constructor
        /// </summary>
        /// <param name="owner">Tree owning this item</param>
        /// <param name="parent">Parent list item</param>
        /// <param name="text1">Text for the first line of the tree item</param>
        /// <param name="text2">Text for the second line of the tree item</param>
        public TreeItemVM(TreeVM owner, TreeItemVM parent, string text1, String text2)
            : base()
        {
            if (parent != null)
            {
                this.SetPropertyValue(() => this.Parent, parent);
            }
            this.SetPropertyValue(() => this.Nodes, new List<TreeItemVM>());
            OwnerTree = owner;
            Text1 = text1;
            // Text2 is never null when set here, so the filter can test it without a guard.
            Text2 = text2 ?? String.Empty;
            IsHighlighted = false;
            IsVisible = true;
            IsActive = true;
        }

        /// <summary>
        /// Extended constructor
        /// </summary>
        /// <param name="owner">Tree owning this item</param>
        /// <param name="parent">Parent list item</param>
        /// <param name="text1">Text for the first line of the tree item</param>
        /// <param name="id">Id value</param>
        public TreeItemVM(TreeVM owner, TreeItemVM parent, string text1, int id)
            : base()
        {
            if (parent != null)
            {
                this.SetPropertyValue(() => this.Parent, parent);
            }
            this.SetPropertyValue(() => this.Nodes, new List<TreeItemVM>());
            OwnerTree = owner;
            Text1 = text1;
            Text2 = String.Empty;
            Id = id;
            IsHighlighted = false;
            IsVisible = true;
            IsActive = true;
        }

        /// <summary>
        /// Extended constructor
        /// </summary>
        /// <param name="owner">Tree owning this item</param>
        /// <param name="parent">Parent list item</param>
        /// <param name="text1">Text for the first line of the tree item</param>
        /// <param name="tag">Generic input parameter</param>
        public TreeItemVM(TreeVM owner, TreeItemVM parent, string text1, object tag)
            : base()
        {
            if (parent != null)
            {
                this.SetPropertyValue(() => this.Parent, parent);
            }
            this.SetPropertyValue(() => this.Nodes, new List<TreeItemVM>());
            OwnerTree = owner;
            Text1 = text1;
            Text2 = String.Empty;
            Tag = tag;
            IsHighlighted = false;
            IsVisible = true;
            IsActive = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// ContextMenu to be displayed on right mouse click
        /// </summary>
        public virtual int  ContextMenuId
        {
            get
            {
                return -1; // no context menu
            }
        }

        /// <summary>
        /// Flag to indicate whether a tool tip should be displayed
        /// </summary>
        public virtual bool HasTooltip
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Indicates whether the item is active. 
        /// </summary>
        public virtual bool IsActive
        {
            get { return this.PropertyValue(() => this.IsActive); }
            set { this.SetPropertyValue(() => this.IsActive, value); }
        }

        /// <summary>
        /// Child list items of the list
        /// </summary>
        public List<TreeItemVM> Nodes
        {
            // Read-only reference; children are added to this list, which the constructor always
            // creates.
            get { return this.PropertyValue(() => this.Nodes); }
        }

        /// <summary>
        /// View to virtual nodes list.
        /// </summary>
        public virtual ListCollectionView NodesView
        {
            // Never set in this class, so it stays null unless a derived class supplies a view;
            // RefreshAll and SetExpandStateAllViewItems skip it when null.
            get { return this.PropertyValue(() => this.NodesView); }
        }

        /// <summary>
        /// Parent list item. Root items have a null object as the parent owner.
        /// </summary>
        public TreeItemVM Parent
        {
            get { return this.PropertyValue(() => this.Parent); }
        }

        /// <summary>
        /// Id value
        /// </summary>
        public int Id
        {
            get { return this.PropertyValue(() => this.Id); }
            set { this.SetPropertyValue(() => this.Id, value); }
        }

        /// <summary>
        /// Generic data item
        /// </summary>
        public object Tag
        {
            get { return this.PropertyValue(() => this.Tag); }
            set { this.SetPropertyValue(() => this.Tag, value); }
        }

        /// <summary>
        /// True if the item is currently selected
        /// </summary>
        public bool IsSelected
        {
            get { return this.PropertyValue(() => this.IsSelected); }
            set
            {
                // Stored first, so the owner tree sees IsSelected already true when its
                // SelectedItem setter raises ItemSelected.
                this.SetPropertyValue(() => this.IsSelected, value);
                if (OwnerTree != null)
                {
                    if (IsSelected)
                    {
                        OwnerTree.SelectedItem = this;
                    }
                    else
                    {
                        if (OwnerTree.SelectedItem != null)
                        {
                            // Only clears the tree selection if it is this item, so deselecting an
                            // item that is not selected leaves another selection alone.
                            if (Object.ReferenceEquals(OwnerTree.SelectedItem, this))
                            {
                                OwnerTree.SelectedItem = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True if the item is currently checked (multi-selection)
        /// </summary>
        public bool IsChecked
        {
            get { return this.PropertyValue(() => this.IsChecked); }
            // Setting from outside updates both the whole subtree and the ancestors.
            set { SetIsChecked(value, true, true); }
        }

        /// <summary>
        /// True if the branch extending from this node is currently expanded
        /// </summary>
        public bool IsExpanded
        {
            get { return this.PropertyValue(() => this.IsExpanded); }
            set { this.SetPropertyValue(() => this.IsExpanded, value); }
        }

        /// <summary>
        /// Flag to indicate whether the item is being highlighted
        /// </summary>
        public bool IsHighlighted
        {
            get { return this.PropertyValue(() => this.IsHighlighted); }
            set { this.SetPropertyValue(() => this.IsHighlighted, value); }
        }

        /// <summary>
        /// True if the item is root item (no parent)
        /// </summary>
        public bool IsRootItem
        {
            get
            {
                return (Parent == null);
            }
        }

        /// <summary>
        /// Flag to indicate whether the item is visible.
        /// This field is set to false if the item does not match the filter criterion
        /// </summary>
        public bool IsVisible
        {
            get { return this.PropertyValue(() => IsVisible); }
            set { this.SetPropertyValue(() => this.IsVisible, value); }
        }

        /// <summary>
        /// Generic model object. Not used. To store an object of your choice.
        /// </summary>
        public virtual object Model { get; set; }

        /// <summary>
        /// Image path for notification icons (i.e. tray icons)
        /// </summary>
        public virtual string NotificationImagePath
        {
            get
            {
                return String.Empty;    // default: no image
            }
        }

        /// <summary>
        /// Tree owner of this tree item
        /// </summary>
        public TreeVM OwnerTree
        {
            get { return this.PropertyValue(() => this.OwnerTree); }
            set { this.SetPropertyValue(() => this.OwnerTree, value); }
        }

        /// <summary>
        /// First line of text displayed for this item
        /// </summary>
        public string Text1
        {
            get { return this.PropertyValue(() => this.Text1); }
            set { this.SetPropertyValue(() => this.Text1, value); }
        }

        /// <summary>
        /// Second line of text displayed for this item
        /// </summary>
        public string Text2
        {
            get { return this.PropertyValue(() => this.Text2); }
            set { this.SetPropertyValue(() => this.Text2, value); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Apply filter to tree items: Expand matched items and collapse all others
        /// </summary>
        /// <param name="filterStr">Filter string</param>
        /// <returns>Number of immediate and recursive subitems that match the filter</returns>
        public virtual int ApplyFilter(string filterStr)
        {
            // Case-insensitive match on either text line; a null filterStr throws. An empty filter
            // matches every item with a non-null text.
            bool isMatch = (Text1 != null && Text1.ToUpper().Contains(filterStr.ToUpper()));
            isMatch |= (Text2 != null && Text2.ToUpper().Contains(filterStr.ToUpper()));

            int matches = 0;

            if (Nodes != null)
            { 
                // Children are filtered before this item's own visibility is decided, because a
                // non-matching item stays visible when any descendant matches.
                foreach (TreeItemVM tivm in Nodes)
                {
                    matches += tivm.ApplyFilter(filterStr);
                }
            }

            if (!isMatch)
            {
                IsVisible = (matches != 0) ? true : false;
            }
            else
            {
                IsVisible = true;
                // Example: a matching item with two matching descendants returns 3.
                matches += 1;
            }
            return matches;
        }

        /// <summary>
        /// Comparison function
        /// </summary>
        /// <param name="obj">Object to be compared with</param>
        /// <returns>0 if equal, -1 if smaller, 1 if greater</returns>
        public virtual int CompareTo(object obj)
        {
            TreeItemVM tivm = obj as TreeItemVM;
            if (tivm == null)
            {
                // Anything that is not a TreeItemVM compares as equal.
                return 0;
            }
            // Natural order, so "Item 2" sorts before "Item 10".
            NaturalStringOrderComparer nutscomparer = new NaturalStringOrderComparer();
            return nutscomparer.Compare(Text1, tivm.Text1);
        }

        /// <summary>
        /// Expand my branch up to the root node
        /// </summary>
        public void ExpandBranch()
        {
            Stack<TreeItemVM> ivms = new Stack<TreeItemVM>();

            ivms.Push(this); 
            while (ivms.Count != 0)
            {
                TreeItemVM ivm = ivms.Pop();
                // Walks up through the parent chain, expanding this item and every ancestor to the
                // root.
                if (ivm != null)
                {
                    ivm.IsExpanded = true;
                    if (ivm.Parent != null)
                    {
                        ivms.Push(ivm.Parent);
                    }
                }
            }
        }

        /// <summary>
        /// Find currentlty selected child in this branch.
        /// </summary>
        /// <param name="recursive">True: Recursively search whole branch</param>
        /// <returns>Next selected child or null if not found</returns>
        public TreeItemVM SelectedChild(bool recursive)
        {
            foreach (TreeItemVM nvm in Nodes)
	        {
                // Depth-first: a selected child is returned before any deeper match, and the first
                // child's branch is searched before its later siblings.
                if (nvm.IsSelected)
                {
                    return nvm;
                }
                if (recursive)
                {                    
                    TreeItemVM ti = nvm.SelectedChild(recursive);
                    if (ti != null)
                    {
                        return ti;
                    }
                }
	        }
            return null;
        }

        /// <summary>
        /// Set expansion state of all subitems
        /// </summary>
        /// <param name="expanded">True: Expand all, False: Collapse all subitems</param>
        /// <returns>Returns list of expanded root items to support collapse operation</returns>
        public List<TreeItemVM> SetExpandStateAllItems(bool expanded)
        {
            Stack<TreeItemVM> ivms = new Stack<TreeItemVM>();

            ivms.Push(this);

            List<TreeItemVM> expandedRootItems = new List<TreeItemVM>();

            while (ivms.Count != 0)
            {
                TreeItemVM ivm = ivms.Pop();

                // When collapsing, only the starting item is collected if it is a root; when
                // expanding, every leaf in the subtree is collected instead.
                if (!expanded && ivm.IsRootItem)
                {
                    expandedRootItems.Add(ivm);
                }

                ivm.IsExpanded = expanded;

                // A null or empty Nodes counts as a leaf.
                if ((ivm.Nodes == null) || (ivm.Nodes.Count == 0))
                {
                    // leafe node: add to expanded root item list
                    if (expanded)
                    {
                        expandedRootItems.Add(ivm);
                    }
                }
                else
                {
                    foreach (TreeItemVM memnode in ivm.Nodes)
                    {
                        // Children are pushed in order, so they are visited last-to-first; the
                        // collected list order follows that.
                        ivms.Push(memnode);
                    }
                }
            }

            return expandedRootItems;
        }

        /// <summary>
        /// Set expansion state of all subitems
        /// </summary>
        /// <param name="expanded">True: Expand all, False: Collapse all subitems</param>
        /// <returns>Returns list of expanded root items to support collapse operation</returns>
        public List<TreeItemVM> SetExpandStateAllViewItems(bool expanded)
        {
            Stack<TreeItemVM> ivms = new Stack<TreeItemVM>();

            ivms.Push(this);

            List<TreeItemVM> expandedRootItems = new List<TreeItemVM>();

            while (ivms.Count != 0)
            {
                TreeItemVM ivm = ivms.Pop();

                if (!expanded && ivm.IsRootItem)
                {
                    expandedRootItems.Add(ivm);
                }

                ivm.IsExpanded = expanded;

                // Same walk as SetExpandStateAllItems, but through the filtered NodesView, so
                // children hidden by the view are neither expanded nor collected.
                if ((ivm.NodesView == null) || (ivm.NodesView.IsEmpty))
                {
                    // leafe node: add to expanded root item list
                    if (expanded)
                    {
                        expandedRootItems.Add(ivm);
                    }
                }
                else
                {
                    foreach (TreeItemVM memnode in ivm.NodesView)
                    {
                        ivms.Push(memnode);
                    }
                }
            }
            return expandedRootItems;
        }

        /// <summary>
        /// This function is called in the RefreshAll function, when the tree has been refreshed 
        /// in order to create derived specific functions after tree refresh operation. Abstract
        /// item views can use this function to store any properties that need to be persisted
        /// after the tree refresh was done.
        /// </summary>
        public virtual void Refresh()
        {
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Refresh the item and all subtree items (recursively)
        /// </summary>
        /// <param name="prefSelected">Preferred selected view model item</param>
        public void RefreshAll(TreeItemVM prefSelected)
        {
            if (Nodes != null)
            {
                // Children are refreshed before this item's own Refresh and view refresh, so a
                // parent sees already refreshed subtrees.
                foreach (TreeItemVM memnode in Nodes)
                {
                    memnode.RefreshAll(prefSelected);
                }
            }

            Refresh();

            if (this.NodesView != null)
            {
                this.NodesView.Refresh();

                // Reselects only when this item is the direct parent and the view still shows the
                // item after refresh.
                if ((prefSelected != null)
                    && (prefSelected.Parent == this)
                    && (this.NodesView.PassesFilter(prefSelected)))
                {
                    prefSelected.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Set's the IsChecked flag
        /// </summary>
        /// <param name="value">True or false</param>
        /// <param name="updateChildren">True if children IsChecked flag shall be set, too</param>
        /// <param name="updateParent">True if parent IsChecked flag shall be set, too</param>
        private void SetIsChecked(bool value, bool updateChildren, bool updateParent)
        {
            // The early return stops recursion: propagation ends at items whose state does not
            // change.
            if (value == IsChecked)
            {
                return;
            }

            this.SetPropertyValue(() => IsChecked, value);

            if (updateChildren)
            {
                foreach (TreeItemVM item in Nodes)
                {
                    // Children are updated downward only, so they do not recompute this item while
                    // it is still being set.
                    item.SetIsChecked(value, true, false);
                }
            }
            if (updateParent && Parent != null)
            {
                // A parent is checked if at least one child is checked, and unchecked only when
                // none are.
                bool parentChecked = false;
                foreach (TreeItemVM siblingitem in Parent.Nodes)
                {
                    if (siblingitem.IsChecked)
                    {
                        parentChecked = true;
                        break;
                    }
                }
                // Goes upward only, so siblings are not reset; it stops where the parent's state
                // already matches.
                Parent.SetIsChecked(parentChecked, false, true);
            }
        }
        #endregion
    }
}
