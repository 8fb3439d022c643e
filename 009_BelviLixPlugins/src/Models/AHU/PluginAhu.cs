/*
 * Models an air handling unit, or one of its components, as a tree. Each PluginAhu holds its duct
 * and pipe connections, a list of child components of the same type and a property bag, and it is
 * written as a "Part" by both the XML and the data contract serializers. System IDs are pushed
 * from the unit's connections down to its children, and they can be copied from another unit
 * through CopyConnectionSystems or AutoUpdateComponents. GetDataFromConnections and
 * SetConfiguratorInputValues write airflow and pressure-drop totals into properties, and Validate
 * checks those totals against limits stored on each connection. Many members are virtual no-ops
 * that return false or empty so that derived types can override them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.AHU
{
    /// <summary>
    /// Both serializers name the class Part. The KnownType attribute names GetKnownTypes, so the
    /// data contract serializer can resolve nested children, connections and document properties.
    /// </summary>
    [KnownType("GetKnownTypes")]
    [DataContract(Name = "Part")]
    [XmlType("Part")]
    public class PluginAhu : BaseModel
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. Creating the collections here
        /// means that Add, the loops and the Find calls never meet a null list on a new instance.
        /// </summary>
        public PluginAhu()
        {
            InitializeProperties();
        }

        /// <summary>
        /// Passes the identifier to the base class, then creates the same empty collections as the
        /// parameterless constructor.
        /// </summary>
        public PluginAhu(string id) : base(id)
        {
            InitializeProperties();
        }

        [DataMember()]
        public string ParentID { get; set; }

        /// <summary>
        /// XmlElement on a list writes each item as a repeated Connection element directly under
        /// Part, with no wrapper element.
        /// </summary>
        [XmlElement("Connection")]
        [DataMember(Name = "Connections")]
        public List<AhuConnection> Connections { get; set; }

        /// <summary>
        /// Each child is written as a repeated Components element holding a nested Part. This
        /// recursion is what makes the unit a tree of components.
        /// </summary>
        [XmlElement("Components")]
        [DataMember(Name = "Components")]
        public List<PluginAhu> Childs { get; set; }

        /// <summary>
        /// This has no DataMember, so the data contract serializer skips it. It has no XmlIgnore
        /// either, so the XML serializer still writes it.
        /// </summary>
        public bool Selected { get; set; }

        [DataMember()]
        public string SystemID { get; set; }

        /// <summary>
        /// Like Selected, this is written only by the XML serializer. SetBelviLixSystem compares
        /// against it before it changes the unit's own SystemID.
        /// </summary>
        public MagiDefines.EWA_SystemType SystemTypeID { get; set; }

        /// <summary>
        /// This carries both XmlIgnore and no DataMember, so neither serializer keeps it and it
        /// lives only at runtime.
        /// </summary>
        [XmlIgnore]
        public double InstallationHeight_mm { get; set; }

        [DataMember()]
        public string DxfFileName { get; set; }

        /// <summary>
        /// This has no DataMember, so only the XML serializer writes it.
        /// </summary>
        [XmlElement("GmModel")]
        public GmModel GmModel { get; set; }

        /// <summary>
        /// This is not serialized by either serializer. AutoUpdateComponents and PreReplace set it,
        /// and DisplayText reads it to build its suffix.
        /// </summary>
        [XmlIgnore()]
        public UpdateActions UpdateAction { get; set; }

        [DataMember()]
        public bool IsComponent { get; set; }

        /// <summary>
        /// CompareMainDimensions compares Width, Height and Length with a tolerance of 0.01 instead
        /// of exact equality.
        /// </summary>
        [DataMember()]
        public double Width { get; set; }

        [DataMember()]
        public double Height { get; set; }

        [DataMember()]
        public double Length { get; set; }

        /// <summary>
        /// This is kept by neither serializer. Validate takes its own CustomerData argument and
        /// does not read this property.
        /// </summary>
        [XmlIgnore]
        public CustomerData CustomerData { get; set; }

        [DataMember()]
        public double PressureRiseSupply { get; set; }

        [DataMember()]
        public double PressureRiseExtract { get; set; }

        [DataMember()]
        public string Vendor { get; set; }

        /// <summary>
        /// The document properties are written as a single Document element rather than as a list
        /// of elements.
        /// </summary>
        [DataMember(Name = "Document")]
        [XmlElement("Document")]
        public DocumentProperties Documents { get; set; }

        /// <summary>
        /// Appends a status suffix chosen by UpdateAction. For example, Name "Fan" with
        /// UpdateActionAuto gives "Fan - Auto updated". The property is read-only, so neither
        /// serializer writes it.
        /// </summary>
        public string DisplayText
        {
            get
            {
                switch (UpdateAction)
                {
                    case UpdateActions.UpdateActionAuto:
                        return Name + " - Auto updated";

                    case UpdateActions.UpdateActionManual:
                        return Name + " - Insert manually";

                    case UpdateActions.UpdateActionReplace:
                        return Name + " - Auto replace, check connections.";

                    default:
                        return Name;
                }
            }
        }

        public string Description
        {
            get
            {
                // Reads the "Description" entry from the property bag, passing string.Empty as the
                // fallback argument.
                string description = Properties.GetPropertyValue("Description", string.Empty);
                return description;
            }
        }

        /// <summary>
        /// A null, empty or whitespace-only description gives Collapsed. In WPF, Collapsed also
        /// frees the element's layout space, which Hidden would not.
        /// </summary>
        public Visibility DescriptionVisibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Description))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The data contract serializer finds this method by the name given in the KnownType
        /// attribute. It must stay public and static, take no parameters and return a sequence of
        /// types.
        /// </summary>
        public static List<Type> GetKnownTypes()
        {
            return new List<Type>(new Type[] { typeof(PluginAhu), typeof(AhuConnection), typeof(DocumentProperty) });
        }

        /// <summary>
        /// The base version reports failure by returning false. It is virtual so that derived types
        /// can replace it.
        /// </summary>
        public virtual bool Install()
        {
            ApplicationException ex = new ApplicationException("Not implemented");
            return false;
        }

        /// <summary>
        /// The base versions of GetPlatform and GetPlatformVersion return empty strings.
        /// </summary>
        public virtual string GetPlatform()
        {
            return string.Empty;
        }

        public virtual string GetPlatformVersion()
        {
            return string.Empty;
        }

        /// <summary>
        /// The base version removes nothing and returns false.
        /// </summary>
        public virtual bool Remove()
        {
            return false;
        }

        public virtual void SaveAhu()
        {
        }

        /// <summary>
        /// Links this unit to the other unit of a separate supply and extract pair.
        /// </summary>
        public virtual void SetRelatedAhuId(PluginAhu relatedAhu)
        {
        }

        /// <summary>
        /// UpdateStaticData is empty in the base class.
        /// </summary>
        public virtual void UpdateStaticData(PluginAhu copyFrom)
        {
        }

        /// <summary>
        /// AutoUpdateComponents calls this on each matched child that compares equal. An override
        /// therefore decides what is actually copied from the other unit's component.
        /// </summary>
        public virtual void UpdateData(PluginAhu copyFrom)
        {
        }

        /// <summary>
        /// Only the incoming unit is marked; this unit stays unchanged. The mark makes the new
        /// unit's DisplayText end in "Auto replace, check connections.".
        /// </summary>
        public virtual bool PreReplace(PluginAhu newAhu)
        {
            newAhu.UpdateAction = UpdateActions.UpdateActionReplace;
            return true;
        }

        public virtual bool Replace(PluginAhu newAhu)
        {
            return false;
        }

        /// <summary>
        /// AutoUpdateComponents calls this before it walks Childs. The base version is empty, so
        /// Childs stays as it is already held.
        /// </summary>
        public virtual void ReadChildComponents()
        {
        }

        /// <summary>
        /// Appends without checking for duplicates, so the same component can end up in Childs
        /// twice.
        /// </summary>
        public void Add(PluginAhu component)
        {
            Childs.Add(component);
        }

        /// <summary>
        /// The NONE type returns the unit's own SystemID; otherwise the first connection of that
        /// type decides, and null means no connection has it. HasBelviLixSystem depends on that
        /// null.
        /// </summary>
        public string GetBelviLixSystem(MagiDefines.EWA_SystemType system_EWA_Type_ID)
        {
            // The connections are walked in list order, so when several connections share the
            // requested type the earliest one wins.
            if (system_EWA_Type_ID == MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_NONE)
                return SystemID;

            foreach (AhuConnection conn in Connections)
            {
                if (conn.GetSystemTypeEWA() == system_EWA_Type_ID)
                    return conn.SystemID;
            }

            return null;
        }

        /// <summary>
        /// A null airSides leaves the unit unchanged. Otherwise, each of the four air-side types
        /// takes the first system ID from its side. SetSystemID then either adds a duct connection
        /// for that ID or updates the connections that already use it.
        /// </summary>
        public void SetConfiguratorInputValues(AirSides airSides, bool separateInletAndOutlet)
        {
            if (airSides != null)
            {
                // SetSystemID ignores null or empty IDs, so a side with no system of a given type
                // does not touch the connections.
                SetSystemID(airSides.SupplyAirSide.GetFirstSystemID(MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_SUPPLY), "supply");
                SetSystemID(airSides.SupplyAirSide.GetFirstSystemID(MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_OUTDOOR), "outdoor");
                SetSystemID(airSides.ExtractAirSide.GetFirstSystemID(MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_EXTRACT), "extract");
                SetSystemID(airSides.ExtractAirSide.GetFirstSystemID(MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_EXHAUST), "exhaust");

                if (this != null)
                {
                    // Airflow is always written as the sum over each side, whatever the value of
                    // separateInletAndOutlet.
                    Properties.SetPropertyValue("AirFlowSupply_ls", airSides.SupplyAirSide.SumAirFlowValues());
                    Properties.SetPropertyValue("AirFlowExtract_ls", airSides.ExtractAirSide.SumAirFlowValues());

                    // When inlet and outlet are separate, each of the four pressure drops comes
                    // from its own side. Otherwise only the supply and extract keys get each
                    // side's sum, and the outdoor and exhaust keys keep whatever value they held
                    // before.
                    if (separateInletAndOutlet)
                    {
                        Properties.SetPropertyValue("PressureDropSupply_Pa", airSides.SupplyAirSide.GetSupplyPressureDrop());
                        Properties.SetPropertyValue("PressureDropOutdoor_Pa", airSides.SupplyAirSide.GetOutDoorPressureDrop());
                        Properties.SetPropertyValue("PressureDropExtract_Pa", airSides.ExtractAirSide.GetExtractPressureDrop());
                        Properties.SetPropertyValue("PressureDropExhaust_Pa", airSides.ExtractAirSide.GetExhaustPressureDrop());
                    }
                    else
                    {
                        Properties.SetPropertyValue("PressureDropSupply_Pa", airSides.SupplyAirSide.SumPressureDropValues());
                        Properties.SetPropertyValue("PressureDropExtract_Pa", airSides.ExtractAirSide.SumPressureDropValues());
                    }
                }
            }
        }

        /// <summary>
        /// For the NONE type this is true whenever SystemID is not null. An empty SystemID of ""
        /// still counts as having a system.
        /// </summary>
        public bool HasBelviLixSystem(MagiDefines.EWA_SystemType system_EWA_Type_ID)
        {
            return GetBelviLixSystem(system_EWA_Type_ID) != null;
        }

        /// <summary>
        /// Unlike GetBelviLixSystem, which reads only the first matching connection, this writes to
        /// every connection of the type. The unit's own SystemID changes only when SystemTypeID
        /// matches, and children are not touched.
        /// </summary>
        public void SetBelviLixSystem(MagiDefines.EWA_SystemType system_EWA_Type_ID, string systemID)
        {
            if (SystemTypeID == system_EWA_Type_ID)
            {
                SystemID = systemID;
            }

            foreach (AhuConnection conn in Connections)
            {
                if (conn.GetSystemTypeEWA() == system_EWA_Type_ID)
                {
                    conn.SystemID = systemID;
                }
            }
        }

        /// <summary>
        /// The unit's SystemID is copied unconditionally. If the source has no connections, this
        /// unit's connections stay as they are and the result is true. Any connection that finds no
        /// partner is cleared and makes the result false, but the loop still processes every
        /// remaining connection.
        /// </summary>
        public virtual bool CopyConnectionSystems(PluginAhu copyFromAhu)
        {
            bool success = true;
            SystemID = copyFromAhu.SystemID;
            if (copyFromAhu.Connections != null && copyFromAhu.Connections.Count > 0)
            {
                foreach (AhuConnection connection in Connections)
                {
                    // Connections are matched by the SystemTypeID string, not by the EWA type.
                    // When the source has several connections with one code, every target
                    // connection takes the values of the first.
                    AhuConnection foundConnection = copyFromAhu.Connections.Find(con => con.SystemTypeID == connection.SystemTypeID);
                    if (foundConnection != null)
                    {
                        connection.SystemID = foundConnection.SystemID;
                        connection.ConnectionStatus = foundConnection.ConnectionStatus;
                    }
                    else
                    {
                        // A cleared connection keeps its ConnectionStatus. If that status is true,
                        // ValidateConnectionSystems will then report the unit as incomplete.
                        connection.SystemID = string.Empty;
                        success = false;
                    }
                }
            }

            // These two calls must run after the copy loop so that the children receive the newly
            // copied duct IDs. Pipe IDs come from the source's children, not from this unit's
            // connections.
            SetComponentSystemSelections();
            CopyPipeConnectionSystemsForComponents(copyFromAhu);
            return success;
        }

        /// <summary>
        /// Groups the connections by the codes 23, 22, 24 and 25, in that order, with the exact
        /// "x1" code first in each group. For example, "221", "232", "231" and "241" sort to "231",
        /// "232", "221", "241". Codes outside these prefixes, and any other code in these groups
        /// that ends in 1, are left out of the result.
        /// </summary>
        public List<AhuConnection> SortDuctConnections()
        {
            List<AhuConnection> sortedList = new List<AhuConnection>();
            sortedList.AddRange(Connections.Where(c => c.SystemTypeID == "231"));
            sortedList.AddRange(Connections.Where(c => c.SystemTypeID.StartsWith("23") && !c.SystemTypeID.EndsWith("1")));
            sortedList.AddRange(Connections.Where(c => c.SystemTypeID == "221"));
            sortedList.AddRange(Connections.Where(c => c.SystemTypeID.StartsWith("22") && !c.SystemTypeID.EndsWith("1")));
            sortedList.AddRange(Connections.Where(c => c.SystemTypeID == "241"));
            sortedList.AddRange(Connections.Where(c => c.SystemTypeID.StartsWith("24") && !c.SystemTypeID.EndsWith("1")));
            sortedList.AddRange(Connections.Where(c => c.SystemTypeID == "251"));
            sortedList.AddRange(Connections.Where(c => c.SystemTypeID.StartsWith("25") && !c.SystemTypeID.EndsWith("1")));
            return sortedList;
        }

        public bool ValidateConnectionSystems()
        {
            // Only connections that are in use (ConnectionStatus true) and have an empty SystemID
            // count as unassigned. A null SystemID does not equal string.Empty, so such a
            // connection is not counted.
            List<AhuConnection> remainingConnections = Connections.FindAll(connection => connection.SystemID == string.Empty && connection.ConnectionStatus == true);
            if (remainingConnections.Count == 0)
            {
                // Children are checked recursively, depth first, and the check stops at the first
                // child that fails.
                foreach (PluginAhu child in Childs)
                {
                    if (!child.ValidateConnectionSystems())
                    {
                        return false;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        public void AutoUpdateComponents(PluginAhu copyFromAhu)
        {
            // The children are reloaded first so that matching runs against the current component
            // list.
            ReadChildComponents();

            // Every child starts as manual, so any child that finds no match, or whose match
            // differs, stays flagged for manual insertion.
            Childs.ForEach(child => { child.UpdateAction = UpdateActions.UpdateActionManual; });

            foreach (PluginAhu component in Childs)
            {
                // Matching is first by ID and then by ProductCode, and both also need the same
                // first-connection SystemType; a component without connections has no such type.
                PluginAhu temp = copyFromAhu.Childs.Find(c => c.ID == component.ID && GetFirstConnectionSystemType(c) == GetFirstConnectionSystemType(component));
                // Matching by ProductCode is tried only when no source child matched by ID.
                if (temp == null)
                {
                    temp = copyFromAhu.Childs.Find(c => c.ProductCode == component.ProductCode && GetFirstConnectionSystemType(c) == GetFirstConnectionSystemType(component));
                }

                if (temp != null)
                {
                    // Compare checks the name, the main dimensions and the connections. Only an
                    // exact match lets the data be copied automatically.
                    if (temp.Compare(component))
                    {
                        component.UpdateData(temp);
                        component.UpdateAction = UpdateActions.UpdateActionAuto;

                        // The status is mirrored onto the source child so that both lists show the
                        // same state through DisplayText. Source children that no component
                        // matched keep their own UpdateAction.
                        temp.UpdateAction = component.UpdateAction;
                    }
                    else
                    {
                        component.UpdateAction = UpdateActions.UpdateActionManual;
                        temp.UpdateAction = component.UpdateAction;
                    }
                }
            }
        }

        /// <summary>
        /// The checks short-circuit in this order: names by ordinal string equality, then
        /// dimensions within 0.01, then connections.
        /// </summary>
        public virtual bool Compare(PluginAhu ahu)
        {
            if (Name != ahu.Name)
            {
                return false;
            }

            if (!CompareMainDimensions(ahu))
            {
                return false;
            }

            if (!CompareConnections(ahu))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// For each heating or cooling inlet found on the source's children, the inlet's SystemID
        /// is applied to all of this unit's children. Because each call overwrites the previous
        /// one, the last inlet processed wins when there are several.
        /// </summary>
        public virtual void CopyPipeConnectionSystemsForComponents(PluginAhu copyFromAhu)
        {
            foreach (PluginAhu component in copyFromAhu.Childs)
            {
                foreach (AhuConnection connection in component.Connections)
                {
                    if (connection.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT && connection.SystemType == "heating_inlet")
                    {
                        SetPipeConnectionSystemToComponents(connection.SystemID, false);
                    }
                    else if (connection.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT && connection.SystemType == "cooling_inlet")
                    {
                        SetPipeConnectionSystemToComponents(connection.SystemID, true);
                    }
                }
            }
        }

        public void SetComponentSystemSelections()
        {
            // Connections are processed in list order, so a later connection with the same
            // SystemType overwrites the IDs set by an earlier one.
            foreach (AhuConnection connection in Connections)
            {
                SetConnectionSystemToComponents(connection.SystemID, connection.SystemType);
            }
        }

        public void SetConnectionSystemToComponents(string systemID, string systemType)
        {
            // Only a child's first connection decides whether it matches. A child is expected to
            // have at least one connection, because Connections[0] is read directly.
            List<PluginAhu> components = Childs.FindAll(component => component.Connections[0].SystemType == systemType);
            foreach (PluginAhu component in components)
            {
                component.SystemID = systemID;
                foreach (AhuConnection compConnection in component.Connections)
                {
                    // Only the duct connections of a matched child take the ID. Pipe connections
                    // keep theirs and are handled by SetPipeConnectionSystemToComponents.
                    if (compConnection.ConnectionType == "duct")
                    {
                        compConnection.SystemID = component.SystemID;
                    }
                }
            }
        }

        public void SetPipeConnectionSystemToComponents(string systemID, bool cooling)
        {
            foreach (PluginAhu component in Childs)
            {
                // When cooling is true, both cooling_inlet and cooling_outlet take the ID;
                // otherwise the heating pair does. The inlet and outlet therefore always share one
                // system. Children without matching pipe connections are left unchanged.
                List<AhuConnection> pipeConnections = component.Connections.FindAll(conn => conn.SystemType == (cooling ? "cooling_inlet" : "heating_inlet") || conn.SystemType == (cooling ? "cooling_outlet" : "heating_outlet"));
                if (pipeConnections.Count > 0)
                {
                    pipeConnections.ForEach(conn => { conn.SystemID = systemID; });
                }
            }
        }

        /// <summary>
        /// Calculate DpMin and DpMax limits based on DpNom value.
        /// </summary>
        public void CalculateDpMinMaxLimits()
        {
            try
            {
                // For each connection the limits are 90% and 110% of Dp_Pa. For example, Dp_Pa 200
                // gives DpMin 180 and DpMax 220.
                foreach (AhuConnection connection in Connections)
                {
                    ModelProperty DpMin = new ModelProperty();
                    double DpNom;
                    try
                    {
                        DpNom = connection.Dp_Pa;
                    }
                    catch (Exception)
                    {
                        // After this reset both limits become 0. ValidateAhuResults needs both
                        // limits above 0.0001, so it then skips the pressure check for this
                        // connection.
                        connection.Dp_Pa = 0.0;
                    }
                    double DpMinCalc = connection.Dp_Pa * 0.9; //Calculated as 90% of DpNom value
                    DpMin.SetValue<double>(DpMinCalc);
                    DpMin.Unit = "Pa";
                    DpMin.Description = "Pressure drop min";
                    // The IDs DpMin_pa and DpMax_pa are the keys that ValidateAhuResults reads
                    // back, so the two methods must use the same strings.
                    DpMin.ID = "DpMin_pa";
                    DpMin.Visibility = "true";
                    connection.Properties.Add(DpMin);

                    ModelProperty DpMax = new ModelProperty();
                    double DpMaxCalc = connection.Dp_Pa * 1.1; //Calculated as 110% of DpNom value
                    DpMax.SetValue<double>(DpMaxCalc);
                    DpMax.Unit = "Pa";
                    DpMax.Description = "Pressure drop max";
                    DpMax.ID = "DpMax_pa";
                    DpMax.Visibility = "true";
                    connection.Properties.Add(DpMax);
                }
            }
            catch (Exception)
            {
            }
        }

        public void GetDataFromConnections(bool separateInletAndOutlet)
        {
            double supplyAirflow = 0.0, extractAirflow = 0.0, outdoorAirflow = 0.0, exhaustAirflow = 0.0;
            double supplyPressureDrop = 0.0, extractPressureDrop = 0.0, outdoorPressureDrop = 0.0, exhaustPressureDrop = 0.0;
            // Plug connections are skipped. Airflow is summed for each type, while pressure drop
            // keeps the largest value for each type. For example, two supply connections with Qv
            // -100 and 50 give 150, and with Dp 80 and 120 they give 120.
            foreach (AhuConnection connection in Connections.Where(c => !c.IsPlug()))
            {
                switch (connection.GetSystemTypeEWA())
                {
                    case MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_OUTDOOR:
                        outdoorAirflow = outdoorAirflow + GetAirflowFromDuct(connection);
                        outdoorPressureDrop = GetPressureDropFromDuct(connection, outdoorPressureDrop);
                        break;

                    case MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_SUPPLY:
                        supplyAirflow = supplyAirflow + GetAirflowFromDuct(connection);
                        supplyPressureDrop = GetPressureDropFromDuct(connection, supplyPressureDrop);
                        break;

                    case MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_EXTRACT:
                        extractAirflow = extractAirflow + GetAirflowFromDuct(connection);
                        extractPressureDrop = GetPressureDropFromDuct(connection, extractPressureDrop);
                        break;

                    case MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_EXHAUST:
                        exhaustAirflow = exhaustAirflow + GetAirflowFromDuct(connection);
                        exhaustPressureDrop = GetPressureDropFromDuct(connection, exhaustPressureDrop);
                        break;
                }
            }

            // A side whose summed airflow is zero falls back to the first connection with the
            // matching type code; if no such connection exists, the value is 0.
            Properties.SetPropertyValue("AirFlowSupply_ls", supplyAirflow == 0.0 ? GetQvOrZero(GetFirstSupplyConnection()) : supplyAirflow);
            Properties.SetPropertyValue("AirFlowExtract_ls", extractAirflow == 0.0 ? GetQvOrZero(GetFirstExtractConnection()) : extractAirflow);
            Properties.SetPropertyValue("AirFlowOutdoor_ls", outdoorAirflow == 0.0 ? GetQvOrZero(GetFirstOutdoorConnection()) : outdoorAirflow);
            Properties.SetPropertyValue("AirFlowExhaust_ls", exhaustAirflow == 0.0 ? GetQvOrZero(GetFirstExhaustConnection()) : exhaustAirflow);

            // With separate inlets and outlets, each of the four pressure drops is stored under
            // its own key.
            if (separateInletAndOutlet)
            {
                Properties.SetPropertyValue("PressureDropSupply_Pa", supplyPressureDrop == 0.0 ? GetDpOrZero(GetFirstSupplyConnection()) : supplyPressureDrop);
                Properties.SetPropertyValue("PressureDropExtract_Pa", extractPressureDrop == 0.0 ? GetDpOrZero(GetFirstExtractConnection()) : extractPressureDrop);
                Properties.SetPropertyValue("PressureDropOutdoor_Pa", outdoorPressureDrop == 0.0 ? GetDpOrZero(GetFirstOutdoorConnection()) : outdoorPressureDrop);
                Properties.SetPropertyValue("PressureDropExhaust_Pa", exhaustPressureDrop == 0.0 ? GetDpOrZero(GetFirstExhaustConnection()) : exhaustPressureDrop);
            }
            else
            {
                // Otherwise each side's pressure drop is the sum of the two largest values. For
                // example, a supply maximum of 120 and an outdoor maximum of 60 give a
                // PressureDropSupply_Pa of 180.
                supplyPressureDrop = supplyPressureDrop + outdoorPressureDrop;
                Properties.SetPropertyValue("PressureDropSupply_Pa", supplyPressureDrop == 0.0 ? GetDpOrZero(GetFirstSupplyConnection()) : supplyPressureDrop);
                extractPressureDrop = extractPressureDrop + exhaustPressureDrop;
                Properties.SetPropertyValue("PressureDropExtract_Pa", extractPressureDrop == 0.0 ? GetDpOrZero(GetFirstExtractConnection()) : extractPressureDrop);
            }
        }

        /// <summary>
        /// Taking the absolute value means that flows stored with a negative sign add as
        /// magnitudes.
        /// </summary>
        public virtual double GetAirflowFromDuct(AhuConnection connection)
        {
            return Math.Abs(connection.Qv_ls);
        }

        public virtual double GetPressureDropFromDuct(AhuConnection connection, double pressureDrop)
        {
            // Returns the larger of this connection's absolute drop and the running value.
            // Starting from 0, the values 80, 120 and 50 give 120.
            double pressureDropValue = Math.Abs(connection.Dp_Pa);
            if (pressureDropValue > pressureDrop)
            {
                return pressureDropValue;
            }

            return pressureDrop;
        }

        /// <summary>
        /// GetFirstSupplyConnection and its three siblings return the first connection with the
        /// exact code, or null. They are used as fallbacks when a summed value is zero. The
        /// fallback reads the raw Qv_ls or Dp_Pa value, without Math.Abs and without the plug
        /// filter.
        /// </summary>
        public AhuConnection GetFirstSupplyConnection()
        {
            return Connections.FirstOrDefault(c => c.SystemTypeID == "221");
        }

        public AhuConnection GetFirstOutdoorConnection()
        {
            return Connections.FirstOrDefault(c => c.SystemTypeID == "231");
        }

        public AhuConnection GetFirstExtractConnection()
        {
            return Connections.FirstOrDefault(c => c.SystemTypeID == "241");
        }

        public AhuConnection GetFirstExhaustConnection()
        {
            return Connections.FirstOrDefault(c => c.SystemTypeID == "251");
        }

        private static double GetQvOrZero(AhuConnection connection)
        {
            return connection != null ? connection.Qv_ls : 0.0;
        }

        private static double GetDpOrZero(AhuConnection connection)
        {
            return connection != null ? connection.Dp_Pa : 0.0;
        }

        /// <summary>
        /// Returns null when a component has no connections. Two components without connections
        /// therefore compare equal here and can still be matched by ID or ProductCode.
        /// </summary>
        private static string GetFirstConnectionSystemType(PluginAhu ahu)
        {
            return ahu.Connections.Count > 0 ? ahu.Connections[0].SystemType : null;
        }

        /// <summary>
        /// The list holds supply connections first, then outdoor connections.
        /// </summary>
        public List<AhuConnection> GetSupplyAndOutdoorConnections()
        {
            List<AhuConnection> list = new List<AhuConnection>();
            list.AddRange(Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_SUPPLY));
            list.AddRange(Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_OUTDOOR));
            return list;
        }

        /// <summary>
        /// The list holds exhaust connections first, then extract connections.
        /// </summary>
        public List<AhuConnection> GetExhaustAndExtractConnections()
        {
            List<AhuConnection> list = new List<AhuConnection>();
            list.AddRange(Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_EXHAUST));
            list.AddRange(Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_EXTRACT));
            return list;
        }

        public List<AhuConnection> GetPipeHeatingSupplyConnections()
        {
            // The unit's own heating inlets come first. Only the direct children are searched
            // after that, not grandchildren.
            List<AhuConnection> list = Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT && conn.SystemType == "heating_inlet");

            //load all components and find pipe connections
            foreach (PluginAhu component in Childs)
            {
                List<AhuConnection> componentList = component.Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT && conn.SystemType == "heating_inlet");
                if (componentList != null && componentList.Count > 0)
                {
                    // A child's matching connections are added only if no connection already in
                    // the list has an ID equal to the child's ID.
                    if (!list.Any(c => c.ID == component.ID))
                    {
                        list.AddRange(componentList);
                    }
                }
            }

            return list;
        }

        public List<AhuConnection> GetPipeHeatingReturnConnections()
        {
            // This uses the same pattern as the heating supply method, but for heating outlets of
            // the HEAT_RETURN type.
            List<AhuConnection> list = Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT_RETURN && conn.SystemType == "heating_outlet");

            //load all components and find pipe connections
            foreach (PluginAhu component in Childs)
            {
                List<AhuConnection> componentList = component.Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT_RETURN && conn.SystemType == "heating_outlet");
                if (componentList != null && componentList.Count > 0)
                {
                    if (!list.Any(c => c.ID == component.ID))
                    {
                        list.AddRange(componentList);
                    }
                }
            }

            return list;
        }

        public List<AhuConnection> GetPipeCoolingSupplyConnections()
        {
            // This uses the same pattern, but for cooling inlets of the HEAT type.
            List<AhuConnection> list = Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT && conn.SystemType == "cooling_inlet");

            //load all components and find pipe connections
            foreach (PluginAhu component in Childs)
            {
                List<AhuConnection> componentList = component.Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT && conn.SystemType == "cooling_inlet");
                if (componentList != null && componentList.Count > 0)
                {
                    if (!list.Any(c => c.ID == component.ID))
                    {
                        list.AddRange(componentList);
                    }
                }
            }

            return list;
        }

        public List<AhuConnection> GetPipeCoolingReturnConnections()
        {
            // This uses the same pattern, but for cooling outlets of the HEAT_RETURN type.
            List<AhuConnection> list = Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT_RETURN && conn.SystemType == "cooling_outlet");

            //load all components and find pipe connections
            foreach (PluginAhu component in Childs)
            {
                List<AhuConnection> componentList = component.Connections.FindAll(conn => conn.GetSystemTypeEWA() == MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT_RETURN && conn.SystemType == "cooling_outlet");

                if (componentList != null && componentList.Count > 0)
                {
                    if (!list.Any(c => c.ID == component.ID))
                    {
                        list.AddRange(componentList);
                    }
                }
            }

            return list;
        }

        public List<string> Validate(CustomerData customerData, bool updateMethodExist = true)
        {
            // The two checks are independent, so the list holds zero, one or two messages, and an
            // empty list means the unit passed. updateMethodExist only chooses the wording of each
            // message. customerData is read only when the limits check fails.
            List<string> errorList = new List<string>();
            if (!ValidateAhuLimits())
            {
                if (updateMethodExist)
                {
                    errorList.Add("Selected air handling unit does not meet the requirements of the ductworks.\n\nIt is recommended that you change the air handling unit to another " + customerData.Customer + " air handling unit by Update AHU action.");
                }
                else
                {
                    errorList.Add("Selected air handling unit does not meet the requirements of the ductworks.\n\nIt is recommended that you change the air handling unit to another " + customerData.Customer + " air handling unit.");
                }
            }

            if (!ValidateAhuResults())
            {
                if (updateMethodExist)
                {
                    errorList.Add("Working point of the air handling unit no longer matches to the requirements of the ductworks. The results of the air handling unit is not valid.\n\nIt is recommended that you update this air handling unit with the new working point.");
                }
                else
                {
                    errorList.Add("Working point of the air handling unit no longer matches to the requirements of the ductworks. The results of the air handling unit is not valid.\n\nIt is recommended that you remove this air handling unit and insert or import a new air handling unit with the new working point.");
                }
            }

            return errorList;
        }

        public bool CompareMainDimensions(PluginAhu ahu)
        {
            // A difference must exceed 0.01 to fail. For example, widths of 1200 and 1200.005 are
            // equal here, while 1200 and 1200.02 are not.
            double mmEpsilon = 0.01;
            if (Math.Abs(Width - ahu.Width) > mmEpsilon)
            {
                return false;
            }

            if (Math.Abs(Height - ahu.Height) > mmEpsilon)
            {
                return false;
            }

            if (Math.Abs(Length - ahu.Length) > mmEpsilon)
            {
                return false;
            }

            return true;
        }

        public bool CompareConnections(PluginAhu ahu)
        {
            // The counts must be equal. Each connection here must then find a partner with the
            // same EWA type and position for which Compare succeeds. A single partner may satisfy
            // more than one connection here.
            if (this.Connections.Count != ahu.Connections.Count)
            {
                return false;
            }

            foreach (AhuConnection connection in this.Connections)
            {
                MagiDefines.EWA_SystemType systemType = connection.GetSystemTypeEWA();
                AhuConnection foundConn = ahu.Connections.Find(conn => conn.GetSystemTypeEWA() == systemType && conn.ComparePositionInMainPartCS(connection.PositionInMainPartCS));
                if (foundConn == null || !connection.Compare(foundConn))
                {
                    return false;
                }
            }

            return true;
        }

        private bool ValidateAhuResults()
        {
            // This checks duct connections whose SystemType contains "supply" or "extract". It
            // uses a substring match, so any type name that contains either word is included.
            List<AhuConnection> ductConnections = Connections.FindAll(conn => conn.ConnectionType.Contains("duct"));

            foreach (AhuConnection connection in ductConnections)
            {
                if (connection.SystemType.Contains("supply") || connection.SystemType.Contains("extract"))
                {
                    // A limit at 0.0001 or below is treated as unset. Both airflow limits must be
                    // set for the range check to apply.
                    if (connection.Qv_MinLimit_ls > 0.0001 && connection.Qv_MaxLimit_ls > 0.0001)
                    {
                        if ((connection.Qv_MinLimit_ls > connection.Qv_ls) || (connection.Qv_MaxLimit_ls < connection.Qv_ls))
                        {
                            return false;
                        }
                    }

                    // DpMin_pa and DpMax_pa come from CalculateDpMinMaxLimits, and they are
                    // checked against the unit-level pressure drop. GetDataFromConnections or
                    // SetConfiguratorInputValues must therefore have run first. For example,
                    // limits of 180 and 220 with a PressureDropSupply_Pa of 230 fail.
                    try
                    {
                        string DpMin = "DpMin_pa";
                        string DpMax = "DpMax_pa";
                        double DpMinValue = connection.Properties.GetPropertyValue<double>(DpMin);
                        double DpMaxValue = connection.Properties.GetPropertyValue<double>(DpMax);

                        double pressureDrop = 0.0;
                        // A connection whose type contains "supply" uses the supply pressure drop;
                        // every other connection uses the extract pressure drop.
                        if (connection.SystemType.Contains("supply"))
                        {
                            pressureDrop = Properties.GetPropertyValue<double>("PressureDropSupply_Pa");
                        }
                        else
                        {
                            pressureDrop = Properties.GetPropertyValue<double>("PressureDropExtract_Pa");
                        }

                        if (DpMinValue > 0.0001 && DpMaxValue > 0.0001)
                        {
                            if ((DpMinValue > pressureDrop) || (DpMaxValue < pressureDrop))
                            {
                                return false;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return true;
        }

        private bool ValidateAhuLimits()
        {
            // This checks the same duct connections as ValidateAhuResults, but against the
            // AirFlowMin_ls and AirFlowMax_ls properties stored on each connection. Both must be
            // above 0.0001 for the check to apply. For example, a minimum of 500, a maximum of
            // 1500 and a Qv of 1600 fail.
            string AirFlowMin = "AirFlowMin_ls";
            string AirFlowMax = "AirFlowMax_ls";
            List<AhuConnection> ductConnections = Connections.FindAll(conn => conn.ConnectionType.Contains("duct"));

            foreach (AhuConnection connection in ductConnections)
            {
                if (connection.SystemType.Contains("supply") || connection.SystemType.Contains("extract"))
                {
                    double minValue = connection.Properties.GetPropertyValue<double>(AirFlowMin);
                    double maxValue = connection.Properties.GetPropertyValue<double>(AirFlowMax);
                    if (minValue > 0.0001 && maxValue > 0.0001)
                    {
                        if ((minValue > connection.Qv_ls) || (maxValue < connection.Qv_ls))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Connections are matched by their ID being equal to systemID, not by their SystemID. When
        /// none match, the method adds a new duct connection built from systemID, the given type
        /// label, zero values and default geometry.
        /// </summary>
        private void SetSystemID(string systemID, string systemType)
        {
            if (!string.IsNullOrEmpty(systemID))
            {
                List<AhuConnection> conns = null;
                if (this != null && Connections != null)
                {
                    conns = Connections.FindAll(conn => conn.ID == systemID);
                }

                if (conns.Count == 0)
                {
                    Connections.Add(new AhuConnection(systemID, systemType, systemID, 0.0, 0.0, default(Point3D), default(Vector3D), default(Vector3D), "duct"));
                }
                else
                {
                    conns.ForEach(conn => conn.SystemID = systemID);
                }
            }
        }

        /// <summary>
        /// The data contract serializer does not run constructors. This callback therefore
        /// recreates the collections before the members are filled, so that members absent from the
        /// data end up empty rather than null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            InitializeProperties();
        }

        /// <summary>
        /// Replaces every collection, including the inherited Properties, with a new empty
        /// instance. For that reason it runs only at construction and before deserialization.
        /// </summary>
        private void InitializeProperties()
        {
            Properties = new ModelProperties();
            Connections = new List<AhuConnection>();
            Childs = new List<PluginAhu>();
            DxfFileName = string.Empty;
            CustomerData = new CustomerData();
            GmModel = new GmModel();
            Vendor = string.Empty;
            Documents = new DocumentProperties();
        }
    }
}
