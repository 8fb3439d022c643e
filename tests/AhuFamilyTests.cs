/*
 * Tests that CPluginAhuCreator turns the unit description in data/Ahu.xml into Revit families, and
 * that what it stores on families and instances comes back after a save and reopen. Each test
 * opens a new project, builds the families from the XML (sometimes edited in memory first), places
 * instances inside transactions and then checks categories, connectors, parameters, the stored XML
 * and extensible storage. The last test checks that a broken or unknown description yields null
 * and leaves no family in the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using BelviLix.Plugins.Revit.BL;
using MagiDefines;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Sharing the "Product families" collection keeps these tests from running in parallel with
    /// the other classes in it, and the SharedParameterSetting fixture is built once for the whole
    /// class.
    /// </summary>
    [Collection("Product families")]
    public class AhuFamilyTests : IClassFixture<SharedParameterSetting>
    {
        /// <summary>
        /// The directory of the test assembly, taken from its CodeBase as a local path; the data
        /// file and the FamilyTemplates folder are looked up beside it.
        /// </summary>
        private static string Folder => Path.GetDirectoryName(new Uri(typeof(AhuFamilyTests).Assembly.CodeBase).LocalPath);
        /// <summary>
        /// The file is read again on every access, so a test that edits the text with Replace or
        /// Parse works on its own copy.
        /// </summary>
        private static string Xml => File.ReadAllText(Path.Combine(Folder, "data", "Ahu.xml"));

        /// <summary>
        /// The creator gets the application, the document, the template folder and the description
        /// text; as the last test shows, it returns null for a description it cannot build.
        /// </summary>
        private static List<FamilySymbol> Create(Document doc, string xml) =>
            new CPluginAhuCreator(doc.Application, doc, Path.Combine(Folder, "FamilyTemplates"), xml).CreateFamilies();

        [Fact]
        public void UnitFamiliesArePlacedAndTheirDataSurvivesSaving()
        {
            Document doc = StandInDocument.NewProject();
            List<FamilySymbol> symbols = Create(doc, Xml);
            // The unit's family comes first and its component second, and the tests below rely on
            // that order when they index symbols.
            Assert.Equal(new[] { "AHU-1", "HC-1" }, symbols.Select(s => s.Family.Name));
            Assert.Equal((int)BuiltInCategory.OST_MechanicalEquipment, symbols[0].Category.Id.IntegerValue);
            Assert.Equal((int)BuiltInCategory.OST_DuctAccessory, symbols[1].Category.Id.IntegerValue);
            // The data sheet link is a parameter of the unit's type.
            Assert.Equal("http://127.0.0.1/ahu-1.pdf", symbols[0].LookupParameter("Data sheet").AsString());

            FamilyInstance unit, coil, second;
            using (var t = new Transaction(doc, "place"))
            {
                t.Start();
                // The second unit at x 20 only serves as the target of the related-unit link.
                unit = StandInDocument.Place(doc, symbols[0], 0, 0, 0);
                coil = StandInDocument.Place(doc, symbols[1], 2, 0, 0);
                second = StandInDocument.Place(doc, symbols[0], 20, 0, 0);
                // These writes change element data, so they must stay inside the started
                // transaction.
                CPluginAhuCreator.setComponentIds(unit, new List<ElementId> { coil.Id });
                CPluginAhuCreator.setRelatedAhuId(unit, second.Id);
                CPluginAhuCreator.addDocument(unit, "Manual", "pdf", "JVBERi0=");
                t.Commit();
            }
            Assert.Equal(2, unit.MEPModel.ConnectorManager.Connectors.Size);
            Assert.Equal(2, coil.MEPModel.ConnectorManager.Connectors.Size);

            // A fresh GUID file name keeps concurrent or repeated runs from overwriting each
            // other's saved project.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".rvt");
            doc.SaveAs(path);
            Document reopened = doc.Application.OpenDocumentFile(path);
            // Element ids are expected to survive the save, which is why the reopened unit is
            // found by the id it had before.
            var unit2 = (FamilyInstance)reopened.GetElement(unit.Id);
            Assert.Contains("<ProductCode>AHU-1</ProductCode>", CPluginAhuCreator.getXmlData(unit2));
            // For the component the XML is read from the family, not from the instance as for the
            // unit.
            Assert.Contains("<ProductCode>HC-1</ProductCode>", CPluginAhuCreator.getXmlData(((FamilyInstance)reopened.GetElement(coil.Id)).Symbol.Family));
            CPluginAhuCreator.getRelatedInstanceIds(unit2, out ElementId related, out List<ElementId> components);
            Assert.Equal(second.Id, related);
            Assert.Equal(new[] { coil.Id }, components);
            Schema schema = Schema.Lookup(new Guid("4878e97d-7bdb-4012-a366-73f7cb238807"));
            // Each stored document entry is its file type and content joined by a newline, keyed
            // by its name.
            Assert.Equal("pdf\nJVBERi0=", unit2.GetEntity(schema).Get<IDictionary<string, string>>("documents")["Manual"]);

            // Clearing documents writes to the element, so it needs its own transaction in the
            // reopened document.
            using (var t = new Transaction(reopened, "clear"))
            {
                t.Start();
                CPluginAhuCreator.clearDocuments(unit2);
                t.Commit();
            }
            Assert.Empty(unit2.GetEntity(schema).Get<IDictionary<string, string>>("documents"));
            // The coil was never given relations, so it reads back as InvalidElementId and an
            // empty component list.
            CPluginAhuCreator.getRelatedInstanceIds((FamilyInstance)reopened.GetElement(coil.Id), out related, out components);
            Assert.Equal(ElementId.InvalidElementId, related);
            Assert.Empty(components);
        }

        [Fact]
        public void ComponentIsStoredAsItsOwnDocumentAndPartsCarryTheValuesThePlugInWrites()
        {
            Document doc = StandInDocument.NewProject();
            List<FamilySymbol> symbols = Create(doc, Xml);
            // The readers deserialize a component on its own: root named by its type, xsi declared.
            XElement component = XElement.Parse(CPluginAhuCreator.getXmlData(symbols[1].Family));
            // The xsi namespace is used below both to check that the prefix is declared and to
            // read xsi:type attributes.
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            Assert.Equal("BelviLixAhuComponent", component.Name.LocalName);
            // The root carries no xsi:type, yet the prefix must still be declared because the
            // child Connection element uses it.
            Assert.Null(component.Attribute(xsi + "type"));
            Assert.Equal(xsi, component.GetNamespaceOfPrefix("xsi"));
            Assert.Equal("HC-1", (string)component.Element("ProductCode"));
            Assert.Equal("BelviLixAhuConnection", (string)component.Element("Connection").Attribute(xsi + "type"));
            Assert.Equal("BelviLixAhu", XElement.Parse(CPluginAhuCreator.getXmlData(symbols[0].Family)).Name.LocalName);

            FamilyInstance unit, coil;
            using (var t = new Transaction(doc, "place"))
            {
                t.Start();
                unit = StandInDocument.Place(doc, symbols[0], 0, 0, 0);
                coil = StandInDocument.Place(doc, symbols[1], 2, 0, 0);
                // setValue returns true when the value is written; numbers carry a display unit
                // and text values such as weight are passed as strings, and both int and double
                // numbers are accepted.
                var unitValues = new CElementParameters(unit);
                Assert.True(unitValues.setValue("Pressure rise, supply", 300.0, DisplayUnitType.DUT_PASCALS));
                Assert.True(unitValues.setValue("External pressure, supply", 250, DisplayUnitType.DUT_PASCALS));
                Assert.True(unitValues.setValue("Weight", "850 kg"));
                Assert.True(unitValues.setValue("Supply 1 Flow", 1200.0, DisplayUnitType.DUT_LITERS_PER_SECOND));
                Assert.True(unitValues.setValue("Extract 1 Flow", 1100.0, DisplayUnitType.DUT_LITERS_PER_SECOND));
                Assert.True(unitValues.setValue("Supply 1 Pressure drop", 120.0, DisplayUnitType.DUT_PASCALS));
                var coilValues = new CElementParameters(coil);
                Assert.True(coilValues.setValue("Heating power", "4500 W"));
                Assert.True(coilValues.setValue("Heating supply 1 Pressure drop", 8.0, DisplayUnitType.DUT_PASCALS));
                t.Commit();
            }
            // Flow is stored in internal units, so the value is converted back to l/s and compared
            // to six decimals.
            Assert.Equal(1200.0, UnitUtils.ConvertFromInternalUnits(unit.LookupParameter("Supply 1 Flow").AsDouble(), DisplayUnitType.DUT_LITERS_PER_SECOND), 6);
            // Hidden properties and a component's hidden connection values get no parameter.
            Assert.Null(unit.LookupParameter("Internal id"));
            // The coil gets a pressure drop parameter for its heating connection but no flow
            // parameter for it.
            Assert.Null(coil.LookupParameter("Heating supply 1 Flow"));
        }

        [Fact]
        public void EachDuctConnectorIsReadBackAsTheSystemTypeOfItsConnection()
        {
            // Outdoor and exhaust connections beside the file's supply and extract.
            XElement ahu = XElement.Parse(Xml);
            // The last Connection of the file is the extract one, and its copies keep all of its
            // values except system type and Y position.
            XElement extract = ahu.Elements("Connection").Last();
            foreach (var added in new[] { Tuple.Create("outdoor", "300"), Tuple.Create("exhaust", "-300") })
            {
                // The XElement copy constructor makes a deep copy, so editing the copy leaves the
                // extract element unchanged.
                var connection = new XElement(extract);
                connection.Element("SystemType").Value = added.Item1;
                connection.Element("PositionInMainPartCS").Element("Y").Value = added.Item2;
                // Each copy goes right after extract, so the final order is extract, exhaust,
                // outdoor; the order doesn't matter because connectors are matched by position.
                extract.AddAfterSelf(connection);
            }
            var types = new Dictionary<string, EWA_SystemType>
            {
                { "supply", EWA_SystemType.EST_HVAC_Supply }, { "extract", EWA_SystemType.EST_HVAC_Extract },
                { "outdoor", EWA_SystemType.EST_HVAC_Outdoor }, { "exhaust", EWA_SystemType.EST_HVAC_Exhaust },
            };
            Document doc = StandInDocument.NewProject();
            FamilySymbol symbol = Create(doc, ahu.ToString())[0];
            FamilyInstance unit;
            using (var t = new Transaction(doc, "place"))
            {
                t.Start();
                unit = StandInDocument.Place(doc, symbol, 0, 0, 0);
                t.Commit();
            }
            // Only HVAC-domain connectors are counted: supply, extract and the two added ones.
            var connectors = unit.MEPModel.ConnectorManager.Connectors.Where(c => c.Domain == Domain.DomainHvac).ToList();
            Assert.Equal(4, connectors.Count);
            foreach (Connector connector in connectors)
            {
                // Positions are in millimetres and are divided by 304.8 to get feet, Revit's
                // internal length; for example Y 300 becomes about 0.984 ft. Single throws unless
                // exactly one connection matches, which is why the added copies got distinct Y
                // values.
                XElement connection = ahu.Elements("Connection").Single(c => connector.Origin.IsAlmostEqualTo(new XYZ(
                    (double)c.Element("PositionInMainPartCS").Element("X"), (double)c.Element("PositionInMainPartCS").Element("Y"),
                    (double)c.Element("PositionInMainPartCS").Element("Z")).Divide(304.8), 1e-6));
                // The connector's duct system type together with its assigned flow direction must
                // convert back to the EWA type named in the description.
                Assert.Equal(types[(string)connection.Element("SystemType")],
                    SystemTypeConverter.ConvertDuctSystemTypeToEWASystemType(connector.DuctSystemType, connector.AssignedFlowDirection));
            }
        }

        [Fact]
        public void DescriptionWithAnUnknownComponentBuildsNothing()
        {
            Document doc = StandInDocument.NewProject();
            // An unknown medium, a missing Length element and text that is not well-formed XML
            // must each make the creator return null.
            Assert.Null(Create(doc, Xml.Replace("heating_inlet", "mystery_medium")));
            Assert.Null(Create(doc, Xml.Replace("<Length>300</Length>", string.Empty)));
            Assert.Null(Create(doc, "<Part>"));
            // None of the failed attempts may leave a family behind in the document.
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(Family)).ToElements());
        }
    }
}
