// Replacement for the PelleTix chilled-beam selector's web service (not its code). Under /pelletix/:
//   GET belvilix?SessionID=S&ProductCategory=C&...  the selector's page for session S: the beams of
//       category C in the catalogue (PelleTixCatalogue), and the address that exports one of them;
//   GET belvilix/export?SessionID=S&ProductID=P     the user's choice: session S exports beam P;
//   GET api/GetSessionProductXml/?sessionID=S       what session S exported: its family, with the
//       chosen variant marked selected='1'; an Error when it exported nothing; 400 for a session
//       the selector never opened;
//   GET any path with XMLZIP in it, e.g. api/GetSessionProductXMLZIP/?sessionID=S: the same answer
//       as part belvilixdata.xml of a zip package (with its [Content_Types].xml).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Servers
{
    public class PelleTixSelect
    {
        private readonly XElement catalogue = XElement.Parse(PelleTixCatalogue.Beams);
        // Session id -> the ProductID it exported, "" while it has exported nothing.
        private readonly ConcurrentDictionary<string, string> sessions = new ConcurrentDictionary<string, string>();

        public void Handle(HttpListenerContext context, string path)
        {
            var query = context.Request.QueryString;
            if (path.Equals("belvilix", StringComparison.OrdinalIgnoreCase))
                Page(context, query["SessionID"], query["ProductCategory"]);
            else if (path.Equals("belvilix/export", StringComparison.OrdinalIgnoreCase))
                Export(context, query["SessionID"], query["ProductID"]);
            else if (path.StartsWith("api/GetSessionProductXml", StringComparison.OrdinalIgnoreCase))
                Result(context, query["sessionID"], path.Contains("XMLZIP"));
            else
                Server.Reply(context, 404, "text/plain", "Not Found");
        }

        private void Page(HttpListenerContext context, string session, string category)
        {
            if (string.IsNullOrEmpty(session))
            {
                Server.Reply(context, 400, "text/plain", "SessionID missing");
                return;
            }
            sessions.TryAdd(session, string.Empty);
            var page = new XElement("selector",
                new XAttribute("Session", session),
                new XAttribute("Export", new Uri(context.Request.Url, "belvilix/export?SessionID=" + Uri.EscapeDataString(session)).AbsoluteUri),
                catalogue.Elements("family").Where(f => (string)f.Attribute("Category") == category)
                    .SelectMany(f => f.Elements("variant").Select(v => new XElement("product",
                        new XAttribute("ProductID", (string)v.Element("ProductID")),
                        new XAttribute("ProductCode", (string)f.Element("ProductCode")),
                        new XAttribute("Qv", (string)v.Element("Qv")),
                        new XAttribute("CnPh", (string)v.Element("CnPh") ?? string.Empty)))));
            Server.Reply(context, 200, "text/xml", page.ToString());
        }

        private void Export(HttpListenerContext context, string session, string productId)
        {
            if (string.IsNullOrEmpty(session) || !sessions.ContainsKey(session))
                Server.Reply(context, 400, "text/plain", "Unknown session");
            else if (Variant(productId) == null)
                Server.Reply(context, 404, "text/plain", "Not Found");
            else
            {
                sessions[session] = productId;
                Server.Reply(context, 200, "text/plain", "exported " + productId);
            }
        }

        private XElement Variant(string productId) =>
            catalogue.Descendants("variant").FirstOrDefault(v => (string)v.Element("ProductID") == productId);

        private void Result(HttpListenerContext context, string session, bool zipped)
        {
            if (string.IsNullOrEmpty(session) || !sessions.TryGetValue(session, out string productId))
            {
                Server.Reply(context, 400, "text/plain", "Bad Request");
                return;
            }
            XElement result;
            if (productId.Length == 0)
                result = new XElement("result", new XElement("Error", "Could not import session " + session));
            else
            {
                XElement family = new XElement(Variant(productId).Parent);
                family.RemoveAttributes();
                foreach (XElement variant in family.Elements("variant"))
                    variant.SetAttributeValue("selected", (string)variant.Element("ProductID") == productId ? "1" : "0");
                result = new XElement("result", family);
            }
            if (!zipped)
            {
                Server.Reply(context, 200, "text/xml", result.ToString());
                return;
            }
            string folder = Path.Combine(Path.GetTempPath(), "pelletix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "[Content_Types].xml"),
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"xml\" ContentType=\"text/xml\" /></Types>");
                result.Save(Path.Combine(folder, "belvilixdata.xml"));
                ZipFile.CreateFromDirectory(folder, folder + ".zip");
                byte[] bytes = File.ReadAllBytes(folder + ".zip");
                context.Response.StatusCode = 200;
                context.Response.ContentType = "application/zip";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            finally
            {
                Directory.Delete(folder, true);
                File.Delete(folder + ".zip");
            }
        }
    }
}
