// Replacement for the maker's ProSelect beam selector service (not their code), with its small
// catalogue of beams. The add-in's registry settings point at these paths
// (ConfiguratorWebServiceServer = 127.0.0.1:PORT, ConfiguratorWebServicePath =
// /proselect/XMLConnection.asmx/GetVersionString, ConfiguratorUrl = .../proselect/select,
// ConfiguratorResponseUrl = .../proselect/out/):
//   POST /proselect/XMLConnection.asmx   the SOAP 1.1 web service XMLConnection: GetVersionString
//   GET  /proselect/select?mcsid=ID      the beam catalogue the selector shows for session ID
//   GET  /proselect/export?mcsid=ID&beams=CODE[*COUNT]...&export=types|devices
//                                        what the selector sends: keeps the export of session ID
//   GET  /proselect/out/ID.xml           the export of session ID; 404 Not Found before that
//   GET  /proselect/out/ID.qpd           the product database of the beams exported for session ID
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace Servers
{
    public class ProSelect
    {
        private class Beam
        {
            public string Code, Key, QpdClass, Name;
            public double AirFlow, AirPressure, CoolingPower, CoolingFlow, CoolingPressure, HeatingPower, HeatingFlow, HeatingPressure;
        }

        private static readonly Beam[] catalogue =
        {
            new Beam { Code = "PSB-1200", Key = "PSB-1200-A", QpdClass = "CoolingbeamType", Name = "Active chilled beam 1200 mm",
                AirFlow = 25, AirPressure = 60, CoolingPower = 820, CoolingFlow = 0.049, CoolingPressure = 8500 },
            new Beam { Code = "PSB-2400", Key = "PSB-2400-A", QpdClass = "CoolingbeamType", Name = "Active chilled beam 2400 mm with heating",
                AirFlow = 48, AirPressure = 75, CoolingPower = 1540, CoolingFlow = 0.092, CoolingPressure = 12400, HeatingPower = 960, HeatingFlow = 0.023, HeatingPressure = 3100 },
            new Beam { Code = "PSP-600", Key = "PSP-600-P", QpdClass = "CoolingbeamType", Name = "Passive chilled beam 600 mm",
                CoolingPower = 410, CoolingFlow = 0.025, CoolingPressure = 5200 },
        };

        public const string Version = "4.2.0";
        private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace service = "http://www.welvidor.fi/TrafficDirector/";

        private readonly Dictionary<string, XElement> exports = new Dictionary<string, XElement>();

        public void Handle(HttpListenerContext context, string path)
        {
            string session = context.Request.QueryString["mcsid"];
            if (path.Equals("XMLConnection.asmx", StringComparison.OrdinalIgnoreCase) && context.Request.HttpMethod == "POST")
                Soap(context);
            else if (path == "export")
                Export(context, session, context.Request.QueryString["beams"], context.Request.QueryString["export"]);
            else if (path == "select")
                Server.Reply(context, 200, "text/xml", new XElement("Catalogue", new XAttribute("Session", session ?? ""),
                    catalogue.Select(b => new XElement("Beam", new XAttribute("Code", b.Code), new XAttribute("Name", b.Name)))).ToString());
            else if (path.StartsWith("out/") && (path.EndsWith(".xml") || path.EndsWith(".qpd")))
            {
                XElement export;
                lock (exports) exports.TryGetValue(path.Substring(4, path.Length - 8), out export);
                if (export == null) Server.Reply(context, 404, "text/plain", "Not Found");
                else if (path.EndsWith(".xml")) Server.Reply(context, 200, "text/xml", export.ToString());
                else Server.Reply(context, 200, "text/xml", Database(export).ToString());
            }
            else
                Server.Reply(context, 404, "text/plain", "Not Found");
        }

        /// <summary>A SOAP 1.1 request: GetVersionString answers the service's version; any other operation is a fault.</summary>
        private static void Soap(HttpListenerContext context)
        {
            XElement operation;
            try { operation = XElement.Parse(Server.Body(context)).Element(soap + "Body")?.Elements().FirstOrDefault(); }
            catch (XmlException ex)
            {
                Fault(context, "soap:Client", ex.Message);
                return;
            }
            if (operation == null || operation.Name != service + "GetVersionString")
                Fault(context, "soap:Client", "Server did not recognize the operation " + operation?.Name.LocalName);
            else if (string.IsNullOrEmpty((string)operation.Element(service + "sessionId")))
                Fault(context, "soap:Client", "sessionId is required");
            else
                Server.Reply(context, 200, "text/xml", Envelope(new XElement(service + "GetVersionStringResponse",
                    new XElement(service + "GetVersionStringResult", Version))).ToString());
        }

        private static XElement Envelope(XElement body) =>
            new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", body));

        private static void Fault(HttpListenerContext context, string code, string text) =>
            Server.Reply(context, 500, "text/xml", Envelope(new XElement(soap + "Fault",
                new XElement("faultcode", code), new XElement("faultstring", text))).ToString());

        /// <summary>
        /// Keeps the export of the beams chosen: one Product per beam and count, with the beam's
        /// performance values; a beam not in the catalogue makes an export holding only the error.
        /// </summary>
        private void Export(HttpListenerContext context, string session, string beams, string type)
        {
            if (string.IsNullOrEmpty(session))
            {
                Server.Reply(context, 400, "text/plain", "mcsid is needed");
                return;
            }
            var export = new XElement("Export", new XElement("Settings", new XAttribute("ExportType", type == "devices" ? "1" : "0")));
            foreach (string choice in (beams ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = choice.Split('*');
                Beam beam = catalogue.FirstOrDefault(b => b.Code.Equals(parts[0], StringComparison.OrdinalIgnoreCase));
                int count = 1;
                if (beam == null || (parts.Length > 1 && !int.TryParse(parts[1], out count)) || count < 1)
                {
                    export = new XElement("Export", new XElement("error", "Beam " + choice + " is not in the catalogue"));
                    break;
                }
                for (int i = 0; i < count; i++)
                    export.Add(Product(beam));
            }
            lock (exports) exports[session] = export;
            Server.Reply(context, 200, "text/plain", export.Element("error")?.Value ?? export.Elements("Product").Count() + " beams exported");
        }

        private static XElement Product(Beam beam)
        {
            Func<double, string> text = v => v.ToString(CultureInfo.InvariantCulture);
            return new XElement("Product",
                new XAttribute("ProductCode", beam.Code), new XAttribute("ProductKey", beam.Key), new XAttribute("QPDClassName", beam.QpdClass),
                new XAttribute("QvSetLs", text(beam.AirFlow)), new XAttribute("supply_air_QvSetLs", text(beam.AirFlow)),
                new XAttribute("supply_air_DpSetPa", text(beam.AirPressure)),
                new XAttribute("cooling_power_W", text(beam.CoolingPower)), new XAttribute("cooling_flow_ls", text(beam.CoolingFlow)),
                new XAttribute("cooling_DpSetPa", text(beam.CoolingPressure)),
                new XAttribute("heating_power_W", text(beam.HeatingPower)), new XAttribute("heating_flow_ls", text(beam.HeatingFlow)),
                new XAttribute("heating_DpSetPa", text(beam.HeatingPressure)));
        }

        /// <summary>
        /// The product database of an export, in the library's own text form (README): each beam
        /// exported, once, as an air terminal of its length with its supply air and water connectors.
        /// </summary>
        private static XElement Database(XElement export) =>
            new XElement("ProductDatabase", export.Elements("Product").Select(p => (string)p.Attribute("ProductCode")).Distinct()
                .Select(code => catalogue.First(b => b.Code == code))
                .Select(b =>
                {
                    string length = b.Code.Substring(b.Code.IndexOf('-') + 1);
                    return new XElement("Product", new XAttribute("class", "pciAirTerminal"), new XAttribute("id", b.Key), new XAttribute("name", b.Name),
                        new XElement("DuctSize", new XAttribute("width", 125), new XAttribute("height", 0)),
                        new XElement("Geometry", new XElement("QMDBox", new XAttribute("id", 1), new XAttribute("Normal", "0,0,1"),
                            new XAttribute("ExclutionThikness", 200), new XAttribute("ProfilePointArray", "0,-300,0;" + length + ",-300,0;" + length + ",300,0;0,300,0"))),
                        new XElement("Connectors",
                            new XElement("Connector", new XAttribute("id", 1), new XAttribute("domain", "Hvac"), new XAttribute("system", "SupplyAir"),
                                new XAttribute("shape", "Round"), new XAttribute("diameter", 125), new XAttribute("origin", "100,0,200"), new XAttribute("direction", "0,0,1")),
                            new XElement("Connector", new XAttribute("id", 2), new XAttribute("domain", "Piping"), new XAttribute("system", "SupplyHydronic"),
                                new XAttribute("diameter", 15), new XAttribute("origin", "0,-100,100"), new XAttribute("direction", "-1,0,0")),
                            new XElement("Connector", new XAttribute("id", 3), new XAttribute("domain", "Piping"), new XAttribute("system", "ReturnHydronic"),
                                new XAttribute("diameter", 15), new XAttribute("origin", "0,100,100"), new XAttribute("direction", "-1,0,0"))),
                        new XElement("Parameters", new XElement("Parameter", new XAttribute("name", "ProductCode"), b.Code)));
                }));
    }
}
