/*
 * Acts as both the Revit external application and the engine behind each command for air handling
 * units (AHUs). At startup it adds a split button to the ribbon with insert, validate and update
 * entries, which Revit binds to the command classes by their full type names. Each command first
 * runs a one-time updater check. It then builds or collects an AHU project from the Revit model,
 * hands that project to the connector module to round-trip through the dimensioning software, and
 * passes the result to base-class install or update routines. Two static fields, instance and
 * updateChecker, are shared by the startup object and the separate object that every command run
 * creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using BelviLix.Plugins;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.ViewModels;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.BL;
using BelviLix.Plugins.Zenrilix.ConnectionModule;
using UserControl = System.Windows.Controls.UserControl;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Drawing;
using System.ComponentModel;
using Properties = BelviLix.Plugins.Revit.ProUnit.Properties;

namespace ProUnitBelviLixPlugin.RevitApplication
{
  /// <summary>
  /// PluginApplication provides ExternalApplication implementation for plugin framework
  /// </summary>
  public class CustomerAhuPluginApplication : RevitAhuPluginApplication, IExternalApplication
  {
    #region Definitions

    /// <summary>
    /// These three constants are used as the internal button names when OnStartup adds the ribbon
    /// entries.
    /// </summary>
    public const string Revit_Command_Insert_AHU = "Insert ProUnit AHU";
    public const string Revit_Command_Validate_AHU = "Validate ProUnit AHU";
    public const string Revit_Command_Update_AHU = "Update ProUnit AHU";

    //customer data
    private const string CUSTOMER_NAME = "Zenrilix";

    //For Zenrilix
    private const string AHU_DIMENSIONING_SOFTWARE_NAME = "ProUnit";
    /// <summary>
    /// This logging configuration file name is passed to the base constructor together with
    /// PLUGIN_NAME.
    /// </summary>
    private const string LOGGING_CONGIGURATION_FILE_NAME = "BelviLix.Plugins.Revit.ProUnit.dll.log4net";

    private const string PLUGIN_NAME_POSTFIX = " BelviLix plugin for Revit";
    private const string PLUGIN_NAME = CUSTOMER_NAME + PLUGIN_NAME_POSTFIX;
    /// <summary>
    /// Has the same value as PLUGIN_NAME. It is used as the updater's plugin name and as the title
    /// of error dialogs shown from the constructor.
    /// </summary>
    private const string THIS_PLUGIN_NAME = CUSTOMER_NAME + PLUGIN_NAME_POSTFIX;
    private const string PLUGINS_REGISTRY_SUB_KEY = CUSTOMER_NAME;


    #endregion

    #region Declarations

    // Connection module provides AHU Dimensioning software specific features for user interface and handling the communication with the dimensioning software
    private ProUnitWebConnectorModule connectorModule;

    /// <summary>
    /// The constructor replaces this list with the types from AhuProject.GetKnownTypes() and then
    /// appends the types from BelviLixAhu. The combined list is passed both to the connector module
    /// and to the import routine.
    /// </summary>
    private List<Type> knownTypes = new List<Type>();

    // Reference to a plugin instance
    private static CustomerAhuPluginApplication instance;

    private static readonly object instanceLock = new object();

    /// <summary>
    /// Because this flag is static, it stays set across the new object that each command run
    /// creates. Once a check passes, no later command in the session runs the updater again.
    /// </summary>
    private static bool updateChecker = false;

    #endregion

    #region Constructors
    // Revit Addins use here a parameterless constructor which can not be forced using an interface
    /// <summary>
    /// Constructor
    /// </summary>
    public CustomerAhuPluginApplication()
        : base(PLUGIN_NAME, LOGGING_CONGIGURATION_FILE_NAME)
    {
      // If any step in this block throws, the error is shown and construction still completes, but
      // assignments after the failing step, including connectorModule, are not made.
      try
      {
        //File data can be overridden
        CustomerData = CustomerData.CreateCustomerData(
            CUSTOMER_NAME, PLUGIN_NAME, "ProUnitBelviLixPlugin", "ProUnitBelviLixPluginData", "ZenrilixMagi.cuix");
        CustomerData.RegistryFolder = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Zenrilix\ProUnit";
        CustomerData.Logo = Properties.Resources.logo;
        knownTypes = AhuProject.GetKnownTypes();
        knownTypes.AddRange(BelviLixAhu.GetKnownTypes());
        CustomerData.XMLDownloadUrl = "https://ahu-design.example/ProUnit/Tempfiles/";
        CustomerData.WebApplicationUrl = "https://ahu-design.example/ProUnit/CAD2015.aspx";
        // Derives the logout page by swapping the page name, so a URL ending in CAD2015.aspx
        // becomes the same path ending in Logout.aspx.
        CustomerData.LogOutAddress = CustomerData.WebApplicationUrl.Replace("CAD2015.aspx", "Logout.aspx");
        // This is the first session GUID. The insert override replaces it with a fresh one every
        // time a new unit is inserted.
        CustomerData.SessionGuid = Guid.NewGuid();

        //Module - exacts features for DimensioningSoftware
        connectorModule = new ProUnitWebConnectorModule(PluginName, knownTypes);

      }
      catch (Exception exception)
      {
        ShowException(exception, THIS_PLUGIN_NAME);
      }
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The updater program is expected beside the executing plugin assembly.
    /// </summary>
    private Updater updater = new Updater(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\PluginUpdater.exe",
                                      "mcrev",
                                      THIS_PLUGIN_NAME,
                                      CUSTOMER_NAME,
                                      true);

    /// <summary>
    /// Creates the object lazily under instanceLock. Because OnStartup stores itself in instance,
    /// this returns the startup object once Revit has loaded the application.
    /// </summary>
    public CustomerAhuPluginApplication Instance
    {
      get
      {
        lock (instanceLock)
        {
          if (instance == null)
          {
            instance = new CustomerAhuPluginApplication();
          }
        }
        return instance;
      }
    }

    #endregion Properties

    #region IExternalApplication Interface Implementation

    /// <summary>
    /// Method for initial setup at plugin startup
    /// </summary>
    public override Result OnStartup(UIControlledApplication application)
    {
      try
      {
        instance = this;

        //Init Revit ribbon UI with the plugin - does not change UI - nothing to update
        base.OnStartup(application);

        // Creates one split button on the plugin's ribbon panel. It uses the trimmed PluginName as
        // the internal name and PluginName as the label.
        RibbonPanel panel = GetPluginRibbonPanel(application);
        SplitButtonData splitbuttonData = new SplitButtonData(PluginName.Trim(), PluginName);
        SplitButton ahuUserControl = panel.AddItem(splitbuttonData) as SplitButton;

        // Revit loads each button's command class from this assembly by its full type name. Those
        // strings must match the classes in BelviLix.Plugins.Revit.ProUnit, or the button cannot
        // find its command.
        Assembly thisAssemblyPath = Assembly.GetExecutingAssembly();

        // Each resource image is wrapped in a new Bitmap because ToImageSource disposes the bitmap
        // it receives.
        AddPluginButton(thisAssemblyPath, ahuUserControl,
            Revit_Command_Insert_AHU,
            "BelviLix.Plugins.Revit.ProUnit.InsertAhu",
            ToImageSource(new System.Drawing.Bitmap(Properties.Resources.Insert32x32)),
            ToImageSource(new System.Drawing.Bitmap(Properties.Resources.Insert16x16)),
            "Insert Zenrilix air handling unit",
            "Insert Zenrilix air handling unit from Zenrilix's dimensioning software");

        AddPluginButton(thisAssemblyPath, ahuUserControl,
            Revit_Command_Validate_AHU,
            "BelviLix.Plugins.Revit.ProUnit.ValidateAhu",
            ToImageSource(new System.Drawing.Bitmap(Properties.Resources.Validate32x32)),
            ToImageSource(new System.Drawing.Bitmap(Properties.Resources.Validate16x16)),
            "Validate Zenrilix air handling unit",
            "Validate Zenrilix air handling unit with current dimensioning point");

        AddPluginButton(thisAssemblyPath,
            ahuUserControl,
            Revit_Command_Update_AHU,
            "BelviLix.Plugins.Revit.ProUnit.UpdateAhu",
            ToImageSource(new System.Drawing.Bitmap(Properties.Resources.Update32x32)),
            ToImageSource(new System.Drawing.Bitmap(Properties.Resources.Update16x16)),
            "Update Zenrilix air handling unit",
            "Update Zenrilix air handling unit from Zenrilix's dimensioning software");

      }
      catch (Exception exception)
      {
        ShowException(exception, PluginName);
        return Result.Failed;
      }

      return Result.Succeeded;
    }

    #endregion IExternalApplication Interface Implementation

    #region Methods

    #region Commands

    public void CommandInsertAhu()
    {
      try
      {
        // When Check returns a value above zero, the command stops and the flag stays false, so
        // the next command checks again.
        if (!updateChecker) //Only first round
        {
          if (updater.Check() > 0)
            return;
        }
        updateChecker = true;

        bool validateSystems = false;
        AhuProject projectIn = null;
        // projectIn stays null if the user cancels the selection, or if the new-project path
        // refuses the active document or view.
        ProjectSelection selectedProject = GetProject(ref validateSystems, ref projectIn);

        if (projectIn == null)
        {
          return;
        }

        // Starts at true. The connector module receives it by reference and may clear it or set it
        // to null to report that the user left the editor without a result.
        System.Nullable<bool> inEditor = new System.Nullable<bool>(true);

        AhuProject projectOut = connectorModule.LaunchDimensioningSoftware(projectIn,
                CustomerData, ConnectionMode.InsertAhu, ref inEditor, string.Empty,
                String.Empty, true, selectedProject);

        // Stops without a dialog when the editor was cancelled, or when nothing came back, or when
        // the returned project holds no AHUs.
        if (!inEditor.HasValue || !(inEditor.Value) || projectOut == null || (projectOut.Ahus == null || projectOut.Ahus.Count == 0))
        {
          return;
        }

        // validateSystems is false on both paths through GetProject shown here.
        ShowInstallDialog(validateSystems, CustomerData, projectOut, InstallViewMode.Insert);
      }
      catch (Exception exception)
      {
        ShowException(exception, CustomerData.GetApplicationNameVersion());
      }
    }

    public void CommandImportAhu()
    {
      try
      {
        if (!updateChecker) //Only first round
        {
          if (updater.Check() > 0)
            return;
        }
        updateChecker = true;

        // The known types are passed so the base import can handle every AHU and project type.
        base.CommandImportAhu(CustomerData, knownTypes);
      }
      catch (Exception exception)
      {
        ShowException(exception, CustomerData.GetApplicationNameVersion());
      }
    }

    public void CommandValidateAhu()
    {
      List<BaseBelviLixAhu> ahusToUpdate = null;
      try
      {
        if (!updateChecker) //Only first round
        {
          if (updater.Check() > 0)
            return;
        }
        updateChecker = true;

        // The base validation returns the AHUs that need updating. Only a non-empty list leads on
        // to the update round-trip.
        ahusToUpdate = CommandValidateAhu(CustomerData, true);

        if (ahusToUpdate != null && ahusToUpdate.Count > 0)
        {
          UpdateAhu(ahusToUpdate);
        }
      }
      catch (Exception exception)
      {
        ShowException(exception, CustomerData.GetApplicationNameVersion());
      }
    }

    public void CommandUpdateAhu()
    {
      try
      {
        if (!updateChecker) //Only first round
        {
          if (updater.Check() > 0)
            return;
        }
        updateChecker = true;

        // Passes no list, which leaves the base CommandUpdateAhu to decide which AHUs to update.
        UpdateAhu();
      }
      catch (Exception exception)
      {
        ShowException(exception, CustomerData.GetApplicationNameVersion());
      }
    }

    #region Inherited

    /// <summary>
    /// Checks the active document and view in this order before anything is created: family
    /// documents, the project browser, and elevation or section views are each refused with a
    /// message, and null is returned.
    /// </summary>
    public override AhuProject CommandInsertAhu(ref bool validateSystems, CustomerData customerData)
    {
      if (uiDoc.Document.IsFamilyDocument)
      {
        System.Windows.MessageBox.Show("Command is not allowed in family document.", customerData.GetApplicationNameVersion());
        return null;
      }

      if (uiDoc.ActiveView.ViewType == Autodesk.Revit.DB.ViewType.ProjectBrowser)
      {
        System.Windows.MessageBox.Show("Please select the floor plan view.", customerData.GetApplicationNameVersion());
        return null;
      }

      if (uiDoc.ActiveView.ViewType == Autodesk.Revit.DB.ViewType.Elevation ||
          uiDoc.ActiveView.ViewType == Autodesk.Revit.DB.ViewType.Section)
      {
        System.Windows.MessageBox.Show("This type of component cannot be placed in elevation or section view.", customerData.GetApplicationNameVersion());
        return null;
      }

      // Every insert starts a new session with its own GUID.
      customerData.SessionGuid = Guid.NewGuid();
      validateSystems = false;
      AhuProject projectOut = CreateAhuProject(customerData);
      try
      {
        // Fills airflows and pressure drops into the first AHU of the new project from the
        // ductwork the user picks. This assumes CreateAhuProject returns at least one AHU.
        // Pressing Esc continues without that data.
        BelviLixMgr.GetAirFlowsAndPressureDrops(uiDoc, "Select all ductworks for air handling unit and hit Finish button or continue without data by pressing Esc button", projectOut.Ahus[0], false);
      }
      catch (BelviLix.Plugins.ApplicationException exception)
      {
        // The exception goes up to CommandInsertAhu, whose handler shows it.
        throw exception;
      }

      return projectOut;
    }

    private void UpdateAhu(List<BaseBelviLixAhu> ahusToUpdate = null)
    {
      // Unlike inEditor in the insert path, this starts as null, so the code treats the editor
      // result as cancelled unless the connector module sets it to true.
      Nullable<bool> editerOut = null;
      AhuProject projectOut = CommandUpdateAhu(ahusToUpdate, CustomerData, true);

      // Opens the dimensioning software only when the base update step produced a project that has
      // AHUs.
      if (projectOut != null && projectOut.Ahus.Count > 0)
      {
        AhuProject projectIn = connectorModule.OpenDimensioningSoftware(projectOut, CustomerData, ConnectionMode.UpdateAhu, ref editerOut, string.Empty, string.Empty, true);

        if (!editerOut.HasValue || !(editerOut.Value) || projectIn == null || (projectIn.Ahus == null || projectIn.Ahus.Count == 0))
        {
          return;
        }

        // The post step receives both the project that was sent out and the project that came back
        // from the editor.
        CommandUpdateAhuPost(projectOut, projectIn, CustomerData);
      }
    }

    private System.Windows.Media.ImageSource ToImageSource(Bitmap bitmap)
    {
      // GetHbitmap creates a GDI bitmap handle. The WPF bitmap is built from that handle, and then
      // the handle is released with DeleteObject to avoid leaking GDI handles over repeated calls.
      IntPtr ip = bitmap.GetHbitmap();
      System.Windows.Media.ImageSource bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
              ip, IntPtr.Zero, System.Windows.Int32Rect.Empty,
              System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
      bitmap.Dispose();

      if (!DeleteObject(ip))
      {
        // Win32Exception with no arguments takes its error code from the last Win32 error, which
        // DeleteObject records because SetLastError is set.
        throw new Win32Exception();
      }

      return bitmapSource;
    }

    [DllImport("gdi32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool DeleteObject(IntPtr hObject);

    #endregion Inherited

    #endregion Commands

    #region Creators

    private ProjectSelection GetProject(ref bool validateSystems, ref AhuProject projectIn)
    {
      // New runs the insert checks and collects ductwork data, Existing builds a bare project
      // without reading the model, and Cancelled or any other value leaves projectIn as null.
      ProjectSelection selectedProject = connectorModule.AskProjectSelection();
      switch (selectedProject)
      {
        case ProjectSelection.New:
          projectIn = this.CommandInsertAhu(ref validateSystems, this.CustomerData);
          break;
        case ProjectSelection.Existing:
          projectIn = CreateAhuProject(CustomerData);
          break;
        case ProjectSelection.Cancelled:
        default:
          break;
      }
      return selectedProject;
    }

    #endregion Creators

    #endregion Methods

  }
}
