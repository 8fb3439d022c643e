using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using BrivoLin.Utils;
using BrivoLin.ViewModels.Interfaces;

namespace BrivoLin.ViewModels
{
    /// <summary>
    /// Base of viewmodel classes. 
    /// Purpose of ViewModelBase is reducing code duplication in ViewModels 
    /// by supporting data property binding and data validation by data annotations.
    /// </summary>
    public abstract class VMBase : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public VMBase()
        {
            // Base view models start in use; WindowVM turns this off until its window loads.
            InUse = true;
        }

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region IDataErrorInfo Members

        /// <summary>
        /// Only per-property errors are reported; WPF binding reads the indexer, so the
        /// object-level error throws.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get
            {
                throw new NotSupportedException(
                    "IDataErrorInfo.Error is not supported, use IDataErrorInfo.this[propertyName] instead.");
            }
        }

        #endregion

        public bool InUse
        {
            get
            {
                // Stored in the shared value dictionary, so reading and writing go through the
                // same name-keyed store and raise change notifications.
                return this.PropertyValue(() => InUse);
            }

            set
            {
                this.SetPropertyValue(() => InUse, value);
            }
        }

        /// <summary>
        /// Determine if an exception will be thrown when an invalid property name is provided.
        /// The default is false.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        /// <summary>
        /// Binding with ValidatesOnDataErrors calls this per property; an empty string means the
        /// value is valid.
        /// </summary>
        string IDataErrorInfo.this[string propertyName]
        {
            get
            {
                // Return error message if there is an error on the data for this property.
                // If no error, if must return empty string or null
                return OnValidate(propertyName);
            }
        }

        /// <summary>
        /// Setups the property value.
        /// </summary>
        /// <typeparam name="T">property type</typeparam>
        /// <param name="propertySelector">The property selector.</param>
        /// <param name="value">The value.</param>
        protected void SetPropertyValue<T>(Expression<Func<T>> propertySelector, T value)
        {
            // The selector must be a plain member access such as () => Name; anything else throws
            // in PropertyName.
            string propertyName = this.PropertyName(propertySelector);
            this.SetPropertyValue<T>(propertyName, value);
        }

        /// <summary>
        /// Call PropertyChanged notification.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        protected void SetPropertyValue<T>(string propertyName, T value)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("Invalid property name", propertyName);
            }

            // The value is stored and the change raised every time, even when it equals the old
            // value.
            this.propertyValues[propertyName] = value;
            this.NotifyPropertyChanged(propertyName);
        }

        /// <summary>
        /// Read typed value of the property.
        /// Use standard WPF mechanizm for new values.
        /// </summary>
        /// <typeparam name="T">property type</typeparam>
        /// <param name="propertySelector">The property selector.</param>
        /// <returns>value of the property</returns>
        protected T PropertyValue<T>(Expression<Func<T>> propertySelector)
        {
            string propertyName = this.PropertyName(propertySelector);
            return this.PropertyValue<T>(propertyName);
        }

        /// <summary>
        /// Read typed value of the property.
        /// Use standard WPF mechanizm for new values.
        /// </summary>
        /// <typeparam name="T">property return type</typeparam>
        /// <param name="propertyName">The property name.</param>
        /// <returns>value of the property</returns>
        protected T PropertyValue<T>(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("Invalid property name", propertyName);
            }

            object value;

            // A property read before it is ever set gets default(T), for example false for bool or
            // null for string, and that default is cached.
            if (!this.propertyValues.TryGetValue(propertyName, out value))
            {
                // the properties are default initialized
                value = default(T);
                this.propertyValues.Add(propertyName, value);
            }

            // The cast fails when a value of another type was stored under the same name.
            return (T)value;
        }

        /// <summary>
        /// Simple validation rule checking - use attributes IDataErrorInfo
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <returns>Error string, empty otherwise.</returns>
        protected virtual string OnValidate(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("Invalid property name", propertyName);
            }

            string error = string.Empty;
            // Uses the object overload, which falls back to reading the property through its
            // descriptor when nothing is stored yet.
            object value = this.PropertyValue(propertyName);

            ICollection<ValidationResult> results = new List<ValidationResult>(1);

            // Runs every data annotation attribute on the named property against the current
            // stored value.
            var result = Validator.TryValidateProperty(
                value,
                new ValidationContext(this, null, null) { MemberName = propertyName },
                results);

            if (result == false)
            {
                // Only the first failing rule's message is reported, even when several attributes
                // fail.
                ValidationResult validationResult = results.First();
                error = validationResult.ErrorMessage;
            }

            return error;
        }

        /// <summary>
        /// Iterates over validatable properties and checks its validity.
        /// </summary>
        /// <returns>True when all checked properties have valid state, false otherwise.</returns>
        protected virtual bool ValidateProperties()
        {
            // Stops at the first invalid property; properties without validation attributes are
            // never checked.
            PropertyDescriptorCollection properties = this.ValidatableProperties();

            foreach (PropertyDescriptor prop in properties)
            {
                if (string.IsNullOrEmpty(this.OnValidate(prop.Name)) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets validatable properties.
        /// </summary>
        /// <returns>Validatable properties collection.</returns>
        protected virtual PropertyDescriptorCollection ValidatableProperties()
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this);
            PropertyDescriptor[] validateableProperties = new PropertyDescriptor[0];

            // The array is sized for the worst case, where every property is validatable, then
            // shrunk to the count found.
            Array.Resize(ref validateableProperties, properties.Count);

            int i = 0;
            foreach (PropertyDescriptor prop in properties)
            {
                foreach (Attribute attr in prop.Attributes)
                {
                    Type attrType = attr.GetType();
                    // IsSubclassOf skips ValidationAttribute itself and counts only derived
                    // attributes such as Required or Range.
                    if (attrType.IsSubclassOf(typeof(ValidationAttribute)))
                    {
                        validateableProperties.SetValue(prop, i);
                        i++;
                        // One matching attribute is enough to include the property, so each
                        // property is added at most once.
                        break;
                    }
                }
            }

            Array.Resize(ref validateableProperties, i);

            return new PropertyDescriptorCollection(validateableProperties);
        }

        /// <summary>
        /// Notify of the property value changed - call PropertyChanged event
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // A copy of the handler list is taken so a handler removed during the call cannot make
            // it null after the check.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs eventArg = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArg);
            }
        }

        /// <summary>
        /// Notify of the property value changed - call PropertyChanged event
        /// </summary>
        /// <param name="propertySelector">The property selector.</param>
        protected void NotifyPropertyChanged<T>(Expression<Func<T>> propertySelector)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                // The name is worked out only when someone is listening.
                string propertyName = this.PropertyName(propertySelector);
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region implementation

        /// <summary>
        /// Return the property name for the given expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns>property name string</returns>
        private string PropertyName(LambdaExpression expression)
        {
            // Only a direct member access yields a name; a conversion such as a boxed value type
            // produces a different body and throws.
            MemberExpression body = expression.Body as MemberExpression;
            if (body == null)
            {
                throw new InvalidOperationException();
            }

            return body.Member.Name;
        }

        /// <summary>
        /// Read value of a property (object version)
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <returns></returns>
        private object PropertyValue(string propertyName)
        {
            object value;

            // The lookup ignores case, and the value read through the descriptor is cached under
            // the name as given.
            if (!this.propertyValues.TryGetValue(propertyName, out value))
            {
                // get the value by property name and set it to the backup
                var propertyDescriptor = TypeDescriptor.GetProperties(this.GetType()).Find(
                    propertyName, ignoreCase: true);

                if (propertyDescriptor == null)
                {
                    throw new ArgumentException("Invalid property name", propertyName);
                }

                // Reads through the property getter, which for dictionary-backed properties stores
                // the value itself first; the store after it then overwrites that entry.
                value = propertyDescriptor.GetValue(this);

                this.propertyValues[propertyName] = value;
            }

            return value;
        }

        /// <summary>
        /// Warns the developer if this object does not have a public property with the specified name. This
        /// method does not exist in a Release build.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        [Conditional("DEBUG")]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                // Without the flag an unknown name is ignored silently.
                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }
        #endregion

        #region local data

        /// <summary>
        /// Backup dictionary that could connect stored data to property name.
        /// </summary>
        private readonly Dictionary<string, object> propertyValues = new Dictionary<string, object>();

        #endregion
    }
}
