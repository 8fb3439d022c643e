/*
 * Checks the parts of the ProSilencer add-in that work without WPF. A silencer family made by
 * FamilyCreationTests.Create is placed, and the shared parameters the insert writes must each
 * accept a value. The manifest must name an IExternalApplication, and the assembly's resources
 * must hold the 16 and 32 pixel ribbon images.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The ProSilencer add-in (007) as far as it loads without WPF: its application object and
    /// "Insert ProSilencer" reach WPF types, so only what Revit reads of it before it makes the
    /// application object runs here.
    /// </summary>
    [Collection("Product families")]
    public class ProSilencerTests : IClassFixture<SharedParameterSetting>
    {
        [Fact]
        public void TheSilencersFamilyTakesTheValuesTheInsertWrites()
        {
            // InstallToPureRevit makes the family through CPluginFamilyCreator, then writes these
            // shared parameters on each placed silencer (a duct accessory).
            Document doc = StandInDocument.NewProject();
            // This reuses the family creation path of FamilyCreationTests, which shares this
            // class's "Product families" collection.
            FamilySymbol symbol = FamilyCreationTests.Create(doc, "dSilencerType", "SIL-400x200");
            using (var t = new Transaction(doc, "Set instance parameters"))
            {
                t.Start();
                var values = new CElementParameters(StandInDocument.Place(doc, symbol, 0, 0, 0));
                // Every setValue must return true, meaning each listed parameter exists on the
                // placed silencer and takes a value in the given unit: 120 L/s for the flows, 500
                // W for the powers and 40 Pa for the pressures.
                foreach (CSharedParamId id in new[] { CSharedParamId.VolumeFlow, CSharedParamId.SupplyAirFlow, CSharedParamId.ExtractAirFlow })
                    Assert.True(values.setValue(id, 120.0, DisplayUnitType.DUT_LITERS_PER_SECOND));
                foreach (CSharedParamId id in new[] { CSharedParamId.CoolingPower, CSharedParamId.HeatingPower })
                    Assert.True(values.setValue(id, 500.0, DisplayUnitType.DUT_WATTS));
                foreach (CSharedParamId id in new[] { CSharedParamId.SupplyPressureLoss, CSharedParamId.ExtractPressureLoss, CSharedParamId.SupplyPressureDrop, CSharedParamId.ExtractPressureDrop })
                    Assert.True(values.setValue(id, 40.0, DisplayUnitType.DUT_PASCALS));
                t.Commit();
            }
        }

        [Fact]
        public void TheManifestReachesTheApplicationAndTheRibbonImages()
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(ProSilencerTests).Assembly.CodeBase).LocalPath);
            XElement addIn = XElement.Load(Path.Combine(folder, "ProSilencer.addin")).Element("AddIn");
            Assert.Equal("Application", (string)addIn.Attribute("Type"));
            // The manifest's assembly is loaded by path, and its FullClassName must resolve
            // (throwOnError true) to an IExternalApplication.
            Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, (string)addIn.Element("Assembly")));
            Assert.True(typeof(IExternalApplication).IsAssignableFrom(assembly.GetType((string)addIn.Element("FullClassName"), true)));

            Type resources = assembly.GetType("BelviLix.Plugins.Revit.ProSilencer.Properties.Resources", true);
            foreach (int size in new[] { 16, 32 })
            {
                // The generated Resources properties are static and non-public, so they are read
                // by reflection; each bitmap must be exactly size by size pixels.
                var image = (Bitmap)resources.GetProperty("ProSilencerInsert" + size + "x" + size, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                Assert.Equal(new Size(size, size), image.Size);
            }
        }
    }
}
