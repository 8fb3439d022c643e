using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
#if RELEASE2010 || RELEASE2011 || RELEASE2012 || RELEASE2013 || RELEASE2014 || RELEASE2015 || RELEASE2016 || RELEASE2017 || RELEASE2018 || RELEASE2019 || RELEASE2020
using Element = Autodesk.Revit.DB.Element;
#endif
#if RELEASE2021 || RELEASE2022 || RELEASE2023 || RELEASE2024 || RELEASE2025
using ElementId = Autodesk.Revit.DB.ElementId;
#endif

namespace Welvidor.RevitCommonUtils
{
    public class CParameterBinding: IDisposable
    {
        protected bool m_isInstance;
        protected bool m_isProject;
        protected string m_defaultValue;
        protected string m_formula;
        public CParameterBinding()
        {
            m_isInstance = false;
            m_isProject = false;
            m_defaultValue = "";
            m_formula = "";
        }

        #region Virtual implementation of IDisposable

        protected virtual void Dispose(bool disposing) { }

        public void Dispose() 
        { 
            this.Dispose(true);
            GC.SuppressFinalize(this); 
        }

        #endregion

        /// <summary> Заготовка параметра экземплярный </summary>
        public bool isInstance
        {
            get { return m_isInstance; }
            set { m_isInstance = value; }
        } 

        /// <summary> Заготовка параметра проекта </summary>
        public bool isProject
        {
            get { return m_isProject; }
            set { m_isProject = value; }
        }

        /// <summary> Значение параметра по умолчанию в виде строки </summary>
        public string defaultValueStr
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }

        /// <summary> Значение параметра по умолчанию в виде целого </summary>
        public int defaultValueInt
        {
            get 
            {
                int v;
                if (String.IsNullOrEmpty(m_defaultValue)) return 0;

                try
                {
                    v = Convert.ToInt32(m_defaultValue);
                }
                catch (System.FormatException) { v = -1; }
                catch (System.OverflowException) { v = -1; }
                return v;
            }
            set
            {
                int v = value;
                m_defaultValue = v.ToString();
            }
        }

        /// <summary> Значение параметра по умолчанию в вещественном формате </summary>
        public double defaultValueDouble
        {
            get 
            {
                double v;
                if (String.IsNullOrEmpty(m_defaultValue)) return 0;
                v = StaticUtils.StringToDouble(m_defaultValue);
                return v;
            }
            set
            {
                m_defaultValue = StaticUtils.DoubleToString(value);
            }
        }

        /// <summary> Значение по умолчанию ElementId.InvalidElementId в формате ElementId </summary>
        public ElementId defaultValueElementId
        {
            get
            {
                ElementId v = null;
                if (String.IsNullOrEmpty(m_defaultValue)) return ElementId.InvalidElementId;

                v = null;
                try
                {
                    v = new ElementId(Convert.ToInt32(m_defaultValue));
                }
                catch (System.FormatException) { v = ElementId.InvalidElementId; }
                catch (System.OverflowException) { v = ElementId.InvalidElementId; }
                return v;
            }
            set
            {
                m_defaultValue = value.ToString();
            }
        } // defaultValueElementId

        /// <summary> Правило вычислений значений параметра в виде текстовой формулы </summary>
        public string formula
        {
            get { return m_formula; }
            set { m_formula = value; }
        }

