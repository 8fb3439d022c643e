// Stand-in for the host's Revit API (not the host's code): shared-parameter files and the
// bindings of shared parameters to categories. A bound parameter is added to every element of
// the bound categories, those there and those made later (instances for an instance binding,
// types for a type binding).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A shared-parameter file: plain text, one record a line, fields separated by tabs. Lines
    /// starting with '#' are comments; a line starting with '*' names the fields of the records
    /// of its kind (for example "*GROUP ID NAME" and "*PARAM GUID NAME DATATYPE DATACATEGORY
    /// GROUP VISIBLE DESCRIPTION USERMODIFIABLE"); "GROUP" and "PARAM" lines are the records,
    /// parameters naming their group by its ID. DATATYPE is a parameter type name (TEXT,
    /// INTEGER, LENGTH, ANGLE, YESNO, ...).
    /// </summary>
    public class DefinitionFile
    {
        internal DefinitionFile(string filename) { Filename = filename; Groups = new DefinitionGroups(); }

        public string Filename { get; }
        public DefinitionGroups Groups { get; }

        internal static DefinitionFile Read(string filename)
        {
            var file = new DefinitionFile(filename);
            var headers = new Dictionary<string, List<string>>();
            var groupsById = new Dictionary<string, DefinitionGroup>();
            int lineNumber = 0;
            foreach (string raw in File.ReadAllLines(filename))
            {
                lineNumber++;
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                string[] fields = line.Split('\t');
                if (fields[0].StartsWith("*")) { headers[fields[0].Substring(1)] = fields.Skip(1).ToList(); continue; }
                if (!headers.TryGetValue(fields[0], out List<string> names)) continue;
                Func<string, string> field = name =>
                {
                    int i = names.IndexOf(name);
                    return i >= 0 && i + 1 < fields.Length ? fields[i + 1] : null;
                };
                if (fields[0] == "GROUP")
                {
                    var group = new DefinitionGroup(field("NAME") ?? string.Empty);
                    groupsById[field("ID") ?? string.Empty] = group;
                    file.Groups.Add(group);
                }
                else if (fields[0] == "PARAM")
                {
                    if (!Guid.TryParse(field("GUID"), out Guid guid) || string.IsNullOrEmpty(field("NAME")))
                        throw new FormatException("Line " + lineNumber + " of the shared parameter file has no GUID or name.");
                    if (!groupsById.TryGetValue(field("GROUP") ?? string.Empty, out DefinitionGroup group))
                        throw new FormatException("Line " + lineNumber + " of the shared parameter file names an unknown group.");
                    var definition = new ExternalDefinition(field("NAME"), guid, TypeOf(field("DATATYPE")))
                    {
                        Visible = field("VISIBLE") != "0",
                        Description = field("DESCRIPTION") ?? string.Empty,
                        OwnerGroup = group,
                    };
                    group.Definitions.Add(definition);
                }
            }
            return file;
        }

        private static ParameterType TypeOf(string dataType)
        {
            string key = (dataType ?? string.Empty).Replace("_", string.Empty);
            foreach (ParameterType t in Enum.GetValues(typeof(ParameterType)))
                if (string.Equals(t.ToString(), key, StringComparison.OrdinalIgnoreCase)) return t;
            return ParameterType.Invalid;
        }
    }

    public class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        private readonly List<DefinitionGroup> items = new List<DefinitionGroup>();
        internal void Add(DefinitionGroup group) => items.Add(group);
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public DefinitionGroup get_Item(string name) => items.FirstOrDefault(g => g.Name == name);
        public IEnumerator<DefinitionGroup> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DefinitionGroup
    {
        internal DefinitionGroup(string name) { Name = name; Definitions = new Definitions(); }
        public string Name { get; }
        public Definitions Definitions { get; }
    }

    public class Definitions : IEnumerable<Definition>
    {
        private readonly List<Definition> items = new List<Definition>();
        internal void Add(Definition definition) => items.Add(definition);
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public bool Contains(Definition definition) => items.Contains(definition);
        public Definition get_Item(string name) => items.FirstOrDefault(d => d.Name == name);
        public IEnumerator<Definition> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CategorySet : IEnumerable<Category>
    {
        private readonly List<Category> items = new List<Category>();
        public CategorySet() { }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public bool Insert(Category category) { if (category == null || Contains(category)) return false; items.Add(category); return true; }
        public bool Contains(Category category) => category != null && items.Any(c => c.Id == category.Id);
        public IEnumerator<Category> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class Binding { }

    public abstract class ElementBinding : Binding
    {
        internal ElementBinding(CategorySet categories) { Categories = categories ?? new CategorySet(); }
        public CategorySet Categories { get; set; }
    }

    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding() : this(new CategorySet()) { }
        public InstanceBinding(CategorySet categories) : base(categories) { }
    }

    public class TypeBinding : ElementBinding
    {
        public TypeBinding() : this(new CategorySet()) { }
        public TypeBinding(CategorySet categories) : base(categories) { }
    }

    public abstract class DefinitionBindingMap : IEnumerable<Definition>
    {
        internal readonly List<KeyValuePair<Definition, ElementBinding>> entries = new List<KeyValuePair<Definition, ElementBinding>>();
        internal readonly Dictionary<Definition, BuiltInParameterGroup> groups = new Dictionary<Definition, BuiltInParameterGroup>();

        public int Size => entries.Count;
        public bool IsEmpty => entries.Count == 0;
        public bool Contains(Definition key) => Find(key) >= 0;
        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Binding this[Definition key] => get_Item(key);
        public Binding get_Item(Definition key) { int i = Find(key); return i < 0 ? null : entries[i].Value; }

        /// <summary>Shared definitions match by GUID, others by name.</summary>
        internal int Find(Definition key) => entries.FindIndex(e => Same(e.Key, key));

        internal static bool Same(Definition a, Definition b) =>
            a == b || (a is ExternalDefinition ea && b is ExternalDefinition eb ? ea.GUID == eb.GUID : a != null && b != null && !(a is ExternalDefinition) && !(b is ExternalDefinition) && a.Name == b.Name);

        public IEnumerator<Definition> GetEnumerator() => entries.Select(e => e.Key).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BindingMap : DefinitionBindingMap
    {
        private readonly Document document;
        internal BindingMap(Document document) { this.document = document; }

        public bool Insert(Definition key, Binding item) => Insert(key, item, BuiltInParameterGroup.PG_DATA);

        /// <summary>Binds the definition to the categories; false where it is bound already.</summary>
        public bool Insert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
        {
            Check(key, item);
            if (Contains(key)) return false;
            Put(key, (ElementBinding)item, parameterGroup);
            return true;
        }

        /// <summary>Binds the definition anew, replacing the binding it has.</summary>
        public bool ReInsert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
        {
            Check(key, item);
            int i = Find(key);
            if (i >= 0) Remove(key);
            Put(key, (ElementBinding)item, parameterGroup);
            return true;
        }

        public bool ReInsert(Definition key, Binding item) => ReInsert(key, item, BuiltInParameterGroup.PG_DATA);

        /// <summary>
        /// Removing a binding only drops the entry here, so elements keep the parameters it gave
        /// them. Likewise, a ReInsert with fewer categories leaves the parameter on elements of the
        /// dropped categories. In Revit, elements lose a parameter once it is no longer bound to
        /// their category.
        /// </summary>
        public bool Remove(Definition key)
        {
            int i = Find(key);
            if (i < 0) return false;
            var entry = entries[i];
            entries.RemoveAt(i);
            document.Record(() => entries.Insert(i, entry));
            return true;
        }

        private void Check(Definition key, Binding item)
        {
            if (key == null) throw new Exceptions.ArgumentNullException("key");
            if (!(item is ElementBinding eb)) throw new Exceptions.ArgumentException("The binding is not an instance or type binding.", "item");
            if (document.IsFamilyDocument) throw new Exceptions.InvalidOperationException("Parameters are bound to categories in projects only.");
            foreach (Category c in eb.Categories)
                if (!c.AllowsBoundParameters) throw new Exceptions.ArgumentException("A category does not allow bound parameters.", "item");
        }

        private void Put(Definition key, ElementBinding binding, BuiltInParameterGroup group)
        {
            var entry = new KeyValuePair<Definition, ElementBinding>(key, binding);
            entries.Add(entry);
            groups[key] = group;
            document.Record(() => entries.Remove(entry));
            foreach (Element e in document.AllElements.ToList()) Apply(e);
        }

        /// <summary>Gives the element the parameters bound to its category.</summary>
        internal void Apply(Element e)
        {
            if (e.Category == null) return;
            foreach (var entry in entries)
            {
                bool wanted = entry.Value is TypeBinding ? e is ElementType : !(e is ElementType) && !(e is Family);
                if (!wanted || !entry.Value.Categories.Any(c => c.Id == e.Category.Id)) continue;
                if (e.parameterList.Any(p => Same(p.Definition, entry.Key))) continue;
                e.AddParameter(entry.Key, Definition.StorageOf(entry.Key.ParameterType));
            }
        }
    }
}
