// Replacement for the maker's ExSelect unit selection site (not their code), route "exselect":
//   GET /exselect/start?lang=&email=&passw=&hex=&supqv=&supdp=&exhqv=&exhdp=&outqv=&outdp=&extqv=&extdp=&mcsid=HEX&plugVers=
//       selects a unit for the airflows, pressures and heat exchanger asked for (the smallest size of
//       SolribexCatalogue that carries the largest airflow), keeps the session's export and answers
//       the page the add-in shows; a side without airflow gets the largest one asked for (or, with
//       none asked for, four fifths of the smallest size's most).
//   GET /exselect/tmp/HEX.xml   the session's export (<ExSelect>, with <Error> when no size fits and
//       <Warning> when supply and extract differ by more than a fifth); 404 before the start page.
//   GET /exselect/db/UNITID.qpd the unit's model database, in the product database form of
//       Welvidor.RevitCommonUtils (README): the unit (a fan, the add-in's class AFA) and its silencer
//       (other component, AXW) with their connection points; .ddq its dictionary.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Servers
{
    public class Solribex
    {
        private readonly ConcurrentDictionary<string, string> exports = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void Handle(HttpListenerContext context, string path)
        {
            if (path == "start")
            {
                XElement export = Select(context.Request.QueryString.Get, context.Request.Url.GetLeftPart(UriPartial.Authority));
                exports[context.Request.QueryString["mcsid"] ?? string.Empty] = export.ToString();
                string unit = (string)export.Element("UnitId") ?? (string)export.Element("Error");
                Server.Reply(context, 200, "text/html", "<html><body><h1>ExSelect</h1><p>" + WebUtility.HtmlEncode(unit) + "</p><p>Exported: press OK.</p></body></html>");
            }
            else if (path.StartsWith("tmp/") && path.EndsWith(".xml") && exports.TryGetValue(path.Substring(4, path.Length - 8), out string xml))
                Server.Reply(context, 200, "text/xml", xml);
            else if (path.StartsWith("db/") && path.EndsWith(".qpd") && Size(path.Substring(3, path.Length - 7)) is SolribexUnitSize size)
                Server.Reply(context, 200, "text/xml", Database(path.Substring(3, path.Length - 7), size).ToString());
            else if (path.StartsWith("db/") && path.EndsWith(".ddq"))
                Server.Reply(context, 200, "text/xml", new XElement("Dictionary").ToString());
            else
                Server.Reply(context, 404, "text/plain", "Not Found");
        }

        /// <summary>The export for the request's values; query gives a parameter's value or null.</summary>
        public static XElement Select(Func<string, string> query, string serverRoot)
        {
            string[] sides = { "Supply", "Extract", "Outdoor", "Exhaust" };
            string[] keys = { "sup", "ext", "out", "exh" };
            double[] airflows = keys.Select(k => Number(query(k + "qv"))).ToArray();
            double largest = airflows.Max();
            var export = new XElement("ExSelect");
            SolribexUnitSize size = SolribexCatalogue.Sizes.FirstOrDefault(s => s.MaxAirflow >= largest);
            string[] hex = SolribexCatalogue.HeatExchangers.FirstOrDefault(h => h[0] == query("hex")) ?? SolribexCatalogue.HeatExchangers[0];
            if (size == null)
            {
                export.Add(new XElement("Error", "No unit carries an airflow of " + Text(largest) + " l/s"));
                return export;
            }
            for (int i = 0; i < 4; i++)
                if (airflows[i] <= 0) airflows[i] = largest > 0 ? largest : Math.Round(size.MaxAirflow * 0.8);
            if (Math.Abs(airflows[0] - airflows[1]) > 0.2 * Math.Max(airflows[0], airflows[1]))
                export.Add(new XElement("Warning", "Supply and extract airflows are unbalanced"));
            string unitId = "SRX-" + size.Size + "-" + hex[1];
            export.Add(new XElement("UnitId", unitId), new XElement("UnitCode", unitId.Replace("-", "")),
                new XElement("EXselectObjectId", query("mcsid")), new XElement("UnitItemCode", unitId + "-A"),
                new XElement("UnitDescription", "Air handling unit SRX-" + size.Size + ", " + hex[0] + " heat exchanger"),
                new XElement("Surrounding", new XElement("Sound", new XElement("Generation", Text(Sound(largest) - 10)))),
                new XElement("ModelDatabaseFileUrl", serverRoot + "/exselect/db/" + unitId + ".qpd"));
            for (int i = 0; i < 4; i++)
            {
                double pressure = Number(query(keys[i] + "dp"));
                var side = new XElement(sides[i], new XElement("Airflow", Text(airflows[i])),
                    new XElement("Pressure", Text(pressure > 0 ? pressure : SolribexCatalogue.DefaultPressure)),
                    new XElement("Sound", new XElement("Generation", Text(Sound(airflows[i]))), new XElement("Attenuation", i == 0 ? "12" : "0")));
                if (i == 0) side.Add(new XElement("ExternalComponentID", size.Silencer));
                export.Add(side);
            }
            return export;
        }

        /// <summary>The size of a unit id "SRX-SS-H".</summary>
        private static SolribexUnitSize Size(string unitId)
        {
            string[] parts = unitId.Split('-');
            return parts.Length == 3 && parts[0] == "SRX" && SolribexCatalogue.HeatExchangers.Any(h => h[1] == parts[2])
                ? SolribexCatalogue.Sizes.FirstOrDefault(s => s.Size == parts[1]) : null;
        }

        /// <summary>
        /// The unit (a box with its supply and extract connections on one end, outdoor and exhaust
        /// on the other) and its silencer, in the product database's form; each connector also
        /// names its connection type (the add-in's ConnectionTypeId), its size as model
        /// parameters and its flow direction (In, Out). The silencer has no name of its own: the add-in finds a component's type
        /// by its id, and the type is named after the product's name.
        /// </summary>
        public static XElement Database(string unitId, SolribexUnitSize size)
        {
            double z = size.Height * 0.75, near = size.Width * 0.25, far = size.Width * 0.75, l = size.SilencerLength;
            double w = size.DuctWidth / 2.0, h = size.DuctHeight / 2.0;
            return new XElement("ProductDatabase",
                new XElement("Product", new XAttribute("class", "pciFan"), new XAttribute("id", unitId), new XAttribute("name", "Air handling unit SRX-" + size.Size),
                    Box(0, size.Length, 0, size.Width, 0, size.Height),
                    new XElement("Connectors",
                        Point(1, 1, "SupplyAir", "Out", size, size.Length, far, z, 1), Point(2, 2, "ReturnAir", "In", size, size.Length, near, z, 1),
                        Point(3, 3, "SupplyAir", "In", size, 0, far, z, -1), Point(4, 4, "ExhaustAir", "Out", size, 0, near, z, -1))),
                new XElement("Product", new XAttribute("class", "pciOtherComponent"), new XAttribute("id", size.Silencer),
                    Box(0, l, -w, w, -h, h),
                    new XElement("Connectors",
                        Point(1, 11, "SupplyAir", "In", size, 0, 0, 0, -1, 2), Point(2, 12, "SupplyAir", "Out", size, l, 0, 0, 1, 1))));
        }

        private static XElement Box(double x0, double x1, double y0, double y1, double z0, double z1) =>
            new XElement("Geometry", new XElement("QMDBox", new XAttribute("id", "1"), new XAttribute("Normal", "0,0,1"), new XAttribute("ExclutionThikness", Text(z1 - z0)),
                new XAttribute("ProfilePointArray", string.Join(";", new[] { Text(x0) + "," + Text(y0), Text(x1) + "," + Text(y0), Text(x1) + "," + Text(y1), Text(x0) + "," + Text(y1) }.Select(p => p + "," + Text(z0))))));

        private static XElement Point(int id, int type, string system, string flow, SolribexUnitSize size, double x, double y, double z, int directionX, int linked = 0)
        {
            var point = new XElement("Connector", new XAttribute("id", id), new XAttribute("type", type), new XAttribute("domain", "Hvac"), new XAttribute("system", system), new XAttribute("flow", flow),
                new XAttribute("shape", "Rectangular"), new XAttribute("width", size.DuctWidth), new XAttribute("height", size.DuctHeight),
                new XAttribute("origin", Text(x) + "," + Text(y) + "," + Text(z)), new XAttribute("direction", directionX + ",0,0"), new XAttribute("normal", "0,0,1"),
                new XAttribute("modelParams", "W=" + size.DuctWidth + ";H=" + size.DuctHeight));
            if (linked > 0) point.Add(new XAttribute("linked", linked));
            return point;
        }

        /// <summary>Sound power level, dB, of a fan moving the airflow.</summary>
        private static double Sound(double airflow) => Math.Round(40 + 10 * Math.Log10(Math.Max(airflow, 1)));

        private static double Number(string text) =>
            double.TryParse((text ?? string.Empty).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0;

        private static string Text(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
