/*
 * Loads, looks up and saves parameter definitions, and links the shared ones to Revit's shared
 * parameter file. readXML fills the definition dictionaries, group list and id lists from an XML
 * document, using one reader per element kind. writeXML emits the same element names inside
 * container elements, so a saved file can be read back. Once the XML is loaded,
 * readExternalDefinitions opens the configured shared parameter file through the Revit application
 * and attaches each ExternalDefinition to the shared definition with the same GUID. It briefly
 * switches the application's shared parameter file setting and restores it on every path it takes.
 * The definition and getSharedParameters/getFamilyParameters overloads then query the loaded
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;

namespace Welvidor.RevitCommonUtils
{
    public partial class CParamDefs: IDisposable
    {
        /// <summary>
        /// Mappings between CSharedParamId -> CSharedParamDef
        /// </summary>
        private Dictionary<int, CSharedParamDef> m_sharedParamDefinitions;

        /// <summary>
        /// Mappings between shared parameter GUID -> CSharedParamDef
        /// </summary>
        private Dictionary<Guid, CSharedParamDef> m_sharedParamGuids;

        /// <summary>
        /// Mappings between CFamilyParamId -> CFamilyParamDef
        /// </summary>
        private Dictionary<int, CFamilyParamDef> m_familyParamDefinitions;

        /// <summary>
        /// Mappings between parameter name -> ExternalDefinition
        /// </summary>
        private Dictionary<string, ExternalDefinition> m_externalDefinitions;

        /// <summary>
        /// Shared parameter groups
        /// </summary>
        private List<CSharedParamGroup> m_groups;

        /// <summary>
        /// Common parameter ids
        /// </summary>
        private List<CMagiParamEnum> m_paramIds;

        /// <summary>
        /// Shared parameter ids
        /// </summary>
        private List<CMagiParamEnum> m_sharedParamIds;
        /// <summary>
        /// Path of the shared parameter file that readExternalDefinitions opens. It starts as null,
        /// which that method reports as a registry error.
        /// </summary>
        private string m_defaultSharedParamFilePath;

        private static CParamDefs sm_instance;

        /// <summary>
        /// Every collection starts empty, so lookups and writeXML work on a fresh object and return
        /// empty results or write nothing until readXML or the setters supply data.
        /// </summary>
        public CParamDefs()
        {
            m_sharedParamDefinitions = new Dictionary<int, CSharedParamDef>();
            m_familyParamDefinitions = new Dictionary<int, CFamilyParamDef>();
            m_sharedParamGuids = new Dictionary<Guid, CSharedParamDef>();
            m_groups = new List<CSharedParamGroup>();
            m_paramIds = new List<CMagiParamEnum>();
            m_sharedParamIds = new List<CMagiParamEnum>();
            m_externalDefinitions = new Dictionary<string, ExternalDefinition>();
            m_defaultSharedParamFilePath = null;
        }



        /// <summary>
        /// Get shared parameter definitions
        /// </summary>
        public Dictionary<int, CSharedParamDef> sharedParamDefinitions
        {
            // Replacing this dictionary leaves sharedParamGuids untouched, so definition(Guid)
            // keeps answering from the GUID map that readXML filled alongside the old dictionary.
            get { return m_sharedParamDefinitions; }
            set { m_sharedParamDefinitions = value; }
        }

        /// <summary>
        /// Get shared parameter guids
        /// </summary>
        public Dictionary<Guid, CSharedParamDef> sharedParamGuids
        {
            // readXML fills this together with sharedParamDefinitions, one entry per shared
            // definition keyed by its guid.
            get { return m_sharedParamGuids; }
        }

        /// <summary>
        /// Get family parameter definitions
        /// </summary>
        public Dictionary<int, CFamilyParamDef> familyParamDefinitions
        {
            get { return m_familyParamDefinitions; }
            set { m_familyParamDefinitions = value; }
        }

        /// <summary>
        /// Get external parameter definitions
        /// </summary>
        public Dictionary<string, ExternalDefinition> externalDefinitions
        {
            get { return m_externalDefinitions; }
        }

        /// <summary>
        /// Get shared parameter groups
        /// </summary>
        public List<CSharedParamGroup> groups
        {
            set { m_groups = value; }
            get { return m_groups; }
        }

        /// <summary>
        /// Get common parameter ids
        /// </summary>
        public List<CMagiParamEnum> paramIds
        {
            set { m_paramIds = value; }
            get { return m_paramIds; }
        }

        /// <summary>
        /// Get shared parameter ids
        /// </summary>
        public List<CMagiParamEnum> sharedParamIds
        {
            set { m_sharedParamIds = value; }
            get { return m_sharedParamIds; }
        }


        /// <summary>
        /// Get family parameter definition
        /// </summary>
        /// <param name="id">id ov the family parameter</param>
        /// <returns>family parameter definition</returns>
        public CFamilyParamDef definition(CParamId paramId)
        {
            CFamilyParamDef parm = null;
            parm = null;

            // The enum value is cast to int because definitions are keyed by the integer paramId
            // read from the MagiParameter element. An unknown id throws instead of returning null.
            if (!m_familyParamDefinitions.TryGetValue((int)paramId, out parm))
                throw new EParamHandlingException(ParamHandlingStatus.InternalDefinitionNotFound, "Internal family parameter definition not found");

            return parm;
        }


        /// <summary>
        /// Get shared parameter definition
        /// </summary>
        /// <param name="id">shared parameter guid</param>
        /// <returns>shared parameter definition</returns>
        public CSharedParamDef definition(Guid guid)
        {
            CSharedParamDef parm = null;
            parm = null;
            // Unlike the id overloads, an unknown GUID is not an error here. TryGetValue leaves
            // parm null, and null is returned.
            m_sharedParamGuids.TryGetValue(guid, out parm);
            return parm;
        }


        /// <summary>
        /// Get shared parameter definition
        /// </summary>
        /// <param name="id">shared parameter name</param>
        /// <returns>shared parameter definition</returns>
        public CSharedParamDef definition(String name)
        {
            CSharedParamDef parm = null;

            // Linear scan with an exact, case-sensitive name comparison. If several definitions
            // share a name, the first in dictionary enumeration order wins, and null means no
            // match.
            foreach (var param in m_sharedParamDefinitions.Values)
            {
                parm = param;
                if (parm.name == name)
                    return parm;
            }
            return null;
        }


        /// <summary>
        /// Get shared parameter definition
        /// </summary>
        /// <param name="id">id ov e shared parameter</param>
        /// <returns>shared parameter definition</returns>
        public CSharedParamDef definition(CSharedParamId paramId)
        {
            CSharedParamDef parm = null;
            parm = null;

            // Same lookup as the family overload but against the shared dictionary. A missing id
            // throws EParamHandlingException with InternalDefinitionNotFound.
            if (!m_sharedParamDefinitions.TryGetValue((int)paramId, out parm))
                throw new EParamHandlingException(ParamHandlingStatus.InternalDefinitionNotFound, "Internal shared parameter definition not found");
            return parm;
        }


        /// <summary>
        /// Get shared parameter definitions where the part or project information category is matching
        /// </summary>
        /// <param name="partClassId">part class id (child of ClsClassPARTS)</param>
        /// <param name="isProject">project information parameter</param>
        public List<CSharedParamDef> getSharedParameters(int partClassId, bool isProject)
        {
            List<CSharedParamDef> sharedParams = null;
            CSharedParamDef def = null;
            def = null;
            CPartClassBinding bind = null;
            bind = null;

            sharedParams = new List<CSharedParamDef>();

            // A definition is added once for each binding that matches both the part class and the
            // project flag. For example, two bindings with partClassId 5 and isProject false put
            // the same definition in the list twice for the query (5, false).
            foreach (var param in m_sharedParamDefinitions.Values)
            {
                def = param;
                foreach (var bind1 in def.partClassBindings)
                {
                    bind = bind1;
                    if (bind.partClassId == partClassId && bind.isProject == isProject)
                        sharedParams.Add(def);
                }
            }
            return sharedParams;
        }


        /// <summary>
        /// Get shared parameter definitions where the category is matching
        /// </summary>
        /// <param name="category">Revit built-in category</param>
        /// <param name="isProject">project information parameter</param>
        public List<CSharedParamDef> getSharedParameters(BuiltInCategory category, bool isProject)
        {
            List<CSharedParamDef> sharedParams = null;
            CSharedParamDef def = null;
            def = null;
            CCategoryBinding bind = null;
            bind = null;

            sharedParams = new List<CSharedParamDef>();

            // Matches category bindings on both the built-in category and isProject. A binding for
            // the right category on the other side of the project/instance split does not count.
            foreach (var parm in m_sharedParamDefinitions.Values)
            {
                def = parm;
                foreach (var cat in def.categoryBindings)
                {
                    bind = cat;
                    if (bind.category == category && bind.isProject == isProject)
                        sharedParams.Add(def);
                }
            }
            return sharedParams;
        }


        /// <summary>
        /// Get family parameter definitions where the part or project information category is matching
        /// </summary>
        /// <param name="partClassId">part class id</param>
        /// <param name="isProject">project information parameter</param>
        public List<CFamilyParamDef> getFamilyParameters(int partClassId, bool isProject)
        {
            List<CFamilyParamDef> familyParams = null;
            CFamilyParamDef def = null;
            def = null;
            CPartClassBinding bind = null;
            bind = null;

            familyParams = new List<CFamilyParamDef>();

            // Same matching as the shared part-class overload, applied to family definitions. An
            // empty result means no binding matched.
            foreach (var param in m_familyParamDefinitions.Values)
            {
                def = param;
                foreach (var bind1 in def.partClassBindings)
                {
                    bind = bind1;
                    if (bind.partClassId == partClassId && bind.isProject == isProject)
                        familyParams.Add(def);
                }
            }
            return familyParams;
        }



        /// <summary>
        /// Get family parameter definitions where the category is matching
        /// </summary>
        /// <param name="category">Revit built-in category</param>
        /// <param name="isProject">project information parameter</param>
        public List<CFamilyParamDef> getFamilyParameters(BuiltInCategory category, bool isProject)
        {
            List<CFamilyParamDef> familyParams = null;
            CFamilyParamDef def = null;
            def = null;
            CCategoryBinding bind = null;
            bind = null;

            familyParams = new List<CFamilyParamDef>();

            // Mirrors the shared category query for family definitions. Duplicates appear when
            // several bindings of one definition match.
            foreach (var param in m_familyParamDefinitions.Values)
            {
                def = param;
                foreach (var bind1 in def.categoryBindings)
                {
                    bind = bind1;
                    if (bind.category == category && bind.isProject == isProject)
                        familyParams.Add(def);
                }
            }
            return familyParams;
        }





        /// <summary>
        /// Returns true when instance(doc.Application) completes. Only EParamHandlingException is
        /// translated into false plus an error code and message; any other exception type reaches
        /// the caller.
        /// </summary>
        public static Boolean validateDefinitions(Document doc, ref ParamHandlingStatus errorCode, ref String message)
        {
            EParamHandlingException exc = null;
            exc = null;
            try
            {
                CParamDefs parmDefs = instance(doc.Application);
            }
#pragma warning disable 0168
            catch (EParamHandlingException exception)
            {
#pragma warning restore 0168
                // The ref outputs are written only on failure, so on success the caller's
                // errorCode and message keep whatever values they had before the call.
                exc = exception;
                errorCode = exc.errorCode;
                message = exc.Message;
                return false;
            }
            return true;
        }




        /// <summary>
        /// Read parameter definitions from Xml
        /// </summary>
        protected Boolean readXML(CXmlParser xml)
        {
            XPathNavigator nav = null;
            CSharedParamDef sParm = null;
            CFamilyParamDef fParm = null;
            CMagiParamEnum sParmId = null;
            sParmId = null;
            CMagiParamEnum parmId = null;
            parmId = null;
            CSharedParamGroup group = null;

            // navigatorToElement positions on an element found by the XPath. The loop then walks
            // that element's following siblings, so only SharedParameter elements sharing the
            // first one's parent are read. The LocalName check skips any other sibling kinds.
            nav = xml.navigatorToElement("//SharedParameter");
            if (nav != null)
            {
                do
                {
                    if (nav.LocalName.Equals("SharedParameter"))
                    {
                        sParm = this.readSharedParamDefinition(nav);
                        if (sParm != null)
                        {
                            // Dictionary.Add throws ArgumentException on a repeated paramId or
                            // GUID, so duplicate ids in the XML abort loading. A definition whose
                            // paramId is accepted but whose GUID repeats is left in the id map
                            // without a GUID entry.
                            m_sharedParamDefinitions.Add(sParm.paramId, sParm);
                            m_sharedParamGuids.Add(sParm.guid, sParm);
                        }
                    }
                } while (nav.MoveToNext());
            }


            // The same sibling walk for family parameters. A null from the reader skips that
            // element, and a repeated paramId throws from Add.
            nav = xml.navigatorToElement("//FamilyParameter");
            if (nav != null)
            {
                do
                {
                    if (nav.LocalName.Equals("FamilyParameter"))
                    {
                        fParm = this.readFamilyParamDefinition(nav);
                        if (fParm != null)
                            m_familyParamDefinitions.Add(fParm.paramId, fParm);
                    }
                } while (nav.MoveToNext());
            }


            // Groups are appended to the existing list, not replacing it, so calling readXML twice
            // on one object doubles them.
            nav = xml.navigatorToElement("//SharedParamGroup");
            if (nav != null)
            {
                do
                {
                    if (nav.LocalName.Equals("SharedParamGroup"))
                    {
                        group = this.readGroup(nav);
                        if (group != null)
                            m_groups.Add(group);
                    }
                } while (nav.MoveToNext());
            }


            // ParamId and SharedParamId elements share one reader because both carry the same
            // Name/ID children written by writeMagiParamId.
            nav = xml.navigatorToElement("//ParamId");
            if (nav != null)
            {
                do
                {
                    if (nav.LocalName.Equals("ParamId"))
                    {
                        parmId = this.readMagiParamId(nav);
                        if (parmId != null)
                            m_paramIds.Add(parmId);
                    }
                } while (nav.MoveToNext());
            }


            // Shared parameter ids go into their own list even though they use the same
            // CMagiParamEnum shape as the common ids.
            nav = xml.navigatorToElement("//SharedParamId");
            if (nav != null)
            {
                do
                {
                    if (nav.LocalName.Equals("SharedParamId"))
                    {
                        sParmId = this.readMagiParamId(nav);
                        if (sParmId != null)
                            m_sharedParamIds.Add(sParmId);
                    }
                } while (nav.MoveToNext());
            }

            // Always true. Failures surface as exceptions from the readers, Enum.Parse, ValueAsInt
            // or duplicate dictionary keys, not as a false return.
            return true;
        }




        /// <summary>
        /// Write definitions to Xml file
        /// </summary>
        public Boolean writeXML(String filePath)
        {
            XmlWriter defXml = null;
            defXml = null;
            CXmlParser xml = null;
            // The parser is disposed in the outer finally, so every return path below releases it.
            xml = new CXmlParser();
            try
            {
                // createXmlFile is given the root element name. On failure its error description
                // is shown to the user and false is returned without writing anything.
                if (!xml.createXmlFile("Parameters"))
                {
                    MessageBox.Show(xml.errorDesc(), "XML error:", MessageBoxButtons.OK);
                    return false;
                }

                try
                {
                    // AppendChild returns a writer that adds nodes as children of the navigator's
                    // current node. The nodes are committed to the in-memory document when the
                    // writer is closed.
                    defXml = xml.navigator.AppendChild();
                    CFamilyParamDef fParm;
                    CSharedParamDef sParm;
                    CSharedParamGroup group;
                    CMagiParamEnum magiParm;
                    CMagiParamEnum sharedParam;

                    // Each section is written only when its collection is non-empty. An empty
                    // collection produces no container element at all, and readXML then finds
                    // nothing for that kind.
                    if (this.familyParamDefinitions.Count != 0)
                    {
                        defXml.WriteStartElement("FamilyParameters");
                        foreach (var parm in this.familyParamDefinitions.Values)
                        {
                            fParm = parm;
                            this.writeFamilyParam(fParm, defXml);
                        }
                        defXml.WriteEndElement();
                    }

                    if (this.sharedParamDefinitions.Count != 0)
                    {
                        defXml.WriteStartElement("SharedParameters");
                        foreach (var parm in this.sharedParamDefinitions.Values)
                        {
                            sParm = parm;
                            this.writeSharedParam(sParm, defXml);
                        }
                        defXml.WriteEndElement();
                    }

                    if (this.groups.Count != 0)
                    {
                        defXml.WriteStartElement("Groups");
                        foreach (var grp in this.groups)
                        {
                            group = grp;
                            this.writeGroup(group, defXml);
                        }
                        defXml.WriteEndElement();
                    }



                    if (this.paramIds.Count != 0)
                    {
                        defXml.WriteStartElement("ParamIds");
                        foreach (var parm in this.paramIds)
                        {
                            magiParm = parm;
                            this.writeMagiParamId(magiParm, defXml, "ParamId");
                        }
                        defXml.WriteEndElement();
                    }

                    if (this.sharedParamIds.Count != 0)
                    {
                        defXml.WriteStartElement("SharedParamIds");
                        foreach (var parm in this.sharedParamIds)
                        {
                            sharedParam = parm;
                            this.writeMagiParamId(sharedParam, defXml, "SharedParamId");
                        }
                        defXml.WriteEndElement();
                    }

                    // Close must run before saveXmlFile, because the nodes written through the
                    // AppendChild writer are inserted into the document only when the writer is
                    // closed.
                    defXml.Flush();
                    defXml.Close();
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "XML error:", MessageBoxButtons.OK);
                    return false;
                }

                // Saving happens after the inner try, so a save failure is reported separately
                // from a writing failure, and both return false after showing a message box.
                if (!xml.saveXmlFile(filePath))
                {
                    MessageBox.Show(xml.errorDesc(), "XML error:", MessageBoxButtons.OK);
                    return false;
                }
            }
            finally
            {
                ((IDisposable)xml).Dispose();
            }
            return true;
        }





        /// <summary>
        /// Walks the current element and its following siblings, filling the common CParamDef
        /// fields from each child element by local name. Unknown names are ignored. Inside this
        /// do-while, continue jumps straight to MoveToNext, so it only skips the remaining
        /// comparisons.
        /// </summary>
        protected void readDefinition(XPathNavigator nav, ref CParamDef definition)
        {
            XPathNavigator navigator = null;
            navigator = null;
            CAssociatedParam associateParam;
            associateParam = null;
            String defaultValueStr = null;
            defaultValueStr = null;

            // CreateNavigator copies the caller's position, so moving here does not disturb the
            // navigator the caller is iterating with.
            navigator = nav.CreateNavigator();
            defaultValueStr = "";
            do
            {
                if (navigator.LocalName.Equals("Name"))
                {
                    definition.name = navigator.Value;
                }
                else
                {
                    if (navigator.LocalName.Equals("Description"))
                    {
                        definition.description = navigator.Value;
                        continue;
                    }
                    if (navigator.LocalName.Equals("Discipline"))
                    {
                        definition.discipline = navigator.Value;
                        continue;
                    }
                    if (navigator.LocalName.Equals("DataType"))
                    {
                        // Enum.Parse is case-sensitive and throws on a name not defined in
                        // ParameterType, so a misspelled DataType aborts the whole readXML call.
                        definition.parameterType = (ParameterType)Enum.Parse(typeof(ParameterType), navigator.Value);
                        continue;
                    }
                    if (navigator.LocalName.Equals("BuiltInParameterGroup"))
                    {
                        definition.group = (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), navigator.Value);
                        continue;
                    }
                    if (navigator.LocalName.Equals("ReleaseFirst"))
                    {
                        definition.firstRelease = navigator.Value;
                        continue;
                    }
                    if (navigator.LocalName.Equals("ReleaseUpdated"))
                    {
                        definition.updatedRelease = navigator.Value;
                        continue;
                    }
                    if (navigator.LocalName.Equals("MagiParameter"))
                    {
                        // ValueAsInt throws FormatException for non-integer text. This value
                        // becomes the dictionary key in readXML.
                        definition.paramId = navigator.ValueAsInt;
                        continue;
                    }
                    if (navigator.LocalName.Equals("AssociatedElementParameter"))
                    {
                        // The element's Value is its text content, which is the name written by
                        // writeAssociatedParameter. The type comes from the element's "type"
                        // attribute.
                        associateParam = new CAssociatedParam();
                        associateParam.name = navigator.Value;
                        readAssociatedParameter(navigator, ref associateParam);
                        definition.associateParm = associateParam;
                        continue;
                    }

                    if (navigator.LocalName.Equals("ParameterValidity"))
                    {
                        readParameterValidity(navigator, ref definition);
                        continue;
                    }

                    if (navigator.LocalName.Equals("BuiltInCategories"))
                    {
                        readCategories(navigator, ref definition);
                        continue;
                    }

                    if (navigator.LocalName.Equals("PartClassIds"))
                    {
                        readPartClasses(navigator, ref definition);
                        continue;
                    }
                }
            } while (navigator.MoveToNext());
        }


        /// <summary>
        /// Creates one CCategoryBinding per child of BuiltInCategories and fills it from that
        /// child's attributes. An element with no children adds nothing.
        /// </summary>
        protected void readCategories(XPathNavigator nav, ref CParamDef definition)
        {
            XPathNavigator catNav = null;
            catNav = null;
            CCategoryBinding bind = null;
            bind = null;

            catNav = nav.CreateNavigator();
            if (!catNav.MoveToFirstChild())
                return;
            do
            {
                bind = new CCategoryBinding();
                // The binding is passed through a CParameterBinding local because a ref argument
                // must match the parameter's declared type exactly. The object is the same, so the
                // fields set by readCategoryDefinition land on bind.
                CParameterBinding definitionCls = bind;
                readCategoryDefinition(catNav, ref definitionCls);
                definition.categoryBindings.Add(bind);
            } while (catNav.MoveToNext());
        }


        /// <summary>
        /// Same pattern as readCategories, but each child becomes a CPartClassBinding added to
        /// partClassBindings.
        /// </summary>
        protected void readPartClasses(XPathNavigator nav, ref CParamDef definition)
        {
            XPathNavigator navigator = null;
            navigator = null;
            CPartClassBinding pClsDef = null;
            pClsDef = null;

            navigator = nav.CreateNavigator();
            if (!navigator.MoveToFirstChild())
                return;
            do
            {
                pClsDef = new CPartClassBinding();
                CParameterBinding definitionCls = pClsDef;
                readCategoryDefinition(navigator, ref definitionCls);
                definition.partClassBindings.Add(pClsDef);
            } while (navigator.MoveToNext());
        }



        /// <summary>
        /// Reads the attributes of one binding element. The as casts pick the subclass-specific
        /// attribute, so a BuiltInCategory attribute on a part-class binding is ignored, and vice
        /// versa. For example, BuiltInCategory="OST_Walls" IsProject="false" IsInstance="true"
        /// yields category OST_Walls, isProject false and isInstance true.
        /// </summary>
        protected void readCategoryDefinition(XPathNavigator nav, ref CParameterBinding binding)
        {
            XPathNavigator navigator = null;
            navigator = null;
            CPartClassBinding partClsBind;
            partClsBind = null;
            CCategoryBinding catBind = null;
            catBind = null;

            navigator = nav.CreateNavigator();
            // An element with no attributes returns here, leaving every field at its default, and
            // the caller still adds the binding.
            if (!navigator.MoveToFirstAttribute())
                return;
            do
            {
                if (navigator.LocalName.Equals("BuiltInCategory"))
                {
                    catBind = (binding as CCategoryBinding);
                    if (catBind != null)
                        catBind.category =
                            (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), navigator.Value);
                    continue;
                }
                if (navigator.LocalName.Equals("PartClassId"))
                {
                    partClsBind = (binding as CPartClassBinding);
                    if (partClsBind != null)
                        partClsBind.partClassId = navigator.ValueAsInt;
                    continue;
                }
                if (navigator.LocalName.Equals("IsProject"))
                {
                    // ValueAsBoolean accepts "true", "false", "1" and "0" but not "True". This is
                    // why the writer lowercases these flags.
                    binding.isProject = navigator.ValueAsBoolean;
                    continue;
                }
                else if (navigator.LocalName.Equals("IsInstance"))
                {
                    binding.isInstance = navigator.ValueAsBoolean;
                    continue;
                }
                else if (navigator.LocalName.Equals("DefaultValue"))
                {
                    binding.defaultValueStr = navigator.Value;
                    continue;
                }
                else if (navigator.LocalName.Equals("Formula"))
                {
                    binding.formula = navigator.Value;
                }

            } while (navigator.MoveToNextAttribute());
        }


        /// <summary>
        /// Replaces paramValidity with a fresh list only when the element has children. An empty
        /// ParameterValidity element leaves the existing list as it was.
        /// </summary>
        protected void readParameterValidity(XPathNavigator nav, ref CParamDef definition)
        {
            XPathNavigator navigator = null;
            navigator = null;
            navigator = nav.CreateNavigator();

            if (!navigator.MoveToFirstChild())
                return;

            definition.paramValidity = new List<parameterValidity>();
            do
            {
                if (navigator.LocalName.Equals("Value"))
                {
                    // writeParamValidity stores the numeric value, and Enum.Parse also accepts
                    // numeric strings. For example, a stored "2" parses back to the member with
                    // value 2, even if no named member has that value.
                    parameterValidity valid = (parameterValidity)Enum.Parse(typeof(parameterValidity), navigator.Value);
                    definition.paramValidity.Add(valid);
                }
            } while (navigator.MoveToNext());
        }


        /// <summary>
        /// Builds a group from Name and ID child elements. Missing children leave the defaults,
        /// while an element with no children at all returns null, and readXML skips it.
        /// </summary>
        protected CSharedParamGroup readGroup(XPathNavigator nav)
        {
            XPathNavigator navigator = null;
            navigator = null;
            CSharedParamGroup grp = null;
            grp = null;

            grp = new CSharedParamGroup();
            navigator = nav.CreateNavigator();
            if (!navigator.MoveToFirstChild())
            {
                return null;
            }

            do
            {
                if (navigator.LocalName.Equals("Name"))
                {
                    grp.name = navigator.Value;
                    continue;
                }
                if (navigator.LocalName.Equals("ID"))
                {
                    // ValueAsInt throws on non-numeric text. Convert.ToString in writeGroup
                    // produces the plain integer this expects.
                    grp.id = navigator.ValueAsInt;
                }

            } while (navigator.MoveToNext());

            return grp;
        }


        /// <summary>
        /// Same shape as readGroup, for the Name/ID pairs under ParamId or SharedParamId. It
        /// returns null only when the element has no children.
        /// </summary>
        protected CMagiParamEnum readMagiParamId(XPathNavigator nav)
        {
            XPathNavigator navigator = null;
            navigator = null;

            CMagiParamEnum parmId = null;
            parmId = null;

            parmId = new CMagiParamEnum();
            navigator = nav.CreateNavigator();
            if (!navigator.MoveToFirstChild())
            {
                return null;
            }

            do
            {
                if (navigator.LocalName.Equals("Name"))
                {
                    parmId.name = navigator.Value;
                    continue;
                }
                if (navigator.LocalName.Equals("ID"))
                {
                    parmId.id = navigator.ValueAsInt;
                }
            } while (navigator.MoveToNext());
            return parmId;
        }



        /// <summary>
        /// Only the "type" attribute is read. Enum.Parse matches the enum name that
        /// writeAssociatedParameter writes through ToString().
        /// </summary>
        protected void readAssociatedParameter(XPathNavigator nav, ref CAssociatedParam param)
        {
            XPathNavigator navigator = null;
            navigator = null;

            navigator = nav.CreateNavigator();
            if (!navigator.MoveToFirstAttribute())
                return;

            do
            {
                if (navigator.LocalName.Equals("type"))
                {
                    if (param != null)
                        param.type = (parameterType)Enum.Parse(typeof(parameterType), navigator.Value);
                }
            } while (navigator.MoveToNextAttribute());
        }



        /// <summary>
        /// The family element holds the common fields, then validity, then bindings. readDefinition
        /// matches children by name, so this order is not needed for reading back.
        /// </summary>
        protected void writeFamilyParam(CFamilyParamDef param, XmlWriter paramXml)
        {
            paramXml.WriteStartElement("FamilyParameter");
            this.writeParam(param, paramXml);
            this.writeParamValidity(param, paramXml);
            this.writeCategories(param, paramXml);
            paramXml.WriteEndElement();
        }


        protected void writeSharedParam(CSharedParamDef param, XmlWriter paramXml)
        {
            paramXml.WriteStartElement("SharedParameter");
            this.writeParam(param, paramXml);
            this.writeParamValidity(param, paramXml);
            paramXml.WriteElementString("Guid", param.guid.ToString());
            paramXml.WriteElementString("Group", param.sharedParamGroup);
            // Booleans are lowercased to "true"/"false", the form XML boolean readers expect.
            paramXml.WriteElementString("Visible", param.isVisible.ToString().ToLower());
            paramXml.WriteElementString("UserModifiable", param.isUserModifiable.ToString().ToLower());
            paramXml.WriteElementString("ToolTip", param.toolTip);
            this.writeCategories(param, paramXml);
            paramXml.WriteEndElement();
        }


        /// <summary>
        /// Enum values are written by name with Enum.GetName, and readDefinition parses them back
        /// with Enum.Parse. The id is written as MagiParameter, the element readDefinition reads
        /// into paramId.
        /// </summary>
        protected void writeParam(CParamDef param, XmlWriter paramXml)
        {
            paramXml.WriteElementString("Name", param.name);
            paramXml.WriteElementString("Description", param.description);
            paramXml.WriteElementString("Discipline", param.discipline);
            paramXml.WriteElementString("DataType", Enum.GetName(typeof(ParameterType), param.parameterType));
            paramXml.WriteElementString("BuiltInParameterGroup",
                Enum.GetName(typeof(BuiltInParameterGroup), param.group));
            paramXml.WriteElementString("ReleaseFirst", param.firstRelease);
            paramXml.WriteElementString("ReleaseUpdated", param.updatedRelease);
            paramXml.WriteElementString("MagiParameter", param.paramId.ToString());
            // Writes nothing when no associated parameter is set, so reading back leaves
            // associateParm unset.
            this.writeAssociatedParameter(param.associateParm, paramXml);
        }


        /// <summary>
        /// Each binding becomes an empty element whose data is entirely in attributes, matching
        /// readCategoryDefinition. Both lists must be non-null, since Count is read
        /// unconditionally.
        /// </summary>
        protected void writeCategories(CParamDef param, XmlWriter paramXml)
        {
            CPartClassBinding pcls;
            pcls = null;
            CCategoryBinding cat = null;
            cat = null;

            if (param.categoryBindings.Count != 0)
            {
                paramXml.WriteStartElement("BuiltInCategories");
                foreach (var curBind in param.categoryBindings)
                {
                    cat = curBind;
                    paramXml.WriteStartElement("BuiltInCategory");
                    // The attribute name repeats the element name, because the reader looks the
                    // category up as an attribute called BuiltInCategory.
                    paramXml.WriteAttributeString("BuiltInCategory", Enum.GetName(typeof(BuiltInCategory), cat.category));
                    paramXml.WriteAttributeString("IsProject", cat.isProject.ToString().ToLower());
                    paramXml.WriteAttributeString("IsInstance", cat.isInstance.ToString().ToLower());
                    paramXml.WriteAttributeString("DefaultValue", cat.defaultValueStr);
                    paramXml.WriteAttributeString("Formula", cat.formula);
                    paramXml.WriteEndElement();
                }
                paramXml.WriteEndElement();
            }

            if (param.partClassBindings.Count != 0)
            {
                paramXml.WriteStartElement("PartClassIds");
                foreach (var curBind in param.partClassBindings)
                {
                    pcls = curBind;
                    paramXml.WriteStartElement("PartClassId");
                    paramXml.WriteAttributeString("PartClassId", pcls.partClassId.ToString());
                    paramXml.WriteAttributeString("IsProject", pcls.isProject.ToString().ToLower());
                    paramXml.WriteAttributeString("IsInstance", pcls.isInstance.ToString().ToLower());
                    paramXml.WriteAttributeString("DefaultValue", pcls.defaultValueStr);
                    paramXml.WriteAttributeString("Formula", pcls.formula);
                    paramXml.WriteEndElement();
                }
                paramXml.WriteEndElement();
            }
        }


        protected void writeParamValidity(CParamDef param, XmlWriter paramXml)
        {
            parameterValidity valid;
            valid = 0;

            if (param.paramValidity.Count != 0)
            {
                paramXml.WriteStartElement("ParameterValidity");
                foreach (var valid1 in param.paramValidity)
                {
                    valid = valid1;
                    // Validity values are written as integers, not names. Reading back still works
                    // because Enum.Parse accepts numeric strings.
                    paramXml.WriteElementString("Value", ((int)valid).ToString());
                }
                paramXml.WriteEndElement();
            }
        }


        /// <summary>
        /// Written with the SharedParamGroup element name under a Groups container, which is the
        /// name readXML looks for.
        /// </summary>
        protected void writeGroup(CSharedParamGroup group, XmlWriter paramXml)
        {
            paramXml.WriteStartElement("SharedParamGroup");
            paramXml.WriteElementString("Name", group.name);
            paramXml.WriteElementString("ID", Convert.ToString(group.id));
            paramXml.WriteEndElement();
        }


        protected void writeMagiParamId(CMagiParamEnum magiParmId, XmlWriter paramXml, String elemName)
        {
            paramXml.WriteStartElement(elemName);
            paramXml.WriteElementString("Name", magiParmId.name);
            paramXml.WriteElementString("ID", Convert.ToString(magiParmId.id));
            paramXml.WriteEndElement();
        }



        /// <summary>
        /// The name is written as element text and the type as an attribute, the layout
        /// readDefinition and readAssociatedParameter read back.
        /// </summary>
        protected void writeAssociatedParameter(CAssociatedParam param, XmlWriter paramXml)
        {
            if (param == null)
                return;
            paramXml.WriteStartElement("AssociatedElementParameter");
            paramXml.WriteAttributeString("type", param.type.ToString());
            paramXml.WriteString(param.name);
            paramXml.WriteEndElement();
        }




        /// <summary>
        /// Read shared parameters
        /// </summary>
        /// <param name="app">Revit application</param>
        protected Boolean readExternalDefinitions(Autodesk.Revit.ApplicationServices.Application app)
        {
            // Opens the configured shared parameter file, records each ExternalDefinition by name
            // and links it to the shared definition with the same GUID, then verifies every shared
            // definition got one. Each check that fails throws EParamHandlingException with its
            // own status.
            String sharedParamFile = null;
            sharedParamFile = null;
            String defaultParameterFile = null;
            defaultParameterFile = null;
            DefinitionFile paramFile = null;
            paramFile = null;
            String missingParams = null;
            missingParams = null;
            DefinitionGroup parmGroup = null;
            parmGroup = null;
            Definition def = null;
            def = null;
            ExternalDefinition extDef = null;
            extDef = null;
            CSharedParamDef sharedParam = null;
            sharedParam = null;

            // Save original shared param file
            sharedParamFile = app.SharedParametersFilename;

            // set the shared parameter file
            defaultParameterFile = this.defaultSharedParamFilePath;
            if (defaultParameterFile == null)
                throw new EParamHandlingException(ParamHandlingStatus.RegistryError,
                    "Shared parameter file path not found from registry");

            // Existence is checked before the application setting is touched, so these early
            // throws need no restore.
            if (!System.IO.File.Exists(defaultParameterFile))
                throw new EParamHandlingException(ParamHandlingStatus.SharedParamFileNotFound,
                    "Shared parameter file not found");

            // OpenSharedParameterFile reads whichever file the application setting points to. That
            // is why the setting is switched for the duration of the read.
            app.SharedParametersFilename = defaultParameterFile;
            try
            {
                paramFile = app.OpenSharedParameterFile();
            }
#pragma warning disable 0168
            catch (Exception exception)
            {
#pragma warning restore 0168
                // The original setting is put back before throwing here, and likewise for the null
                // check and the duplicate-name check that follow.
                app.SharedParametersFilename = sharedParamFile;
                throw new EParamHandlingException(ParamHandlingStatus.SharedParamFileInvalid,
                    "Shared parameter file is invalid");
            }

            // A null result is treated as file-not-found, with the setting restored as in the
            // catch above.
            if (paramFile == null)
            {
                app.SharedParametersFilename = sharedParamFile;
                throw new EParamHandlingException(ParamHandlingStatus.SharedParamFileNotFound,
                    "Shared parameter file not found");
            }

            Boolean isNotEmpty = false;
            // Every group is walked, so a name repeated in two different groups also counts as a
            // duplicate.
            foreach (DefinitionGroup parmGroup1 in paramFile.Groups)
            {
                parmGroup = parmGroup1;
                foreach (var def1 in parmGroup.Definitions)
                {
                    def = def1;
                    // Only ExternalDefinition entries are recorded, and other Definition types are
                    // skipped.
                    extDef = def as ExternalDefinition;
                    if (extDef != null)
                    {
                        // Uniqueness is by name, because m_externalDefinitions is keyed by name,
                        // while linking below is by GUID. For example, two entries named Width
                        // with different GUIDs raise DuplicateSharedParam.
                        if (m_externalDefinitions.ContainsKey(extDef.Name))
                        {
                            app.SharedParametersFilename = sharedParamFile;
                            throw new EParamHandlingException(ParamHandlingStatus.DuplicateSharedParam,
                                "Shared parameter file contains duplicate parameter name");
                        }
                        // Linking happens before the Add, so definitions linked before a duplicate
                        // name is found stay linked when the exception is thrown.
                        this.setExternalDefinition(extDef);
                        m_externalDefinitions.Add(extDef.Name, extDef);
                        isNotEmpty = true;
                    }
                }
            }

            // Set the original shared param file
            app.SharedParametersFilename = sharedParamFile;

            // Checked after the restore, so an empty file throws with the setting already back. A
            // file with groups but no external definitions counts as empty.
            if (!isNotEmpty)
                throw new EParamHandlingException(ParamHandlingStatus.SharedParamFileEmpty,
                    "Shared parameter file is empty");

            // Builds a comma-separated list of shared definitions with no linked external
            // definition. For example, unmatched A and B give "A, B".
            missingParams = "";
            // check if external definition is missing
            foreach (var param in m_sharedParamDefinitions.Values)
            {
                sharedParam = param;
                if (sharedParam.externalDefinition == null)
                {
                    if (missingParams.Length != 0)
                        missingParams = missingParams + ", ";
                    missingParams = missingParams + sharedParam.name;
                }
            }

            // The exception message is just the list of names, with SharedParamNotInFile as the
            // status.
            if (missingParams.Length != 0)
                throw new EParamHandlingException(ParamHandlingStatus.SharedParamNotInFile, missingParams);

            return true;
        }


        /// <summary>
        /// Set external definition to shared parameter
        /// </summary>
        /// <param name="extDef">external definition</param>
        protected void setExternalDefinition(ExternalDefinition extDef)
        {
            CSharedParamDef sharedParam = null;
            sharedParam = null;
            // Stops at the first GUID match, so at most one shared definition is linked per
            // external definition.
            foreach (var param in m_sharedParamDefinitions.Values)
            {
                sharedParam = param;
                if (extDef.GUID.Equals(sharedParam.guid))
                {
                    sharedParam.externalDefinition = extDef;
                    break;
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Virtual hook for derived classes. This class releases nothing here.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
        }

        /// <summary>
        /// SuppressFinalize tells the runtime not to run a finalizer for this object once Dispose
        /// has run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }



}
