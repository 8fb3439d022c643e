/*
 * Adds, at Revit startup, a ribbon panel named "Casa" on the Add-Ins tab with one push button that
 * launches the add-unit external command from this assembly's file; shutdown does nothing.
 */
using System.Reflection;
using Autodesk.Revit.UI;
using Welvidor.RevitCommonUtils;

namespace Welvidor.Zenrilix
{
    /// <summary>
    /// Adds the "Casa" panel with the "Add Casa unit" button to the Add-Ins tab at startup.
    /// </summary>
    public partial class CAppCasa
    {
        public Result OnStartup(UIControlledApplication app)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            RibbonPanel ribbonPanel = null;
            // A panel of this name already on the tab is an ArgumentException; that one is reused.
            try
            {
                ribbonPanel = app.CreateRibbonPanel(Tab.AddIns, "Casa");
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                foreach (RibbonPanel panel in app.GetRibbonPanels(Tab.AddIns))
                {
                    if (panel.Name.Equals("Casa"))
                    {
                        ribbonPanel = panel;
                    }
                }
            }
            string text = "Add Casa unit";
            // The last argument is the command's full class name, which Revit loads from the file
            // at executingAssembly.Location, so renaming or moving CExtAddCasaUnit means changing
            // this string too; the same text serves as the button's internal name and its label.
            PushButtonData data = new PushButtonData(text, text, executingAssembly.Location, "Welvidor.Zenrilix.CExtAddCasaUnit");
            PushButton pushButton = (PushButton)ribbonPanel.AddItem(data);
            pushButton.ToolTip = "Add Casa unit";
            pushButton.LongDescription = "Units configured with Casa can be added to the project with the Zenrilix plugin";
            // Each image is read by file name from a resource embedded in this assembly, so these
            // names must match the embedded resources.
            pushButton.ToolTipImage = StaticUtils.GetEmbeddedImage(executingAssembly, "casa.png");
            pushButton.Image = StaticUtils.GetEmbeddedImage(executingAssembly, "logo_ribbon_16.png");
            pushButton.LargeImage = StaticUtils.GetEmbeddedImage(executingAssembly, "logo_ribbon_32.png");
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication app)
        {
            return Result.Succeeded;
        }
    }
}
