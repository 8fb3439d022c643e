// Stand-in for the host's Revit API (not the host's code): the parameters and types of a family
// document. Each type keeps a value per parameter; a parameter with a formula is computed from
// the others; element parameters associated with a family parameter follow its value in the
// current type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FamilyParameter
    {
        internal FamilyParameter(FamilyManager manager, Definition definition, StorageType storageType, bool isInstance)
        {
            Definition = definition;
            StorageType = storageType;
            IsInstance = isInstance;
            Id = definition is InternalDefinition d && d.BuiltInParameter != BuiltInParameter.INVALID
                ? new ElementId(d.BuiltInParameter) : new ElementId(manager.Document.NewId());
        }

        public ElementId Id { get; internal set; }
        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool IsInstance { get; internal set; }
        public bool IsShared => Definition is ExternalDefinition;
        public Guid GUID => Definition is ExternalDefinition e ? e.GUID : throw new Exceptions.InvalidOperationException("The parameter is not a shared parameter.");
        public string Formula { get; internal set; }
        internal bool IsDeterminedByFormula => !string.IsNullOrEmpty(Formula);
        internal readonly List<Parameter> Associated = new List<Parameter>();

        public override string ToString() => Definition.Name;
    }

    public class FamilyType
    {
        internal readonly FamilyManager Manager;
        internal readonly Dictionary<FamilyParameter, object> Values = new Dictionary<FamilyParameter, object>();

        internal FamilyType(FamilyManager manager, string name) { Manager = manager; Name = name; }

        public string Name { get; internal set; }

        internal object Value(FamilyParameter p) =>
            p.IsDeterminedByFormula ? FormulaEvaluator.Evaluate(p, this) : Values.TryGetValue(p, out object v) ? v : null;

        public bool HasValue(FamilyParameter familyParameter) => Value(familyParameter) != null;
        public double? AsDouble(FamilyParameter familyParameter) => Value(familyParameter) is double d ? d : (double?)null;
        public int? AsInteger(FamilyParameter familyParameter) => Value(familyParameter) is int i ? i : (int?)null;
        public string AsString(FamilyParameter familyParameter) => familyParameter.StorageType == StorageType.String ? Value(familyParameter) as string : null;
        public ElementId AsElementId(FamilyParameter familyParameter) => Value(familyParameter) as ElementId;

        public override string ToString() => Name;
    }

    public class FamilyTypeSet : IEnumerable
    {
        private readonly List<FamilyType> items;
        internal FamilyTypeSet(IEnumerable<FamilyType> types) { items = types.ToList(); }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public bool Contains(FamilyType type) => items.Contains(type);
        public FamilyTypeSetIterator ForwardIterator() => new FamilyTypeSetIterator(items);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class FamilyTypeSetIterator : IEnumerator
    {
        private readonly List<FamilyType> items;
        private int index = -1;
        internal FamilyTypeSetIterator(List<FamilyType> items) { this.items = items; }
        public object Current => items[index];
        public bool MoveNext() => ++index < items.Count;
        public void Reset() => index = -1;
    }

    public class FamilyParameterSet : IEnumerable
    {
        private readonly List<FamilyParameter> items;
        internal FamilyParameterSet(IEnumerable<FamilyParameter> parameters) { items = parameters.ToList(); }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public bool Contains(FamilyParameter parameter) => items.Contains(parameter);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class FamilyManager
    {
        internal readonly List<FamilyParameter> parameters = new List<FamilyParameter>();
        internal readonly List<FamilyType> types = new List<FamilyType>();
        private FamilyType current;

        internal FamilyManager(Document document) { Document = document; }

        internal Document Document { get; }
        private IEnumerable<string> Names => parameters.Select(p => p.Definition.Name);

        public FamilyParameterSet Parameters => new FamilyParameterSet(parameters);
        public FamilyTypeSet Types => new FamilyTypeSet(types);

        /// <summary>The type whose values the family shows; setting it makes the associated element parameters follow.</summary>
        public FamilyType CurrentType
        {
            get => current;
            set
            {
                if (value == null || !types.Contains(value)) throw new Exceptions.ArgumentException("The type does not belong to this family.", "CurrentType");
                FamilyType old = current;
                Document.Record(() => { current = old; Propagate(); });
                current = value;
                Propagate();
            }
        }

        internal void SetCurrentQuiet(FamilyType type) => current = type;

        public FamilyParameter get_Parameter(string name) => parameters.FirstOrDefault(p => p.Definition.Name == name);
        public FamilyParameter get_Parameter(BuiltInParameter parameterId) =>
            parameters.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);
        public FamilyParameter get_Parameter(Guid guid) => parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);
        public FamilyParameter get_Parameter(Definition definition) => parameters.FirstOrDefault(p => p.Definition == definition);

        /// <summary>A family parameter of its own, stored as the parameter type requires.</summary>
        public FamilyParameter AddParameter(string parameterName, BuiltInParameterGroup parameterGroup, ParameterType parameterType, bool isInstance)
        {
            if (string.IsNullOrEmpty(parameterName)) throw new Exceptions.ArgumentException("The parameter name is empty.", "parameterName");
            CheckNameFree(parameterName);
            var definition = new InternalDefinition(parameterName, parameterType) { ParameterGroup = parameterGroup };
            return Add(new FamilyParameter(this, definition, Definition.StorageOf(parameterType), isInstance));
        }

        /// <summary>A shared parameter, known by the GUID of its definition.</summary>
        public FamilyParameter AddParameter(ExternalDefinition familyDefinition, BuiltInParameterGroup parameterGroup, bool isInstance)
        {
            if (familyDefinition == null) throw new Exceptions.ArgumentNullException("familyDefinition");
            if (get_Parameter(familyDefinition.GUID) != null)
                throw new Exceptions.InvalidOperationException("A parameter with this GUID is already in the family.");
            CheckNameFree(familyDefinition.Name);
            var definition = new ExternalDefinition(familyDefinition.Name, familyDefinition.GUID, familyDefinition.ParameterType)
            { ParameterGroup = parameterGroup, Description = familyDefinition.Description, Visible = familyDefinition.Visible };
            return Add(new FamilyParameter(this, definition, Definition.StorageOf(familyDefinition.ParameterType), isInstance));
        }

        private void CheckNameFree(string name)
        {
            if (get_Parameter(name) != null)
                throw new Exceptions.InvalidOperationException("The family already has a parameter named \"" + name + "\".");
        }

        internal FamilyParameter Add(FamilyParameter parameter)
        {
            CheckFamilyDocument();
            parameters.Add(parameter);
            Document.Record(() => parameters.Remove(parameter));
            Document.IsModified = true;
            return parameter;
        }

        public void RemoveParameter(FamilyParameter familyParameter)
        {
            if (familyParameter == null || !parameters.Contains(familyParameter))
                throw new Exceptions.ArgumentException("The parameter does not belong to this family.", "familyParameter");
            if (familyParameter.Definition is InternalDefinition d && d.BuiltInParameter != BuiltInParameter.INVALID)
                throw new Exceptions.InvalidOperationException("A built-in parameter can't be removed.");
            int index = parameters.IndexOf(familyParameter);
            var associated = familyParameter.Associated.ToList();
            var values = types.Where(t => t.Values.ContainsKey(familyParameter)).ToDictionary(t => t, t => t.Values[familyParameter]);
            Document.Record(() =>
            {
                parameters.Insert(index, familyParameter);
                familyParameter.Associated.AddRange(associated);
                foreach (var kv in values) kv.Key.Values[familyParameter] = kv.Value;
            });
            parameters.Remove(familyParameter);
            familyParameter.Associated.Clear();
            foreach (FamilyType t in types) t.Values.Remove(familyParameter);
            foreach (FamilyParameter other in parameters.Where(p => p.IsDeterminedByFormula && FormulaEvaluator.Names(p.Formula, Names).Contains(familyParameter.Definition.Name)).ToList())
                SetFormula(other, null);
            Document.IsModified = true;
        }

        /// <summary>
        /// Neither the parameter nor the name is checked for null in this stub. A null parameter
        /// fails with a NullReferenceException, and a null name is stored as the new name. Revit's
        /// API throws its ArgumentNullException for a null argument.
        /// </summary>
        public void RenameParameter(FamilyParameter familyParameter, string name)
        {
            if (familyParameter.IsShared || (familyParameter.Definition is InternalDefinition d && d.BuiltInParameter != BuiltInParameter.INVALID))
                throw new Exceptions.InvalidOperationException("Only a family parameter of the family's own can be renamed.");
            CheckNameFree(name);
            string old = familyParameter.Definition.Name;
            Document.Record(() => familyParameter.Definition.Name = old);
            familyParameter.Definition.Name = name;
        }

        /// <summary>
        /// A null parameter fails here with a NullReferenceException, unlike Revit's API, which
        /// throws its ArgumentNullException for a null argument.
        /// </summary>
        public void MakeInstance(FamilyParameter p)
        {
            bool old = p.IsInstance;
            Document.Record(() => p.IsInstance = old);
            p.IsInstance = true;
        }

        /// <summary>Sets the formula (null or empty clears it); the names it uses must be parameters of the family.</summary>
        public void SetFormula(FamilyParameter familyParameter, string formula)
        {
            if (familyParameter == null) throw new Exceptions.ArgumentNullException("familyParameter");
            if (!string.IsNullOrEmpty(formula))
            {
                foreach (string name in FormulaEvaluator.Names(formula, Names))
                    if (get_Parameter(name) == null && !FormulaEvaluator.IsFunction(name))
                        throw new Exceptions.ArgumentException("The formula names an unknown parameter \"" + name + "\".", "formula");
                if (FormulaEvaluator.DependsOn(this, formula, familyParameter.Definition.Name))
                    throw new Exceptions.ArgumentException("The formula would make the parameter depend on itself.", "formula");
            }
            string old = familyParameter.Formula;
            Document.Record(() => { familyParameter.Formula = old; Propagate(); });
            familyParameter.Formula = string.IsNullOrEmpty(formula) ? null : formula;
            Propagate();
        }

        public void Set(FamilyParameter familyParameter, double value) => SetValue(familyParameter, StorageType.Double, value);
        public void Set(FamilyParameter familyParameter, int value) => SetValue(familyParameter, StorageType.Integer, value);
        public void Set(FamilyParameter familyParameter, string value) => SetValue(familyParameter, StorageType.String, value);
        public void Set(FamilyParameter familyParameter, ElementId value) => SetValue(familyParameter, StorageType.ElementId, value);

        private void SetValue(FamilyParameter p, StorageType storage, object value)
        {
            if (p == null) throw new Exceptions.ArgumentNullException("familyParameter");
            if (current == null) throw new Exceptions.InvalidOperationException("The family has no current type.");
            // An integer goes into a double parameter as it would be read back.
            if (storage == StorageType.Integer && p.StorageType == StorageType.Double) { storage = StorageType.Double; value = (double)(int)value; }
            if (p.StorageType != storage) throw new Exceptions.ArgumentException("The value does not match the parameter's storage type.", "value");
            if (p.IsDeterminedByFormula) throw new Exceptions.InvalidOperationException("The parameter is determined by a formula.");
            FamilyType type = current;
            bool had = type.Values.TryGetValue(p, out object old);
            Document.Record(() => { if (had) type.Values[p] = old; else type.Values.Remove(p); Propagate(); });
            type.Values[p] = value;
            Document.IsModified = true;
            Propagate();
        }

        /// <summary>
        /// This stub accepts a null type name and creates a type with it, unlike Revit's API, which
        /// throws its ArgumentNullException for a null argument.
        /// </summary>
        public FamilyType NewType(string typeName)
        {
            CheckFamilyDocument();
            if (types.Any(t => t.Name == typeName)) throw new Exceptions.ArgumentException("A type of this name exists already.", "typeName");
            var type = new FamilyType(this, typeName);
            // The new type starts with the current type's values.
            if (current != null) foreach (var kv in current.Values) type.Values[kv.Key] = kv.Value;
            types.Add(type);
            FamilyType old = current;
            Document.Record(() => { types.Remove(type); current = old; });
            current = type;
            return type;
        }

        public void RenameCurrentType(string typeName)
        {
            if (current == null) throw new Exceptions.InvalidOperationException("The family has no current type.");
            if (types.Any(t => t != current && t.Name == typeName)) throw new Exceptions.ArgumentException("A type of this name exists already.", "typeName");
            FamilyType type = current;
            string old = type.Name;
            Document.Record(() => type.Name = old);
            type.Name = typeName;
        }

        /// <summary>Makes the element parameter follow the family parameter (null ends the association).</summary>
        public void AssociateElementParameterToFamilyParameter(Parameter elementParameter, FamilyParameter familyParameter)
        {
            if (elementParameter == null) throw new Exceptions.ArgumentNullException("elementParameter");
            if (elementParameter.Element.Document != Document)
                throw new Exceptions.ArgumentException("The element parameter is not of this family document.", "elementParameter");
            FamilyParameter old = parameters.FirstOrDefault(p => p.Associated.Contains(elementParameter));
            if (familyParameter != null)
            {
                if (!parameters.Contains(familyParameter)) throw new Exceptions.ArgumentException("The family parameter does not belong to this family.", "familyParameter");
                bool compatible = familyParameter.StorageType == elementParameter.StorageType &&
                    (familyParameter.StorageType != StorageType.Double || familyParameter.Definition.ParameterType == elementParameter.Definition.ParameterType ||
                     elementParameter.Definition.ParameterType == ParameterType.Invalid || familyParameter.Definition.ParameterType == ParameterType.Number);
                if (!compatible) throw new Exceptions.ArgumentException("The parameters are not of compatible types.", "familyParameter");
            }
            Document.Record(() => { familyParameter?.Associated.Remove(elementParameter); old?.Associated.Add(elementParameter); });
            old?.Associated.Remove(elementParameter);
            if (familyParameter == null) return;
            familyParameter.Associated.Add(elementParameter);
            // The family parameter takes the element's value where the current type has none yet.
            if (current != null && !current.HasValue(familyParameter) && elementParameter.HasValue && !familyParameter.IsDeterminedByFormula)
            {
                FamilyType type = current;
                Document.Record(() => type.Values.Remove(familyParameter));
                type.Values[familyParameter] = elementParameter.RawValue;
            }
            Propagate();
        }

        /// <summary>Element parameters take the values of the family parameters they follow, in the current type.</summary>
        internal void Propagate()
        {
            if (current == null) return;
            foreach (FamilyParameter p in parameters)
            {
                object value = current.Value(p);
                if (value == null) continue;
                foreach (Parameter ep in p.Associated)
                    if (!Equals(ep.RawValue, value)) ep.SetRaw(value);
            }
        }

        private void CheckFamilyDocument()
        {
            if (!Document.IsFamilyDocument) throw new Exceptions.InvalidOperationException("The document is not a family document.");
        }
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Family formulas: numbers, parameter names (matched longest first, so names may hold
    /// spaces or start with digits), + - * / ^, comparisons, and the functions if, and, or, not,
    /// sin, cos, tan (degrees), asin, acos, atan, sqrt, abs, round, roundup, rounddown, exp, ln,
    /// log and pi. Values are in the host's internal units.
    /// </summary>
    internal static class FormulaEvaluator
    {
        private static readonly string[] functions =
            { "if", "and", "or", "not", "sin", "cos", "tan", "asin", "acos", "atan", "sqrt", "abs", "round", "roundup", "rounddown", "exp", "ln", "log", "pi" };

        internal static bool IsFunction(string name) => functions.Contains(name.ToLowerInvariant());

        private static List<string> Tokens(string formula, IEnumerable<string> names)
        {
            var sorted = (names ?? Enumerable.Empty<string>()).Where(n => !string.IsNullOrEmpty(n)).OrderByDescending(n => n.Length).ToList();
            var tokens = new List<string>();
            int i = 0;
            Func<int, bool> identChar = k => k < formula.Length && (char.IsLetterOrDigit(formula[k]) || formula[k] == '_');
            while (i < formula.Length)
            {
                char c = formula[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                string name = sorted.FirstOrDefault(n => string.CompareOrdinal(formula, i, n, 0, n.Length) == 0 && !identChar(i + n.Length));
                if (name != null) { tokens.Add("@" + name); i += name.Length; continue; }
                if (char.IsDigit(c) || c == '.')
                {
                    int start = i;
                    while (i < formula.Length && (char.IsDigit(formula[i]) || formula[i] == '.')) i++;
                    if (i < formula.Length && (formula[i] == 'e' || formula[i] == 'E') && i + 1 < formula.Length && (char.IsDigit(formula[i + 1]) || formula[i + 1] == '-' || formula[i + 1] == '+'))
                    {
                        i += 2;
                        while (i < formula.Length && char.IsDigit(formula[i])) i++;
                    }
                    tokens.Add(formula.Substring(start, i - start));
                    continue;
                }
                if (c == '"')
                {
                    int end = formula.IndexOf('"', i + 1);
                    if (end < 0) throw new FormatException("Unclosed text in the formula.");
                    tokens.Add(formula.Substring(i, end - i + 1));
                    i = end + 1;
                    continue;
                }
                if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (identChar(i)) i++;
                    tokens.Add("@" + formula.Substring(start, i - start));
                    continue;
                }
                if ((c == '<' || c == '>') && i + 1 < formula.Length && formula[i + 1] == '=') { tokens.Add(formula.Substring(i, 2)); i += 2; continue; }
                if ("+-*/^(),<>=".IndexOf(c) < 0) throw new FormatException("Unexpected character '" + c + "' in the formula.");
                tokens.Add(c.ToString());
                i++;
            }
            return tokens;
        }

        /// <summary>The names a formula uses that are not functions (unknown runs of letters included).</summary>
        internal static IEnumerable<string> Names(string formula, IEnumerable<string> known = null) =>
            Tokens(formula ?? string.Empty, known).Where(t => t.StartsWith("@") && !IsFunction(t.Substring(1))).Select(t => t.Substring(1)).Distinct();

        internal static bool DependsOn(FamilyManager manager, string formula, string name, int depth = 0)
        {
            if (depth > 64) return true;
            foreach (string used in Names(formula, manager.parameters.Select(p => p.Definition.Name)))
            {
                if (used == name) return true;
                FamilyParameter p = manager.get_Parameter(used);
                if (p != null && p.IsDeterminedByFormula && DependsOn(manager, p.Formula, name, depth + 1)) return true;
            }
            return false;
        }

        [ThreadStatic] private static HashSet<FamilyParameter> evaluating;

        /// <summary>The value of a formula parameter in the type, stored as its parameter stores values; null where it can't be computed.</summary>
        internal static object Evaluate(FamilyParameter parameter, FamilyType type)
        {
            evaluating = evaluating ?? new HashSet<FamilyParameter>();
            if (!evaluating.Add(parameter)) return null;
            try
            {
                FamilyManager manager = type.Manager;
                var parser = new Parser(Tokens(parameter.Formula, manager.parameters.Select(p => p.Definition.Name)), manager, type);
                object value = parser.Expression();
                if (parser.Position != parser.Count) return null;
                switch (parameter.StorageType)
                {
                    case StorageType.Double: return ToDouble(value);
                    case StorageType.Integer: return (int)Math.Round(ToDouble(value));
                    case StorageType.String: return value is string s ? s : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                    default: return null;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentOutOfRangeException || e is NullReferenceException)
            {
                return null;
            }
            finally { evaluating.Remove(parameter); }
        }

        private static double ToDouble(object v) =>
            v is double d ? d : v is int i ? i : v is bool b ? (b ? 1 : 0) : v is ElementId id ? id.IntegerValue : throw new InvalidCastException();

        private static bool ToBool(object v) => Math.Abs(ToDouble(v)) > 1e-12;

        private sealed class Parser
        {
            private readonly List<string> tokens;
            private readonly FamilyManager manager;
            private readonly FamilyType type;
            internal int Position;
            internal int Count => tokens.Count;

            internal Parser(List<string> tokens, FamilyManager manager, FamilyType type) { this.tokens = tokens; this.manager = manager; this.type = type; }

            private string Peek => Position < tokens.Count ? tokens[Position] : null;
            private string Next() => Position < tokens.Count ? tokens[Position++] : throw new FormatException("The formula ends too soon.");
            private void Expect(string t) { if (Next() != t) throw new FormatException("'" + t + "' expected in the formula."); }

            internal object Expression()
            {
                object left = Sum();
                while (Peek == "<" || Peek == ">" || Peek == "=" || Peek == "<=" || Peek == ">=")
                {
                    string op = Next();
                    double a = ToDouble(left), b = ToDouble(Sum());
                    left = op == "<" ? a < b : op == ">" ? a > b : op == "<=" ? a <= b : op == ">=" ? a >= b : Math.Abs(a - b) < 1e-9;
                }
                return left;
            }

            private object Sum()
            {
                object left = Product();
                while (Peek == "+" || Peek == "-")
                {
                    string op = Next();
                    object right = Product();
                    left = op == "+" && (left is string || right is string)
                        ? (object)(Convert.ToString(left, System.Globalization.CultureInfo.InvariantCulture) + Convert.ToString(right, System.Globalization.CultureInfo.InvariantCulture))
                        : op == "+" ? ToDouble(left) + ToDouble(right) : ToDouble(left) - ToDouble(right);
                }
                return left;
            }

            private object Product()
            {
                object left = Power();
                while (Peek == "*" || Peek == "/")
                {
                    string op = Next();
                    double right = ToDouble(Power());
                    left = op == "*" ? ToDouble(left) * right : ToDouble(left) / right;
                }
                return left;
            }

            private object Power()
            {
                object left = Unary();
                if (Peek == "^") { Next(); return Math.Pow(ToDouble(left), ToDouble(Power())); }
                return left;
            }

            private object Unary()
            {
                if (Peek == "-") { Next(); return -ToDouble(Unary()); }
                if (Peek == "+") { Next(); return ToDouble(Unary()); }
                return Primary();
            }

            private object Primary()
            {
                string t = Next();
                if (t == "(") { object v = Expression(); Expect(")"); return v; }
                if (t.StartsWith("\"")) return t.Substring(1, t.Length - 2);
                if (!t.StartsWith("@")) return double.Parse(t, System.Globalization.CultureInfo.InvariantCulture);
                string name = t.Substring(1);
                FamilyParameter p = manager.get_Parameter(name);
                if (p != null) return type.Value(p) ?? throw new FormatException("\"" + name + "\" has no value.");
                string f = name.ToLowerInvariant();
                if (f == "pi") { if (Peek == "(") { Next(); Expect(")"); } return Math.PI; }
                Expect("(");
                var args = new List<object>();
                if (f == "if")
                {
                    bool condition = ToBool(Expression()); Expect(",");
                    object a = Expression(); Expect(",");
                    object b = Expression(); Expect(")");
                    return condition ? a : b;
                }
                if (Peek != ")")
                {
                    args.Add(Expression());
                    while (Peek == ",") { Next(); args.Add(Expression()); }
                }
                Expect(")");
                double x = args.Count > 0 ? ToDouble(args[0]) : 0, rad = x * Math.PI / 180;
                switch (f)
                {
                    case "and": return args.All(ToBool);
                    case "or": return args.Any(ToBool);
                    case "not": return !ToBool(args[0]);
                    case "sin": return Math.Sin(rad);
                    case "cos": return Math.Cos(rad);
                    case "tan": return Math.Tan(rad);
                    case "asin": return Math.Asin(x) * 180 / Math.PI;
                    case "acos": return Math.Acos(x) * 180 / Math.PI;
                    case "atan": return Math.Atan(x) * 180 / Math.PI;
                    case "sqrt": return Math.Sqrt(x);
                    case "abs": return Math.Abs(x);
                    case "round": return Math.Round(x, MidpointRounding.AwayFromZero);
                    case "roundup": return Math.Ceiling(x);
                    case "rounddown": return Math.Floor(x);
                    case "exp": return Math.Exp(x);
                    case "ln": return Math.Log(x);
                    case "log": return Math.Log10(x);
                    default: throw new FormatException("Unknown function \"" + name + "\".");
                }
            }
        }
    }
}
