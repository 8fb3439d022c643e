// Replacement for the plug-in update server (not its code), asked by the PluginUpdater.exe
// stand-in: GET /updates/PLATFORM?plugin=NAME lists the versions of that plug-in the catalogue
// (PelleTixCatalogue.PluginVersions) holds, each with the GUID an installation of it records;
// 404 for a plug-in it doesn't list.
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Servers
{
    public class PelleTixUpdates
    {
        private readonly XElement plugins = XElement.Parse(PelleTixCatalogue.PluginVersions);

        public void Handle(HttpListenerContext context, string platform)
        {
            string name = context.Request.QueryString["plugin"];
            XElement plugin = plugins.Elements("plugin").FirstOrDefault(p =>
                ((string)p.Attribute("Platform")).Equals(platform, StringComparison.OrdinalIgnoreCase) && (string)p.Attribute("Name") == name);
            if (plugin == null)
                Server.Reply(context, 404, "text/plain", "Not Found");
            else
                Server.Reply(context, 200, "text/xml", plugin.ToString());
        }
    }
}
