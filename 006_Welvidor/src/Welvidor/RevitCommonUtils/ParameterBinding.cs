using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Absztract base class for binding parameters to categories or part classes.
    /// This object must be disposed when no longer in use by calling the 
    /// IDisposable.Dispose method or by declaring the object inside a using block.
    /// </summary>
    public class CParameterBinding : System.IDisposable
    {
        /// <summary>
        /// Each derived binding class has a category or part-class target, and this base class
        /// holds the rest of the settings as strings, so nothing here depends on the target.
        /// </summary>
        protected bool m_isInstance;         // Instance or type 
        protected bool m_isProject;
        protected string m_defaultValue;
        protected string m_formula;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CParameterBinding()
        {
            m_isInstance = false;
            m_isProject = false;
            // Defaults are empty strings, not null, so the typed getters below return their
            // fallback values (0, 0.0, InvalidElementId) on a new object.
            m_defaultValue = "";
            m_formula = "";
        }

        public bool isInstance
        {
            get { return m_isInstance; }
            set { m_isInstance = value; }
        }
        public bool isProject
        {
            get { return m_isProject; }
            set { m_isProject = value; }
        }
        public string defaultValueStr
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }
        /// <summary>
        /// Returns 0 when no default is set and -1 when the text is not an integer or does not fit
        /// in Int32, so -1 means both "unparsable" and a real -1.
        /// </summary>
        public int defaultValueInt
        {
            get
            {
                int result;
                if ( string.IsNullOrEmpty(m_defaultValue) )
                    result = 0;
                else
                {
                    try
                    {
                        result = Convert.ToInt32(m_defaultValue);
                    }
                    catch (System.FormatException)
                    {
                        result = -1;
                    }
                    catch (OverflowException)
                    {
                        result = -1;
                    }
                }
                return result;
            }
            set
            {
                // The cast does nothing because value is already an int; the stored text is the
                // plain decimal form.
                int val = (int)value;
                m_defaultValue = val.ToString();
            }
        }
        /// <summary>
        /// An empty default reads as 0.0. The text goes through StaticUtils in both directions, so
        /// the get and set stay consistent with each other.
        /// </summary>
        public double defaultValueDouble
        {
            get
            {
                double val;
                if ( string.IsNullOrEmpty(m_defaultValue) )
                    val = 0.0;
                else
                    val = StaticUtils.StringToDouble(m_defaultValue);
                return val;
            }
            set
            {
                m_defaultValue = StaticUtils.DoubleToString(value);
            }
        }
        /// <summary>
        /// An empty or unparsable default, or one that overflows Int32, gives
        /// ElementId.InvalidElementId and never null.
        /// </summary>
        public ElementId defaultValueElementId
        {
            get
            {
                ElementId elementId = null;
                ElementId result;
                if (string.IsNullOrEmpty(m_defaultValue))
                    result = ElementId.InvalidElementId;
                else
                {
                    try
                    {
                        elementId = new ElementId(Convert.ToInt32(m_defaultValue));
                    }
                    catch (System.FormatException)
                    {
                        elementId = ElementId.InvalidElementId;
                    }
                    catch (OverflowException)
                    {
                        elementId = ElementId.InvalidElementId;
                    }
                    result = elementId;
                }
                return result;
            }
            set
            {
                // This relies on ElementId.ToString giving the integer value, so that the getter
                // can parse it back. A null value throws here.
                m_defaultValue = value.ToString();
            }
        }
        public string formula
        {
            get { return m_formula; }
            set { m_formula = value; }
        }

        /// <summary>
        /// Get the formula where all shraed parameter ids are replaced by actual name.
        /// If formula is null or empty return empty string.
        /// </summary>
        /// <param name="doc">Revit project document</param>
        /// <returns></returns>
        public string getFormula(Document doc)
        {
            int i;
            string result = null;
            CSharedParamDef def;
            string[] formElements = null, formElements2 = null;
            bool replaced;
            CParamDefs paramDefs = null;

            formElements = null;
            formElements2 = null;
            def = null;
            if (string.IsNullOrEmpty(formula))
                result = string.Empty;
            else
            {
                result = formula;
                paramDefs = CParamDefs.instance(doc.Application);
                // Two copies of the same split are made. Matching is always done against the
                // untouched first copy, so a replaced name can never be matched again by a later
                // definition.
                formElements = result.Split(' ');
                formElements2 = result.Split(' ');
                replaced = false;
                foreach (CSharedParamDef def_loopVariable in paramDefs.sharedParamDefinitions.Values)
                {
                    def = def_loopVariable;
                    for (i = 0; i < formElements.Length; ++i)
                    {
                        // Tokens are split on single spaces only, so a parameter id next to an
                        // operator or parenthesis with no space between them is not replaced.
                        if (formElements[i].Equals(def.originalName))
                        {
                            formElements2[i] = def.name;
                            replaced = true;
                        }
                    }
                }
                // When nothing matched, the original formula string is returned as it was and not
                // rebuilt from the tokens.
                if (replaced)
                    result = string.Join(" ", formElements2);
            }
            return result;
        }

        #region Dispose method

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// There is nothing to release here. The overrides still chain to this method so that
        /// subclasses follow the standard dispose pattern.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }

    public class CCategoryBinding : CParameterBinding
    {
        BuiltInCategory m_category;

        /// <summary>
        /// Constructor 1.
        /// </summary>
        /// <param name="category">Object parameter will be bind to.</param>
        /// <param name="isInstance">Specifies that parameter will be instance or type.</param>
        /// <param name="isProject">Specifies that parameter will be instance or type.</param>
        /// <param name="defaultValue">Value in Milliimeters or Degrees</param>
        /// <param name="unit">Internal unit of paramaeter</param>
        /// <param name="formula">Parameter formula.</param>
        public CCategoryBinding(
            BuiltInCategory category,
            [MarshalAs(UnmanagedType.U1)] bool isInstance,
            [MarshalAs(UnmanagedType.U1)] bool isProject,
            double defaultValue,
            DisplayUnitType unit,
            string formula
            )
        {
            bool completed = false;
            try
            {
                m_category = category;
                m_isInstance = isInstance;
                m_isProject = isProject;
                m_formula = formula;
                // The default is given in display units, for example millimetres, and is stored in
                // Revit internal units. With unit set to millimetres, 304.8 is stored as 1.0 foot.
                double defaultValueInFoot = UnitUtils.ConvertToInternalUnits(defaultValue, unit);
                m_defaultValue = StaticUtils.DoubleToString(defaultValueInFoot);
                completed = true;
            }
            finally
            {
                // If any assignment or the unit conversion throws, the object is disposed before
                // the exception reaches the caller.
                if (!completed)
                    Dispose(true);
            }
        }

        /// <summary>
        /// Constructor for Categoryman.
        /// </summary>
        /// <param name="category">Object parameter will be bind to.</param>
        /// <param name="isInstance">Specifies that parameter will be instance or type.</param>
        /// <param name="isProject">Specifies that parameter will be instance or type.</param>
        /// <param name="defaultValue">Value in Milliimeters or Degrees</param>
        /// <param name="formula">Parameter formula.</param>
        public CCategoryBinding(
            BuiltInCategory category,
            [MarshalAs(UnmanagedType.U1)] bool isInstance,
            [MarshalAs(UnmanagedType.U1)] bool isProject,
            string defaultValue,
            string formula
            )
        {
            bool completed = false;
            try
            {
                m_category = category;
                m_isInstance = isInstance;
                m_isProject = isProject;
                // The string is stored as given, with no unit conversion, so it must already be in
                // internal units if it is meant to be numeric.
                m_defaultValue = defaultValue;
                m_formula = formula;
                completed = true;
            }
            finally
            {
                if (!completed)
                    Dispose(true);
            }
        }

        public CCategoryBinding()
        {
            bool completed = false;
            try
            {
                // -1 is used as a marker for "no category chosen yet". It is not a real built-in
                // category.
                m_category = (BuiltInCategory)(-1);
                completed = true;
            }
            finally
            {
                if (!completed)
                    Dispose(true);
            }
        }

        public BuiltInCategory category
        {
            get { return m_category; }
            set { m_category = value; }
        }


        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // get rid of managed resources
                try
                {
                }
                finally
                {
                    // base.Dispose runs in the finally block, so the base class is disposed even
                    // if later cleanup added in the try block throws.
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }
    }

    public class CPartClassBinding : CParameterBinding
    {
        /// <summary>
        /// 0 is the value given by the default constructor, so it stands for "no part class set".
        /// </summary>
        private int m_partClassId;

        /// <summary>
        /// Constructor 1.
        /// </summary>
        /// <param name="partClassId">Object parameter will be bind to.</param>
        /// <param name="isInstance">Specifies that parameter will be instance or type.</param>
        /// <param name="isProject">Specifies that parameter will be instance or type.</param>
        /// <param name="defaultValue">Value in Milliimeters or Degrees</param>
        /// <param name="unit">Internal unit of paramaeter</param>
        /// <param name="formula">Parameter formula.</param>
        public CPartClassBinding(
            int partClassId,
            [MarshalAs(UnmanagedType.U1)] bool isInstance,
            [MarshalAs(UnmanagedType.U1)] bool isProject,
            double defaultValue,
            DisplayUnitType unit,
            string formula
            )
        {
            bool completed = false;
            try
            {
                m_partClassId = partClassId;
                m_isInstance = isInstance;
                m_isProject = isProject;
                m_formula = formula;
                // The conversion works the same way as in CCategoryBinding: display units in,
                // internal feet stored as text.
                double defaultValueInFoot = UnitUtils.ConvertToInternalUnits(defaultValue, unit);
                m_defaultValue = StaticUtils.DoubleToString(defaultValueInFoot);
                completed = true;
            }
            finally
            {
                if (!completed)
                    Dispose(true);
            }
        }

        /// <summary>
        /// Constructor for Model Manager.
        /// </summary>
        /// <param name="partClassId">Object parameter will be bind to.</param>
        /// <param name="isInstance">Specifies that parameter will be instance or type.</param>
        /// <param name="isProject">Specifies that parameter will be instance or type.</param>
        /// <param name="defaultValue">Value in Milliimeters or Degrees</param>
        /// <param name="formula">Parameter formula.</param>
        public CPartClassBinding(
            int partClassId,
            [MarshalAs(UnmanagedType.U1)] bool isInstance,
            [MarshalAs(UnmanagedType.U1)] bool isProject,
            string defaultValue,
            string formula
        )
        {
            bool completed = false;
            try
            {
                m_partClassId = partClassId;
                m_isInstance = isInstance;
                m_isProject = isProject;
                m_defaultValue = defaultValue;
                m_formula = formula;
                completed = true;
            }
            finally
            {
                if (!completed)
                    Dispose(true);
            }
        }

        public CPartClassBinding()
        {
            bool completed = false;
            try
            {
                // The default constructor leaves the target unset, so the caller must assign
                // partClassId before the binding is used.
                m_partClassId = 0;
                completed = true;
            }
            finally
            {
                if (!completed)
                    Dispose(true);
            }
        }

        public int partClassId
        {
            get { return m_partClassId; }
            set { m_partClassId = value; }
        }


        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // get rid of managed resources
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }

    }

}
