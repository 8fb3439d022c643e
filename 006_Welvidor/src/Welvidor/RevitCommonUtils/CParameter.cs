/*
 * Wraps a Revit Parameter together with its owning element and a definition object, so callers can
 * read values without first checking that the parameter exists. When no Revit parameter was found,
 * the value readers return a fixed fallback (0, empty text, an invalid element id, or read-only)
 * instead of throwing. CSharedParameter narrows the definition to a shared one and can bind it to
 * its element's category, then fetch the parameter again. CBuiltInParam records a BuiltInParameter
 * value.
 */
using System;
using System.Runtime.ExceptionServices;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Microsoft.Win32;

namespace Welvidor.RevitCommonUtils
{
    public partial class CParameter : IDisposable
    {
        /// <summary>
        /// Null when the element has no matching parameter. Every accessor below checks this before
        /// touching the Revit object.
        /// </summary>
        protected Parameter m_parameter;
        protected Element m_element;
        protected CParamDef m_definition;

        /// <summary>
        /// For derived classes: the definition starts as a blank CParamDef, which a subclass
        /// replaces with the real one.
        /// </summary>
        protected CParameter()
        {
            m_parameter = null;
            m_element = null;
            m_definition = new CParamDef();
        }

        /// <summary>
        /// parameter must not be null, since its Element is read at once. Because the definition is
        /// blank, name comes from the Revit parameter's own Definition.
        /// </summary>
        public CParameter(Parameter parameter)
        {
            m_parameter = parameter;
            m_element = parameter.Element;
            m_definition = new CParamDef();
        }

        /// <summary>
        /// Chooses the lookup from the definition's paramId. For example, 2500 looks up by GUID,
        /// 1500 by name, and any value outside both ranges is cast to BuiltInParameter. In the GUID
        /// range, a definition that is not a CSharedParamDef leaves the parameter null.
        /// </summary>
        public CParameter(CParamDef definition, Element element)
        {
            CSharedParamDef sharedDef;
            if (definition.paramId >= 2000 && definition.paramId < 3000)
            {
                sharedDef = definition as CSharedParamDef;
                if (sharedDef != null)
                {
                    Guid guid = sharedDef.guid;
                    m_parameter = element.get_Parameter(guid);
                }
            }
            else if (definition.paramId >= 1000 && definition.paramId < 2000)
            {
                m_parameter = element.LookupParameter(definition.name);
            }
            else 
            {
                m_parameter = element.get_Parameter((BuiltInParameter)definition.paramId);
            }
            m_element = element;
            m_definition = definition;
        }

        /// <summary>
        /// Returns null for null input, so a failed lookup can be passed straight in.
        /// </summary>
        public static CParameter createParameter(Parameter parameter) 
        {
            if (parameter == null)
                return null;
            if (parameter.IsShared)
                return new CSharedParameter(parameter);
            else
                return new CParameter(parameter);
        }

        #region プロパティ
        public CParamDef magiDefinition
        {
            get
            {
                return m_definition;
            }
            set
            {
                m_definition = value;
            }
        }

            

        /// <summary>
        /// Without a Revit parameter it falls back to the definition's exact runtime type, so a
        /// subclass of CSharedParamDef reports false.
        /// </summary>
        public bool isShared
        {
            get
            {
                if (m_parameter != null)
                    return m_parameter.IsShared;
                else
                    return (m_definition.GetType() == typeof(CSharedParamDef));
            }
        }

        /// <summary>
        /// A missing parameter counts as read-only, so checking isReadOnly alone also covers the
        /// missing case.
        /// </summary>
        public bool isReadOnly
        {
            get
            {
                if (m_parameter != null)
                    return m_parameter.IsReadOnly;
                else
                    return true;
            }
        }

        public bool paramExists
        {
            get
            {
                if (m_parameter != null)
                    return true;
                else
                    return false;
            }
        }

        public bool hasValue
        {
            get
            {
                if (m_parameter != null)
                    return m_parameter.HasValue;
                else
                    return false;
            }
        }

