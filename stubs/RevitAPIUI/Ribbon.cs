// Stand-in for the host's RevitAPIUI (not the host's code): the add-in entry point and the ribbon
// it builds at startup. Panels, buttons and pulldowns are only recorded, for the host to print;
// images are whatever image objects the add-ins hand over (no WPF type, so Windows Forms add-ins
// start under Mono).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    /// <summary>The application as an add-in sees it while starting up and shutting down.</summary>
    public class UIControlledApplication
    {
        internal UIControlledApplication(UIApplication application) { UIApplication = application; }

        internal UIApplication UIApplication { get; }

        /// <summary>
        /// A new panel on the tab; a panel of that name already there is an ArgumentException. The
        /// tab is found and the name checked by folder 014's own ribbon functions (Module1).
        /// </summary>
        public RibbonPanel CreateRibbonPanel(Tab tab, string panelName)
        {
            if (panelName == null) throw new Exceptions.ArgumentNullException("panelName");
            string tabId = Module1.GetTargetTab(tab).Id;
            Module1.VerifyPanelNameIsUnique(tabId, panelName);
            var panel = new RibbonPanel(panelName);
            UIApplication.RibbonItemDictionary[tabId].Add(panelName, panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(Tab tab) => Module1.GetPanelsOfTab(Module1.GetTargetTab(tab));

        /// <summary>Loads an add-in: it joins the loaded applications and its OnStartup runs (the host's part).</summary>
        internal Result StartUp(IExternalApplication application)
        {
            UIApplication.LoadedApplications.Append(application);
            return application.OnStartup(this);
        }

        /// <summary>Every loaded add-in's OnShutdown, in loading order (the host's part).</summary>
        internal void ShutDown()
        {
            foreach (IExternalApplication application in UIApplication.LoadedApplications)
                application.OnShutdown(this);
        }
    }

    /// <summary>The external applications the host has loaded.</summary>
    public class ExternalApplicationArray : System.Collections.IEnumerable
    {
        private readonly List<IExternalApplication> items = new List<IExternalApplication>();
        internal void Append(IExternalApplication application) => items.Add(application);
        public System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class ContextualHelp
    {
    }

    /// <summary>The stand-in's half of folder 014's RibbonItemData: the members the add-ins call.</summary>
    public partial class RibbonItemData
    {
        internal RibbonItemData(string name) { m_name = name; }

        internal string Name => m_name;
        public string ToolTip { get => m_tooltip; set => m_tooltip = value; }
        public string LongDescription { get => m_longDescription; set => m_longDescription = value; }
        public object ToolTipImage { get => m_tooltipImage; set => m_tooltipImage = value; }
    }

    public abstract class ButtonData : RibbonItemData
    {
        internal ButtonData(string name, string text) : base(name) { Text = text; }

        internal string Text { get; }
        public object Image { get; set; }
        public object LargeImage { get; set; }
    }

    /// <summary>A button that runs the IExternalCommand named by its class, from the given assembly.</summary>
    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        internal string AssemblyName { get; }
        internal string ClassName { get; }
    }

    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }
    }

    public class SplitButtonData : PulldownButtonData
    {
        public SplitButtonData(string name, string text) : base(name, text) { }
    }

    public class RibbonPanel
    {
        internal RibbonPanel(string name) { Name = name; }

        public string Name { get; }

        /// <summary>The items added, in order (for the host to print).</summary>
        internal List<RibbonItem> Items { get; } = new List<RibbonItem>();

        /// <summary>The button the data describes, added to the panel; names are unique within a panel.</summary>
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            if (itemData == null) throw new Exceptions.ArgumentNullException("itemData");
            if (Items.Any(item => item.Name == itemData.Name))
                throw new Exceptions.ArgumentException("The item with name " + itemData.Name + " already exists in the panel.", "itemData");
            RibbonItem added;
            if (itemData is PushButtonData push) added = new PushButton(push);
            else if (itemData is SplitButtonData split) added = new SplitButton(split);
            else if (itemData is PulldownButtonData pulldown) added = new PulldownButton(pulldown, RibbonItemType.PulldownButton);
            else throw new Exceptions.ArgumentException("The item data can't be added to a panel.", "itemData");
            Items.Add(added);
            return added;
        }
    }

    public abstract class RibbonItem
    {
        internal RibbonItem(RibbonItemData data, RibbonItemType itemType)
        {
            Name = data.Name;
            ItemType = itemType;
            ToolTip = data.ToolTip;
            LongDescription = data.LongDescription;
            ToolTipImage = data.ToolTipImage;
        }

        internal string Name { get; }
        internal RibbonItemType ItemType { get; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public object ToolTipImage { get; set; }
    }

    public abstract class RibbonButton : RibbonItem
    {
        internal RibbonButton(ButtonData data, RibbonItemType itemType) : base(data, itemType)
        {
            ItemText = data.Text;
            Image = data.Image;
            LargeImage = data.LargeImage;
        }

        internal string ItemText { get; }
        public object Image { get; set; }
        public object LargeImage { get; set; }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data) : base(data, RibbonItemType.PushButton)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        internal string AssemblyName { get; }
        internal string ClassName { get; }
    }

    public class PulldownButton : RibbonButton
    {
        internal PulldownButton(PulldownButtonData data, RibbonItemType itemType) : base(data, itemType) { }

        /// <summary>The buttons in the pulldown, in order (for the host to print).</summary>
        internal List<PushButton> Items { get; } = new List<PushButton>();

        /// <summary>A button added to the pulldown; names are unique within it.</summary>
        public PushButton AddPushButton(PushButtonData buttonData)
        {
            if (buttonData == null) throw new Exceptions.ArgumentNullException("buttonData");
            if (Items.Any(item => item.Name == buttonData.Name))
                throw new Exceptions.ArgumentException("The button with name " + buttonData.Name + " already exists in the pulldown.", "buttonData");
            var button = new PushButton(buttonData);
            Items.Add(button);
            return button;
        }
    }

    public class SplitButton : PulldownButton
    {
        internal SplitButton(SplitButtonData data) : base(data, RibbonItemType.SplitButton) { }
    }

    /// <summary>No window here: the dialog's title and text go to standard output and it returns as closed.</summary>
    public class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            System.Console.WriteLine("[" + title + "] " + mainInstruction);
            return TaskDialogResult.Close;
        }
    }
}