        public string getFormula(Document doc)
        {
            int i;
            string v = null;
            CSharedParamDef def;
            string[] tokens, ftokens;
            bool defFound;
            CParamDefs sharedParameters = null;

            ftokens = null;
            tokens = null;
            def = null;
            if (String.IsNullOrEmpty(formula)) return String.Empty;

            v = formula;
            sharedParameters = CParamDefs.instance(doc.Application);
            ftokens = v.Split(new Char[] { ' ' });
            tokens = v.Split(new Char[] { ' ' });
            defFound = false;
            foreach (CSharedParamDef d in sharedParameters.sharedParamDefinitions.Values)
            {
                for (i = 0; i < ftokens.Length; i++)
                {
                    if (ftokens[i].Equals(d.originalName))
                    {
                        tokens[i] = d.name;
                        defFound = true;
                    }
                }
            }
            if (defFound) v = String.Join(" ", tokens);
            return v;
        } // CParameterBinding.getFormula
    } // class CParameterBinding

    public class CCategoryBinding : CParameterBinding, IDisposable
    {
        private BuiltInCategory m_category;
        public CCategoryBinding(BuiltInCategory category, bool isInstance, bool isProject, double defaultValue,
               DisplayUnitType unit, string formula)
        {
            bool disposing = false;
            try 
            {
                m_category = category;
                m_isInstance = isInstance;
                m_isProject = isProject;
                m_formula = formula;
                double d = UnitUtils.ConvertToInternalUnits(defaultValue, unit);
                m_defaultValue = StaticUtils.DoubleToString(d);
                disposing = true;
            }
            finally { if (!disposing) this.Dispose(true); }
        } // CCategoryBinding

        public CCategoryBinding(BuiltInCategory category, bool isInstance, bool isProject, string defaultValue, string formula)
        {
            bool disposing = false;
            try 
            {
                m_category = category;
                m_isInstance = isInstance;
                m_isProject = isProject;
                m_defaultValue = defaultValue;
                m_formula = formula;
                disposing = true;
            }
            finally { if (!disposing) this.Dispose(true); }
        } // CCategoryBinding

        public CCategoryBinding()
        {
            bool disposing = false;
            try { m_category = BuiltInCategory.INVALID; disposing = true; }
            finally { if (!disposing) this.Dispose(true); }
        } // CCategoryBinding

        #region Virtual implementation of IDisposable

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing) 
            {
                try{ }
                finally{ base.Dispose(true); }
            }
            else 
            {
                base.Dispose(false);
            }
        }

        #endregion

        public BuiltInCategory category
        {
            get { return m_category; }
            set { m_category = value; }
        }
    } // class CCategoryBinding

    public class CPartClassBinding : CParameterBinding, IDisposable
    {
        private int m_partClassId;
        public CPartClassBinding(int partClassId, bool isInstance, bool isProject, double defaultValue,
               DisplayUnitType unit, string formula)
        {
            bool disposing = false;
            try 
            {
                m_partClassId = partClassId;
                m_isInstance = isInstance;
                m_isProject = isProject;
                m_formula = formula;
                double d = UnitUtils.ConvertToInternalUnits(defaultValue, unit);
                m_defaultValue = StaticUtils.DoubleToString(d);
                disposing = true;
            }
            finally { if (!disposing) this.Dispose(true); }
        } // CPartClassBinding

        public CPartClassBinding(int partClassId, bool isInstance, bool isProject, string defaultValue, string formula)
        {
            bool disposing = false;
            try 
            {
                m_partClassId = partClassId;
                m_isInstance = isInstance;
                m_isProject = isProject;
                m_defaultValue = defaultValue;
                m_formula = formula;
                disposing = true;
            }
            finally { if (!disposing) this.Dispose(true); }
        }

        public CPartClassBinding()
        {
            bool disposing = false;
            try { m_partClassId = 0; disposing = true; }
            finally { if (!disposing) this.Dispose(true); }
        }

        #region Virtual implementation of IDisposable

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing) 
            {
                try{ }
                finally{ base.Dispose(true); }
            }
            else 
            {
                base.Dispose(false);
            }
        }

        #endregion

        public int partClassId
        {
            get { return m_partClassId; }
            set { m_partClassId = value; }
        }
    } // class CPartClassBinding

    public partial class CParameterManager : IDisposable
    {
        private Document m_document;
        private Autodesk.Revit.ApplicationServices.Application m_application;
        public CParameterManager(Document document)
        { 
            m_document = document;
            m_application = document.Application;
        }

        #region Virtual implementation of Idisposable

        protected virtual void Dispose(bool disposing) { }

        public void Dispose() 
        { 
            this.Dispose(true);
            GC.SuppressFinalize(this); 
        }

        #endregion

        /// <summary> Получить параметр, привязанный к элементу </summary>
        /// <param name="paramGuid">Guid параметра</param>
        /// <param name="element">Элемент</param>
        /// <returns>Найденный параметр или null</returns>
        public CParameter parameter(Guid paramGuid, Element element)
        {
            Parameter p;
            System.Collections.IEnumerator en;
            IDisposable disposableEnumerator;
            Parameter parameterObject = null;

            en = null;
            p = null;

            parameterObject = element.get_Parameter(paramGuid);
            if (parameterObject != null) 
            {
                en = element.Parameters.GetEnumerator();
                try 
                {
                    while (en.MoveNext())
                    {
                        p = (Autodesk.Revit.DB.Parameter)en.Current;
                        if (p != null && p.IsShared && p.GUID == paramGuid)
                        {
                            return new CSharedParameter(p);
                        }
                    }
                }
                finally
                {
                    disposableEnumerator = en as IDisposable;
                    if (disposableEnumerator != null) disposableEnumerator.Dispose();
                }
            }
            return null;
        } // parameter

        public CParameter parameter(string paramName, Element element)
        {
            Parameter p = null;
            p = element.LookupParameter(paramName);
            if (p != null)
            {
                return new CParameter(p);
            }
            else
            {
                return null;
            }
        } // parameter

        public CParameter parameter(CParamDef def, Element element)
        {
            bool exists = true;
            CParameter v = null;
            v = new CParameter(def, element);
            if (v != null && v.paramExists == exists) { return v; }
            else return null;
        } // parameter

        /// <summary> Получить предопределенный параметр, привязанный к элементу </summary>
        /// <param name="paramId">Идентификатор параметра для передачи в процедуру</param>
        /// <param name="element">Элемент, к которому привязывается параметр</param>
        /// <returns>Привязанный параметр или null</returns>
        public CParameter parameter(BuiltInParameter paramId, Element element)
        {
            Parameter p = null;
            p = element.get_Parameter(paramId);
            if (p != null)
            {
                return new CParameter(p);
            }
            else
            {
                return null;
            }
        } // parameter

        /// <summary> Получить общий параметр, привязанный к элементу </summary>
        /// <param name="paramId">Идентификатор параметра для передачи в процедуру</param>
        /// <param name="element">Элемент, к которому привязывается параметр</param>
        /// <returns>Привязанный параметр или null</returns>
        public CSharedParameter parameter(CSharedParamId paramId, Element element)
        {
            CSharedParamDef def = null;
            def = CParamDefs.instance(m_application).definition(paramId);
            if (def == null)
            {
                StaticUtils.traceError(element, "CParameterManager::parameter: Parameter definition not found CSharedParamId." + Enum.GetName(typeof(CSharedParamId), paramId));
                throw new System.InvalidOperationException("Shared parameter definition not found");
            }
            return new CSharedParameter(def, element);
        }// parameter ( paramId, Element )

        /// <summary> Получить предопределенный параметр, привязанный к элементу </summary>
        /// <param name="paramId">Идентификатор параметра для передачи в процедуру</param>
        /// <param name="element">Элемент, к которому привязывается параметр</param>
        /// <returns>Привязанный параметр или null</returns>
        public CParameter parameter(CParamId paramId, Element element)
        {
            CParamDef def = null;
            def = CParamDefs.instance(m_application).definition(paramId);
            if (def == null)
            {
                StaticUtils.traceError(element, "CParameterManager::parameter: Parameter definition not found CParamId." + Enum.GetName(typeof(CParamId), paramId));
                throw new System.InvalidOperationException("Parameter definition not found");
            }
            return new CParameter(def, element);
        } // parameter

        /// <summary> Добавление общего параметра к семейству</summary>
        /// <param name="paramId">Перечислитель для общих параметров</param>
        /// <returns>Добавленный параметр Autodesk.Revit.DB.FamilyParameter - при успехе и null при неудаче</returns>
        public FamilyParameter addSharedFamilyParameter(CSharedParamId paramId, BuiltInCategory cat, int partClassId)
        {
            CSharedParamDef def;
            FamilyParameter fp, v;
            CParameterBinding bnd;
            string FilePath;

            CParamDefs sharedParameters = null;
            def = null;
            fp = null;
            bnd = null;
            FilePath = null;

            if (!m_document.IsFamilyDocument) throw new System.InvalidOperationException("Allowed only for family documents");
            sharedParameters = CParamDefs.instance(m_application);
            def = sharedParameters.definition(paramId);
            if (def == null) throw new System.InvalidOperationException("Parameter definition not found");
            Guid parameterGuid = def.guid;
            fp = m_document.FamilyManager.get_Parameter(parameterGuid);
            if (fp != null) return fp;
            bnd = def.parameterBinding(cat, partClassId);
            if (bnd == null) return null;

            FilePath = m_application.SharedParametersFilename;
            m_application.SharedParametersFilename = CParamDefs.instance(m_application).defaultSharedParamFilePath;
            try
            {
                fp = m_document.FamilyManager.AddParameter(def.externalDefinition, def.group, bnd.isInstance);
            }
            finally
            {
                m_application.SharedParametersFilename = FilePath;
            }
            v = fp;
            return v;
        } // addSharedFamilyParameter

        /// <summary> Добавление списка параметров из перечислителя семейству </summary>
        /// <param name="paramIds">Список перечислителей для сшаредных параметров</param>
        /// <returns>Возвращает true при успешном завершении и false при неудаче</returns>
        public bool addSharedFamilyParameters(List<CSharedParamId> paramIds, BuiltInCategory cat, int partClassId)
        {
            CSharedParamDef def;
            FamilyParameter fp;
            CParameterBinding bnd;
            string FilePath;

            CParamDefs sharedParameters = null;
            FilePath = null;
            def = null;
            fp = null;
            bnd = null;

            if (paramIds == null) throw new System.ArgumentNullException("paramIds");
            if (!m_document.IsFamilyDocument) throw new System.InvalidOperationException("Allowed only for family documents");
            sharedParameters = CParamDefs.instance(m_application);

            FilePath = m_application.SharedParametersFilename;
            m_application.SharedParametersFilename = CParamDefs.instance(m_application).defaultSharedParamFilePath;
            try
            {
                foreach (CSharedParamId id in paramIds)
                {
                    def = sharedParameters.definition(id);
                    if (def == null) throw new System.InvalidOperationException("Parameter definition not found");
                    Guid parameterGuid = def.guid;
                    fp = m_document.FamilyManager.get_Parameter(parameterGuid);
                    if (fp != null) continue;
                    bnd = def.parameterBinding(cat, partClassId);
                    if (bnd == null) return false;
                    fp = m_document.FamilyManager.AddParameter(def.externalDefinition, def.group, bnd.isInstance);
                    if (fp == null) return false;
                }
            }
            finally
            {
                m_application.SharedParametersFilename = FilePath;
            }
            return true;
        } // addSharedFamilyParameters

        /// <summary> Создать параметры на все категории </summary>
        /// <returns>True при успехе и false при отказе</returns>
        public bool addAllSharedParameters()
        {
            bool success;
            List<CSharedParamDef> parameterList;
            CParamDefs sharedParameters = null;
            CSharedParamDef def;

            parameterList = null;
            def = null;

            sharedParameters = CParamDefs.instance(m_application);
            success = true;
            parameterList = new List<CSharedParamDef>(sharedParameters.sharedParamDefinitions.Values);
            parameterList.Sort(CSharedParamDef.sortByName);
            foreach (CSharedParamDef p in parameterList)
            {
                success = success & p.bindToAllCategories(m_document);
            }
            return success;
        } // addAllSharedParameters

        internal static bool setFamilyTypeParameter(Document familyDocument, FamilyParameter familyParam, string parameterValue)
        {
            if (familyParam != null && familyParam.StorageType == StorageType.String)
            {
                familyDocument.FamilyManager.Set(familyParam, parameterValue);
                return true;
            }
            return false;
        }
        internal static bool setFamilyTypeParameter(Document familyDocument, FamilyParameter familyParam, double parameterValue)
        {
            if (familyParam != null && familyParam.StorageType == StorageType.Double)
            {
                familyDocument.FamilyManager.Set(familyParam, parameterValue);
                return true;
            }
            return false;
        }
        internal static bool setFamilyTypeParameter(Document familyDocument, FamilyParameter familyParam, int parameterValue)
        {
            if (familyParam != null && familyParam.StorageType == StorageType.Integer)
            {
                familyDocument.FamilyManager.Set(familyParam, parameterValue);
                return true;
            }
            return false;
        }
        internal static FamilyParameter familyDocumentParameter(Document familyDocument, string parameterName)
        {
            return familyDocument.FamilyManager.get_Parameter(parameterName);
        }
        internal static FamilyParameter familyDocumentParameter(Document familyDocument, BuiltInParameter builtInParameter)
        {
            return familyDocument.FamilyManager.get_Parameter(builtInParameter);
        }
        internal static FamilyParameter familyDocumentParameter(Document familyDocument, Guid parameterGuid)
        {
            return familyDocument.FamilyManager.get_Parameter(parameterGuid);
        }
    } // CParameterManager
    
}
