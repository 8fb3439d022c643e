using System;
using System.Linq;

namespace BrivoLin.ViewModels.Utils
{
    /// <summary>
    ///  Indicates that a property is restorable
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RestorablePropertyAttribute : Attribute
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public RestorablePropertyAttribute() 
        {
            // By default the property value is copied directly rather than captured as a nested
            // state.
            IsNested = false;
        }

        /// <summary>
        /// Extended constructor
        /// </summary>
        /// <param name="isNested">
        /// True, if this property is a nested object that cannot be restored by a simple copy
        /// The object must be inherited from VMBase class and the stored value is a 
        /// VMState.
        /// </param>
        public RestorablePropertyAttribute(bool isNested)
        {
            // When true, the property must hold a VMBase at capture time, or VMState throws.
            this.IsNested = isNested;
        }

        /// <summary>
        /// True, if this property is a nested object that cannot be restored by a simple copy
        /// The object must be inherited from VMBase class and the stored value is a 
        /// VMState.
        /// </summary>
        public bool IsNested { get; set; }
    }

}
