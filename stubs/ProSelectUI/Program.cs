// Stand-in for the maker's selector program CAD_Connection_UI_x64.exe (not their code). The
// ProSelect add-in starts it as
//   CAD_Connection_UI_x64.exe run /SwProSelectBeam "<ConfiguratorUrl>?mcsid=<session>" "<title>"
// and waits for it to exit. It lists the server's beam catalogue for the session and takes the
// user's choice: the environment variable PROSELECT_CHOICE when set, else one line typed on
// standard input. A choice is beam codes, each CODE or CODE*COUNT, plus the word "devices" to
// export devices instead of types; an empty one closes the selector without exporting. The server
// keeps the export under the session. Exit code 1: exported; 0: nothing exported.
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ProSelectUI
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3 || args[0] != "run" || args[1] != "/SwProSelectBeam")
            {
                Console.Error.WriteLine("usage: CAD_Connection_UI_x64.exe run /SwProSelectBeam URL [TITLE]");
                return 0;
            }
            Uri url = new Uri(args[2]);
            string session = System.Web.HttpUtility.ParseQueryString(url.Query)["mcsid"];
            Console.WriteLine(args.Length > 3 ? args[3] : "ProSelect");
            try
            {
                using (var client = new WebClient())
                {
                    foreach (XElement beam in XElement.Parse(client.DownloadString(url)).Elements("Beam"))
                        Console.WriteLine("  " + (string)beam.Attribute("Code") + "  " + (string)beam.Attribute("Name"));
                    Console.Write("Beams to export (CODE or CODE*COUNT ..., \"devices\" to export devices; empty: close): ");
                    string choice = Environment.GetEnvironmentVariable("PROSELECT_CHOICE") ?? Console.ReadLine() ?? string.Empty;
                    Console.WriteLine();
                    string[] words = choice.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] beams = words.Where(w => w != "devices").ToArray();
                    if (beams.Length == 0)
                        return 0;
                    Uri export = new Uri(url, "export?mcsid=" + Uri.EscapeDataString(session ?? string.Empty)
                        + "&beams=" + Uri.EscapeDataString(string.Join(" ", beams))
                        + "&export=" + (words.Contains("devices") ? "devices" : "types"));
                    Console.WriteLine(client.DownloadString(export));
                    return 1;
                }
            }
            catch (WebException ex)
            {
                Console.Error.WriteLine("ProSelect can't reach its server: " + ex.Message);
                return 0;
            }
        }
    }
}
