/*
 * A list item view model holding up to three display strings, an integer Id, a Guid UniqueId, a
 * double and an arbitrary Model, plus flags that drive its look in the UI. Every property is
 * stored through VMBase's name-keyed store and raises PropertyChanged on each set. IsActive and
 * IsSelected also raise their own events, but only on a real change. Identity comes from UniqueId,
 * then Id, then the instance, and GetHashCode follows that rule. Sorting uses Text1, filtering
 * matches Text1 or Text2, and Clone copies state into a fresh default item through CloneTo.
 */
using System;
using BrivoLin.Utils;
using BrivoLin.ViewModels.Interfaces;

namespace BrivoLin.ViewModels
{
    /// <summary>
    /// Simple item VM for string display in UI.
    /// </summary>
    public class SimpleItemVM : VMBase, IItemVM, ICloneable, IComparable, IEquatable<SimpleItemVM>
    {
        #region Ctors

        /// <summary>
        /// Chains to the one-text constructor, which runs the default constructor first, so Text3
        /// stays empty and Id stays 0.
        /// </summary>
        public SimpleItemVM(string text1, string text2)
            : this(text1)
        {
            this.Text2 = text2;
            this.IsVisible = true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text"></param>
        public SimpleItemVM(string text)
            : this()
        {
            // Stored as given, replacing the empty default; a null argument leaves Text1 null.
            this.Text1 = text;
            this.IsVisible = true;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SimpleItemVM(string text, int id)
            : this(text)
        {
            this.Id = id;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SimpleItemVM(string text1, string text2, int id)
            : this(text1, id)
        {
            this.Text2 = text2;
        }

        /// <summary>
        /// Runs the whole chain: the default constructor, then Text1, Id, Text2 and finally Text3.
        /// </summary>
        public SimpleItemVM(string text1, string text2, string text3, int id)
            : this(text1, text2, id)
        {
            this.Text3 = text3;
        }

        /// <summary>
        /// Sets each property through its setter, so the store gets an entry for every one. Items
        /// start visible, active and enabled, not selected, highlighted or editable, with empty
        /// texts and no Id or UniqueId.
        /// </summary>
        public SimpleItemVM()
        {
            this.IsActive = true;
            this.IsEnabled = true;
            this.IsHighlighted = false;
            this.IsSelected = false;
            this.IsEditable = false;

            this.Text1 = string.Empty;
            this.Text2 = string.Empty;
            this.Text3 = string.Empty;

            this.IsVisible = true;
            this.Role = 0;
            this.Priority = 0;

            this.Id = 0;
            // Guid.Empty and Id 0 both mean "no key" to Equals and GetHashCode.
            this.UniqueId = Guid.Empty;
            this.ValueDouble = 0.0;
        }

        #endregion

        #region events

        /// <summary>
        /// Active state change notification
        /// </summary>
        public event EventHandler ActiveStateChanged;

        /// <summary>
        /// Selection state change notification
        /// </summary>
        public event EventHandler SelectedStateChanged;

        #endregion

        #region public api

        /// <summary>
        /// Active state 
        /// Both - Drives visual state of displayed item.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.PropertyValue(() => IsActive);
            }

            set
            {
                // The old value is read first so the event below fires only on a real change.
                // PropertyChanged from SetPropertyValue is raised on every set, and before
                // ActiveStateChanged.
                var val = this.IsActive;
                this.SetPropertyValue(() => IsActive, value);
                if (val != value && this.ActiveStateChanged != null)
                {
                    this.ActiveStateChanged(this, new EventArgs());
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.PropertyValue(() => IsEnabled);
            }

            set
            {
                this.SetPropertyValue(() => IsEnabled, value);
            }
        }

        public bool IsHighlighted
        {
            get
            {
                return this.PropertyValue(() => IsHighlighted);
            }

            set
            {
                this.SetPropertyValue(() => IsHighlighted, value);
            }
        }

        /// <summary>
        /// Selection state
        /// Both - Drives visual state of displayed item and sends value into SelectedItem from interface.
        /// </summary>
        public virtual bool IsSelected
        {
            get
            {
                return this.PropertyValue(() => IsSelected);
            }

            set
            {
                // Same order as IsActive: PropertyChanged always fires, then SelectedStateChanged
                // only when the flag flips. For example, setting true on an already selected item
                // raises only PropertyChanged.
                var val = this.IsSelected;
                this.SetPropertyValue(() => IsSelected, value);

                if (val != value && this.SelectedStateChanged != null)
                {
                    this.SelectedStateChanged(this, new EventArgs());
                }
            }
        }

        public virtual bool IsVisible
        {
            get
            {
                return this.PropertyValue(() => IsVisible);
            }

            set
            {
                this.SetPropertyValue(() => IsVisible, value);
            }
        }

        public bool IsEditable
        {
            get
            {
                return this.PropertyValue(() => IsEditable);
            }

            set
            {
                this.SetPropertyValue(() => IsEditable, value);
            }
        }

        public int Priority
        {
            get
            {
                return this.PropertyValue(() => Priority);
            }

            set
            {
                this.SetPropertyValue(() => Priority, value);
            }
        }

        public int Role
        {
            get
            {
                return this.PropertyValue(() => Role);
            }

            set
            {
                this.SetPropertyValue(() => Role, value);
            }
        }

        public Guid UniqueId
        {
            get
            {
                return PropertyValue(() => UniqueId);
            }

            set
            {
                SetPropertyValue(() => UniqueId, value);
            }
        }

        public string Text1
        {
            get
            {
                return this.PropertyValue(() => Text1);
            }

            set
            {
                this.SetPropertyValue(() => Text1, value);
            }
        }

        public string Text2
        {
            get
            {
                return this.PropertyValue(() => Text2);
            }

            set
            {
                this.SetPropertyValue(() => Text2, value);
            }
        }

        public string Text3
        {
            get
            {
                return PropertyValue(() => Text3);
            }

            set
            {
                SetPropertyValue(() => Text3, value);
            }
        }

        public object Model
        {
            get
            {
                return PropertyValue(() => Model);
            }

            set
            {
                SetPropertyValue(() => Model, value);
            }
        }

        public double ValueDouble
        {
            get
            {
                return PropertyValue(() => ValueDouble);
            }

            set
            {
                SetPropertyValue(() => ValueDouble, value);
            }
        }

        public int Id
        {
            get
            {
                return PropertyValue(() => Id);
            }

            set
            {
                SetPropertyValue(() => Id, value);
            }
        }

        /// <summary>
        /// Joins the non-empty texts with " - " in order. Example: Text1 "A", empty Text2 and Text3
        /// "C" give "A - C", while an empty Text1 with Text2 "B" gives " - B".
        /// </summary>
        public virtual string Description
        {
            get
            {
                string text = string.Empty;

                if (!string.IsNullOrEmpty(this.Text1))
                {
                    text += this.Text1;
                }

                if (!string.IsNullOrEmpty(this.Text2))
                {
                    text += @" - ";
                    text += this.Text2;
                }

                if (!string.IsNullOrEmpty(this.Text3))
                {
                    text += @" - ";
                    text += this.Text3;
                }

                return text;
            }
        }

        /// <summary>
        /// Returns the visibility flag of the given item.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool IsItemVisible(object obj)
        {
            // Takes object so it fits a Predicate<object>. A null argument or any other type
            // throws ArgumentException rather than returning false.
            var itemContainter = obj as SimpleItemVM;
            if (itemContainter == null)
            {
                throw new ArgumentException("Given object not type of SimpleItemVM.", "obj");
            }

            return itemContainter.IsVisible;
        }

        /// <summary>
        /// used for UIitems enabling
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool IsItemActive(object obj)
        {
            // Same contract as IsItemVisible, but reads IsActive instead.
            var itemVM = obj as SimpleItemVM;
            if (itemVM == null)
            {
                throw new ArgumentException("Given object not type of SimpleItemVM.", "obj");
            }

            return itemVM.IsActive;
        }

        /// <summary>
        /// Applies filter to the internal data
        /// </summary>
        /// <param name="filterString"></param>
        public virtual void ApplyFilter(string filterString)
        {
            // Case is ignored by lowering both sides, and Text3 is not searched. An empty filter
            // matches every item, because any string contains the empty string. Example: filter
            // "AB" against Text1 "xabx" makes the item visible.
            var found = this.Text1.ToLower().Contains(filterString.ToLower());

            found |= this.Text2.ToLower().Contains(filterString.ToLower());

            this.IsVisible = found;
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// Starts from a default item, so texts left empty in the source stay empty in the copy,
        /// and event subscribers are not carried over.
        /// </summary>
        public virtual object Clone()
        {
            SimpleItemVM retval = new SimpleItemVM();
            this.CloneTo(retval);
            return retval;
        }

        /// <summary>
        /// business logic comparison
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual int CompareTo(object obj)
        {
            // Anything that is not a SimpleItemVM, null included, compares as equal (0) rather
            // than throwing.
            var compareItem = obj as SimpleItemVM;

            if (compareItem == null)
            {
                return 0;
            }

            var stringOrderComparer = new NaturalStringOrderComparer();
            // Ordering uses Text1 alone, through NaturalStringOrderComparer.
            return stringOrderComparer.Compare(this.Text1, compareItem.Text1);
        }

        public override bool Equals(object obj)
        {
            SimpleItemVM stuItem = obj as SimpleItemVM;
            if (stuItem == null)
            {
                // Arguments that are not items fall back to the inherited reference equality.
                return base.Equals(obj);
            }

            return this.Equals(stuItem);
        }

        public virtual bool Equals(SimpleItemVM otherItem)
        {
            if (otherItem == null)
            {
                return base.Equals(otherItem);
            }

            // UniqueId wins when both items have one. Example: two items with the same Guid are
            // equal even if their Ids differ.
            if (this.UniqueId != Guid.Empty && otherItem.UniqueId != Guid.Empty)
            {
                return this.UniqueId.Equals(otherItem.UniqueId);
            }            

            // Reached only when at least one item lacks a UniqueId. Example: one item with a Guid
            // and one without, both with Id 7, are equal.
            if (this.Id != 0 && otherItem.Id != 0)
            {
                return this.Id == otherItem.Id;
            }

            // With no shared key, an item equals only itself.
            return base.Equals(otherItem);
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(this.Text1))
            {
                // With no Text1, falls back to object's ToString, which gives the type name.
                return base.ToString();
            }

            return this.Text1;
        }

        /// <summary>
        /// Items with a UniqueId or an Id can equal each other across keys in Equals, so they
        /// share one hash; items without either hash by instance.
        /// </summary>
        public override int GetHashCode()
        {
            if (UniqueId != Guid.Empty || Id != 0)
            {
                return 0;
            }
            return base.GetHashCode();            
        }

        #endregion

        #region Implementation

        /// <summary>
        /// A null target is ignored. Values go through the target's setters, so its
        /// PropertyChanged, ActiveStateChanged and SelectedStateChanged handlers can fire.
        /// </summary>
        protected virtual void CloneTo(SimpleItemVM targetItem)
        {
            if (targetItem == null)
            {
                return;
            }

            targetItem.IsActive = this.IsActive;
            targetItem.IsEnabled = this.IsEnabled;
            targetItem.IsHighlighted = this.IsHighlighted;
            targetItem.IsSelected = this.IsSelected;
            targetItem.IsVisible = this.IsVisible;
            targetItem.IsEditable = this.IsEditable;
            targetItem.Id = this.Id;
            targetItem.Priority = this.Priority;
            targetItem.Role = this.Role;
            targetItem.UniqueId = this.UniqueId;
            targetItem.ValueDouble = this.ValueDouble;

            // Texts are copied only when non-empty, so a null or empty source text leaves the
            // target's own value, which is empty for a fresh Clone.
            if (string.IsNullOrEmpty(this.Text1) == false)
            {
                targetItem.Text1 = this.Text1.Clone() as string;
            }

            if (string.IsNullOrEmpty(this.Text2) == false)
            {
                targetItem.Text2 = this.Text2.Clone() as string;
            }

            if (string.IsNullOrEmpty(this.Text3) == false)
            {
                targetItem.Text3 = this.Text3.Clone() as string;
            }

            // Model is copied only when it implements ICloneable; any other Model is not shared,
            // and the target keeps whatever it already had.
            var cloneModel = this.Model as ICloneable;
            if (cloneModel != null)
            {
                targetItem.Model = cloneModel.Clone();
            }
        }        

        #endregion
    }
}
