using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// The product database (.qpd) in this project's own text form, not the maker's binary one
    /// (README): an XML document of products, each with its part class, id, sizes, QModel
    /// parameters, its geometry as QMD primitives, its connectors, its 2D symbol and its
    /// parameter values. Lengths are in millimetres, angles in degrees. A database is opened into
    /// a CQbase, which holds the handle of the open database.
    /// </summary>
    public class QpdDatabase
    {
        private static readonly Dictionary<int, QpdDatabase> sm_open = new Dictionary<int, QpdDatabase>();
        private static int sm_nextHandle = 1;

        private readonly List<QpdProduct> m_products;

        private QpdDatabase(XDocument qpd)
        {
            m_products = qpd.Root.Elements("Product").Select(e => new QpdProduct(e)).ToList();
        }

        public IList<QpdProduct> products { get { return m_products; } }

        /// <summary>
        /// Opens the database with its dictionary (which must be there) into qb; false when either
        /// file is missing or isn't a database of this form.
        /// </summary>
        public static unsafe bool open(CQbase* qb, string ddqFileName, string qpdFileName)
        {
            try
            {
                if (!File.Exists(ddqFileName) || XDocument.Load(ddqFileName).Root.Name != "Dictionary")
                    return false;
                XDocument qpd = XDocument.Load(qpdFileName);
                if (qpd.Root.Name != "ProductDatabase")
                    return false;
                lock (sm_open)
                {
                    qb->handle = sm_nextHandle++;
                    sm_open[qb->handle] = new QpdDatabase(qpd);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Closes the database opened into qb.</summary>
        public static unsafe void close(CQbase* qb)
        {
            lock (sm_open)
            {
                sm_open.Remove(qb->handle);
            }
            qb->handle = 0;
        }

        /// <summary>The database open in qb, or null.</summary>
        public static unsafe QpdDatabase of(CQbase* qb)
        {
            QpdDatabase db;
            lock (sm_open)
            {
                return qb != null && sm_open.TryGetValue(qb->handle, out db) ? db : null;
            }
        }

        /// <summary>The product of the part class with that id, or null.</summary>
        public QpdProduct product(int partClassId, string productId)
        {
            return m_products.FirstOrDefault(p => p.partClassId == partClassId && p.id == productId);
        }

        internal static double number(string text)
        {
            return double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>"x,y,z" in millimetres as a point in feet.</summary>
        internal static XYZ point(string text)
        {
            double[] c = text.Split(',').Select(number).ToArray();
            return new XYZ(c[0], c[1], c[2]).Divide(304.8);
        }
    }

    /// <summary>One product of the database.</summary>
    public class QpdProduct
    {
        /// <summary>A product described in the database's form (one element of a .qpd file).</summary>
        public QpdProduct(XElement e)
        {
            xml = e;
            id = (string)e.Attribute("id");
            name = (string)e.Attribute("name") ?? id;
            partClass = (CQpd.partClassId)Enum.Parse(typeof(CQpd.partClassId), (string)e.Attribute("class"));
            XElement size = e.Element("DuctSize");
            if (size != null)
            {
                ductWidth = (short)((int?)size.Attribute("width") ?? 0);
                ductHeight = (short)((int?)size.Attribute("height") ?? 0);
            }
            XElement dims = e.Element("Dimensions");
            if (dims != null)
            {
                width = (short)((int?)dims.Attribute("width") ?? 0);
                height = (short)((int?)dims.Attribute("height") ?? 0);
                length = (short)((int?)dims.Attribute("length") ?? 0);
            }
            qmodelParams = parseParams((string)e.Element("QModelParams") ?? string.Empty);
            geometryType = (string)e.Element("GeometryType") == "Static"
                ? QadGeometryType.QmdGeometryType_Static : QadGeometryType.QmdGeometryType_Parametric;
            symbolName = (string)e.Element("Symbol")?.Attribute("name");
            parameters = e.Element("Parameters")?.Elements("Parameter")
                .ToDictionary(p => (string)p.Attribute("name"), p => p.Value) ?? new Dictionary<string, string>();
            operatingRadius_mm = floats(e.Element("OperatingArea")?.Attribute("radius"));
            operatingAngle_deg = floats(e.Element("OperatingArea")?.Attribute("angle"));
            operatingAreaType = (short)((int?)e.Element("OperatingArea")?.Attribute("type") ?? 0);
        }

        internal XElement xml { get; private set; }
        public string id { get; private set; }
        public string name { get; private set; }
        public CQpd.partClassId partClass { get; private set; }
        public int partClassId { get { return (int)partClass; } }
        public short ductWidth { get; private set; }
        public short ductHeight { get; private set; }
        public short width { get; private set; }
        public short height { get; private set; }
        public short length { get; private set; }
        public QadGeometryType geometryType { get; private set; }
        public string symbolName { get; private set; }
        public Dictionary<string, string> qmodelParams { get; private set; }
        public Dictionary<string, string> parameters { get; private set; }
        public float[] operatingRadius_mm { get; private set; }
        public float[] operatingAngle_deg { get; private set; }

        /// <summary>Shape of the operating area: 1 circle, 2 sector, 3 diameter (0 none).</summary>
        public short operatingAreaType { get; private set; }

        /// <summary>The QMD primitives of the geometry, in order.</summary>
        public IEnumerable<XElement> primitives
        {
            get { return xml.Element("Geometry")?.Elements() ?? Enumerable.Empty<XElement>(); }
        }

        /// <summary>The connectors: id, domain, system, shape, sizes (mm), origin and direction.</summary>
        public IEnumerable<XElement> connectors
        {
            get { return xml.Element("Connectors")?.Elements("Connector") ?? Enumerable.Empty<XElement>(); }
        }

        /// <summary>"name=value;name=value" as a dictionary.</summary>
        internal static Dictionary<string, string> parseParams(string text)
        {
            var result = new Dictionary<string, string>();
            foreach (string pair in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    result[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
            return result;
        }

        private static float[] floats(XAttribute a)
        {
            return a == null ? new float[0]
                : a.Value.Split(',').Select(v => (float)QpdDatabase.number(v)).ToArray();
        }
    }
}
