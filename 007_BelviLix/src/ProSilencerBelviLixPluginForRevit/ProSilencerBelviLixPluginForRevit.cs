/*
 * Revit plugin application that adds a ribbon button for the insert command and carries out the
 * insert flow. The constructor fills in the customer data, registry location, web addresses and a
 * fresh session GUID. It also merges the known project and device types and passes them to the web
 * connector module. OnStartup makes the loaded object the shared instance and adds the button,
 * converting the resource bitmaps to WPF images. CommandInsertDevice checks for updates, creates a
 * project through the base class and opens the dimensioning software through the connector in
 * insert mode. It then installs each device that comes back into the Revit document.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using BelviLix.Plugins;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Revit;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Interop;
using System.Windows;
using System.Runtime.InteropServices;
using BelviLix.Plugins.Models.Device;
using System.Drawing;
using BelviLix.Plugins.ViewModels;
using System.Windows.Media;
using BelviLix.Plugins.Zenrilix.ConnectionModule;

namespace ProSilencerBelviLixPluginForRevit
{
    public class ProSilencerBelviLixPluginForRevit : RevitDevicePluginApplication, IExternalApplication
    {
        /******************************************/
        /* Ribbon bar command settings settings    */
        /******************************************/

        //Add here all Revit commands
        /// <summary>
        /// Device insert dialog
        /// </summary>
        public const string Revit_Command_Insert_Device = "Insert ProSilencer";

        /// <summary>
        /// Set at the end of the constructor's try block; if an earlier step throws, it stays null
        /// and the insert routine's call fails inside its own catch.
        /// </summary>
        private ProSilencerWebConnectorModule connectorModule;

        /******************************************/
        /* Job order customer settings            */
        /******************************************/

        private const string CustomerName = "Zenrilix";

        private const string AhuDimensioningSoftwareName = "ProSilencer";
        private const string PluginLoggingConfigurationFileName = "BelviLix.Plugins.AutoCAD.ProSilencer.dll.log4net";
        private const string PluginNamePostfix = " BelviLix plugin for Revit";
        private const string ThisPluginName = "ProSilencer" + PluginNamePostfix;
        private const string PluginsRegistrySubKey = "ProSilencer";

        /// <summary>
        /// Frees the GDI bitmap handle that ToImageSource gets from GetHbitmap; SetLastError lets
        /// the Win32Exception report the failure code.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);        

        /// <summary>
        /// Set by OnStartup to the object Revit loads, or created lazily by the Instance getter.
        /// </summary>
        private static ProSilencerBelviLixPluginForRevit instance;
        private static readonly object instanceLock = new object();
        private List<Type> knownTypes = new List<Type>();
        /// <summary>
        /// The updater executable is expected in the same folder as this assembly.
        /// </summary>
        private Updater updater = new Updater(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\PluginUpdater.exe", "mcrev", ThisPluginName, "ProSilencer", true);

        public ProSilencerBelviLixPluginForRevit() : base(ThisPluginName, PluginLoggingConfigurationFileName)
        {
            // Errors are shown instead of rethrown, so construction always completes, though
            // fields after the failing step stay unset.
            try
            {
                CustomerData = CustomerData.CreateCustomerData(CustomerName, ThisPluginName, "ProSilencerBelviLixPlugin", "ProSilencerBelviLixPluginData", "ZenrilixProSilencerMagi.cuix");
                CustomerData.RegistryFolder = @"HKEY_LOCAL_MACHINE\SOFTWARE\Zenrilix";
                knownTypes = DeviceProject.GetKnownTypes();
                knownTypes.AddRange(BelviLixDevice.GetKnownTypes());

                //set customer specific settings
                CustomerData.XMLDownloadUrl = "http://dimensioning.example/Silencer/TempFiles/";
                CustomerData.WebApplicationUrl = "http://dimensioning.example/Silencer/PluginRevit.aspx";
                // The logout address reuses the web application address with only the page name
                // swapped, so both share host and folder.
                CustomerData.LogOutAddress = CustomerData.WebApplicationUrl.Replace(@"PluginRevit.aspx", @"Logout.aspx");
                // Because InsertDevice builds a new object on every run, each command run gets its
                // own session GUID.
                CustomerData.SessionGuid = Guid.NewGuid();

                this.connectorModule = new ProSilencerWebConnectorModule(ThisPluginName, this.knownTypes);
            }
            catch (Exception ex)
            {
                ShowException(ex, ThisPluginName);
            }
        }

        /// <summary>
        /// Get singleton instance
        /// </summary>
        public ProSilencerBelviLixPluginForRevit Instance
        {
            get
            {
                // The lock stops two callers from each creating an instance; OnStartup assigns the
                // field without taking it.
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new ProSilencerBelviLixPluginForRevit();
                    }
                }

                return instance;
            }
        }

        public override Result OnStartup(UIControlledApplication application)
        {
            try
            {
                // Registers the Revit-loaded object so the Instance getter returns it instead of
                // building a second one.
                instance = this;
                base.OnStartup(application);

                //Add ribbon bar UI insert command
                RibbonPanel ribbonPanel = this.GetPluginRibbonPanel(application);

                Assembly Assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Both bitmaps are disposed as soon as the images have been created from them.
                using (Bitmap largeBitmap = new Bitmap(BelviLix.Plugins.Revit.ProSilencer.Properties.Resources.ProSilencerInsert32x32))
                using (Bitmap smallBitmap = new Bitmap(BelviLix.Plugins.Revit.ProSilencer.Properties.Resources.ProSilencerInsert16x16))
                {
                    // The class name string must match the full name of the InsertDevice command
                    // class, or Revit cannot run the button.
                    this.AddPluginButton(Assembly, ribbonPanel, Revit_Command_Insert_Device, "BelviLix.Plugins.Revit.ProSilencer.InsertDevice",
                        ToImageSource(largeBitmap),
                        ToImageSource(smallBitmap), "Insert Zenrilix silencer", "Insert Zenrilix silencer from Zenrilix's dimensioning software");
                }
            }
            catch (Exception ex)
            {
                ShowException(ex, this.PluginName);
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        public void CommandInsertDevice()
        {
            try
            {
                // Any positive result from the update check ends the insert; zero or a negative
                // value lets it continue.
                if (this.updater.Check() > 0)
                {
                    return;
                }

                //Create device
                bool InsertResult = false;
                DeviceProject Project = base.CommandInsertDevice(ref InsertResult, CustomerData);

                //Insert BelviLix device connection
                bool? result = true;
                // The web dialog sets result to false or null when the user cancels or fails.
                DeviceProject project = connectorModule.OpenDimensioningSoftware(Project, CustomerData, ConnectionMode.Insert, out result);

                // For example, a cancelled dialog (null or false) or a returned project with an
                // empty device list ends here with nothing inserted.
                if (result == null || !result.Value || project == null || project.Devices == null || project.Devices.Count == 0)
                {
                    return;
                }

                // Each device is cast to BaseBelviLixDevice; a device of another type throws, and
                // the catch skips all devices after it.
                foreach (var device in project.Devices)
                {
                    ((BaseBelviLixDevice)device).AddRevitCommandData(this.uiDoc, this.app);
                    //Install BelviLix product
                    this.InstallProduct(device);
                }
            }
            catch (Exception ex)
            {
                // The error is shown here and not rethrown, so the calling command still reports
                // success.
                ShowException(ex, this.CustomerData.GetApplicationNameVersion());
            }
        }

        private ImageSource ToImageSource(Bitmap bitmap)
        {
            // GetHbitmap creates a new GDI handle that the caller owns, so it is released as soon
            // as the image source has been built.
            IntPtr ip = bitmap.GetHbitmap();
            ImageSource bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            if (!DeleteObject(ip))
                throw new System.ComponentModel.Win32Exception();

            return bitmapSource;
        }
    }
}
