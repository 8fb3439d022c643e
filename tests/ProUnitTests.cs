/*
 * Checks the parts of the ProUnit add-in that load without WPF. The manifest's application and
 * import command entries must resolve, and every ribbon command must have 16 and 32 pixel images
 * plus a logo. A second test sends a statistics record to a local Server. PluginApplication
 * exposes BasePluginApplication with a test name so Initialize, DBPluginStats and Close can be
 * called directly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.UI;
using BelviLix.Plugins;
using BelviLix.Plugins.Revit.ProUnit;
using BelviLixPluginStatistics;
using Microsoft.Win32;
using Servers;
using Xunit;
using Stats = BelviLixPluginStatistics.BelviLixPluginStatistics;

namespace Security.Tests
{
    /// <summary>
    /// The ProUnit add-in (001) as far as it loads without WPF: what Revit reads of it before the
    /// application object is made, and the statistics its commands record.
    /// </summary>
    public class ProUnitTests
    {
        private static string Folder => Path.GetDirectoryName(new Uri(typeof(ProUnitTests).Assembly.CodeBase).LocalPath);

        /// <summary>
        /// This only passes the name "ProUnit test" and null to the base constructor.
        /// </summary>
        private class PluginApplication : BasePluginApplication
        {
            public PluginApplication() : base("ProUnit test", null) { }
        }

        [Fact]
        public void TheManifestReachesTheApplicationTheImportCommandAndTheRibbonImages()
        {
            // Entries are keyed by their Type attribute, so ToDictionary throws if two share a
            // type; one Application and one Command entry are expected.
            var addIns = XElement.Load(Path.Combine(Folder, "ProUnit.addin")).Elements("AddIn").ToDictionary(a => (string)a.Attribute("Type"));
            Assembly assembly = Assembly.LoadFrom(Path.Combine(Folder, (string)addIns["Application"].Element("Assembly")));
            Type application = assembly.GetType((string)addIns["Application"].Element("FullClassName"), true);
            Assert.True(typeof(IExternalApplication).IsAssignableFrom(application));
            // Import has no ribbon button: the manifest's command entry is its way in.
            Assert.Equal(typeof(ImportAhu), assembly.GetType((string)addIns["Command"].Element("FullClassName"), true));

            Type resources = assembly.GetType("BelviLix.Plugins.Revit.ProUnit.Properties.Resources", true);
            Func<string, Bitmap> image = name => (Bitmap)resources.GetProperty(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // For each command, the 16x16 image's width and the 32x32 image's height are checked.
            foreach (string command in new[] { "Insert", "Validate", "Update", "Import", "View" })
            {
                Assert.Equal(16, image(command + "16x16").Width);
                Assert.Equal(32, image(command + "32x32").Height);
            }
            Assert.NotNull(image("logo"));
        }

        [Fact]
        public void RecordsOfACommandReachTheServerWhenRevitShutsTheAddInDown()
        {
            int port = Ports.Free();
            using (var settings = new RegistrySettings())
            {
                // Records go to /stats/ on the local server, so the test can read them back from
                // /stats/insert.
                settings.Set(Stats.SettingsKey, "PluginStats", "http://127.0.0.1:" + port + "/stats/");
                using (var server = new Server(port))
                {
                    server.Start();
                    // Revit's application object starts the add-in; each command makes its own.
                    var started = new PluginApplication();
                    started.Initialize();
                    var command = new PluginApplication();
                    // What AddStatistics hands on (it reads CustomerData, which can't load here).
                    command.DBPluginStats.AddInsertStats(new PluginStats { Action = BelviLixPluginStatistics.Action.Insert, ManufacturerName = "Zenrilix", ProductCode = "AHU-1" });

                    // The record went in through command, yet only started is closed. Exactly one
                    // record must be on the server afterwards.
                    started.Close();

                    using (var client = new WebClient())
                    {
                        // Assert.Single requires exactly one record, and it must carry the product
                        // code given above.
                        XElement record = Assert.Single(XElement.Parse(client.DownloadString("http://127.0.0.1:" + port + "/stats/insert")).Elements("PluginStats"));
                        Assert.Equal("AHU-1", (string)record.Element("ProductCode"));
                    }
                }
            }
        }
    }
}
