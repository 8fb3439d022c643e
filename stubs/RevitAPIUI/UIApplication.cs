// Stand-in for the host's RevitAPIUI (not the host's code): the running application, its active
// document and the external events it runs when idle.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application)
        {
            Application = application ?? throw new Exceptions.ArgumentNullException("application");
        }

        /// <summary>One made by folder 014 from a proxy of the native half (not in the project).</summary>
        internal UIApplication(object proxy) { this.proxy = proxy; }

        private readonly object proxy;

        public ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument { get; private set; }
        public ExternalApplicationArray LoadedApplications { get; } = new ExternalApplicationArray();

        /// <summary>The ribbon's panels by tab id ("Add-Ins", "Analyze"), then by panel name.</summary>
        internal static readonly Dictionary<string, Dictionary<string, RibbonPanel>> RibbonItemDictionary =
            new Dictionary<string, Dictionary<string, RibbonPanel>>
            {
                { "Add-Ins", new Dictionary<string, RibbonPanel>() },
                { "Analyze", new Dictionary<string, RibbonPanel>() },
            };

        public event EventHandler<IdlingEventArgs> Idling;

        /// <summary>Makes the document the active one (the host's part).</summary>
        internal UIDocument Activate(Document document)
        {
            ActiveUIDocument = new UIDocument(this, document);
            return ActiveUIDocument;
        }

        /// <summary>One idle moment of the host: the Idling handlers run, then every raised external event.</summary>
        internal void RaiseIdling()
        {
            Idling?.Invoke(this, new IdlingEventArgs());
            ExternalEvent.RunPending(this);
        }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
            : this(new UIApplication((document ?? throw new Exceptions.ArgumentNullException("document")).Application), document) { }

        /// <summary>One made by folder 014 from a proxy of the native half (not in the project).</summary>
        internal UIDocument(object proxy) { this.proxy = proxy; }

        private readonly object proxy;

        internal UIDocument(UIApplication application, Document document)
        {
            Application = application;
            Document = document ?? throw new Exceptions.ArgumentNullException("document");
            Selection = new Selection.Selection(this);
        }

        public Document Document { get; }
        public UIApplication Application { get; }
        public Selection.Selection Selection { get; }

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value ?? throw new Exceptions.ArgumentNullException("value");
        }

        public void RefreshActiveView() { }
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest { Accepted = 0, Pending = 1, Denied = 2, TimedOut = 3 }

    /// <summary>An event an add-in raises from outside the host's API context; the host runs its handler when idle.</summary>
    public class ExternalEvent : IDisposable
    {
        private static readonly List<ExternalEvent> raised = new List<ExternalEvent>();
        private readonly IExternalEventHandler handler;
        private bool disposed;

        private ExternalEvent(IExternalEventHandler handler) { this.handler = handler; }

        public static ExternalEvent Create(IExternalEventHandler handler) =>
            new ExternalEvent(handler ?? throw new Exceptions.ArgumentNullException("handler"));

        public bool IsPending { get { lock (raised) return raised.Contains(this); } }

        public ExternalEventRequest Raise()
        {
            lock (raised)
            {
                if (disposed) return ExternalEventRequest.Denied;
                if (raised.Contains(this)) return ExternalEventRequest.Pending;
                raised.Add(this);
                return ExternalEventRequest.Accepted;
            }
        }

        public void Dispose()
        {
            lock (raised) { disposed = true; raised.Remove(this); }
        }

        internal static void RunPending(UIApplication app)
        {
            List<ExternalEvent> now;
            lock (raised) { now = new List<ExternalEvent>(raised); raised.Clear(); }
            foreach (ExternalEvent e in now) e.handler.Execute(app);
        }
    }

    public class ExternalCommandData
    {
        internal ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; }
        public IDictionary<string, string> JournalData { get; set; } = new Dictionary<string, string>();
        public View View => Application.ActiveUIDocument?.ActiveView;
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
        private readonly object proxy;
        internal IdlingEventArgs() { }
        internal IdlingEventArgs(object proxy) { this.proxy = proxy; }

        public void SetRaiseWithoutDelay() { }
    }
}
