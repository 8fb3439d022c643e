// Stand-in for the host program (not the host's code): reads an add-in manifest (.addin), the
// XML file that names an add-in's application and command classes and their assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace RevitHost
{
    /// <summary>One AddIn entry: Type Application or Command, its class, assembly and name.</summary>
    public class AddInEntry
    {
        public string Type;
        public string Name;
        public string Assembly;
        public string FullClassName;
    }

    public static class Manifest
    {
        /// <summary>
        /// The AddIn entries of RevitAddIns; a relative Assembly path is taken from the manifest's folder.
        /// </summary>
        public static List<AddInEntry> Read(string path)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            XElement root = XDocument.Load(path).Root;
            if (root == null || root.Name.LocalName != "RevitAddIns")
                throw new InvalidDataException(path + ": not an add-in manifest (no RevitAddIns root)");
            return root.Elements("AddIn").Select(e => new AddInEntry
            {
                Type = (string)e.Attribute("Type"),
                Name = (string)e.Element("Name") ?? (string)e.Element("Text"),
                Assembly = Path.Combine(folder, ((string)e.Element("Assembly") ?? string.Empty).Trim().Replace('\\', Path.DirectorySeparatorChar)),
                FullClassName = ((string)e.Element("FullClassName") ?? string.Empty).Trim(),
            }).ToList();
        }
    }
}
