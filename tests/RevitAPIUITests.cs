/*
 * Checks ribbon panel creation on a UIControlledApplication built over a new project. A panel name
 * can be used once per tab: a second create with the same name throws with a message naming the
 * panel, and lookup returns the first panel object. A tab other than AddIns or Analyze is refused,
 * with "tab" as the parameter name.
 */
using System;
using System.Linq;
using Autodesk.Revit.UI;
using Xunit;

namespace Security.Tests
{
    /// <summary>Folder 014's own ribbon logic (Module1), as the UI stand-in joins it to an add-in's startup.</summary>
    public class RevitAPIUITests
    {
        private static UIControlledApplication NewControlledApplication() =>
            new UIControlledApplication(new UIApplication(StandInDocument.NewProject().Application));

        [Fact]
        public void AnAddInReusesItsPanel()
        {
            UIControlledApplication app = NewControlledApplication();
            // A GUID in the name gives a panel name that no earlier call can have used.
            string name = "Panel " + Guid.NewGuid();

            RibbonPanel panel = app.CreateRibbonPanel(Tab.AddIns, name);
            var again = Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => app.CreateRibbonPanel(Tab.AddIns, name));
            Assert.StartsWith("The panel with name " + name + " already exists!", again.Message);
            Assert.Same(panel, app.GetRibbonPanels(Tab.AddIns).Single(p => p.Name.Equals(name)));
            // The panel belongs only to the tab it was created on, so the Analyze tab doesn't list
            // it.
            Assert.DoesNotContain(app.GetRibbonPanels(Tab.Analyze), p => p.Name == name);
        }

        [Fact]
        public void OnlyTheAddInsAndAnalyzeTabsTakePanels()
        {
            // The cast gives a tab value that is neither AddIns nor Analyze.
            var error = Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => NewControlledApplication().CreateRibbonPanel((Tab)7, "Panel"));
            Assert.Equal("tab", error.ParamName);
        }
    }
}
