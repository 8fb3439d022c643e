/*
 * Reads air handling units placed in a Revit model back into plugin objects and gathers the duct
 * and piping system data the unit configurator uses. Unit selection picks a family instance and
 * reads the XML stored on it as a whole unit or as a component. It then checks the vendor and
 * attaches the Revit instance and its child component instances, and it also loads a linked unit
 * when one is recorded. Air flows and pressure losses come from ducts the user picks, grouped per
 * mechanical system into AirSides and handed to the unit. System lists start with placeholder
 * entries whose ID is "-1", followed by duct systems reached through terminals and hydronic piping
 * systems classified by fluid temperature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;

using Welvidor;
using Welvidor.RevitCommonUtils;

using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Revit.BL
{
    public partial class BelviLixMgr
    {
        const double CubicFeetToLiterPerSecond = 28.316846592000005;
        const double RevitInternalUnitToPa = 0.3048;

        /// <summary>
        /// Returns the picked unit or component, followed by its linked unit when one is recorded.
        /// The list is empty when the pick is not a family instance or the vendor does not match.
        /// only_unit limits picking to mechanical equipment through AhuFilter, and viewOnly is not
        /// read here.
        /// </summary>
        public static List<BaseBelviLixAhu> SelectBelviLixAhuOrComponent(Autodesk.Revit.ApplicationServices.Application app, UIDocument uiDocument, string prompt, bool only_unit, CustomerData customerData, bool viewOnly = false, bool separateInletAndOutlet = false)
        {
            var ahus = new List<BaseBelviLixAhu>();
            BaseBelviLixAhu ahu = null;
            // Two paths leave ahu null and prompt again: the element has no XML, or its XML fits
            // neither type. Every other path ends the loop, either through a break or by setting
            // ahu.
            while (ahu == null)
            {
                Reference reference;
                if (only_unit)
                {
                    // A cancelled pick is not caught in this method, so it leaves through Revit's
                    // cancellation exception rather than as an empty list.
                    reference = uiDocument.Selection.PickObject(ObjectType.Element, new AhuFilter(), prompt);
                }
                else
                {
                    reference = uiDocument.Selection.PickObject(ObjectType.Element, prompt);
                }

                // The as-cast turns any element that is not a FamilyInstance into null, and the
                // checks below then end selection with a message.
                var fi = uiDocument.Document.GetElement(reference) as FamilyInstance;

                if (fi == null && only_unit)
                {
                    MessageBox.Show("Selected object is not " + customerData.Customer + " air handling unit.\nPlease, point out one of " + customerData.Customer + " ahu.");
                    break;
                }

                if (fi == null && !only_unit)
                {
                    MessageBox.Show("Selected object is not " + customerData.Customer + " air handling unit or part.\nPlease, point out one of " + customerData.Customer + " ahu or part.");
                    break;
                }

                var xmlData = CPluginAhuCreator.getXmlData(fi);
                if (xmlData != null && xmlData.Length > 0)
                {
                    BelviLixAhu ma = null;
                    // The XML is tried as a whole unit first and as a component only if that
                    // fails, so data that fits both is read as a unit.
                    bool result = XmlSerializeUtils.TryDeserialize<BelviLixAhu>(xmlData, BelviLixAhu.GetKnownTypes().ToArray(), out ma);
                    if (result == false)
                    {
                        BelviLixAhuComponent mac = null;
                        result = XmlSerializeUtils.TryDeserialize<BelviLixAhuComponent>(xmlData, BelviLixAhuComponent.GetKnownTypes().ToArray(), out mac);
                        if (result)
                        {
                            ahu = mac;
                        }
                    }
                    else
                    {
                        ahu = ma;
                    }

                    // A unit from another vendor still leaves ahu non-null. After the message
                    // below, the loop therefore ends and returns the empty list instead of
                    // prompting again.
                    if (ahu != null && ahu.Vendor == customerData.Customer)
                    {
                        // Customer data stored in the XML is kept unless it has no application
                        // name.
                        if (string.IsNullOrEmpty(ahu.CustomerData.ApplicationName))
                        {
                            ahu.CustomerData = customerData;
                        }
                        // Command data, the instance and connection data are set before related
                        // ids and children are read. GetOffset runs only once Childs is final.
                        ahu.AddRevitCommandData(uiDocument, app);
                        ahu.Instance = fi;
                        ahu.GetDataFromConnections(separateInletAndOutlet);
                        ElementId relatedAHUId = null;
                        var relatedInstanceIds = new List<ElementId>();
                        // Gives the id of a linked unit, or null, and the ids of the component
                        // instances that belong to this unit.
                        CPluginAhuCreator.getRelatedInstanceIds(fi, out relatedAHUId, out relatedInstanceIds);

                        var components = AddDuctComponentInstance(uiDocument, relatedInstanceIds, ahu);
                        // When no related instance matches a child by ID, the deserialized Childs
                        // are kept unchanged rather than emptied.
                        if (components.Count > 0)
                        {
                            ahu.Childs.Clear();
                            ahu.Childs.AddRange(components);
                        }
                        ahu.GetOffset();
                        ahus.Add(ahu);

                        if (relatedAHUId != null)
                        {
                            Element element = uiDocument.Document.GetElement(relatedAHUId);
                            var side1_inst = (FamilyInstance)element;
                            var side1_instXmlData = CPluginAhuCreator.getXmlData(side1_inst);

                            if (side1_instXmlData != null && side1_instXmlData.Length > 0)
                            {
                                // Unlike the picked element, the linked element is read directly
                                // as a whole unit without a fallback. Its customer data is always
                                // overwritten.
                                var s1_ahu = XmlSerializeUtils.DeserializeObject<BelviLixAhu>(side1_instXmlData, BelviLixAhu.GetKnownTypes().ToArray());
                                s1_ahu.Instance = side1_inst;
                                s1_ahu.ReadChildComponents();
                                s1_ahu.CustomerData = customerData;
                                s1_ahu.AddRevitCommandData(uiDocument, app);
                                s1_ahu.GetDataFromConnections(separateInletAndOutlet);
                                // The out variables are reset and reused. The linked unit's own
                                // link id is read but not followed, so at most two units are
                                // returned.
                                relatedAHUId = null;
                                relatedInstanceIds.Clear();
                                CPluginAhuCreator.getRelatedInstanceIds(side1_inst, out relatedAHUId, out relatedInstanceIds);

                                components.Clear();
                                components = AddDuctComponentInstance(uiDocument, relatedInstanceIds, s1_ahu);
                                if (components.Count > 0)
                                {
                                    s1_ahu.Childs.Clear();
                                    s1_ahu.Childs.AddRange(components);
                                }
                                s1_ahu.GetOffset();
                                ahus.Add(s1_ahu);
                            }
                        }
                        break;
                    }
                    else
                    {
                        MessageBox.Show("Selected object is not " + customerData.Customer + " part. Please, point out one of " + customerData.Customer + " part.");
                    }
                }
                else
                {
                    MessageBox.Show("Selected object is not " + customerData.Customer + " part. Please, point out one of " + customerData.Customer + " part.");
                }
            }
            return ahus;
        }

        /// <summary>
        /// Asks for ducts until supply and extract air systems are both found, then passes the
        /// collected flows and losses to the unit. The method always returns true.
        /// </summary>
        public static bool GetAirFlowsAndPressureDrops(UIDocument activeDocument, string prompt, PluginAhu ahu, bool separateInletAndOutlet)
        {
            var airSides = new AirSides();
            // The condition also names outdoor and exhaust systems, but the break below means
            // another round happens only while supply or extract is still missing. Outdoor and
            // exhaust are filled only if they turn up in the same picks.
            while (!airSides.SupplyAirSide.SystemFound(MagiDefines.EWA_SystemType.EWA_SuAirD) || !airSides.SupplyAirSide.SystemFound(MagiDefines.EWA_SystemType.EWA_ODAirD) || !airSides.ExtractAirSide.SystemFound(MagiDefines.EWA_SystemType.EWA_EtAirD) || !airSides.ExtractAirSide.SystemFound(MagiDefines.EWA_SystemType.EWA_ExAirD))
            {
                var ductSelection = new DuctSelection(activeDocument);
                var ductElements = ductSelection.SelectDucts(prompt);
                if (ductElements == null || ductElements.Count <= 0)
                {
                    // An empty or cancelled selection clears both sides, so the unit then receives
                    // no systems.
                    airSides.SupplyAirSide.ClearSystems();
                    airSides.ExtractAirSide.ClearSystems();
                    break;
                }
                // Results accumulate in the same AirSides across rounds, so ducts picked earlier
                // still count.
                GetDataFromRevitObjects(ductElements, ref airSides);

                if (airSides.SupplyAirSide.SystemFound(MagiDefines.EWA_SystemType.EWA_SuAirD) && airSides.ExtractAirSide.SystemFound(MagiDefines.EWA_SystemType.EWA_EtAirD))
                {
                    break;
                }
            }

            // Also runs after a cancel, with the cleared sides.
            ahu.SetConfiguratorInputValues(airSides, separateInletAndOutlet);

            return true;
        }

        public static T GetAhuObjectByHandle<T>(string handle, CustomerData customerData)
        {
            T ahu = default(T);
            string selectedAHU = string.Empty;
            if (selectedAHU.Length > 0)
            {
                ahu = JSonSerializeUtils.DeserializeObject<T>(selectedAHU);
            }
            return ahu;
        }

        /// <summary>
        /// Duct placeholders and duct systems come first, then piping placeholders and hydronic
        /// systems. ahuInstance lets a system count when it contains that unit, even without a
        /// terminal.
        /// </summary>
        public static List<BelviLixProjectSystem> GetBelviLixSystems(UIDocument activeDocument, Instance ahuInstance = null)
        {
            var belviLixProjectSystems = new List<BelviLixProjectSystem>();

            GetDuctSystems(activeDocument, ref belviLixProjectSystems, ahuInstance);
            GetCoolingAndHeatingSystems(activeDocument, ref belviLixProjectSystems);

            return belviLixProjectSystems;
        }

        /// <summary>
        /// Compares the full type name of each loaded external application to a fixed name and
        /// returns true on the first match.
        /// </summary>
        public static bool IsBelviLixLoaded(UIDocument uiDocument)
        {
            foreach (object belvilixApplication in uiDocument.Application.LoadedApplications)
            {
                if (belvilixApplication.GetType().FullName.ToString() == "Welvidor.BelviLix.BelviLixforRevit")
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The four "-1" placeholders, one per air system type, give an entry that can be chosen
        /// before a real system exists. After them comes each mechanical system that contains a
        /// duct terminal or the given unit.
        /// </summary>
        private static void GetDuctSystems(UIDocument activeDocument, ref List<BelviLixProjectSystem> belviLixProjectSystems, Instance ahuInstance = null)
        {
            belviLixProjectSystems.Add(new BelviLixProjectSystem("-1", "Can be defined later", MagiDefines.EWA_SystemType.EWA_SuAirD, string.Empty));
            belviLixProjectSystems.Add(new BelviLixProjectSystem("-1", "Can be defined later", MagiDefines.EWA_SystemType.EWA_EtAirD, string.Empty));
            belviLixProjectSystems.Add(new BelviLixProjectSystem("-1", "Can be defined later", MagiDefines.EWA_SystemType.EWA_ODAirD, string.Empty));
            belviLixProjectSystems.Add(new BelviLixProjectSystem("-1", "Can be defined later", MagiDefines.EWA_SystemType.EWA_ExAirD, string.Empty));

            var collector = new FilteredElementCollector(activeDocument.Document);
            collector.WherePasses(new ElementClassFilter(typeof(MechanicalSystem)));
            IList<Element> ductSystems = collector.ToElements();

            // get instances of ahu in each mechanical system
            List<MechanicalSystem> systemsWithUnitInstance = new List<MechanicalSystem>();               
            for (int i = 0; i < ductSystems.Count; ++i)
            {
                MechanicalSystem system = ductSystems[i] as MechanicalSystem;
                if (system != null)
                {
                    // Iterate through the instances in this mechanical system
                    foreach (Element e in system.Elements)
                    {
                        // The unit is matched by UniqueId, so a different Instance object for the
                        // same element still matches.
                        if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal || (ahuInstance != null && ahuInstance.UniqueId == e.UniqueId) )
                        {
                            FamilyInstance fi = ((FamilyInstance)e);
                            foreach (Connector con in fi.MEPModel.ConnectorManager.Connectors)
                            {
                                // Only connectors on the system being scanned decide the type;
                                // connectors of the same terminal on other systems are ignored.
                                if (con.MEPSystem != null && con.MEPSystem.Id.IntegerValue == system.Id.IntegerValue)
                                {
                                    var systemType = SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(con.DuctSystemType, con.AssignedFlowDirection);
                                    // A system is added once, typed by the first qualifying
                                    // connector found, so later terminals of the same system
                                    // cannot change its type.
                                    if (!belviLixProjectSystems.Any(m => m.ID == system.UniqueId))
                                    {
                                        belviLixProjectSystems.Add(new BelviLixProjectSystem(system.UniqueId, system.Name, systemType, string.Empty));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds HVAC and cooling placeholders, then supply or return hydronic piping systems only.
        /// </summary>
        private static void GetCoolingAndHeatingSystems(UIDocument activeDocument, ref List<BelviLixProjectSystem> belviLixProjectSystems)
        {
            belviLixProjectSystems.Add(new BelviLixProjectSystem("-1", "Can be defined later", MagiDefines.EWA_SystemType.EWA_HVAC, string.Empty, Utils.PipeSystemType.kHVACPipe));
            belviLixProjectSystems.Add(new BelviLixProjectSystem("-1", "Can be defined later", MagiDefines.EWA_SystemType.EWA_Cooling, string.Empty, Utils.PipeSystemType.kHVACPipe));

            var collector = new FilteredElementCollector(activeDocument.Document);
            collector.WherePasses(new ElementClassFilter(typeof(PipingSystem)));
            IList<Element> pipingSystems = collector.ToElements();

            // get instances of ahu in each mechanical system
            List<PipingSystem> systemsWithUnitInstance = new List<PipingSystem>();
            for (int i = 0; i < pipingSystems.Count; ++i)
            {
                PipingSystem system = pipingSystems[i] as PipingSystem;
                if (system != null)
                {
                    if (system.SystemType == PipeSystemType.SupplyHydronic || system.SystemType == PipeSystemType.ReturnHydronic)
                    {
                        // Iterate through the instances in this mechanical system
                        foreach (Element e in system.Elements)
                        {
                            // Within each system, the first family instance whose connectors
                            // classify as something other than kOtherPipe decides the result. The
                            // loop stops there whether the system was added or skipped as a
                            // duplicate or undefined type, so each system adds at most one entry.
                            if (e is FamilyInstance)
                            {
                                // Get connector type
                                List<Connector> connectors = GetConnectors(e);
                                if (connectors != null)
                                {
                                    var pipeSystemType = Utils.PipeSystemType.kOtherPipe;
                                    pipeSystemType = GetPipeSystemType(system, connectors);
                                    if (pipeSystemType != Utils.PipeSystemType.kOtherPipe)
                                    {
                                        var systemType = SystemTypeConverter.ConvertPipingSystemTypeToEWASystemType(system);
                                        if (belviLixProjectSystems.Any(m => m.ID == system.UniqueId && m.PipeSystemType == pipeSystemType) || systemType == MagiDefines.EWA_SystemType.EWA_Undefined)
                                        {
                                            break;
                                        }
                                        belviLixProjectSystems.Add(new BelviLixProjectSystem(system.UniqueId, system.Name, systemType, string.Empty, pipeSystemType));
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the connectors of a family instance's MEP model into a list, so the LINQ checks
        /// in GetPipeSystemType can run over them.
        /// </summary>
        private static List<Connector> GetConnectors(Element e)
        {
            ConnectorSet connectors = null;
            List<Connector> connectorList = new List<Connector>();
            if (e is FamilyInstance)
            {
                var mep = ((FamilyInstance)e).MEPModel;
                if (mep != null && mep.ConnectorManager != null)
                {
                    connectors = mep.ConnectorManager.Connectors;
                }
            }

            foreach (Connector connector in connectors)
            {
                connectorList.Add(connector);
            }

            return connectorList;
        }

        /// <summary>
        /// Classifies an element's piping role from its connectors. The result is kOtherPipe unless
        /// a rule below matches.
        /// </summary>
        private static Utils.PipeSystemType GetPipeSystemType(PipingSystem system, List<Connector> connectors)
        {
            var pipeSystemType = Utils.PipeSystemType.kOtherPipe;

            // Manifold case
             if (connectors.Count > 2)
            {
                if (connectors.All(flow => flow.Domain == Domain.DomainPiping && flow.AssignedFlowDirection == FlowDirectionType.Bidirectional))
                {
                    pipeSystemType = Utils.PipeSystemType.kHVACPipe;
                    return pipeSystemType;
                }
            }

            PipingSystemType valveSupplyType = null;
            PipingSystemType valveReturnType = null;
             foreach (Connector connector in connectors)
            {
                if (connector.Domain == Domain.DomainPiping && connector.MEPSystem != null)
                {
                    var sys = ((PipingSystem)connector.MEPSystem);
                    if (sys != null)
                    {
                        // While a return hydronic system is scanned, connectors on domestic hot
                        // water systems are skipped, so they give no type.
                        if (system.SystemType == PipeSystemType.ReturnHydronic && sys.SystemType == PipeSystemType.DomesticHotWater)
                        {
                            continue;
                        }
                        // Both branches store the type of the connector's own system, keyed by the
                        // connector's pipe system type. A later connector of the same kind
                        // overwrites an earlier one.
                        if (system.Id.IntegerValue == connector.MEPSystem.Id.IntegerValue)
                        {
                            if (connector.PipeSystemType == PipeSystemType.SupplyHydronic)
                            {
                                valveSupplyType = (PipingSystemType)sys.Document.GetElement(sys.GetTypeId());
                            }
                            else if (connector.PipeSystemType == PipeSystemType.ReturnHydronic)
                            {
                                valveReturnType = (PipingSystemType)sys.Document.GetElement(sys.GetTypeId());
                            }
                        }
                        else if (connector.PipeSystemType == PipeSystemType.SupplyHydronic)
                        {
                            valveSupplyType = (PipingSystemType)sys.Document.GetElement(sys.GetTypeId());
                        }
                        else if (connector.PipeSystemType == PipeSystemType.ReturnHydronic)
                        {
                            valveReturnType = (PipingSystemType)sys.Document.GetElement(sys.GetTypeId());
                        }
                    }
                }
            }
            
            // Both a supply and a return type are needed. For example, supply 70 against return 50
            // gives kSupplyHotWaterPipe, and supply 7 against return 12 gives
            // kSupplyChiledhWaterPipe. Equal temperatures, or a missing side, leave kOtherPipe.
            if (valveSupplyType != null && valveReturnType != null)
            {
                if (valveSupplyType.FluidTemperature > valveReturnType.FluidTemperature)
                {
                    pipeSystemType = Utils.PipeSystemType.kSupplyHotWaterPipe;
                }
                else if (valveSupplyType.FluidTemperature < valveReturnType.FluidTemperature)
                {
                    pipeSystemType = Utils.PipeSystemType.kSupplyChiledhWaterPipe;
                }
            }
             return pipeSystemType;
        }

        /// <summary>
        /// Uses the component ID from each related instance's XML to find the matching existing
        /// child of ahu, then attaches the Revit instance to that child. Instances with no matching
        /// child are dropped, and the result follows the order of componentIds.
        /// </summary>
        private static List<BelviLixAhuComponent> AddDuctComponentInstance(UIDocument uiDoc, List<ElementId> componentIds, PluginAhu ahu)
        {
            var components = new List<BelviLixAhuComponent>();
            foreach (ElementId id in componentIds)
            {
                Element element = uiDoc.Document.GetElement(id);
                FamilyInstance familyInstance = (FamilyInstance)element;
                if (familyInstance != null)
                {
                    string xmlData = CPluginAhuCreator.getXmlData(familyInstance);
                    var tempComponent = XmlSerializeUtils.DeserializeObject<BelviLixAhuComponent>(xmlData, BelviLixAhu.GetKnownTypes().ToArray());
                    // The existing child is kept, so its stored state survives; tempComponent only
                    // supplies the ID to look up.
                    var component = (BelviLixAhuComponent)ahu.Childs.FirstOrDefault(comp => comp.ID == tempComponent.ID);
                    if (component != null)
                    {
                        component.Instance = familyInstance;
                        components.Add(component);
                    }
                }
            }
            return components;
        }

        /// <summary>
        /// For each picked duct, finds its mechanical system and the first duct terminal in that
        /// system. It records the picked duct's flow in L/s and hydraulic loss in Pa under the
        /// system's UniqueId, using the type from the terminal's connector.
        /// </summary>
        private static void GetDataFromRevitObjects(List<Element> ductElements, ref AirSides airSides)
        {
            foreach (Element ductElement in ductElements)
            {
                MEPCurve mepCurve = (MEPCurve)ductElement;
                MechanicalSystem mechanicalSystem = null;

                mechanicalSystem = mepCurve.MEPSystem as MechanicalSystem;
                if (mechanicalSystem != null)
                {
                    foreach (Element element in mechanicalSystem.Elements)
                    {
                        if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
                        {
                            FamilyInstance familyInstance = ((FamilyInstance)element);
                            foreach (Connector con in familyInstance.MEPModel.ConnectorManager.Connectors)
                            {
                                if (con.MEPSystem != null && con.MEPSystem.Id.IntegerValue == mechanicalSystem.Id.IntegerValue)
                                {
                                    // Only end, curve and physical connectors count; other
                                    // connector types add nothing.
                                    if (con.ConnectorType == ConnectorType.End || con.ConnectorType == ConnectorType.Curve || con.ConnectorType == ConnectorType.Physical)
                                    {
                                        var cElementParameters = new CElementParameters(ductElement);
                                        double airFlow = 0.0;
                                        // Flow and loss are read from the picked duct, not from
                                        // the terminal; both start at zero.
                                        cElementParameters.tryGetValue(BuiltInParameter.RBS_DUCT_FLOW_PARAM, ref airFlow, DisplayUnitType.DUT_LITERS_PER_SECOND);
                                        double presLoss = 0.0;
                                        cElementParameters.tryGetValue(CSharedParamId.EW_DuctHydraulicLoss, ref presLoss, DisplayUnitType.DUT_PASCALS);
                                        var systemType = SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(con.DuctSystemType, con.AssignedFlowDirection);
                                        var uniqueID = mechanicalSystem.UniqueId.ToString();
                                        airSides.AddSystem(uniqueID, systemType, airFlow, presLoss);
                                    }
                                }
                            }
                            // Only the first terminal is used, and a system with no terminal adds
                            // nothing. A terminal with several qualifying connectors on this
                            // system calls AddSystem once per connector with the same duct values.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure ahu has a connection whose ID is systemID. If none exists, it adds one of
        /// kind "duct" with zero values, a default point and default vectors, passing systemID as
        /// both first and third argument. Otherwise it sets SystemID on each match. A null or empty
        /// systemID does nothing, and systemType is used only for the new connection.
        /// </summary>
        private static void SetSystemID(PluginAhu ahu, string systemID, string systemType)
        {
            if (!string.IsNullOrEmpty(systemID))
            {
                var list = ahu.Connections.FindAll(conn => conn.ID == systemID);

                if (list.Count == 0)
                {
                    ahu.Connections.Add(new AhuConnection(systemID, systemType, systemID, 0.0, 0.0, new System.Windows.Media.Media3D.Point3D(), new System.Windows.Media.Media3D.Vector3D(), new System.Windows.Media.Media3D.Vector3D(), "duct") );
                }
                else
                {
                    list.ForEach(conn => conn.SystemID = systemID);
                }
            }
        }
    }
}
