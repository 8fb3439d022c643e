/*
 * Runs the add-in's startup and its unit commands against a local HTTP server that each test
 * starts on a port that was free when the test object was built. The constructor points the
 * add-in's registry settings and statistics address at that server. Dispose restores those
 * settings and deletes the export files the test wrote. A command is driven either step by step or
 * end to end through CExtImportFile.Execute. The step order is initialize, then
 * executeConfigurator and getResultsFromConfigurator or selectImportFile, then openDatabase and
 * loadGraphicalPartData, then Dispose. Any step that may show a dialog is wrapped in User.While,
 * and results are checked through private fields read by reflection and through what the server
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using Servers;
using Welvidor.Solribex;
using Xunit;
using Stats = BelviLixPluginStatistics.BelviLixPluginStatistics;

namespace Security.Tests
{
    /// <summary>
    /// The Solribex add-in (008): its application on the UI stand-in, and its two commands on the
    /// ExSelect route of the server replacement. The dialogs are answered as a user would, from
    /// outside the code (<see cref="User"/>). The ExSelect page shows in a browser that has no
    /// engine here, so the test exports the unit from the page in the user's place. The user
    /// answers every dialog of the process and the picks are the host's, so these tests run alone.
    /// </summary>
    [Collection("Solribex")]
    public class SolribexTests : IDisposable, IClassFixture<SharedParameterSetting>
    {
        /// <summary>
        /// The add-in's server settings are written under this machine-wide key.
        /// </summary>
        private const string SettingsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Solribex\ExSelect\Any Version\General";
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own port
        /// and its own saved settings.
        /// </summary>
        private readonly int port = Ports.Free();
        private readonly RegistrySettings settings = new RegistrySettings();
        private readonly string url;
        private readonly List<string> files = new List<string>();

        public SolribexTests()
        {
            url = "http://127.0.0.1:" + port + "/";
            // StartPage and TempFolder are relative to ServerRootURL. Statistics go to the stats
            // path on the same server, which the placement test reads back.
            settings.Set(SettingsKey, "ServerRootURL", url);
            settings.Set(SettingsKey, "StartPage", "exselect/start");
            settings.Set(SettingsKey, "TempFolder", "exselect/tmp/");
            settings.Set(Stats.SettingsKey, "Furesoe", url + "stats/");
        }

        public void Dispose()
        {
            // Registry values are put back before the files are deleted.
            settings.Dispose();
            foreach (string file in files) File.Delete(file);
        }

        /// <summary>
        /// Reads a private instance field by name. A wrong name makes GetField return null, and the
        /// call then throws.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        private string ExSelectFile(string xml)
        {
            // The path is recorded before the file is written, so Dispose deletes it even when a
            // later step of the test fails.
            string path = Path.GetTempFileName() + ".xml";
            files.Add(path);
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>A new project with a rectangular and a round duct type, as the host's project templates have.</summary>
        private static Document ProjectWithDuctTypes()
        {
            Document doc = StandInDocument.NewProject();
            foreach (ConnectorProfileType shape in new[] { ConnectorProfileType.Rectangular, ConnectorProfileType.Round })
                doc.AddElement(new DuctType(doc) { Shape = shape }).Name = shape + " Duct";
            return doc;
        }

        /// <summary>An export of unit SRX-08-R (its database on the server) with the connections given.</summary>
        private string Export(string connections) =>
            "<ExSelect><UnitId>SRX-08-R</UnitId><UnitCode>SRX08R</UnitCode><UnitItemCode>SRX-08-R-A</UnitItemCode>" +
            "<ModelDatabaseFileUrl>" + url + "exselect/db/SRX-08-R.qpd</ModelDatabaseFileUrl>" + connections + "</ExSelect>";

        /// <summary>A duct in the project, with its airflow (l/s) and friction (Pa) as the user's design gives them.</summary>
        private static Duct AddDuct(Document doc, double flow, double friction)
        {
            // Creates a 10-foot duct along X on the active view's level, with no system or type
            // given.
            Duct duct = MEPCurve.Create<Duct>(doc, ElementId.InvalidElementId, ElementId.InvalidElementId, doc.ActiveView.GenLevel.Id, XYZ.Zero, new XYZ(10, 0, 0));
            // Flow and friction are stored in internal units, converted from l/s and Pa.
            duct.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM).Set(UnitUtils.ConvertToInternalUnits(flow, DisplayUnitType.DUT_LITERS_PER_SECOND));
            duct.get_Parameter(BuiltInParameter.RBS_FRICTION).Set(UnitUtils.ConvertToInternalUnits(friction, DisplayUnitType.DUT_PASCALS));
            return duct;
        }

        /// <summary>
        /// The user at the screen while an action runs: in the input dialog chooses the rotary heat
        /// exchanger, ticks "Select duct connections" when asked and picks the ducts given (Esc for
        /// the rest); in the ExSelect dialog exports the unit (through <see cref="Export"/>) and
        /// presses OK; in the file dialog opens the file given; reads and closes message boxes.
        /// </summary>
        private sealed class User
        {
            public bool SelectDucts;
            /// <summary>
            /// Picks are queued only when the input dialog is answered, so they are waiting for the
            /// duct picks that the command asks for after that dialog.
            /// </summary>
            public ElementId[] Picks = new ElementId[0];
            public System.Action Export;
            public string File;
            public readonly List<string> Messages = new List<string>();

            /// <summary>
            /// Walks the control tree depth first, yielding each control before its children.
            /// </summary>
            private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

            /// <summary>
            /// First throws when no control of that type has the name.
            /// </summary>
            private static T Find<T>(Form form, string name) where T : Control => All(form).OfType<T>().First(c => c.Name == name);

            private void Answer(Form form)
            {
                // Forms are told apart by type name, so dialogs are matched without referencing
                // their types; any other form is left open.
                switch (form.GetType().Name)
                {
                    case "CInputDlg":
                        Find<RadioButton>(form, "m_radioRotary").Checked = true;
                        Find<CheckBox>(form, "m_selectDucts").Checked = SelectDucts;
                        // Picks go in before OK, so they are queued when the command asks for
                        // ducts after the dialog closes.
                        foreach (ElementId pick in Picks) Autodesk.Revit.UI.Selection.Selection.PendingPicks.Enqueue(pick);
                        Find<Button>(form, "m_buttonOK").PerformClick();
                        break;
                    case "CExSelectDlg":
                        // The export is done before OK, as a user exports on the page before
                        // confirming.
                        Export();
                        Find<Button>(form, "m_buttonOK").PerformClick();
                        break;
                    case "DialogForm":
                        // The file name box is the plain ComboBox whose text is still empty; the
                        // exact type check skips subclasses.
                        All(form).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == string.Empty).Text = File;
                        All(form).OfType<Button>().First(b => b.Text == "Open").PerformClick();
                        break;
                    case "MessageBoxForm":
                        // The text comes from a private field of the message box form. The lock
                        // guards the list, which the test thread reads after While returns.
                        lock (Messages) Messages.Add(form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form) as string);
                        form.Close();
                        break;
                }
            }

            /// <summary>
            /// Runs action on the calling thread while a background thread answers dialogs. The
            /// finally sets the stop flag and joins that thread even when action throws, so no
            /// answering thread outlives the call.
            /// </summary>
            public void While(System.Action action)
            {
                bool done = false;
                var answered = new HashSet<Form>();
                var user = new Thread(() =>
                {
                    // The volatile read and write make the stop flag, set by the calling thread,
                    // visible here.
                    while (!Volatile.Read(ref done))
                    {
                        Thread.Sleep(50);
                        Form[] forms;
                        // Enumerating OpenForms can throw if a form opens or closes meanwhile;
                        // that round is skipped and retried 50 ms later.
                        try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
                        catch (InvalidOperationException) { continue; }
                        // HashSet.Add returns false for a form already seen, so each form is
                        // answered once; BeginInvoke runs Answer on the thread that owns the form.
                        foreach (Form form in forms.Where(f => f.IsHandleCreated && f.Visible && answered.Add(f)))
                            form.BeginInvoke(new System.Action(() => Answer(form)));
                    }
                }) { IsBackground = true };
                user.Start();
                try { action(); }
                finally { Volatile.Write(ref done, true); user.Join(); }
            }
        }

        [Fact]
        public void TheApplicationAddsItsPulldownWithBothCommands()
        {
            var app = new UIControlledApplication(new UIApplication(StandInDocument.NewProject().Application));

            // OnStartup builds the ribbon on the given application, where the panel is then found
            // by name on the AddIns tab.
            Assert.Equal(Result.Succeeded, new CAppSolribex().OnStartup(app));

            RibbonPanel panel = app.GetRibbonPanels(Tab.AddIns).Single(p => p.Name == "Solribex");
            PulldownButton pulldown = Assert.IsType<PulldownButton>(Assert.Single(panel.Items));
            Assert.Equal("Air Handling Unit", pulldown.Name);
            Assert.NotNull(pulldown.ToolTipImage);
            Assert.NotNull(pulldown.LargeImage);
            PushButton[] buttons = pulldown.Items.Cast<PushButton>().ToArray();
            Assert.Equal(new[] { "Add unit using ExSelect plugin", "Add unit from local file" }, buttons.Select(b => b.Name));
            // ClassName holds the full type name of each command within the add-in's assembly.
            Assert.Equal(new[] { "Welvidor.Solribex.CExtAddUnit", "Welvidor.Solribex.CExtImportFile" }, buttons.Select(b => b.ClassName));
            foreach (PushButton button in buttons)
            {
                Assert.Equal(typeof(CAppSolribex).Assembly.Location, button.AssemblyName);
                // GetType returns null for an unknown name, and IsAssignableFrom(null) is false,
                // so a misspelt class name fails here.
                Assert.True(typeof(IExternalCommand).IsAssignableFrom(typeof(CAppSolribex).Assembly.GetType(button.ClassName)));
                Assert.NotNull(button.Image);
            }
            Assert.Equal(Result.Succeeded, new CAppSolribex().OnShutdown(app));
        }

        [Fact]
        public void TheUnitSelectedInExSelectIsReadAndItsDatabaseDownloaded()
        {
            using (var server = new Server(port))
            {
                server.Start();
                Document doc = StandInDocument.NewProject();
                var uiDoc = new UIDocument(doc);
                // The supply duct carries 500 l/s at 80 Pa friction; these are the values the
                // user's pick passes on.
                Duct supply = AddDuct(doc, 500, 80);
                var conn = new CMcConn();
                Assert.True(conn.checkValidView(uiDoc));
                Assert.True(conn.initialize(0));
                var ducts = Field<CSelectedDucts>(conn, "m_ducts");
                string sessionId = Field<string>(conn, "m_sessionID");
                // The session id is 32 uppercase hexadecimal characters, and the page request
                // passes it back as mcsid.
                Assert.Matches("^[0-9A-F]{32}$", sessionId);
                // What the user does on the ExSelect page: selects the unit for the picked duct's values and exports it.
                var user = new User { SelectDucts = true, Picks = new[] { supply.Id } };
                // The request carries the exchanger type chosen in the dialog and the picked
                // duct's flow and pressure drop, as the page would send them.
                user.Export = () =>
                {
                    using (var client = new WebClient())
                        client.DownloadString(url + "exselect/start?hex=" + Field<CExUnitData>(conn, "m_unitData").hexType +
                            "&supqv=" + ducts.supply.flow_ls + "&supdp=" + ducts.supply.pressureDrop_pa + "&mcsid=" + sessionId);
                };
                bool configured = false, read = false;

                // Each step gets its own While because each may show dialogs. They run in order:
                // configuration before reading the results.
                user.While(() => configured = conn.executeConfigurator(uiDoc));
                user.While(() => read = conn.getResultsFromConfigurator());

                Assert.True(configured);
                Assert.True(read);
                Assert.Empty(user.Messages);
                // Flow and pressure are formatted to two decimals in the current culture, so a
                // comma separator is turned into a point before comparing.
                Assert.Equal("500.00", ducts.supply.flow_ls.Replace(',', '.'));
                Assert.Equal("80.00", ducts.supply.pressureDrop_pa.Replace(',', '.'));
                Assert.Equal("0.00", ducts.extract.flow_ls);
                var unit = Field<CExUnitData>(conn, "m_unitData");
                Assert.Equal("rotary", unit.hexType);
                Assert.Equal("SRX-08-R", unit.productId);
                Assert.Equal(url + "exselect/db/SRX-08-R.qpd", unit.databaseFileUrl);
                Assert.Equal(new[] { "supply", "extract", "outdoor", "exhaust" }, unit.ductConnections.Select(c => c.systemType));
                // These values come from the server's answer and lack the two decimals of the duct
                // values.
                Assert.Equal("500", unit.ductConnections[0].flow_ls);
                Assert.Equal("80", unit.ductConnections[0].pressureDrop_pa);
                CExUnitData silencer = Assert.Single(unit.components);
                Assert.Equal(new[] { "SL-08", "1", "AXW" }, new[] { silencer.productId, silencer.blockId, silencer.qpdClass });
                // connectionHasComponent finds the silencer on the supply connection by its
                // product id.
                Assert.True(unit.connectionHasComponent(ConnectionTypeId.CONN_SUPPLY, "SL-08"));

                // The database named by databaseFileUrl is opened, and loading its graphical data
                // then fills the connection points checked below.
                Assert.True(conn.openDatabase());
                Assert.True(conn.loadGraphicalPartData());

                // The database's points, ids offset by side, sizes from their model parameters.
                Assert.Equal(new[] { "41", "52", "23", "34" }, unit.ductConnections.Select(c => c.connectionId));
                Assert.Equal("2400,900,975", unit.ductConnections[0].position_mm);
                Assert.Equal("600,300,0", unit.ductConnections[0].dimension_mm);
                Assert.Equal(new[] { "SL-08", "supply:500:CONN_SUPPLY_IN", "supply:500:CONN_SUPPLY_OUT" },
                    new[] { silencer.description }.Concat(silencer.ductConnections.Cast<CExConnectionData>().Select(c => c.systemType + ":" + c.flow_ls + ":" + c.connectionTypeId)));
                // The paths are read before Dispose so the test can check that the files at all
                // three are gone afterwards.
                string qpd = Field<string>(conn, "m_qpdPath"), ddq = Field<string>(conn, "m_ddqPath"), xml = Field<string>(conn, "m_xmlFilePath");
                conn.Dispose();
                Assert.False(File.Exists(qpd) || File.Exists(ddq) || File.Exists(xml));
            }
        }

        [Fact]
        public void TheImportedUnitIsPlacedWithItsSilencerOnADuct()
        {
            using (var server = new Server(port))
            {
                server.Start();
                Document doc = ProjectWithDuctTypes();
                var uiApplication = new UIApplication(doc.Application);
                // Activating the document makes it the one the command works on.
                uiApplication.Activate(doc);
                var user = new User
                {
                    File = ExSelectFile(Export("<ExternalComponentDistance>1500</ExternalComponentDistance>" +
                        "<Supply><Airflow>620</Airflow><Pressure>150</Pressure><ExternalComponentID>SL-08</ExternalComponentID></Supply>" +
                        "<Extract><Airflow>600</Airflow></Extract><Outdoor><Airflow>620</Airflow></Outdoor><Exhaust><Airflow>600</Airflow></Exhaust>")),
                };
                // The unit's insertion point, taken when the command asks for one.
                Autodesk.Revit.UI.Selection.Selection.PendingPoints.Enqueue(new XYZ(10, 20, 0));
                string message = string.Empty;
                Result result = Result.Failed;

                user.While(() => result = new CExtImportFile().Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet()));

                // Message box texts and the command's message are joined, so any text fails the
                // check and shows what it said.
                Assert.Equal(string.Empty, string.Join("|", user.Messages) + message);
                Assert.Equal(Result.Succeeded, result);
                FamilyInstance[] instances = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToArray();
                FamilyInstance unit = instances.Single(i => i.Symbol.Family.Name == "SRX-08-R");
                FamilyInstance silencer = instances.Single(i => i.Symbol.Family.Name == "SL-08");
                Assert.True(((LocationPoint)unit.Location).Point.IsAlmostEqualTo(new XYZ(10, 20, 0)));
                // The supply connector sits at the insertion point plus the database position
                // 2400,900,975 mm converted to feet: 2400 / 304.8 ≈ 7.874, so x ≈ 17.874.
                Connector supply = unit.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Single(c => c.Origin.IsAlmostEqualTo(new XYZ(10 + 2400 / 304.8, 20 + 900 / 304.8, 975 / 304.8)));
                Duct duct = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Duct)).Cast<Duct>());
                Connector[] ends = duct.ConnectorManager.Connectors.Cast<Connector>().ToArray();
                // The single duct joins the unit's supply connector at one end and the silencer's
                // inlet at the other.
                Assert.True(ends[0].IsConnectedTo(supply));
                Connector inlet = ends[1].AllRefs.Cast<Connector>().Single();
                Assert.Same(silencer, inlet.Owner);
                // The silencer inlet is 1500 mm, about 4.921 ft, from the supply connector, which
                // matches the export's component distance.
                Assert.Equal(1500 / 304.8, inlet.Origin.DistanceTo(supply.Origin), 6);
                // The duct takes the 600 mm width from the supply connection's 600 by 300 size.
                Assert.Equal(600 / 304.8, duct.Width, 6);
                Assert.NotNull(supply.MEPSystem);
                using (var client = new WebClient())
                {
                    // The server's stats page lists the inserts it recorded. Exactly one came from
                    // this placement, with its product and variant taken from UnitCode and
                    // UnitItemCode.
                    XElement insert = Assert.Single(XElement.Parse(client.DownloadString(url + "stats/insert")).Elements("PluginStats"));
                    Assert.Equal(new[] { "SRX08R", "SRX-08-R-A" }, new[] { (string)insert.Element("ProductCode"), (string)insert.Element("VariantCode") });
                }
            }
        }

        [Fact]
        public void AnErrorInTheAnswerStopsTheCommandWithItsText()
        {
            using (var server = new Server(port))
            {
                server.Start();
                Document doc = StandInDocument.NewProject();
                var conn = new CMcConn();
                Assert.True(conn.initialize(0));
                var user = new User();
                // The page is asked for 2000 l/s, which the server answers with an error instead
                // of a unit.
                user.Export = () =>
                {
                    using (var client = new WebClient())
                        client.DownloadString(url + "exselect/start?supqv=2000&mcsid=" + Field<string>(conn, "m_sessionID"));
                };
                bool read = true;

                // An assert inside the action still ends the answering thread, because While stops
                // that thread in a finally.
                user.While(() => Assert.True(conn.executeConfigurator(new UIDocument(doc))));
                user.While(() => read = conn.getResultsFromConfigurator());

                Assert.False(read);
                // The server's error text is shown in a message box, and reading the results
                // returns false.
                Assert.Equal("No unit carries an airflow of 2000 l/s", Assert.Single(user.Messages));
                conn.Dispose();
            }
        }

        [Fact]
        public void AConnectionWithoutAirflowIsLeftOutOfTheImportedUnitUntilItsDatabaseGivesIt()
        {
            using (var server = new Server(port))
            {
                server.Start();
                var conn = new CMcConn();
                Assert.True(conn.initialize(1));
                var user = new User
                {
                    File = ExSelectFile(Export("<ExternalComponentDistance>2</ExternalComponentDistance>" +
                        "<Supply><Airflow>300</Airflow><ExternalComponentID>SL-08</ExternalComponentID><ExternalComponentID>CU-08</ExternalComponentID></Supply>" +
                        "<Extract><Pressure>90</Pressure></Extract>" +
                        "<Outdoor><Airflow>300</Airflow><ExternalComponentID>CU-08</ExternalComponentID></Outdoor>" +
                        "<Exhaust><Airflow>280</Airflow></Exhaust>")),
                };
                bool selected = false;

                user.While(() => selected = conn.selectImportFile());

                Assert.True(selected);
                var unit = Field<CExUnitData>(conn, "m_unitData");
                // Extract has a pressure but no airflow, so it is left out; the other three keep
                // their order from the file.
                Assert.Equal(new[] { "supply", "outdoor", "exhaust" }, unit.ductConnections.Select(c => c.systemType));
                // CU-08, listed under both supply and outdoor, appears only once, with block id 2
                // after SL-08's 1.
                Assert.Equal(new[] { "SL-08:1", "CU-08:2" }, unit.components.Select(c => c.productId + ":" + c.blockId));
                Assert.Equal(1300, unit.componentDistance);
                Assert.True(conn.openDatabase());
                bool loaded = true;

                // Loading may show dialogs, so it also runs inside While.
                user.While(() => loaded = conn.loadGraphicalPartData());

                // The unit's extract point is in the database: it becomes a connection without
                // airflow. The cooling unit isn't, which stops the command.
                CExConnectionData extract = unit.connectionDataByType(ConnectionTypeId.CONN_EXTRACT);
                Assert.Equal(new[] { "extract", "0.00", "2400,300,975" }, new[] { extract.systemType, extract.flow_ls, extract.position_mm });
                Assert.False(loaded);
                // The stop on the missing cooling unit shows no message box.
                Assert.Empty(user.Messages);
                conn.Dispose();
                // The user's chosen export file stays after Dispose.
                Assert.True(File.Exists(user.File));
            }
        }

        [Fact]
        public void AFileThatIsNotAnExSelectExportIsRefused()
        {
            // No server is started for this test.
            var uiApplication = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            uiApplication.Activate(uiApplication.Application.NewProjectDocument(string.Empty));
            var user = new User { File = ExSelectFile("<Unit><UnitId>SRX-04-C</UnitId></Unit>") };
            string message = string.Empty;
            Result result = Result.Succeeded;

            user.While(() => result = new CExtImportFile().Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet()));

            Assert.Equal(Result.Failed, result);
            // The reason goes to a message box, not to the command's message.
            Assert.Equal(string.Empty, message);
            Assert.Equal("File is not recognised, please use file generated by ExSelect", Assert.Single(user.Messages));
        }
    }

    /// <summary>
    /// The collection runs alongside no other, because User answers every dialog of the process and
    /// the pick and point queues are static.
    /// </summary>
    [CollectionDefinition("Solribex", DisableParallelization = true)]
    public class SolribexCollection
    {
    }
}
