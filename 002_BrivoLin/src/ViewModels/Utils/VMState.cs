/*
 * Takes a snapshot of a VMBase's properties that carry RestorablePropertyAttribute and can later
 * write it back to a view model. The constructor uses reflection to read the public properties
 * that have no index parameters. Each value is stored under the property's name: value types as
 * they are, ICloneable values as clones, nulls as null, and nested VMBase properties as their own
 * recursive VMState. ApplyTo walks the target's properties the same way and writes copies back or
 * recurses into nested states. TryGetPropertyValue reads one stored entry by name and expected
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Reflection;

namespace BrivoLin.ViewModels.Utils
{
    /// <summary>
    /// Store and restore programms properties to maintain them when the program is unloaded and 
    /// reloaded again.
    /// </summary>
    public partial class VMState
    {
        /// <summary>
        /// Maps each property name to a stored copy, a null, or a child VMState for nested
        /// properties. Properties whose values could not be copied have no entry here.
        /// </summary>
        private readonly Dictionary<string, Object> stateValues
            = new Dictionary<string, object>();

        /// <summary>
        /// Constructor, initializes VMState object with current state of the passed in VMBase 
        /// object.
        /// </summary>
        /// <param name="vm">vm whose state is captured by this VMState object</param>
        public VMState(VMBase vm)
        {
            InitFromVM(vm);
        }

        /// <summary>
        /// Try and apply the stored state to the passed in VMBase
        /// </summary>
        /// <param name="vm">VMBase object to apply the state to</param>
        /// <returns>True if it was able to apply the state fully, else returnes false</returns>
        public bool ApplyTo(VMBase vm)
        {
            Type vmType = vm.GetType();
            PropertyInfo[] allProps = vmType.GetProperties();
            bool success = true;

            foreach (PropertyInfo prop in allProps)
            {
                if (IsPropertyValid(prop))
                {
                    object propValue = null;
                    // A missing entry sets the overall result to false, but the loop still
                    // restores every other property it can.
                    bool found = stateValues.TryGetValue(prop.Name, out propValue);
                    if (found)
                    {
                        RestorablePropertyAttribute rpAttribute = GetPropertyAttribute(prop);

                        if (rpAttribute != null)
                        {
                            if (rpAttribute.IsNested)
                            {
                                // A nested property is restored into the target's existing child
                                // view model rather than replacing it. If that child is null, the
                                // property is skipped.
                                if (!typeof(VMState).IsAssignableFrom(propValue.GetType()))
                                {
                                    throw new InvalidOperationException(String.Format(
                                        "Nested restorable property value must be type of CRevVMState "
                                        + "(property: {0}).", prop.Name));
                                }
                                VMBase vmbase = prop.GetValue(vm, null) as VMBase;
                                if (vmbase != null)
                                {
                                    VMState rvmState = propValue as VMState;
                                    rvmState.ApplyTo(vmbase);
                                }
                            }
                            else
                            {
                                object objCopy = null;
                                // The value is copied again before it is set, so applying the same
                                // snapshot to several view models does not hand them one shared
                                // cloneable instance. Values that cannot be copied leave the
                                // property unchanged.
                                if (GetPropertyValueCopy(propValue, out objCopy))
                                {
                                    prop.SetValue(vm, objCopy, null);
                                }
                            }
                        }
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Checks weather a property is defined as being a restorable property
        /// </summary>
        /// <param name="property">Name of the property to check</param>
        /// <param name="val">Object the result is to be copied to if it has been found</param>
        /// <returns>True if yes, else false</returns>
        public bool TryGetPropertyValue<TValue>(string property, out TValue val)
        {
            object itemVal = null;
            val = default(TValue);

            if (!stateValues.TryGetValue(property, out itemVal))
            {
                return false;
            }

            // A stored null fails this type test. A property captured as null therefore returns
            // false, with val left at default(TValue).
            if (itemVal is TValue)
            {
                val = (TValue)itemVal;
                return true;
            }
            else
            {
                return false;
            }
        }

        #region Helpers
        private static RestorablePropertyAttribute GetPropertyAttribute(PropertyInfo propInfo)
        {
            // When several attributes are found, only the first one returned is used.
            Object[] attributes = propInfo.GetCustomAttributes(
                typeof(RestorablePropertyAttribute), true);
            RestorablePropertyAttribute rpAttribute = null;
            if (attributes != null && attributes.Length > 0)
            {
                rpAttribute = (RestorablePropertyAttribute)attributes[0];
            }
            return rpAttribute;
        }

        private bool GetPropertyValueCopy(Object source, out object copy)
        {
            copy = null;

            // Null counts as a successful copy, so null properties are stored and later restored
            // as null.
            if (source == null)
            {
                return true;
            }



            // Boxed value types such as int, bool, enums and structs are stored by reference to
            // the box. Setting the value back unboxes it, so no state is shared. Strings are not
            // value types and go through the ICloneable path instead.
            if (source as ValueType != null)
            {
                copy = source;
                return true;
            }

            var icloneable = source as ICloneable;

            if (icloneable != null)
            {
                copy = ((ICloneable)source).Clone();
                return true;
            }

            // Reference types that are not ICloneable are not captured at all. ApplyTo then finds
            // no entry for them and returns false.
            return false;
        }

        private void InitFromVM(VMBase vm)
        {
            Type vmType = vm.GetType();
            PropertyInfo[] allProps = vmType.GetProperties();

            foreach (PropertyInfo prop in allProps)
            {
                if (IsPropertyValid(prop))
                {
                    StorePropertyValue(prop, vm);
                }
            }
        }

        private bool IsPropertyValid(PropertyInfo propInfo)
        {
            // Indexers are excluded because GetValue(vm, null) cannot read them without index
            // arguments.
            if (propInfo.GetIndexParameters().GetLength(0) > 0)
            {
                return false;
            }

            if (!propInfo.IsDefined(typeof(RestorablePropertyAttribute), true))
            {
                return false;
            }
            return true;
        }

        private bool StorePropertyValue(PropertyInfo propInfo, VMBase vm)
        {
            string propName = propInfo.Name;
            object propValue = propInfo.GetValue(vm, null);
            RestorablePropertyAttribute rpAttribute = GetPropertyAttribute(propInfo);

            if (rpAttribute == null)
            {
                return false;
            }

            if (rpAttribute.IsNested)
            {
                // The nested child's type is checked before it is captured. The child is recorded
                // as a VMState, which ApplyTo later requires when it meets the same IsNested
                // attribute.
                if (!typeof(VMBase).IsAssignableFrom(propValue.GetType()))
                {
                    throw new InvalidOperationException(String.Format(
                        "Nested restorable property must be inherited from CRevVMBase "
                        + "(property: {0}).", propInfo.Name));
                }
                VMState vmState = new VMState((VMBase)propValue);
                stateValues.Add(propName, (object)vmState);
                return true; // we don't really care
            }
            else
            {
                object copy = null;
                if (GetPropertyValueCopy(propValue, out copy))
                {
                    stateValues.Add(propName, copy);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion
    }
}
