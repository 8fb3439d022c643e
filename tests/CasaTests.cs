/*
 * Tests the Casa add-in, referenced under the extern alias Casa and imported by type aliases: its
 * ribbon, the CMcConn steps of "Add Casa unit" against a local Server on a per-test free port, and
 * the command failing without its registry settings. The constructor points the add-in's settings
 * at that port and copies the family templates and Magiqpd.ddq next to the loaded assembly.
 * Dismissing runs an action while a background thread records and closes message boxes, and tests
 * assert on what it returns. Private CMcConn fields are read by reflection to find the files it
 * wrote.
 */
extern alias Casa;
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
using Autodesk.Revit.UI;
using Microsoft.Win32;
using Servers;
using Xunit;
using CAppCasa = Casa::Welvidor.Zenrilix.CAppCasa;
using CExtAddCasaUnit = Casa::Welvidor.Zenrilix.CExtAddCasaUnit;
using CMcConn = Casa::Welvidor.Zenrilix.CMcConn;
using Stats = BelviLixPluginStatistics.BelviLixPluginStatistics;

namespace Security.Tests
{
    /// <summary>
    /// The Casa add-in (003): its application on the UI stand-in, and "Add Casa unit" on the server
    /// replacement's answers. The configurator dialog waits for a page that Mono's WebBrowser never
    /// loads, so the steps after it run from the same CMcConn, the test exporting the unit as the
    /// page's form would. Alone, so that the message boxes it closes are its own.
    /// </summary>
    [Collection("Casa")]
    public class CasaTests : IDisposable, IClassFixture<SharedParameterSetting>
    {
        /// <summary>
        /// This HKEY_LOCAL_MACHINE key holds the add-in's settings; RegistrySettings sets values in
        /// it for each test.
        /// </summary>
        private const string SettingsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Zenrilix\Casa Revit Plugin\General\Settings";
        private readonly int port = Ports.Free();
        private readonly RegistrySettings settings = new RegistrySettings();
        private readonly string url;

        public CasaTests()
        {
            // All four URLs point at the same local server under different paths: the
            // configurator, its response, its database and the statistics.
            url = "http://127.0.0.1:" + port;
            settings.Set(SettingsKey, "ConfiguratorUrl", url + "/casa/");
            settings.Set(SettingsKey, "ConfiguratorResponseUrl", url + "/casa/resp/");
            settings.Set(SettingsKey, "ConfiguratorDatabaseUrl", url + "/casa/db/");
            settings.Set(Stats.SettingsKey, "Prod", url + "/stats/");
            // The add-in reads the dictionary and the templates beside itself; the test runner may
            // load it from a shadow copy of the build folder.
            Assembly addIn = typeof(CMcConn).Assembly;
            // CodeBase gives the build folder and Location the folder the assembly was loaded
            // from. When both are the same folder, every file already exists and nothing is
            // copied.
            string built = Path.GetDirectoryName(new Uri(addIn.CodeBase).LocalPath), beside = Path.GetDirectoryName(addIn.Location);
            Directory.CreateDirectory(Path.Combine(beside, "FamilyTemplates"));
            // Substring(built.Length + 1) strips the build folder and its separator, so
            // built\FamilyTemplates\a.rft becomes FamilyTemplates\a.rft beside the loaded copy.
            // Existing files are skipped, so later test instances don't fail on File.Copy.
            foreach (string file in Directory.GetFiles(Path.Combine(built, "FamilyTemplates")).Append(Path.Combine(built, "Magiqpd.ddq")))
                if (!File.Exists(Path.Combine(beside, file.Substring(built.Length + 1))))
                    File.Copy(file, Path.Combine(beside, file.Substring(built.Length + 1)));
        }

        public void Dispose() => settings.Dispose();

        /// <summary>
        /// This reads a private instance field by name. If no such field exists, GetField returns
        /// null and the call throws.
        /// </summary>
        private static T Field<T>(CMcConn conn, string name) =>
            (T)typeof(CMcConn).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(conn);

