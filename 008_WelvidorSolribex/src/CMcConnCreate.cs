/*
 * Downloads a unit's model database and its dictionary to local paths, then has the library build
 * one family for the unit and one for each component, place them and join them with ducts.
 * openDatabase must run first, because createPartFamily passes the same local paths m_qpdPath and
 * m_ddqPath in its XML request. The native CQbase block allocated by the constructor is what
 * QpdUtils.openQb opens. createAndInstallFamilies sets m_ductType from the placed unit, and
 * drawDuct reads it; when no duct series is found, drawDuct returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Welvidor.RevitCommonUtils;

namespace Welvidor.Solribex
{
    public partial class CMcConn
    {
        public unsafe CMcConn()
        {
            this.m_unitData = new CExUnitData();
            this.m_ducts = new CSelectedDucts();
            // m_qb points to native memory the size of CQbase; openDatabase passes this pointer to
            // QpdUtils.openQb.
            this.m_qb = (CQbase*)Module1.@new(sizeof(CQbase));
            this.initializeStatsDB();
        }

        /// <summary>
        /// Downloads the unit's model database (and its dictionary, the .ddq of the same name
        /// beside it) and opens it.
        /// </summary>
        public unsafe bool openDatabase()
        {
            string url = this.m_unitData.databaseFileUrl;
            // Only an empty URL is rejected here, with a message box and no download.
            if (url == string.Empty)
            {
                System.Windows.Forms.MessageBox.Show("Model database missing from the unit data", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            try
            {
                using (WebClient client = new WebClient())
                {
                    // Both downloads write to fixed local paths. The dictionary URL swaps only the
                    // extension, so ".../unit.qpd" becomes ".../unit.ddq".
                    client.DownloadFile(url, this.m_qpdPath);
                    client.DownloadFile(Path.ChangeExtension(url, ".ddq"), this.m_ddqPath);
                }
            }
            catch (WebException exception)
            {
                System.Windows.Forms.MessageBox.Show("Cannot download the model database:\n" + exception.Message, "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            if (!QpdUtils.openQb(this.m_qb, this.m_ddqPath, this.m_qpdPath, true))
            {
                System.Windows.Forms.MessageBox.Show("Cannot open the model database", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the unit's family and its components' families, places the unit at the point the
        /// user picks and the components on its connections, with ducts between them.
        /// </summary>
        public bool createAndInstallFamilies(Autodesk.Revit.ApplicationServices.Application app, UIDocument uiDoc)
        {
            // The unit's family is built first; if it fails, no component family is attempted.
            FamilySymbol unitSymbol = this.createPartFamily(app, uiDoc.Document, this.m_unitData);
            if (unitSymbol == null)
            {
                System.Windows.Forms.MessageBox.Show("Air handling unit creation failed", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            List<FamilySymbol> symbols = new List<FamilySymbol>();
            // The loop returns false at the first failed component, so on success symbols holds
            // one symbol per component, in the order of m_unitData.components.
            foreach (CExUnitData component in this.m_unitData.components)
            {
                FamilySymbol symbol = this.createPartFamily(app, uiDoc.Document, component);
                if (symbol == null)
                {
                    System.Windows.Forms.MessageBox.Show("Component " + component.productId + " creation failed", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                    return false;
                }
                symbols.Add(symbol);
            }
            // The first placed element is taken as the unit instance that the components are
            // placed against.
            List<Element> instances = new CInstanceCreator(app, uiDoc, unitSymbol).placeInstances(true);
            if (instances.Count == 0)
            {
                return false;
            }
            List<MEPCurveType> ductSeries = this.getDuctSeriesList(uiDoc.Document, instances);
            // Only the first series is used; when none is found, m_ductType becomes null.
            this.m_ductType = ductSeries.Count > 0 ? ductSeries[0] as DuctType : null;
            if (!this.placeComponents(app, uiDoc, (FamilyInstance)instances[0], symbols))
            {
                System.Windows.Forms.MessageBox.Show("External components could not be placed", "Solribex Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            this.addInsertStats(uiDoc, this.m_unitData.productCode, this.m_unitData.unitItemCode);
            return true;
        }

        /// <summary>The family of the unit's or a component's product, made by the library from the model database.</summary>
        private FamilySymbol createPartFamily(Autodesk.Revit.ApplicationServices.Application app, Document doc, CExUnitData part)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (CXmlParser parser = new CXmlParser())
                {
                    // The request names the part's class, its product, both local database files
                    // and the template folder, so it depends on openDatabase having succeeded.
                    parser.createXmlFile("CreateFamily");
                    parser.insertStringValue("QPDClass/Name", QpdUtils.partClassCIDToName(part.qpdClass));
                    parser.insertStringValue("ProductID", part.productId);
                    parser.insertStringValue("QPD/Filename", this.m_qpdPath);
                    parser.insertStringValue("DDQ/Filename", this.m_ddqPath);
                    parser.insertStringValue("TemplateFolder", this.m_templateFolder);
                    parser.insertStringValue("Application/Name", "Solribex");
                    if (!parser.saveXmlStream(stream))
                    {
                        return null;
                    }
                }
                // The stream is rewound after writing; otherwise the creator would start reading
                // at its end and find no request.
                stream.Position = 0;
                using (CPluginFamilyCreator creator = new CPluginFamilyCreator(app, doc, stream))
                {
                    return creator.CreateFamily();
                }
            }
        }

        /// <summary>
        /// A duct of the chosen series from one connector to the other, sized like the first and
        /// joined to both; connectors already at one point are joined directly.
        /// </summary>
        private bool drawDuct(Document doc, Connector start, Connector end)
        {
            // A missing connector or an unset duct type gives false and draws nothing.
            if (start == null || end == null || this.m_ductType == null)
            {
                return false;
            }
            // Connectors already at one point are connected directly, since a duct between them
            // would have zero length.
            if (start.Origin.IsAlmostEqualTo(end.Origin))
            {
                start.ConnectTo(end);
                return true;
            }
            // The duct takes the system type of the start connector's system; with no system, the
            // invalid id is passed.
            ElementId systemTypeId = start.MEPSystem != null ? start.MEPSystem.GetTypeId() : ElementId.InvalidElementId;
            Duct duct = Duct.Create(doc, systemTypeId, this.m_ductType.Id, start.Owner.LevelId, start.Origin, end.Origin);
            if (this.m_ductType.Shape == ConnectorProfileType.Round)
            {
                // A round start connector gives a diameter of twice its radius. A rectangular one
                // gives its smaller side, e.g. 0.5 × 0.3 ft gives 0.3 ft, so the round duct is no
                // larger than the opening.
                duct.Diameter = start.Shape == ConnectorProfileType.Round ? 2 * start.Radius : Math.Min(start.Width, start.Height);
            }
            else
            {
                duct.Width = start.Width;
                duct.Height = start.Height;
            }
            foreach (Connector connector in duct.ConnectorManager.Connectors)
            {
                // Each duct end is joined to start if it lies at start's origin, otherwise to end.
                connector.ConnectTo(connector.Origin.IsAlmostEqualTo(start.Origin) ? start : end);
            }
            return true;
        }
    }
}
