/*
 * Runs the cooling beam add-in against a local Server on a free port. The constructor starts the
 * server and writes the registry values the plug-in reads so that they point at it. Dispose stops
 * the server, clears PELLETIX_PICK and disposes the RegistrySettings. Answering runs an action
 * while a WinForms Idle handler records and closes the plug-in's message boxes and passes URL
 * dialogs to a callback. Tests either run CExtCoolingBeam.Execute whole or drive CMcConn and
 * CMcConnAcon step by step after queueing pick points. They then read the placed instances, their
 * parameters and the statistics the server received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using Servers;
using Welvidor.Pelletix;
using Welvidor.RevitCommonUtils;
using Xunit;
using Stats = BelviLixPluginStatistics.BelviLixPluginStatistics;

namespace Security.Tests
{
    /// <summary>
    /// The PelleTix add-in (016): its manifest, and "Cooling beam" against the server replacement,
    /// the selector stand-in (the user's pick in PELLETIX_PICK) and the updater stand-in, with the
    /// settings written as the installation does (the installed plug-in is version 1.0.0.0).
    /// </summary>
    [Collection("Host picks")]
    public class PelleTixTests : IClassFixture<SharedParameterSetting>, IDisposable
    {
        /// <summary>
        /// Per-user key holding the selector, response and DXF addresses that the plug-in reads.
        /// </summary>
        private const string SettingsKey = @"HKEY_CURRENT_USER\Software\Quavevel Woods Group\Quavevel Woods Revit plugin\General\Settings";
        /// <summary>
        /// The update gate compares the GUID stored here; one test overwrites it with a different
        /// GUID.
        /// </summary>
        private const string GuidKey = @"HKEY_LOCAL_MACHINE\Software\Welvidor Oy\Plugins\ForRevit\Quavevel Woods";
        private const string UpdaterKey = @"HKEY_LOCAL_MACHINE\Software\Welvidor Oy\Plugins\Updater";
        private const string CurrentGuid = "{2F6C1B7E-4A8D-4C39-9E15-7B0D3A6F2C81}";
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts from the values the
        /// constructor writes.
        /// </summary>
        private readonly RegistrySettings settings = new RegistrySettings();
        private readonly Server server;
        private readonly string url;

        public PelleTixTests()
        {
            int port = Ports.Free();
            url = "http://127.0.0.1:" + port;
            server = new Server(port);
            server.Start();
            // The trailing slash matters because configuratorUrl is joined directly with
            // "belvilix?SessionID=..." later on.
            settings.Set(SettingsKey, "SelectConfiguratorURL", url + "/pelletix/");
            settings.Set(SettingsKey, "SelectConfiguratorResponseURL", url + "/pelletix/api/GetSessionProductXml/");
            settings.Set(SettingsKey, "DXF_FileURL", null);
            settings.Set(GuidKey, "CurrentGuid", CurrentGuid);
            settings.Set(UpdaterKey, "UpdateServerURL", url + "/updates/");
            // Statistics go to the same server, so a test can read them back from /stats/insert.
            settings.Set(Stats.SettingsKey, "Live", url + "/stats/");
        }

        public void Dispose()
        {
            server.Dispose();
            Environment.SetEnvironmentVariable("PELLETIX_PICK", null);
            settings.Dispose();
        }

        /// <summary>
        /// Runs the action as the user would answer the add-in's windows: each PelleTix message box
        /// is recorded and closed with the answer; each URL dialog is handed to the user.
        /// </summary>
        private static List<string> Answering(System.Action action, DialogResult answer = DialogResult.OK, Action<CAconOpenUrlDlg> user = null)
        {
            // Idle fires many times while a form stays open; seen makes sure each form is handled
            // only once.
            var shown = new List<string>();
            var seen = new HashSet<Form>();
            EventHandler idle = (s, e) =>
            {
                // OpenForms is copied first because closing a form changes that collection during
                // the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Visible || !seen.Add(form)) continue;
                    // Only message boxes with the plug-in's caption are answered. Their text comes
                    // by reflection from the non-public field msgbox_text.
                    if (form.GetType().Name == "MessageBoxForm" && form.Text == "PelleTix Revit Plugin")
                    {
                        shown.Add(form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form) as string);
                        // DialogResult is set before Close so the code that showed the box
                        // receives this answer.
                        form.DialogResult = answer;
                        form.Close();
                    }
                    else if (form is CAconOpenUrlDlg dialog && user != null)
                        user(dialog);
                }
            };
            // Idle fires only while a message loop runs, such as inside a modal dialog. The
            // handler is removed in finally so it cannot reach later tests.
            Application.Idle += idle;
            try { action(); }
            finally { Application.Idle -= idle; }
            return shown;
        }

        /// <summary>The user's export in the selector: the session's page opened and a beam exported.</summary>
        private void Export(string session, string productId)
        {
            using (var client = new WebClient())
            {
                // The session page is parsed as XML, and its Export attribute is a URL. Requesting
                // that URL with ProductID appended records the export for the session; a null
                // productId only opens the page.
                XElement page = XElement.Parse(client.DownloadString(url + "/pelletix/belvilix?SessionID=" + session + "&ProductCategory=FAM_CHBM"));
                if (productId != null) client.DownloadString((string)page.Attribute("Export") + "&ProductID=" + productId);
            }
        }

        [Fact]
        public void TheManifestNamesTheCoolingBeamCommand()
        {
            string folder = Path.GetDirectoryName(typeof(CExtCoolingBeam).Assembly.Location);
            XElement addIn = XElement.Load(Path.Combine(folder, "PelleTix.addin")).Element("AddIn");
            Assert.Equal("Command", (string)addIn.Attribute("Type"));
            // The manifest's assembly is loaded by path, and its FullClassName must resolve
            // (throwOnError true) to an IExternalCommand.
            Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, (string)addIn.Element("Assembly")));
            Assert.True(typeof(IExternalCommand).IsAssignableFrom(assembly.GetType((string)addIn.Element("FullClassName"), true)));
        }

        private static UIApplication NewProject()
        {
            var uiApplication = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            // Activate makes the new project the ActiveUIDocument, which the command and CMcConn
            // read.
            uiApplication.Activate(uiApplication.Application.NewProjectDocument(string.Empty));
            return uiApplication;
        }

        private static double Value(Element e, CSharedParamId id, DisplayUnitType unit)
        {
            // The value starts as NaN and stays NaN when the parameter is absent, which the
            // zipped-answer test checks. Rounding to 6 decimals lets converted values be compared
            // exactly.
            double value = double.NaN;
            CElementParameters.tryGetValue(e, id, ref value, unit);
            return Math.Round(value, 6);
        }

        [Fact]
        public void TheBeamPickedInTheSelectorIsPlacedWithItsValues()
        {
            Environment.SetEnvironmentVariable("PELLETIX_PICK", "PTX-HALO-600-2400");
            UIApplication uiApplication = NewProject();
            // PendingPoints is static and shared between tests, so it is cleared first. The two
            // queued points give the two placed beams checked below.
            Autodesk.Revit.UI.Selection.Selection.PendingPoints.Clear();
            Autodesk.Revit.UI.Selection.Selection.PendingPoints.Enqueue(new XYZ(10, 5, 0));
            Autodesk.Revit.UI.Selection.Selection.PendingPoints.Enqueue(new XYZ(20, 5, 0));
            string message = null;
            Result result = Result.Failed;
            // An empty result means no plug-in message box appeared during the command.
            Assert.Empty(Answering(() => result = new CExtCoolingBeam().Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet())));
            Assert.Equal(Result.Succeeded, result);

            Document doc = uiApplication.ActiveUIDocument.Document;
            List<FamilyInstance> beams = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
            // Positions are compared as strings, in collector order, so XYZ values match at the
            // precision ToString prints.
            Assert.Equal(new[] { new XYZ(10, 5, 0), new XYZ(20, 5, 0) }.Select(p => p.ToString()), beams.Select(b => ((LocationPoint)b.Location).Point.ToString()));
            foreach (FamilyInstance beam in beams)
            {
                Assert.Equal("PTX-HALO-600-2400", beam.Symbol.Family.Name);
                Assert.Equal((int)BuiltInCategory.OST_DuctTerminal, beam.Category.Id.IntegerValue);
                Assert.Equal(5, beam.MEPModel.ConnectorManager.Connectors.Size);
                Assert.Equal("PTX-HALO", beam.LookupParameter("ProductCode").AsString());
                // The six values per beam are cooling and heating load in W, then cooling and
                // heating total and differential pressure in Pa.
                Assert.Equal(new double[] { 1180, 910, 11200, 11200, 7400, 7400 }, new[] { CSharedParamId.COOLING_LOAD, CSharedParamId.HEATING_LOAD }.Select(id => Value(beam, id, DisplayUnitType.DUT_WATTS))
                    .Concat(new[] { CSharedParamId.COOLING_TOTAL_PRESSURE, CSharedParamId.COOLING_DIFFERENTIAL_PRESSURE, CSharedParamId.HEATING_TOTAL_PRESSURE, CSharedParamId.HEATING_DIFFERENTIAL_PRESSURE }
                        .Select(id => Value(beam, id, DisplayUnitType.DUT_PASCALS))));
                Assert.Equal(new[] { 0.141, 0.022 }, new[] { CSharedParamId.COOLING_FLOW, CSharedParamId.HEATING_FLOW }.Select(id => Value(beam, id, DisplayUnitType.DUT_LITERS_PER_SECOND)));
                double flow = 0;
                // The built-in duct flow of each beam must read 45 L/s.
                Assert.True(CElementParameters.tryGetValue(beam, BuiltInParameter.RBS_DUCT_FLOW_PARAM, ref flow, DisplayUnitType.DUT_LITERS_PER_SECOND));
                Assert.Equal(45, Math.Round(flow, 6));
            }
            // One statistics record a placed beam, flushed when the command ends.
            using (var client = new WebClient())
            {
                // Exactly two records must arrive, one for each placed beam, each joining the
                // product code and the variant code.
                var records = XElement.Parse(client.DownloadString(url + "/stats/insert")).Elements("PluginStats").ToList();
                Assert.Equal(2, records.Count);
                Assert.All(records, r => Assert.Equal("PTX-HALO/PTX-HALO-600-2400", (string)r.Element("ProductCode") + "/" + (string)r.Element("VariantCode")));
            }
        }

        [Fact]
        public void TheZippedAnswerIsUnpackedAndABeamWithoutHeatingGetsNoHeatingSide()
        {
            // Pointing the response URL at the ZIP endpoint makes the plug-in fetch a zipped
            // answer, which must be unpacked to get the product XML.
            settings.Set(SettingsKey, "SelectConfiguratorResponseURL", url + "/pelletix/api/GetSessionProductXMLZIP/");
            UIApplication uiApplication = NewProject();
            Autodesk.Revit.UI.Selection.Selection.PendingPoints.Clear();
            Autodesk.Revit.UI.Selection.Selection.PendingPoints.Enqueue(new XYZ(3, 4, 0));
            using (var conn = new CMcConn())
            {
                // The steps follow the command's order: initialize the session, record the user's
                // export on the server, fetch the results, build the qpd, then create and place
                // the family.
                conn.initialize("FAM_CHBM");
                Export(conn.sessionID(), "PTX-LINEA-300-1800");
                Assert.Empty(Answering(() =>
                {
                    Assert.True(conn.getResultsFromConfigurator());
                    Assert.True(conn.createQpdFromResultXml());
                    Assert.True(conn.createAndInstallFamily(uiApplication.ActiveUIDocument, uiApplication.Application));
                }));
            }
            FamilyInstance beam = new FilteredElementCollector(uiApplication.ActiveUIDocument.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
            Assert.Equal("PTX-LINEA-300-1800", beam.Symbol.Family.Name);
            Assert.Equal(3, beam.MEPModel.ConnectorManager.Connectors.Size);
            Assert.Equal(540, Value(beam, CSharedParamId.COOLING_LOAD, DisplayUnitType.DUT_WATTS));
            // NaN shows the beam has no heating load value at all.
            Assert.True(double.IsNaN(Value(beam, CSharedParamId.HEATING_LOAD, DisplayUnitType.DUT_WATTS)));
        }

        [Fact]
        public void NoExportedBeamStopsTheCommand()
        {
            // "none" as the pick makes the selector export nothing.
            Environment.SetEnvironmentVariable("PELLETIX_PICK", "none");
            using (var conn = new CMcConn())
            {
                conn.initialize("FAM_CHBM");
                // Nothing asked of the server yet: it answers 400, which the plug-in reports.
                Assert.Equal(new[] { "Requested file not found from server" }, Answering(() => Assert.False(conn.getResultsFromConfigurator())));
                // The user leaves the selector without export.
                Assert.Empty(Answering(() => Assert.False(conn.executeWebConfigurator("PelleTixMagi_x64.exe", "ChilledBeam",
                    conn.configuratorUrl + "belvilix?SessionID=" + conn.sessionID() + "&ProductCategory=FAM_CHBM", "PelleTix Revit Plugin"))));
                // The session is known now but exported nothing: the answer's Error stops silently.
                Assert.Empty(Answering(() => Assert.False(conn.getResultsFromConfigurator())));
            }
        }

        [Fact]
        public void AnOutOfDatePluginIsStoppedByTheUpdateGate()
        {
            // A GUID other than CurrentGuid makes the installed plug-in look out of date to the
            // update check.
            settings.Set(GuidKey, "CurrentGuid", "{9A3E5D20-1C7B-4F64-8B2A-5E9C0D4F7A13}");
            Environment.SetEnvironmentVariable("PELLETIX_PICK", "PTX-HALO-600-1200");
            UIApplication uiApplication = NewProject();
            string message = null;
            Result result = Result.Succeeded;
            TextWriter console = Console.Out;
            var requests = new StringWriter();
            // Console output goes into a synchronized writer, which serializes writes from several
            // threads. The asserts below search that text for the requests the server saw.
            Console.SetOut(TextWriter.Synchronized(requests));
            try
            {
                Assert.Empty(Answering(() => result = new CExtCoolingBeam().Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet())));
            }
            finally { Console.SetOut(console); }
            Assert.Equal(Result.Failed, result);
            // The update check must be requested and the selector never contacted, so the command
            // stops before any configurator traffic.
            Assert.Contains("GET /updates/mcrev?plugin=Quavevel%20Woods%20Revit%20plugin", requests.ToString());
            Assert.DoesNotContain("/pelletix/", requests.ToString());
        }

        [Fact]
        public void TheDxfAddressGivenInTheDialogIsDownloadedAndOfferedNextTime()
        {
            // A unique temp folder keeps runs apart; it is deleted in finally.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string dxf = Path.Combine(Directory.CreateDirectory(folder).FullName, "beam.dxf");
            File.WriteAllText(dxf, "0\nSECTION\n2\nENTITIES\n0\nENDSEC\n0\nEOF\n");
            var offered = new List<string>();
            try
            {
                using (var acon = new CMcConnAcon())
                {
                    // CMcConnAcon is initialized with "QUAVEVEL_ACON_URL" before it is prompted.
                    acon.initialize("QUAVEVEL_ACON_URL");
                    Assert.Empty(Answering(() => Assert.True(acon.promptForUrl()), user: dialog =>
                    {
                        offered.Add(dialog.getUrl());
                        // Spaces are put around the address typed into the dialog. The next offer
                        // is expected without them, so the stored address must be trimmed.
                        dialog.Controls.OfType<TextBox>().Single().Text = " " + new Uri(dxf).AbsoluteUri + " ";
                        dialog.AcceptButton.PerformClick();
                    }));
                    Assert.Empty(Answering(() => Assert.True(acon.downloadFile())));
                    // The file is downloaded into StaticUtils.getTempPath() under its own name and
                    // must match the source byte for byte.
                    Assert.Equal(File.ReadAllText(dxf), File.ReadAllText(StaticUtils.getTempPath() + "\\beam.dxf"));

                    // Cancelling the second prompt makes promptForUrl return false. Its text box
                    // shows the address given the first time.
                    Assert.Empty(Answering(() => Assert.False(acon.promptForUrl()), user: dialog =>
                    {
                        offered.Add(dialog.Controls.OfType<TextBox>().Single().Text);
                        dialog.CancelButton.PerformClick();
                    }));
                }
                Assert.Equal(new[] { "http://", new Uri(dxf).AbsoluteUri }, offered);
            }
            finally { Directory.Delete(folder, true); }
        }
    }
}
