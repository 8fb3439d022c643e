/*
 * Revit external application base for a device plugin. It ties the DevicePluginApplication
 * lifecycle to Revit startup and shutdown, builds the ribbon panel and buttons, and inserts a
 * device by letting the user pick a duct or bend. InitCommand must run for each command before
 * CommandInsertDevice, because it sets the uiDoc and app fields that the pick uses. CustomerData
 * supplies the panel name and the temporary files cleared at shutdown.
 */
using Autodesk.Revit;
using Autodesk.Revit.UI;

using System;
using System.Collections.Generic;

using System.Reflection;
using System.Windows.Media;

using Welvidor.RevitCommonUtils;

using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Device;

namespace BelviLix.Plugins.Revit
{
    public class RevitDevicePluginApplication : DevicePluginApplication, IExternalApplication
    {
        /// <summary>
        /// Set by InitCommand from the running command; null until then.
        /// </summary>
        protected UIDocument uiDoc = null;
        protected global::Autodesk.Revit.ApplicationServices.Application app = null;

        public RevitDevicePluginApplication(string pluginName, string loggingConfigurationFile)
            : base(pluginName, loggingConfigurationFile)
        {
        }

        /// <summary>
        /// Any exception from Initialize is shown to the user and reported to Revit as a failed
        /// startup, so it does not propagate.
        /// </summary>
        public virtual Result OnStartup(UIControlledApplication application)
        {
            try
            {
                Initialize();
            }
            catch (Exception ex)
            {
                ShowException(ex, PluginName);
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Clears the customer's temporary files, then closes the application; always reports
        /// success.
        /// </summary>
        public virtual Result OnShutdown(UIControlledApplication application)
        {
              this.CustomerData.ApplicationTempFilesClear();
            this.Close();
            return Result.Succeeded;
        }

        /// <summary>
        /// The panel is named after the customer. If CreateRibbonPanel throws ArgumentException,
        /// for example because the name is already used on the Add-Ins tab, the catch looks up an
        /// existing panel by that name. If none matches, null is returned.
        /// </summary>
        public RibbonPanel GetPluginRibbonPanel(UIControlledApplication application)
        {
            RibbonPanel panel = null;

            try
            {
                panel = application.CreateRibbonPanel(Tab.AddIns, this.CustomerData.Customer);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                List<RibbonPanel> panels = application.GetRibbonPanels(Tab.AddIns);
				foreach (RibbonPanel plPanel in panels)
				{
					// If several panels match, the last one wins.
					if (plPanel.Name.Equals(CustomerData.Customer))
					{
						panel = plPanel;
					}
				}
				
            }

            return panel;
        }

        public void AddPluginButton(Assembly assembly, RibbonPanel panel, string commandName, string className, ImageSource largeImage = null,
                                    ImageSource image = null, string toolTip = null, string longDescription = null, ImageSource toolTipImage = null)
        {
            // The internal button name is the command name with all spaces removed, so "Insert
            // Device" becomes "InsertDevice". className is the command class Revit loads from the
            // assembly's file.
            PushButton button = panel.AddItem(new PushButtonData(commandName.Replace(" ", string.Empty), commandName, assembly.Location, className))
                                      as PushButton;
            button.Image = image;
            button.LargeImage = largeImage;
            button.ToolTip = toolTip;
            button.LongDescription = longDescription;
            button.ToolTipImage = toolTipImage;
        }

        public void AddPluginButton(Assembly assembly, SplitButton splitButton, string commandName, string className, ImageSource largeImage = null,
                                    ImageSource image = null, string toolTip = null, string longDescription = null, ImageSource toolTipImage = null)
        {
            // Here only leading and trailing spaces are removed from the internal name, so "Insert
            // Device" keeps its inner space.
            PushButtonData button = new PushButtonData(commandName.Trim(), commandName, assembly.Location, className);
            button.ToolTip = toolTip;
            button.LongDescription = longDescription;
            button.Image = image;
            button.LargeImage = largeImage;
            button.ToolTipImage = toolTipImage;

            splitButton.AddPushButton(button);
        }

        /// <summary>
        /// Caches the active UI document and the application from the running command; always
        /// returns 0.
        /// </summary>
        public int InitCommand(ExternalCommandData commandData)
        {
            uiDoc = commandData.Application.ActiveUIDocument;
            app = commandData.Application.Application;
            return 0;
        }

        public override DeviceProject CommandInsertDevice(ref bool validateSystems, CustomerData customerData)
        {
            // Each insertion starts a new session id and clears validateSystems before the pick.
            customerData.SessionGuid = Guid.NewGuid();
            validateSystems = false;

            DeviceProject proj = new DeviceProject();
            PluginDevice device = new PluginDevice();
            device.CustomerData = customerData;
            proj.Devices.Add(device);

            try
            {
                string prompt = "Select duct or bend where device will be connected";
                prompt += " or continue without data by pressing Esc button";
                // The pick's result is ignored. On Esc or an invalid selection the project is
                // still returned, holding one device with default values.
                BelviLix.Plugins.Revit.BL.BelviLixMgr.GetDataFromDuctOrBend(uiDoc,
                                       prompt, proj.Devices[0], customerData, false);
            }
            catch (ApplicationException appEx)
            {
                // ApplicationException is thrown again to the caller; any other exception also
                // leaves the method uncaught.
                throw appEx;
            }

            return proj;
        }
    }
}
