using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CParameterManager
    {
        /// <summary>
        /// Adds a (non-shared) family parameter to the family document from its definition: the
        /// binding of the family's category gives instance or type, and the formula or the default
        /// value. An associated parameter is the parameter of that name on the instances of the
        /// nested symbol, which the new parameter then drives.
        /// </summary>
        public FamilyParameter addFamilyParameter(CFamilyParamDef def, FamilySymbol symbol)
        {
            if (!m_document.IsFamilyDocument)
                throw new System.InvalidOperationException("Allowed only for family documents");
            FamilyManager manager = m_document.FamilyManager;
            BuiltInCategory cat = (BuiltInCategory)m_document.OwnerFamily.FamilyCategory.Id.IntegerValue;
            CParameterBinding binding = def.parameterBinding(cat, -1);

            FamilyParameter param = manager.get_Parameter(def.name);
            if (param == null)
                param = manager.AddParameter(def.name, def.group, def.parameterType, binding.isInstance);

            if (!String.IsNullOrEmpty(binding.formula))
            {
                manager.SetFormula(param, binding.getFormula(m_document));
            }
            else if (!String.IsNullOrEmpty(binding.defaultValueStr))
            {
                switch (param.StorageType)
                {
                    case StorageType.Double: manager.Set(param, binding.defaultValueDouble); break;
                    case StorageType.Integer: manager.Set(param, binding.defaultValueInt); break;
                    case StorageType.String: manager.Set(param, binding.defaultValueStr); break;
                }
            }

            if (def.associatedFamilyParam != null && symbol != null)
            {
                foreach (Element e in new FilteredElementCollector(m_document).OfClass(typeof(FamilyInstance)).ToElements())
                {
                    FamilyInstance instance = e as FamilyInstance;
                    if (instance == null || instance.Symbol.Id != symbol.Id)
                        continue;
                    Parameter nested = instance.LookupParameter(def.associatedFamilyParam.name);
                    if (nested != null)
                        manager.AssociateElementParameterToFamilyParameter(nested, param);
                }
            }
            return param;
        }
    }
}
