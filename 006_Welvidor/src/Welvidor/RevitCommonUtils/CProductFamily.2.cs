/*
 * Defines product families for air handling units described by a plug-in, for gas devices and for
 * substations, all on top of CProductFamily. CPluginAhuFamily keeps a navigator over one XML part
 * given to its constructor. addDocuments and addValueParams walk that part's Document, Property
 * and Connection children and append one CFamilyParamDef per qualifying item to m_familyParams,
 * each bound to the category held in m_rfaCategory. Because of this, m_familyParams must already
 * hold a list before either method is called. CGasDeviceFamily and CSubstationFamily keep every
 * connector, and the substation also links paired connectors and deletes its 2D symbol when
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Runtime.ExceptionServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.Exceptions;

using Welvidor;


namespace Welvidor.RevitCommonUtils
{
    #region CPluginAhuFamily

    public class CPluginAhuFamily : CProductFamily
    {
        //-------------------------------------------------------------
        #region Protected Fields

        protected XPathNavigator m_xmlBlock = null;
        protected Dictionary<int, string> m_connectorParamNames = null;
        protected CPluginAhu m_unit = null;
        #endregion
        //-------------------------------------------------------------
        #region Properties

        public unsafe CGmModel* gmModel
        {
            get { return m_gmModel; }
        }

        public XPathNavigator xmlBlock
        {
            get { return m_xmlBlock; }
        }

        public Dictionary<int, string> connectorParamNames
        {
            get { return m_connectorParamNames; }
        }
        #endregion
        //-------------------------------------------------------------

        /// <summary>A unit or component family made from its part of a plugin's description.</summary>
        public CPluginAhuFamily(System.Xml.Linq.XElement part)
        {
            // The navigator starts at the given part element, so the relative XPath queries below
            // select that part's direct children.
            m_xmlBlock = part.CreateNavigator();
        }

        public override unsafe Boolean init(CQbase* qb)
        {
            // Reads nothing from qb and does not call base.init, because this family takes its
            // data from the XML part given to the constructor.
            return true;
        }

        /// <summary>The part's documents that are links become parameters of the family.</summary>
        internal void addDocuments()
        {
            // Each Document child becomes one candidate, and addDocumentToFamilyParams keeps only
            // those whose type is url.
            XPathNodeIterator documents = m_xmlBlock.Select("Document");
            while (documents.MoveNext())
            {
                XPathNavigator d = documents.Current;
                // The d and documenttype attributes and the element's text go to CAhuDocument. A
                // missing attribute arrives as an empty string, since GetAttribute returns that
                // instead of null.
                addDocumentToFamilyParams(new CAhuDocument(d.GetAttribute("d", ""), d.GetAttribute("documenttype", ""), d.Value));
            }
        }

        /// <summary>Unit connection values by property id, as the plug-in writes them.</summary>
        private static readonly Dictionary<string, ParameterType> s_connectionValues = new Dictionary<string, ParameterType>
        {
            { "Qv_ls", ParameterType.HVACAirflow }, { "AirFlowMin_ls", ParameterType.HVACAirflow }, { "AirFlowMax_ls", ParameterType.HVACAirflow },
            { "AirFlowOperationPointMin_ls", ParameterType.HVACAirflow }, { "AirFlowOperationPointMax_ls", ParameterType.HVACAirflow },
            { "Dp_Pa", ParameterType.HVACPressure }, { "DpMin_pa", ParameterType.HVACPressure }, { "DpMax_pa", ParameterType.HVACPressure },
            { "SoundGeneration_dB", ParameterType.Text }
        };

        /// <summary>Component connection values: the property id and the name's suffix.</summary>
        private static readonly Dictionary<string, string> s_componentConnectionValues = new Dictionary<string, string>
        {
            { "Qv_ls", "Flow" }, { "Dp_Pa", "Pressure drop" }, { "SoundGeneration_dB", "Sound generation" }
        };

        /// <summary>
        /// The instance parameters the plug-in writes the part's values to, named as it names them:
        /// a unit's pressure rises, visible properties (pressures in "Pa", the rest text) and each
        /// connection's values ("description property"); a component's visible properties (text)
        /// and its connections' visible flow, pressure drop and sound generation.
        /// </summary>
        internal void addValueParams(bool isUnit)
        {
            // Only units get the two fixed pressure rise parameters, and they are added ahead of
            // the part's own properties.
            if (isUnit)
            {
                addValueParam("Pressure rise, supply", ParameterType.HVACPressure);
                addValueParam("Pressure rise, extract", ParameterType.HVACPressure);
            }
            // Properties are the part's direct Property children, and a hidden one (see visible)
            // adds nothing, for units and components alike.
            XPathNodeIterator properties = m_xmlBlock.Select("Property");
            while (properties.MoveNext())
            {
                if (!visible(properties.Current))
                    continue;
                string name = properties.Current.GetAttribute("d", "");
                if (isUnit)
                    StaticUtils.RemoveIllegalRevitCharacters(ref name);
                // A unit property whose u attribute is pa in any letter case, such as Pa, becomes
                // a pressure parameter. Every other unit property, and every component property,
                // becomes text. Only unit names pass through RemoveIllegalRevitCharacters first.
                addValueParam(name, isUnit && properties.Current.GetAttribute("u", "").ToLower() == "pa" ? ParameterType.HVACPressure : ParameterType.Text);
            }
            XPathNodeIterator connections = m_xmlBlock.Select("Connection");
            while (connections.MoveNext())
            {
                // Each Connection is expected to have a SystemTypeID child. Its value is turned
                // into a description that prefixes every parameter name from that connection.
                string description = BelviLix.Plugins.Revit.BL.ConnectionDescription.GetDescription(connections.Current.SelectSingleNode("SystemTypeID").Value);
                XPathNodeIterator values = connections.Current.Select("Property");
                while (values.MoveNext())
                {
                    string id = values.Current.GetAttribute("id", "");
                    // A unit takes every property whose id is in s_connectionValues, visible or
                    // not, and names it by its d attribute. A component takes only visible
                    // properties whose id is in s_componentConnectionValues and names them by the
                    // fixed suffix, while the type still comes from s_connectionValues. Example:
                    // on a connection described as X, a visible Dp_Pa property gives a component
                    // parameter named X Pressure drop of type HVACPressure. On a unit with d set
                    // to Dp, the same property gives X Dp, also HVACPressure. Ids are matched
                    // case-sensitively.
                    if (isUnit && s_connectionValues.ContainsKey(id))
                        addValueParam(description + " " + values.Current.GetAttribute("d", ""), s_connectionValues[id]);
                    else if (!isUnit && s_componentConnectionValues.ContainsKey(id) && visible(values.Current))
                        addValueParam(description + " " + s_componentConnectionValues[id], s_connectionValues[id]);
                }
            }
        }

        private static bool visible(XPathNavigator property)
        {
            // A missing visibility attribute reads as an empty string and so counts as hidden,
            // while True or TRUE counts as visible.
            return property.GetAttribute("visibility", "").ToLower() == "true";
        }

        private void addValueParam(string name, ParameterType type)
        {
            // Value parameters go in the Data group. Unlike document links, they are bound as
            // instance parameters (second binding argument true) with an empty value.
            CFamilyParamDef f = new CFamilyParamDef(name, type, BuiltInParameterGroup.PG_DATA);
            f.categoryBindings.Add(new CCategoryBinding(this.builtInCategory, true, false, "", ""));
            this.m_familyParams.Add(f);
        }

        /// <summary>The Revit category of the unit's family.</summary>
        public BuiltInCategory builtInCategory
        {
            // The stored integer is cast to the enum without checking that it names a defined
            // category, and it is 0 until m_rfaCategory is set.
            get { return (BuiltInCategory)m_rfaCategory; }
        }

        protected void addDocumentToFamilyParams(CAhuDocument doc)
        {
            CFamilyParamDef f = null;
            String fixedName = null;

            // Only documents whose type is exactly url, compared case-sensitively, become
            // parameters, and all others are dropped without a message.
            if (!doc.type.Equals("url"))
            {
                return;
            }

            fixedName = doc.description;
            // The description becomes the parameter name, so characters that Revit rejects in
            // names are removed from it in place first.
            StaticUtils.RemoveIllegalRevitCharacters(ref fixedName);

            // Links go in the Geometry group as URL parameters.
            f = new CFamilyParamDef(fixedName, ParameterType.URL, BuiltInParameterGroup.PG_GEOMETRY);
            f.categoryBindings.Add(new CCategoryBinding(
                                        this.builtInCategory,       // system's category   not user-friendly!
                                        false,                      // is instance, false == type parameter
                                        false,                      //is default
                                        doc.value,                  // param value
                                        ""));

            this.m_familyParams.Add(f);                 // add to the list of parameters to be added later on
        }

    }
    #endregion
    //-------------------------------------------------------------
    #region Gas device product
    public class CGasDeviceFamily : CProductFamily
    {
        protected Double m_pipeSize = 0.0;
        public Double pipeSize
        {
            get { return m_pipeSize; }
        }

        #region Methods

        /// <summary>
        /// Keeps every connector, the same answer as the base default.
        /// </summary>
        public override Boolean skipConnector(Int32 qmdConnectorTypeId)
        {
            return false;
        }
        #endregion
        //-------------------------------------------------------------
    }
    #endregion
    //-------------------------------------------------------------
    #region Substation product

    public class CSubstationFamily : CPipeDeviceFamily
    {
        public override Boolean skipConnector(Int32 qmdConnectorTypeId)
        {
            return false;
        }

        /// <summary>
        /// For each connector that names a partner through linkedQmdConnectorId, scans all
        /// connectors for those whose qmdTypeID equals that id and links their Revit connector
        /// elements. Example: connector A has linkedQmdConnectorId 2 and connector B has qmdTypeID
        /// 2, so A is linked to B. B is linked back only if its own linkedQmdConnectorId equals A's
        /// qmdTypeID.
        /// </summary>
        public override Boolean linkConnectors()
        {
            CRevFamilyConnector origConn = null;
            CRevFamilyConnector linkedConn = null;
            Autodesk.Revit.Exceptions.ArgumentException invalidArgumentException = null;
            Autodesk.Revit.Exceptions.InvalidOperationException opException = null;

            foreach (CRevFamilyConnector c in this.rfaConnectors)
            {
                // handle the unique connector linking of the substation (one-to-one)
                origConn = c;

                // Zero or a negative value means the connector has no partner.
                if (origConn.linkedQmdConnectorId <= 0) continue;
                
                // pick the linked connector
                foreach (CRevFamilyConnector _c in this.rfaConnectors)
                {
                    linkedConn = _c as CRevFamilyConnector;
                    // The inner scan does not stop at the first match, so every connector with the
                    // matching type id is passed to SetLinkedConnectorElement in turn.
                    if (linkedConn.qmdTypeID == origConn.linkedQmdConnectorId)
                    {
                        try
                        {
                            // A pair is skipped without error when either side has no Revit
                            // connector element.
                            if (origConn.connectorElement != null && linkedConn.connectorElement != null)
                            {
                                origConn.connectorElement.SetLinkedConnectorElement(linkedConn.connectorElement);
                            }
                        }
                        catch (Autodesk.Revit.Exceptions.InvalidOperationException e)
                        {
                            opException = e;
                            // origConn.connectorElement is non-null here, because the call that
                            // threw runs only after the null checks. The failure is traced and the
                            // scan continues.
                            StaticUtils.traceError(origConn.connectorElement.Document.Application, "CFamilyBuilder::linkConnectors exception: " + opException.ToString());
                        }
                        catch (Autodesk.Revit.Exceptions.ArgumentException e)
                        {
                            invalidArgumentException = e;
                            StaticUtils.traceError(origConn.connectorElement.Document.Application, "CFamilyBuilder::linkConnectors exception: " + invalidArgumentException.ToString());
                        }
                    }
                }
            }

            // Returns true even when some links failed, and those failures appear only in the
            // trace.
            return true;
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]             // for handling access violations
        protected override unsafe void Dispose(bool disposing)
        {
            // When disposing, the 2D symbol is deleted first and the base Dispose runs in the
            // finally block even if the deletion throws. With disposing false, only the base runs.
            if (disposing)
            {
                // Managed resources (= IDisposable objects created in this class) released here.
                // Set also unmanaged references to null

                try
                {
                    // release 2D
                    if (m_mcs2Dsymbol != null)
                    {
                        unsafe
                        {
                            CSymbolUtils.deleteSymbolModel(this.m_mcs2Dsymbol);
                        }
                    }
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
    #endregion
    //-------------------------------------------------------------
}
