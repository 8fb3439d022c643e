using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Security.Tests
{
    /// <summary>
    /// Tests that queue the user's picks (the host's shared pick queues) or answer the process's
    /// message boxes run alone.
    /// </summary>
    [Xunit.CollectionDefinition("Host picks", DisableParallelization = true)]
    public class HostPicksCollection { }

    /// <summary>
    /// Tests that create product families through the library run alone: the family creator saves
    /// each family under its name in one temporary folder and loads it from there.
    /// </summary>
    [Xunit.CollectionDefinition("Product families", DisableParallelization = true)]
    public class ProductFamiliesCollection { }

    /// <summary>Builds stand-in documents for the tests, as the host's loaded families would be.</summary>
    internal static class StandInDocument
    {
        public static Document NewProject() => new Application().NewProjectDocument(string.Empty);

        public static FamilySymbol AddType(Document doc, BuiltInCategory category, string family, string type)
        {
            var fam = doc.AddElement(new Family(doc) { FamilyCategory = doc.GetCategory(category) });
            fam.Name = family;
            var symbol = doc.AddElement(new FamilySymbol(doc, fam));
            symbol.Name = type;
            symbol.Activate();
            return symbol;
        }

        public static FamilyInstance Place(Document doc, FamilySymbol symbol, double x, double y, double z) =>
            doc.Create.NewFamilyInstance(new XYZ(x, y, z), symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
    }
}
