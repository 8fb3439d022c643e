/*
 * Runs the ProSelect beam add-in's connection class CMcConn against a local Server, with its
 * registry settings pointing there. The constructor also makes sure the selector executable sits
 * beside the loaded add-in. Select runs that executable the way the beam command does, with
 * PROSELECT_CHOICE telling it what to export. A MessageBoxCloser thread closes every message box
 * and keeps its text, and the tests assert on that text. Dispose stops the closer first, then the
 * server, then the settings.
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
using Autodesk.Revit.UI;
using Welvidor.RevitCommonUtils;
using Microsoft.Win32;
using Servers;
using Welvidor.Zenrilix;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The ProSelect beam add-in (004) against the server replacement, its settings written as the
    /// start script writes them, the selector stand-in answering from PROSELECT_CHOICE.
    /// </summary>
    [Collection("Host picks")]
    public class ProSelectTests : IDisposable, IClassFixture<SharedParameterSetting>
    {
        /// <summary>
        /// The selector executable must sit beside the loaded add-in assembly for
        /// executeWebConfigurator to find it.
        /// </summary>
        private const string Selector = "CAD_Connection_UI_x64.exe";
        private const string SettingsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Zenrilix\ProSelect\General\Settings";
        /// <summary>
        /// Names and values are paired by index, so the values array must list the same four
        /// settings in the same order.
        /// </summary>
        private static readonly string[] SettingNames = { "ConfiguratorWebServiceServer", "ConfiguratorWebServicePath", "ConfiguratorUrl", "ConfiguratorResponseUrl" };
        private readonly RegistrySettings settings = new RegistrySettings();
        private readonly int port = Ports.Free();
        private readonly Server server;
        private readonly MessageBoxCloser messages = new MessageBoxCloser();

        public ProSelectTests()
        {
            string url = "http://127.0.0.1:" + port;
            // The web service server is a host and port with no scheme, and its path points at
            // GetVersionString; the other two are full URLs.
            string[] values = { "127.0.0.1:" + port, "/proselect/XMLConnection.asmx/GetVersionString", url + "/proselect/select", url + "/proselect/out/" };
            for (int i = 0; i < values.Length; i++)
                settings.Set(SettingsKey, SettingNames[i], values[i]);
            server = new Server(port);
            server.Start();
            // The selector ships beside the add-in; the test runner may load the add-in from a
            // shadow copy of the build folder.
            Assembly addIn = typeof(CExtAddBeam).Assembly;
            string built = Path.Combine(Path.GetDirectoryName(new Uri(addIn.CodeBase).LocalPath), Selector);
            string beside = Path.Combine(Path.GetDirectoryName(addIn.Location), Selector);
            // The copy happens only when the file is missing, so a build folder already holding
            // the selector is left alone.
            if (!File.Exists(beside))
                File.Copy(built, beside);
        }

        public void Dispose()
        {
            messages.Dispose();
            server.Dispose();
            settings.Dispose();
        }

        /// <summary>Runs the selector stand-in as the beam command does, the user choosing as given.</summary>
        private static bool Select(CMcConn connection, string choice)
        {
            Environment.SetEnvironmentVariable("PROSELECT_CHOICE", choice);
            try
            {
                // The window title includes webServiceVersion, so initialize must have run first.
                return connection.executeWebConfigurator(Selector, "SwProSelectBeam",
                    connection.configuratorUrl + "?mcsid=" + connection.sessionId, "ProSelect " + connection.webServiceVersion);
            }
            finally { Environment.SetEnvironmentVariable("PROSELECT_CHOICE", null); }
        }

        [Fact]
        public void TheManifestGivesTheHostTheBeamCommand()
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(CExtAddBeam).Assembly.CodeBase).LocalPath);
            // Assert.Single requires exactly one AddIn entry in the manifest.
            XElement addIn = Assert.Single(XDocument.Load(Path.Combine(folder, "ProSelect.addin")).Root.Elements("AddIn"));
            Assert.Equal("Command", (string)addIn.Attribute("Type"));
            // The Assembly element holds only the file name, not a path.
            Assert.Equal(Path.GetFileName(typeof(CExtAddBeam).Assembly.Location), (string)addIn.Element("Assembly"));
            Type command = typeof(CExtAddBeam).Assembly.GetType((string)addIn.Element("FullClassName"), true);
            Assert.True(typeof(IExternalCommand).IsAssignableFrom(command));
        }

        [Fact]
        public void TwoExportedBeamsArePlacedWithTheirFlowPowerAndPressure()
        {
            Document doc = StandInDocument.NewProject();
            using (var connection = new CMcConn(doc.Application, null))
            {
                Assert.True(connection.initialize());
                Assert.Equal(Servers.ProSelect.Version, connection.webServiceVersion);
                // The session id must be "r" followed by 32 uppercase hex digits.
                Assert.Matches("^r[0-9A-F]{32}$", connection.sessionId);

                Assert.True(Select(connection, "PSB-1200 PSB-2400*2"));
                Assert.True(connection.getResultsFromConfigurator());

                // Two points for the first beam, Esc, one for the second.
                var points = Autodesk.Revit.UI.Selection.Selection.PendingPoints;
                points.Clear();
                // A null point acts as Esc and ends picking for the first beam. The first beam
                // therefore gets two instances and the second gets one.
                foreach (XYZ p in new[] { new XYZ(0, 0, 0), new XYZ(10, 0, 0), null, new XYZ(0, 5, 0) })
                    points.Enqueue(p);
                Assert.True(connection.createAndInstallFamilies(new UIDocument(doc), doc.Application));
            }
            Assert.Empty(messages.Shown);

            var placed = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .ToLookup(i => i.Symbol.Family.Name);
            // Placed family names carry the "-A" suffix, and the counts follow the queued points.
            Assert.Equal(new[] { 2, 1 }, new[] { "PSB-1200-A", "PSB-2400-A" }.Select(f => placed[f].Count()));
            var units = new Dictionary<CSharedParamId, DisplayUnitType>
            {
                { CSharedParamId.COOLING_LOAD, DisplayUnitType.DUT_WATTS },
                { CSharedParamId.COOLING_FLOW, DisplayUnitType.DUT_LITERS_PER_SECOND },
                { CSharedParamId.COOLING_DIFFERENTIAL_PRESSURE, DisplayUnitType.DUT_PASCALS },
            };
            // Every placed beam must report a positive cooling load, flow and differential
            // pressure in the given units.
            foreach (FamilyInstance beam in placed.SelectMany(g => g))
                foreach (var unit in units)
                {
                    double value = 0;
                    Assert.True(CElementParameters.tryGetValue(beam, unit.Key, ref value, unit.Value), unit.Key.ToString());
                    Assert.True(value > 0, unit.Key.ToString());
                }
        }

        [Fact]
        public void AnExportWithAnErrorIsRefused()
        {
            using (var connection = new CMcConn(StandInDocument.NewProject().Application, null))
            {
                Assert.True(connection.initialize());
                Assert.True(Select(connection, "PSB-9999"));
                Assert.False(connection.getResultsFromConfigurator());
            }
            // The export error comes back as a message box with this exact text.
            Assert.Equal(new[] { "Beam PSB-9999 is not in the catalogue" }, messages.Shown);
        }

        [Fact]
        public void TheSelectorClosedWithoutExportStopsTheCommand()
        {
            using (var connection = new CMcConn(StandInDocument.NewProject().Application, null))
            {
                Assert.True(connection.initialize());
                // An empty choice closes the selector without export, so executeWebConfigurator
                // returns false.
                Assert.False(Select(connection, ""));
                // Had the command gone on, the session would have no export on the server.
                Assert.False(connection.getResultsFromConfigurator());
            }
            Assert.Equal(new[] { "No products were exported" }, messages.Shown);
        }

        [Fact]
        public void AnUnreachableWebServiceStopsTheCommand()
        {
            // The server is stopped before initialize, so the version call cannot connect.
            server.Dispose();
            using (var connection = new CMcConn(StandInDocument.NewProject().Application, null))
                Assert.False(connection.initialize());
            Assert.StartsWith("Can not connect to ProSelect web service:", Assert.Single(messages.Shown));
        }

        /// <summary>
        /// Closes the message boxes the code under test shows (as a user clicking OK would) and
        /// keeps their texts.
        /// </summary>
        private sealed class MessageBoxCloser : IDisposable
        {
            /// <summary>
            /// The background thread adds texts under a lock on this list.
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            private volatile bool running = true;
            private readonly Thread thread;

            public MessageBoxCloser()
            {
                thread = new Thread(() =>
                {
                    while (running)
                    {
                        // Open forms are polled every 100 ms, so a box can stay open for up to one
                        // interval.
                        Thread.Sleep(100);
                        foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                            // Falls back to the form's caption when the text field is missing or
                            // null.
                            lock (Shown) Shown.Add((string)text?.GetValue(form) ?? form.Text);
                            // Invoke runs Close on the thread that owns the form.
                            form.Invoke((Action)form.Close);
                        }
                    }
                }) { IsBackground = true };
                thread.Start();
            }

            public void Dispose()
            {
                // running is volatile so the loop sees the change. Join waits for the current pass
                // to finish, so no box is closed after Dispose returns.
                running = false;
                thread.Join();
            }
        }
    }
}
