using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Builds the families of an air handling unit that a plugin describes in XML (its serialized
    /// "Part": main dimensions, connections, documents and component parts): one family for the
    /// unit (mechanical equipment) and one for each component (duct accessory), each a box of the
    /// part's dimensions with a connector per connection, loaded into the project with the part's
    /// XML stored on the family. The instances keep their links (the related unit, the
    /// components) and documents in the unit's extensible storage ("BelviLix_AhuData").
    /// </summary>
    public class CPluginAhuCreator
    {
        private const string PropertiesField = "properties";
        private const string DocumentsField = "documents";
        private const string XmlKey = "XML";
        private const string RelatedAhuKey = "RelatedAhuId";
        private const string ComponentsKey = "ComponentIds";

        private Autodesk.Revit.ApplicationServices.Application m_app;
        private Document m_document;
        private string m_templateFolder;
        private string m_xml;

        public CPluginAhuCreator(Autodesk.Revit.ApplicationServices.Application app, Document document, string templateFolder, string xml)
        {
            m_app = app;
            m_document = document;
            m_templateFolder = templateFolder;
            m_xml = xml;
        }

        /// <summary>
        /// The unit's symbol, then one symbol per component; null when the description can't be
        /// read or one of its parts can't be built (nothing is loaded then).
        /// </summary>
        public List<FamilySymbol> CreateFamilies()
        {
            XElement unit;
            try
            {
                unit = XElement.Parse(m_xml);
            }
            catch (System.Xml.XmlException ex)
            {
                StaticUtils.traceError(m_app, "CPluginAhuCreator: " + ex.Message);
                return null;
            }
            List<XElement> parts = new List<XElement> { unit };
            parts.AddRange(unit.Elements("Components"));
            List<QpdProduct> products = new List<QpdProduct>();
            foreach (XElement part in parts)
            {
                QpdProduct product = describe(part, part == unit);
                if (product == null)
                    return null;
                products.Add(product);
            }

            List<FamilySymbol> symbols = new List<FamilySymbol>();
            for (int i = 0; i < parts.Count; i++)
            {
                CPluginAhuFamily family = new CPluginAhuFamily(parts[i]);
                family.familyName = products[i].id;
                if (!family.initFrom(products[i]))
                    return null;
                family.addDocuments();
                family.addValueParams(i == 0);
                FamilySymbol symbol;
                using (CFamilyCreator creator = new CFamilyCreator(m_app, m_document, m_templateFolder))
                    symbol = creator.createFamily(family, null);
                if (symbol == null)
                    return null;
                using (Transaction transaction = new Transaction(m_document, "Store unit data"))
                {
                    transaction.Start();
                    CAhuExtStorage storage = new CAhuExtStorage(symbol.Family);
                    storage.setMapValue(PropertiesField, XmlKey, (i == 0 ? unit : standalone(parts[i], unit)).ToString(SaveOptions.DisableFormatting));
                    storage.save();
                    transaction.Commit();
                }
                symbols.Add(symbol);
            }
            return symbols;
        }

        /// <summary>
        /// A component as the document its type serializes to on its own: the element named by its
        /// xsi:type, with the unit's namespace declarations.
        /// </summary>
        private static XElement standalone(XElement component, XElement unit)
        {
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            string type = ((string)component.Attribute(xsi + "type") ?? component.Name.LocalName).Split(':').Last();
            return new XElement(type, unit.Attributes().Where(a => a.IsNamespaceDeclaration),
                component.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != xsi + "type"), component.Nodes());
        }

        /// <summary>
        /// The part as a product of the database's form: a box of its length, width and height
        /// (millimetres) and a connector for each connection. Null (with the reason traced) for a
        /// part without dimensions or with a connection of an unknown system.
        /// </summary>
        private QpdProduct describe(XElement part, bool isUnit)
        {
            string code = (string)part.Element("ProductCode");
            if (String.IsNullOrWhiteSpace(code))
                code = ((string)part.Element("Name") ?? string.Empty).Replace(":", string.Empty);
            StaticUtils.RemoveIllegalRevitCharacters(ref code);
            double length = number(part.Element("Length")), width = number(part.Element("Width")), height = number(part.Element("Height"));
            if (String.IsNullOrEmpty(code) || length <= 0 || width <= 0 || height <= 0)
            {
                StaticUtils.traceError(m_app, "CPluginAhuCreator: part " + code + " has no dimensions");
                return null;
            }
            XElement connectors = new XElement("Connectors");
            int id = 1;
            foreach (XElement connection in part.Elements("Connection"))
            {
                XElement connector = describeConnection(connection, id++);
                if (connector == null)
                {
                    StaticUtils.traceError(m_app, "CPluginAhuCreator: part " + code + " has a connection of unknown system " + (string)connection.Element("SystemType"));
                    return null;
                }
                connectors.Add(connector);
            }
            string box = String.Format(CultureInfo.InvariantCulture, "0,{0},0;{1},{0},0;{1},{2},0;0,{2},0", -width / 2, length, width / 2);
            return new QpdProduct(new XElement("Product",
                new XAttribute("class", isUnit ? CQpd.partClassId.pciMainUnit.ToString() : CQpd.partClassId.pciOtherComponent.ToString()),
                new XAttribute("id", code),
                new XAttribute("name", (string)part.Element("Name") ?? code),
                new XElement("GeometryType", "Static"),
                new XElement("Geometry", new XElement("QMDBox", new XAttribute("id", "1"), new XAttribute("Normal", "0,0,1"),
                    new XAttribute("ExclutionThikness", height.ToString(CultureInfo.InvariantCulture)), new XAttribute("ProfilePointArray", box))),
                connectors));
        }

        /// <summary>
        /// A connection as a connector of the database's form, or null for an unknown system. A duct
        /// connector's system and flow direction are those that SystemTypeConverter reads back as
        /// the connection's type: supply air flowing in (supply) or out (extract), return air
        /// (outdoor), exhaust air (exhaust).
        /// </summary>
        private static XElement describeConnection(XElement connection, int id)
        {
            string system = ((string)connection.Element("SystemType") ?? string.Empty).ToLowerInvariant();
            double d1 = number(connection.Element("dimension1")), d2 = number(connection.Element("dimension2"));
            XElement c = new XElement("Connector", new XAttribute("id", id),
                new XAttribute("origin", vector(connection.Element("PositionInMainPartCS"))),
                new XAttribute("direction", vector(connection.Element("DirectionInMainPartCS"))));
            string ductSystem = system.Contains("supply") || system.Contains("extract") ? "SupplyAir"
                : system.Contains("outdoor") ? "ReturnAir" : system.Contains("exhaust") ? "ExhaustAir" : null;
            string pipeSystem = system.Contains("_inlet") ? "SupplyHydronic" : system.Contains("_outlet") ? "ReturnHydronic"
                : system.Contains("sewer") ? "Sanitary" : null;
            if (ductSystem != null)
            {
                c.Add(new XAttribute("domain", "Hvac"), new XAttribute("system", ductSystem));
                if (ductSystem == "SupplyAir")
                    c.Add(new XAttribute("flow", system.Contains("supply") ? "In" : "Out"));
                if (d2 < 0.01)
                    c.Add(new XAttribute("shape", "Round"), new XAttribute("diameter", d1.ToString(CultureInfo.InvariantCulture)));
                else
                    c.Add(new XAttribute("shape", "Rectangular"), new XAttribute("width", d1.ToString(CultureInfo.InvariantCulture)),
                        new XAttribute("height", d2.ToString(CultureInfo.InvariantCulture)));
                return c;
            }
            if (pipeSystem != null)
            {
                c.Add(new XAttribute("domain", "Piping"), new XAttribute("system", pipeSystem), new XAttribute("diameter", d1.ToString(CultureInfo.InvariantCulture)));
                return c;
            }
            return null;
        }

        private static double number(XElement e)
        {
            double value;
            return e != null && double.TryParse(e.Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
        }

        /// <summary>"x,y,z" of a serialized point or vector (X, Y, Z elements); the origin when missing.</summary>
        private static string vector(XElement e)
        {
            if (e == null)
                return "0,0,0";
            return String.Join(",", new[] { "X", "Y", "Z" }.Select(n => number(e.Element(n)).ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>The description stored with the instance's family, or null.</summary>
        public static string getXmlData(FamilyInstance instance)
        {
            return instance == null ? null : getXmlData(instance.Symbol.Family);
        }

        /// <summary>The description stored with the family, or null.</summary>
        public static string getXmlData(Family family)
        {
            return family == null ? null : new CAhuExtStorage(family).getMapValue(PropertiesField, XmlKey);
        }

        /// <summary>Links the unit instance to its related unit (e.g. the second unit of a pair); in the caller's transaction.</summary>
        public static void setRelatedAhuId(FamilyInstance instance, ElementId relatedAhuId)
        {
            setProperty(instance, RelatedAhuKey, relatedAhuId.IntegerValue.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Records the component instances of the unit instance; in the caller's transaction.</summary>
        public static void setComponentIds(FamilyInstance instance, List<ElementId> componentIds)
        {
            setProperty(instance, ComponentsKey, String.Join(",", componentIds.Select(id => id.IntegerValue.ToString(CultureInfo.InvariantCulture))));
        }

        /// <summary>The related unit (InvalidElementId when none) and the components of the unit instance.</summary>
        public static void getRelatedInstanceIds(FamilyInstance instance, out ElementId relatedAhuId, out List<ElementId> relatedInstanceIds)
        {
            CAhuExtStorage storage = new CAhuExtStorage(instance);
            string related = storage.getMapValue(PropertiesField, RelatedAhuKey);
            string components = storage.getMapValue(PropertiesField, ComponentsKey);
            relatedAhuId = String.IsNullOrEmpty(related) ? ElementId.InvalidElementId : new ElementId(int.Parse(related, CultureInfo.InvariantCulture));
            relatedInstanceIds = String.IsNullOrEmpty(components) ? new List<ElementId>()
                : components.Split(',').Select(s => new ElementId(int.Parse(s, CultureInfo.InvariantCulture))).ToList();
        }

        /// <summary>Removes the documents stored with the unit instance; in the caller's transaction.</summary>
        public static void clearDocuments(FamilyInstance instance)
        {
            CAhuExtStorage storage = new CAhuExtStorage(instance);
            storage.loadElementData();
            if (!storage.isEmpty)
            {
                storage.clearMap(DocumentsField);
                storage.save();
            }
        }

        /// <summary>Stores a document with the unit instance under its description (its type, then its content); in the caller's transaction.</summary>
        public static void addDocument(FamilyInstance instance, string description, string type, string content)
        {
            CAhuExtStorage storage = new CAhuExtStorage(instance);
            storage.setMapValue(DocumentsField, description, type + "\n" + content);
            storage.save();
        }

        private static void setProperty(FamilyInstance instance, string key, string value)
        {
            CAhuExtStorage storage = new CAhuExtStorage(instance);
            storage.setMapValue(PropertiesField, key, value);
            storage.save();
        }
    }
}