        /// <summary>Closes the message boxes shown while the action runs, as a user would, and returns their captions and texts.</summary>
        private static List<string> Dismissing(System.Action action)
        {
            var shown = new List<string>();
            bool done = false;
            // The closer polls every 50 ms until done is set. Enumerating OpenForms can throw
            // InvalidOperationException when forms open or close meanwhile; that round is skipped
            // and retried.
            var closer = new Thread(() =>
            {
                while (!Volatile.Read(ref done))
                {
                    Thread.Sleep(50);
                    Form[] forms;
                    try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
                    catch (InvalidOperationException) { continue; }
                    foreach (Form form in forms.Where(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated))
                    {
                        string text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string;
                        // A form may be seen again before its queued Close runs, so each
                        // caption-and-text pair is recorded once. The lock guards the list while
                        // the test thread may also be reading it.
                        lock (shown) if (!shown.Contains(form.Text + ": " + text)) shown.Add(form.Text + ": " + text);
                        // BeginInvoke queues Close on the thread that owns the form instead of
                        // closing it from the polling thread.
                        form.BeginInvoke(new System.Action(form.Close));
                    }
                }
            }) { IsBackground = true };
            closer.Start();
            try { action(); }
            finally { Volatile.Write(ref done, true); closer.Join(); }
            return shown;
        }

        [Fact]
        public void TheApplicationAddsItsPanelAndButton()
        {
            var app = new UIControlledApplication(new UIApplication(StandInDocument.NewProject().Application));

            Assert.Equal(Result.Succeeded, new CAppCasa().OnStartup(app));

            RibbonPanel panel = app.GetRibbonPanels(Tab.AddIns).Single(p => p.Name == "Casa");
            PushButton button = Assert.IsType<PushButton>(Assert.Single(panel.Items));
            Assert.Equal("Add Casa unit", button.Name);
            Assert.Equal("Welvidor.Zenrilix.CExtAddCasaUnit", button.ClassName);
            Assert.Equal(typeof(CAppCasa).Assembly.Location, button.AssemblyName);
            Assert.NotNull(typeof(CAppCasa).Assembly.GetType(button.ClassName));
            Assert.NotNull(button.Image);
            Assert.NotNull(button.LargeImage);
            Assert.NotNull(button.ToolTipImage);
            Assert.Equal(Result.Succeeded, new CAppCasa().OnShutdown(app));
        }

