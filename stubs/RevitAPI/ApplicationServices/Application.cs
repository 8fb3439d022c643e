// Stand-in for the host's Revit API (not the host's code): the application and its open
// documents.
using System.Collections.Generic;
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

        public string VersionNumber => "2019";
        public string VersionName => "Revit 2019 (stand-in)";
        public string Language => "English_USA";
        public double ShortCurveTolerance => 1.0 / 256;
        public Creation.Application Create { get; }
        public string SharedParametersFilename { get; set; } = string.Empty;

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

    public class DocumentSet : System.Collections.IEnumerable
    {
        private readonly List<Document> items = new List<Document>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public bool Insert(Document document) { items.Add(document); return true; }
        public bool Contains(Document document) => items.Contains(document);
        public System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        internal Application() { }
    }
}
