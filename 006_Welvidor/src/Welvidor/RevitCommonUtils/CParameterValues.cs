using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Writing values through the wrapper: a missing parameter or a value of another storage type
    /// gives false.
    /// </summary>
    public partial class CParameter
    {
        /// <summary>How the Revit parameter stores its value; None when there is no parameter.</summary>
        public StorageType storageType
        {
            get
            {
                if (m_parameter != null)
                    return m_parameter.StorageType;
                else
                    return StorageType.None;
            }
        }

        /// <summary>Sets a double given in the display unit.</summary>
        public bool set(double value, DisplayUnitType unit)
        {
            return set<double>(UnitUtils.ConvertToInternalUnits(value, unit));
        }

        /// <summary>Sets a value of the parameter's own storage type (bool goes to an integer parameter).</summary>
        public bool set<T>(T value)
        {
            if (m_parameter == null || m_parameter.IsReadOnly)
                return false;
            object v = value;
            switch (m_parameter.StorageType)
            {
                case StorageType.Double:
                    if (v is double || v is float || v is int)
                        return m_parameter.Set(Convert.ToDouble(v));
                    return false;
                case StorageType.Integer:
                    if (v is bool)
                        return m_parameter.Set((bool)v ? 1 : 0);
                    if (v is int || v is short || v is byte)
                        return m_parameter.Set(Convert.ToInt32(v));
                    return false;
                case StorageType.String:
                    return v is string && m_parameter.Set((string)v);
                case StorageType.ElementId:
                    return v is ElementId && m_parameter.Set((ElementId)v);
                default:
                    return false;
            }
        }

        /// <summary>The value as T, when T fits the storage type.</summary>
        public bool tryGet<T>(ref T value)
        {
            if (m_parameter == null || !m_parameter.HasValue)
                return false;
            object v;
            Type t = typeof(T);
            switch (m_parameter.StorageType)
            {
                case StorageType.Double:
                    if (t != typeof(double)) return false;
                    v = m_parameter.AsDouble();
                    break;
                case StorageType.Integer:
                    if (t == typeof(int)) v = m_parameter.AsInteger();
                    else if (t == typeof(bool)) v = m_parameter.AsInteger() != 0;
                    else return false;
                    break;
                case StorageType.String:
                    if (t != typeof(string)) return false;
                    v = m_parameter.AsString();
                    break;
                case StorageType.ElementId:
                    if (t != typeof(ElementId)) return false;
                    v = m_parameter.AsElementId();
                    break;
                default:
                    return false;
            }
            value = (T)v;
            return true;
        }

        /// <summary>Copies the raw value of another parameter of the same storage type.</summary>
        public bool copyValueFrom(CParameter source)
        {
            if (m_parameter == null || source == null || source.parameter == null
                || source.storageType != storageType)
                return false;
            switch (storageType)
            {
                case StorageType.Double: return set<double>(source.asDouble());
                case StorageType.Integer: return set<int>(source.asInteger());
                case StorageType.String: return set<string>(source.parameter.AsString() ?? string.Empty);
                case StorageType.ElementId: return set<ElementId>(source.asElementId());
                default: return false;
            }
        }

        /// <summary>Puts the parameter back to its empty value.</summary>
        public bool resetValue()
        {
            switch (storageType)
            {
                case StorageType.Double: return set<double>(0.0);
                case StorageType.Integer: return set<int>(0);
                case StorageType.String: return set<string>(string.Empty);
                case StorageType.ElementId: return set<ElementId>(ElementId.InvalidElementId);
                default: return false;
            }
        }
    }

    public partial class CSharedParameter
    {
        /// <summary>Wraps a shared parameter found on an element; its definition is the one of its GUID, when known.</summary>
        public CSharedParameter(Parameter parameter) : base(parameter)
        {
            try
            {
                CSharedParamDef def = CParamDefs.instance(parameter.Element.Document.Application).definition(parameter.GUID);
                if (def != null)
                    m_definition = def;
            }
            catch (EParamHandlingException)
            {
                // Without the definitions the wrapper keeps a blank definition.
            }
        }
    }
}
