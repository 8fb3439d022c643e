// Stand-in for the host program (not the host's code): the short example that does the host's
// part and no more. It reads an add-in manifest, loads the assembly, starts the add-in's
// applications and prints the ribbon they built, runs the named commands on a document (picks
// answered from the command line, raised external events run when idle), prints the document's
// families, types, instances and parameters, ducts, pipes and systems, and shuts the applications down.
//
//   mono RevitHost.exe MANIFEST.addin [--open FILE] [--pick ELEMENTID]... [--point X,Y,Z]...
//        [--journal KEY=VALUE]... [COMMAND]...
//
// --point gives a picked point, in feet ("esc": the user presses Esc instead); --journal an entry of the commands' journal data.
// COMMAND is a command's class name, a Command entry's name in the manifest, or a ribbon button's
// name. The exit code is 1 when an application or a command failed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace RevitHost
{
    public class Host
    {
        private readonly TextWriter output;
        private readonly UIApplication uiApplication;
        private readonly UIControlledApplication controlledApplication;
        private readonly Dictionary<string, Assembly> assemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
        private List<AddInEntry> entries = new List<AddInEntry>();

        /// <summary>The journal data every command is given.</summary>
        public Dictionary<string, string> JournalData { get; set; } = new Dictionary<string, string>();

        public Host(TextWriter output)
        {
            this.output = output;
            uiApplication = new UIApplication(new RevitApplication());
            controlledApplication = new UIControlledApplication(uiApplication);
        }

        public static int Main(string[] args)
        {
            if (args.Length == 0 || args[0].StartsWith("--"))
            {
                Console.Error.WriteLine("usage: RevitHost.exe MANIFEST.addin [--open FILE] [--pick ELEMENTID]... [--point X,Y,Z]... [--journal KEY=VALUE]... [COMMAND]...");
                return 2;
            }
            string open = null;
            var picks = new List<int>();
            var points = new List<XYZ>();
            var journal = new Dictionary<string, string>();
            var commands = new List<string>();
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--open" && i + 1 < args.Length) open = args[++i];
                else if (args[i] == "--pick" && i + 1 < args.Length) picks.Add(int.Parse(args[++i]));
                else if (args[i] == "--journal" && i + 1 < args.Length)
                {
                    string entry = args[++i];
                    int eq = entry.IndexOf('=');
                    journal[entry.Substring(0, eq)] = entry.Substring(eq + 1);
                }
                else if (args[i] == "--point" && i + 1 < args.Length)
                {
                    double[] c = args[++i] == "esc" ? null : args[i].Split(',').Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                    points.Add(c == null ? null : new XYZ(c[0], c[1], c[2]));
                }
                else commands.Add(args[i]);
            }

            var host = new Host(Console.Out) { JournalData = journal };
            bool ok = host.StartUp(args[0]);
            host.PrintRibbon();
            Document document = host.OpenDocument(open);
            foreach (int pick in picks)
                Autodesk.Revit.UI.Selection.Selection.PendingPicks.Enqueue(new ElementId(pick));
            foreach (XYZ point in points)
                Autodesk.Revit.UI.Selection.Selection.PendingPoints.Enqueue(point);
            foreach (string command in commands)
                ok &= host.RunCommand(command) != Result.Failed;
            host.PrintDocument(document);
            host.ShutDown();
            return ok ? 0 : 1;
        }

        /// <summary>Reads the manifest and starts each of its applications; false if one failed.</summary>
        public bool StartUp(string manifestPath)
        {
            entries = Manifest.Read(manifestPath);
            bool ok = true;
            foreach (AddInEntry entry in entries.Where(e => e.Type == "Application"))
            {
                Result result;
                try
                {
                    var application = (IExternalApplication)Activator.CreateInstance(Load(entry.Assembly).GetType(entry.FullClassName, true));
                    result = controlledApplication.StartUp(application);
                }
                catch (Exception ex)
                {
                    output.WriteLine(ex);
                    result = Result.Failed;
                }
                output.WriteLine("OnStartup " + entry.FullClassName + ": " + result);
                ok &= result == Result.Succeeded;
            }
            return ok;
        }

        private Assembly Load(string path)
        {
            path = Path.GetFullPath(path);
            if (!assemblies.TryGetValue(path, out Assembly assembly))
                assemblies[path] = assembly = Assembly.LoadFrom(path);
            return assembly;
        }

        /// <summary>The panels the applications built, tab by tab, then the manifest's commands (the host's External Tools).</summary>
        public void PrintRibbon()
        {
            foreach (var tab in UIApplication.RibbonItemDictionary.Where(t => t.Value.Count > 0))
            {
                output.WriteLine("Tab " + tab.Key);
                foreach (RibbonPanel panel in tab.Value.Values)
                {
                    output.WriteLine("  Panel \"" + panel.Name + "\"");
                    foreach (RibbonItem item in panel.Items)
                    {
                        PrintItem(item, "    ");
                        if (item is PulldownButton pulldown)
                            foreach (PushButton button in pulldown.Items)
                                PrintItem(button, "      ");
                    }
                }
            }
            foreach (AddInEntry entry in entries.Where(e => e.Type == "Command"))
                output.WriteLine("External Tools: \"" + entry.Name + "\" -> " + entry.FullClassName + " (" + Path.GetFileName(entry.Assembly) + ")");
        }

        private void PrintItem(RibbonItem item, string indent)
        {
            string line = indent + item.ItemType + " \"" + item.Name + "\"";
            if (item is RibbonButton button) line += " \"" + button.ItemText + "\"";
            if (item is PushButton push) line += " -> " + push.ClassName + " (" + Path.GetFileName(push.AssemblyName) + ")";
            output.WriteLine(line);
        }

        /// <summary>A new project, or the document saved in the stand-in's XML form, made the active document.</summary>
        public Document OpenDocument(string path)
        {
            RevitApplication application = uiApplication.Application;
            Document document = path == null ? application.NewProjectDocument(string.Empty) : application.OpenDocumentFile(path);
            uiApplication.Activate(document);
            // An opened project is shown in a view: its first floor plan, or its first view.
            if (document.ActiveView == null)
            {
                var views = new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>().ToList();
                View shown = views.FirstOrDefault(v => v.ViewType == ViewType.FloorPlan) ?? views.FirstOrDefault();
                if (shown != null) uiApplication.ActiveUIDocument.ActiveView = shown;
            }
            output.WriteLine("Document \"" + document.Title + "\"");
            return document;
        }

        /// <summary>
        /// Runs the command on the active document, then lets the host go idle so that the external
        /// events it raised run.
        /// </summary>
        public Result RunCommand(string name)
        {
            string assemblyPath = null, className = null;
            AddInEntry entry = entries.FirstOrDefault(e => e.Type == "Command" && (e.Name == name || e.FullClassName == name));
            PushButton button = UIApplication.RibbonItemDictionary.Values.SelectMany(t => t.Values).SelectMany(p => p.Items)
                .SelectMany(i => i is PulldownButton pulldown ? pulldown.Items.Cast<RibbonItem>() : new[] { i })
                .OfType<PushButton>().FirstOrDefault(b => b.Name == name || b.ClassName == name);
            if (entry != null) { assemblyPath = entry.Assembly; className = entry.FullClassName; }
            else if (button != null) { assemblyPath = button.AssemblyName; className = button.ClassName; }

            Result result;
            string message = string.Empty;
            try
            {
                Type type = assemblyPath != null ? Load(assemblyPath).GetType(className, true)
                    : assemblies.Values.Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                      ?? throw new ArgumentException("No command " + name + " in the manifest, the ribbon or the add-in's assemblies");
                var command = (IExternalCommand)Activator.CreateInstance(type);
                result = command.Execute(new ExternalCommandData(uiApplication) { JournalData = new Dictionary<string, string>(JournalData) }, ref message, new ElementSet());
            }
            catch (Exception ex)
            {
                output.WriteLine(ex);
                result = Result.Failed;
            }
            output.WriteLine("Command " + name + ": " + result + (string.IsNullOrEmpty(message) ? string.Empty : " (" + message + ")"));
            uiApplication.RaiseIdling();
            return result;
        }

        /// <summary>Each family with its types, each type with its instances, all with their parameters; the ducts and pipes with their ends and what these connect to; the systems with their elements.</summary>
        public void PrintDocument(Document document)
        {
            var symbols = new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();
            var instances = new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
            foreach (Family family in new FilteredElementCollector(document).OfClass(typeof(Family)).Cast<Family>())
            {
                output.WriteLine("Family " + family.Id + " \"" + family.Name + "\" (" + family.FamilyCategory?.Name + ")");
                PrintParameters(family, "    ");
                foreach (FamilySymbol symbol in symbols.Where(s => s.Family?.Id == family.Id))
                {
                    output.WriteLine("  Type " + symbol.Id + " \"" + symbol.Name + "\"");
                    PrintParameters(symbol, "      ");
                    foreach (FamilyInstance instance in instances.Where(i => i.Symbol?.Id == symbol.Id))
                    {
                        string at = instance.Location is LocationPoint point ? " at " + point.Point : string.Empty;
                        output.WriteLine("    Instance " + instance.Id + at);
                        PrintParameters(instance, "        ");
                    }
                }
            }
            foreach (MEPCurve curve in new FilteredElementCollector(document).OfClass(typeof(MEPCurve)).Cast<MEPCurve>())
                output.WriteLine(curve.GetType().Name + " " + curve.Id + " " + string.Join(" - ", curve.ConnectorManager.Connectors.Cast<Connector>()
                    .Select(c => c.Origin + string.Concat(c.AllRefs.Cast<Connector>().Where(r => r.Owner.Id != curve.Id).Select(r => " to " + r.Owner.Id)))));
            foreach (MEPSystem system in new FilteredElementCollector(document).OfClass(typeof(MEPSystem)).Cast<MEPSystem>())
                output.WriteLine("System " + system.Id + " \"" + system.Name + "\": " + string.Join(", ", system.Elements.Cast<Element>().Select(e => e.Id)));
        }

        private void PrintParameters(Element element, string indent)
        {
            foreach (Parameter parameter in element.GetOrderedParameters())
                output.WriteLine(indent + parameter.Definition.Name + " = " + parameter.AsValueString());
        }

        /// <summary>Every started application's OnShutdown.</summary>
        public void ShutDown()
        {
            controlledApplication.ShutDown();
            output.WriteLine("OnShutdown done");
        }
    }
}
