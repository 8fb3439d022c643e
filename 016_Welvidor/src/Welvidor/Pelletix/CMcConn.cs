/*
 * Connects the Revit plugin to a web product configurator and turns its answer into placed
 * families. initialize must run first: it creates a random session id, reads the configurator URLs
 * from the registry and picks the temporary file paths that every later step uses.
 * executeWebConfigurator runs an external configurator program behind a modal wait dialog.
 * getResultsFromConfigurator downloads the session's result XML, unzips it when needed and stops
 * on reported errors. That result file then feeds createQpdFromResultXml, which writes a product
 * database, and createAndInstallFamily, which builds a family, places instances, sets their
 * parameters and records statistics. Dispose or uninitialize deletes the temp files and closes the
 * stats database.
 */
using System;
using System.IO;

using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Security.Cryptography;
using System.Xml.Linq;

using Microsoft.Win32;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using Welvidor.RevitCommonUtils;

namespace Welvidor.Pelletix
{
    /// <summary>
    /// Holds one configurator session. Create it, call initialize with a product category, and
    /// Dispose it when done so its temp files and stats database are released.
    /// </summary>
    public class CMcConn : IDisposable
    {
        /// <summary>
        /// Set by initialize to 32 hex digits made from 16 random bytes, and appended to the
        /// response URL to fetch this session's result.
        /// </summary>
        string m_sessionID;
        string m_productCategory;
        string m_templatePath;
        /// <summary>
        /// Fixed file beside the plugin assembly, passed to the family creator as DDQ/Filename.
        /// </summary>
        string m_ddqFilePath;
        /// <summary>
        /// Temp file that createQpdFromResultXml writes and the family-creator request names as
        /// QPD/Filename; uninitialize deletes it.
        /// </summary>
        string m_qpdFilePath;
        /// <summary>
        /// Result XML read by the parsing methods; getResultsFromConfigurator may repoint it to the
        /// downloaded file, which uninitialize then deletes.
        /// </summary>
        string m_resultXmlFilePath;
        /// <summary>
        /// Base configurator URL and the API URL the session result is downloaded from;
        /// readRegistry may replace both.
        /// </summary>
        string m_configuratorUrl;
        string m_configuratorResponceUrl;

        CPluginStats m_pluginStats;

        string m_currentCommand;
        public Updater m_updater;

