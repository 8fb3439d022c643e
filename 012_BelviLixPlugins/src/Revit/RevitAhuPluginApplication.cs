/*
 * Hosts the add-in's Revit side: on startup it initializes the shared plugin base, and it builds
 * the ribbon panel and buttons. On shutdown it closes the plugin and clears temporary files. Each
 * external command must first call InitCommand, which stores the active UI document and
 * application in two fields that the insert, import, validate, update and view commands then read.
 * Those commands check the active document and view, let the user pick ducts or units in Revit,
 * and hand an AhuProject to the install dialog through RevitInstallViewModel. When the dialog is
 * confirmed, InstallProducts walks the dialog's unit view models, places the selected units and
 * their components, and links units that share an ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.ApplicationServices;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Revit.BL;
using BelviLix.Plugins.UI;
using BelviLix.Plugins.UI.Views;
using BelviLix.Plugins.ViewModels;
using Autodesk.Revit.DB;
using BelviLix.Plugins.Revit.UI;

namespace BelviLix.Plugins.Revit
{
    public class RevitAhuPluginApplication : AhuPluginApplication
    {
        /// <summary>
        /// Null until InitCommand runs; the commands select in and install into this document.
        /// </summary>
        protected UIDocument uiDoc;
        protected Autodesk.Revit.ApplicationServices.Application app;

        public RevitAhuPluginApplication(string pluginName, string loggingConfigurationFile)
            : base(pluginName, loggingConfigurationFile)
        {
        }
        public virtual Result OnStartup(UIControlledApplication application)
        {
            try
            {
                // On an exception the error is shown with the plugin name and Failed is returned,
                // so Revit records the add-in as not started.
                this.Initialize();
            }
            catch (Exception ex)
            {
                this.ShowException(ex, this.PluginName);
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        public virtual Result OnShutdown(UIControlledApplication application)
        {
            // Close runs before the temporary files are cleared.
            this.Close();
            this.CustomerData.ApplicationTempFilesClear();
            return Result.Succeeded;
        }

        public RibbonPanel GetPluginRibbonPanel(UIControlledApplication application)
        {
            RibbonPanel panel = null;
            try
            {
                // Creating a panel whose name already exists on the Add-Ins tab throws
                // ArgumentException, which sends control to the lookup below, so repeated calls
                // reuse one panel per customer.
                panel = application.CreateRibbonPanel(Autodesk.Revit.UI.Tab.AddIns, this.CustomerData.Customer);

            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                List<RibbonPanel> panels = application.GetRibbonPanels(Autodesk.Revit.UI.Tab.AddIns);

                // Returns null if no panel on the tab matches the customer name exactly (Equals is
                // case-sensitive).
                foreach (var item in panels)
                {
                    if (item.Name.Equals(this.CustomerData.Customer))
                    {
                        panel = item;
                    }
                }
            }
            return panel;
        }

        public void AddPluginButton(Assembly assembly, RibbonPanel panel, string commandName,
            string className, ImageSource image = null, ImageSource largeImage = null, string toolTip = null, string longDescription = null,
            ImageSource toolTipImage = null)
        {
            // The internal button name drops every space, e.g. "Insert AHU" becomes "InsertAHU",
            // while the shown text keeps them; the class named by className in this assembly runs
            // on click.
            var pushData = new PushButtonData(commandName.Replace(" ", string.Empty), commandName, assembly.Location, className);

            PushButton button = panel.AddItem(pushData) as PushButton;
            button.Image = image;
            button.LargeImage = largeImage;
            button.ToolTip = toolTip;
            button.LongDescription = longDescription;
            button.ToolTipImage = toolTipImage;
        }

        public void AddPluginButton(Assembly assembly, SplitButton splitButton, string commandName,
            string className, ImageSource largeImage = null, ImageSource image = null, string toolTip = null, string longDescription = null,
            ImageSource toolTipImage = null)
        {
            // Only leading and trailing spaces are trimmed here, so "Insert AHU" keeps its inner
            // space in the internal name.
            var pushData = new PushButtonData(commandName.Trim(), commandName, assembly.Location, className);
            pushData.ToolTip = toolTip;
            pushData.LongDescription = longDescription;
            pushData.Image = image;
            pushData.LargeImage = largeImage;
            pushData.ToolTipImage = toolTipImage;
            splitButton.AddPushButton(pushData);
        }

        /// <summary>
        /// Must run at the start of each command before any Command* method, since those read uiDoc
        /// and app; always returns 0.
        /// </summary>
        public int InitCommand(ExternalCommandData commandData)
        {
            this.uiDoc = commandData.Application.ActiveUIDocument;
            this.app = commandData.Application.Application;
            return 0;
        }
        public override AhuProject CommandInsertAhu(ref bool validateSystems, CustomerData customerData)
        {
            // Three guards reject family documents, the project browser, and elevation or section
            // views; each shows a message and returns null.
            if (uiDoc.Document.IsFamilyDocument)
            {
                MessageBox.Show("Command is not allowed in family document.", customerData.GetApplicationNameVersion());
                return null;
            }

            if (uiDoc.ActiveView.ViewType == ViewType.ProjectBrowser)
            {
                MessageBox.Show("Please select the floor plan view.", customerData.GetApplicationNameVersion());
                return null;
            }
            if (uiDoc.ActiveView.ViewType == ViewType.Elevation || uiDoc.ActiveView.ViewType == ViewType.Section)
            {
                MessageBox.Show("This type of component cannot be placed in elevation or section view.", customerData.GetApplicationNameVersion());
                return null;
            }

            // Each insert run gets a fresh session GUID.
            customerData.SessionGuid = Guid.NewGuid();

            // Inserted units are not checked against project systems in the install dialog that
            // follows.
            validateSystems = false;

            AhuProject project = new AhuProject();
            // A single placeholder unit carrying the customer data is handed to the duct
            // selection; pressing Esc lets the command go on without duct data, and the project is
            // returned either way.
            PluginAhu ahuForSearch = new PluginAhu();
            ahuForSearch.CustomerData = customerData;
            project.Ahus.Add(ahuForSearch);

            try
            {
                BelviLixMgr.GetAirFlowsAndPressureDrops(uiDoc, "Select all ductworks for air handling unit and hit Finish button or continue without data by pressing Esc button", project.Ahus[0], false);
            }
            catch (ApplicationException ex)
            {
                throw ex;
            }
            return project;
        }

        public override AhuProject CommandImportAhu(CustomerData customerData, List<Type> knownTypes)
        {
            if (uiDoc.Document.IsFamilyDocument)
            {
                MessageBox.Show("Command is not allowed in family document.", customerData.GetApplicationNameVersion());
                return null;
            }

            if (uiDoc.ActiveView.ViewType == ViewType.ProjectBrowser)
            {
                MessageBox.Show("Please select the floor plan view.", customerData.GetApplicationNameVersion());
                return null;
            }
            if (uiDoc.ActiveView.ViewType == ViewType.Elevation || uiDoc.ActiveView.ViewType == ViewType.Section)
            {
                MessageBox.Show("This type of component cannot be placed in elevation or section view.", customerData.GetApplicationNameVersion());
                return null;
            }

            // Imported units are checked against the project's systems in the install dialog.
            var validateSystems = true;
            var projectOut = base.CommandImportAhu(customerData, knownTypes);

            // Imported units lose their saved system IDs; the null-conditional skips this when the
            // base import returned nothing.
            projectOut?.Ahus.ForEach(unit => unit.SystemID = "NOT IN USE");

            if (projectOut != null)
            {
                // A freshly initialized unit supplies the part type this customer expects,
                // compared case-insensitively with the first imported unit, e.g. "AHU" matches
                // "ahu".
                BelviLixAhu ahuForSearch = new BelviLixAhu();
                ahuForSearch.CustomerData = customerData;
                ahuForSearch.InitializeProperties();

                // Assumes the imported project has at least one unit and that the first is a
                // BelviLixAhu; the null check below would then throw on a different type.
                var magiProject = projectOut.Ahus[0] as BelviLixAhu;

                if (!magiProject.MagiPartType.ToLower().Equals(ahuForSearch.MagiPartType.ToLower()))
                {
                    MessageBox.Show("This file is not compatible for " + customerData.ApplicationName + ". Import command will be cancelled.", customerData.GetApplicationNameVersion());
                    projectOut = null;
                }

                if (projectOut != null)
                {
                    // The imported project is returned whether or not this dialog is confirmed;
                    // only an incompatible file yields null.
                    ShowInstallDialog(validateSystems, customerData, projectOut, InstallViewMode.Import);
                }
            }
            return projectOut;
        }

        public virtual List<BaseBelviLixAhu> CommandValidateAhu(CustomerData customerData, bool separateInletAndOutlet = false)
        {
            // Lets the user select one or more units; separateInletAndOutlet is passed through to
            // the selection.
            var ahusToValidate = BelviLixMgr.SelectBelviLixAhuOrComponent(this.app, this.uiDoc, "Select " + customerData.Customer + " air handling unit", true, customerData, false, separateInletAndOutlet);
            if (ahusToValidate == null || ahusToValidate.Count == 0)
            {
                System.Windows.MessageBox.Show("There is not found any " + customerData.Customer + " part. Validate command will be cancelled.", customerData.GetApplicationNameVersion());
                return null;
            }

            // A single unit that is not connected to ducts cancels the whole validation, as does
            // any unit that is not calculated below.
            if (ahusToValidate.Find(ahu => !(ahu as BelviLixAhu).IsConnectedToDucts()) != null)
            {
                System.Windows.MessageBox.Show("The selected air handling unit is not connected to ducts. Please connect the air handling unit to ducts. Validate command will be cancelled.", customerData.GetApplicationNameVersion());
                return null;
            }

            if (ahusToValidate.Find(ahu => !(ahu as BelviLixAhu).IsCalculated()) != null)
            {
                System.Windows.MessageBox.Show("The selected air handling unit is not calculated. Please balance ductwork before running this feature. Validate command will be cancelled.", customerData.GetApplicationNameVersion());
                return null;
            }

            List<string> warningTexts = new List<string>();
            // Warnings from every unit are collected and shown together, separated by blank lines.
            ahusToValidate.ForEach(a => warningTexts.AddRange(a.Validate(customerData, true)));

            if (warningTexts.Count > 0)
            {
                WarningView warningView = new WarningView();
                warningView.DataContext = string.Join("\n\n", warningTexts.ToArray());
                var warningDialogResult = warningView.ShowDialog();

                // The units are returned only when there are warnings and the user confirms the
                // warning dialog; a passing validation or a cancelled dialog returns null.
                if (warningDialogResult ?? false)
                {
                    return ahusToValidate;
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Selected air handling unit matches to the requirements of the ductworks.", customerData.GetApplicationNameVersion());
            }
            
            return null;
        }

        public override bool OpenUpdateDialog(List<PluginAhu> originalAhus, AhuProject projectOut, CustomerData customerData)
        {
            // The Revit instance of the first original unit decides which project systems the
            // update dialog offers.
            FamilyInstance instance = ((BaseBelviLixAhu)originalAhus.FirstOrDefault()).Instance;

            var installConfirmed = false;

            var installVM = new RevitInstallViewModel(
                customerData,
                BelviLixMgr.GetBelviLixSystems(uiDoc, instance),
                projectOut,
                InstallViewMode.Update);

            var openInstallDialogResult = this.ShowInstallDialog(installVM, InstallViewMode.Update);
            if (openInstallDialogResult ?? false)
            {
                // Each original unit is paired by system type with its counterpart in the new
                // project. Replace copies the new unit onto the original, and the original's
                // children are then removed. An Add decision removes the original, so the new unit
                // is installed on its own.
                foreach (BelviLixAhu magiOriginalAhu in originalAhus)
                {
                    var selectedAhu = this.FindPairBySystemType(magiOriginalAhu as PluginAhu, projectOut.Ahus);
                    if (selectedAhu.UpdateAction == UpdateActions.Replace)
                    {
                        magiOriginalAhu.Replace(selectedAhu);
                    }

                    magiOriginalAhu.RemoveChildren(this.uiDoc, this.app, true);

                    // The Add decision of the matched new unit applies to this original unit.
                    if (selectedAhu.UpdateAction == UpdateActions.Add)
                    {
                        magiOriginalAhu.Remove();
                    }
                }

                // Installation in Update mode runs once, after all originals are processed.
                this.InstallProducts(installVM.AhusAndComponentsVM, InstallViewMode.Update);

                installConfirmed = true;
            }

            // The view model is disposed whether or not the dialog was confirmed.
            installVM.Dispose();
            
            return installConfirmed;
        }

        public AhuProject CommandUpdateAhu(List<BaseBelviLixAhu> ahusToUpdate, CustomerData customerData, bool separateInletAndOutlet = false)
        {
            customerData.SessionGuid = Guid.NewGuid();
            List<BaseBelviLixAhu> projectAhus = null;

            // Given units are copied into a new list, so the caller's list is not changed;
            // otherwise the user selects units.
            if (ahusToUpdate != null)
            {
                projectAhus = new List<BaseBelviLixAhu>();
                projectAhus.AddRange(ahusToUpdate);
            }
            else
            {
                projectAhus = BelviLixMgr.SelectBelviLixAhuOrComponent(this.app, this.uiDoc, "Select " + customerData.Customer + " air handling unit", true, customerData, false, separateInletAndOutlet);
            }

            // Only a null selection cancels; an empty list yields a project with no units.
            if (projectAhus == null)
            {
                System.Windows.MessageBox.Show("There is not found any " + customerData.Customer + " part. Update command will be cancelled.", customerData.GetApplicationNameVersion());
                return null;
            }

            AhuProject project = new AhuProject();
            project.Ahus.AddRange(projectAhus);
            return project;
        }

        public override void CommandViewAhu(CustomerData customerData)
        {
            var ahusToView = BelviLixMgr.SelectBelviLixAhuOrComponent(this.app, this.uiDoc, "Select " + customerData.Customer + " air handling unit", false, customerData, true, false);
            if (ahusToView == null || ahusToView.Count == 0)
            {
                return;
            }

            // Only the first selected item is viewed; a whole unit, unlike a component, copies its
            // own connection systems onto itself before display.
            if (!(ahusToView[0] as PluginAhu).IsComponent)
            {
                (ahusToView[0] as PluginAhu).CopyConnectionSystems((ahusToView[0] as PluginAhu));
            }

            AhuProject project = new AhuProject();
            project.Ahus.Add(ahusToView[0]);

            // Shown with system checks on; confirming this dialog installs products as on import.
            this.ShowInstallDialog(true, customerData, project, InstallViewMode.View);
        }

        public void ShowInstallDialog(bool validateSystems, CustomerData customerData, AhuProject project, InstallViewMode viewMode)
        {
            // Project systems are fetched here without a reference instance, unlike in
            // OpenUpdateDialog.
            var installViewModel = new RevitInstallViewModel(
                customerData,
                BelviLixMgr.GetBelviLixSystems(this.uiDoc, null),
                project,
                viewMode,
                validateSystems);

            var sendToMagiResponse = this.ShowInstallDialog(installViewModel, viewMode);
            if (sendToMagiResponse ?? false)
            {
                // Whatever viewMode the dialog used, confirmed products are installed in Import
                // mode.
                this.InstallProducts(installViewModel.AhusAndComponentsVM, InstallViewMode.Import);
            }

            installViewModel.Dispose();
        }

        protected override bool MapComponentsToAhu(PluginAhu selectedAhu, PluginAhu newAhu)
        {
            // The new unit takes over the Revit instance already placed for the selected unit.
            var magiAhu = newAhu as BelviLixAhu;
            magiAhu.Instance = (selectedAhu as BelviLixAhu).Instance;
            // If the selected unit has any child marked Add, or the new unit has more children
            // (e.g. 4 against 3), the new unit is marked selected and true is returned, so it is
            // installed through the dialog. Otherwise it is installed at once on the existing
            // instance and false is returned.
            if (selectedAhu.Childs.FindAll(component => component.UpdateAction == UpdateActions.Add).Count > 0 
                || (newAhu.Childs.Count > selectedAhu.Childs.Count))
            {
                newAhu.Selected = true;
                return true;
            }
            else
            {
                magiAhu.AddRevitCommandData(this.uiDoc, this.app);
                magiAhu.Install();
            }
            return false;
        }

        private bool? ShowInstallDialog(RevitInstallViewModel autoCADInstallVM, InstallViewMode viewMode)
        {
            var installView = new RevitInstallView(autoCADInstallVM);
          
            // Returns the dialog result; callers treat both null and false as cancel through ??
            // false.
            return installView.ShowDialog();
        }

        private void InstallProducts(List<InstallPluginAhuViewModel> installPluginAhuViewModel, InstallViewMode mode = InstallViewMode.Import)
        {
            var duplicates = new List<BelviLixAhu>();

            // Entries whose unit is not a BelviLixAhu, or is not selected, are skipped.
            foreach (var pluginAhuViewModel in installPluginAhuViewModel)
            {
                if (pluginAhuViewModel.Ahu is BelviLixAhu)
                {
                    var magiAhu = pluginAhuViewModel.Ahu as BelviLixAhu;
                    if (!pluginAhuViewModel.Ahu.Selected)
                    {
                        continue;
                    }
                    // Revit command data must be attached before InstallProduct; a failed install
                    // stops the remaining units, though the duplicate linking below still runs.
                    magiAhu.AddRevitCommandData(uiDoc, app);
                    if (!this.InstallProduct(magiAhu))
                    {
                        break;
                    }
                    // Counted over all entries, selected or not; a unit whose ID appears in two or
                    // more entries is kept for linking.
                    if (installPluginAhuViewModel.Where(ahu => ahu.Ahu is BelviLixAhu && ahu.Ahu.ID == magiAhu.ID).Count() > 1)
                    {
                        duplicates.Add(magiAhu);
                    }

                    foreach (var component in magiAhu.Childs)
                    {
                        // Each child must be a BelviLixAhuComponent, or this cast throws.
                        var belviLixComponent = (BelviLixAhuComponent)component;
                        belviLixComponent.AddRevitCommandData(uiDoc, app);

                        if (mode == InstallViewMode.Update)
                        {
                            // In Update mode a selected child marked Add is installed as a new
                            // product; a failed install ends the component loop for this unit.
                            if (component.UpdateAction == UpdateActions.Add && component.Selected)
                            {
                                if (!this.InstallProduct(component))
                                {
                                    break;
                                }
                                continue;
                            }

                            if (component.UpdateAction == UpdateActions.Update)
                            {
                                // Every child with the same ID, this one included, gets this
                                // component's instance ID; then the instance's parameters are
                                // written from the component.
                                var dampers = magiAhu.Childs.ToList().Cast<BelviLixAhuComponent>().Where(c => c.ID == component.ID).ToList();
                                dampers.ForEach(d => { d.ComponentId = belviLixComponent.Instance.Id; });
                                belviLixComponent.SetDuctComponentParameters(belviLixComponent.Instance, component);
                                this.UpdateStatistics(component);
                            }
                        }
                        else if (mode == InstallViewMode.Import)
                        {
                            // On import the components are only added to the statistics; in other
                            // modes nothing is done with them.
                            this.UpdateStatistics(component);
                        }
                    }
                    // Runs after all children of this unit have been handled.
                    magiAhu.SetComponentIds();
                }
            }

            foreach (var ahu in duplicates)
            {
                // Each duplicate is linked to another one with the same ID but a different placed
                // instance. For example, two installs of ID "A" with instances X and Y link X to
                // Y, then on the next pass Y to X. A duplicate with no such partner stays
                // unlinked.
                var extraAhu = duplicates.FirstOrDefault(a => ahu.ID == a.ID && a.Instance != ahu.Instance);
                if (extraAhu != null)
                {
                    ahu.SetRelatedAhuId(ahu.Instance, extraAhu.Instance);
                }
            }
        }
    }
}
