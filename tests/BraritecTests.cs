/*
 * Tests the Braritec add-in's ribbon setup, its import command on a project zip built from a
 * sample folder, and its assembly helper. Each test gets its own temporary folder, which the
 * constructor creates and Dispose deletes, and a RegistrySettings instance disposed with it. Zip
 * copies the sample files into that folder and packs them. Host creates a project with a second
 * level and activates it. Import runs the command while an Application.Idle handler answers the
 * level dialog and collects and closes the add-in's message boxes. Tests then check the placed
 * instances, assemblies, registry values, the statistics server's records and the add-in's temp
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using Welvidor.Braritec;
using Xunit;
using Stats = BelviLixPluginStatistics.BelviLixPluginStatistics;

namespace Security.Tests
{
    /// <summary>
    /// Test classes marked [Collection("Braritec")] share this definition, and
    /// DisableParallelization keeps them from running alongside any other collection.
    /// </summary>
    [CollectionDefinition("Braritec", DisableParallelization = true)]
    public class BraritecCollection { }

    /// <summary>
    /// The Braritec add-in (017): its ribbon, and "Import Braritec project" run on stand-in
    /// documents with the user's answers given to its dialogs, on the sample project
    /// 017_WelvidorBraritec/sample. The tests run when no other test does: other classes close
    /// the message boxes they find.
    /// </summary>
    [Collection("Braritec")]
    public class BraritecTests : IDisposable, IClassFixture<SharedParameterSetting>
    {
        private const string Caption = "Braritec Revit Plugin 2017.5.1";
        /// <summary>
        /// This is the add-in's own temporary folder under the user's local application data. The
        /// import tests assert it is gone afterwards, both after a successful import and after a
        /// failed one.
        /// </summary>
        private static readonly string tempRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Braritec", "Braritec Revit Plugin", "temp");
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test zips into its own
        /// directory; the "N" format gives 32 hex digits without hyphens.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "braritec-" + Guid.NewGuid().ToString("N"));
        private readonly RegistrySettings settings = new RegistrySettings();

        public BraritecTests() => Directory.CreateDirectory(folder);

        public void Dispose()
        {
            // The recursive delete also removes the content subfolder and project.zip that Zip
            // wrote.
            Directory.Delete(folder, true);
            settings.Dispose();
        }

        /// <summary>
        /// [CallerFilePath] supplies the path of this source file, so the sample is found relative
        /// to the tests folder whatever the working directory is: tests/BraritecTests.cs gives
        /// tests/../017_WelvidorBraritec/sample.
        /// </summary>
        private static string Sample([CallerFilePath] string here = "") =>
            Path.Combine(Path.GetDirectoryName(here), "..", "017_WelvidorBraritec", "sample");

        /// <summary>A project zip of the sample's files, the project XML changed by edit.</summary>
        private string Zip(Func<XDocument, XDocument> edit = null, params string[] files)
        {
            // Call this at most once per test. A second call would hit File.Copy on files already
            // in content, and CreateFromDirectory on an existing zip, and both throw.
            string content = Directory.CreateDirectory(Path.Combine(folder, "content")).FullName, zip = Path.Combine(folder, "project.zip");
            // With no file names given, the three sample files are packed. Passing names packs
            // only those, which is how the missing-XML test leaves Project.xml out.
            foreach (string file in files.Length > 0 ? files : new[] { "Project.xml", "Magiqpd.ddq", "Braritec.qpd" })
            {
                // Only Project.xml is rewritten, and only when edit is given. edit receives the
                // loaded sample document and returns the one to save, so it may change the
                // document in place and return it.
                if (file == "Project.xml" && edit != null) edit(XDocument.Load(Path.Combine(Sample(), file))).Save(Path.Combine(content, file));
                else File.Copy(Path.Combine(Sample(), file), Path.Combine(content, file));
            }
            // The zip library of the framework, which the add-in reads the zip with.
            Type.GetType("System.IO.Compression.ZipFile, System.IO.Compression.FileSystem, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", true)
                .GetMethod("CreateFromDirectory", new[] { typeof(string), typeof(string) }).Invoke(null, new object[] { content, zip });
            return zip;
        }

        /// <summary>A new project with a second level, "Level 2" at 3 m, active in the host.</summary>
        private static UIApplication Host(out Document doc)
        {
            doc = StandInDocument.NewProject();
            using (var t = new Transaction(doc, "Level"))
            {
                t.Start();
                // Revit elevations are in feet, so 3000 mm is divided by 304.8 mm per foot, giving
                // about 9.84 ft.
                Level.Create(doc, 3000 / 304.8).Name = "Level 2";
                t.Commit();
            }
            var ui = new UIApplication(doc.Application);
            // Activating makes doc the document that ui.ActiveUIDocument returns, which the last
            // test hands to CAssembly.
            ui.Activate(doc);
            return ui;
        }

        /// <summary>
        /// Runs the import as the user would answer it: in the project dialog the level is chosen
        /// and the zip taken as its file dialog hands it over, then OK (or Cancel without a zip);
        /// each message box is read and confirmed. Returns the command's result and the messages.
        /// </summary>
        private static Result Import(UIApplication ui, string zip, string level, List<string> messages)
        {
            // Idle fires whenever the WinForms message loop has no work, including inside the
            // modal loops of the command's dialogs, so the handler answers them on the same
            // thread. Only visible forms that need no Invoke are touched. ToList copies the open
            // forms first, so closing one does not change the collection being enumerated.
            EventHandler idle = (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !f.InvokeRequired).ToList())
                {
                    if (form is CBraritecDlg dialog)
                    {
                        var levels = (ListBox)dialog.Controls["listBoxLevels"];
                        // The items are pairs whose Value is the level name. FindIndex returns -1
                        // when no level has that name, which leaves nothing selected.
                        levels.SelectedIndex = levels.Items.Cast<KeyValuePair<int, string>>().ToList().FindIndex(l => l.Value == level);
                        // The zip path is written straight into the dialog's field instead of
                        // going through its file dialog. A null zip leads to Cancel below.
                        dialog.m_zipFilePath = zip;
                        var button = (Button)dialog.Controls[zip == null ? "m_buttonCancel" : "m_buttonOK"];
                        // PerformClick raises Click only on a button that can be selected, so the
                        // button is enabled first.
                        button.Enabled = true;
                        button.PerformClick();
                    }
                    else if (form.GetType().Name == "MessageBoxForm" && form.Text.StartsWith("Braritec Revit Plugin"))
                    {
                        // The text is read from the message box form's private field by
                        // reflection, because the form is closed without showing it to anyone.
                        messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        form.Close();
                    }
                }
            };
            // The handler is attached only around Execute. The finally block removes it even when
            // Execute throws, so later tests are not answered by it.
            Application.Idle += idle;
            try
            {
                string message = string.Empty;
                // The command gets an empty element set and a message string. The returned Result
                // is what the tests assert.
                return new CBraritecImportFile().Execute(new ExternalCommandData(ui), ref message, new ElementSet());
            }
            finally { Application.Idle -= idle; }
        }

        [Fact]
        public void TheApplicationAddsTheImportButton()
        {
            var app = new UIControlledApplication(new UIApplication(StandInDocument.NewProject().Application));

            Assert.Equal(Result.Succeeded, new CAppBraritec().OnStartup(app));

            // Exactly one panel named Braritec must be on the Add-Ins tab, holding a single push
            // button.
            RibbonPanel panel = app.GetRibbonPanels(Tab.AddIns).Single(p => p.Name == "Braritec");
            var button = Assert.IsType<PushButton>(Assert.Single(panel.Items));
            Assert.Equal("Import Braritec project", button.ItemText);
            Assert.Equal("Welvidor.Braritec.CBraritecImportFile", button.ClassName);
            Assert.Equal(typeof(CAppBraritec).Assembly.Location, button.AssemblyName);
            Assert.Equal("Add hood module", button.ToolTip);
            Assert.IsAssignableFrom<System.Drawing.Image>(button.ToolTipImage);
            // The small and large ribbon icons are checked by width: 16 and 32 pixels.
            Assert.Equal(16, Assert.IsAssignableFrom<System.Drawing.Image>(button.Image).Width);
            Assert.Equal(32, Assert.IsAssignableFrom<System.Drawing.Image>(button.LargeImage).Width);
            Assert.Equal(Result.Succeeded, new CAppBraritec().OnShutdown(app));
        }

        [Fact]
        public void TheSampleProjectIsPlacedBlockByBlockAsAssemblies()
        {
            UIApplication ui = Host(out Document doc);
            var messages = new List<string>();
            int port = Ports.Free();
            // The statistics endpoint points at a local server on a free port. After the import,
            // reading /stats/insert returns the records the add-in sent.
            settings.Set(Stats.SettingsKey, "Test", "http://127.0.0.1:" + port + "/stats/");
            XElement[] kept;
            using (var server = new Servers.Server(port))
            {
                server.Start();
                Assert.Equal(Result.Succeeded, Import(ui, Zip(), "Level 2", messages));
                using (var client = new WebClient())
                    kept = XElement.Parse(client.DownloadString("http://127.0.0.1:" + port + "/stats/insert")).Elements("PluginStats").ToArray();
            }

            // A successful import shows no message box.
            Assert.Empty(messages);
            // The collector's order is the order in which the instances were created, which the
            // family-name list below relies on.
            var placed = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
            // Hoods, then lights, then devices, block by block; mm to feet, turned to their direction
            // (a supply device a quarter turn clockwise more).
            Assert.Equal(new[] { "BKH-2400", "BKL-60", "BKS-200", "BKH-1800", "BKE-250" }, placed.Select(i => i.Symbol.Family.Name));
            // The expected points are x, y, z in millimetres, one row per placed instance in the
            // order above.
            double[][] at = { new[] { 1000.0, 2000, 2100 }, new[] { 1600.0, 2000, 2050 }, new[] { 3000.0, 2000, 2600 }, new[] { 7000.0, 3000, 2100 }, new[] { 7000.0, 3000, 2700 } };
            XYZ[] facing = { XYZ.BasisX, XYZ.BasisX, XYZ.BasisX, XYZ.BasisY, XYZ.BasisX };
            Level level2 = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().Single(l => l.Name == "Level 2");
            for (int i = 0; i < placed.Count; i++)
            {
                // 0.00328084 converts millimetres to feet: 1000 mm becomes 3.28084 ft. The family
                // name is the assertion's message.
                Assert.True(new XYZ(at[i][0], at[i][1], at[i][2]).Multiply(0.00328084).IsAlmostEqualTo(((LocationPoint)placed[i].Location).Point), placed[i].Symbol.Family.Name);
                Assert.True(facing[i].IsAlmostEqualTo(placed[i].FacingOrientation), placed[i].Symbol.Family.Name);
                // Every instance is hosted on the level chosen in the dialog.
                Assert.Equal(level2.Id, placed[i].LevelId);
            }

            var assemblies = new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().ToList();
            Assert.Equal(new[] { "Kitchen 1Hood line A", "Kitchen 2" }, assemblies.Select(a => a.AssemblyTypeName));
            // Member ids are sorted by their integer value so they compare with the placement
            // order. The first three instances form the first assembly and the last two the
            // second.
            Assert.Equal(placed.Take(3).Select(i => i.Id), assemblies[0].GetMemberIds().OrderBy(id => id.IntegerValue));
            Assert.Equal(placed.Skip(3).Select(i => i.Id), assemblies[1].GetMemberIds().OrderBy(id => id.IntegerValue));
            // After the import, the active view is a 3D view isolating the last assembly.
            Assert.Equal(assemblies[1].Id, Assert.IsType<View3D>(doc.ActiveView).AssemblyInstanceId);
            Family tag = new FilteredElementCollector(doc).OfClass(typeof(Family)).Cast<Family>().Single(f => f.Name == "Braritec Hood Tag");
            // The hood tag family is loaded in the assembly tags category.
            Assert.Equal((int)BuiltInCategory.OST_AssemblyTags, tag.FamilyCategory.Id.IntegerValue);

            // The server keeps one record per placed product, as product code and variant code, in
            // placement order.
            Assert.Equal(new[] { "BKH/BKH-2400", "BKL/BKL-60", "BKS/BKS-200", "BKH/BKH-1800", "BKE/BKE-250" },
                kept.Select(r => (string)r.Element("ProductCode") + "/" + (string)r.Element("VariantCode")));
            Assert.False(Directory.Exists(tempRoot));
        }

        [Fact]
        public void AProductMissingFromTheDatabaseUndoesTheWholeImport()
        {
            UIApplication ui = Host(out Document doc);
            var messages = new List<string>();
            string zip = Zip(x =>
            {
                // The last block's hood gets a product id that is not in the product database. The
                // first block stays valid.
                x.Root.Elements("block").Last().Element("hood").Element("product_id").Value = "BKH-9999";
                return x;
            });
            var journal = new StringWriter();
            TextWriter error = Console.Error;
            // Console.Error is redirected to capture the add-in's error text. It is restored in
            // finally even if the assertion fails.
            Console.SetError(journal);
            try { Assert.Equal(Result.Failed, Import(ui, zip, "Level 1", messages)); }
            finally { Console.SetError(error); }

            // The failure shows exactly one message box.
            Assert.Equal(new[] { "Family creation failed" }, messages);
            Assert.Contains("product not found in the product database", journal.ToString());
            // The first block was placed before; the transaction group takes it back.
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).ToElements());
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).ToElements());
            Assert.False(Directory.Exists(tempRoot));
        }

        [Fact]
        public void AZipWithoutTheProjectXmlIsNotRecognized()
        {
            UIApplication ui = Host(out Document doc);
            var messages = new List<string>();

            // The zip holds only the database and QPD files.
            Assert.Equal(Result.Failed, Import(ui, Zip(null, "Magiqpd.ddq", "Braritec.qpd"), "Level 1", messages));

            Assert.Equal(new[] { "File is not recognized, please use Braritec project file (zip)." }, messages);
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).ToElements());
            // The next import's file dialog starts in the folder of this zip.
            Assert.Equal(folder + "\\", Registry.GetValue(@"HKEY_CURRENT_USER\Software\Braritec\Braritec Revit plugin\General\Settings", "ProjectFilePath", null));
        }

        [Fact]
        public void CancellingTheDialogImportsNothing()
        {
            UIApplication ui = Host(out Document doc);
            var messages = new List<string>();

            // A null zip makes the dialog handler press Cancel. The command then returns Failed
            // and shows no message box.
            Assert.Equal(Result.Failed, Import(ui, null, "Level 1", messages));

            Assert.Empty(messages);
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).ToElements());
        }

        [Fact]
        public void AnAssemblyNamedLikeAnEarlierOneGetsNoViewOfItsOwn()
        {
            UIApplication ui = Host(out Document doc);
            // A hood type is added and three instances of it are placed in one transaction, to be
            // grouped directly through CAssembly.
            FamilySymbol hood = StandInDocument.AddType(doc, BuiltInCategory.OST_MechanicalEquipment, "Hood", "H1");
            var ids = new List<ElementId>();
            using (var t = new Transaction(doc, "Place"))
            {
                t.Start();
                for (int i = 0; i < 3; i++) ids.Add(StandInDocument.Place(doc, hood, i, 0, 0).Id);
                t.Commit();
            }
            var assembly = new CAssembly(ui.ActiveUIDocument);

            // The name with a colon, line break and surrounding spaces comes out as "Kitchen 1",
            // so those characters are dropped from assembly names.
            Assert.True(assembly.CreateAssembly(ids.Take(2).ToList(), "Kitchen:\r\n 1 "));
            Autodesk.Revit.DB.View first = doc.ActiveView;
            // A second assembly may take a name already in use, and it still succeeds.
            Assert.True(assembly.CreateAssembly(ids.Skip(2).ToList(), "Kitchen 1"));
            // An empty member list returns false and creates no assembly.
            Assert.False(assembly.CreateAssembly(new List<ElementId>(), "Kitchen 2"));

            var assemblies = new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().ToList();
            Assert.Equal(new[] { "Kitchen 1", "Kitchen 1" }, assemblies.Select(a => a.AssemblyTypeName));
            Assert.Equal(ViewType.ThreeD, first.ViewType);
            // The second assembly neither opens nor activates a view of its own, so the first
            // assembly's 3D view stays active and is the only 3D view.
            Assert.Same(first, doc.ActiveView);
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(View3D)).ToElements());
        }
    }
}
