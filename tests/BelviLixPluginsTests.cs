/*
 * Tests jobs of the BelviLix plug-in library that run without WPF: duct selection filters, sorting
 * systems onto air sides, connection descriptions, end connectors, plugs, key-value parameter
 * text, invariant-culture XML, web view model post data, downloading results and the updater. The
 * Revit-based tests build types and instances in a new project, and the others use temporary
 * files, registry values and the thread culture, each restored in a finally block. The class is in
 * the "Host picks" collection because it fills the static PendingPicks queue that the host's
 * picking reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BelviLix.Plugins;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Revit.BL;
using BelviLix.Plugins.ViewModels;
using MagiDefines;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    /// <summary>The BelviLix plug-in library's jobs whose classes load without WPF.</summary>
    [Collection("Host picks")]
    public class BelviLixPluginsTests
    {
        /// <summary>
        /// Makes a duct fitting type and sets its family's part type parameter; the tests pass 5
        /// for the type named Bend and 6 for the one named Tee.
        /// </summary>
        private static FamilySymbol Fitting(Document doc, string name, int partType)
        {
            FamilySymbol symbol = StandInDocument.AddType(doc, BuiltInCategory.OST_DuctFitting, name, name);
            symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE).Set(partType);
            return symbol;
        }

        private static Duct NewDuct(Document doc, DuctSystemType systemType, XYZ start, XYZ end)
        {
            // Each call creates a new mechanical system type named after the duct system type, and
            // the duct is created with no duct type and no level.
            var type = MechanicalSystemType.Create(doc, systemType, systemType.ToString());
            return MEPCurve.Create<Duct>(doc, type.Id, ElementId.InvalidElementId, ElementId.InvalidElementId, start, end);
        }

        [Fact]
        public void DuctFiltersTellDuctsBendsAndOtherFittingsApart()
        {
            Document doc = StandInDocument.NewProject();
            Element duct = NewDuct(doc, DuctSystemType.SupplyAir, XYZ.Zero, new XYZ(10, 0, 0));
            Element bend = StandInDocument.Place(doc, Fitting(doc, "Bend", 5), 0, 0, 0);
            Element tee = StandInDocument.Place(doc, Fitting(doc, "Tee", 6), 0, 0, 0);
            Element grille = StandInDocument.Place(doc, StandInDocument.AddType(doc, BuiltInCategory.OST_DuctTerminal, "Grille", "G"), 0, 0, 0);
            Element[] all = { duct, bend, tee, grille };

            // 015's filter (the AHU insert casts every pick to a duct) takes straight ducts alone.
            Assert.Equal(new[] { duct }, all.Where(new DuctFilter().AllowElement));
            // DuctOrBendFilter admits the part type 5 fitting as well as the duct, but not the
            // part type 6 fitting or the terminal.
            Assert.Equal(new[] { duct, bend }, all.Where(new DuctOrBendFilter().AllowElement));
            // Picking whole elements, the host asks the filter's AllowElement alone.
            Autodesk.Revit.UI.Selection.Selection.PendingPicks.Clear();
            foreach (Element e in all) Autodesk.Revit.UI.Selection.Selection.PendingPicks.Enqueue(e.Id);
            Assert.Equal(new[] { duct.Id, bend.Id }, new UIDocument(doc).Selection.PickObjects(ObjectType.Element, new DuctOrBendFilter(), "Select").Select(r => r.ElementId));
            // The host calls the bend filter through ISelectionFilter, which reaches its own test.
            ISelectionFilter bendFilter = new BendDuctFilter();
            // The filter is called through the interface to check that the interface method
            // reaches the bend check.
            Assert.Equal(new[] { bend }, all.Where(bendFilter.AllowElement));
        }

        [Fact]
        public void DuctSystemsLandOnTheAirSidesOfTheUnit()
        {
            // The converter's names and the air sides' names of a system type are one value.
            var sides = new AirSides();
            // Each flow direction and duct type pair is converted first, so the sides receive
            // exactly the value the converter produces.
            sides.AddSystem("s", SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(DuctSystemType.SupplyAir, FlowDirectionType.In), 100, 20);
            sides.AddSystem("o", SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(DuctSystemType.ReturnAir, FlowDirectionType.Out), 100, 30);
            sides.AddSystem("e", SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(DuctSystemType.SupplyAir, FlowDirectionType.Out), 80, 40);
            sides.AddSystem("x", SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(DuctSystemType.ExhaustAir, FlowDirectionType.In), 80, 50);
            // OtherAir does not land on any side, so ContainsSystem later reports it absent.
            sides.AddSystem("u", SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(DuctSystemType.OtherAir, FlowDirectionType.In), 10, 10);

            Assert.Equal("s", sides.SupplyAirSide.GetFirstSystemID(EWA_SystemType.EWA_SuAirD));
            Assert.Equal("o", sides.SupplyAirSide.GetFirstSystemID(EWA_SystemType.EWA_ODAirD));
            Assert.Equal("e", sides.ExtractAirSide.GetFirstSystemID(EWA_SystemType.EWA_EtAirD));
            Assert.Equal("x", sides.ExtractAirSide.GetFirstSystemID(EWA_SystemType.EWA_ExAirD));
            // The supply side sums to 100 even though s and o were both added with 100.
            Assert.Equal(100, sides.SupplyAirSide.SumAirFlowValues());
            Assert.False(sides.ContainsSystem("u"));
        }

        [Fact]
        public void ConnectionDescriptionNamesTheSystemRange()
        {
            Assert.Equal("Supply 5", ConnectionDescription.GetDescription("225"));
            Assert.Equal("Cooling return 1", ConnectionDescription.GetDescription("371"));
            // A range with no name gives a description with a leading space, and text that is not
            // a number throws FormatException.
            Assert.Equal(" 1", ConnectionDescription.GetDescription("101"));
            Assert.Throws<FormatException>(() => ConnectionDescription.GetDescription("supply"));
        }

        [Fact]
        public void TheLongerEndOfAFittingIsTheOneFartherFromItsPoint()
        {
            Document doc = StandInDocument.NewProject();
            FamilySymbol symbol = StandInDocument.AddType(doc, BuiltInCategory.OST_DuctAccessory, "Silencer", "S");
            // The connectors sit 1 ft before and 3 ft after the instance point; placed at x 10
            // they land at 9 and 13, so connector 2 is the farther end.
            symbol.ConnectorTemplates.Add(new Connector(symbol, 1) { LocalFrame = Transform.CreateTranslation(new XYZ(-1, 0, 0)) });
            symbol.ConnectorTemplates.Add(new Connector(symbol, 2) { LocalFrame = Transform.CreateTranslation(new XYZ(3, 0, 0)) });
            FamilyInstance silencer = StandInDocument.Place(doc, symbol, 10, 0, 0);

            Assert.Equal(2, BelviLixMgr.getLongerEndConnector(silencer).Id);

            // The third connector is added to the type, so the tee instance placed next has three
            // connectors and no pair of ends.
            symbol.ConnectorTemplates.Add(new Connector(symbol, 3) { LocalFrame = Transform.CreateTranslation(new XYZ(0, 2, 0)) });
            FamilyInstance tee = StandInDocument.Place(doc, symbol, 0, 0, 0);
            Assert.Null(BelviLixMgr.getEndConnectors(tee));
            Assert.Null(BelviLixMgr.getLongerEndConnector(tee));
        }

        [Fact]
        public void APlugClosesAnOpenDuctConnectionOfTheUnit()
        {
            Document doc = StandInDocument.NewProject();
            Level level;
            // A level is created because CreatePlug takes one.
            using (var t = new Transaction(doc, "level")) { t.Start(); level = Level.Create(doc, 0); t.Commit(); }
            FamilySymbol unitType = StandInDocument.AddType(doc, BuiltInCategory.OST_MechanicalEquipment, "Unit", "U");
            // With the unit at x 10, supply lands at x 12 and extract at x 8.
            unitType.ConnectorTemplates.Add(new Connector(unitType, 1) { LocalFrame = Transform.CreateTranslation(new XYZ(2, 0, 0)) });
            unitType.ConnectorTemplates.Add(new Connector(unitType, 2) { LocalFrame = Transform.CreateTranslation(new XYZ(-2, 0, 0)) });
            FamilyInstance unit = StandInDocument.Place(doc, unitType, 10, 0, 0);
            Connector supply = unit.MEPModel.ConnectorManager.Lookup(1);
            Connector extract = unit.MEPModel.ConnectorManager.Lookup(2);
            var plug = new Plug(new UIDocument(doc));

            // The document has no plug family: the one shipped in FamilyTemplates beside the installation is loaded.
            Assert.True(plug.CreatePlug(supply, new XYZ(2 * 304.8, 0, 0), level));

            FamilyInstance placed = doc.OfType<FamilyInstance>().Single(i => i.Symbol.Family.Name == "Plug");
            Assert.Equal((int)BuiltInCategory.OST_DuctAccessory, placed.Category.Id.IntegerValue);
            Assert.True(((LocationPoint)placed.Location).Point.IsAlmostEqualTo(new XYZ(12, 0, 0)));
            // A Plug built without a document can still check a connector.
            Assert.True(new Plug().IsPlugged(supply));
            Assert.False(new Plug().IsPlugged(extract));

            // Deleting a plug where none exists returns false and changes nothing.
            Assert.False(plug.DeletePlug(extract));
            Assert.True(plug.DeletePlug(supply));
            Assert.False(new Plug().IsPlugged(supply));
            Assert.Null(doc.GetElement(placed.Id));
        }

        [Fact]
        public void QModelParametersReadKeyValueText()
        {
            // The later a replaces the first while keeping its position; b (no '=') and c (two
            // '=') are dropped, and d with an empty value is kept.
            var parameters = new QModelParameters("a=1;b;c=x=y;a=2;d=;");
            Assert.Equal("a=2;d=;", parameters.GetQModelParams());
        }

        [Fact]
        public void PropertiesTravelAsXmlInTheInvariantCulture()
        {
            // The thread culture is saved and restored in finally so that other tests on this
            // thread are not affected.
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                // fi-FI writes a comma as the decimal separator, so finding "1234.5" proves the
                // invariant culture was used.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fi-FI");
                var properties = new ModelProperties();
                properties.SetPropertyValue("AirFlowSupply_ls", 1234.5);
                string xml = properties.SerializeObject();
                Assert.Contains("v=\"1234.5\"", xml);

                var back = xml.DeserializeObject<ModelProperties>();
                Assert.Equal(1234.5, back.GetPropertyValue<double>("AirFlowSupply_ls"));
                // A property that is not present reads back as the type's default value.
                Assert.Equal(0, back.GetPropertyValue<double>("Missing"));

                // XML with another root makes TryDeserialize return false and set its out value to
                // null.
                Assert.False(XmlSerializeUtils.TryDeserialize("<Project />", null, out ModelProperties other));
                Assert.Null(other);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void UnitPostDataKeepsTheServersOrderAndLeavesOutEmptyValues()
        {
            var vm = new WebApplicationViewModel("ProUnit", true)
            {
                PostAction = "open", AirFlowSupply_ls = "500", PressureDropSupply_Pa = "120",
                SessionID = "S1", ProjectID = "P1", AhuID = "A1", SpecialName = "X", SpecialValue = "7"
            };
            // CID is "Revit" followed by the installed application version; the special name and
            // value come last, and properties that were not set are left out.
            string version = InstallationInfo.GetInstance().GetApplicationVersion().ToString();
            Assert.Equal("M=open&AFS=500&PDS=120&SID=S1&CID=Revit" + version + "&PID=P1&AID=A1&X=7",
                Encoding.UTF8.GetString(vm.GetPostData()));
        }

        [Fact]
        public void DevicePostDataSpreadsTheSoundLevelsOverTheBands()
        {
            // Splitting "40 42.5  45" on single spaces gives an empty third entry, so the 250 band
            // is left out and 45 goes to LW500; with false the client id is AutoCAD.
            var vm = new DeviceWebApplicationViewModel("ProSilencer", false) { ShapeID = "1", Diameter_mm = "315", Sound_dB = "40 42.5  45", SessionID = "S" };
            string post = Encoding.UTF8.GetString(vm.GetPostData());
            Assert.StartsWith("CON=1&DMM=315&LW63=40&LW125=42.5&LW500=45&SID=S&CID=AutoCAD", post);
        }

        [Fact]
        public void ContinueIsOfferedOnceTheCalculatedUnitCanBeFetched()
        {
            // A GUID in the name keeps the file unique, and finally removes it.
            string file = Path.Combine(Path.GetTempPath(), "b13-" + Guid.NewGuid() + ".xml");
            try
            {
                var vm = new WebApplicationViewModel("ProUnit", true) { DownloadUri = new Uri(file).AbsoluteUri };
                Assert.False(vm.Download.CanExecute(null));

                File.WriteAllText(file, "<Project><Ahu>unfinished</Ahu></Project>");
                // A file whose Ahu has no ProductCode does not enable Download yet.
                Assert.False(vm.Download.CanExecute(null));

                File.WriteAllText(file, "<Project><Ahu><ProductCode>SFP 1.5</ProductCode></Ahu></Project>");
                Assert.True(vm.Download.CanExecute(null));
                // Execute loads the file, and its results must contain the product code.
                vm.Download.Execute(null);
                Assert.Contains("SFP 1.5", vm.DownloadingResults);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheUpdaterRunsTheCheckerOnceAndPassesItsAnswer()
        {
            string key = @"HKEY_LOCAL_MACHINE\Software\Welvidor Oy\Plugins\ForRevit\B13Test";
            string dir = Path.Combine(Path.GetTempPath(), "b13-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            string checker = Path.Combine(dir, "PluginUpdater.exe");
            string log = Path.Combine(dir, "args");
            try
            {
                // Before the key exists the check returns -3; with a CurrentGuid and no checker
                // file it returns -4; with an empty first argument it returns -1.
                Assert.Equal(-3, new Updater(checker, "mcrev", "Plugin", "B13Test", true).Check());

                Registry.SetValue(key, "CurrentGuid", "G-1");
                Assert.Equal(-4, new Updater(checker, "mcrev", "Plugin", "B13Test", true).Check());
                Assert.Equal(-1, new Updater(checker, "", "Plugin", "B13Test", true).Check());

                // A shell script that appends its arguments to the log and exits 3; chmod makes it
                // executable, so this part expects a Unix-like host.
                File.WriteAllText(checker, "#!/bin/sh\necho \"$@\" >> '" + log + "'\nexit 3\n");
                System.Diagnostics.Process.Start("chmod", "+x '" + checker + "'").WaitForExit();
                var updater = new Updater(checker, "mcrev", "My \"Plugin\"", "B13Test", true);
                // The first Check returns the checker's exit code; the second returns 0 without
                // running it again, as the single log line shows.
                Assert.Equal(3, updater.Check());
                Assert.Equal(0, updater.Check());
                Assert.Equal(new[] { "mcrev My \"Plugin\" G-1" }, File.ReadAllLines(log));
            }
            finally
            {
                // Opening the parent key for writing lets DeleteSubKeyTree remove the test key,
                // and the false argument means no exception if it is already gone.
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"Software\Welvidor Oy\Plugins\ForRevit", true))
                    k?.DeleteSubKeyTree("B13Test", false);
                Directory.Delete(dir, true);
            }
        }
    }
}
