// Stand-in for the host's Revit API (not the host's code): the in-memory document, its
// categories and its transactions (changes are undone on rollback).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB
{
    public partial class Document : IDisposable
    {
        private readonly List<Element> elements = new List<Element>();
        private readonly Dictionary<int, Element> byId = new Dictionary<int, Element>();
        private readonly Dictionary<BuiltInCategory, Category> categories = new Dictionary<BuiltInCategory, Category>();
        private int nextId = 1000;
        internal readonly Stack<List<Action>> undoScopes = new Stack<List<Action>>();
        internal readonly HashSet<List<Action>> groupScopes = new HashSet<List<Action>>();

        /// <summary>Whether a transaction (not only a transaction group) is open.</summary>
        internal bool InTransaction => undoScopes.Any(scope => !groupScopes.Contains(scope));
        internal readonly List<FailureMessage> failures = new List<FailureMessage>();

        /// <summary>Posts a failure to the open transaction, for its commit to handle.</summary>
        internal void PostFailure(FailureMessage message)
        {
            if (!InTransaction) throw new Exceptions.InvalidOperationException("Failures are posted in transactions only.");
            failures.Add(message);
        }

        internal Document(ApplicationServices.Application application, bool isFamilyDocument, string title)
        {
            Application = application;
            IsFamilyDocument = isFamilyDocument;
            Title = title;
            Create = new Creation.Document(this);
            Settings = new Settings(this);
            ParameterBindings = new BindingMap(this);
            if (!isFamilyDocument) return;
            FamilyCreate = new Creation.FamilyItemFactory(this);
            FamilyManager = new FamilyManager(this);
            OwnerFamily = AddElement(new Family(this) { Name = title });
        }

        public ApplicationServices.Application Application { get; }
        public bool IsFamilyDocument { get; }
        public string Title { get; internal set; }
        public string PathName { get; internal set; } = string.Empty;
        public bool IsModified { get; internal set; }
        /// <summary>
        /// Always false in this stub, unlike Revit, where a document can be read-only.
        /// </summary>
        public bool IsReadOnly => false;
        public bool IsValidObject => !Closed;
        internal bool Closed { get; private set; }
        public View ActiveView { get; internal set; }
        public Creation.Document Create { get; }
        public Creation.FamilyItemFactory FamilyCreate { get; }
        public Settings Settings { get; }
        /// <summary>The parameters and types of a family document (null for a project).</summary>
        public FamilyManager FamilyManager { get; }
        /// <summary>The family a family document defines (null for a project).</summary>
        public Family OwnerFamily { get; private set; }

        internal void OwnerFamilyRestored(Family family) { if (family != null) OwnerFamily = family; }
        /// <summary>Shared parameters bound to categories (projects only).</summary>
        public BindingMap ParameterBindings { get; }
        internal readonly Dictionary<ElementTypeGroup, ElementId> defaultTypes = new Dictionary<ElementTypeGroup, ElementId>();
        /// <summary>The family in the project that this document was opened from by EditFamily.</summary>
        internal Family EditedFamily { get; set; }

        /// <summary>The default type of the group: the one set, else the first type of its class.</summary>
        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId)
        {
            if (defaultTypes.TryGetValue(defaultTypeId, out ElementId id) && GetElement(id) != null) return id;
            Type type = defaultTypeId == ElementTypeGroup.TextNoteType ? typeof(TextNoteType)
                : defaultTypeId == ElementTypeGroup.ModelTextType ? typeof(ModelTextType)
                : defaultTypeId == ElementTypeGroup.FilledRegionType ? typeof(FilledRegionType) : typeof(DimensionType);
            return elements.FirstOrDefault(e => type.IsInstanceOfType(e))?.Id ?? ElementId.InvalidElementId;
        }


        /// <summary>Joins forms of a family into one combination.</summary>
        public GeomCombination CombineElements(CombinableElementArray members)
        {
            if (!IsFamilyDocument) throw new Exceptions.InvalidOperationException("Forms are combined in family documents only.");
            if (members == null || members.Size < 2) throw new Exceptions.ArgumentException("At least two forms are needed.", "members");
            foreach (CombinableElement m in members)
                if (m == null || !Contains(m)) throw new Exceptions.ArgumentException("A form is not of this document.", "members");
            if (!members.OfType<GenericForm>().Any(f => f.IsSolid)) throw new Exceptions.ArgumentException("No solid form is among the members.", "members");
            var c = new GeomCombination(this);
            foreach (CombinableElement m in members) c.Members.Add(m.Id);
            return AddElement(c);
        }

        public Element GetElement(ElementId id) =>
            id != null && byId.TryGetValue(id.IntegerValue, out Element e) ? e : null;

        public Element GetElement(string uniqueId) => elements.FirstOrDefault(e => e.UniqueId == uniqueId);

        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        /// <summary>
        /// Deleting (and AddElement) works with no transaction open in this stub, and the change is
        /// then not recorded for undo; Revit throws when a document is modified outside a
        /// transaction.
        /// </summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            Element e = GetElement(elementId);
            if (e == null) throw new Exceptions.ArgumentException("The element does not exist in the document.", "elementId");
            var deleted = new List<ElementId>();
            // Elements that depend on the deleted one go with it: the types of a family, the
            // instances of a type.
            foreach (Element dependent in elements.Where(d => d != e && DependsOn(d, e)).ToList())
                deleted.AddRange(Delete(dependent.Id));
            RemoveElement(e);
            deleted.Add(elementId);
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var deleted = new List<ElementId>();
            foreach (ElementId id in elementIds.ToList())
                if (GetElement(id) != null) deleted.AddRange(Delete(id));
            return deleted;
        }

        private static bool DependsOn(Element d, Element e) =>
            (d is FamilySymbol fs && fs.Family == e) || (d.GetTypeId() == e.Id && !(e is Family)) ||
            (d is FamilyInstance fi && fi.Host == e) || d.OwnerViewId == e.Id || d.DependsOn(e);

        /// <summary>
        /// Does nothing in this stub, unlike Revit, which regenerates the model here.
        /// </summary>
        public void Regenerate() { }

        public bool Close() => Close(true);

        /// <summary>
        /// The argument is ignored and nothing is saved, unlike Revit, which saves a modified
        /// document when saveModified is true.
        /// </summary>
        public bool Close(bool saveModified)
        {
            Closed = true;
            Application.documents.Remove(this);
            return true;
        }

        public void Dispose() { }

        public override string ToString() => Title;

        // ---- the stand-in's own bookkeeping ----

        internal T AddElement<T>(T element) where T : Element
        {
            element.Id = new ElementId(nextId++);
            elements.Add(element);
            byId[element.Id.IntegerValue] = element;
            IsModified = true;
            Record(() => RemoveElement(element));
            ParameterBindings?.Apply(element);
            return element;
        }

        private void RemoveElement(Element e)
        {
            int index = elements.IndexOf(e);
            if (index < 0) return;
            // A deleted element's connectors let go of those they were joined to.
            foreach (Connector c in ConnectorManager.Of(e) ?? new List<Connector>())
                foreach (Connector other in c.Refs.ToList()) c.DisconnectFrom(other);
            elements.RemoveAt(index);
            byId.Remove(e.Id.IntegerValue);
            IsModified = true;
            Record(() => { elements.Insert(Math.Min(index, elements.Count), e); byId[e.Id.IntegerValue] = e; });
        }

        internal bool Contains(Element e) => byId.TryGetValue(e.Id.IntegerValue, out Element found) && found == e;

        internal IEnumerable<Element> AllElements => elements;

        internal IEnumerable<T> OfType<T>() => elements.OfType<T>();

        internal int NewId() => nextId++;

        internal Category GetCategory(BuiltInCategory bic)
        {
            if (bic == BuiltInCategory.INVALID) return null;
            if (!categories.TryGetValue(bic, out Category c))
                categories[bic] = c = new Category(this, bic, null);
            return c;
        }

        internal IEnumerable<Category> AllCategories => categories.Values;

        internal readonly Dictionary<int, Category> subcategories = new Dictionary<int, Category>();

        /// <summary>A built-in category or a subcategory of this document, by id.</summary>
        internal Category GetCategory(ElementId id) =>
            id == null || id == ElementId.InvalidElementId ? null
            : subcategories.TryGetValue(id.IntegerValue, out Category sub) ? sub : GetCategory((BuiltInCategory)id.IntegerValue);

        /// <summary>Records how to undo a change, when a transaction is open.</summary>
        internal void Record(Action undo)
        {
            if (undoScopes.Count > 0) undoScopes.Peek().Add(undo);
        }
    }

    public class Settings
    {
        internal Settings(Document document) { Categories = new Categories(document); }
        public Categories Categories { get; }
    }

    public class Categories : System.Collections.IEnumerable
    {
        private readonly Document document;
        internal Categories(Document document) { this.document = document; }

        /// <summary>
        /// Categories are made only on first request by enum, so lookup by name and enumeration see
        /// only those already requested; Revit finds any built-in category by name.
        /// </summary>
        public Category get_Item(BuiltInCategory category) => document.GetCategory(category);
        public Category get_Item(string name) => document.AllCategories.FirstOrDefault(c => c.Name == name);

        public Category NewSubcategory(Category parentCategory, string name)
        {
            if (parentCategory.SubCategories.Contains(name)) throw new Exceptions.ArgumentException("The subcategory exists already.", "name");
            var sub = new Category(document, BuiltInCategory.INVALID, parentCategory) { Name = name };
            parentCategory.SubCategories.Insert(name, sub);
            document.subcategories[sub.Id.IntegerValue] = sub;
            return sub;
        }

        public System.Collections.IEnumerator GetEnumerator() => document.AllCategories.GetEnumerator();
    }

    public class Category
    {
        internal Category(Document document, BuiltInCategory bic, Category parent)
        {
            BuiltInCategory = bic;
            Parent = parent;
            Id = bic == BuiltInCategory.INVALID ? new ElementId(document.NewId()) : new ElementId((int)bic);
            // "OST_MechanicalEquipment" reads "Mechanical Equipment".
            Name = bic == BuiltInCategory.INVALID ? string.Empty : Regex.Replace(bic.ToString().Substring(4), "(?<=[a-z])(?=[A-Z])", " ");
        }

        internal BuiltInCategory BuiltInCategory { get; }
        public ElementId Id { get; internal set; }
        public string Name { get; internal set; }
        public Category Parent { get; }
        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();
        /// <summary>
        /// Fixed to true for every category in this stub, unlike Revit, where some categories do
        /// not allow bound parameters.
        /// </summary>
        public bool AllowsBoundParameters => true;
        public bool IsValid => true;

        public static Category GetCategory(Document document, BuiltInCategory categoryId) => document.GetCategory(categoryId);
        public static Category GetCategory(Document document, ElementId categoryId) => document.GetCategory(categoryId);

        public override string ToString() => Name;
    }

    public class CategoryNameMap : System.Collections.IEnumerable
    {
        private readonly Dictionary<string, Category> map = new Dictionary<string, Category>();
        public Category this[string name] => map[name];
        public bool Contains(string name) => map.ContainsKey(name);
        public int Size => map.Count;
        public bool IsEmpty => map.Count == 0;
        public bool Insert(string name, Category category) { if (map.ContainsKey(name)) return false; map[name] = category; return true; }
        public System.Collections.IEnumerator GetEnumerator() => map.Values.GetEnumerator();
    }

    public enum TransactionStatus { Uninitialized = 0, Started = 1, RolledBack = 2, Committed = 3, Pending = 4, Error = 5, Proceed = 6 }

    /// <summary>Shared logic of transactions, sub-transactions and groups: a scope of undo steps.</summary>
    public abstract class TransactionScopeBase : IDisposable
    {
        private List<Action> steps;
        protected readonly Document document;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        protected TransactionScopeBase(Document document) { this.document = document; }

        public TransactionStatus GetStatus() => status;
        public bool HasStarted() => status == TransactionStatus.Started;
        public bool HasEnded() => status == TransactionStatus.Committed || status == TransactionStatus.RolledBack;

        protected TransactionStatus Begin()
        {
            if (status == TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The scope has already been started.");
            steps = new List<Action>();
            document.undoScopes.Push(steps);
            return status = TransactionStatus.Started;
        }

        protected void CheckOpen()
        {
            if (status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The scope has not been started.");
            if (document.undoScopes.Peek() != steps) throw new Exceptions.InvalidOperationException("An inner scope is still open.");
        }

        public virtual TransactionStatus Commit()
        {
            CheckOpen();
            document.undoScopes.Pop();
            // An outer scope can still undo what this one did.
            if (document.undoScopes.Count > 0) document.undoScopes.Peek().AddRange(steps);
            return status = TransactionStatus.Committed;
        }

        public virtual TransactionStatus RollBack()
        {
            CheckOpen();
            document.undoScopes.Pop();
            for (int i = steps.Count - 1; i >= 0; i--) steps[i]();
            return status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started && document.undoScopes.Count > 0 && document.undoScopes.Peek() == steps) RollBack();
        }
    }

    public class Transaction : TransactionScopeBase
    {
        private FailureHandlingOptions options = new FailureHandlingOptions();

        public Transaction(Document document) : base(document) { }
        public Transaction(Document document, string name) : base(document) { Name = name; }

        public string Name { get; private set; }

        /// <summary>
        /// Starting with no name, or while another transaction is open in the document, succeeds in
        /// this stub; Revit throws in both cases.
        /// </summary>
        public TransactionStatus Start() => Begin();
        public TransactionStatus Start(string name) { Name = name; return Begin(); }

        /// <summary>
        /// Commits after the failures posted in it are handled: the preprocessor, then the
        /// application's handlers. A rollback they ask for, or an error left over, rolls the
        /// transaction back. Warnings left over are dropped (no one is there to read them).
        /// </summary>
        public override TransactionStatus Commit()
        {
            CheckOpen();
            if (document.failures.Count > 0)
            {
                var accessor = new FailuresAccessor(document);
                FailureProcessingResult result = options.Preprocessor?.PreprocessFailures(accessor) ?? FailureProcessingResult.Continue;
                if (result != FailureProcessingResult.ProceedWithRollBack && document.failures.Count > 0)
                {
                    var args = new Events.FailuresProcessingEventArgs(accessor);
                    document.Application.OnFailuresProcessing(args);
                    result = args.ProcessingResult;
                }
                bool error = document.failures.Any(f => f.Severity >= FailureSeverity.Error);
                document.failures.Clear();
                if (result == FailureProcessingResult.ProceedWithRollBack || error) return RollBack();
            }
            return base.Commit();
        }

        public override TransactionStatus RollBack()
        {
            document.failures.Clear();
            return base.RollBack();
        }

        public FailureHandlingOptions GetFailureHandlingOptions() => options;
        public void SetFailureHandlingOptions(FailureHandlingOptions failureHandlingOptions) => options = failureHandlingOptions;
    }

    public class SubTransaction : TransactionScopeBase
    {
        public SubTransaction(Document document) : base(document) { }
        public TransactionStatus Start() => Begin();
    }

    public class TransactionGroup : TransactionScopeBase
    {
        public TransactionGroup(Document document) : base(document) { }
        public TransactionGroup(Document document, string name) : base(document) { Name = name; }
        public string Name { get; private set; }
        public TransactionStatus Start() => BeginGroup();
        public TransactionStatus Start(string name) { Name = name; return BeginGroup(); }
        public TransactionStatus Assimilate() => Commit();

        private TransactionStatus BeginGroup()
        {
            TransactionStatus status = Begin();
            document.groupScopes.Add(document.undoScopes.Peek());
            return status;
        }
    }

    public class FailureHandlingOptions
    {
        internal IFailuresPreprocessor Preprocessor { get; private set; }
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { Preprocessor = preprocessor; return this; }
        /// <summary>
        /// Both of these options are accepted and ignored in this stub; only the preprocessor takes
        /// effect on commit.
        /// </summary>
        public FailureHandlingOptions SetClearAfterRollback(bool clear) => this;
        public FailureHandlingOptions SetForcedModalHandling(bool forced) => this;
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public enum FailureProcessingResult { Continue = 0, ProceedWithRollBack = 1, ProceedWithCommit = 2, WaitForUserInput = 3 }

    /// <summary>The failures posted in the transaction being committed.</summary>
    public class FailuresAccessor
    {
        internal FailuresAccessor(Document document) { Document = document; }
        public Document GetDocument() => Document;
        internal Document Document { get; }

        public IList<FailureMessageAccessor> GetFailureMessages() => Document.failures.Select(f => new FailureMessageAccessor(f)).ToList();

        /// <summary>The highest severity among the failures.</summary>
        public FailureSeverity GetSeverity() => Document.failures.Count == 0 ? FailureSeverity.None : Document.failures.Max(f => f.Severity);

        public void DeleteWarning(FailureMessageAccessor failure)
        {
            if (failure.Message.Severity != FailureSeverity.Warning) throw new Exceptions.ArgumentException("The failure is not a warning.", "failure");
            Document.failures.Remove(failure.Message);
        }
    }

    public enum FailureSeverity { None = 0, Warning = 1, Error = 2, DocumentCorruption = 3 }

    public class FailureDefinitionId : IEquatable<FailureDefinitionId>
    {
        public FailureDefinitionId(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
        public bool Equals(FailureDefinitionId other) => !(other is null) && other.Guid == Guid;
        public override bool Equals(object obj) => Equals(obj as FailureDefinitionId);
        public override int GetHashCode() => Guid.GetHashCode();
        public static bool operator ==(FailureDefinitionId a, FailureDefinitionId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(FailureDefinitionId a, FailureDefinitionId b) => !(a == b);
    }

    public class FailureMessage
    {
        internal FailureMessage(FailureDefinitionId id) { Id = id; }
        internal FailureDefinitionId Id { get; }
        internal FailureSeverity Severity { get; set; } = FailureSeverity.Warning;
        internal string Description { get; set; } = string.Empty;
        internal List<ElementId> FailingElements { get; } = new List<ElementId>();
        internal FailureMessage SetFailingElement(ElementId id) { FailingElements.Add(id); return this; }
    }

    public class FailureMessageAccessor
    {
        internal FailureMessageAccessor(FailureMessage message) { Message = message; }
        internal FailureMessage Message { get; }
        public FailureDefinitionId GetFailureDefinitionId() => Message.Id;
        public FailureSeverity GetSeverity() => Message.Severity;
    }

    /// <summary>Failures the host reports.</summary>
    public static class BuiltInFailures
    {
        public static class RenderFailures
        {
            public static FailureDefinitionId LightSourceInsideGeometry { get; } = new FailureDefinitionId(new Guid("6b1c8f1e-5d1a-4c5e-9a51-2b8d0f3c7e01"));
        }

        public static class OverlapFailures
        {
            public static FailureDefinitionId DuplicateInstances { get; } = new FailureDefinitionId(new Guid("6b1c8f1e-5d1a-4c5e-9a51-2b8d0f3c7e02"));
        }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class FailuresProcessingEventArgs : System.EventArgs
    {
        private readonly FailuresAccessor accessor;
        internal FailuresProcessingEventArgs(FailuresAccessor accessor) { this.accessor = accessor; }
        public FailuresAccessor GetFailuresAccessor() => accessor;
        public void SetProcessingResult(FailureProcessingResult result) { ProcessingResult = result; }
        internal FailureProcessingResult ProcessingResult { get; private set; }
    }
}
