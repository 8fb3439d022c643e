using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Loading the definitions: the parameter definition file that ships beside this library, and
    /// the shared parameter file whose path the installation writes to the registry.
    /// </summary>
    public partial class CParamDefs
    {
        /// <summary>File name of the parameter definitions, beside the library.</summary>
        public const string DefinitionFileName = "ParameterDefinitions.xml";

        /// <summary>Registry key and value naming the shared parameter file.</summary>
        public const string RegistryKey = "HKEY_CURRENT_USER\\Software\\Welvidor\\RevitCommonUtils";
        public const string SharedParamFileValue = "SharedParameterFile";

        /// <summary>
        /// The definitions, read once per session; a failure throws EParamHandlingException and is
        /// tried again on the next call.
        /// </summary>
        public static CParamDefs instance(Autodesk.Revit.ApplicationServices.Application app)
        {
            if (sm_instance == null)
            {
                CParamDefs defs = new CParamDefs();
                defs.load(app);
                sm_instance = defs;
            }
            return sm_instance;
        }

        /// <summary>Path of the shared parameter file from the registry, or null.</summary>
        public string defaultSharedParamFilePath
        {
            get
            {
                if (m_defaultSharedParamFilePath == null)
                {
                    string path = null;
                    if (StaticUtils.readStringFromRegistry(RegistryKey, SharedParamFileValue, ref path) && path.Length != 0)
                        m_defaultSharedParamFilePath = path;
                }
                return m_defaultSharedParamFilePath;
            }
        }

        private void load(Autodesk.Revit.ApplicationServices.Application app)
        {
            // The folder the library was installed in (a shadow copy would have no data files).
            string folder = Path.GetDirectoryName(new Uri(typeof(CParamDefs).Assembly.CodeBase).LocalPath);
            string definitionFile = Path.Combine(folder, DefinitionFileName);
            using (CXmlParser xml = new CXmlParser())
            {
                if (!xml.openXmlForRead(definitionFile))
                    throw new EParamHandlingException(ParamHandlingStatus.PARSING_FAILED,
                        "Parameter definition file can't be read: " + xml.errorDesc());
                try
                {
                    readXML(xml);
                }
                catch (EParamHandlingException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new EParamHandlingException(ParamHandlingStatus.PARSING_FAILED, ex.Message);
                }
            }
            readExternalDefinitions(app);
        }

        /// <summary>A SharedParameter element: the common definition, then GUID, group, flags and tooltip.</summary>
        protected CSharedParamDef readSharedParamDefinition(XPathNavigator nav)
        {
            CSharedParamDef sParm = new CSharedParamDef();
            XPathNavigator navigator = nav.CreateNavigator();
            if (!navigator.MoveToFirstChild())
                return null;
            CParamDef definition = sParm;
            readDefinition(navigator, ref definition);
            do
            {
                switch (navigator.LocalName)
                {
                    case "Guid": sParm.guid = new Guid(navigator.Value); break;
                    case "Group": sParm.sharedParamGroup = navigator.Value; break;
                    case "Visible": sParm.isVisible = navigator.ValueAsBoolean; break;
                    case "UserModifiable": sParm.isUserModifiable = navigator.ValueAsBoolean; break;
                    case "ToolTip": sParm.toolTip = navigator.Value; break;
                }
            } while (navigator.MoveToNext());
            sParm.validProjectCategories = sParm.categoryBindings.Where(b => b.isProject).Select(b => b.category).Distinct().ToList();
            return sParm;
        }

        /// <summary>A FamilyParameter element: the common definition only.</summary>
        protected CFamilyParamDef readFamilyParamDefinition(XPathNavigator nav)
        {
            CFamilyParamDef fParm = new CFamilyParamDef();
            XPathNavigator navigator = nav.CreateNavigator();
            if (!navigator.MoveToFirstChild())
                return null;
            CParamDef definition = fParm;
            readDefinition(navigator, ref definition);
            return fParm;
        }
    }

    public partial class CSharedParamDef
    {
        /// <summary>The project categories this parameter is bound to in projects.</summary>
        public List<BuiltInCategory> validProjectCategories
        {
            get { return m_validProjectCategories; }
            set { m_validProjectCategories = value; }
        }

        /// <summary>
        /// Binds the shared parameter to one category of the document: a new binding, or the
        /// category added to the existing one. Needs the external definition from the shared
        /// parameter file.
        /// </summary>
        public bool bindToCategory(Document document, BuiltInCategory builtInCategory)
        {
            if (externalDefinition == null)
                return false;
            Category category = document.Settings.Categories.get_Item(builtInCategory);
            if (category == null)
                return false;
            if (document.ParameterBindings[externalDefinition] != null)
                return addToExistingBinding(document, category);
            return createNewBinding(document, category);
        }
    }
}
