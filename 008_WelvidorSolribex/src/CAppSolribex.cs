/*
 * Sets up the add-in's ribbon UI when Revit starts. OnStartup creates a panel named "Solribex" on
 * the Add-Ins tab, or reuses it if it already exists. It adds one pulldown button to that panel
 * and fills the pulldown with two push buttons. Revit runs each push button's command class from
 * this assembly's file, looked up by its full type name. All images come from resources embedded
 * in this assembly, and OnShutdown does no cleanup.
 */
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welvidor;
using Welvidor.RevitCommonUtils;

namespace Welvidor.Solribex
{
	public class CAppSolribex : IExternalApplication
	{
		public Result OnStartup(UIControlledApplication app)
		{
			Module thisModule = this.GetType().Module;
			Assembly thisApp = Assembly.GetExecutingAssembly();
			// Filled either by CreateRibbonPanel or by the name search in the catch block below.
			RibbonPanel ribbonPanel = null;
			// CreateRibbonPanel throws ArgumentException when a panel with this name already
			// exists on the tab, so the existing "Solribex" panel is looked up and reused instead.
			try
			{
				ribbonPanel = app.CreateRibbonPanel(Tab.AddIns, "Solribex");
			}
			catch (Autodesk.Revit.Exceptions.ArgumentException)
			{
				IList<RibbonPanel> panels = app.GetRibbonPanels(Tab.AddIns);
				foreach (RibbonPanel panel in panels)
				{
					if (panel.Name.Equals("Solribex"))
					{
						ribbonPanel = panel;
					}
				}
			}
			// The first string is the pulldown's internal name on the panel; the "\n" in the
			// second splits the visible label over two lines under the large image.
			PulldownButton pullDownCWSUnitButton = ribbonPanel.AddItem(new PulldownButtonData("Air Handling Unit", "Air Handling\nUnit")) as PulldownButton;
			pullDownCWSUnitButton.ToolTip = "Add air handling unit";
			pullDownCWSUnitButton.LongDescription = "Air handling units designed with EXselect dimensioning program, can be exported to the project with the BelviLix plugin";
			pullDownCWSUnitButton.ToolTipImage = StaticUtils.GetEmbeddedImage(thisApp, "solribex.png");
			pullDownCWSUnitButton.Image = StaticUtils.GetEmbeddedImage(thisApp, "logo_ribbon_16.png");
			pullDownCWSUnitButton.LargeImage = StaticUtils.GetEmbeddedImage(thisApp, "logo_ribbon_32.png");

			string buttonName = "Add unit using ExSelect plugin";
			// Revit loads the command from the assembly at thisApp.Location by this full class
			// name, so renaming the class or its namespace must be mirrored here.
			PushButton exSelectButton = pullDownCWSUnitButton.AddPushButton(new PushButtonData(buttonName, buttonName, thisApp.Location, "Welvidor.Solribex.CExtAddUnit")) as PushButton;
			exSelectButton.Image = StaticUtils.GetEmbeddedImage(thisApp, "logo_ribbon_16.png");
			exSelectButton.LargeImage = StaticUtils.GetEmbeddedImage(thisApp, "logo_ribbon_32.png");

			// The same string serves as both the button's internal name and its visible text.
			buttonName = "Add unit from local file";
			PushButton importFromFileButton = pullDownCWSUnitButton.AddPushButton(new PushButtonData(buttonName, buttonName, thisApp.Location, "Welvidor.Solribex.CExtImportFile")) as PushButton;
			importFromFileButton.Image = StaticUtils.GetEmbeddedImage(thisApp, "filelogo_ribbon_16.png");
			importFromFileButton.LargeImage = StaticUtils.GetEmbeddedImage(thisApp, "filelogo_ribbon_32.png");
			return Result.Succeeded;
		}

		public Result OnShutdown(UIControlledApplication app)
		{
			return Result.Succeeded;
		}
	}
}
