// Stand-in for the host's Revit API (not the host's code): the application and its open
// documents.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        internal readonly List<Document> documents = new List<Document>();

        public Application()
        {
            Create = new Creation.Application();
        }

        /// <summary>
        /// VersionNumber and VersionName are fixed in this stub, whereas Revit reports the version
        /// of the host that is actually running.
        /// </summary>
        public string VersionNumber => "2019";
        public string VersionName => "Revit 2019 (stand-in)";
        public string Language => "English_USA";
        public double ShortCurveTolerance => 1.0 / 256;
        public Creation.Application Create { get; }
        public string SharedParametersFilename { get; set; } = string.Empty;

        /// <summary>Raised when a transaction with failures is committed, after the transaction's own preprocessor.</summary>
        public event EventHandler<DB.Events.FailuresProcessingEventArgs> FailuresProcessing;

        internal void OnFailuresProcessing(DB.Events.FailuresProcessingEventArgs e) => FailuresProcessing?.Invoke(this, e);

        /// <summary>The shared-parameter file named by SharedParametersFilename; null where none is named or it does not exist.</summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename)) return null;
            string path = Xml.LocalPath(SharedParametersFilename);
            if (!System.IO.File.Exists(path)) return null;
            try { return DefinitionFile.Read(path); }
            catch (System.FormatException e) { throw new Exceptions.InvalidOperationException("The shared parameter file is not valid: " + e.Message); }
        }

        /// <summary>Opens a document saved in the stand-in's XML form (a project, a family or a family template).</summary>
        public Document OpenDocumentFile(string modelPath) => Open(modelPath, true);

        internal Document Open(string modelPath, bool keep)
        {
            if (string.IsNullOrEmpty(modelPath)) throw new Exceptions.ArgumentNullException("modelPath");
            string path = Xml.LocalPath(modelPath);
            if (!System.IO.File.Exists(path)) throw new System.IO.FileNotFoundException("The file \"" + modelPath + "\" does not exist.", modelPath);
            System.Xml.Linq.XElement root;
            try { root = System.Xml.Linq.XElement.Load(path); }
            catch (System.Xml.XmlException e) { throw new Exceptions.InvalidOperationException("The file is not a document: " + e.Message); }
            Document doc = Xml.Load(this, root, System.IO.Path.GetFileNameWithoutExtension(path));
            doc.PathName = modelPath;
            if (keep) documents.Add(doc);
            return doc;
        }

        /// <summary>A new, empty family document of the category (the host's and the tests' way to make family templates).</summary>
        internal Document NewFamilyDocument(BuiltInCategory category, string title)
        {
            var doc = new Document(this, true, title);
            doc.OwnerFamily.FamilyCategory = doc.GetCategory(category);
            foreach (var p in new[] { (BuiltInParameter.ALL_MODEL_TYPE_COMMENTS, ParameterType.Text, false), (BuiltInParameter.FAMILY_ALLOW_CUT_WITH_VOIDS, ParameterType.YesNo, false),
                                      (BuiltInParameter.CONNECTOR_BASE_CONNECTOR_ID, ParameterType.Integer, true) })
                doc.FamilyManager.Add(new FamilyParameter(doc.FamilyManager, new InternalDefinition(p.Item1) { ParameterType = p.Item2, ParameterGroup = BuiltInParameterGroup.PG_IDENTITY_DATA },
                    Definition.StorageOf(p.Item2), p.Item3));
            documents.Add(doc);
            doc.IsModified = false;
            return doc;
        }

        public DocumentSet Documents
        {
            get { var set = new DocumentSet(); foreach (Document d in documents) set.Insert(d); return set; }
        }

        /// <summary>Journal comments go to standard error, where the host's journal would be.</summary>
        public void WriteJournalComment(string comment, bool timeStamp) =>
            System.Console.Error.WriteLine("' " + (timeStamp ? System.DateTime.Now.ToString("s") + " " : string.Empty) + comment);

        /// <summary>A new project with one level and its floor plan, the plan active.</summary>
        public Document NewProjectDocument(string templateFileName)
        {
            // templateFileName is ignored in this stub: the project always starts with one level
            // and its floor plan. In Revit, the new project is built from that template file.
            var doc = new Document(this, false, "Project" + (documents.Count + 1));
            documents.Add(doc);
            Level level = Level.Create(doc, 0);
            var planType = doc.AddElement(new ViewFamilyType(doc));
            planType.Name = "Floor Plan";
            var plan = new View(doc, ViewType.FloorPlan) { GenLevel = level };
            plan.SetTypeId(planType.Id);
            doc.AddElement(plan);
            plan.Name = level.Name;
            doc.ActiveView = plan;
            doc.IsModified = false;
            return doc;
        }
    }
}

namespace Autodesk.Revit.DB
{
    public class DocumentSet : System.Collections.IEnumerable
    {
        private readonly List<Document> items = new List<Document>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        /// <summary>
        /// This stub appends every document and returns true, even when the document is already in
        /// the set. Revit's set does not hold a document twice, and it reports through the return
        /// value whether the document was added.
        /// </summary>
        public bool Insert(Document document) { items.Add(document); return true; }
        public bool Contains(Document document) => items.Contains(document);
        public System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}

namespace Autodesk.Revit.Creation
{
    /// <summary>Makes geometry and parameter objects that belong to no document.</summary>
    public class Application
    {
        internal Application() { }

        public Plane NewPlane(XYZ normal, XYZ origin) => new Plane(normal, origin);
        public CategorySet NewCategorySet() => new CategorySet();
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);
        public TypeBinding NewTypeBinding(CategorySet categorySet) => new TypeBinding(categorySet);

        public CurveLoopsProfile NewCurveLoopsProfile(CurveArrArray curves)
        {
            if (curves == null || curves.IsEmpty) throw new Exceptions.ArgumentException("The profile is empty.", "curves");
            foreach (CurveArray loop in curves) FormGeometry.CheckClosed(loop, "curves");
            return new CurveLoopsProfile(FormGeometry.Transformed(curves, Transform.Identity));
        }
    }
}
