// Stand-in for the PelleTix selector program PelleTixMagi_x64.exe (not its code). The add-in starts
// it as
//   PelleTixMagi_x64.exe /COMMAND "URL" "TITLE" Continue
// It opens the selector page URL (the selector server's beams for the session), lists them, and
// takes the user's pick: the environment variable PELLETIX_PICK if set, else a line read from
// standard input (a ProductID or the number in the list). A pick exports that beam for the
// session through the page's export address and exits 1; no pick (empty line, end of input, a
// name not listed) or a failure exits 0, the user leaving without export.
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace PelleTixUI
{
    public static class Selector
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3 || !args[0].StartsWith("/"))
            {
                Console.Error.WriteLine("usage: PelleTixMagi_x64.exe /COMMAND \"URL\" \"TITLE\" [Continue]");
                return 0;
            }
            try
            {
                using (var client = new WebClient())
                {
                    XElement page = XElement.Parse(client.DownloadString(args[1]));
                    var products = page.Elements("product").ToList();
                    Console.WriteLine(args[2] + " (" + args[0].Substring(1) + ")");
                    for (int i = 0; i < products.Count; i++)
                        Console.WriteLine("  " + (i + 1) + ") " + (string)products[i].Attribute("ProductID") + "  Qv " + (string)products[i].Attribute("Qv") + " l/s");
                    string pick = Environment.GetEnvironmentVariable("PELLETIX_PICK");
                    if (pick == null)
                    {
                        Console.Write("Beam to export (empty to leave): ");
                        pick = Console.ReadLine();
                    }
                    pick = (pick ?? string.Empty).Trim();
                    XElement product = int.TryParse(pick, out int number) && number >= 1 && number <= products.Count
                        ? products[number - 1]
                        : products.FirstOrDefault(p => (string)p.Attribute("ProductID") == pick);
                    if (product == null)
                    {
                        Console.WriteLine("Left without export");
                        return 0;
                    }
                    string productId = (string)product.Attribute("ProductID");
                    client.DownloadString((string)page.Attribute("Export") + "&ProductID=" + Uri.EscapeDataString(productId));
                    Console.WriteLine("Exported " + productId);
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 0;
            }
        }
    }
}
