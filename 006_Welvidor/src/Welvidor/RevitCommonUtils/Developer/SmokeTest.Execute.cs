using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils.Developer
{
    public partial class SmokeTest
    {
        /// <summary>
        /// Developer check that the library works inside the host: with a document open it writes
        /// the library version to the journal; given a family-creator request (journal data
        /// "Request": the path of a CreateFamily XML) it creates that family, places an instance at
        /// the origin and stores and reads back element data on it. Fails with a message otherwise.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDocument = commandData.Application.ActiveUIDocument;
            if (uiDocument == null || uiDocument.Document == null)
            {
                message = "No document is open";
                return Result.Failed;
            }
            Autodesk.Revit.ApplicationServices.Application app = commandData.Application.Application;
            app.WriteJournalComment("Welvidor.RevitCommonUtils " + StaticUtils.getPluginVersion(this), false);

            string request;
            if (commandData.JournalData == null || !commandData.JournalData.TryGetValue("Request", out request))
                return Result.Succeeded;
            Document doc = uiDocument.Document;
            FamilySymbol symbol;
            using (FileStream stream = File.OpenRead(request))
            using (CPluginFamilyCreator creator = new CPluginFamilyCreator(app, doc, stream))
                symbol = creator.CreateFamily();
            if (symbol == null)
            {
                message = "Family creation failed";
                return Result.Failed;
            }
            Dictionary<string, string> data = null;
            using (Transaction transaction = new Transaction(doc, "Smoke test"))
            {
                transaction.Start();
                FamilyInstance instance = doc.Create.NewFamilyInstance(XYZ.Zero, symbol, StructuralType.NonStructural);
                CElementData storage = new CElementData(instance);
                storage.setDictionary("SmokeTest", new Dictionary<string, string> { { "Family", symbol.Family.Name } });
                storage.save();
                transaction.Commit();
                new CElementData(instance).tryGetDictionary("SmokeTest", ref data);
            }
            if (data == null || data["Family"] != symbol.Family.Name)
            {
                message = "Element data was not stored";
                return Result.Failed;
            }
            app.WriteJournalComment("SmokeTest: family " + symbol.Family.Name + " created and placed", false);
            return Result.Succeeded;
        }
    }
}
