/*
 * Exercises the support library inside project documents: building and querying request XML,
 * registry round trips, text helpers, writing shared parameters by id and binding them to
 * categories, category-filtered picking, part class code mapping, and placing, moving and turning
 * instances. Shared parameters need the library's shared-parameter file, which the class fixture
 * registers before any test of the class runs. Picks and points come from static queues on the
 * selection class. Each test fills these queues in the order the code under test asks for them, so
 * the tests share one collection and run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests
{
    /// <summary>Points the library at the shared-parameter file shipped beside it, as the installation does.</summary>
    public class SharedParameterSetting : IDisposable
    {
        public SharedParameterSetting()
        {
            // CodeBase is a file URI. Turning it into a local path and taking its folder gives the
            // directory the library was loaded from, where SharedParameters.txt is looked for.
            string file = Path.Combine(Path.GetDirectoryName(new Uri(typeof(CParamDefs).Assembly.CodeBase).LocalPath), "SharedParameters.txt");
            // Registry.SetValue creates the key if it is absent; the path is stored under the key
            // and value name that CParamDefs exposes.
            Registry.SetValue(CParamDefs.RegistryKey, CParamDefs.SharedParamFileValue, file);
        }

        public void Dispose() { }
    }

    /// <summary>
    /// Tests in one collection don't run alongside each other, which the static pick and point
    /// queues need.
    /// </summary>
    [Collection("Host picks")]
    public class RevitCommonUtilsTests : IClassFixture<SharedParameterSetting>
    {
        /// <summary>
        /// A request is written to a memory stream and then read back by a second parser from the
        /// same stream. Insert paths are relative to the root named by createXmlFile, while queries
        /// use XPath searched from anywhere in the document.
        /// </summary>
        [Fact]
        public void RequestXmlIsBuiltAndQueried()
        {
            var stream = new MemoryStream();
            using (var parser = new CXmlParser())
            {
                Assert.True(parser.createXmlFile("CreateFamily"));
                parser.insertStringValue("QPDClass/Name", "dFanType");
                parser.insertStringValue("QPDClass/Id", "12");
                parser.insertStringValue("ProductSize/Width", "1.5");
                Assert.True(parser.saveXmlStream(stream));
            }
            using (var reader = new CXmlParser())
            {
                Assert.True(reader.openXmlForRead(stream));
                // After opening, the navigator stands on the root element, named after the string
                // given to createXmlFile.
                Assert.Equal("CreateFamily", reader.navigator.LocalName);
                // width starts at 7 so the test can see that the failed read leaves it untouched.
                string name = null; int id = 0, width = 7; double w = 0;
                Assert.True(reader.queryStringValue("//QPDClass/Name", ref name) && name == "dFanType");
                Assert.True(reader.queryIntValue("//QPDClass/Id", ref id) && id == 12);
                // "1.5" is not an integer, so the integer query returns false; the double query on
                // the same node then succeeds.
                Assert.False(reader.queryIntValue("//ProductSize/Width", ref width));
                Assert.Equal(7, width);
                Assert.True(reader.queryDoubleValue("//ProductSize/Width", ref w) && w == 1.5);
                // A path that matches nothing gives null instead of throwing.
                Assert.Null(reader.navigatorToElement("//Missing"));
                // The index filter keeps only the first child, so Single passes whenever QPDClass
                // has at least one element child.
                Assert.Single(reader.navigatorToElement("//QPDClass").SelectChildren(System.Xml.XPath.XPathNodeType.Element).Cast<object>().Where((o, i) => i == 0));
            }
            using (var missing = new CXmlParser())
            {
                // A GUID file name in the temp folder names a file that doesn't exist, so opening
                // fails and errorDesc returns non-empty text.
                Assert.False(missing.openXmlForRead(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml")));
                Assert.NotEmpty(missing.errorDesc());
            }
        }

        [Fact]
        public void RegistrySettingsRoundTrip()
        {
            // A fresh GUID subkey under HKEY_CURRENT_USER means the first read finds nothing and
            // must leave the ref value as it was.
            string key = "HKEY_CURRENT_USER\\Software\\Welvidor\\Tests\\" + Guid.NewGuid().ToString("N");
            string value = "unchanged";
            Assert.False(StaticUtils.readStringFromRegistry(key, "Url", ref value));
            Assert.Equal("unchanged", value);
            // Writing creates the subkey, and the read after it returns the same text.
            Assert.True(StaticUtils.writeStringToRegistry(key, "Url", "http://127.0.0.1:8080/"));
            Assert.True(StaticUtils.readStringFromRegistry(key, "Url", ref value));
            Assert.Equal("http://127.0.0.1:8080/", value);
            // A comma is taken as the decimal separator, so "2,5" becomes 2.5.
            Assert.Equal(2.5, StaticUtils.StringToDouble("2,5"));
            string name = "Fan: 1 [A]";
            // The colon and the square brackets are dropped and the spaces kept, so "Fan: 1 [A]"
            // becomes "Fan 1 A".
            StaticUtils.RemoveIllegalRevitCharacters(ref name);
            Assert.Equal("Fan 1 A", name);
        }

        /// <summary>
        /// Adds an AHU type under mechanical equipment, places one instance at the origin and binds
        /// three shared parameters to that category in a single transaction. Afterwards the
        /// instance or its type carries each of the three; the symbol is returned through the out
        /// parameter for type-level reads.
        /// </summary>
        private static FamilyInstance PlaceUnit(Document doc, out FamilySymbol symbol)
        {
            symbol = StandInDocument.AddType(doc, BuiltInCategory.OST_MechanicalEquipment, "AHU", "Size 1");
            using (var t = new Transaction(doc, "place"))
            {
                t.Start();
                FamilyInstance unit = StandInDocument.Place(doc, symbol, 0, 0, 0);
                CParamDefs defs = CParamDefs.instance(doc.Application);
                // bindToCategory returns true once the definition is bound to the category in this
                // document.
                foreach (CSharedParamId id in new[] { CSharedParamId.SupplyAirFlow, CSharedParamId.ProductCode, CSharedParamId.AHU_Height })
                    Assert.True(defs.definition(id).bindToCategory(doc, BuiltInCategory.OST_MechanicalEquipment));
                t.Commit();
                return unit;
            }
        }

        [Fact]
        public void ProductParametersAreWrittenBySharedId()
        {
            Document doc = StandInDocument.NewProject();
            FamilyInstance unit = PlaceUnit(doc, out FamilySymbol symbol);
            using (var t = new Transaction(doc, "write"))
            {
                t.Start();
                // The wrapper looks each shared parameter up on the wrapped element through its
                // shared id.
                var parameters = new CElementParameters(unit);
                // The value is given in l/s and converted to the internal unit before it is
                // stored.
                Assert.True(parameters.setValue(CSharedParamId.SupplyAirFlow, 120.0, DisplayUnitType.DUT_LITERS_PER_SECOND));
                Assert.True(parameters.setValue<string>(CSharedParamId.ProductCode, "AHU-1"));
                // typeParameters wraps the instance's type, which is where AHU_Height lives.
                Assert.True(CElementParameters.typeParameters(unit).setValue(CSharedParamId.AHU_Height, 900.0, DisplayUnitType.DUT_MILLIMETERS));
                t.Commit();
            }
            double flow = 0, height = 0; string code = null;
            var read = new CElementParameters(unit);
            // Reading with the same display unit converts back, so 120 l/s returns as 120 to 6
            // digits.
            Assert.True(read.tryGetValue(CSharedParamId.SupplyAirFlow, ref flow, DisplayUnitType.DUT_LITERS_PER_SECOND));
            Assert.Equal(120.0, flow, 6);
            // The stored value is in cubic feet per second: 120 l/s is 0.12 m³/s, and 0.12 /
            // 0.3048³ ≈ 4.2378.
            Assert.Equal(120.0 * 0.001 / Math.Pow(0.3048, 3), unit.get_Parameter(CParamDefs.instance(doc.Application).definition(CSharedParamId.SupplyAirFlow).guid).AsDouble(), 6);
            Assert.True(read.tryGetValue<string>(CSharedParamId.ProductCode, ref code) && code == "AHU-1");
            // The static overload reads straight from the type element, without an instance.
            Assert.True(CElementParameters.tryGetValue(symbol, CSharedParamId.AHU_Height, ref height, DisplayUnitType.DUT_MILLIMETERS));
            Assert.Equal(900.0, height, 6);
            // AHU_Height is a type parameter: the instance has none.
            Assert.False(read.tryGetValue(CSharedParamId.AHU_Height, ref height, DisplayUnitType.DUT_MILLIMETERS));
            // ProductCode holds text, so writing a number with a unit is refused with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => read.setValue(CSharedParamId.ProductCode, 1.0, DisplayUnitType.DUT_MILLIMETERS));
            // An id with no definition throws the library's own exception instead of returning
            // null.
            Assert.Throws<EParamHandlingException>(() => read.parameter((CSharedParamId)2999));
        }

        [Fact]
        public void SharedParameterBindingIsCreatedOnceAndReused()
        {
            Document doc = StandInDocument.NewProject();
            FamilySymbol grille = StandInDocument.AddType(doc, BuiltInCategory.OST_DuctTerminal, "Grille", "G1");
            // The document's binding map is keyed by this definition's external definition.
            CSharedParamDef def = CParamDefs.instance(doc.Application).definition(CSharedParamId.VolumeFlow);
            using (var t = new Transaction(doc, "bind"))
            {
                t.Start();
                FamilyInstance first = StandInDocument.Place(doc, grille, 0, 0, 0);
                // Before the binding exists, an instance of the category has no parameter with
                // this GUID.
                Assert.Null(first.get_Parameter(def.guid));
                Assert.True(def.bindToCategory(doc, BuiltInCategory.OST_DuctTerminal));
                Binding binding = doc.ParameterBindings[def.externalDefinition];
                // Binding the same category again still returns true and adds nothing.
                Assert.True(def.bindToCategory(doc, BuiltInCategory.OST_DuctTerminal));
                // A second category extends the existing binding instead of creating a new one:
                // the map returns the same object, and its category set has 2 entries.
                Assert.True(def.bindToCategory(doc, BuiltInCategory.OST_MechanicalEquipment));
                Assert.Same(binding, doc.ParameterBindings[def.externalDefinition]);
                Assert.Equal(2, ((ElementBinding)binding).Categories.Size);
                // The binding reaches instances placed before it as well as instances placed after
                // it.
                Assert.NotNull(first.get_Parameter(def.guid));
                Assert.NotNull(StandInDocument.Place(doc, grille, 1, 0, 0).get_Parameter(def.guid));
                t.Commit();
            }
        }

        [Fact]
        public void ParameterBindingDefaultsParseText()
        {
            // With these arguments, the double default reads "1,5" as 1.5 using the comma
            // separator, while the integer default comes back as -1.
            var binding = new CCategoryBinding(BuiltInCategory.OST_DuctTerminal, true, true, "1,5", "");
            Assert.Equal(1.5, binding.defaultValueDouble);
            Assert.Equal(-1, binding.defaultValueInt);
            // Setting the integer default rewrites the text default to "4".
            binding.defaultValueInt = 4;
            Assert.Equal("4", binding.defaultValueStr);
            // Text that is not an element id gives InvalidElementId instead of throwing.
            Assert.Equal(ElementId.InvalidElementId, new CCategoryBinding(BuiltInCategory.OST_DuctTerminal, true, true, "x", "").defaultValueElementId);
            var def = new CFamilyParamDef("p", ParameterType.Length, BuiltInParameterGroup.PG_DATA);
            def.categoryBindings.Add(binding);
            // parameterBinding finds a binding by its category; asking for a category with no
            // binding throws InvalidOperationException.
            Assert.Same(binding, def.parameterBinding(BuiltInCategory.OST_DuctTerminal, 0));
            Assert.Throws<System.InvalidOperationException>(() => def.parameterBinding(BuiltInCategory.OST_DuctCurves, 5));
        }

        [Fact]
        public void PickIsLimitedToTheFilteredCategory()
        {
            Document doc = StandInDocument.NewProject();
            FamilyInstance unit = StandInDocument.Place(doc, StandInDocument.AddType(doc, BuiltInCategory.OST_MechanicalEquipment, "AHU", "1"), 0, 0, 0);
            FamilyInstance grille = StandInDocument.Place(doc, StandInDocument.AddType(doc, BuiltInCategory.OST_DuctTerminal, "Grille", "G1"), 1, 0, 0);
            var uiDoc = new UIDocument(doc);
            // The pick queue is static and may still hold picks from an earlier test, so it is
            // emptied first.
            Autodesk.Revit.UI.Selection.Selection.PendingPicks.Clear();
            // The unit is picked first. The duct-terminal filter passes over it, and the grille,
            // picked next, is returned; this leaves the queue empty for the Esc case.
            Autodesk.Revit.UI.Selection.Selection.PendingPicks.Enqueue(unit.Id);
            Autodesk.Revit.UI.Selection.Selection.PendingPicks.Enqueue(grille.Id);
            using (var selection = new CSelection(uiDoc))
            {
                selection.addFilter(BuiltInCategory.OST_DuctTerminal);
                Assert.Same(grille, selection.selectElement("Pick a terminal"));
                // The accepted pick also becomes the document's selection, which holds only the
                // grille.
                Assert.Equal(new[] { grille.Id }, uiDoc.Selection.GetElementIds());
                // No more picks: the user pressed Esc.
                Assert.Null(selection.selectElement("Pick a terminal"));
            }
        }

        [Fact]
        public void PartClassCodesMapToNamesAndBack()
        {
            Assert.Equal("dFireDamperType", QpdUtils.partClassCIDToName("AXF"));
            // Each code maps to a name, the name to an id, and the id back to the same code, so
            // the three lookups agree for these codes.
            foreach (string code in new[] { "AXF", "ASD", "AED" })
                Assert.Equal(code, QpdUtils.partClassIDToCID(QpdUtils.partClassNameToId(QpdUtils.partClassCIDToName(code))));
        }

        [Fact]
        public void InstancesArePlacedAtPickedPointsMovedAndTurned()
        {
            Document doc = StandInDocument.NewProject();
            FamilySymbol symbol = StandInDocument.AddType(doc, BuiltInCategory.OST_MechanicalEquipment, "AHU", "1");
            var uiDoc = new UIDocument(doc);
            // The point queue is static like the pick queue, and clearing it drops points left by
            // other tests.
            Autodesk.Revit.UI.Selection.Selection.PendingPoints.Clear();
            Autodesk.Revit.UI.Selection.Selection.PendingPoints.Enqueue(new XYZ(1, 2, 0));
            Autodesk.Revit.UI.Selection.Selection.PendingPoints.Enqueue(new XYZ(5, 0, 0));
            // placeInstances places one instance per queued point and stops when the queue runs
            // dry, so two points give two instances.
            List<Element> placed = new CInstanceCreator(doc.Application, uiDoc, symbol).placeInstances();
            Assert.Equal(2, placed.Count);
            var unit = (FamilyInstance)placed[0];
            Assert.True(((LocationPoint)unit.Location).Point.IsAlmostEqualTo(new XYZ(1, 2, 0)));
            // Placed instances take the level of the active view.
            Assert.Equal(doc.ActiveView.GenLevel.Id, unit.LevelId);

            using (var t = new Transaction(doc, "move"))
            {
                t.Start();
                Assert.True(CInstanceCreator.moveTo(unit, new XYZ(3, 3, 0)));
                // The first vector sets the facing and the second the up direction, so facing +X
                // with Z up makes the unit face BasisX.
                Assert.True(CInstanceCreator.rotateInstance(unit, new XYZ(1, 0, 0), XYZ.BasisZ));
                t.Commit();
            }
            Assert.True(((LocationPoint)unit.Location).Point.IsAlmostEqualTo(new XYZ(3, 3, 0)));
            Assert.True(unit.FacingOrientation.IsAlmostEqualTo(XYZ.BasisX, 1e-9));
            using (var t = new Transaction(doc, "turn"))
            {
                t.Start();
                // Facing straight up: the second vector gives the turn.
                Assert.True(CInstanceCreator.rotateInstance(unit, XYZ.BasisZ, XYZ.BasisY.Negate()));
                // Two parallel vectors give no turn: the call returns false and the facing stays
                // -Y, as the next check shows.
                Assert.False(CInstanceCreator.rotateInstance(unit, XYZ.BasisZ, XYZ.BasisZ));
                t.Commit();
            }
            Assert.True(unit.FacingOrientation.IsAlmostEqualTo(XYZ.BasisY.Negate(), 1e-9));
            // No point picked: nothing is placed.
            Assert.Empty(new CInstanceCreator(doc.Application, uiDoc, symbol).placeInstances(true));
        }
    }
}