        /// <summary>
        /// Prefers the name found in the document, then the definition's name (which for
        /// CSharedParamDef may come from its ExternalDefinition), then empty text.
        /// </summary>
        public string name
        {
            get
            {
                if (m_parameter != null)
                    return m_parameter.Definition.Name;
                else if (m_definition != null)
                    return m_definition.name;
                else
                    return string.Empty;
            }
        }

        public Parameter parameter
        {
            get
            {
                return m_parameter;
            }
        }

        public Element element
        {
            get
            {
                return m_element;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Revit stores doubles in internal units, and this converts to the requested display unit.
        /// For example, an internal length of 1 foot becomes 304.8 millimetres. A missing parameter
        /// gives 0 in any unit.
        /// </summary>
        public double asDouble(DisplayUnitType unit)
        {
            return UnitUtils.ConvertFromInternalUnits(asDouble(), unit);
        }

        public double asDouble()
        {
            if (m_parameter != null)
                return m_parameter.AsDouble();
            else
                return 0;
        }

        public ElementId asElementId()
        {
            if (m_parameter != null)
                return m_parameter.AsElementId();
            else
                return ElementId.InvalidElementId;
        }

        public int asInteger()
        {
            if (m_parameter != null)
                return m_parameter.AsInteger();
            else
                return 0;
        }

        public string asValueString()
        {
            if (m_parameter != null)
                return m_parameter.AsValueString();
            else
                return string.Empty;
        }
        #endregion

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
        }

        /// IDisposable の実装 
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /// <summary>
    /// プロジェクト/ファミリ共通パラメータにアクセスするクラス。
    /// </summary>
    public partial class CSharedParameter : CParameter
    {
        /// <summary>
        /// Always looks up by GUID, whatever the paramId. The definition passed in replaces the
        /// blank one created by the protected base constructor.
        /// </summary>
        public CSharedParameter(CSharedParamDef definition, Element element)
        {
            bool ok = false;
            try
            {
                Guid guid = definition.guid;
                m_parameter = element.get_Parameter(guid);
                m_element = element;
                m_definition = definition;
                ok = true;
            }
            finally
            {
                if (!ok)
                    base.Dispose(true);
            }
        }

        #region プロパティ
        /// <summary>
        /// Null when the stored definition is not a CSharedParamDef, for example a plain CParamDef.
        /// </summary>
        public CSharedParamDef sharedDefinition
        {
            get
            {
                return m_definition as CSharedParamDef;
            }
            set
            {
                m_definition = value;
            }
        }

        /// <summary>
        /// Same result as paramExists. bindToCategory below refreshes the parameter after binding.
        /// </summary>
        public bool bindingExists
        {
            get
            {
                if (m_parameter == null)
                    return false;
                else
                    return true;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Binds the shared definition to the element's own category, using its category id as a
        /// BuiltInCategory, then reads the parameter again by GUID so later reads see the new
        /// binding. Needs an element with a category and a non-null sharedDefinition. Returns false
        /// without touching m_parameter when binding fails.
        /// </summary>
        protected bool bindToCategory()
        {
            if (!sharedDefinition.bindToCategory(m_element.Document, (BuiltInCategory)m_element.Category.Id.IntegerValue))
                return false;
            Guid guid = sharedDefinition.guid;
            m_parameter = m_element.get_Parameter(guid);
            return true;
        }
        #endregion

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {

                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #endregion
    }

    /// <summary>
    /// Keeps a BuiltInParameter value. The protected base constructor leaves the parameter and
    /// element null, so an object built this way returns the fallback values from every reader.
    /// </summary>
    public class CBuiltInParam : CParameter
    {
        private BuiltInParameter m_builtInParamDef;

        public CBuiltInParam(BuiltInParameter builtInParamDef)
        {
            bool ok = false;
            try
            {
                m_builtInParamDef = builtInParamDef;
                ok = true;
            }
            finally
            {
                if (!ok)
                    base.Dispose(true);
            }
        }

        #region プロパティ
        public BuiltInParameter builtInParamDef
        {
            get
            {
                return m_builtInParamDef;
            }
        }
        #endregion

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {

                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #endregion
    }
}
