/*
 * Models parameter definitions for a Revit add-in. CParamDef keeps a name, type, group and
 * descriptive text, plus two binding lists, one keyed by part class id and one by built-in
 * category, and resolves which binding applies to a given category and part class. CSharedParamDef
 * adds shared-parameter data such as a GUID and a Revit ExternalDefinition. It uses the resolved
 * binding to choose between a type binding and an instance binding when it registers the
 * definition in a document's ParameterBindings map. CFamilyParamDef links to another family
 * parameter definition, and the remaining small classes pair an id or a type with a name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using Autodesk.Revit;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// パラメータの定義を保持するクラス。
    /// </summary>
    public class CParamDef : IDisposable
    {
        /// <summary>
        /// CParameter uses this id to choose how to find the parameter on an element: 2000–2999 by
        /// GUID, 1000–1999 by name, and any other value as a BuiltInParameter.
        /// </summary>
        protected int m_paramId;
        protected string m_name;
        protected BuiltInParameterGroup m_group;
        protected ParameterType m_parameterType;
        protected StorageType m_storageType;
        protected string m_description;
        protected string m_discipline;
        protected string m_firstRelease;
        protected string m_updatedRelease;
        protected List<CCategoryBinding> m_categoryBinding;
        protected List<CPartClassBinding> m_partClassBinding;
        protected List<parameterValidity> m_paramValidity;
        protected CAssociatedParam m_associate;

        /// <summary>
        /// Group and type start at Revit's INVALID values, the text fields start empty, and the
        /// binding lists start empty and non-null. paramId keeps its default of 0 and m_associate
        /// stays null.
        /// </summary>
        public CParamDef()
        {
            m_name = string.Empty;
            m_group = BuiltInParameterGroup.INVALID;
            m_parameterType = ParameterType.Invalid;
            m_description = string.Empty;
            m_discipline = string.Empty;
            m_firstRelease = string.Empty;
            m_updatedRelease = string.Empty;
            m_categoryBinding = new List<CCategoryBinding>();
            m_partClassBinding = new List<CPartClassBinding>();
            m_paramValidity = new List<parameterValidity>();
        }

        #region プロパティ
        public int paramId
        {
            get
            {
                return m_paramId;
            }
            set
            {
                m_paramId = value;
            }
        }

        /// <summary>
        /// Virtual so that CSharedParamDef can report the name of its ExternalDefinition in place
        /// of the stored one.
        /// </summary>
        public virtual string name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public ParameterType parameterType
        {
            get
            {
                return m_parameterType;
            }
            set
            {
                m_parameterType = value;
            }
        }

        public StorageType storageType
        {
            set
            {
                m_storageType = value;
            }
        }

        public BuiltInParameterGroup group
        {
            get
            {
                return m_group;
            }
            set
            {
                m_group = value;
            }
        }

        public string description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }

        public string discipline
        {
            get
            {
                return m_discipline;
            }
            set
            {
                m_discipline = value;
            }
        }

        public string firstRelease
        {
            get
            {
                return m_firstRelease;
            }
            set
            {
                m_firstRelease = value;
            }
        }

        public string updatedRelease
        {
            get
            {
                return m_updatedRelease;
            }
            set
            {
                m_updatedRelease = value;
            }
        }
        
        public CAssociatedParam associateParm
        {
            get
            {
                return m_associate;
            }
            set
            {
                m_associate = value;
            }
        }

        /// <summary>
        /// Uses the first available binding. A definition with no bindings at all returns false.
        /// </summary>
        public bool isInstance
        {
            // Part-class bindings win over category bindings here because parameterBinding checks
            // that list first. The count check is needed: with both lists empty, parameterBinding
            // would throw rather than return null.
            get
            {
                CParameterBinding paramBinding = null;

                if (partClassBindings.Count > 0 || categoryBindings.Count > 0)
                    paramBinding = parameterBinding(BuiltInCategory.INVALID, 0);

                if (paramBinding != null)
                    return paramBinding.isInstance;
                else
                    return false;
            }
        }

        public List<CCategoryBinding> categoryBindings
        {
            get
            {
                return m_categoryBinding;
            }
            set
            {
                m_categoryBinding = value;
            }
        }

        public List<CPartClassBinding> partClassBindings
        {
            get
            {
                return m_partClassBinding;
            }
            set
            {
                m_partClassBinding = value;
            }
        }

        public List<parameterValidity> paramValidity
        {
            get
            {
                return m_paramValidity;
            }
            set
            {
                m_paramValidity = value;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// INVALID acts as a wildcard and returns the first binding when the list is non-empty. Any
        /// other category returns the first entry whose category matches, or null. An empty list
        /// gives null for every input.
        /// </summary>
        public CCategoryBinding categoryBinding(BuiltInCategory category)
        {
            if (m_categoryBinding.Count > 0 && category == BuiltInCategory.INVALID)
                return m_categoryBinding[0];

            foreach (CCategoryBinding catBind in m_categoryBinding)
            {
                if (catBind.category == category)
                    return catBind;
            }
            return null;
        }

        /// <summary>
        /// Part class id 0 is the wildcard and returns the first entry of a non-empty list. Any
        /// other id returns the first entry with that id, or null.
        /// </summary>
        public CPartClassBinding partClassBinding(int partClassId)
        {
            if (m_partClassBinding.Count > 0 && partClassId == 0)
                return m_partClassBinding[0];

            foreach (CPartClassBinding partBind in m_partClassBinding)
            {
                if (partBind.partClassId == partClassId)
                    return partBind;
            }
            return null;
        }

        /// <summary>
        /// Prefers a binding for the given part class, then one for the category, and throws
        /// InvalidOperationException when neither exists. Example: with category X and part class
        /// 5, where there is no entry for 5 but there is one for X, the X binding is returned; with
        /// neither entry, the call throws.
        /// </summary>
        public CParameterBinding parameterBinding(BuiltInCategory category, int partClassId)
        {
            CParameterBinding paramBinding = null;

            // With both wildcards it takes the first part class binding, else the first category
            // binding. If both lists are empty it falls through to the lookups below, which both
            // return null, so the call throws.
            if ((category == BuiltInCategory.INVALID) && (partClassId == 0))
            {
                if (partClassBindings.Count > 0)
                    return partClassBindings[0];
                if (categoryBindings.Count > 0)
                    return categoryBindings[0];
            }

            // When partClassId is 0 and the part class list is non-empty, this takes the first
            // part class binding even if a specific category was asked for.
            paramBinding = partClassBinding(partClassId);
            if (paramBinding == null)
            {
                paramBinding = categoryBinding(category);
                if (paramBinding == null)
                    throw new InvalidOperationException("Parameter binding info not found");
            }
            return paramBinding;
        }

        /// <summary>
        /// パラメータの表示用デフォルト文字列を返します。
        /// </summary>
        public override string ToString()
        {
            return m_name;
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// CParamDef holds nothing to release; derived classes chain to this through base.Dispose.
        /// </summary>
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

    public partial class CSharedParamDef : CParamDef
    {
        /// <summary>
        /// Guid.Empty until it is assigned. CParameter and CSharedParameter use it to fetch the
        /// parameter from an element.
        /// </summary>
        protected Guid m_guid;
        protected bool m_isVisible;
        protected string m_sharedParamGroup;
        protected bool m_isUserModifiable;
        protected string m_toolTip;
        /// <summary>
        /// When set, the reported name comes from it, and the binding methods below use it as the
        /// key into the document's binding map.
        /// </summary>
        protected ExternalDefinition m_externalDefinition;
        protected List<BuiltInCategory> m_validProjectCategories;
        
        public CSharedParamDef()
        {
            // The ok flag and finally block form a construction guard: if an assignment throws,
            // base.Dispose(true) runs before the exception leaves the constructor.
            bool ok = false;
            try
            {
                m_guid = Guid.Empty;
                m_isVisible = true;
                m_sharedParamGroup = string.Empty;
                m_isUserModifiable = true;
                m_toolTip = string.Empty;
                m_externalDefinition = null;
                m_validProjectCategories =null;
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
        /// Only the getter is overridden. Setting name still goes through the base setter into
        /// m_name, which originalName returns unchanged.
        /// </summary>
        public override string name
        {
            get
            {
                if (m_externalDefinition != null)
                    return m_externalDefinition.Name;
                else
                    return m_name;
            }
        }

        public string originalName
        {
            get
            {
                return m_name;
            }
        }
	
        public Guid guid
        {
	        get { return m_guid;}
	        set { m_guid = value;}
        }

	    public bool isVisible
	    {
		    get { return m_isVisible; }
		    set { m_isVisible = value; }
	    }	

        public string sharedParamGroup
        {
	        get { return m_sharedParamGroup;}
	        set { m_sharedParamGroup = value;}
        }
	
	    public bool isUserModifiable
	    {
		    get { return m_isUserModifiable; }
		    set { m_isUserModifiable = value; }
	    }

        public string toolTip
        {
	        get { return m_toolTip;}
	        set { m_toolTip = value;}
        }
	
        public ExternalDefinition externalDefinition
        {
	        get { return m_externalDefinition;}
	        set { m_externalDefinition = value;}
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Binds the categories in list order and returns false at the first failure; categories
        /// bound before that stay bound. An empty list returns true.
        /// </summary>
        public bool bindToCategories(Document document, List<BuiltInCategory> builtInCategories)
        {
            foreach (BuiltInCategory cat in builtInCategories)
            {
                if (!bindToCategory(document, cat))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// With no valid project categories there is nothing to bind, and the result is true.
        /// </summary>
        public bool bindToAllCategories(Document document)
        {
            if (validProjectCategories.Count > 0)
            {
                return bindToCategories(document, validProjectCategories);
            }
            return true;
        }

        /// <summary>
        /// A comparison for List.Sort that orders by the reported name, so definitions with an
        /// ExternalDefinition sort by that name. String.Compare is culture-sensitive and places
        /// null before any string.
        /// </summary>
        static public int sortByName(CSharedParamDef def1, CSharedParamDef def2)
        {
            return(String.Compare(def1.name, def2.name));
        }

        public bool isValidProjectCategory(BuiltInCategory cat)
        {
            return validProjectCategories.Contains(cat);
        }

        /// <summary>
        /// Creates a new binding that holds only this one category. A type binding is the default;
        /// an instance binding is created only when the first available binding reports isInstance.
        /// The count check stops parameterBinding from throwing when no bindings are defined.
        /// Returns false when BindingMap.Insert reports failure.
        /// </summary>
        private bool createNewBinding(Document document, Category category)
        {
            CategorySet set = null;
            bool ret = true;
            CParameterBinding paramBind;
            BindingMap map = null;

            paramBind = null;
            InstanceBinding instBind = null;
            TypeBinding typeBind = null;
            instBind = null;

            set = document.Application.Create.NewCategorySet();
            set.Insert(category);

            map = document.ParameterBindings;

            ret = true;
            if (partClassBindings.Count > 0 || categoryBindings.Count > 0)
                paramBind = parameterBinding(BuiltInCategory.INVALID, 0);
            if (paramBind != null)
                ret = !paramBind.isInstance;

            if (ret)
            {
                typeBind = document.Application.Create.NewTypeBinding(set);
                if (!map.Insert(externalDefinition, typeBind, group))
                    return false;
            }
            else
            {
                instBind = document.Application.Create.NewInstanceBinding(set);
                if (!map.Insert(externalDefinition, instBind, group))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Expects a binding for externalDefinition to exist in the document already; casting to
        /// ElementBinding covers both type and instance bindings. A category that is already
        /// present counts as success and changes nothing. Otherwise the category is added to the
        /// set, and the binding is written back with ReInsert under the same group.
        /// </summary>
        private bool addToExistingBinding(Document document, Category category)
        {
            ElementBinding binding = null;
            binding = (ElementBinding)document.ParameterBindings[externalDefinition];
            if (!binding.Categories.Contains(category))
            {
                binding.Categories.Insert(category);
                if (!document.ParameterBindings.ReInsert(externalDefinition, binding, group))
                    return false;
            }
            return true;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Holds nothing of its own to release; both paths forward the disposing flag to CParamDef.
        /// </summary>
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
    /// A family parameter definition that can point at another one.
    /// </summary>
    public class CFamilyParamDef : CParamDef
    {
        /// <summary>
        /// Null until assigned. This holds a single link, not a list.
        /// </summary>
        protected CFamilyParamDef m_associatedFamilyParam;
        /// <summary>
        /// associatedFamilyParamを返します。
        /// </summary>
        public CFamilyParamDef associatedFamilyParam
        {
            get
            {
                return m_associatedFamilyParam;
            }
            set
            {
                m_associatedFamilyParam = value;
            }
        }

        /// <summary>
        /// Fills name, type and group directly. paramId stays 0 and the binding lists stay empty,
        /// as the base constructor left them.
        /// </summary>
        public CFamilyParamDef(string name, ParameterType t, BuiltInParameterGroup group)
        {
            bool ok = false;
            try
            {
                using (CParamDef paramDef = new CParamDef())
                {
                }
                m_name = name;
                m_parameterType = t;
                m_group = group;
                m_associatedFamilyParam = null;
                ok = true;
            }
            finally
            {
                if (!ok)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Every base field keeps its CParamDef default.
        /// </summary>
        public CFamilyParamDef()
        {
            bool ok = false;
            try
            {
                m_associatedFamilyParam = null;
                ok = true;
            }
            finally
            {
                if (!ok)
                    base.Dispose(true);
            }
        }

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
    /// 共通パラメータグループパラメータの定義を保持するクラス。
    /// </summary>
    public class CSharedParamGroup
    {
        /// <summary>
        /// Both fields keep their defaults, 0 and null, until set, because the constructor assigns
        /// nothing.
        /// </summary>
        private int m_id;
        private string m_name;

        #region プロパティ
        /// <summary>
        /// nameを返します。
        /// </summary>
        public string name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// キーと番号を返します。
        /// </summary>
        public int id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }
        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        public CSharedParamGroup()
        {

        }
    }

    /// <summary>
    /// マギパラメータ一覧の列挙子の定義を保持するクラス。
    /// </summary>
    public class CMagiParamEnum
    {
        private int m_id;
        private string m_name;

        #region プロパティ
        /// <summary>
        /// 名称を返します。
        /// </summary>
        public string name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// キー番号を返します。
        /// </summary>
        public int id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }
        #endregion

        public CMagiParamEnum()
        {

        }
    }

    /// <summary>
    /// パラメータに関連づけられるパラメータの定義を保持する
    /// </summary>
    public class CAssociatedParam
    {
        /// <summary>
        /// parameterType, with a lower-case p, names a different type from the Revit ParameterType
        /// used in CParamDef.
        /// </summary>
        private parameterType m_type;
        private string m_name;

        #region プロパティ
        public string name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }
        public parameterType type
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }
        #endregion
    }
}
