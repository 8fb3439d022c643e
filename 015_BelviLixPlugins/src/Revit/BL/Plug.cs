using System.IO;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace BelviLix.Plugins.Revit.BL
{
    /// <summary>
    /// A plug closes a duct connection of a unit that no duct is joined to: an instance of the
    /// family "Plug" (loaded from Plug.rfa in the FamilyTemplates folder beside the installation
    /// when the document has none) whose connector is joined to the unit's connector.
    /// </summary>
    public class Plug
    {
        private const string PlugFamilyName = "Plug";
        private const double FeetToMillimeters = 304.8;

        private readonly UIDocument uiDoc;

        public Plug()
        {
        }

        public Plug(UIDocument uiDoc)
        {
            this.uiDoc = uiDoc;
        }

        public bool IsPlugged(Connector connector)
        {
            return GetPlug(connector) != null;
        }

        /// <summary>
        /// Deletes the plug joined to the connector; false when it has none.
        /// </summary>
        public bool DeletePlug(Connector connector)
        {
            FamilyInstance plug = GetPlug(connector);
            if (plug == null)
            {
                return false;
            }

            using (Transaction transaction = new Transaction(uiDoc.Document, "Delete plug"))
            {
                transaction.Start();
                plug.MEPModel.ConnectorManager.Connectors.Cast<Connector>().First(c => c.IsConnectedTo(connector)).DisconnectFrom(connector);
                uiDoc.Document.Delete(plug.Id);
                transaction.Commit();
            }
            return true;
        }

        /// <summary>
        /// Places a plug at the connector, given in millimetres in the unit's own coordinates, and
        /// joins it to the connector; false when there is no plug family or the plug has no
        /// connector.
        /// </summary>
        public bool CreatePlug(Connector connector, XYZ locationInMainPartCS_mm, Level level)
        {
            Document document = uiDoc.Document;
            XYZ location = ((FamilyInstance)connector.Owner).GetTransform().OfPoint(locationInMainPartCS_mm / FeetToMillimeters);

            using (Transaction transaction = new Transaction(document, "Add plug"))
            {
                transaction.Start();
                FamilySymbol symbol = GetPlugSymbol(document);
                Connector plugConnector = null;
                if (symbol != null)
                {
                    symbol.Activate();
                    FamilyInstance plug = document.Create.NewFamilyInstance(location, symbol, level, StructuralType.NonStructural);
                    plugConnector = plug.MEPModel.ConnectorManager.Connectors.Cast<Connector>().FirstOrDefault();
                }
                if (plugConnector == null)
                {
                    transaction.RollBack();
                    return false;
                }
                plugConnector.ConnectTo(connector);
                transaction.Commit();
            }
            return true;
        }

        private static FamilyInstance GetPlug(Connector connector)
        {
            return connector.AllRefs.Cast<Connector>()
                .Select(c => c.Owner as FamilyInstance)
                .FirstOrDefault(i => i != null && i.Symbol.Family.Name == PlugFamilyName);
        }

        private static FamilySymbol GetPlugSymbol(Document document)
        {
            FamilySymbol symbol = FindPlugSymbol(document);
            string file = Path.Combine(InstallationInfo.GetInstance().GetInstallationDirectory(), "FamilyTemplates", PlugFamilyName + ".rfa");
            if (symbol == null && File.Exists(file) && document.LoadFamily(file))
            {
                symbol = FindPlugSymbol(document);
            }
            return symbol;
        }

        private static FamilySymbol FindPlugSymbol(Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.Family.Name == PlugFamilyName);
        }
    }
}
