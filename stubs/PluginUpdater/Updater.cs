// Stand-in for the maker's plug-in updater PluginUpdater.exe (not its code). Started as
//   PluginUpdater.exe PLATFORM "PLUGIN NAME" GUID
// where GUID is the one the installed plug-in recorded, it asks the update server which versions
// of the plug-in exist (GET ADDRESS + PLATFORM + "?plugin=" + NAME; ADDRESS is the setting
// HKEY_LOCAL_MACHINE\Software\Welvidor Oy\Plugins\Updater, value UpdateServerURL) and answers by
// its exit code: 1 a newer version than the installed one is listed, which stops the plug-in; 0
// otherwise, after printing why where it can't tell (no setting, server not reached, plug-in not
// listed, installed GUID not among those listed).
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Microsoft.Win32;

namespace PluginUpdater
{
    public static class Updater
    {
        public const string SettingsKey = @"HKEY_LOCAL_MACHINE\Software\Welvidor Oy\Plugins\Updater";

        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: PluginUpdater.exe PLATFORM \"PLUGIN NAME\" GUID");
                return 0;
            }
            string address = Registry.GetValue(SettingsKey, "UpdateServerURL", null) as string;
            if (string.IsNullOrEmpty(address))
            {
                Console.WriteLine("Updates can't be checked: no update server set");
                return 0;
            }
            XElement plugin;
            try
            {
                using (var client = new WebClient())
                    plugin = XElement.Parse(client.DownloadString(address + args[0] + "?plugin=" + Uri.EscapeDataString(args[1])));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Updates can't be checked: " + ex.Message);
                return 0;
            }
            var versions = plugin.Elements("version").Select(v => new { Number = new Version((string)v.Attribute("Number")), Guid = (string)v.Attribute("Guid") }).ToList();
            var installed = versions.FirstOrDefault(v => string.Equals(v.Guid, args[2], StringComparison.OrdinalIgnoreCase));
            if (installed == null)
            {
                Console.WriteLine(args[1] + ": the installed version (" + args[2] + ") is unknown to the update server");
                return 0;
            }
            Version newest = versions.Max(v => v.Number);
            if (newest > installed.Number)
            {
                Console.WriteLine(args[1] + " " + installed.Number + " is out of date: version " + newest + " is available");
                return 1;
            }
            Console.WriteLine(args[1] + " " + installed.Number + " is up to date");
            return 0;
        }
    }
}