        [Fact]
        public void TheConfiguredUnitIsDownloadedCreatedPlacedAndCounted()
        {
            using (var server = new Server(port))
            {
                server.Start();
                Document doc = StandInDocument.NewProject();
                var conn = new CMcConn(doc.Application, new UIDocument(doc));
                // initialize must succeed first, because it sets the session id used in the export
                // request below.
                Assert.True(conn.initialize());
                // What the configurator page's form sends when the user configures a unit.
                using (var client = new WebClient())
                    client.DownloadString(url + "/casa/export?mcsid=" + Field<string>(conn, "m_sessionId") + "&unit=W4&side=L");

                MemoryStream stream = null;
                // No message box may appear during these steps. stream is assigned inside the
                // lambda and used after it.
                Assert.Empty(Dismissing(() =>
                {
                    Assert.True(conn.getUnitData());
                    Assert.True(conn.getDatabaseName());
                    Assert.True(conn.getDatabase());
                    // The private XML builder is called with the product id, and the request it
                    // returns is checked below.
                    stream = (MemoryStream)typeof(CMcConn).GetMethod("createXmlForFamilyCreator", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(conn, new object[] { "CASA-W4" });
                }));

                Assert.Equal("CASA-W4", (string)XElement.Load(Field<string>(conn, "m_unitXmlFilePath")).Element("Unit").Element("ProductID"));
                string qpd = Field<string>(conn, "m_qpdFilePath");
                // The downloaded QPD file must list the product by its id attribute.
                Assert.Contains(XElement.Load(qpd).Elements("Product"), p => (string)p.Attribute("id") == "CASA-W4");
                XElement request = XElement.Load(stream);
                Assert.Equal("dFanType", (string)request.Element("QPDClass").Element("Name"));
                Assert.Equal("CASA-W4", (string)request.Element("ProductID"));
                // The request names the same QPD file, an existing DDQ file and an existing
                // template folder.
                Assert.Equal(qpd, (string)request.Element("QPD").Element("Filename"));
                Assert.True(File.Exists((string)request.Element("DDQ").Element("Filename")));
                Assert.True(Directory.Exists((string)request.Element("TemplateFolder")));

                // The user picks one point, then presses Esc.
                Autodesk.Revit.UI.Selection.Selection.PendingPoints.Clear();
                // One point is queued for the pick prompt, so exactly one instance is placed
                // there.
                Autodesk.Revit.UI.Selection.Selection.PendingPoints.Enqueue(new XYZ(10, 5, 0));
                Assert.Empty(Dismissing(() => Assert.True(conn.createAndInstallFamily())));
                FamilyInstance unit = Assert.IsType<FamilyInstance>(Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).ToElements()));
                Assert.Equal("CASA-W4", unit.Symbol.Family.Name);
                Assert.Equal("W4", unit.LookupParameter("ProductCode").AsString());
                Assert.True(new XYZ(10, 5, 0).IsAlmostEqualTo(((LocationPoint)unit.Location).Point));
                conn.deleteTempFiles();
                // deleteTempFiles removes the downloaded QPD file.
                Assert.False(File.Exists(qpd));
                using (var client = new WebClient())
                {
                    // Nothing is sent to the statistics server before Dispose.
                    Assert.DoesNotContain("CASA-W4", client.DownloadString(url + "/stats/insert"));
                    conn.Dispose();
                    XElement record = XElement.Parse(client.DownloadString(url + "/stats/insert")).Elements("PluginStats").Single();
                    Assert.Equal("W4", (string)record.Element("ProductCode"));
                    // The variant joins the unit and side from the export request: W4 and L give
                    // "W4-L".
                    Assert.Equal("W4-L", (string)record.Element("VariantCode"));
                    Assert.Equal("CASA Revit Plugin", (string)record.Element("PluginName"));
                }
            }
        }

        [Fact]
        public void AUnitTheServerDoesNotKnowStopsTheCommandWithAMessage()
        {
            using (var server = new Server(port))
            {
                server.Start();
                Document doc = StandInDocument.NewProject();
                var conn = new CMcConn(doc.Application, new UIDocument(doc));
                Assert.True(conn.initialize());
                // downloaded starts true, so the false asserted below can only come from
                // getUnitData.
                bool downloaded = true;

                // No export was requested for this session, so the server has no unit data to
                // return.
                List<string> shown = Dismissing(() => downloaded = conn.getUnitData());

                Assert.False(downloaded);
                Assert.Equal("Zenrilix Revit Plugin: Cannot get XML document from the server.\nPlease try again.", Assert.Single(shown));
            }
        }

        [Fact]
        public void WithoutItsRegistrySettingsTheCommandFails()
        {
            // ConfiguratorDatabaseUrl is set to null, while the other settings from the
            // constructor stay.
            settings.Set(SettingsKey, "ConfiguratorDatabaseUrl", null);
            var uiApplication = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            uiApplication.Activate(uiApplication.Application.NewProjectDocument(string.Empty));
            string message = string.Empty;
            Result result = Result.Succeeded;

            List<string> shown = Dismissing(() => result = new CExtAddCasaUnit().Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet()));

            Assert.Equal(Result.Failed, result);
            // The command reports the failure only through the message box, so the returned
            // message stays empty.
            Assert.Equal(string.Empty, message);
            Assert.Equal("Zenrilix Revit Plugin: Can not find registry settings. Please, try to reinstall CASA Revit plugin.", Assert.Single(shown));
        }
    }

    /// <summary>
    /// Test classes marked [Collection("Casa")] share this definition, and DisableParallelization
    /// keeps them from running alongside any other collection.
    /// </summary>
    [CollectionDefinition("Casa", DisableParallelization = true)]
    public class CasaCollection { }
}
