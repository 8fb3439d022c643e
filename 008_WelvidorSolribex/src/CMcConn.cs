/*
 * Connects a Revit session to a web-based unit configurator and brings its selection back into the
 * model. initialize sets temp file paths, reads registry settings and makes a random session id.
 * executeConfigurator collects duct flows and pressures, builds a query URL carrying that id and
 * shows it in a dialog. getResultsFromConfigurator then downloads the XML result named after the
 * same id and parses it into m_unitData, while selectImportFile reads a local XML file instead.
 * loadGraphicalPartData passes m_qb to the unit and each component, placeComponents attaches
 * component instances to the unit's duct connectors in one transaction, and Dispose closes m_qb,
 * deletes temp files and flushes queued statistics.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Text;
using Autodesk.Revit.Exceptions;
using Welvidor.RevitCommonUtils;
using System.Windows.Forms;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.ApplicationServices;
using BelviLixPluginStatistics;

namespace Welvidor.Solribex
{
    public partial class CMcConn : System.IDisposable
    {
        /// <summary>
        /// 32 uppercase hex characters made from 16 random bytes. It is sent in the configurator
        /// URL and also names the result XML on the server, so both calls must use the same
        /// instance.
        /// </summary>
        private string m_sessionID;
        private string m_language;
        private string m_email;
        private string m_password;
        /// <summary>
        /// The root is joined with m_startPage to form the configurator URL, and with m_tempFolder
        /// plus the session id to form the result address.
        /// </summary>
        private string m_serverRootUrl;
        private string m_startPage;
        private string m_tempFolder;
        private string m_templateFolder;
        /// <summary>
        /// Starts as a temp file, may be replaced by the registry XMLFilePath value or by a file
        /// the user picks, and is the download target for the configurator result.
        /// </summary>
        private string m_xmlFilePath;
        /// <summary>
        /// Both temp paths are deleted on release if a file exists there.
        /// </summary>
        private string m_ddqPath;
        private string m_qpdPath;
        private CExUnitData m_unitData;
        private unsafe CQbase* m_qb;
        /// <summary>
        /// Stored by initialize. Only the value 0 causes the XML file to be deleted on release.
        /// </summary>
        private int m_command;
        /// <summary>
        /// Four connection records (supply, extract, outdoor, exhaust) filled by selectDuct and
        /// read into the URL. They are disposed in Dispose(true).
        /// </summary>
        private readonly CSelectedDucts m_ducts;
        private DuctType m_ductType;
        /// <summary>
        /// Queued statistics are flushed on release and by closeStatsDB, so initializeStatsDB must
        /// run before either.
        /// </summary>
        private BelviLixPluginStatistics.BelviLixPluginStatistics m_DBPluginStats;
        
        private void disposeManaged()
        {
            this.releaseResources();
        }

        /// <summary>
        /// The order is close, then destroy, then free the memory behind m_qb. The pointer is
        /// re-read before destroy, so a close that clears the field skips the last two steps.
        /// </summary>
        private unsafe void releaseResources()
        {
            CQbase* qbasePtr1;
            CQbase* qbasePtr2 = this.m_qb;
            if (qbasePtr2 != null)
            {
                Module1.closeQbase(qbasePtr2);
                qbasePtr1 = this.m_qb;
                if (qbasePtr1 != null)
                {
                    Module1.destroyQbase(qbasePtr1);
                    Module1.delete((void*)qbasePtr1);
                }
            }
            // File.Exists returns false for a null path, so these deletions are skipped when
            // initialize never assigned the paths.
            if (File.Exists(this.m_ddqPath))
            {
                StaticUtils.deleteDiskFile(this.m_ddqPath);
            }
            if (File.Exists(this.m_qpdPath))
            {
                StaticUtils.deleteDiskFile(this.m_qpdPath);
            }
            // For any nonzero command the file at m_xmlFilePath stays on disk, including a file
            // the user chose for import.
            if (this.m_command == 0 && File.Exists(this.m_xmlFilePath))
            {
                StaticUtils.deleteDiskFile(this.m_xmlFilePath);
            }
            this.m_DBPluginStats.FlushQueue();
        }

        /// <summary>
        /// Temp paths are set before the registry is read, so an XMLFilePath value from the
        /// registry can replace the temp path. Returns false, after showing a message, when
        /// required settings are missing or the random bytes cannot be produced.
        /// </summary>
        public bool initialize(int command)
        {
            this.m_command = command;
            this.m_xmlFilePath = StaticUtils.getTempFileName();
            this.m_ddqPath = StaticUtils.getTempFileName();
            this.m_qpdPath = StaticUtils.getTempFileName();            
            string path = Path.GetDirectoryName(this.GetType().Assembly.Location);
            // Family templates are looked up in a folder next to the plugin assembly.
            this.m_templateFolder = path + "\\FamilyTemplates";

            if (!this.readRegistrySettings())
            {
                
                System.Windows.Forms.MessageBox.Show("Registry settings missing", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            try
            {
                byte[] bytes = new byte[16];
                using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                {
                    rng.GetBytes(bytes);
                }
                // BitConverter writes each byte as two hex digits separated by dashes. For
                // example, bytes 0A FF give "0A-FF", which becomes "0AFF" below, so 16 bytes yield
                // 32 characters.
                string str3 = BitConverter.ToString(bytes);
                this.m_sessionID = str3;
                this.m_sessionID = str3.Replace("-", null);
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Exception in CMcConn::initialize SessionID:\n" + exception.Message, "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }            
            return true;
        }

        /// <summary>
        /// Email, Language and Password are optional, because their read results are ignored.
        /// ServerRootURL and StartPage are required, and the result of the TempFolder read is
        /// returned, so a missing TempFolder also fails. XMLFilePath is optional.
        /// </summary>
        public bool readRegistrySettings()
        {
            string keyName = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Solribex\\ExSelect\\Any Version\\General";

            StaticUtils.readStringFromRegistry(keyName, "Email", ref this.m_email);
            StaticUtils.readStringFromRegistry(keyName, "Language", ref this.m_language);
            StaticUtils.readStringFromRegistry(keyName, "Password", ref this.m_password);

            if (!StaticUtils.readStringFromRegistry(keyName, "ServerRootURL", ref this.m_serverRootUrl))
            {
                return false;
            }
            if (!StaticUtils.readStringFromRegistry(keyName, "StartPage", ref this.m_startPage))
            {
                return false;
            }
            StaticUtils.readStringFromRegistry(keyName, "XMLFilePath", ref this.m_xmlFilePath);
            return StaticUtils.readStringFromRegistry(keyName, "TempFolder", ref this.m_tempFolder);
        }

        /// <summary>
        /// Cancelling the input dialog returns false before any URL is built. Duct values that were
        /// not picked keep whatever m_ducts already held.
        /// </summary>
        public bool executeConfigurator(Autodesk.Revit.UI.UIDocument activeDocument)
        {            
            if (!this.getInputData(activeDocument))
            {
                return false;
            }
            // The start page is appended to the root as is, then parameters follow the "?". Email
            // and password are the only values URL-encoded. The rest (language, heat exchanger
            // type, two-decimal flow and pressure strings, hex session id) are inserted unchanged.
            string url = this.m_serverRootUrl + this.m_startPage + "?";
            url += "lang=";
            url += this.m_language;
            url += "&email=";
            url += WebUtility.UrlEncode(this.m_email);
            url += "&passw=";
            url += WebUtility.UrlEncode(this.m_password);
            url += "&hex=";
            url += this.m_unitData.hexType;
            url += "&supqv=";
            url += this.m_ducts.supply.flow_ls;
            url += "&supdp=";
            url += this.m_ducts.supply.pressureDrop_pa;
            url += "&exhqv=";
            url += this.m_ducts.exhaust.flow_ls;
            url += "&exhdp=";
            url += this.m_ducts.exhaust.pressureDrop_pa;
            url += "&outqv=";
            url += this.m_ducts.outdoor.flow_ls;
            url += "&outdp=";
            url += this.m_ducts.outdoor.pressureDrop_pa;
            url += "&extqv=";
            url += this.m_ducts.extract.flow_ls;
            url += "&extdp=";
            url += this.m_ducts.extract.pressureDrop_pa;
            url += "&mcsid=";
            url += this.m_sessionID;
            url += "&plugVers=";
            // Fixed plugin version value sent to the configurator.
            url += "201501";
            using (CExSelectDlg ex = new CExSelectDlg())
            {
                ex.setUrl(url);
                ex.ShowDialog();
                // Only Cancel counts as failure. Any other dialog result returns true.
                if (ex.DialogResult == DialogResult.Cancel)
                {
                    return false;
                }
                return true;
            }
        }
        
        /// <summary>
        /// Must follow executeConfigurator on the same initialized instance, because the server
        /// file name is the session id sent in that URL. The download overwrites m_xmlFilePath, and
        /// each failure shows a message and returns false.
        /// </summary>
        public bool getResultsFromConfigurator()
        {
            WebClient client = null;
            WebException exception = null;
            Exception exception2 = null;
            CXmlParser parser = null;
            string str = null;
            try
            {
                string address = this.m_serverRootUrl + this.m_tempFolder + this.m_sessionID;
                using (client = new WebClient())
                {
                    client.DownloadFile(address + ".xml", this.m_xmlFilePath);
                }
            }
            catch (WebException exception3)
            {
                exception = exception3;
                // A missing result file is told apart from other network errors only by the text
                // of the exception message. It is reported as no exported products.
                if (exception.Message.Contains("Not Found"))
                {
                    System.Windows.Forms.MessageBox.Show("No products were exported", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                    return false;
                }
                System.Windows.Forms.MessageBox.Show("Connection error:\n" + exception.Message, "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            catch (Exception exception4)
            {
                exception2 = exception4;
                System.Windows.Forms.MessageBox.Show("Exception in CMcConn::getResultsFromConfigurator:\n" + exception2.Message, "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            using (parser = new CXmlParser())
            {
                if (!parser.openXmlForRead(this.m_xmlFilePath))
                {
                    System.Windows.Forms.MessageBox.Show("File is not recognised, please use file generated by ExSelect", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                    return false;
                }
                parser.moveToRoot();
                // The document root element must be named with the expected local name. Any other
                // XML is rejected before data is read.
                if (!parser.navigator.LocalName.Equals("ExSelect"))
                {
                    System.Windows.Forms.MessageBox.Show("File is not recognised, please use file generated by ExSelect", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                    return false;
                }
                string s = string.Empty;
                str = string.Empty;
                parser.queryStringValue("//Error", ref str);
                // Any non-empty Error node aborts. A Warning only asks the user, and answering No
                // aborts.
                if (str != string.Empty)
                {
                    System.Windows.Forms.MessageBox.Show(str, "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                    return false;
                }
                parser.queryStringValue("//Warning", ref s);
                if ((s != string.Empty) && (System.Windows.Forms.MessageBox.Show(s + "\n\nContinue?", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.No))
                {
                    return false;
                }
                if (!this.m_unitData.readUnitData(parser))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The unit itself is loaded first, then each component, with m_unitData passed by
        /// reference to every call. Only a failure on the unit shows a message; a failing component
        /// returns false without one.
        /// </summary>
        public unsafe bool loadGraphicalPartData()
        {
            if (!this.m_unitData.loadGraphicalPartData(this.m_qb, ref this.m_unitData))
            {
                System.Windows.Forms.MessageBox.Show("Air handling unit creation failed", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            foreach (CExUnitData data in this.m_unitData.components)
            {
                if (!data.loadGraphicalPartData(this.m_qb, ref this.m_unitData))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Cancelling the file dialog returns false without a message. Unlike the download path, no
        /// Error or Warning nodes are checked.
        /// </summary>
        public bool selectImportFile()
        {
            CXmlParser parser = null;
            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.InitialDirectory = "c:\\";
            fileDlg.Filter = "xml files (*.xml)|*.xml";
            fileDlg.RestoreDirectory = true;
            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                // The path is replaced before validation, so even a rejected file becomes the
                // current XML path.
                this.m_xmlFilePath = fileDlg.FileName;
                using (parser = new CXmlParser())
                {
                    if (!parser.openXmlForRead(this.m_xmlFilePath))
                    {
                        System.Windows.Forms.MessageBox.Show("File is not recognised, please use file generated by ExSelect", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                        return false;
                    }
                    parser.moveToRoot();
                    if (!parser.navigator.LocalName.Equals("ExSelect"))
                    {
                        System.Windows.Forms.MessageBox.Show("File is not recognised, please use file generated by ExSelect", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                        return false;
                    }
                    if (!this.m_unitData.readUnitData(parser))
                    {
                        System.Windows.Forms.MessageBox.Show("File contains invalid data, please use file generated by ExSelect", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Family documents and elevation or section views are rejected with a message. Every other
        /// view type passes.
        /// </summary>
        public bool checkValidView(UIDocument doc)
        {            
            if (doc.Document.IsFamilyDocument)
            {
                System.Windows.Forms.MessageBox.Show("Command not allowed in family document", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            if ((doc.ActiveView.ViewType == ViewType.Elevation) || (doc.ActiveView.ViewType == ViewType.Section))
            {
                System.Windows.Forms.MessageBox.Show("This type of component cannot be placed in elevation or section view", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each duct connection of the unit is walked through its componentIds in order, forming a
        /// chain. The first component attaches to the unit connector at the connection position,
        /// and each later one attaches to a connector of the previous component. All placements
        /// share one transaction, so any failure rolls back every instance placed.
        /// </summary>
        private bool placeComponents(Autodesk.Revit.ApplicationServices.Application app, UIDocument uiDoc, FamilyInstance ahu, List<FamilySymbol> symbols)
        {
            bool placed = true;
            List<FamilyInstance> placedInstances = new List<FamilyInstance>();
            // Declared outside both loops, so once a vertical connector is seen every later
            // cooling unit in every connection is skipped too.
            bool coolingUnitVertical = false;
            using (Transaction transaction = new Transaction(uiDoc.Document, "Place components"))
            {
                transaction.Start();
                foreach (CAHUConnectionData ductConnection in m_unitData.ductConnections)
                {
                    CExConnectionData data = (CExConnectionData)ductConnection;
                    Connector newConnector = null;
                    foreach (string componentId in data.componentIds)
                    {
                        CExUnitData component = this.m_unitData.componentData(componentId);
                        // newConnector is null for the first component of a chain, so the unit's
                        // connector is found by position. After that the previous component's
                        // connector is reused.
                        Connector connector = newConnector ?? CAhuFamilyCreatorBase.getConnector(ahu, data.positionXYZ_mm);
                        if (connector == null)
                        {
                            placed = false;
                            break;
                        }
                        if (component.description == "Cooling unit")
                        {
                            // A connector counts as vertical when its Z axis points straight up or
                            // straight down.
                            if (connector.CoordinateSystem.BasisZ.Negate().IsAlmostEqualTo(XYZ.BasisZ) || connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ))
                            {
                                coolingUnitVertical = true;
                                continue;
                            }
                            if (coolingUnitVertical)
                            {
                                continue;
                            }
                        }
                        // Only the unit's own connector, with newConnector still null, gets a
                        // placeholder system, and only when it belongs to none.
                        if ((newConnector == null) && (connector.MEPSystem == null))
                        {
                            this.setDummySystem(uiDoc.Document, transaction, connector);
                        }
                        FamilySymbol componentSymbol = null;
                        // The symbol is matched by its name containing the component id. If
                        // several match, the last one wins.
                        foreach (FamilySymbol symbol in symbols)
                        {
                            if (symbol.Name.Contains(componentId))
                            {
                                componentSymbol = symbol;
                            }
                        }
                        try
                        {
                            bool alreadyPlaced = false;
                            FamilyInstance componentInstance = null;
                            // An instance already placed in this transaction with the same symbol
                            // name is reused. Reused instances are not rotated or moved again.
                            foreach (FamilyInstance placedInstance in placedInstances)
                            {
                                if (placedInstance.Symbol.Name.Equals(componentSymbol.Name))
                                {
                                    componentInstance = placedInstance;
                                    alreadyPlaced = true;
                                }
                            }
                            if (!alreadyPlaced)
                            {
                                componentSymbol.Activate();
                                // The new instance is placed at the connector origin on the unit's
                                // level. Regenerate makes its connectors available before they are
                                // searched by position.
                                componentInstance = uiDoc.Document.Create.NewFamilyInstance(connector.Origin, componentSymbol, uiDoc.Document.GetElement(ahu.LevelId), Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                                uiDoc.Document.Regenerate();
                                placedInstances.Add(componentInstance);
                            }
                            CExConnectionData componentConnection = null;
                            Connector target = null;
                            if (component.description == "Cooling unit")
                            {
                                // A cooling unit on an exhaust connection gets no target. On
                                // supply it uses its supply inlet, on outdoor its outdoor inlet,
                                // and any other type skips to the next component id.
                                if (data.connectionTypeId != ConnectionTypeId.CONN_EXHAUST)
                                {
                                    if (data.connectionTypeId == ConnectionTypeId.CONN_SUPPLY)
                                    {
                                        componentConnection = component.connectionDataByType(ConnectionTypeId.CONN_SUPPLY_IN);
                                    }
                                    if (data.connectionTypeId == ConnectionTypeId.CONN_OUTDOOR)
                                    {
                                        componentConnection = component.connectionDataByType(ConnectionTypeId.CONN_OUTDOOR_IN);
                                    }
                                    if (componentConnection == null)
                                    {
                                        continue;
                                    }
                                    target = CAhuFamilyCreatorBase.getConnector(componentInstance, componentConnection.positionXYZ_mm);
                                }
                            }
                            else
                            {
                                // Mapping for other components: supply to SUPPLY_IN, exhaust to
                                // EXHAUST_IN, extract to EXTRACT_OUT, and any remaining type to
                                // OUTDOOR_OUT.
                                if (data.connectionTypeId == ConnectionTypeId.CONN_SUPPLY)
                                {
                                    componentConnection = component.connectionDataByType(ConnectionTypeId.CONN_SUPPLY_IN);
                                }
                                else if (data.connectionTypeId == ConnectionTypeId.CONN_EXHAUST)
                                {
                                    componentConnection = component.connectionDataByType(ConnectionTypeId.CONN_EXHAUST_IN);
                                }
                                else if (data.connectionTypeId == ConnectionTypeId.CONN_EXTRACT)
                                {
                                    componentConnection = component.connectionDataByType(ConnectionTypeId.CONN_EXTRACT_OUT);
                                }
                                else
                                {
                                    componentConnection = component.connectionDataByType(ConnectionTypeId.CONN_OUTDOOR_OUT);
                                }
                                if (componentConnection == null)
                                {
                                    continue;
                                }
                                target = CAhuFamilyCreatorBase.getConnector(componentInstance, componentConnection.positionXYZ_mm);
                            }
                            if (!alreadyPlaced && (target != null))
                            {
                                if (!CInstanceCreator.rotateInstance(uiDoc.Document, connector, target))
                                {
                                    placed = false;
                                    break;
                                }
                                // The component is pushed away from the connector along its Z axis
                                // by componentDistance, converted from millimetres to Revit's
                                // feet. For example, 200 mm × 0.00328084 = 0.656 ft. The offset
                                // works out to direction × distance.
                                XYZ direction = connector.CoordinateSystem.BasisZ;
                                double distance = m_unitData.componentDistance * 0.00328084;
                                XYZ offset = connector.Origin.Add(direction.Multiply(distance)) - connector.Origin;
                                componentInstance.Location.Move(offset);
                            }
                            // Any failure to draw the duct between the connector and the target
                            // aborts the whole placement and triggers a rollback.
                            if (!this.drawDuct(uiDoc.Document, connector, target))
                            {
                                placed = false;
                                break;
                            }
                            // In a chain, the next attach point is a component connector facing
                            // opposite to the target with the same duct system type. If several
                            // match, the last wins; if none, the previous connector is kept.
                            if (data.componentIds.Count > 1)
                            {
                                foreach (Connector componentConnector in componentInstance.MEPModel.ConnectorManager.Connectors)
                                {
                                    if (componentConnector.CoordinateSystem.BasisZ.Negate().IsAlmostEqualTo(target.CoordinateSystem.BasisZ) && (componentConnector.DuctSystemType == target.DuctSystemType))
                                    {
                                        newConnector = componentConnector;
                                    }
                                }
                            }
                        }
                        catch (Autodesk.Revit.Exceptions.ArgumentNullException)
                        {
                            // A Revit ArgumentNullException from any step aborts the whole
                            // placement.
                            placed = false;
                            break;
                        }
                    }
                }
                if (placed)
                {
                    transaction.Commit();
                }
                else
                {
                    transaction.RollBack();
                }
            }
            return placed;
        }

        /// <summary>
        /// Returns false only when the dialog is cancelled. Ducts are then requested in a fixed
        /// order (supply, extract, outdoor, exhaust), and each prompt can be skipped with ESC.
        /// </summary>
        private bool getInputData(UIDocument activeDocument)
        {
            using (CInputDlg dlg = new CInputDlg())
            {
                if (dlg.ShowDialog() == DialogResult.Cancel)
                {
                    return false;
                }
                this.m_unitData.hexType = dlg.hexType();
                if (dlg.selectDucts)
                {
                    this.selectDuct(activeDocument, this.m_ducts.supply, "Select supply duct connection, press ESC to skip");
                    this.selectDuct(activeDocument, this.m_ducts.extract, "Select extract duct connection, press ESC to skip");
                    this.selectDuct(activeDocument, this.m_ducts.outdoor, "Select outdoor duct connection, press ESC to skip");
                    this.selectDuct(activeDocument, this.m_ducts.exhaust, "Select exhaust duct connection, press ESC to skip");
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true in every path. A skipped selection leaves the connection record unchanged.
        /// </summary>
        private bool selectDuct(Autodesk.Revit.UI.UIDocument activeDocument, CExConnectionData ductConnection, string text)
        {
            Element element;
            CSelection selection = null;
            CElementParameters parameters = null;
            using (selection = new CSelection(activeDocument))
            {
                selection.addFilter(BuiltInCategory.OST_DuctCurves);
                element = selection.selectElement(text);
                if (element == null)
                {
                    return true;
                }
                Duct duct = (Duct)element;
                double airflow = 0.0;
                double staticPressure = 0.0;
                using (parameters = new CElementParameters(element))
                {
                    // Airflow is read in litres per second. Static pressure comes from the shared
                    // configurator parameter, falling back to duct friction when that reads 0.0.
                    parameters.tryGetValue(BuiltInParameter.RBS_DUCT_FLOW_PARAM, ref airflow, DisplayUnitType.DUT_LITERS_PER_SECOND);
                    parameters.tryGetValue(CSharedParamId.CONFIGURATOR_STATIC_PRESSURE, ref staticPressure, DisplayUnitType.DUT_PASCALS);
                    if (staticPressure == 0.0)
                    {
                        parameters.tryGetValue(BuiltInParameter.RBS_FRICTION, ref staticPressure, DisplayUnitType.DUT_PASCALS);
                    }
                    // Values are stored as two-decimal strings. For example, 125.456 becomes
                    // "125.46".
                    ductConnection.flow_ls = airflow.ToString("0.00");
                    ductConnection.pressureDrop_pa = staticPressure.ToString("0.00");
                }
            }
            return true;
        }

        /// <summary>
        /// Only the first instance is inspected: one rectangular end connector selects rectangular
        /// duct types, otherwise round. An empty list means round.
        /// </summary>
        private List<MEPCurveType> getDuctSeriesList(Document doc, List<Autodesk.Revit.DB.Element> instances)
        {
            bool round = true;
            if (instances.Count > 0)
            {
                FamilyInstance instance = (FamilyInstance)instances[0];
                foreach (Connector connector in instance.MEPModel.ConnectorManager.Connectors)
                {
                    if ((connector.ConnectorType == ConnectorType.End) && (connector.Shape == ConnectorProfileType.Rectangular))
                    {
                        round = false;
                        break;
                    }
                }
            }
            List<MEPCurveType> elementList = null;
            using (Transaction transaction = new Transaction(doc, "Get duct series list"))
            {
                transaction.Start();
                elementList = CElementIter.ductTypes(doc, round, false);
                transaction.Commit();
            }
            return elementList;
        }

        /// <summary>
        /// Maps the connector to a system type and system name. Supply out becomes Supply Air,
        /// supply in becomes Outdoor Air, exhaust becomes Exhaust Air and return becomes Return
        /// Air. Existing elements are reused by name and missing ones created. Runs inside the
        /// transaction the caller already started, and returns true in every path.
        /// </summary>
        private bool setDummySystem(Document doc, Transaction transaction, Connector conn)
        {
            string str = null;
            string name = null;
            if (((conn.DuctSystemType == DuctSystemType.SupplyAir) && (conn.Direction == FlowDirectionType.Out)))
            {
                str = "Supply Air";
                name = "Mechanical Supply Air 0";
            }
            else
            {
                if ((conn.DuctSystemType == DuctSystemType.SupplyAir) && (conn.Direction == FlowDirectionType.In))
                {
                    str = "Outdoor Air";
                    name = "Mechanical Outdoor Air 0";
                }
                else
                {
                    if (conn.DuctSystemType == DuctSystemType.ExhaustAir)
                    {
                        str = "Exhaust Air";
                        name = "Mechanical Exhaust Air 0";
                    }
                    else
                    {
                        if (conn.DuctSystemType == DuctSystemType.ReturnAir)
                        {
                            str = "Return Air";
                            name = "Mechanical Return Air 0";
                        }
                    }
                }
            }
            MechanicalSystemType elementWithName = CElementIter.mechanicalSystemType(doc, str);
            if ((elementWithName == null) && ((elementWithName = MechanicalSystemType.Create(doc, conn.DuctSystemType, str)) == null))
            {
                return true;
            }
            MechanicalSystem system = CElementIter.mechanicalSystem(doc, conn.DuctSystemType, name);
            if ((system == null) && ((system = MechanicalSystem.Create(doc, elementWithName.Id, name)) == null))
            {
                return true;
            }
            // The connector is wrapped in a set because the system adds connectors as a set.
            ConnectorSet set = new ConnectorSet();
            set.Insert(conn);
            system.Add(set);
            return true;
        }

        private void initializeStatsDB()
        {
		    this.m_DBPluginStats = new BelviLixPluginStatistics.BelviLixPluginStatistics();
		    this.m_DBPluginStats.Initialize(TelemetryServer.Furesoe);
        }

        /// <summary>
        /// Queues one record per inserted product with the Revit and plugin versions. The records
        /// are sent when the queue is flushed.
        /// </summary>
        private void addInsertStats(UIDocument uiDoc, string productCode, string productVariantCode)
        {
		    PluginStats stats = new PluginStats();
		    stats.ManufacturerName = "ExSelect";
		    stats.Platform = "Revit";
		    stats.PlatformVersion = uiDoc.Application.Application.VersionNumber;
		    stats.PluginName = "Solribex Revit Plugin";
		    stats.PluginVersion = StaticUtils.getPluginVersion(this);
		    stats.ProductCode = productCode;
		    stats.VariantCode = productVariantCode;
		    this.m_DBPluginStats.AddInsertStats(stats);
        }

        private void closeStatsDB()
        {
		    this.m_DBPluginStats.FlushQueue();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // With disposing true, releaseResources runs through disposeManaged. The finally block
            // disposes m_ducts even after the early return or an exception. With disposing false,
            // only releaseResources runs.
            if (disposing)
            {
                try
                {
                    this.disposeManaged();
                    return;
                }
                finally
                {
                    this.m_ducts.Dispose();
                }
            }
            this.releaseResources();
        }

        /// <summary>
        /// Runs full disposal, then stops the runtime from finalizing this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