        public CMcConn()
        {
            m_sessionID = null;
            m_productCategory = null;
            m_templatePath = null;
            m_ddqFilePath = null;
            m_qpdFilePath = null;
            m_resultXmlFilePath = null;
            // Defaults used when the registry holds no setting.
            m_configuratorUrl = "http://select.configurator.example/";
            m_configuratorResponceUrl = "http://iac.select.configurator.example/api/GetSessionProductXml/";

            m_pluginStats = new CPluginStats();
            // The updater executable is expected next to this assembly; the final true makes
            // Updater look the plugin id up under its Revit registry key.
            m_updater = new Updater(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\PluginUpdater.exe", "mcrev", "Quavevel Woods Revit plugin", "Quavevel Woods", true);
        }

        #region IDisposable Members
        /// <summary>
        /// Only the disposing path does any work, and the class has no finalizer, so cleanup
        /// happens only through Dispose or a direct uninitialize call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                uninitialize();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Stores the category, reads the URLs, builds the session id and fixes all file paths,
        /// then opens the stats database. It returns false only when the random bytes can't be
        /// produced, because readRegistry returns true in every case.
        /// </summary>
        public bool initialize(string category)
        {
            string tempDir;
            Exception ex = null;
            byte[] sessionBytes = null;
            m_productCategory = category;

            if (!readRegistry())
            {
                return false;
            }

            // Figure out the session id.
            try
            {
                // BitConverter turns the 16 bytes into text like "A1-0F-…" (47 characters);
                // dropping the dashes leaves 32 hex digits.
                sessionBytes = new byte[16];
                using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                {
                    rng.GetBytes(sessionBytes);
                }
                m_sessionID = BitConverter.ToString(sessionBytes);
                m_sessionID = m_sessionID.Replace("-", null);
            }
            catch (Exception e)
            {
                ex = e;
                MessageBox.Show(ex.Message, "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }

            // Templates and the DDQ file are looked up beside the plugin assembly, while the QPD
            // and result files get fresh temp names for each session.
            tempDir = Path.GetDirectoryName(GetType().Assembly.Location);
            m_templatePath = tempDir + "\\FamilyTemplates";
            m_ddqFilePath = tempDir + "\\MagiQpd.ddq";
            m_qpdFilePath = StaticUtils.getTempFileName();
            m_resultXmlFilePath = StaticUtils.getTempFileName();

            // Opened here and closed in uninitialize; createAndInstallFamily adds insert records
            // to it.
            m_pluginStats.initializeStatsDB();

            return true;
        }

        /// <summary>
        /// Serves as the disposing step of Dispose and can also be called directly.
        /// </summary>
        public void uninitialize()
        {
            StaticUtils.deleteDiskFile(m_qpdFilePath);
            StaticUtils.deleteDiskFile(m_resultXmlFilePath);
            m_pluginStats.closeStatsDB();
        }

        /// <summary>
        /// User settings are tried first. Because of the ||, a failed first read skips the second
        /// one, and if either read fails, both values are read again from the machine-wide key.
        /// </summary>
        public bool readRegistry()
        {
            if (!StaticUtils.readStringFromRegistry("HKEY_CURRENT_USER\\Software\\Quavevel Woods Group\\Quavevel Woods Revit plugin\\General\\Settings", "SelectConfiguratorURL", ref m_configuratorUrl) ||
                !StaticUtils.readStringFromRegistry("HKEY_CURRENT_USER\\Software\\Quavevel Woods Group\\Quavevel Woods Revit plugin\\General\\Settings", "SelectConfiguratorResponseURL", ref m_configuratorResponceUrl))
            {
                StaticUtils.readStringFromRegistry("HKEY_LOCAL_MACHINE\\Software\\Quavevel Woods Group\\Quavevel Woods Revit plugin\\General\\Settings", "SelectConfiguratorURL", ref m_configuratorUrl);
                StaticUtils.readStringFromRegistry("HKEY_LOCAL_MACHINE\\Software\\Quavevel Woods Group\\Quavevel Woods Revit plugin\\General\\Settings", "SelectConfiguratorResponseURL", ref m_configuratorResponceUrl);
            }
            return true;
        }

        /// <summary>
        /// Backslash-escapes double quotes so a URL or title stays a single quoted argument: Say
        /// "Hi" becomes Say \"Hi\". Null passes through, and the caller's string concatenation
        /// renders it as empty.
        /// </summary>
        static string escapeArgument(string value)
        {
            return value == null ? null : value.Replace("\"", "\\\"");
        }

        /// <summary>
        /// Starts the named configurator from the plugin folder with arguments like /command "url"
        /// "title" Continue, then blocks on a modal dialog tied to that process. It returns true
        /// for a non-zero exit code and false for zero or when the process can't be started.
        /// </summary>
        public bool executeWebConfigurator(string configuratorName, string command, string url, string title)
        {
            Process proc = null;
            CFakeDialog fakeDialog = null;
            string configuratorPath = null;
            Exception ex = null;

            proc = new Process();
            fakeDialog = new CFakeDialog();

            try
            {
                // Configurator path.
                configuratorPath = Path.GetDirectoryName(GetType().Assembly.Location);

                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.FileName = configuratorPath + "\\" + configuratorName;
                proc.StartInfo.Arguments = "/" + command + " \"" + escapeArgument(url) + "\" \"" + escapeArgument(title) + "\" Continue";
                // Exited is raised only when EnableRaisingEvents is set, and the handler is
                // attached before Start, so an early exit still reaches the dialog.
                proc.EnableRaisingEvents = true;
                proc.Exited += new EventHandler(fakeDialog.configuratorExited);
                proc.Start();
            }
            catch (Exception e)
            {
                // The normal disposal below is skipped on this path, so the dialog and the process
                // are disposed here.
                ex = e;
                MessageBox.Show("Process exception:\n" + ex.Message, "PelleTix Revit Plugin", MessageBoxButtons.OK);
                fakeDialog.Dispose();
                proc.Dispose();
                return false;
            }

            // ShowDialog blocks until the dialog closes. ExitCode is read afterwards and is only
            // available once the process has exited.
            fakeDialog.init(proc, configuratorName, title);
            fakeDialog.ShowDialog();

            // A zero exit code maps to false and any other code to true.
            bool result = proc.ExitCode == 0 ? false : true;
            fakeDialog.Dispose();
            proc.Dispose();
            return result;
        }

        /// <summary>
        /// Downloads this session's result XML to a temp file and unzips it when required. It
        /// returns false on a download failure, on any server-reported Error, or when the user
        /// declines a Warning.
        /// </summary>
        public bool getResultsFromConfigurator()
        {
            string queryUrl = null;
            string tempXmlfilePath = null;
            WebClient client = null;
            WebException webEx = null;
            Exception ex = null;
            CXmlParser xmlParser = null;
            string errorMsg, warningMsg;

            errorMsg = warningMsg = null;

            // URL where to get data from Configurator.
            queryUrl = m_configuratorResponceUrl + "?sessionID=" + m_sessionID;
            // For example, a response URL ".../GetSessionProductXml/" and session "A10F…" give
            // ".../GetSessionProductXml/?sessionID=A10F…".
            tempXmlfilePath = StaticUtils.getTempFileName();

            // Download the result xml file.
            try
            {
                using (client = new WebClient())
                {
                    client.DownloadFile(queryUrl, tempXmlfilePath);
                }
            }
            catch (WebException e)
            {
                webEx = e;

                // The match is on the exception's message text: a 400 response is reported as a
                // missing file, and any other wording is reported as a connection error.
                if (webEx.Message.Contains("(400) Bad Request"))
                {
                    MessageBox.Show("Requested file not found from server", "PelleTix Revit Plugin", MessageBoxButtons.OK);
                }
                else
                {
                    MessageBox.Show("Connection error:\n" + webEx.Message, "PelleTix Revit Plugin", MessageBoxButtons.OK);
                }
                return false;
            }
            catch (Exception e)
            {
                ex = e;
                MessageBox.Show("File download failed:\n" + ex.Message, "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }

            // The session id is hex, so XMLZIP can only come from the configured response URL. In
            // that case the download is a zip, and its belvilixdata.xml part is copied into the
            // session's result file.
            if (queryUrl.Contains("XMLZIP"))
            {
                if (!UnzipFile(tempXmlfilePath, "belvilixdata.xml", m_resultXmlFilePath))
                    return false;

                StaticUtils.deleteDiskFile(tempXmlfilePath);
            }
            else
            {
                // From here on, the result path points at the download itself.
                m_resultXmlFilePath = tempXmlfilePath;
            }

            // Check for error and warning.
            using (xmlParser = new CXmlParser())
            {
                // Open the the xml file for XPath query.
                if (!xmlParser.openXmlForRead(m_resultXmlFilePath))
                {
                    MessageBox.Show("Can't open XML document:\n" + xmlParser.errorDesc(), "PelleTix Revit Plugin", MessageBoxButtons.OK);
                    return false;
                }

                // Quaery if there is some error message available.
                errorMsg = warningMsg = string.Empty;
                // Any non-empty Error node aborts. An error containing "Could not import session"
                // aborts without a message box.
                xmlParser.queryStringValue("//Error", ref errorMsg);
                if (errorMsg != string.Empty)
                {
                    if (!errorMsg.Contains("Could not import session"))
                        MessageBox.Show(errorMsg, "PelleTix Revit Plugin", MessageBoxButtons.OK);
                    return false;
                }

                // Quaery if there is some warning message available.
                xmlParser.queryStringValue("//Warning", ref warningMsg);
                if (warningMsg != string.Empty)
                {
                    // Only answering No stops; Yes falls through to success.
                    if (MessageBox.Show(warningMsg + "\n\n" + "Continue?", "PelleTix Revit Plugin",
                       MessageBoxButtons.YesNo) == DialogResult.No)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the selected variant's class, product id and flow, which are required, plus six
        /// optional performance values. It then writes a CreateFamily request into xmlStream naming
        /// the class, product, QPD and DDQ files and template folder. Optional values absent from
        /// the XML leave the caller's ref arguments unchanged.
        /// </summary>
        public bool createXmlForFamilyCreator(ref Stream xmlStream, ref double flow, ref double coolingPower, ref double heatingPower,
                                                ref double coolingPressureDrop, ref double heatingPressureDrop, ref double coolingFlow, ref double heatingFlow)
        {
            CXmlParser xmlParser = null;
            string valueStr = null;
            string productCategory = null;
            string productId = null;

            using (xmlParser = new CXmlParser())
            {
                // Open the the xml file for XPath query.
                if (!xmlParser.openXmlForRead(m_resultXmlFilePath))
                {
                    MessageBox.Show("Can't open XML document:\n" + xmlParser.errorDesc(), "PelleTix Revit Plugin", MessageBoxButtons.OK);
                    return false;
                }

                // Get product category and select product.
                productCategory = productId = null;
                // The selected variant is the one with selected='1'. A missing Class, ProductID or
                // Qv fails the whole method before anything is written.
                if (!xmlParser.queryStringValue("//family/Class", ref productCategory) ||
                    !xmlParser.queryStringValue("//family/variant[@selected='1']/ProductID", ref productId) ||
                    !xmlParser.queryDoubleValue("//family/variant[@selected='1']/Qv", ref flow))
                {
                    MessageBox.Show("Product data missing from XML file", "PelleTix Revit Plugin", MessageBoxButtons.OK);
                    return false;
                }

                // valueStr is shared by the six reads, and each value is converted only when its
                // own query succeeds.
                valueStr = null;
                if (xmlParser.queryStringValue("//family/variant[@selected='1']/CnPh", ref valueStr))
                {
                    coolingPower = StaticUtils.StringToDouble(valueStr);
                }

                if (xmlParser.queryStringValue("//family/variant[@selected='1']/HnPh", ref valueStr))
                {
                    heatingPower = StaticUtils.StringToDouble(valueStr);
                }

                if (xmlParser.queryStringValue("//family/variant[@selected='1']/CnDp", ref valueStr))
                {
                    coolingPressureDrop = StaticUtils.StringToDouble(valueStr);
                }

                if (xmlParser.queryStringValue("//family/variant[@selected='1']/HnDp", ref valueStr))
                {
                    heatingPressureDrop = StaticUtils.StringToDouble(valueStr);
                }

                if (xmlParser.queryStringValue("//family/variant[@selected='1']/CnQv", ref valueStr))
                {
                    coolingFlow = StaticUtils.StringToDouble(valueStr);
                }

                if (xmlParser.queryStringValue("//family/variant[@selected='1']/HnQv", ref valueStr))
                {
                    heatingFlow = StaticUtils.StringToDouble(valueStr);
                }

                // The request fields are filled in only when the new CreateFamily document is
                // created.
                if (xmlParser.createXmlFile("CreateFamily"))
                {
                    xmlParser.insertStringValue("QPDClass/Name", productCategory);
                    xmlParser.insertStringValue("ProductID", productId);
                    xmlParser.insertStringValue("QPD/Filename", m_qpdFilePath);
                    xmlParser.insertStringValue("DDQ/Filename", m_ddqFilePath);
                    xmlParser.insertStringValue("TemplateFolder", m_templatePath);
                    xmlParser.insertStringValue("Application/Name", "PelleTixRevit");
                }

                // Save the xml file.
                if (!xmlParser.saveXmlStream(xmlStream))
                {
                    MessageBox.Show("Can't save XML stream:\n" + xmlParser.errorDesc(), "PelleTix Revit Plugin", MessageBoxButtons.OK);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the family of the selected beam from the product database, lets the user place
        /// its instances and writes the selected flow, power and pressure values on each of them.
        /// Cancelling the placement is not a failure.
        /// </summary>
        public bool createAndInstallFamily(UIDocument uiDoc, Autodesk.Revit.ApplicationServices.Application app)
        {
            // Receives the family-creator request and is handed to CPluginFamilyCreator.
            Stream xmlStream = new MemoryStream();
            FamilySymbol symbol = null;
            List<Element> instances = null;
            CXmlParser xmlParser = null;
            string productCode, productId;
            double flow, coolingPower, heatingPower, coolingPressureDrop, heatingPressureDrop, coolingFlow, heatingFlow;

            // Zero means "not supplied": values the XML lacks stay 0, and the parameter loop below
            // skips them.
            flow = coolingPower = heatingPower = coolingPressureDrop = heatingPressureDrop = coolingFlow = heatingFlow = 0.0;
            if (!createXmlForFamilyCreator(ref xmlStream, ref flow, ref coolingPower, ref heatingPower,
                                           ref coolingPressureDrop, ref heatingPressureDrop, ref coolingFlow, ref heatingFlow))
                return false;

            // The creator is disposed right after CreateFamily; only the returned symbol is kept.
            using (CPluginFamilyCreator familyCreator = new CPluginFamilyCreator(app, uiDoc.Document, xmlStream))
            {
                symbol = familyCreator.CreateFamily();
            }
            if (symbol == null)
            {
                MessageBox.Show("Family creation failed.", "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }

            // Placement is interactive and returns the elements the user actually placed.
            instances = new CInstanceCreator(app, uiDoc, symbol).placeInstances();
            if (instances.Count == 0)
                return true;

            // Revit requires a transaction for model changes; all parameter writes for all
            // instances commit together in this one.
            using (Transaction transaction = new Transaction(uiDoc.Document, "Set instance parameters"))
            {
                transaction.Start();
                foreach (Element instance in instances)
                {
                    // A value the selector left out (0) is not written; a parameter the family
                    // lacks is skipped.
                    using (CElementParameters elParams = new CElementParameters(instance))
                    {
                        if (flow > 0.0)
                            elParams.setValue(BuiltInParameter.RBS_DUCT_FLOW_PARAM, flow, DisplayUnitType.DUT_LITERS_PER_SECOND);
                        if (coolingPower > 0.0)
                            elParams.setValue(CSharedParamId.COOLING_LOAD, coolingPower, DisplayUnitType.DUT_WATTS);
                        if (heatingPower > 0.0)
                            elParams.setValue(CSharedParamId.HEATING_LOAD, heatingPower, DisplayUnitType.DUT_WATTS);
                        if (coolingFlow > 0.0)
                            elParams.setValue(CSharedParamId.COOLING_FLOW, coolingFlow, DisplayUnitType.DUT_LITERS_PER_SECOND);
                        if (heatingFlow > 0.0)
                            elParams.setValue(CSharedParamId.HEATING_FLOW, heatingFlow, DisplayUnitType.DUT_LITERS_PER_SECOND);
                        // One water pressure drop feeds both the total and the differential
                        // pressure parameters.
                        if (coolingPressureDrop > 0.0)
                        {
                            // For example, a CnDp of 1500 writes 1500 Pa to both cooling pressure
                            // parameters.
                            elParams.setValue(CSharedParamId.COOLING_TOTAL_PRESSURE, coolingPressureDrop, DisplayUnitType.DUT_PASCALS);
                            elParams.setValue(CSharedParamId.COOLING_DIFFERENTIAL_PRESSURE, coolingPressureDrop, DisplayUnitType.DUT_PASCALS);
                        }
                        if (heatingPressureDrop > 0.0)
                        {
                            elParams.setValue(CSharedParamId.HEATING_TOTAL_PRESSURE, heatingPressureDrop, DisplayUnitType.DUT_PASCALS);
                            elParams.setValue(CSharedParamId.HEATING_DIFFERENTIAL_PRESSURE, heatingPressureDrop, DisplayUnitType.DUT_PASCALS);
                        }
                    }
                }
                transaction.Commit();
            }

            // One insert record per placed beam: the product and its selected variant.
            productCode = productId = string.Empty;
            using (xmlParser = new CXmlParser())
            {
                if (xmlParser.openXmlForRead(m_resultXmlFilePath))
                {
                    xmlParser.queryStringValue("//family/ProductCode", ref productCode);
                    xmlParser.queryStringValue("//family/variant[@selected='1']/ProductID", ref productId);
                }
            }
            foreach (Element instance in instances)
                m_pluginStats.addInsertStats(uiDoc, productCode, productId);

            return true;
        }

        /// <summary>
        /// Writes the product database (the library's text form, read by QpdUtils.openQb) of the
        /// selected variant to m_qpdFilePath: the beam a box of its length, width and height, the
        /// supply air spigot on top, the cooling water connections at one end (and the heating
        /// ones when it heats), its product code as its parameter. Class, ProductID and the
        /// dimensions are required.
        /// </summary>
        public bool createQpdFromResultXml()
        {
            CXmlParser xmlParser = null;
            string partClass, productId, productCode;
            double length, width, height, ductSize, pipeSize;
            XElement connectors;

            // Nothing is written to m_qpdFilePath unless every required value is found.
            partClass = productId = productCode = null;
            length = width = height = ductSize = pipeSize = 0.0;
            using (xmlParser = new CXmlParser())
            {
                if (!xmlParser.openXmlForRead(m_resultXmlFilePath))
                {
                    MessageBox.Show("Can't open XML document:\n" + xmlParser.errorDesc(), "PelleTix Revit Plugin", MessageBoxButtons.OK);
                    return false;
                }

                // DuctD and PipeD are required as well; any missing value fails with one message.
                if (!xmlParser.queryStringValue("//family/Class", ref partClass) ||
                    !xmlParser.queryStringValue("//family/variant[@selected='1']/ProductID", ref productId) ||
                    !xmlParser.queryDoubleValue("//family/variant[@selected='1']/Length", ref length) ||
                    !xmlParser.queryDoubleValue("//family/variant[@selected='1']/Width", ref width) ||
                    !xmlParser.queryDoubleValue("//family/variant[@selected='1']/Height", ref height) ||
                    !xmlParser.queryDoubleValue("//family/variant[@selected='1']/DuctD", ref ductSize) ||
                    !xmlParser.queryDoubleValue("//family/variant[@selected='1']/PipeD", ref pipeSize))
                {
                    MessageBox.Show("Product dimensions missing from XML file", "PelleTix Revit Plugin", MessageBoxButtons.OK);
                    return false;
                }

                // productCode starts as the product id, so the product id is what remains unless
                // the ProductCode query fills a value.
                productCode = productId;
                xmlParser.queryStringValue("//family/ProductCode", ref productCode);

                // Worked example with length 2000, width 600 and height 200: the supply air spigot
                // sits at (1000,0,200) facing +z, and the cooling supply and return sit at
                // (0,-150,100) and (0,-75,100), both facing -x out of the x=0 end.
                connectors = new XElement("Connectors",
                    qpdConnector(1, "Hvac", "SupplyAir", ductSize, length / 2, 0, height, "0,0,1"),
                    qpdConnector(2, "Piping", "SupplyHydronic", pipeSize, 0, -width / 4, height / 2, "-1,0,0"),
                    qpdConnector(3, "Piping", "ReturnHydronic", pipeSize, 0, -width / 8, height / 2, "-1,0,0"));
                // The heating pair is added whenever a HnPh node exists, whatever its value. Using
                // the same numbers, they land at (0,75,100) and (0,150,100), mirroring the cooling
                // pair on the +y side.
                if (xmlParser.navigatorToElement("//family/variant[@selected='1']/HnPh") != null)
                {
                    connectors.Add(qpdConnector(4, "Piping", "SupplyHydronic", pipeSize, 0, width / 8, height / 2, "-1,0,0"));
                    connectors.Add(qpdConnector(5, "Piping", "ReturnHydronic", pipeSize, 0, width / 4, height / 2, "-1,0,0"));
                }
            }

            try
            {
                // The class attribute is the enum name of the id that partClassNameToId returns.
                // The box profile runs (0,-w/2,0), (L,-w/2,0), (L,w/2,0), (0,w/2,0) with the
                // height as its thickness. Save replaces any existing content of m_qpdFilePath.
                new XElement("ProductDatabase",
                    new XElement("Product",
                        new XAttribute("class", ((CQpd.partClassId)QpdUtils.partClassNameToId(partClass)).ToString()),
                        new XAttribute("id", productId),
                        new XElement("DuctSize", new XAttribute("width", StaticUtils.DoubleToString(ductSize)), new XAttribute("height", "0")),
                        new XElement("Dimensions", new XAttribute("width", StaticUtils.DoubleToString(width)), new XAttribute("height", StaticUtils.DoubleToString(height)),
                            new XAttribute("length", StaticUtils.DoubleToString(length))),
                        new XElement("Geometry",
                            new XElement("QMDBox", new XAttribute("id", "10"), new XAttribute("Normal", "0,0,1"), new XAttribute("ExclutionThikness", StaticUtils.DoubleToString(height)),
                                new XAttribute("ProfilePointArray", qpdPoints(0, -width / 2, 0) + ";" + qpdPoints(length, -width / 2, 0) + ";" + qpdPoints(length, width / 2, 0) + ";" + qpdPoints(0, width / 2, 0)))),
                        connectors,
                        new XElement("Parameters", new XElement("Parameter", new XAttribute("name", "ProductCode"), productCode)))).Save(m_qpdFilePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't create product database:\n" + ex.Message, "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Formats a point as "x,y,z", converting each coordinate with StaticUtils.DoubleToString.
        /// </summary>
        static string qpdPoints(double x, double y, double z)
        {
            return StaticUtils.DoubleToString(x) + "," + StaticUtils.DoubleToString(y) + "," + StaticUtils.DoubleToString(z);
        }

        /// <summary>
        /// Every connector is round. The direction is passed through as a ready-made "x,y,z"
        /// string, while the origin is formatted here.
        /// </summary>
        static XElement qpdConnector(int id, string domain, string system, double diameter, double x, double y, double z, string direction)
        {
            return new XElement("Connector", new XAttribute("id", id), new XAttribute("domain", domain), new XAttribute("system", system),
                new XAttribute("shape", "Round"), new XAttribute("diameter", StaticUtils.DoubleToString(diameter)),
                new XAttribute("origin", qpdPoints(x, y, z)), new XAttribute("direction", direction));
        }

        public string sessionID()
        {
            return m_sessionID;
        }

        public string productCategory()
        {
            return m_productCategory;
        }

        /// <summary>
        /// Rejects family documents and elevation or section views with a message. The caller is
        /// expected to check this before placing components.
        /// </summary>
        public bool checkValidView(UIDocument uiDoc)
        {
            if (uiDoc.Document.IsFamilyDocument)
            {
                MessageBox.Show("Command not allowed in family document", "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }

            if (uiDoc.ActiveView.ViewType == ViewType.Elevation || uiDoc.ActiveView.ViewType == ViewType.Section)
            {
                MessageBox.Show("This type of component cannot be placed in elevation or section view", "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the matching part of a zip package into fileNameToSave. It returns false when the
        /// package can't be read or no part matches.
        /// </summary>
        public bool UnzipFile(string zipFileName, string fileNameToExtract, string fileNameToSave)
        {
            FileStream os = null;

            // The output file is created before the package is opened, so it exists, possibly
            // empty, even when extraction fails.
            os = System.IO.File.Create(fileNameToSave);

            bool valueFounded = false;
            System.IO.Packaging.Package pkg = null;

            try
            {
                // open serialization archive (read-only)
                pkg = System.IO.Packaging.Package.Open(zipFileName, FileMode.Open, FileAccess.Read);

                // enumerate zip parts (files)
                foreach (System.IO.Packaging.PackagePart part in pkg.GetParts())
                {
                    // Matching is by substring of the part URI, so every part whose path contains
                    // the name is copied, one after another, into the same output.
                    if (part.Uri.ToString().Contains(fileNameToExtract))
                    {
                        valueFounded = true;
                        System.IO.Stream source = part.GetStream();
                        source.CopyTo(os);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Could not extract zip file", "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }
            finally
            {
                // Runs on every path, including the error return, so both the package and the
                // output file are closed.
                if (pkg != null)
                    ((IDisposable)pkg).Dispose();

                os.Close();
            }

            if (valueFounded == false)
            {
                MessageBox.Show("Product data not found from zip file", "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }

            return true;
        }
        #region properties
        public string configuratorResponceUrl
        {
            get
            {
                return m_configuratorResponceUrl;
            }
        }

        public string configuratorUrl
        {
            get
            {
                return m_configuratorUrl;
            }
        }

        public string currentCommand
        {
            get
            {
                return m_currentCommand;
            }
            set
            {
                m_currentCommand = value;
            }
        }
        #endregion
    }
}
