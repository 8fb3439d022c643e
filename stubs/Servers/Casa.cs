// Replacement for the maker's Casa configurator site (not their code), with its small catalogue.
// The add-in's registry settings point at these paths (ConfiguratorUrl = /casa/,
// ConfiguratorResponseUrl = /casa/resp/, ConfiguratorDatabaseUrl = /casa/db/):
//   GET /casa/?mcsid=ID                       the configurator page: a unit and its connection side
//   GET /casa/export?mcsid=ID&unit=CODE&side=S  what the page's form sends: configures that unit for session ID
//   GET|HEAD /casa/resp/ID.xml                the unit configured for session ID; 404 before that
//   GET /casa/db/DatabaseName.xml             names the product database
//   GET /casa/db/Casa.qpd                     the product database, in the project's text form: the
//                                             catalogue's units as fans, each a box of its sizes
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Servers
{
    public class Casa
    {
        private class Unit
        {
            public string Code, ProductId, Name;
            public int Width, Height, Length;
        }

        private static readonly Unit[] catalogue =
        {
            new Unit { Code = "W3", ProductId = "CASA-W3", Name = "Casa W3 ventilation unit", Width = 598, Height = 650, Length = 1050 },
            new Unit { Code = "W4", ProductId = "CASA-W4", Name = "Casa W4 ventilation unit", Width = 598, Height = 750, Length = 1200 },
            new Unit { Code = "R5", ProductId = "CASA-R5", Name = "Casa R5 rotary heat exchanger unit", Width = 900, Height = 1100, Length = 1600 },
        };

        private static readonly string[] sides = { "R", "L" };
        private const string database = "Casa.qpd";

        private readonly Dictionary<string, XElement> configured = new Dictionary<string, XElement>();

        public void Handle(HttpListenerContext context, string path)
        {
            var query = context.Request.QueryString;
            if (path == string.Empty)
                Server.Reply(context, 200, "text/html", Page(query["mcsid"]));
            else if (path == "export")
                Export(context, query["mcsid"], query["unit"], query["side"]);
            else if (path.StartsWith("resp/") && path.EndsWith(".xml"))
            {
                XElement unit;
                lock (configured) configured.TryGetValue(path.Substring(5, path.Length - 9), out unit);
                if (unit == null) Server.Reply(context, 404, "text/plain", "Not Found");
                else if (context.Request.HttpMethod == "HEAD") Head(context);
                else Server.Reply(context, 200, "text/xml", unit.ToString());
            }
            else if (path == "db/DatabaseName.xml")
                Server.Reply(context, 200, "text/xml", new XElement("CASA", new XElement("Database", database)).ToString());
            else if (path == "db/" + database)
                Server.Reply(context, 200, "text/xml", new XElement("ProductDatabase", catalogue.Select(Product)).ToString());
            else
                Server.Reply(context, 404, "text/plain", "Not Found");
        }

        /// <summary>The unit as a product of the database: its casing a box of its sizes (mm), standing on its base.</summary>
        private static XElement Product(Unit u)
        {
            int half = u.Width / 2;
            return new XElement("Product", new XAttribute("class", "pciFan"), new XAttribute("id", u.ProductId), new XAttribute("name", u.Name),
                new XElement("Dimensions", new XAttribute("width", u.Width), new XAttribute("height", u.Height), new XAttribute("length", u.Length)),
                new XElement("Geometry", new XElement("QMDBox", new XAttribute("id", 1), new XAttribute("Normal", "0,0,1"), new XAttribute("ExclutionThikness", u.Height),
                    new XAttribute("ProfilePointArray", string.Format("0,-{0},0;{1},-{0},0;{1},{0},0;0,{0},0", half, u.Length)))),
                new XElement("Parameters", new XElement("Parameter", new XAttribute("name", "ProductCode"), u.Code)));
        }

        private static string Page(string session)
        {
            var html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Casa</title></head><body><h1>Casa</h1>");
            html.Append("<form action=\"export\"><input type=\"hidden\" name=\"mcsid\" value=\"" + WebUtility.HtmlEncode(session) + "\"><select name=\"unit\">");
            foreach (Unit unit in catalogue)
                html.Append("<option value=\"" + unit.Code + "\">" + WebUtility.HtmlEncode(unit.Name) + "</option>");
            html.Append("</select><select name=\"side\"><option value=\"R\">Right</option><option value=\"L\">Left</option></select>");
            html.Append("<button type=\"submit\">Configure</button></form></body></html>");
            return html.ToString();
        }

        /// <summary>The unit XML for the session: product id, product code and variant code (unit and side).</summary>
        private void Export(HttpListenerContext context, string session, string code, string side)
        {
            Unit unit = catalogue.FirstOrDefault(u => u.Code == code);
            if (string.IsNullOrEmpty(session) || unit == null || !sides.Contains(side))
            {
                Server.Reply(context, 400, "text/plain", "mcsid, a unit of the catalogue and a side (R or L) are needed");
                return;
            }
            var xml = new XElement("CASA", new XElement("Unit",
                new XElement("ProductID", unit.ProductId),
                new XElement("ProductCode", unit.Code),
                new XElement("VariantCode", unit.Code + "-" + side),
                new XElement("Name", unit.Name)));
            lock (configured) configured[session] = xml;
            Server.Reply(context, 200, "text/html", "<!DOCTYPE html><html><body><p>" + WebUtility.HtmlEncode(unit.Name) + ", side " + side
                + ", is ready. Press \"Export current unit\".</p></body></html>");
        }

        private static void Head(HttpListenerContext context)
        {
            context.Response.StatusCode = 200;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.Close();
        }
    }
}
