namespace BelviLix.Plugins.Models.AHU
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Plumbing;
    using Autodesk.Revit.DB.Structure;
    using Autodesk.Revit.Exceptions;
    using Autodesk.Revit.UI;
    using MagiDefines;
    using BelviLix.Plugins.Revit;
    using BelviLix.Plugins.Revit.BL;
    using Welvidor.RevitCommonUtils;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Windows;
    using System.Windows.Media.Media3D;
    using System.Xml.Serialization;
    using PipeSystemType = BelviLix.Plugins.Utils.PipeSystemType;

    ///<summary> BelviLix air handling unit.</summary>
    [DataContract]
    [KnownType("GetKnownTypes")]
    public class BaseBelviLixAhu : PluginAhu
    {
        /// <summary>
        /// Defines the feet to milimeters ratio.
        /// </summary>
        private const double FeetToMillimeters = 304.8;

        /// <summary>
        /// Defines the milimeters to revit internal unit ratio.
        /// </summary>
        private const double MillimetersToRevitInternalUnit = 0.00328084;

        /// <summary>
        /// Defines the liter per secound to revit internal unit ratio.
        /// </summary>
        private const double LiterPerSecondToRevitInternalUnit = 28.316846592000005;

        /// <summary>
        /// Defines the pa to revit internal unit ratio.
        /// </summary>
        private const double PaToRevitInternalUnit = 0.3048;

        /// <summary>
        /// Starts every new unit with empty codes, an empty system type and no Revit references,
        /// the same defaults that deserialization sets.
        /// </summary>
        public BaseBelviLixAhu()
        {
            this.InitializeProperties();
        }

        /// <summary>
        /// Gets or sets instance.
        /// </summary>
        [XmlIgnore]
        public FamilyInstance Instance { get; set; }

        /// <summary>
        /// Gets or sets the parentInstance.
        /// </summary>
        [XmlIgnore]
        public FamilyInstance ParentInstance { get; set; }

        /// <summary>
        /// Gets or sets the UserCode.
        /// </summary>
        public string UserCode { get; set; }

        /// <summary>
        /// Gets or sets the CustomPartGeometry_ACAD_BlockName.
        /// </summary>
        public string CustomPartGeometry_ACAD_BlockName { get; set; }

        /// <summary>
        /// Gets or sets MagiPartType.
        /// </summary>
        public string MagiPartType { get; set; }

        /// <summary>
        /// Gets or sets ElementSymbol.
        /// </summary>
        [XmlIgnore]
        public FamilySymbol ElementSymbol { get; set; }

        // <summary>
        // Gets or sets UiDoc.
        // </summary>
        [XmlIgnore]
        public UIDocument UiDoc { get; private set; }

        ///<summary>
        /// Gets or sets RvtApp.  
        /// </summary>
        [XmlIgnore]
        public Autodesk.Revit.ApplicationServices.Application RvtApp { get; private set; }

        /// <summary>Get all known types that need to be able to deserialize a base belvilix ahu.</summary>
        /// <returns>All knew types</returns>
        public static List<Type> GetKnownTypes()
        {
            // Adds this class, both connection classes and the component class to the base list,
            // so the DataContract serializer can resolve them when reading a unit whose members
            // are typed as the base classes.
            List<Type> knownTypes = PluginAhu.GetKnownTypes();
            knownTypes.Add(typeof(BaseBelviLixAhu));
            knownTypes.Add(typeof(AutoCADAhuConnection));
            knownTypes.Add(typeof(BelviLixAhuConnection));
            knownTypes.Add(typeof(BelviLixAhuComponent));
            return knownTypes;
        }

        /// <summary>
        /// DataContract deserialization does not run the constructor, so this hook sets the
        /// defaults before the stream is read. Members present in the stream then overwrite them,
        /// and the XmlIgnore Revit references stay null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            this.InitializeProperties();
        }

        /// <summary>
        /// The Revit objects are cleared because they cannot come from serialized data. They must
        /// be set again from the live document, for example by Replace, ReplaceAhu or
        /// UpdateComponentSymbol.
        /// </summary>
        private void InitializeProperties()
        {
            this.SystemID = string.Empty;
            this.SystemTypeID = EWA_SystemType.EmptySystem;
            this.UserCode = string.Empty;
            this.CustomPartGeometry_ACAD_BlockName = string.Empty;
            this.MagiPartType = string.Empty;
            this.ElementSymbol = null;
            this.Instance = null;
            this.ParentInstance = null;
        }

        /// <summary>Replace method</summary>
        /// <param name="newAhu">new ahu to replace with</param>
        /// <returns>true if success</returns>
        public override bool Replace(PluginAhu newAhu)
        {
            // newAhu is expected to be a BaseBelviLixAhu. Any other type gives a null cast and a
            // NullReferenceException.
            var component = newAhu as BaseBelviLixAhu;
            // The new unit takes over the old height and the old Instance. InstallToPureRevit with
            // UpdateAction Replace later reads the old instance's level, location, elevation and
            // systems through that Instance.
            component.InstallationHeight_mm = InstallationHeight_mm;
            component.Instance = this.Instance;
            component.UpdateAction = UpdateActions.Replace;
            component.Selected = true;
            return true;
        }

        /// <summary>
        /// Unlike Replace, this only marks the new unit for replacement and hands over the old
        /// Instance. Height and selection are left untouched.
        /// </summary>
        public override bool PreReplace(PluginAhu newAhu)
        {
            newAhu.UpdateAction = UpdateActions.Replace;
                       
            var component = newAhu as BaseBelviLixAhu;
            component.Instance = this.Instance;
            return true;
        }

        /// <summary>
        /// For every pipe connection of every source child, each connection of every child here
        /// whose SystemType string is equal receives that SystemID, whether it is a duct or a pipe
        /// connection. Children are not matched by ID, so when several source pipe connections
        /// share a type, the last one visited sets the value for all children.
        /// </summary>
        public override void CopyPipeConnectionSystemsForComponents(PluginAhu copyFromAhu)
        {            
            foreach (var component in copyFromAhu.Childs)
            {
                var pipeConns = component.Connections.Where(type => type.ConnectionType == "pipe").ToList();
                foreach (var connection in pipeConns)
                {
                    foreach (var comp in this.Childs)
                    {
                        var allPipes = comp.Connections;
                        System.Predicate<AhuConnection> predicate = conn => conn.SystemType == connection.SystemType;
                        var pipes = allPipes.FindAll(predicate);
                        if (pipes.Count > 0)
                        {
                            pipes.ForEach(conn => conn.SystemID = connection.SystemID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the Revit context used by every transaction, lookup and version query in this
        /// class. Because both setters are private, this is the only way to supply them.
        /// </summary>
        public void AddRevitCommandData(UIDocument uiDocument, Autodesk.Revit.ApplicationServices.Application application)
        {
            this.UiDoc = uiDocument;
            this.RvtApp = application;
        }

        #region Override

        public override void SaveAhu()
        {
        }

        /// <summary>
        /// Deletes the placed instance in its own transaction and returns true even when there is
        /// no instance. The Instance reference is not cleared after the delete.
        /// </summary>
        public override bool Remove()
        {
            if (this.Instance != null)
            {
                var deleteTransaction = new Transaction(UiDoc.Document);
                deleteTransaction.Start("Delete family instance");
                UiDoc.Document.Delete(Instance.Id);
                deleteTransaction.Commit();
            }

            return true;
        }

        /// <summary>
        /// Deletes the given instance in its own transaction. SetSystems uses it to remove the old
        /// unit after recording which systems its connectors belonged to.
        /// </summary>
        public bool Remove(FamilyInstance instance)
        {
            var deleteTransaction = new Transaction(UiDoc.Document);
            deleteTransaction.Start("Delete air handling unit");
            UiDoc.Document.Delete(instance.Id);
            deleteTransaction.Commit();
            return true;
        }

        public override string GetPlatform()
        {
            return "Revit";
        }

        public override string GetPlatformVersion()
        {
            // Needs AddRevitCommandData to have run, because RvtApp is only set there.
            return this.RvtApp.VersionNumber;
        }

        /// <summary>
        /// Returns false only when the source is a BelviLixAhu and some connection here has no
        /// source connection with the same SystemTypeID; those connections get an empty SystemID.
        /// The unit SystemID, component selections, component pipe systems and offsets are copied
        /// in every case, even when the source has no connections.
        /// </summary>
        public override bool CopyConnectionSystems(PluginAhu copyFromAhu)
        {
            bool connectionsFound = true;

            this.SystemID = copyFromAhu.SystemID;
            if (copyFromAhu.Connections != null && copyFromAhu.Connections.Count > 0)
            {
                // A placed BelviLixAhu source is read from its live instance, so the ids come from
                // the Revit systems its connectors actually belong to rather than from stored
                // data.
                var belvilixAhu = copyFromAhu as BelviLixAhu;
                if (belvilixAhu != null)
                {
                    // Reads the source instance's connectors through the source unit's own
                    // connection positions, so only connectors at a known connection position are
                    // returned.
                    var connectors = this.GetConnectors(belvilixAhu.Instance, belvilixAhu);
                    ConnectorData connData;
                    foreach (AhuConnection connection in this.Connections)
                    {
                        System.Predicate<AhuConnection> predicate = con => con.SystemTypeID == connection.SystemTypeID;
                        AhuConnection connectionFrom = copyFromAhu.Connections.Find(predicate);

                        if (connectionFrom != null)
                        {
                            // The first clause accepts only connectors built with
                            // PipeSystemType.Value, which is how GetConnectorData builds duct
                            // connectors, and only when their EWA system type is not empty and
                            // equals the source's. Any other connector is accepted only when its
                            // SystemTypeID equals the source connection's.
                            connData = connectors.FirstOrDefault(conn =>
                                                (conn.SystemType == connectionFrom.GetSystemTypeEWA() &&
                                                    conn.PipeSystemType == connectionFrom.GetPipeSystemType() &&
                                                    conn.SystemType != EWA_SystemType.EmptySystem &&
                                                        conn.PipeSystemType == PipeSystemType.Value) ||
                                                            conn.SystemTypeID == connectionFrom.SystemTypeID);
                            // "-1" marks a connector that was found but belongs to no system;
                            // SetDuctSystem skips connections carrying it. When no connector
                            // matches at all, the source's stored SystemID is used instead.
                            string uid = Convert.ToString(-1);
                            if (connData != null)
                            {
                                if (connData.CConnector.MEPSystem != null)
                                {
                                    uid = connData.CConnector.MEPSystem.UniqueId;
                                }
                            }
                            else
                            {
                                uid = connectionFrom.SystemID;
                            }

                            // Every connection here that shares the SystemTypeID gets the id, not
                            // only the one being visited.
                            this.Connections.Where(conn => conn.SystemTypeID == connection.SystemTypeID).ToList().ForEach(data => data.SystemID = uid);
                            // With a null connData or a non-HVAC connector, the connection status
                            // is left as it is.
                            this.UpdateConnectionStatus(connData, connection);
                        }
                        else
                        {
                            connection.SystemID = string.Empty;
                            connectionsFound = false;
                        }
                    }
                }
                else
                {
                    // The unit made for Insert holds the systems of the ducts picked for it, one
                    // connection per system type.
                    foreach (AhuConnection connection in this.Connections)
                    {
                        // Only the first source connection with the same connection type and EWA
                        // system type is used. Connections with no match keep their current
                        // SystemID and do not change the return value.
                        AhuConnection picked = copyFromAhu.Connections.Find(con => con.ConnectionType == connection.ConnectionType && con.GetSystemTypeEWA() == connection.GetSystemTypeEWA());
                        if (picked != null)
                        {
                            connection.SystemID = picked.SystemID;
                        }
                    }
                }
            }

            base.SetComponentSystemSelections();
            this.CopyPipeConnectionSystemsForComponents(copyFromAhu);
            this.CopyOffsetValues(copyFromAhu);
            return connectionsFound;
        }

        public void SetRelatedAhuId(FamilyInstance ahuInstance, FamilyInstance relatedAhuInstance)
        {
            // Stores the related unit's element id on the first instance inside its own
            // transaction, so it must not be called while another transaction on the document is
            // open.
            var xmlWriteTransaction = new Transaction(UiDoc.Document, "Set related ahu id");
            xmlWriteTransaction.Start();
            CPluginAhuCreator.setRelatedAhuId(ahuInstance, relatedAhuInstance.Id);
            xmlWriteTransaction.Commit();
        }

        /// <summary>
        /// Returns 0 when no duct is attached at the connection's position. When a duct is found,
        /// its flow is returned, and UpdateDuctConnectionData also refreshes flow, pressure drop
        /// and system name on all connections sharing the SystemTypeID.
        /// </summary>
        public override double GetAirflowFromDuct(AhuConnection connection)
        {
            var ductElement = this.GetDuct(connection);
            double airflow = 0.0;
            if (ductElement != null)
            {
                airflow = this.GetAirflowFromDuct(ductElement, connection);
                this.UpdateDuctConnectionData(ductElement, connection);
            }

            return airflow;
        }

        /// <summary>
        /// Returns the larger of the given value and the absolute calculated pressure drop of the
        /// attached duct. For example, an input of 50 with a duct value of -80 returns 80, while an
        /// input of 100 returns 100. Without a duct or a readable value, the input comes back
        /// unchanged.
        /// </summary>
        public override double GetPressureDropFromDuct(AhuConnection connection, double pressureDrop)
        {
            var ductElement = this.GetDuct(connection);
            if (ductElement != null)
            {
                this.GetPressureDropFromDuct(ductElement, connection, ref pressureDrop);
            }

            return pressureDrop;
        }

        public override void SetRelatedAhuId(PluginAhu relatedAhu)
        {
            // relatedAhu must be a BaseBelviLixAhu with a placed Instance.
            this.SetRelatedAhuId(this.Instance, ((BaseBelviLixAhu)relatedAhu).Instance);
        }

        /// <summary>
        /// Reads the elevation of the unit and of each child in millimetres, rounded to one
        /// decimal, so 2500.04 becomes 2500.0. A reading within 0.001 of zero is treated as no
        /// value and leaves the stored height as it was.
        /// </summary>
        public void GetOffset()
        {
            double offset = 0.0;
            var parameters = new CElementParameters(Instance);
            parameters.tryGetValue(BuiltInParameter.INSTANCE_ELEVATION_PARAM, ref offset, DisplayUnitType.DUT_MILLIMETERS);
            if (Math.Abs(offset) > 0.001)
            {
                this.InstallationHeight_mm = Math.Round(offset, 1);
            }

            foreach (var component in Childs)
            {
                offset = 0.0;
                // Every child must be a BaseBelviLixAhu. A child without an instance reads as 0
                // and keeps its height.
                var instance = ((BaseBelviLixAhu)component).Instance;
                if (instance != null)
                {
                    var compParameters = new CElementParameters(instance);
                    compParameters.tryGetValue(BuiltInParameter.INSTANCE_ELEVATION_PARAM, ref offset, DisplayUnitType.DUT_MILLIMETERS);
                }

                if (Math.Abs(offset) > 0.001)
                {
                    // All children sharing this ID get the height, so duplicates stay equal.
                    Childs.Where(c => c.ID == component.ID).ToList().ForEach(t => t.InstallationHeight_mm = Math.Round(offset, 1));
                }
            }
        }

        /// <summary>
        /// Writes the component's elevation, its visible properties and its visible connection
        /// flow, pressure drop and sound values in one transaction. Documents follow after the
        /// commit, because SetDuctComponentDocuments opens a transaction of its own.
        /// </summary>
        public void SetDuctComponentParameters(Element element, PluginAhu component)
        {
            var xmlWriteTransaction = new Transaction(UiDoc.Document, "Set duct component parameters");
            xmlWriteTransaction.Start();
            CElementParameters parameters = new CElementParameters(element);
            parameters.setValue(BuiltInParameter.INSTANCE_ELEVATION_PARAM, component.InstallationHeight_mm, DisplayUnitType.DUT_MILLIMETERS);
            foreach (var property in component.Properties)
            {
                if (component.Properties.GetVisibility(property.ID))
                {
                    // Visible properties become text parameters named after the property
                    // description and holding value and unit. For example, value 450 with unit mm
                    // is written as "450 mm".
                    parameters.setValue(property.Description, 
                        string.Format("{0} {1}", property.GetValue<string>(), property.Unit));
                }
            }

            string parameterDescription = string.Empty;
            foreach (var connection in component.Connections)
            {
                // Connection parameters are named from this prefix plus a fixed suffix, for
                // example "<prefix> Flow", so each system type gets its own set.
                parameterDescription = ConnectionDescription.GetDescription(connection.SystemTypeID);
                if (connection.Properties.GetVisibility("Qv_ls"))
                {
                    parameters.setValue(string.Format("{0} {1}", parameterDescription, "Flow"), 
                        connection.Qv_ls, DisplayUnitType.DUT_LITERS_PER_SECOND);
                }

                if (connection.Properties.GetVisibility("Dp_Pa"))
                {
                    parameters.setValue(string.Format("{0} {1}", parameterDescription, "Pressure drop"), 
                        connection.Dp_Pa, DisplayUnitType.DUT_PASCALS);
                }

                if (connection.Properties.GetVisibility("SoundGeneration_dB"))
                {
                    // Sound bands are written as one space-separated text, so values 60, 62 and 58
                    // become "60 62 58 dB".
                    string soundGenerationValues = string.Join(" ", connection.SoundGeneration_dB.ToArray());
                    parameters.setValue(string.Format("{0} {1}", parameterDescription, "Sound generation"), 
                        string.Format("{0} {1}", soundGenerationValues, "dB"));
                }
            }

            xmlWriteTransaction.Commit();

            this.SetDuctComponentDocuments(element, component);
        }

        /// <summary>
        /// Nothing is written when there is no unit instance or the id list is empty. The list
        /// itself must not be null.
        /// </summary>
        protected void SetComponentIdsToAhuInstance(FamilyInstance ahuInstance, List<ElementId> componentIds)
        {
            if (ahuInstance != null && componentIds.Count > 0)
            {
                var xmlWriteTransaction = new Transaction(UiDoc.Document, " Set component ids to ahu instance");
                xmlWriteTransaction.Start();
                CPluginAhuCreator.setComponentIds(ahuInstance, componentIds);
                xmlWriteTransaction.Commit();
            }
        }

        /// <summary>
        /// Install to drw.
        /// </summary>
        /// <param name="move">Parameter move.</param>
        /// <returns>Return true.</returns>
        protected virtual bool InstallToDrw(bool move)
        {
            return false;
        }

        /// <summary>
        /// Returns false when family creation yields nothing or when a placement returns no
        /// elements; any earlier placements stay in the document. For Insert and Copy each symbol
        /// is placed as a new instance. Otherwise the equipment symbol replaces or reuses Instance,
        /// and each component symbol is matched to an existing child by ID.
        /// </summary>
        protected bool InstallToPureRevit(string xmlData)
        {
            // The XML is normalized first, so product codes, vendor and descriptions are final
            // before CPluginAhuCreator builds families from it.
            xmlData = this.ValidateXmlData(xmlData);
            var installationDir = InstallationInfo.GetInstance().GetInstallationDirectory();

            var ahuCreator = new CPluginAhuCreator(this.RvtApp, UiDoc.Document, installationDir + "\\FamilyTemplates", xmlData);
            var symbols = ahuCreator.CreateFamilies();

            if (symbols != null && symbols.Count != 0)
            {
                FamilyInstance ahuInstance = null;
                var components = new List<BelviLixAhuComponent>();
                foreach (var symbol in symbols)
                {
                    var elements = new List<Element>();

                    // Insert and Copy place every created symbol, equipment and components alike,
                    // through CInstanceCreator, which returns the placed elements.
                    if (this.UpdateAction == UpdateActions.Insert || this.UpdateAction == UpdateActions.Copy)
                    {
                        var instanceCreator = new CInstanceCreator(this.RvtApp, UiDoc, symbol);
                        elements.AddRange(instanceCreator.placeInstances(true));
                        if (elements.Count() <= 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // For Update and Replace, only the mechanical equipment symbol yields an
                        // element here. Component symbols only update their matching child, so
                        // their element list stays empty and the block below skips them.
                        if (symbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
                        {
                            if (this.UpdateAction == UpdateActions.Replace)
                            {
                                // The old Instance is still assigned while the new one is built,
                                // because ReplaceAhu takes level, location, orientation and
                                // elevation from it.
                                ahuInstance = this.ReplaceAhu(symbol);
                            }
                            else
                            {
                                ahuInstance = Instance;
                            }

                            elements.Add(ahuInstance);
                        }
                        else
                        {
                            var component = UpdateComponentSymbol(symbol);
                            if (component == null)
                            {
                                throw new Exception("Cannot find ahu instance when family symbol is updated to the duct component data.");
                            }

                            components.Add(component);
                        }
                    }

                    if (elements.Count() > 0)
                    {
                        FamilyInstance instance = null;
                        if (symbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
                        {
                            // Systems are set before Instance is reassigned. On Replace,
                            // SetSystems reads the old unit's systems through Instance and deletes
                            // it, so swapping first would lose them.
                            instance = elements[0] as FamilyInstance;
                            this.SetAhuSystems(instance);
                            this.SetAhuParametersAndDocuments(instance, this);
                            // From here on, Instance is the new or placed unit, which AddPlug and
                            // later calls use.
                            Instance = instance;
                            AddPlug();
                        }
                        else
                        {
                            // A component instance carries its own XML, and both calls use it to
                            // find the child with the same ID.
                            instance = elements[0] as FamilyInstance;
                            SetDuctComponentSystems(instance);
                            SetDuctComponentParameters(instance);
                        }
                    }
                }

                // The children are the same objects UpdateComponentSymbol returned. Replacing the
                // list keeps only children whose symbol was among the created families; when none
                // were found, the list is left unchanged.
                if (components.Count > 0)
                {
                    Childs.Clear();
                    Childs.AddRange(components);
                }
            }
            else
            {
                MessageBox.Show("Family creation failed.", CustomerData.ApplicationName, MessageBoxButton.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false as soon as an active duct connection's attached duct reports a calculated
        /// pressure drop within 0.0001 of zero. Connections with no duct or no readable value do
        /// not fail the check.
        /// </summary>
        protected bool ValidatePressureDropValues()
        {
            // "duct" is matched as a substring of the connection type. ConnectionStatus is true
            // when the connector was found unplugged, as set by UpdateConnectionStatus.
            var ductConnections = Connections.FindAll(conn => conn.ConnectionType.Contains("duct") && conn.ConnectionStatus);
            var pressureDrop = 0.0;
            var error = 0.0001;
            foreach (var connection in ductConnections)
            {
                var ductElement = GetDuct(connection);
                pressureDrop = 0.0;
                bool getPressureDropResult = GetPressureDropFromDuct(ductElement, connection, ref pressureDrop);
                if (getPressureDropResult && Math.Abs(pressureDrop) < error)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Finds the first HVAC connector of Instance whose local position in millimetres lies
        /// within 0.0001 of the connection position, then walks from it to the nearest duct. For
        /// example, a local X of 1.0 foot converts to 304.8 and must equal PositionInMainPartCS.X.
        /// Returns null when no connector matches or no duct is reached.
        /// </summary>
        protected Element GetDuct(AhuConnection connection)
        {
            Element ductElem = null;

            var error = 0.0001;
            var ahuConnLocation = new XYZ(Convert.ToDouble(connection.PositionInMainPartCS.X), Convert.ToDouble(
                                                                connection.PositionInMainPartCS.Y), Convert.ToDouble(connection.PositionInMainPartCS.Z));

            foreach (Connector connector in Instance.MEPModel.ConnectorManager.Connectors)
            {
                if (connector.Domain == Domain.DomainHvac)
                {
                    var fInstance = connector.Owner as FamilyInstance;
                    // The inverse transform removes the instance's placement and rotation, so
                    // positions compare in the unit's own frame whatever its orientation.
                    var transform = fInstance.GetTransform().Inverse;
                    var transOrigin = transform.OfPoint(connector.Origin);

                    var connLocation = new XYZ(transOrigin.X * FeetToMillimeters, transOrigin.Y * FeetToMillimeters, transOrigin.Z * FeetToMillimeters);
                    if (ahuConnLocation.DistanceTo(connLocation) < error)
                    {
                        // An empty ignored id means no element is excluded on the first step of
                        // the walk.
                        ductElem = GetDuctNearConnector(connector, string.Empty);
                        break;
                    }
                }
            }

            return ductElem;
        }

        /// <summary>
        /// Sets ConnectionStatus to "not plugged" on every connection sharing the SystemTypeID.
        /// Only HVAC connectors are checked; pipe connectors and a null connData change nothing.
        /// </summary>
        protected void UpdateConnectionStatus(ConnectorData connData, AhuConnection connection)
        {
            if (connData != null && connData.CConnector.Domain == Domain.DomainHvac)
            {
                Plug plug = new Plug();
                var isPlugged = plug.IsPlugged(connData.CConnector);
                Connections.Where(conn => conn.SystemTypeID == connection.SystemTypeID).ToList().ForEach(data => data.ConnectionStatus = !isPlugged);
            }
        }

        /// <summary>
        /// The element must be a FamilyInstance with an MEP model. Connectors whose position and
        /// type match no connection of ahuOrComponent are dropped, so the result can be shorter
        /// than the connector set.
        /// </summary>
        protected List<ConnectorData> GetConnectors(Element element, BaseBelviLixAhu ahuOrComponent)
        {
            var connectorData = new List<ConnectorData>();
            FamilyInstance instance = element as FamilyInstance;
            foreach (Connector conn in instance.MEPModel.ConnectorManager.Connectors)
            {
                var conData = this.GetConnectorData(conn, ahuOrComponent);
                if (conData != null)
                {
                    connectorData.Add(conData);
                }
            }

            return connectorData;
        }

        /// <summary>
        /// Children are paired with the source children through Compare rather than by ID, and
        /// every match takes the source child's height.
        /// </summary>
        private void CopyOffsetValues(PluginAhu copyFromAhu)
        {
            this.InstallationHeight_mm = copyFromAhu.InstallationHeight_mm;
            foreach (var component in copyFromAhu.Childs)
            {
                this.Childs.Where(c => c.Compare(component)).ToList().ForEach(t =>  t.InstallationHeight_mm = component.InstallationHeight_mm);
            }
        }

        /// <summary>
        /// Only runs on Revit versions above 2015 when an instance exists. It opens the unit's
        /// family, fixes height, length and width by formula to the current type values, and loads
        /// the family back into the project.
        /// </summary>
        private void SetAhuFamilyParametersToReadonly()
        {
            if (this.RvtApp != null && Convert.ToUInt32(this.RvtApp.VersionNumber) > 2015)
            {
                if (this.Instance != null)
                {
                    var ahuDoc = this.UiDoc.Document.EditFamily(this.Instance.Symbol.Family);
                    var readOnlyTransaction = new Transaction(ahuDoc);
                    readOnlyTransaction.Start("Set params to read-only");
                    CElementParameters elemParams = new CElementParameters(this.UiDoc.Document.GetElement(this.Instance.GetTypeId()));
                    this.SetFamilyParameterToReadOnly(ahuDoc, elemParams, CSharedParamId.AHU_Height);
                    this.SetFamilyParameterToReadOnly(ahuDoc, elemParams, CSharedParamId.AHU_Length);
                    this.SetFamilyParameterToReadOnly(ahuDoc, elemParams, CSharedParamId.AHU_Width);
                    ahuDoc.LoadFamily(this.UiDoc.Document, new FamilyLoadOption());
                    readOnlyTransaction.Commit();
                }
            }
        }

        /// <summary>
        /// Looks up the family parameter by the shared parameter GUID and adds it as a type
        /// parameter in the Materials group when missing. Its formula is then set to the type value
        /// in millimetres as text, so a length of 1200.5 becomes the formula "1200.5".
        /// </summary>
        private void SetFamilyParameterToReadOnly(Document familyDoc, CElementParameters elemParams, CSharedParamId sharedParamId)
        {
            var parameterDefinitions = CParamDefs.instance(this.RvtApp);
            var parameterDefinition = parameterDefinitions.definition(sharedParamId);
            FamilyParameter sizeParam = familyDoc.FamilyManager.get_Parameter(parameterDefinition.guid);
            if (sizeParam == null)
            {
                sizeParam = familyDoc.FamilyManager.AddParameter(parameterDefinition.externalDefinition,
                                                                    BuiltInParameterGroup.PG_MATERIALS, false);
            }

            double length = 0.0;
            elemParams.tryGetValue(sharedParamId, ref length, DisplayUnitType.DUT_MILLIMETERS);
            familyDoc.FamilyManager.SetFormula(sizeParam, length.ToString());
        }

        /// <summary>
        /// Writes the unit's parameters in one transaction, then its documents in another. The
        /// elevation is only written on Insert; on Replace, ReplaceAhu has already copied the old
        /// offset. Pressure rises that are negative or zero are written as 0.
        /// </summary>
        private void SetAhuParametersAndDocuments(Element element, PluginAhu ahu)
        {
            var xmlWriteTransaction = new Transaction(UiDoc.Document, "Set ahu parameters");
            xmlWriteTransaction.Start();
            CElementParameters parameters = new CElementParameters(element);
            if (this.UpdateAction == UpdateActions.Insert)
            {
                parameters.setValue(BuiltInParameter.INSTANCE_ELEVATION_PARAM, ahu.InstallationHeight_mm, DisplayUnitType.DUT_MILLIMETERS);
            }

            var pressureRiseSupply = 0.0;
            if (ahu.PressureRiseSupply > 0.0)
            {
                pressureRiseSupply = ahu.PressureRiseSupply;
            }

            var pressureRiseExtract = 0.0;
            if (ahu.PressureRiseExtract > 0.0)
            {
                pressureRiseExtract = ahu.PressureRiseExtract;
            }

            parameters.setValue("Pressure rise, supply", pressureRiseSupply, DisplayUnitType.DUT_PASCALS);
            parameters.setValue("Pressure rise, extract", pressureRiseExtract, DisplayUnitType.DUT_PASCALS);

            string parameterDescription = string.Empty;
            foreach (var property in ahu.Properties)
            {
                if (ahu.Properties.GetVisibility(property.ID))
                {
                    parameterDescription = property.Description;
                    StaticUtils.RemoveIllegalRevitCharacters(ref parameterDescription);
                    // The unit test ignores case, so "Pa" and "PA" both write an integer pascal
                    // value instead of text.
                    if (property.Unit.ToLower() == "pa")
                    {
                        parameters.setValue(parameterDescription, property.GetValue<int>(), DisplayUnitType.DUT_PASCALS);
                    }
                    else
                    {
                        parameters.setValue(parameterDescription, 
                            string.Format("{0} {1}", property.GetValue<string>(), property.Unit));
                    }                    
                }
            }
            foreach (var connection in ahu.Connections)
            {
                parameterDescription = ConnectionDescription.GetDescription(connection.SystemTypeID);
                foreach (var property in connection.Properties)
                {
                    double value = 0;
                    // The parse result only decides whether a numeric property is written. The
                    // written value itself comes from GetValue<double>.
                    bool result = double.TryParse(property.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    
                    // Only the listed property IDs are written, each under "<connection prefix>
                    // <property description>". Sound generation is written as text even when it
                    // does not parse as a number.
                    switch (property.ID)
                    {
                        case "Qv_ls":
                            if (result)
                            {
                                parameters.setValue(string.Format("{0} {1}", parameterDescription, property.Description), 
                                    property.GetValue<double>(), DisplayUnitType.DUT_LITERS_PER_SECOND);
                            }

                            break;
                        case "Dp_Pa":
                            if (result)
                            {
                                parameters.setValue(string.Format("{0} {1}", parameterDescription, property.Description), 
                                    property.GetValue<double>(), DisplayUnitType.DUT_PASCALS);
                            }

                            break;
                        case "AirFlowMin_ls":
                            if (result)
                            {
                                parameters.setValue(string.Format("{0} {1}", parameterDescription, property.Description), 
                                    property.GetValue<double>(), DisplayUnitType.DUT_LITERS_PER_SECOND);
                            }
                            break;
                        case "AirFlowMax_ls":
                            if (result)
                            {
                                parameters.setValue(string.Format("{0} {1}", parameterDescription, property.Description), 
                                    property.GetValue<double>(), DisplayUnitType.DUT_LITERS_PER_SECOND);
                            }
                            break;
                        case "AirFlowOperationPointMin_ls":
                            if (result)
                            {
                                parameters.setValue(string.Format("{0} {1}", parameterDescription, property.Description), 
                                    property.GetValue<double>(), DisplayUnitType.DUT_LITERS_PER_SECOND);
                            }
                            break;
                        case "AirFlowOperationPointMax_ls":
                            if (result)
                            {
                                parameters.setValue(string.Format("{0} {1}", parameterDescription, property.Description), 
                                    property.GetValue<double>(), DisplayUnitType.DUT_LITERS_PER_SECOND);
                            }
                            break;
                        case "SoundGeneration_dB":
                            parameters.setValue(string.Format("{0} {1}", parameterDescription, property.Description), 
                                string.Format("{0} {1}", property.GetValue<string>(), "dB"));
                            break;
                        case "DpMin_pa":
                            if (result)
                            {
                                parameters.setValue(string.Format("{0} {1}", parameterDescription, property.Description), 
                                    property.GetValue<double>(), DisplayUnitType.DUT_PASCALS);
                            }
                            break;
                        case "DpMax_pa":
                            if (result)
                            {
                                parameters.setValue(string.Format("{0} {1}", parameterDescription, property.Description), 
                                    property.GetValue<double>(), DisplayUnitType.DUT_PASCALS);
                            }
                            break;
                    }
                }
            }

            xmlWriteTransaction.Commit();

            // Documents are set after the commit, because SetAhuDocuments starts its own
            // transaction.
            this.SetAhuDocuments(element, this);
        }

        /// <summary>
        /// Does nothing without documents. With documents, the element must be a FamilyInstance or
        /// an exception is thrown.
        /// </summary>
        private void SetAhuDocuments(Element element, PluginAhu ahu)
        {
            if (ahu.Documents != null && ahu.Documents.Count > 0)
            {
                FamilyInstance instance = element as FamilyInstance;
                if (instance == null)
                {
                    throw new Exception("Cannot find air handling unit instance when trying to set documents.");
                }

                var docTransaction = new Transaction(UiDoc.Document, "Set ahu documents");
                docTransaction.Start();
                this.SetDocuments(instance, ahu.Documents);
                docTransaction.Commit();
            }
        }

        private void SetDuctComponentDocuments(Element element, PluginAhu component)
        {
            if (component.Documents != null && component.Documents.Count > 0)
            {
                FamilyInstance instance = element as FamilyInstance;
                if (instance == null)
                {
                    throw new Exception("Cannot find duct component instance when trying to set documents.");
                }

                var docTransaction = new Transaction(UiDoc.Document, "Set duct component documents");
                docTransaction.Start();
                this.SetDocuments(instance, component.Documents);
                docTransaction.Commit();
            }
        }

        /// <summary>
        /// Existing documents on the instance are cleared first, so the list is replaced rather
        /// than appended. Entries of type "url" are skipped.
        /// </summary>
        private void SetDocuments(FamilyInstance instance, DocumentProperties documentProperties)
        {
            if (documentProperties != null && documentProperties.Count > 0)
            {
                CPluginAhuCreator.clearDocuments(instance);
                foreach (var doc in documentProperties.Where(doc => doc.Type != "url"))
                {
                    CPluginAhuCreator.addDocument(instance, doc.Description, doc.Type, doc.Content);
                }
            }
        }

        /// <summary>
        /// pressureDrop is raised to the absolute duct value only when that is larger. The method
        /// returns true whenever the value could be read, even if it was not larger.
        /// </summary>
        private bool GetPressureDropFromDuct(Element ductElement, AhuConnection connection, ref double pressureDrop)
        {
            if (ductElement != null)
            {
                double measurement = 0.0;
                bool result = false;
                CElementParameters ductParameters = new CElementParameters(ductElement);
                result = ductParameters.tryGetValue(CSharedParamId.CalculatedPressureDrop, ref measurement, DisplayUnitType.DUT_PASCALS);
                if (result)
                {
                    measurement = Math.Abs(measurement);
                    if (measurement > pressureDrop)
                    {
                        pressureDrop = measurement;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The pressure drop starts from 0, so it is the duct's absolute value. Airflow falls back
        /// to the connection's stored Qv_ls when the duct flow cannot be read. The system name
        /// comes from the duct's first connector and is applied only when it is non-empty.
        /// </summary>
        private void UpdateDuctConnectionData(Element ductElement, AhuConnection connection)
        {
            double pressureDrop = 0.0;
            this.GetPressureDropFromDuct(ductElement, connection, ref pressureDrop);
            double airflow = this.GetAirflowFromDuct(ductElement, connection);
            
            Connections.Where(c => c.SystemTypeID == connection.SystemTypeID).ToList().ForEach(data => data.Dp_Pa = pressureDrop);
            Connections.Where(c => c.SystemTypeID == connection.SystemTypeID).ToList().ForEach(data => data.Qv_ls = airflow);
            // GetDuctNearConnector only returns duct or flex duct curves, so this cast yields an
            // MEPCurve.
            var mepCurve = ductElement as MEPCurve;

            string systemName = string.Empty;
            foreach (Connector conn in mepCurve.ConnectorManager.Connectors)
            {
                systemName = conn.MEPSystem.Name;
                break;
            }

            if (!string.IsNullOrEmpty(systemName))
            {
                Connections.Where(c => c.SystemTypeID == connection.SystemTypeID).ToList().ForEach(data => data.Name = systemName);
            }
        }

        /// <summary>
        /// Wires the unit's own connectors, using this unit's connections as the source of system
        /// ids.
        /// </summary>
        private void SetAhuSystems(Element element)
        {
            var ahu = this as BaseBelviLixAhu;
            if (ahu == null)
            {
                throw new Exception("Cannot get the air handling unit when trying to set systems.");
            }

            this.SetSystems(element, ahu);
        }

        private void SetDuctComponentSystems(FamilyInstance instance)
        {
            // Reads the component XML stored on the instance. Placed components only reach here
            // for Insert and Copy, so SetSystems takes its non-replace branch with the
            // deserialized component's connections.
            string xmlData = CPluginAhuCreator.getXmlData(instance);
            var component = XmlSerializeUtils.DeserializeObject<BelviLixAhuComponent>(xmlData, BelviLixAhu.GetKnownTypes().ToArray());
            var ahuComponent = this.Childs.First(c => c.ID == component.ID);
            if (ahuComponent == null)
            {
                throw new Exception("Cannot find the duct component ID when trying to set systems.");
            }

            var ductComponent = component as BaseBelviLixAhu;
            if (ductComponent == null)
            {
                throw new Exception("Cannot get the duct component when trying to set systems.");
            }

            this.SetSystems(instance, ductComponent);
        }

        /// <summary>
        /// Only End, Curve and Physical connectors are considered. An HVAC connector pairs with a
        /// "duct" connection at the same position, and a piping connector with a "pipe" connection.
        /// The first position match ends the search even when its system type is unsupported, in
        /// which case the result is null. For example, a local point of (0.5, 0, 1) feet compares
        /// as (152.4, 0, 304.8).
        /// </summary>
        private ConnectorData GetConnectorData(Connector conn, BaseBelviLixAhu ahuOrComponent)
        {
            double error = 0.0001;
            ConnectorData conData = null;
            if (conn.ConnectorType == ConnectorType.End || conn.ConnectorType == ConnectorType.Curve || conn.ConnectorType == ConnectorType.Physical)
            {
                if (conn.Domain == Domain.DomainHvac)
                {
                    foreach (AhuConnection ahuConn in ahuOrComponent.Connections.Where(type => type.ConnectionType == "duct"))
                    {
                        var ahuConnLocation = new XYZ(
                            Convert.ToDouble(ahuConn.PositionInMainPartCS.X),
                            Convert.ToDouble(ahuConn.PositionInMainPartCS.Y),
                            Convert.ToDouble(ahuConn.PositionInMainPartCS.Z));

                        var connLocation = this.GetConnectorLocation(conn);

                        if (ahuConnLocation.DistanceTo(connLocation) < error)
                        {
                            // A supply air connector is taken whatever its flow direction; both
                            // branches build the same data.
                            if (conn.DuctSystemType == DuctSystemType.SupplyAir)
                            {
                                if (conn.AssignedFlowDirection == FlowDirectionType.Out)
                                {
                                    conData = new ConnectorData(ahuConn.SystemTypeID, conn);
                                    break;
                                }
                                else
                                {
                                    conData = new ConnectorData(ahuConn.SystemTypeID, conn);
                                    break;
                                }
                            }
                            else if (conn.DuctSystemType == DuctSystemType.ExhaustAir || conn.DuctSystemType == DuctSystemType.ReturnAir)
                            {
                                conData = new ConnectorData(ahuConn.SystemTypeID, conn);

                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                if (conn.Domain == Domain.DomainPiping)
                {
                    foreach (AhuConnection ahuConn in ahuOrComponent.Connections.Where(type => type.ConnectionType == "pipe"))
                    {
                        var ahuConnLocation = new XYZ(Convert.ToDouble(ahuConn.PositionInMainPartCS.X), Convert.ToDouble(
                                                                ahuConn.PositionInMainPartCS.Y), Convert.ToDouble(ahuConn.PositionInMainPartCS.Z));
                        var connLocation = this.GetConnectorLocation(conn);
                        if (ahuConnLocation.DistanceTo(connLocation) < error)
                        {
                            // Pipe connectors are classified by the connection's SystemType string
                            // rather than by the Revit connector's own system type.
                            if (ahuConn.SystemType == "heating_inlet")
                            {
                                conData = new ConnectorData(EWA_SystemType.HeatingInlet, PipeSystemType.HeatingSupply, conn);
                                break;
                            }
                            else if (ahuConn.SystemType == "heating_outlet")
                            {
                                conData = new ConnectorData(EWA_SystemType.HeatingOutlet, PipeSystemType.HeatingSupply, conn);
                                break;
                            }
                            else if (ahuConn.SystemType == "cooling_inlet")
                            {
                                // Cooling connections reuse the HeatingInlet and HeatingOutlet
                                // types and are told apart from heating only by
                                // PipeSystemType.Sanitary. SetDuctAndPipeSystems relies on this to
                                // pick the cooling lists.
                                conData = new ConnectorData(EWA_SystemType.HeatingInlet, PipeSystemType.Sanitary, conn);
                                break;
                            }
                            else if (ahuConn.SystemType == "cooling_outlet")
                            {
                                conData = new ConnectorData(EWA_SystemType.HeatingOutlet, PipeSystemType.Sanitary, conn);
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return conData;
        }

        /// <summary>
        /// Returns the connector origin in the owner instance's local frame in millimetres, the
        /// same conversion GetDuct uses, so it compares directly with PositionInMainPartCS.
        /// </summary>
        private XYZ GetConnectorLocation(Connector conn)
        {
            var instance = conn.Owner as FamilyInstance;
            var inverseTransform = instance.GetTransform().Inverse;
            var originConnInLocalCenter = inverseTransform.OfPoint(conn.Origin);
            var originConn = new XYZ(originConnInLocalCenter.X * FeetToMillimeters, originConnInLocalCenter.Y * FeetToMillimeters, originConnInLocalCenter.Z * FeetToMillimeters);
            return originConn;
        }

        /// <summary>
        /// Does nothing for Update. Replace first records the systems of the old instance's
        /// connectors, then deletes the old instance, joins the matching new connectors to those
        /// systems, and finally gives any end connector still without a system its system from the
        /// stored SystemID. Other actions assign every matched connector from the stored ids.
        /// </summary>
        private void SetSystems(Element element, BaseBelviLixAhu ahuOrComponent)
        {
            if (this.UpdateAction != UpdateActions.Update)
            {
                var connectors = this.GetConnectors(element, ahuOrComponent);
                FilteredElementCollector mechanicalCollector = new FilteredElementCollector(UiDoc.Document);
                mechanicalCollector.WherePasses(new ElementClassFilter(typeof(MechanicalSystem)));
                var mechcanicalEnumerator = mechanicalCollector.ToElements();
                var mechanicalSystems = mechcanicalEnumerator.Cast<MechanicalSystem>().ToList();
                FilteredElementCollector pipeCollector = new FilteredElementCollector(UiDoc.Document);
                pipeCollector.WherePasses(new ElementClassFilter(typeof(PipingSystem)));
                var pipeEnumerator = pipeCollector.ToElements();
                var pipeSystems = pipeEnumerator.Cast<PipingSystem>().ToList();
                if (this.UpdateAction == UpdateActions.Replace)
                {
                    var ahuInstance = element as FamilyInstance;
                    if (ahuInstance == null || ahuOrComponent.Instance == null)
                    {
                        throw new Exception("Cannot get the instance when trying to set systems.");
                    }

                    // Keys are connectors of the new element. Each may be matched by only one old
                    // connector, because Dictionary.Add throws on a repeated key.
                    Dictionary<Connector, MechanicalSystem> ductConnSystems = new Dictionary<Connector, MechanicalSystem>();
                    Dictionary<Connector, PipingSystem> pipeConnSystems = new Dictionary<Connector, PipingSystem>();
                    var instanceConnectors = this.GetConnectors(ahuOrComponent.Instance, ahuOrComponent);
                    foreach (var connFromInstance in instanceConnectors)
                    {
                        // Only old connectors that belong to a system and are owned by the old
                        // instance itself are carried over.
                        if (connFromInstance.CConnector.MEPSystem != null && connFromInstance.CConnector.Owner.Id == ahuOrComponent.Instance.Id)
                        {
                            if (connFromInstance.CConnector.ConnectorType == ConnectorType.End ||
                                connFromInstance.CConnector.ConnectorType == ConnectorType.Curve ||
                                connFromInstance.CConnector.ConnectorType == ConnectorType.Physical)
                            {
                                if (connFromInstance.CConnector.Domain == Domain.DomainHvac)
                                {
                                    // A new duct connector must agree with the old one in
                                    // SystemTypeID, domain, duct system type and flow direction.
                                    ConnectorData connData = connectors.FirstOrDefault(
                                            conn => conn.SystemTypeID == connFromInstance.SystemTypeID &&
                                            conn.CConnector.Owner.Id == element.Id &&
                                            conn.CConnector.Domain == connFromInstance.CConnector.Domain &&
                                            conn.CConnector.DuctSystemType == connFromInstance.CConnector.DuctSystemType &&
                                            conn.CConnector.AssignedFlowDirection == connFromInstance.CConnector.AssignedFlowDirection);
                                    if (connData != null)
                                    {
                                        var mechSystem = mechanicalSystems.FirstOrDefault(m => m.UniqueId == connFromInstance.CConnector.MEPSystem.UniqueId);
                                        if (mechSystem != null)
                                        {
                                            // The system is carried over only if this unit still
                                            // has a connection with the same non-blank
                                            // SystemTypeID.
                                            var ahuConnection = Connections.FirstOrDefault(conn => conn.SystemTypeID == connData.SystemTypeID && !string.IsNullOrWhiteSpace(conn.SystemTypeID));
                                            if (ahuConnection != null)
                                            {
                                                ductConnSystems.Add(connData.CConnector, mechSystem);
                                            }
                                        }
                                    }
                                }
                                else if (connFromInstance.CConnector.Domain == Domain.DomainPiping)
                                {
                                    // Pipe connectors are paired by domain, pipe system type and
                                    // flow direction, without comparing SystemTypeID.
                                    ConnectorData connData = connectors.FirstOrDefault(
                                            conn => conn.CConnector.Owner.Id == element.Id &&
                                            conn.CConnector.Domain == connFromInstance.CConnector.Domain &&
                                            conn.CConnector.PipeSystemType == connFromInstance.CConnector.PipeSystemType &&
                                            conn.CConnector.AssignedFlowDirection == connFromInstance.CConnector.AssignedFlowDirection);
                                    if (connData != null)
                                    {
                                        var pipeSystem = pipeSystems.FirstOrDefault(m => m.UniqueId == connFromInstance.CConnector.MEPSystem.UniqueId);
                                        if (pipeSystem != null)
                                        {
                                            var ahuConnection = Connections.FirstOrDefault(conn => conn.GetSystemTypeEWA() == connData.SystemType);
                                            if (ahuConnection != null)
                                            {
                                                pipeConnSystems.Add(connData.CConnector, pipeSystem);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The old unit is removed before the new connectors join.
                    // SetConnectorToMechanicalSystem makes a connector the base equipment only
                    // when the system has none.
                    this.Remove(ahuOrComponent.Instance);

                    foreach (KeyValuePair<Connector, MechanicalSystem> item in ductConnSystems)
                    {
                        this.SetConnectorToMechanicalSystem(item.Key, item.Value);
                    }

                    foreach (KeyValuePair<Connector, PipingSystem> item in pipeConnSystems)
                    {
                        this.SetConnectorToPipingSystem(item.Key, item.Value);
                    }

                    // Any new end connector that is still outside a system after the carry-over
                    // falls back to assignment from the connections' stored SystemID.
                    foreach (Connector conn in ahuInstance.MEPModel.ConnectorManager.Connectors)
                    {
                        if (conn.MEPSystem == null && conn.Owner.Id == ahuInstance.Id && conn.ConnectorType == ConnectorType.End)
                        {
                            var connector = this.GetConnectorData(conn, ahuOrComponent);
                            if (connector != null)
                            {
                                this.SetDuctAndPipeSystems(ahuOrComponent, element, connector, mechanicalSystems, pipeSystems);
                            }
                        }
                    }
                }
                else
                {
                    foreach (var connectorData in connectors)
                    {
                        this.SetDuctAndPipeSystems(ahuOrComponent, element, connectorData, mechanicalSystems, pipeSystems);
                    }
                }
            }
        }

        /// <summary>
        /// Duct connectors, marked by PipeSystemType.Value and a SystemTypeID, take the system of
        /// the first connection from SortDuctConnections with that SystemTypeID. Pipe connectors
        /// choose the heating list for HeatingSupply and the cooling list otherwise, by inlet or
        /// outlet. Any other system type is left unassigned.
        /// </summary>
        private void SetDuctAndPipeSystems(BaseBelviLixAhu ahuOrComponent, Element element, ConnectorData connData, List<MechanicalSystem> mechanicalSystems, List<PipingSystem> pipeSystems)
        {
            if (!string.IsNullOrEmpty(connData.SystemTypeID) && connData.PipeSystemType == PipeSystemType.Value)
            {
                var conns = ahuOrComponent.SortDuctConnections();
                this.SetDuctSystem(connData.CConnector, conns.FirstOrDefault(c => c.SystemTypeID == connData.SystemTypeID), mechanicalSystems, element);
            }
            else if (connData.SystemType != EWA_SystemType.EmptySystem && connData.PipeSystemType != PipeSystemType.Value)
            {
                var heatingInletList = ahuOrComponent.Connections.FindAll(connection => connection.SystemType == "heating_inlet");
                var heatingOutletList = ahuOrComponent.Connections.FindAll(connection => connection.SystemType == "heating_outlet");
                var coolingInletList = ahuOrComponent.Connections.FindAll(connection => connection.SystemType == "cooling_inlet");
                var coolingOutletList = ahuOrComponent.Connections.FindAll(connection => connection.SystemType == "cooling_outlet");
                switch (connData.SystemType)
                {
                    case EWA_SystemType.HeatingInlet:
                        if (connData.PipeSystemType == PipeSystemType.HeatingSupply)
                        {
                            this.SetPipeSystem(connData.CConnector, heatingInletList, pipeSystems);
                        }
                        else
                        {
                            this.SetPipeSystem(connData.CConnector, coolingInletList, pipeSystems);
                        }

                        break;
                    case EWA_SystemType.HeatingOutlet:
                        if (connData.PipeSystemType == PipeSystemType.HeatingSupply)
                        {
                            this.SetPipeSystem(connData.CConnector, heatingOutletList, pipeSystems);
                        }
                        else
                        {
                            this.SetPipeSystem(connData.CConnector, coolingOutletList, pipeSystems);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Needs a placed unit. It finds the child whose ID matches the XML stored in the component
        /// family, attaches the symbol and the unit instance to that child and returns the existing
        /// child object, or null when no ID matches. Every child is expected to be a
        /// BelviLixAhuComponent.
        /// </summary>
        private BelviLixAhuComponent UpdateComponentSymbol(FamilySymbol componentSymbol)
        {
            if (Instance == null)
            {
                throw new Exception("Cannot find ahu instance when family symbol is updated to the duct component data.");
            }

            string xmlData = CPluginAhuCreator.getXmlData(componentSymbol.Family);
            var component = XmlSerializeUtils.DeserializeObject<BelviLixAhuComponent>(xmlData, BelviLixAhuComponent.GetKnownTypes().ToArray());
            var ahu = this as BaseBelviLixAhu;
            foreach (var item in ahu.Childs)
            {
                var comp = item as BelviLixAhuComponent;
                if (comp.ID == component.ID)
                {
                    comp.ElementSymbol = componentSymbol;
                    comp.ParentInstance = Instance;
                    return comp;
                }
            }

            return null;
        }

        /// <summary>
        /// The deserialized XML only identifies the child. The element id is stored on all children
        /// with that ID, and the parameters are written from the in-memory child.
        /// </summary>
        private void SetDuctComponentParameters(FamilyInstance instance)
        {
            string xmlData = CPluginAhuCreator.getXmlData(instance);
            var component = XmlSerializeUtils.DeserializeObject<BelviLixAhuComponent>(xmlData, BelviLixAhu.GetKnownTypes().ToArray());
            var ahuComponent = this.Childs.First(c => c.ID == component.ID);
            if (ahuComponent == null)
            {
                throw new Exception("Appropriate duct component not found when updating duct component parameters.");
            }

            this.Childs.Where(c => c.ID == component.ID).Cast<BelviLixAhuComponent>().ToList().ForEach(i => i.ComponentId = instance.Id);
            this.SetDuctComponentParameters(instance, ahuComponent);
        }

        /// <summary>
        /// Builds the new unit at the old location point and level in one transaction, rotates it
        /// in a second and copies the old elevation in millimetres in a third. Plugs on the old
        /// unit's connectors are deleted first.
        /// </summary>
        private FamilyInstance ReplaceAhu(FamilySymbol familySymbol)
        {
            FamilyInstance ahuInstance = null;
            var ahuTransaction = new Transaction(UiDoc.Document);
            var level = UiDoc.Document.GetElement(Instance.LevelId) as Level;
            var oldLocation = Instance.Location as LocationPoint;
            // Both vectors passed to rotateInstance come from the old instance. The first is the
            // cross product of its hand and facing orientations; the second is its hand
            // orientation.
            XYZ handOrientation = Instance.HandOrientation.CrossProduct(Instance.FacingOrientation);
            XYZ facingOrientation = Instance.HandOrientation;
            Plug plug = new Plug(UiDoc);
            foreach (Connector conn in Instance.MEPModel.ConnectorManager.Connectors)
            {
                plug.DeletePlug(conn);
            }

            ahuTransaction.Start("Replace air handling unit");
            familySymbol.Activate();
            ahuInstance = UiDoc.Document.Create.NewFamilyInstance(oldLocation.Point, familySymbol, level, StructuralType.NonStructural);
            ahuTransaction.Commit();

            ahuTransaction.Start("Rotate air handling unit");
            CInstanceCreator.rotateInstance(ahuInstance, facingOrientation, handOrientation);
            ahuTransaction.Commit();

            double oldOffset = 0.0;
            ahuTransaction.Start("Set offset");
            // Only the elevation step gets the PreprocessFailure preprocessor, with failures
            // cleared after a rollback.
            FailureHandlingOptions failOptions = ahuTransaction.GetFailureHandlingOptions();
            failOptions.SetClearAfterRollback(true);
            failOptions.SetFailuresPreprocessor(new PreprocessFailure());
            ahuTransaction.SetFailureHandlingOptions(failOptions);
            var oldAhuInstanceParameters = new CElementParameters(this.Instance);
            oldAhuInstanceParameters.tryGetValue(BuiltInParameter.INSTANCE_ELEVATION_PARAM, ref oldOffset, DisplayUnitType.DUT_MILLIMETERS);
            var newAhuInstanceParameters = new CElementParameters(ahuInstance);
            newAhuInstanceParameters.setValue(BuiltInParameter.INSTANCE_ELEVATION_PARAM, oldOffset, DisplayUnitType.DUT_MILLIMETERS);
            ahuTransaction.Commit();
            if (ahuInstance == null)
            {
                throw new Exception("Cannot get ahu instance when ahu is going to replace the old ahu.");
            }

            return ahuInstance;
        }

        /// <summary>
        /// Returns the duct's flow in litres per second, or the connection's stored Qv_ls when
        /// there is no duct or the value cannot be read.
        /// </summary>
        private double GetAirflowFromDuct(Element ductElement, AhuConnection connection)
        {
            double airflow = connection.Qv_ls;
            if (ductElement != null)
            {
                double measurement = 0.0;
                bool result = false;
                CElementParameters ductParameters = new CElementParameters(ductElement);
                result = ductParameters.tryGetValue(BuiltInParameter.RBS_DUCT_FLOW_PARAM, ref measurement, DisplayUnitType.DUT_LITERS_PER_SECOND);
                if (result)
                {
                    airflow = measurement;
                }
            }

            return airflow;
        }

        /// <summary>
        /// Walks outward from a connector that is connected and in a system, and returns the first
        /// duct or flex duct curve reached. Any other owner is treated as a fitting, and each of
        /// its HVAC connectors is searched with the element just left as the one to ignore. For
        /// example, from a unit through a transition to a duct: the transition's connector facing
        /// the unit yields null, and its other connector reaches the duct.
        /// </summary>
        private Element GetDuctNearConnector(Connector connector, string ignoredElementId)
        {
            MEPSystem system = connector.MEPSystem;
            if (system != null && connector.IsConnected)
            {
                ConnectorSet rConnectors = connector.AllRefs;
                if (rConnectors != null)
                {
                    foreach (Connector rConnector in rConnectors)
                    {
                        if (rConnector.ConnectorType == ConnectorType.End || rConnector.ConnectorType == ConnectorType.Curve || rConnector.ConnectorType == ConnectorType.Physical)
                        {
                            Element owner = rConnector.Owner;
                            // Reaching the ignored element ends the search through this connector
                            // with null. The caller's loop then moves on to the fitting's next
                            // connector.
                            if (ignoredElementId.Equals(owner.Id.ToString()))
                            {
                                return null;
                            }

                            var category = owner.Category;
                            int id = category.Id.IntegerValue;
                            if (id == (int)BuiltInCategory.OST_DuctCurves || id == (int)BuiltInCategory.OST_FlexDuctCurves)
                            {
                                return owner;
                            }

                            var ownerInstance = owner as FamilyInstance;
                            foreach (Connector conn in ownerInstance.MEPModel.ConnectorManager.Connectors)
                            {
                                if (conn.Domain == Domain.DomainHvac)
                                {
                                    Element element = this.GetDuctNearConnector(conn, connector.Owner.Id.ToString());
                                    if (element != null)
                                    {
                                        return element;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Add plug feature.
        /// </summary>
        private void AddPlug()
        {
            // Nothing is plugged on Update. For other actions, every end HVAC connector owned by
            // the unit gets a plug when some connection with its SystemTypeID has ConnectionStatus
            // false. A failed plug throws.
            if (this.UpdateAction == UpdateActions.Update)
            {
                return;
            }

            if (Instance == null)
            {
                throw new Exception("Cannot get the air handling unit instance when add plug feature is called.");
            }

            var level = this.GetLevel();
            foreach (Connector conn in Instance.MEPModel.ConnectorManager.Connectors)
            {
                if (conn.Domain == Domain.DomainHvac)
                {
                    if (conn.Owner.Id == Instance.Id && conn.ConnectorType == ConnectorType.End)
                    {
                        var connData = this.GetConnectorData(conn, this);
                        if (connData != null)
                        {
                            var connection = Connections.FirstOrDefault(c => c.SystemTypeID == connData.SystemTypeID && !c.ConnectionStatus);
                            if (connection != null)
                            {
                                var plug = new Plug(UiDoc);
                                var connLocation = this.GetConnectorLocation(connData.CConnector);
                                var success = plug.CreatePlug(connData.CConnector, connLocation, level);
                                if (!success)
                                {
                                    throw new Exception("Cannot create plug to ahu duct connection.");
                                }
                            }
                        }
                    }
                }
            }
        }

        private Level GetLevel()
        {
            // Returns the level element whose id equals the unit's LevelId, or null when none
            // matches.
            var levels = Welvidor.RevitCommonUtils.CElementIter.elements(UiDoc.Document, BuiltInCategory.OST_Levels);
            var level = levels.OfType<Level>().FirstOrDefault(e => e.Id == Instance.LevelId);
            return level;
        }

        /// <summary>
        /// Skips connections whose SystemID equals the EmptySystem name. For every other connection
        /// whose SystemID matches an existing piping system's UniqueId, the connector is added to
        /// that system, so several matching connections lead to several joins in turn.
        /// </summary>
        private void SetPipeSystem(Connector connector, List<AhuConnection> connections, List<PipingSystem> pipeSystems)
        {
            foreach (var connection in connections.Where(c => c.SystemID != EWA_SystemType.EmptySystem.ToString()))
            {
                var pipeSystem = pipeSystems.FirstOrDefault(p => p.UniqueId == connection.SystemID);
                if (pipeSystem != null)
                {
                    this.SetConnectorToPipingSystem(connector, pipeSystem);
                }
            }
        }

        /// <summary>
        /// Only connectors on mechanical equipment are joined, and never for the "-1" no-system
        /// marker. Any exception during the lookup or join is caught, so one failed join does not
        /// stop the remaining connectors.
        /// </summary>
        private void SetDuctSystem(Connector connector, AhuConnection ahuConnection, List<MechanicalSystem> mechanicalSystems, Element element)
        {
            if (ahuConnection != null && element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment && ahuConnection.SystemID != "-1")
            {
                try
                {
                    var mechSystem = mechanicalSystems.FirstOrDefault(m => m.UniqueId == ahuConnection.SystemID);
                    if (mechSystem != null)
                    {
                        this.SetConnectorToMechanicalSystem(connector, mechSystem);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Only a BelviLixAhu rewrites the XML; other types return it unchanged. The rewrite sets
        /// SystemID to "NOT IN USE", fills empty product codes from the name without colons
        /// ("AHU:12" gives "AHU12"), makes duct connection properties visible, cleans descriptions
        /// and sets the vendor. It then adjusts component and unit product codes against families
        /// already in the document and serializes again.
        /// </summary>
        private string ValidateXmlData(string xmlData)
        {
            if (this is BelviLixAhu)
            {
                var belvilixAhu = XmlSerializeUtils.DeserializeObject<BelviLixAhu>(xmlData, BelviLixAhu.GetKnownTypes().ToArray());
                belvilixAhu.SystemID = "NOT IN USE";
                if (string.IsNullOrWhiteSpace(this.ProductCode))
                {
                    // This unit's own ProductCode is filled as well, because UpdateAhuProductCode
                    // searches existing families by it.
                    this.ProductCode = this.Name.Replace(":", string.Empty);
                }

                if (string.IsNullOrWhiteSpace(belvilixAhu.ProductCode))
                {
                    belvilixAhu.ProductCode = belvilixAhu.Name.Replace(":", string.Empty);
                }

                belvilixAhu.Connections.Where(s => s.ConnectionType == "duct").ToList().ForEach(c => c.Properties.ToList().ForEach(p => p.Visibility = "true"));
                foreach (var property in belvilixAhu.Properties)
                {
                    var description = property.Description;
                    StaticUtils.RemoveIllegalRevitCharacters(ref description);
                    belvilixAhu.Properties.Where(prop => prop.ID == property.ID).ToList().ForEach(p => p.Description = description);
                }

                belvilixAhu.Vendor = this.CustomerData.Customer;
                belvilixAhu.Childs.ToList().ForEach(comp => comp.Vendor = this.CustomerData.Customer);

                // Component codes are settled before the unit code, and both happen before
                // serialization, so the created families use the final names.
                this.UpdateComponentProductCode(ref belvilixAhu);
                this.UpdateAhuProductCode(ref belvilixAhu);
                xmlData = XmlSerializeUtils.SerializeObject<BelviLixAhu>(belvilixAhu, BelviLixAhu.GetKnownTypes().ToArray());
            }

            return xmlData;
        }

        /// <summary>
        /// Looks at mechanical equipment symbols whose name contains this unit's product code. The
        /// first one whose stored unit compares equal ends the search and passes its product code
        /// on, but a different ID still forces a new code. If no symbol matches, the code is kept.
        /// When a new code is needed, the first unused "&lt;code&gt;_&lt;n&gt;" is chosen, so
        /// "X100" with "X100_1" already present becomes "X100_2".
        /// </summary>
        private void UpdateAhuProductCode(ref BelviLixAhu belviLixAhu)
        {
            var symbols = new FilteredElementCollector(this.UiDoc.Document)
                .WherePasses(new ElementClassFilter(typeof(FamilySymbol)))
                .WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment))
                .Cast<FamilySymbol>().Where(family => family.Name.Contains(this.ProductCode));

            bool ahuIsTheSame = true;
            foreach (var symbol in symbols)
            {
                if (symbol != null)
                {
                    string xmlData = CPluginAhuCreator.getXmlData(symbol.Family);
                    // Symbols with empty XML only show a message and leave the current comparison
                    // result as it was.
                    if (xmlData != null && xmlData != string.Empty)
                    {
                        var belvilixAhu = XmlSerializeUtils.DeserializeObject<BelviLixAhu>(xmlData, BelviLixAhu.GetKnownTypes().ToArray());
                        var ahu = belvilixAhu as PluginAhu;
                        ahuIsTheSame = this.Compare(ahu);
                        if (!ahuIsTheSame)
                        {
                            continue;
                        }

                        if (!string.Equals(belviLixAhu.ID, ahu.ID))
                        {
                            ahuIsTheSame = false;
                        }

                        belviLixAhu.ProductCode = ahu.ProductCode;
                        break;
                    }
                    else
                    {
                        MessageBox.Show("The xml data from the ahu family is empty.", "Xml data", MessageBoxButton.OK);
                    }
                }
            }

            if (!ahuIsTheSame)
            {
                var exist = true;
                int number = 1;
                while (exist)
                {
                    var ahuProductCode = string.Format("{0}_{1}", this.ProductCode, (number++).ToString());
                    var family = new FilteredElementCollector(this.UiDoc.Document)
                        .WherePasses(new ElementClassFilter(typeof(FamilySymbol)))
                        .WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment))
                        .Cast<FamilySymbol>().FirstOrDefault(f => f.Name == ahuProductCode);
                    if (family == null)
                    {
                        belviLixAhu.ProductCode = ahuProductCode;
                        exist = false;
                    }
                }
            }
        }

        /// <summary>
        /// For each child, the duct accessory symbols whose name contains its product code are
        /// checked. If any one differs in main dimensions or connections, the child gets
        /// "&lt;code&gt;_&lt;width&gt;x&lt;height&gt;x&lt;length&gt;", so "D1" at 400, 300 and 500
        /// becomes "D1_400x300x500". Symbols that match change nothing.
        /// </summary>
        private void UpdateComponentProductCode(ref BelviLixAhu belviLixAhu)
        {
            IEnumerable<FamilySymbol> symbols;
            bool ahuIsTheSame;
            foreach (var comp in belviLixAhu.Childs)
            {
                symbols = new FilteredElementCollector(this.UiDoc.Document)
                .WherePasses(new ElementClassFilter(typeof(FamilySymbol)))
                .WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_DuctAccessory))
                .Cast<FamilySymbol>().Where(family => family.Name.Contains(comp.ProductCode));

                ahuIsTheSame = true;
                foreach (var symbol in symbols)
                {
                    if (symbol != null)
                    {
                        string xmlData = CPluginAhuCreator.getXmlData(symbol.Family);
                        if (xmlData != null && xmlData != string.Empty)
                        {
                            var component = XmlSerializeUtils.DeserializeObject<BelviLixAhuComponent>(xmlData, BelviLixAhu.GetKnownTypes().ToArray());
                            if (component.CompareMainDimensions(comp) && component.CompareConnections(comp))
                            {
                                continue;
                            }
                            else
                            {
                                ahuIsTheSame = false;
                                break;
                            }
                        }
                        else
                        {
                            MessageBox.Show("The xml data from the duct component family is empty.", "Xml data", MessageBoxButton.OK);
                        }
                    }
                }

                if (!ahuIsTheSame)
                {
                    var ductProductCode = string.Format("{0}_{1}x{2}x{3}", comp.ProductCode, comp.Width, comp.Height, comp.Length);
                    belviLixAhu.Childs.Where(p => p.ID == comp.ID).ToList().ForEach(p => p.ProductCode = ductProductCode);
                }
            }
        }

        /// <summary>
        /// Refuses with a dialog and false when the system type's classification number differs
        /// from the connector's duct system type. Otherwise the connector becomes base equipment if
        /// the system has none, or is added when it is neither in a system nor connected. It runs
        /// in its own transaction, and any error is shown and returns false.
        /// </summary>
        private bool SetConnectorToMechanicalSystem(Connector connector, MechanicalSystem system)
        {
            MechanicalSystemType ductType = this.UiDoc.Document.GetElement(system.GetTypeId()) as MechanicalSystemType;
            if ((int)ductType.SystemClassification != (int)connector.DuctSystemType)
            {
                TaskDialog.Show("Base Equipment", "Cannot set base equipment to mechanical system.");
                return false;
            }

            // The using statement covers the whole try/catch, so the transaction is disposed on
            // both the success and the error path.
            using (Transaction connectToSystem = new Transaction(UiDoc.Document, "Set system"))
            try
            {
                connectToSystem.Start();
                if (system.BaseEquipmentConnector == null)
                {
                    system.BaseEquipmentConnector = connector;
                }
                else
                {
                    if (connector.MEPSystem == null && !connector.IsConnected)
                    {
                        ConnectorSet tempConns = new ConnectorSet();
                        tempConns.Insert(connector);
                        system.Add(tempConns);
                    }
                }

                connectToSystem.Commit();
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Set system", "Cannot set the system. " + ex.Message.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same classification check as for ducts, but against the connector's pipe system type.
        /// The connector is always added to the system and never set as base equipment.
        /// </summary>
        private bool SetConnectorToPipingSystem(Connector connector, PipingSystem system)
        {
            PipingSystemType type = this.UiDoc.Document.GetElement(system.GetTypeId()) as PipingSystemType;
            if ((int)type.SystemClassification != (int)connector.PipeSystemType)
            {
                TaskDialog.Show("Base Equipment", "Cannot set the equipment to piping system.");
                return false;
            }

            using (Transaction connectToSystem = new Transaction(UiDoc.Document, "Set system"))
            try
            {
                connectToSystem.Start();
                var conns = new ConnectorSet();
                conns.Insert(connector);
                system.Add(conns);
                connectToSystem.Commit();
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Set system", "Cannot set the system. " + ex.Message.ToString());
                return false;
            }

            return true;
        }
    }
    #endregion
}
