/*
 * Builds product families from a request and checks the loaded symbol, the placed instance, the
 * family's form data and a size parameter, and that bad input gives no family. Request writes a
 * "CreateFamily" XML document into a memory stream that names the part class, the product, the two
 * database files in the data folder and a template folder. Create hands that stream, with the
 * document and its application, to CPluginFamilyCreator and returns what CreateFamily gives.
 * ProSilencerTests also calls Create, so its parameters and its default template folder are shared
 * with that class.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Sharing the "Product families" collection keeps these tests from running in parallel with
    /// the other classes in it. The SharedParameterSetting fixture is made once for the class.
    /// </summary>
    [Collection("Product families")]
    public class FamilyCreationTests : IClassFixture<SharedParameterSetting>
    {
        /// <summary>
        /// CodeBase gives the build folder even when the runner loads a shadow copy, so the data
        /// and FamilyTemplates folders are looked up beside the built assembly.
        /// </summary>
        private static string Folder => Path.GetDirectoryName(new Uri(typeof(FamilyCreationTests).Assembly.CodeBase).LocalPath);

        /// <summary>The request an add-in writes for the family creator.</summary>
        private static MemoryStream Request(string partClass, string productId, string templateFolder)
        {
            var stream = new MemoryStream();
            using (var parser = new CXmlParser())
            {
                parser.createXmlFile("CreateFamily");
                parser.insertStringValue("QPDClass/Name", partClass);
                parser.insertStringValue("ProductID", productId);
                // Both database files come from the data folder beside the assembly; only the part
                // class, product id and template folder vary between calls.
                parser.insertStringValue("QPD/Filename", Path.Combine(Folder, "data", "Products.qpd"));
                parser.insertStringValue("DDQ/Filename", Path.Combine(Folder, "data", "Products.ddq"));
                parser.insertStringValue("TemplateFolder", templateFolder);
                parser.saveXmlStream(stream);
            }
            return stream;
        }

        /// <summary>
        /// Returns null when the creator makes no family; the failure test relies on this.
        /// </summary>
        internal static FamilySymbol Create(Document doc, string partClass, string productId, string templateFolder = null)
        {
            // A null templateFolder falls back to FamilyTemplates beside the assembly. The creator
            // is disposed once CreateFamily returns, and callers go on using the returned symbol.
            using (var creator = new CPluginFamilyCreator(doc.Application, doc, Request(partClass, productId, templateFolder ?? Path.Combine(Folder, "FamilyTemplates"))))
                return creator.CreateFamily();
        }

        /// <summary>
        /// Each row gives the part class, the product id, the expected built-in category and the
        /// connector count on a placed instance.
        /// </summary>
        [Theory]
        [InlineData("dFanType", "FAN-315", BuiltInCategory.OST_MechanicalEquipment, 2)]
        [InlineData("dSilencerType", "SIL-400x200", BuiltInCategory.OST_DuctAccessory, 2)]
        [InlineData("CoolingBeamType", "CB-1200", BuiltInCategory.OST_DuctTerminal, 3)]
        public void ProductFamilyIsCreatedLoadedAndPlaced(string partClass, string productId, BuiltInCategory category, int connectors)
        {
            Document doc = StandInDocument.NewProject();
            FamilySymbol symbol = Create(doc, partClass, productId);
            Assert.NotNull(symbol);
            Assert.Equal(productId, symbol.Family.Name);
            // Category.Id is an ElementId, so its integer value is compared with the enum cast to
            // int.
            Assert.Equal((int)category, symbol.Category.Id.IntegerValue);
            Assert.True(symbol.IsActive);

            FamilyInstance instance;
            // Placing an instance changes the document, so it runs inside a transaction that is
            // committed before the connectors are read.
            using (var t = new Transaction(doc, "place"))
            {
                t.Start();
                instance = StandInDocument.Place(doc, symbol, 10, 0, 0);
                t.Commit();
            }
            Assert.Equal(connectors, instance.MEPModel.ConnectorManager.Connectors.Size);
            string code = null;
            // tryGetValue fills code by ref and returns false when the instance lacks the
            // parameter.
            Assert.True(new CElementParameters(instance).tryGetValue<string>(CSharedParamId.ProductCode, ref code));
            Assert.Equal(productId, code);

            // The family's forms come from the database's primitives, tagged with their ids.
            Document familyDoc = doc.EditFamily(symbol.Family);
            // Exactly one GenericForm is expected, and its "QmdPrimitiveData" dictionary must
            // carry the id "1".
            var forms = new FilteredElementCollector(familyDoc).OfClass(typeof(GenericForm)).ToElements();
            Assert.Single(forms);
            var data = new System.Collections.Generic.Dictionary<string, string>();
            Assert.True(new CElementData(forms[0]).tryGetDictionary("QmdPrimitiveData", ref data));
            Assert.Equal("1", data["QmdPrimitiveId"]);
            // Closing the family document without saving leaves the project's loaded family as it
            // was.
            familyDoc.Close(false);
        }

        [Fact]
        public void DuctSizeOfTheRequestSetsTheFamilysSize()
        {
            Document doc = StandInDocument.NewProject();
            FamilySymbol symbol = Create(doc, "dSilencerType", "SIL-400x200");
            Document familyDoc = doc.EditFamily(symbol.Family);
            FamilyParameter length = familyDoc.FamilyManager.get_Parameter("L");
            // The request's 900 mm length becomes Revit's internal feet: 900 / 304.8 ≈ 2.952756,
            // compared to 6 decimal places.
            Assert.Equal(900 / 304.8, familyDoc.FamilyManager.CurrentType.AsDouble(length).Value, 6);
            familyDoc.Close(false);
        }

        [Fact]
        public void UnknownProductOrMissingTemplatesGiveNoFamily()
        {
            Document doc = StandInDocument.NewProject();
            // There are three failure cases: an unknown id, an id that belongs to another part
            // class, and a template folder with no templates. Each must return null, and the last
            // assertion shows none of them loads a Family into the project.
            Assert.Null(Create(doc, "dFanType", "FAN-999"));
            Assert.Null(Create(doc, "dSilencerType", "FAN-315"));
            Assert.Null(Create(doc, "dFanType", "FAN-315", Path.Combine(Folder, "NoTemplates")));
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(Family)).ToElements());
        }
    }
}
