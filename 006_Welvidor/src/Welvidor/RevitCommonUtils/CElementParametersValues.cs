/*
 * Gives typed access to an element's parameters by five kinds of key: GUID, name,
 * BuiltInParameter, CSharedParamId and CParamId. Each public overload resolves its key with the
 * matching parameter(...) lookup and passes the resulting CParameter to one of four private
 * helpers. The try forms report a missing or unconvertible value as false. getValue throws
 * InvalidOperationException with a message naming the key. setValue returns false when no
 * parameter stands behind the key.
 */
using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Reading and writing values by key: tryGetValue gives false where getValue throws (missing
    /// parameter, value of another type).
    /// </summary>
    public partial class CElementParameters
    {
        private static bool tryGetDouble(CParameter param, ref double value, DisplayUnitType unit)
        {
            // A double is read only from a bound parameter that has a value and is stored as
            // Double; in every other case value keeps what the caller passed in.
            if (param == null || param.parameter == null || !param.hasValue || param.storageType != StorageType.Double)
                return false;
            // The stored internal value is converted to the requested unit, so a 1-foot length
            // read with DUT_MILLIMETERS gives 304.8.
            value = param.asDouble(unit);
            return true;
        }

        private static bool tryGetTyped<T>(CParameter param, ref T value)
        {
            // A null CParameter gives false without touching value; otherwise CParameter.tryGet
            // decides whether the stored value fits T.
            return param != null && param.tryGet<T>(ref value);
        }

        private static T getTyped<T>(CParameter param, string key)
        {
            // The two throws keep "not found" apart from "wrong type"; only the first carries the
            // key text the caller built.
            if (param == null || param.parameter == null)
                throw new InvalidOperationException("Parameter not found: " + key);
            T value = default(T);
            if (!param.tryGet<T>(ref value))
                throw new InvalidOperationException("Invalid storage type");
            return value;
        }

        private static bool setTyped<T>(CParameter param, T value)
        {
            // Returns false when the key found nothing; otherwise the result of CParameter.set is
            // passed back.
            return param != null && param.parameter != null && param.set<T>(value);
        }

        public bool tryGetValue(Guid paramGuid, ref double value, DisplayUnitType unit) { return tryGetDouble(parameter(paramGuid), ref value, unit); }
        public bool tryGetValue(string paramName, ref double value, DisplayUnitType unit) { return tryGetDouble(parameter(paramName), ref value, unit); }
        public bool tryGetValue(BuiltInParameter paramId, ref double value, DisplayUnitType unit) { return tryGetDouble(parameter(paramId), ref value, unit); }
        public bool tryGetValue(CSharedParamId paramId, ref double value, DisplayUnitType unit) { return tryGetDouble(parameter(paramId), ref value, unit); }
        public bool tryGetValue(CParamId paramId, ref double value, DisplayUnitType unit) { return tryGetDouble(parameter(paramId), ref value, unit); }

        public bool tryGetValue<T>(Guid paramGuid, ref T value) { return tryGetTyped(parameter(paramGuid), ref value); }
        public bool tryGetValue<T>(string paramName, ref T value) { return tryGetTyped(parameter(paramName), ref value); }
        public bool tryGetValue<T>(BuiltInParameter paramId, ref T value) { return tryGetTyped(parameter(paramId), ref value); }
        public bool tryGetValue<T>(CSharedParamId paramId, ref T value) { return tryGetTyped(parameter(paramId), ref value); }
        public bool tryGetValue<T>(CParamId paramId, ref T value) { return tryGetTyped(parameter(paramId), ref value); }

        public T getValue<T>(Guid paramGuid) { return getTyped<T>(parameter(paramGuid), paramGuid.ToString()); }
        public T getValue<T>(string paramName) { return getTyped<T>(parameter(paramName), paramName); }
        /// <summary>
        /// Enum.GetName gives the member name, e.g. "BuiltInParameter.ALL_MODEL_MARK"; for a value
        /// with no named member it returns null, and the message ends after the prefix.
        /// </summary>
        public T getValue<T>(BuiltInParameter paramId) { return getTyped<T>(parameter(paramId), "BuiltInParameter." + Enum.GetName(typeof(BuiltInParameter), paramId)); }
        public T getValue<T>(CSharedParamId paramId) { return getTyped<T>(parameter(paramId), "CSharedParamId." + Enum.GetName(typeof(CSharedParamId), paramId)); }
        public T getValue<T>(CParamId paramId) { return getTyped<T>(parameter(paramId), "CParamId." + Enum.GetName(typeof(CParamId), paramId)); }

        public bool setValue<T>(Guid paramGuid, T value) { return setTyped(parameter(paramGuid), value); }
        public bool setValue<T>(string paramName, T value) { return setTyped(parameter(paramName), value); }
        public bool setValue<T>(BuiltInParameter paramId, T value) { return setTyped(parameter(paramId), value); }
        public bool setValue<T>(CSharedParamId paramId, T value) { return setTyped(parameter(paramId), value); }
        public bool setValue<T>(CParamId paramId, T value) { return setTyped(parameter(paramId), value); }
    }
}
