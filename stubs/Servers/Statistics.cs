// Replacement for the maker's statistics server (not their code). POST /stats/TABLE with an
// ArrayOfPluginStats XML body (TABLE is "insert" or "update") keeps its records; GET /stats/TABLE
// lists the records kept so far, in the same XML form.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace Servers
{
    public class Statistics
    {
        private readonly Dictionary<string, List<XElement>> tables = new Dictionary<string, List<XElement>>
        {
            ["insert"] = new List<XElement>(),
            ["update"] = new List<XElement>(),
        };

        public void Handle(HttpListenerContext context, string table)
        {
            if (!tables.TryGetValue(table, out var records))
            {
                Server.Reply(context, 404, "text/plain", "Not Found");
                return;
            }
            if (context.Request.HttpMethod == "POST")
            {
                XElement root;
                try { root = XElement.Parse(Server.Body(context)); }
                catch (XmlException ex)
                {
                    Server.Reply(context, 400, "text/plain", ex.Message);
                    return;
                }
                var added = root.Elements("PluginStats").ToList();
                lock (records) records.AddRange(added);
                Server.Reply(context, 200, "text/plain", added.Count.ToString());
                return;
            }
            XElement list;
            lock (records) list = new XElement("ArrayOfPluginStats", records);
            Server.Reply(context, 200, "text/xml", list.ToString());
        }
    }
}
