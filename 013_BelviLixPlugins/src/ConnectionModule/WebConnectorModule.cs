/*
 * Opens a dimensioning web application in a modal dialog, seeds it with values from an existing
 * AHU or device project, and turns the XML the dialog downloads into a new project. Both
 * OpenDimensioningSoftware overloads follow one path: take the first usable value of each property
 * from the input items, build the view model and its query-string address, show the dialog,
 * deserialize vm.DownloadingResults with the known types, attach customer data, let
 * ConfirmProjectFileSaving adjust the file name, then download the project's extra files.
 * ResetPassword and the stored connection mode are state that callers read after a call. A null
 * return means the dialog could not be shown, returned false, or produced no project.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.ViewModels;
using BelviLix.Plugins.ConnectionModule;
using BelviLix.Plugins.Models.Device;
using BelviLix.Plugins.UI;
using System.IO;

namespace BelviLix.Plugins.ConnectionModule
{
    public class WebConnectorModule
    {
        private List<Type> knownTypes;
        /// <summary>
        /// Set only by the AhuProject overload and read back through GetConnectionMode.
        /// </summary>
        private ConnectionMode connectionMode;
        private string dimensioningProgramName = string.Empty;

        public WebConnectorModule(string dimensioningProgramName, List<Type> knownTypes)
        {
            this.dimensioningProgramName = dimensioningProgramName;
            this.knownTypes = knownTypes;
        }

        /// <summary>
        /// Holds the dialog's ResetPassword flag from the most recent call whose dialog closed
        /// normally.
        /// </summary>
        public bool ResetPassword { get; set; }

        /// <summary>
        /// Returns null when the dialog throws a Win32Exception, returns false, or yields no
        /// deserializable project; otherwise returns the new project after its DXF files have been
        /// fetched.
        /// </summary>
        public virtual AhuProject OpenDimensioningSoftware(AhuProject projectIn, CustomerData customerData, ConnectionMode mode, out bool? retVal, string specialName = "", string specialValue = "", bool callerIsRevitPlugin = false)
        {
            // retVal starts as true, so if ShowDialog throws a Win32Exception the method returns
            // null with retVal still true.
            retVal = true;

            WebApplicationViewModel vm = new WebApplicationViewModel(customerData.ApplicationName, callerIsRevitPlugin);
            vm.SessionID = customerData.SessionGuid.ToString();
            // The dialog reads its result from XMLDownloadUrl followed by the session GUID and
            // ".xml", giving one result file per session.
            vm.DownloadUri = customerData.XMLDownloadUrl + customerData.SessionGuid.ToString() + ".xml";

            string AirFlowSupply_ls = string.Empty;
            string AirFlowExtract_ls = string.Empty;
            string PressureDropSupply_Pa = string.Empty;
            string PressureDropExtract_Pa = string.Empty;
            string PressureDropOutdoor_Pa = string.Empty;
            string PressureDropExhaust_Pa = string.Empty;
            // Each value comes from the first AHU whose property is neither empty nor "0"; later
            // AHUs are read only while the value is still empty or "0". Example: AirFlowSupply_ls
            // "0" on the first AHU and "500" on the second gives "500", and a third AHU's "700" is
            // ignored. With no input AHUs, all six values stay empty.
            if (projectIn != null && projectIn.Ahus != null && projectIn.Ahus.Count > 0)
            {
                foreach (PluginAhu ahu in projectIn.Ahus)
                {
                    if (AirFlowSupply_ls == "0" || 
                        AirFlowSupply_ls == string.Empty)
                    {
                        AirFlowSupply_ls = ahu.Properties.GetPropertyValue<string>("AirFlowSupply_ls", AirFlowSupply_ls);
                    }
                    if (AirFlowExtract_ls == "0" || 
                        AirFlowExtract_ls == string.Empty)
                    {
                        AirFlowExtract_ls = ahu.Properties.GetPropertyValue<string>("AirFlowExtract_ls", AirFlowExtract_ls);
                    }
                    if (PressureDropSupply_Pa == "0" || 
                        PressureDropSupply_Pa == string.Empty)
                    {
                        PressureDropSupply_Pa = ahu.Properties.GetPropertyValue<string>("PressureDropSupply_Pa", PressureDropSupply_Pa);
                    }
                    if (PressureDropExtract_Pa == "0" || 
                        PressureDropExtract_Pa == string.Empty)
                    {
                        PressureDropExtract_Pa = ahu.Properties.GetPropertyValue<string>("PressureDropExtract_Pa", PressureDropExtract_Pa);
                    }
                    if (PressureDropOutdoor_Pa == "0" || 
                        PressureDropOutdoor_Pa == string.Empty)
                    {
                        PressureDropOutdoor_Pa = ahu.Properties.GetPropertyValue<string>("PressureDropOutdoor_Pa", PressureDropOutdoor_Pa);
                    }
                    if (PressureDropExhaust_Pa == "0" ||
                       PressureDropExhaust_Pa == string.Empty)
                    {
                        PressureDropExhaust_Pa = ahu.Properties.GetPropertyValue<string>("PressureDropExhaust_Pa", PressureDropExhaust_Pa);
                    }
                }
            }
            vm.AirFlowSupply_ls = AirFlowSupply_ls;
            vm.AirFlowExtract_ls = AirFlowExtract_ls;
            vm.PressureDropSupply_Pa = PressureDropSupply_Pa;
            vm.PressureDropExtract_Pa = PressureDropExtract_Pa;
            vm.PressureDropOutdoor_Pa = PressureDropOutdoor_Pa;
            vm.PressureDropExhaust_Pa = PressureDropExhaust_Pa;
            vm.SpecialName = specialName;
            vm.SpecialValue = specialValue;

            // New posts action "new"; Update posts "open" with the first input AHU's parent and
            // own ids, so Update needs projectIn with at least one AHU. Any other mode leaves
            // PostAction, ProjectID and AhuID unset.
            if (mode == ConnectionMode.New)
            {
                vm.PostAction = "new";
            }
            else if (mode == ConnectionMode.Update)
            {
                vm.ProjectID = projectIn.Ahus[0].ParentID;
                vm.AhuID = projectIn.Ahus[0].ID;
                vm.PostAction = "open";
            }

            // Stored before the dialog, so GetConnectionMode reports this call's mode even when
            // the method later returns null.
            this.connectionMode = mode;

            // The post data bytes are decoded as UTF-8 and appended as a query string; when they
            // are empty, the bare WebApplicationUrl is used with no "?".
            string postData = System.Text.Encoding.UTF8.GetString(vm.GetPostData());
            if (string.IsNullOrEmpty(postData)) { vm.Address = customerData.WebApplicationUrl; }
            else { vm.Address = customerData.WebApplicationUrl + "?" + postData; }

            vm.LogOutAddress = customerData.LogOutAddress;

            WebApplicationView wavm = new WebApplicationView(vm);
            try
            {
                // ShowDialog blocks until the window closes; its result becomes retVal and the
                // window's ResetPassword flag is copied to this module.
                retVal = wavm.ShowDialog();
                this.ResetPassword = wavm.ResetPassword;
            }
            catch (Win32Exception e)
            {
                return null;
            }
            // Only the window is let go here; vm is still needed below for DownloadingResults.
            wavm.DataContext = null;
            wavm = null;
            // Only an explicit false stops here; a null dialog result goes on to deserialization.
            if (retVal == false) return null;

            // The downloaded XML is deserialized with the known types given to the constructor.
            AhuProject project = AhuProject.DeserializeAhusAndComponents(vm.DownloadingResults, knownTypes);
            if (project == null) return null;

            if (project != null)
            {
                // Each returned AHU takes its connection systems from the first input AHU when one
                // exists. It also gets the customer data on itself and its children, and takes its
                // Vendor from that data's Customer.
                foreach (PluginAhu ahu in project.Ahus)
                {
                    if (projectIn != null && projectIn.Ahus != null && projectIn.Ahus.Count > 0)
                    {
                        ahu.CopyConnectionSystems(projectIn.Ahus[0]);
                    }
                    ahu.CustomerData = customerData;
                    ahu.Childs.ForEach(child => child.CustomerData = customerData);
                    ahu.Vendor = ahu.CustomerData.Customer;
                }
            }

            foreach (PluginAhu ahu in project.Ahus)
            {
                ahu.CalculateDpMinMaxLimits();
            }

            // tempFileName starts as project.ID and only an override of ConfirmProjectFileSaving
            // can change it through the ref parameter. The base version returns 0 and leaves it as
            // it is.
            string tempFileName = project.ID;
            ConfirmProjectFileSaving(Path.GetFileName(project.ID), customerData, ref tempFileName);

            // Only when the input project has AHUs do the confirmed name become project.ID and
            // each AHU's ParentID; otherwise the deserialized ID stands.
            if (project != null && projectIn != null && projectIn.Ahus != null && projectIn.Ahus.Count > 0)
            {
                project.ID = tempFileName;
                foreach (PluginAhu ahu in project.Ahus)
                {
                    ahu.CopyConnectionSystems(projectIn.Ahus[0]);
                    ahu.CustomerData = customerData;
                    ahu.ParentID = tempFileName;
                    ahu.Childs.ForEach(child => child.CustomerData = customerData);
                }
            }

            // Runs synchronously once the project is final and fetches the DXF files from
            // XMLDownloadUrl into the application temp path. The project is returned whatever
            // RunDownload returns.
            DownLoadingAssistant dlAssistant = new DownLoadingAssistant();
            dlAssistant.DownloadUri = customerData.XMLDownloadUrl;
            dlAssistant.DownloadPath = Utils.GetApplicationTempPath(customerData.ApplicationName);
            dlAssistant.Project = project;
            dlAssistant.RunDownload();
            return project;
        }

        /// <summary>
        /// Device counterpart of the AHU overload: it seeds shape, size, air flow and sound values,
        /// picks the dialog by caller, and stamps the dialog's user code on each returned device.
        /// The mode argument plays no part here, and connectionMode is not updated.
        /// </summary>
        public virtual DeviceProject OpenDimensioningSoftware(DeviceProject projectIn, CustomerData customerData, ConnectionMode mode, out bool? retVal, string specialName = "", string specialValue = "", bool callerIsRevitPlugin = false)
        {
            retVal = true;

            DeviceWebApplicationViewModel vm = new DeviceWebApplicationViewModel(customerData.ApplicationName, callerIsRevitPlugin);
            vm.SessionID = customerData.SessionGuid.ToString();
            vm.DownloadUri = customerData.XMLDownloadUrl + customerData.SessionGuid.ToString() + ".xml";

            string ShapeID = string.Empty;
            string Diameter_mm = string.Empty;
            string Width_mm = string.Empty;
            string Height_mm = string.Empty;
            string AirFlow_ls = string.Empty;
            string Sound_dB = string.Empty;
            if (projectIn != null && projectIn.Devices != null && projectIn.Devices.Count > 0)
            {
                foreach (PluginDevice dev in projectIn.Devices)
                {
                    // The same first-usable-value rule as for AHUs applies: a field is read from
                    // the next device only while it is still empty or "0".
                    ShapeID = GetValueIfNotYetValid(ShapeID, "Shape_ID", dev);
                    Diameter_mm = GetValueIfNotYetValid(Diameter_mm, "Diameter_mm", dev);
                    Width_mm = GetValueIfNotYetValid(Width_mm, "Width_mm", dev);
                    Height_mm = GetValueIfNotYetValid(Height_mm, "Height_mm", dev);
                    AirFlow_ls = GetValueIfNotYetValid(AirFlow_ls, "AirFlow_ls", dev);
                    Sound_dB = GetValueIfNotYetValid(Sound_dB, "Sounds_dB", dev);
                }
            }
            vm.ShapeID = ShapeID;
            vm.Diameter_mm = Diameter_mm;
            vm.Width_mm = Width_mm;
            vm.Height_mm = Height_mm;
            vm.AirFlow_ls = AirFlow_ls;
            vm.Sound_dB = Sound_dB;

            vm.SpecialName = specialName;
            vm.SpecialValue = specialValue;

            string postData = System.Text.Encoding.UTF8.GetString(vm.GetPostData());
            if (string.IsNullOrEmpty(postData)) { vm.Address = customerData.WebApplicationUrl; }
            else { vm.Address = customerData.WebApplicationUrl + "?" + postData; }

            vm.LogOutAddress = customerData.LogOutAddress;

            // Revit callers get WebApplicationView; other callers get
            // WebApplicationWithUserCodeView, whose Continue button closes with true only after a
            // user code is entered. A Win32Exception from either returns null with retVal still
            // true.
            if (callerIsRevitPlugin)
            {
                WebApplicationView wavm = new WebApplicationView(vm);
                try
                {
                    retVal = wavm.ShowDialog();
                    this.ResetPassword = wavm.ResetPassword;
                }
                catch (Win32Exception e)
                {
                    return null;
                }
                wavm.DataContext = null;
                wavm = null;
            }
            else
            {
                WebApplicationWithUserCodeView wavm = new WebApplicationWithUserCodeView(vm);
                try
                {
                    retVal = wavm.ShowDialog();
                    this.ResetPassword = wavm.ResetPassword;
                }
                catch (Win32Exception e)
                {
                    return null;
                }
                wavm.DataContext = null;
                wavm = null;
            }
            // As in the AHU overload, only an explicit false result stops the call.
            if (retVal == false) return null;

            DeviceProject project = DeviceProject.DeserializeDevices(vm.DownloadingResults, knownTypes);
            if (project == null) return null;

            if (project != null)
            {
                foreach (PluginDevice dev in project.Devices)
                {
                    dev.CustomerData = customerData;
                    dev.UserCode = vm.UserCode;
                    // Every returned device takes its replaceable element and shape from the first
                    // input device, when one is given.
                    if (projectIn != null && projectIn.Devices != null && projectIn.Devices.Count > 0)
                    {
                        dev.ReplacableElement = projectIn.Devices[0].ReplacableElement;
                        dev.Properties.SetPropertyValue("Shape_ID", projectIn.Devices[0].Properties.GetPropertyValue<int>("Shape_ID"));
                    }
                }
            }

            string tempFileName = project.ID;
            ConfirmProjectFileSaving(Path.GetFileName(project.ID), customerData, ref tempFileName);

            // When input devices exist, the confirmed file name becomes project.ID; the devices
            // get their customer data again but no parent id change.
            if (project != null && projectIn != null && projectIn.Devices != null && projectIn.Devices.Count > 0)
            {
                project.ID = tempFileName;
                foreach (PluginDevice dev in project.Devices)
                {
                    dev.CustomerData = customerData;
                }
            }

            DownLoadingAssistantForDeviceProject dlAssistant = new DownLoadingAssistantForDeviceProject();
            dlAssistant.DownloadUri = customerData.XMLDownloadUrl;
            dlAssistant.DownloadPath = Utils.GetApplicationTempPath(customerData.ApplicationName);
            dlAssistant.Project = project;
            dlAssistant.RunDownload();
            return project;
        }

        /// <summary>
        /// Hook that receives the file-name part of the new project ID. The base version returns 0
        /// and leaves projectFile unchanged, so the ID is kept. Both overloads ignore the returned
        /// number.
        /// </summary>
        public virtual int ConfirmProjectFileSaving(string projectFileName, CustomerData customerData, ref string projectFile)
        {
            return 0;
        }

        /// <summary>
        /// Returns the mode stored by the last AhuProject call, or the enum's default before any
        /// such call.
        /// </summary>
        public ConnectionMode GetConnectionMode()
        {
            return connectionMode;
        }

        /// <summary>
        /// Returns value unchanged unless it is empty or "0". In that case the named property is
        /// read from the device, with value passed as the second argument. Example: ("0",
        /// "Width_mm", dev) with a width of "400" returns "400"; ("300", ...) returns "300" without
        /// reading dev.
        /// </summary>
        private string GetValueIfNotYetValid(string value, string valueName, PluginDevice pluginDevice)
        {
            if (value == "0" || value == string.Empty)
            {
                value = pluginDevice.Properties.GetPropertyValue<string>(valueName, value);
            }

            return value;
        }
    }
}
