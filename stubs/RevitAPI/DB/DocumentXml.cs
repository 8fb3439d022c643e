// Stand-in for the host's Revit API (not the host's code): documents saved and opened in a
// plain XML form, and families carried between documents (LoadFamily, EditFamily). A loaded
// family keeps the saved form of its family document, so that it can be edited and loaded again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    /// <summary>What LoadFamily does when the family is in the document already.</summary>
    public interface IFamilyLoadOptions
    {
        /// <summary>True to load the family again; overwriteParameterValues tells whether the types take the file's values.</summary>
        bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues);
    }

    public partial class Document
    {
        public bool Save()
        {
            if (string.IsNullOrEmpty(PathName)) throw new Exceptions.InvalidOperationException("The document has never been saved.");
            SaveAs(PathName);
            return true;
        }

        /// <summary>Writes the document in the stand-in's XML form.</summary>
        public void SaveAs(string filepath)
        {
            if (undoScopes.Count > 0) throw new Exceptions.InvalidOperationException("The document can't be saved while a transaction is open.");
            string path = Xml.LocalPath(filepath);
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(dir)) throw new DirectoryNotFoundException("The folder of \"" + filepath + "\" does not exist.");
            Title = Path.GetFileNameWithoutExtension(path);
            if (OwnerFamily != null) OwnerFamily.Name = Title;
            // This stub writes plain XML where Revit writes its own project or family file. It
            // also overwrites a file already at the path, where Revit's SaveAs without options
            // throws FileArgumentAlreadyExistsException.
            Xml.Save(this).Save(path);
            PathName = filepath;
            IsModified = false;
        }

        /// <summary>Loads this family document into the other document and returns the family there.</summary>
        public Family LoadFamily(Document targetDocument) => LoadFamily(targetDocument, null);

        public Family LoadFamily(Document targetDocument, IFamilyLoadOptions familyLoadOptions)
        {
            if (!IsFamilyDocument) throw new Exceptions.InvalidOperationException("Only a family document can be loaded into another document.");
            if (targetDocument == null) throw new Exceptions.ArgumentNullException("targetDocument");
            if (targetDocument == this) throw new Exceptions.ArgumentException("A family can't be loaded into itself.", "targetDocument");
            if (targetDocument.InTransaction) throw new Exceptions.InvalidOperationException("The target document is in a transaction.");
            return targetDocument.Carry(this, familyLoadOptions);
        }

        /// <summary>Loads the family saved at the path; false where a family of that name is loaded already.</summary>
        public bool LoadFamily(string filename, out Family family) => LoadFamily(filename, null, out family);

        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            if (!InTransaction) throw new Exceptions.ModificationOutsideTransactionException("Loading a family from a file needs an open transaction.");
            Document source = Application.Open(filename, false);
            if (!source.IsFamilyDocument) throw new Exceptions.ArgumentException("The file is not a family.", "filename");
            bool existed = OfType<Family>().Any(f => f.Name == source.Title && f != OwnerFamily);
            family = Carry(source, familyLoadOptions);
            return !existed;
        }

        public bool LoadFamily(string filename) => LoadFamily(filename, out Family _);

        /// <summary>Opens the family document a loaded family came from.</summary>
        public Document EditFamily(Family loadedFamily)
        {
            // Revit throws when EditFamily is called while the document is modifiable, but this
            // stub has no such check and opens the family document even while a transaction is
            // open here.
            if (loadedFamily == null) throw new Exceptions.ArgumentNullException("loadedFamily");
            if (loadedFamily.Document != this || loadedFamily == OwnerFamily) throw new Exceptions.ArgumentException("The family is not loaded in this document.", "loadedFamily");
            if (loadedFamily.Content == null || loadedFamily.IsInPlace) throw new Exceptions.ArgumentException("The family can't be edited.", "loadedFamily");
            Document doc = Xml.Load(Application, loadedFamily.Content, loadedFamily.Name);
            doc.EditedFamily = loadedFamily;
            Application.documents.Add(doc);
            return doc;
        }

        /// <summary>Carries the family document's content here: a family and a type for each of its types.</summary>
        private Family Carry(Document source, IFamilyLoadOptions options)
        {
            string name = source.EditedFamily != null && source.EditedFamily.Document == this ? source.EditedFamily.Name : source.Title;
            Family family = source.EditedFamily != null && source.EditedFamily.Document == this && Contains(source.EditedFamily)
                ? source.EditedFamily
                : OfType<Family>().FirstOrDefault(f => f.Name == name && f != OwnerFamily);
            bool overwrite = true;
            if (family != null)
            {
                bool inUse = OfType<FamilyInstance>().Any(i => i.Symbol?.Family == family);
                if (options != null && !options.OnFamilyFound(inUse, out overwrite)) return family;
                if (options == null) overwrite = false;
            }
            XElement content = Xml.Save(source);
            using (var t = new Transaction(this, "Load Family"))
            {
                bool own = !InTransaction;
                if (own) t.Start();
                if (family == null)
                {
                    family = AddElement(new Family(this));
                    family.Name = name;
                }
                Category sourceCategory = source.OwnerFamily.FamilyCategory;
                family.FamilyCategory = sourceCategory == null ? null : GetCategory(sourceCategory.BuiltInCategory != BuiltInCategory.INVALID ? sourceCategory.BuiltInCategory : BuiltInCategory.OST_GenericModel);
                family.Content = content;
                foreach (Parameter p in source.OwnerFamily.parameterList)
                {
                    Parameter q = family.get_Parameter(p.Definition) ;
                    if (q == null) family.AddParameter(p.Definition, p.StorageType, p.RawValue, p.IsReadOnly);
                    else q.SetRaw(p.RawValue);
                }
                FamilyManager fm = source.FamilyManager;
                List<FamilyType> types = fm.types.Count > 0 ? fm.types : new List<FamilyType> { new FamilyType(fm, name) };
                foreach (FamilyType type in types)
                {
                    FamilySymbol symbol = OfType<FamilySymbol>().FirstOrDefault(s => s.Family == family && s.Name == type.Name);
                    bool isNew = symbol == null;
                    if (isNew)
                    {
                        symbol = family.FamilyCategory?.Id.IntegerValue == (int)BuiltInCategory.OST_GenericAnnotation
                            ? new AnnotationSymbolType(this, family) : new FamilySymbol(this, family);
                        AddElement(symbol);
                        symbol.Name = type.Name;
                    }
                    symbol.Category = family.FamilyCategory;
                    symbol.ConnectorTemplates = source.OfType<ConnectorElement>().Select(c => c.Definition.Template(symbol)).ToList();
                    symbol.InstanceParameters = new List<Parameter>();
                    foreach (FamilyParameter fp in fm.parameters)
                    {
                        object value = type.Value(fp);
                        if (fp.IsInstance)
                        {
                            var ip = new Parameter(symbol, fp.Definition, fp.StorageType, false);
                            ip.SetRawQuiet(value);
                            symbol.InstanceParameters.Add(ip);
                            continue;
                        }
                        Parameter sp = symbol.get_Parameter(fp.Definition);
                        if (sp == null) symbol.AddParameter(fp.Definition, fp.StorageType, value, fp.IsDeterminedByFormula);
                        else if (isNew || overwrite) sp.SetRaw(value);
                    }
                }
                if (own) t.Commit();
            }
            return family;
        }
    }

    public partial class Document
    {
        /// <summary>The element types the XML form names, by class name.</summary>
        internal static Element NewBlank(Document document, string className)
        {
            Type type = typeof(Element).Assembly.GetType(className);
            if (type == null || !typeof(Element).IsAssignableFrom(type)) throw new FormatException("Unknown element class " + className + ".");
            return (Element)Activator.CreateInstance(type, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { document }, CultureInfo.InvariantCulture);
        }

        /// <summary>Places an element read from XML under its saved id.</summary>
        internal void Restore(Element e, ElementId id)
        {
            e.Id = id;
            elements.Add(e);
            byId[id.IntegerValue] = e;
            nextId = Math.Max(nextId, id.IntegerValue + 1);
        }
    }

    /// <summary>
    /// The XML form: a &lt;Document&gt; with its categories, elements (each with its class, ids,
    /// category, type, location, parameters, extensible-storage entities and own data), the
    /// family manager of a family document, default types and parameter bindings.
    /// </summary>
    internal static class Xml
    {
        private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        internal static string LocalPath(string path)
        {
            if (File.Exists(path) || Directory.Exists(Path.GetDirectoryName(path) ?? ".")) return path;
            string slashed = path.Replace('\\', '/');
            return File.Exists(slashed) || Directory.Exists(Path.GetDirectoryName(slashed) ?? ".") ? slashed : path;
        }

        // ---- values ----

        internal static string D(double d) => d.ToString("R", inv);
        internal static double D(string s) => double.Parse(s, inv);
        internal static string P(XYZ p) => p == null ? null : D(p.X) + " " + D(p.Y) + " " + D(p.Z);
        internal static XYZ P(string s)
        {
            if (s == null) return null;
            string[] f = s.Split(' ');
            return new XYZ(D(f[0]), D(f[1]), D(f[2]));
        }
        internal static string Id(ElementId id) => id?.IntegerValue.ToString(inv);
        internal static ElementId Id(string s) => s == null ? ElementId.InvalidElementId : new ElementId(int.Parse(s, inv));
        internal static string Id(Element e) => e == null ? null : Id(e.Id);
        internal static T El<T>(Document d, XAttribute a) where T : Element => a == null ? null : d.GetElement(Id(a.Value)) as T;

        internal static XElement Curve(string tag, Curve c)
        {
            var x = new XElement(tag, new XAttribute("bound", c.IsBound ? 1 : 0),
                new XAttribute("t0", D(c.GetEndParameter(0))), new XAttribute("t1", D(c.GetEndParameter(1))));
            switch (c)
            {
                case Line l: x.Add(new XAttribute("kind", "line"), new XAttribute("o", P(l.Origin)), new XAttribute("d", P(l.Direction))); break;
                case Arc a: x.Add(new XAttribute("kind", "arc"), new XAttribute("c", P(a.Center)), new XAttribute("r", D(a.Radius)), new XAttribute("x", P(a.XDirection)), new XAttribute("y", P(a.YDirection))); break;
                case Ellipse e: x.Add(new XAttribute("kind", "ellipse"), new XAttribute("c", P(e.Center)), new XAttribute("rx", D(e.RadiusX)), new XAttribute("ry", D(e.RadiusY)), new XAttribute("x", P(e.XDirection)), new XAttribute("y", P(e.YDirection))); break;
            }
            return x;
        }

        internal static Curve Curve(XElement x)
        {
            if (x == null) return null;
            double t0 = D((string)x.Attribute("t0")), t1 = D((string)x.Attribute("t1"));
            Curve c;
            switch ((string)x.Attribute("kind"))
            {
                case "line": c = DB.Line.CreateUnbound(P((string)x.Attribute("o")), P((string)x.Attribute("d"))); break;
                case "arc": c = Arc.Create(P((string)x.Attribute("c")), D((string)x.Attribute("r")), 0, 1, P((string)x.Attribute("x")), P((string)x.Attribute("y"))); break;
                default: c = Ellipse.Create(P((string)x.Attribute("c")), D((string)x.Attribute("rx")), D((string)x.Attribute("ry")), P((string)x.Attribute("x")), P((string)x.Attribute("y")), 0, 1); break;
            }
            c.MakeBound(t0, t1);
            if ((string)x.Attribute("bound") == "0") c.MakeUnbound();
            return c;
        }

        internal static XElement Loops(string tag, CurveArrArray loops) =>
            new XElement(tag, loops?.Select(l => new XElement("Loop", l.Select(c => Curve("Curve", c)))));

        internal static CurveArrArray Loops(XElement x)
        {
            var loops = new CurveArrArray();
            if (x != null) foreach (XElement l in x.Elements("Loop")) loops.Append(FormGeometry.Array(l.Elements("Curve").Select(Curve)));
            return loops;
        }

        internal static XElement PlaneX(string tag, Plane p) =>
            new XElement(tag, new XAttribute("o", P(p.Origin)), new XAttribute("x", P(p.XVec)), new XAttribute("y", P(p.YVec)));

        internal static Plane PlaneX(XElement x) => x == null ? null : new Plane(P((string)x.Attribute("x")), P((string)x.Attribute("y")), P((string)x.Attribute("o")));

        private static string Value(object v) =>
            v is double d ? D(d) : v is int i ? i.ToString(inv) : v is ElementId id ? Id(id) : v as string;

        private static object Value(string s, StorageType storage)
        {
            if (s == null) return null;
            switch (storage)
            {
                case StorageType.Double: return D(s);
                case StorageType.Integer: return int.Parse(s, inv);
                case StorageType.ElementId: return Id(s);
                default: return s;
            }
        }

        // ---- definitions and parameters ----

        private static void WriteDefinition(XElement x, Definition d)
        {
            if (d is InternalDefinition i && i.BuiltInParameter != BuiltInParameter.INVALID) { x.Add(new XAttribute("bip", (int)i.BuiltInParameter)); return; }
            x.Add(new XAttribute("name", d.Name), new XAttribute("type", d.ParameterType), new XAttribute("group", d.ParameterGroup));
            if (d is ExternalDefinition e) x.Add(new XAttribute("guid", e.GUID), new XAttribute("visible", e.Visible ? 1 : 0), new XAttribute("description", e.Description ?? string.Empty));
        }

        private static Definition ReadDefinition(XElement x, Dictionary<string, Definition> shared)
        {
            if (x.Attribute("bip") != null) return new InternalDefinition((BuiltInParameter)(int)x.Attribute("bip"));
            var type = (ParameterType)Enum.Parse(typeof(ParameterType), (string)x.Attribute("type"));
            var group = (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), (string)x.Attribute("group"));
            if (x.Attribute("guid") == null) return new InternalDefinition((string)x.Attribute("name"), type) { ParameterGroup = group };
            string key = (string)x.Attribute("guid");
            // One definition object for each shared parameter of the document.
            if (!shared.TryGetValue(key, out Definition d))
                shared[key] = d = new ExternalDefinition((string)x.Attribute("name"), Guid.Parse(key), type)
                { ParameterGroup = group, Visible = (string)x.Attribute("visible") != "0", Description = (string)x.Attribute("description") ?? string.Empty };
            return d;
        }

        internal static XElement Param(Parameter p)
        {
            var x = new XElement("Param", new XAttribute("s", p.StorageType));
            WriteDefinition(x, p.Definition);
            if (p.IsReadOnly) x.Add(new XAttribute("ro", 1));
            if (p.RawValue != null) x.Add(new XAttribute("v", Value(p.RawValue)));
            return x;
        }

        internal static Parameter Param(Element owner, XElement x, Dictionary<string, Definition> shared)
        {
            var storage = (StorageType)Enum.Parse(typeof(StorageType), (string)x.Attribute("s"));
            var p = new Parameter(owner, ReadDefinition(x, shared), storage, (string)x.Attribute("ro") == "1");
            p.SetRawQuiet(Value((string)x.Attribute("v"), storage));
            return p;
        }

        // ---- documents ----

        internal static XElement Save(Document doc)
        {
            var root = new XElement("Document", new XAttribute("family", doc.IsFamilyDocument ? 1 : 0), new XAttribute("title", doc.Title));
            foreach (Category sub in doc.subcategories.Values)
                root.Add(new XElement("Subcategory", new XAttribute("id", Id(sub.Id)), new XAttribute("name", sub.Name), new XAttribute("parent", Id(sub.Parent.Id))));
            foreach (Schema schema in doc.AllElements.SelectMany(e => e.entities.Values).Select(e => e.Schema).Distinct())
                root.Add(StorageXml.SaveSchema(schema));
            foreach (Element e in doc.AllElements) root.Add(SaveElement(e));
            foreach (var kv in doc.defaultTypes) root.Add(new XElement("Default", new XAttribute("group", kv.Key), new XAttribute("id", Id(kv.Value))));
            foreach (var entry in doc.ParameterBindings.entries)
            {
                var b = new XElement("Binding", new XAttribute("kind", entry.Value is TypeBinding ? "type" : "instance"),
                    new XAttribute("categories", string.Join(" ", entry.Value.Categories.Select(c => Id(c.Id)))));
                WriteDefinition(b, entry.Key);
                root.Add(b);
            }
            if (doc.FamilyManager != null) root.Add(SaveFamilyManager(doc));
            return root;
        }

        private static XElement SaveElement(Element e)
        {
            var x = new XElement("Element", new XAttribute("class", e.GetType().FullName), new XAttribute("id", Id(e.Id)),
                new XAttribute("uid", e.UniqueId), new XAttribute("name", e.Name ?? string.Empty));
            if (e.Category != null) x.Add(new XAttribute("category", Id(e.Category.Id)));
            if (e.GetTypeId() != ElementId.InvalidElementId) x.Add(new XAttribute("type", Id(e.GetTypeId())));
            if (e.OwnerViewId != ElementId.InvalidElementId) x.Add(new XAttribute("view", Id(e.OwnerViewId)));
            if (e.LevelId != ElementId.InvalidElementId) x.Add(new XAttribute("level", Id(e.LevelId)));
            if (e.Pinned) x.Add(new XAttribute("pinned", 1));
            if (e.Location is LocationPoint lp) x.Add(new XElement("Point", new XAttribute("p", P(lp.Point)), new XAttribute("r", D(lp.Rotation))));
            else if (e.Location is LocationCurve lc && !(e is CurveElement)) x.Add(Curve("Path", lc.Curve));
            foreach (Parameter p in e.parameterList) x.Add(Param(p));
            foreach (Entity entity in e.entities.Values) x.Add(StorageXml.SaveEntity(entity));
            var data = new XElement("Data");
            e.WriteData(data);
            if (data.HasElements || data.HasAttributes) x.Add(data);
            return x;
        }

        private static XElement SaveFamilyManager(Document doc)
        {
            FamilyManager fm = doc.FamilyManager;
            var x = new XElement("FamilyManager");
            if (fm.CurrentType != null) x.Add(new XAttribute("current", fm.types.IndexOf(fm.CurrentType)));
            foreach (FamilyParameter p in fm.parameters)
            {
                var px = new XElement("FamilyParameter", new XAttribute("id", Id(p.Id)), new XAttribute("s", p.StorageType), new XAttribute("instance", p.IsInstance ? 1 : 0));
                WriteDefinition(px, p.Definition);
                if (p.Formula != null) px.Add(new XAttribute("formula", p.Formula));
                foreach (Parameter a in p.Associated)
                {
                    var ax = new XElement("Associated", new XAttribute("element", Id(a.Element.Id)));
                    WriteDefinition(ax, a.Definition);
                    px.Add(ax);
                }
                x.Add(px);
            }
            foreach (FamilyType t in fm.types)
                x.Add(new XElement("FamilyType", new XAttribute("name", t.Name),
                    t.Values.Where(v => v.Value != null).Select(v => new XElement("Value", new XAttribute("p", fm.parameters.IndexOf(v.Key)), new XAttribute("v", Value(v.Value))))));
            return x;
        }

        internal static Document Load(ApplicationServices.Application app, XElement root, string title)
        {
            if (root.Name != "Document") throw new FormatException("The file is not a document of the stand-in's XML form.");
            var doc = new Document(app, (string)root.Attribute("family") == "1", title ?? (string)root.Attribute("title"));
            var shared = new Dictionary<string, Definition>();
            foreach (XElement s in root.Elements("Subcategory"))
            {
                Category parent = doc.GetCategory(Id((string)s.Attribute("parent")));
                var sub = new Category(doc, BuiltInCategory.INVALID, parent) { Name = (string)s.Attribute("name"), Id = Id((string)s.Attribute("id")) };
                parent.SubCategories.Insert(sub.Name, sub);
                doc.subcategories[sub.Id.IntegerValue] = sub;
            }
            foreach (XElement s in root.Elements("Schema")) StorageXml.LoadSchema(s);
            // The owner family made with the document gives way to the saved one.
            if (doc.OwnerFamily != null) doc.Delete(doc.OwnerFamily.Id);
            var read = new List<KeyValuePair<Element, XElement>>();
            foreach (XElement x in root.Elements("Element"))
            {
                Element e = Document.NewBlank(doc, (string)x.Attribute("class"));
                e.parameterList.Clear();
                doc.Restore(e, Id((string)x.Attribute("id")));
                read.Add(new KeyValuePair<Element, XElement>(e, x));
            }
            foreach (var kv in read)
            {
                Element e = kv.Key;
                XElement x = kv.Value;
                e.UniqueId = (string)x.Attribute("uid");
                e.SetNameQuiet((string)x.Attribute("name"));
                e.Category = doc.GetCategory(Id((string)x.Attribute("category")));
                e.SetTypeId(Id((string)x.Attribute("type")));
                e.OwnerViewId = Id((string)x.Attribute("view"));
                e.LevelId = Id((string)x.Attribute("level"));
                e.Pinned = (string)x.Attribute("pinned") == "1";
                XElement point = x.Element("Point");
                if (point != null) e.Location = new LocationPoint(P((string)point.Attribute("p"))) { Rotation = D((string)point.Attribute("r")) };
                else if (x.Element("Path") != null) e.Location = new LocationCurve(Curve(x.Element("Path")));
                foreach (XElement p in x.Elements("Param")) e.parameterList.Add(Param(e, p, shared));
                foreach (XElement en in x.Elements("Entity")) { Entity entity = StorageXml.LoadEntity(en); e.entities[entity.SchemaGUID] = entity; }
            }
            foreach (var kv in read) kv.Key.ReadData(kv.Value.Element("Data") ?? new XElement("Data"), shared);
            doc.OwnerFamilyRestored(read.Select(r => r.Key).OfType<Family>().FirstOrDefault(f => f.Content == null && f.IsOwner));
            foreach (XElement d in root.Elements("Default"))
                doc.defaultTypes[(ElementTypeGroup)Enum.Parse(typeof(ElementTypeGroup), (string)d.Attribute("group"))] = Id((string)d.Attribute("id"));
            foreach (XElement b in root.Elements("Binding"))
            {
                var categories = new CategorySet();
                foreach (string c in ((string)b.Attribute("categories")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) categories.Insert(doc.GetCategory(Id(c)));
                ElementBinding binding = (string)b.Attribute("kind") == "type" ? (ElementBinding)new TypeBinding(categories) : new InstanceBinding(categories);
                doc.ParameterBindings.entries.Add(new KeyValuePair<Definition, ElementBinding>(ReadDefinition(b, shared), binding));
            }
            XElement fmx = root.Element("FamilyManager");
            if (fmx != null && doc.FamilyManager != null) LoadFamilyManager(doc, fmx, shared);
            foreach (Dimension d in doc.OfType<Dimension>()) d.BindLabel();
            doc.IsModified = false;
            return doc;
        }

        private static void LoadFamilyManager(Document doc, XElement x, Dictionary<string, Definition> shared)
        {
            FamilyManager fm = doc.FamilyManager;
            foreach (XElement px in x.Elements("FamilyParameter"))
            {
                Definition d = ReadDefinition(px, shared);
                var p = new FamilyParameter(fm, d, (StorageType)Enum.Parse(typeof(StorageType), (string)px.Attribute("s")), (string)px.Attribute("instance") == "1")
                { Formula = (string)px.Attribute("formula"), Id = Id((string)px.Attribute("id")) };
                fm.parameters.Add(p);
                foreach (XElement ax in px.Elements("Associated"))
                {
                    Element e = doc.GetElement(Id((string)ax.Attribute("element")));
                    Definition ad = ReadDefinition(ax, shared);
                    Parameter ep = e?.parameterList.FirstOrDefault(q => SameDefinition(q.Definition, ad));
                    if (ep != null) p.Associated.Add(ep);
                }
            }
            foreach (XElement tx in x.Elements("FamilyType"))
            {
                var t = new FamilyType(fm, (string)tx.Attribute("name"));
                foreach (XElement v in tx.Elements("Value"))
                {
                    FamilyParameter p = fm.parameters[(int)v.Attribute("p")];
                    t.Values[p] = Value((string)v.Attribute("v"), p.StorageType);
                }
                fm.types.Add(t);
            }
            int current = (int?)x.Attribute("current") ?? -1;
            if (current >= 0) fm.SetCurrentQuiet(fm.types[current]);
        }

        private static bool SameDefinition(Definition a, Definition b) =>
            a is InternalDefinition ia && b is InternalDefinition ib && ia.BuiltInParameter != BuiltInParameter.INVALID
                ? ia.BuiltInParameter == ib.BuiltInParameter
                : DefinitionBindingMap.Same(a, b);
    }
}
