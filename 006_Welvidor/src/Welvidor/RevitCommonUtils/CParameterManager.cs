using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;


namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// This class is use to manage parameters asociated with parterclass and part class instances.
    /// To use it declare an instance in an using block with the document the parameters belong to.
    /// </summary>
    public class CParameterManager : System.IDisposable
    {
        /// <summary>
        /// Only references are held here. The document must stay open for as long as this manager
        /// is used.
        /// </summary>
        private Document m_document;
        private Autodesk.Revit.ApplicationServices.Application m_application;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="document">Revit document to manage parameters of.</param>
        public CParameterManager(Document document)
        {
            m_document = document;
            m_application = document.Application;
        }

        /// <summary>
        /// Retrun the given parameter attached to the given element.
        /// </summary>
        /// <param name="paramGuid">GUID of shared parameter</param>
        /// <param name="element">Revit element</param>
        /// <returns></returns>
        public CParameter parameter(System.Guid paramGuid, Element element)
        {
            CSharedParameter result;
            Parameter parameter = null;
            result = null;
            parameter = element.get_Parameter(paramGuid);
            if (parameter != null)
            {
                result = new CSharedParameter(parameter);
                // A paramId of 0 means the shared parameter has no definition of its own, and it
                // is returned without any check. In every other case, the instance-or-type flag in
                // the definition must agree with the element kind.
                if (result.magiDefinition.paramId != 0)
                {
                    bool isInstanceParam = false;
                    // An element that has a type id is treated as an instance, while a type
                    // element (whose type id is invalid) is treated as a type parameter holder.
                    if (element.GetTypeId() != ElementId.InvalidElementId)
                        isInstanceParam = true;
                    if (isInstanceParam == result.magiDefinition.isInstance)
                        return result;
                }
                else
                    return result;
            }
            // This is reached when the element lacks the parameter, and also when the
            // instance-or-type kind does not match, so null is returned in both cases.
            return null;
        }

        /// <summary>
        /// Retrun the parameter with the given name attached to the given element.
        /// </summary>
        /// <param name="paramName">Name of the parameter.</param>
        /// <param name="element">Revit element.</param>
        /// <returns>Found parameter or null.</returns>
        public CParameter parameter(string paramName, Element element)
        {
            Parameter param = null;
            param = element.LookupParameter(paramName);
            CParameter result;
            if (param != null)
                result = new CParameter(param);
            else
                result = null;
            return result;
        }

        /// <summary>
        /// Retrun the given build in  parameter attached to the given element.
        /// </summary>
        /// <param name="def">Parameter definition description.</param>
        /// <param name="element">Revit element.</param>
        /// <returns></returns>
        public CParameter parameter(CParamDef def, Element element)
        {
            bool paramExists = true;
            CParameter result = null;
            // The constructor always returns an object, so it is the paramExists flag that decides
            // whether null is returned.
            result = new CParameter(def, element);
            CParameter result2;
            if (result != null && result.paramExists == paramExists)
                result2 = result;
            else
                result2 = null;
            return result2;
        }

        /// <summary>
        /// Retrun the given build in  parameter attached to the given element.
        /// </summary>
        /// <param name="paramId">Id of the built in parameter</param>
        /// <param name="element">Revit element</param>
        /// <returns></returns>
        public CParameter parameter(BuiltInParameter paramId, Element element)
        {
            Parameter param = null;
            param = element.get_Parameter(paramId);
            CParameter result;
            if (param != null)
                result = new CParameter(param);
            else
                result = null;
            return result;
        }

        /// <summary>
        /// Retrun the given shared parameter attached to the given element.
        /// </summary>
        /// <param name="paramId">Id if shared parameter</param>
        /// <param name="element">Revit element</param>
        /// <returns></returns>
        public CSharedParameter parameter(CSharedParamId paramId, Element element)
        {
            CSharedParamDef def = null;
            def = CParamDefs.instance(m_application).definition(paramId);
            if (def == null)
            {
                StaticUtils.traceError(element, string.Concat(
                    "CParameterManager::parameter: Parameter definition not found CSharedParamId.",
                    Enum.GetName(typeof(CSharedParamId), paramId)));
                // The error is traced against the element before the exception is thrown, so the
                // missing id name appears in the log.
                throw new System.InvalidOperationException("Shared parameter definition not found");
            }
            CSharedParameter result = new CSharedParameter(def, element);
            return result;
        }

        /// <summary>
        /// Retrun the given built in parameter attached to the given element.
        /// </summary>
        /// <param name="paramId">Id if built in parameter</param>
        /// <param name="element">Revit element</param>
        /// <returns></returns>
        public CParameter parameter(CParamId paramId, Element element)
        {
            CParamDef def = null;
            def = CParamDefs.instance(m_application).definition(paramId);
            if (def == null)
            {
                StaticUtils.traceError(element, string.Concat(
                    "CParameterManager::parameter: Parameter definition not found CParamId.",
                    Enum.GetName(typeof(CParamId), paramId)));
                throw new System.InvalidOperationException("Parameter definition not found");
            }
            CParameter result = new CParameter(def, element);
            return result;
        }

        /// <summary>
        /// Add a shared family parameter.
        /// Binding properties are returned by CSharedParamDef.parameterBinding method.
        /// </summary>
        /// <param name="paramId">Shared parameter id</param>
        /// <param name="cat">Revit category to bind parameter to</param>
        /// <param name="partClassId">Part class id</param>
        /// <returns>Handle to to parameter or 0</returns>
        public FamilyParameter addSharedFamilyParameter(
            CSharedParamId paramId,
            BuiltInCategory cat,
            int partClassId
        )
        {
            CSharedParamDef def = null;
            FamilyParameter result = null;
            string originalSharedParamFileName = null;
            CParameterBinding parameterBinding = null;
            CParamDefs paramDefs = null;
            def = null;
            parameterBinding = null;
            originalSharedParamFileName = null;
            result = null;
            // FamilyManager can only be used in a family document, so the check comes first and
            // nothing is changed if it fails.
            if (!m_document.IsFamilyDocument)
                throw new System.InvalidOperationException("Allowed only for family documents");
            paramDefs = CParamDefs.instance(m_application);
            def = paramDefs.definition(paramId);
            if (def == null)
                throw new System.InvalidOperationException("Parameter definition not found");
            parameterBinding = def.parameterBinding(cat, partClassId);
            originalSharedParamFileName = m_application.SharedParametersFilename;
            // The application-wide shared parameter file is switched for the time of the
            // AddParameter call. The original file name is put back even if AddParameter throws.
            m_application.SharedParametersFilename = CParamDefs.instance(m_application).defaultSharedParamFilePath;
            try
            {
                // Only the instance-or-type setting of the binding is used here. Its default value and
                // formula are not applied to the family parameter.
                result = m_document.FamilyManager.AddParameter(def.externalDefinition, def.group, parameterBinding.isInstance);
            }
            finally
            {
                m_application.SharedParametersFilename = originalSharedParamFileName;
            }
            return result;
        }

        /// <summary>
        /// Add all shared parameters to all Revit categories.
        /// </summary>
        /// <returns> true - If add all parameters was successful.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool addAllSharedParameters()
        {
            bool result;
            List<CSharedParamDef> paramDefs;
            CSharedParamDef def;
            CParamDefs defAll = null;
            paramDefs = null;
            def = null;
            defAll = CParamDefs.instance(m_application);
            result = true;
            // The values are copied to a list so they can be sorted, which makes the binding order
            // depend on the names and not on the dictionary order.
            paramDefs = new List<CSharedParamDef>(defAll.sharedParamDefinitions.Values);
            paramDefs.Sort(CSharedParamDef.sortByName);
            foreach (CSharedParamDef def_loopVariable in paramDefs)
            {
                def = def_loopVariable;
                // The non-short-circuit & makes every definition get bound even after one has
                // failed, and the result is false if any single one fails. With no definitions at
                // all, the result is true.
                result = result & def.bindToAllCategories(m_document);
            }
            return result;
        }

        #region Dispose method

        /// <summary>
        /// Dispose the manager.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

    }
}
