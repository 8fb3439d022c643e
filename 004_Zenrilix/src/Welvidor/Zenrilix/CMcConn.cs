/*
 * Drives one session with an external web-based product selector and turns its output into Revit
 * content. initialize reads the service URLs from the registry, makes a random session id, asks
 * the web service for its version and creates a working folder. executeWebConfigurator starts the
 * selector with a URL carrying that id and waits for it to exit. getResultsFromConfigurator
 * downloads the session's XML and product-data files into the folder and checks them, and
 * createAndInstallFamilies builds families, places instances, fills their parameters and records
 * usage statistics. The calls must come in that order, since each reads fields the previous one
 * sets, and Dispose removes the working folder and flushes the statistics queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Web.Services;
using System.Net;
using System.Xml;
using System.Security.Cryptography;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.Revit.Exceptions;
using Welvidor;
using Welvidor.RevitCommonUtils;

namespace Welvidor.Zenrilix
{
  public partial class CMcConn : IDisposable
  {

    //configurator url
    private string m_configuratorResponceUrl;
    /// <summary>
    /// The selector page URL comes from the registry as is; the service URL is derived in
    /// readRegistry from the server name and the service path.
    /// </summary>
    private string m_configuratorUrl;
    private string m_configuratorServiceUrl;
    private string m_configuratorWebServiceServer;

    //session id
    private string m_sessionId;

    //web application version
    private string m_webServiceVersion;

    //file directory
    private string m_tempFolder;

    //file temp directory for testing
    private string m_testTempFolder;

    //file path
    private string m_xmlFilePath;
    /// <summary>
    /// initialize sets all four paths: the two files downloaded into the working folder, plus the
    /// data file and the family template folder that sit beside the plugin assembly.
    /// </summary>
    private string m_qpdFilePath;
    private string m_ddqFilePath;
    private string m_templatePath;

    //configurator install devices
    private bool m_installDevices;

    //local variables
    Autodesk.Revit.ApplicationServices.Application m_app;
    Document m_project;


    //plugin statistics
    private BelviLixPluginStatistics.BelviLixPluginStatistics m_DBPluginStats;

    /// <summary>
    /// Leaves the Revit application and document null; only the other constructor supplies them.
    /// Both constructors connect the statistics client, so it exists before any method records to
    /// it.
    /// </summary>
    public CMcConn()
    {
      m_app = null;
      m_project = null;

      this.m_configuratorResponceUrl = null;
      this.m_configuratorUrl = null;
      this.m_configuratorServiceUrl = null;
      this.m_configuratorWebServiceServer = null;
      this.m_sessionId = null;
      this.m_tempFolder = null;
      this.m_testTempFolder = null;
      m_xmlFilePath = null;
      m_qpdFilePath = null;
      m_ddqFilePath = null;
      m_templatePath = null;
      m_webServiceVersion = "";
      m_installDevices = false;
      initializeStatsDB();
    }

    public CMcConn(Autodesk.Revit.ApplicationServices.Application app, Document doc)
    {
      m_app = app;
      m_project = doc;

      this.m_configuratorResponceUrl = null;
      this.m_configuratorUrl = null;
      this.m_configuratorServiceUrl = null;
      this.m_configuratorWebServiceServer = null;
      this.m_sessionId = null;
      this.m_tempFolder = null;
      this.m_testTempFolder = null;
      m_xmlFilePath = null;
      m_qpdFilePath = null;
      m_ddqFilePath = null;
      m_templatePath = null;
      m_webServiceVersion = "";
      m_installDevices = false;
      initializeStatsDB();
    }

    /// <summary>
    /// Sets the paths, registry values, session id and version in that order, and stops at the
    /// first failure, each of which has already shown a message. The order matters because
    /// getWebAppVersionString uses the session id and the service URL that readRegistry builds.
    /// </summary>
    public bool initialize()
    {
      string dllFile, tempFile;
      Exception ex;

      ex = null;
      dllFile = Path.GetDirectoryName(this.GetType().Assembly.Location);
      m_templatePath = dllFile + "\\FamilyTemplates";
      m_ddqFilePath = dllFile + "\\MagiQpd.ddq";

      if (!readRegistry())
        return false;

      if (!buildSessionId())
        return false;

      if (!getWebAppVersionString())
        return false;

      // debug only
      m_testTempFolder = Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\" + "ProSelect";
      // If a ProSelect folder exists beside the assembly, it becomes the working folder and
      // m_testTempFolder stays set. getResultsFromConfigurator then skips the download and reads
      // the files already in that folder, and uninitialize leaves the folder in place.
      if (Directory.Exists(m_testTempFolder))
      {
        m_tempFolder = m_testTempFolder;
      }
      else
      {
        m_testTempFolder = null;
        try
        {
          // The base name of a fresh temporary file name, without its extension, names a new
          // folder under the temporary path, so each session gets its own folder.
          tempFile = Path.GetFileNameWithoutExtension(StaticUtils.getTempFileName());
          m_tempFolder = StaticUtils.getTempPath() + tempFile;
          Directory.CreateDirectory(m_tempFolder);
        }
        catch (Exception e)
        {
          ex = e;
          System.Windows.Forms.MessageBox.Show("Exception in CMcConn::initialize tempFolder:\n" + ex.Message, "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
      }

      // Both result files are named output, so a download replaces any earlier copies in the
      // folder.
      m_xmlFilePath = m_tempFolder + "\\output.xml";
      m_qpdFilePath = m_tempFolder + "\\output.qpd";

      return true;
    }

    /// <summary>
    /// Starts the selector program from the plugin folder and blocks in the hidden dialog until the
    /// program exits. For the call in CExtAddBeam, the arguments become: run /SwProSelectBeam
    /// "&lt;url&gt;" "&lt;title&gt;". The title is also the text the dialog matches window titles
    /// against. Returns false when the program can't be started and when it exits with code 0; any
    /// other exit code counts as success.
    /// </summary>
    public bool executeWebConfigurator(string configuratorName, string command, string url, string title)
    {
      Process webConfiguratorProcess = null;
      CFakeDialog fakeDialog = null;
      Exception ex;
      string dllFile;

      ex = null;
      webConfiguratorProcess = new Process();
      fakeDialog = new CFakeDialog();

      try
      {
        dllFile = Path.GetDirectoryName(this.GetType().Assembly.Location);
        webConfiguratorProcess.StartInfo.UseShellExecute = false;
        webConfiguratorProcess.StartInfo.FileName = dllFile + "\\" + configuratorName;
        webConfiguratorProcess.StartInfo.Arguments = "run /" + command + " \"" + url + "\" \"" + title + "\"";

        // Exited is raised only when EnableRaisingEvents is true, and that event is what closes
        // the dialog below.
        webConfiguratorProcess.EnableRaisingEvents = true;
        webConfiguratorProcess.Exited += new System.EventHandler(fakeDialog.configuratorExited);
        webConfiguratorProcess.Start();
      }
      catch (Exception e)
      {
        ex = e;
        System.Windows.Forms.MessageBox.Show("Process exception:\n" + ex.Message, "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
        webConfiguratorProcess.Dispose();
        fakeDialog.Dispose();
        return false;
      }

      fakeDialog.init(webConfiguratorProcess, configuratorName, title);
      fakeDialog.ShowDialog();
      fakeDialog.Dispose();

      int exitCode = webConfiguratorProcess.ExitCode;
      webConfiguratorProcess.Dispose();
      if (exitCode == 0)
        return false;
      else
        return true;
    }

    /// <summary>
    /// Downloads and checks the selector's output. With sessionUrl = response URL + session id, the
    /// two files are &lt;sessionUrl&gt;.xml and &lt;sessionUrl&gt;.qpd. An error or warning text in
    /// the XML is shown and returns false, as does a file with no Product element. ExportType "1"
    /// under Settings switches createAndInstallFamilies to one placement per Product element, and
    /// this method never clears that flag.
    /// </summary>
    public bool getResultsFromConfigurator()
    {
      Exception ex;
      WebClient webclient;
      WebException webEx;
      CXmlParser xmlParser;
      string sessionUrl, error, warning;
      

      ex = null;
      webclient = null;
      webEx = null;
      xmlParser = null;
      sessionUrl = null;
      error = String.Empty;
      warning = String.Empty;
      string settingsType;

      if (m_testTempFolder == null)
      {
        try
        {
          sessionUrl = m_configuratorResponceUrl + m_sessionId;

          using (webclient = new WebClient())
          {
            webclient.DownloadFile(sessionUrl + ".xml", m_xmlFilePath);
            webclient.DownloadFile(sessionUrl + ".qpd", m_qpdFilePath);
          }
        }
        catch (WebException e)
        {
          webEx = e;
          // A server message containing "Not Found" is reported as no exported products rather
          // than as a connection error.
          if (webEx.Message.Contains("Not Found"))
            System.Windows.Forms.MessageBox.Show("No products were exported", "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
          else 
            System.Windows.Forms.MessageBox.Show("Connection error:\n" + webEx.Message, "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        catch (Exception e)
        {
          ex = e;
          System.Windows.Forms.MessageBox.Show("Exception in CMcConn::getResultsFromConfigurator:\n" + ex.Message, "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
      }

      xmlParser = new CXmlParser();
      using (var parser = xmlParser)
      {
        if (!parser.openXmlForRead(m_xmlFilePath))
        {
          System.Windows.Forms.MessageBox.Show("There are no products selected for the export", "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }

        error = string.Empty;
        warning = string.Empty;

        // An error text stops the import before the warning is read; a warning text stops it as
        // well.
        parser.queryStringValue("//error", ref error);
        if (error != string.Empty)
        {
          System.Windows.Forms.MessageBox.Show(error, "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }

        parser.queryStringValue("//warning", ref warning);
        if (warning != string.Empty)
        {
          System.Windows.Forms.MessageBox.Show(warning, "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }

        if (parser.navigatorToElement("//Product") == null)
        {
          System.Windows.Forms.MessageBox.Show("There are no products selected for the export", "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }

        settingsType = "";
        // The attribute is compared as text, so only exactly "1" enables device placement.
        if (parser.queryStringValue("//Settings/@ExportType", ref settingsType) && settingsType.Equals("1"))
          m_installDevices = true;

        return true;
      }
    }

    /// <summary>
    /// Creates the family of each exported product and installs it. Consecutive Product elements
    /// with the same ProductCode are one product: its family is created once from the first of
    /// them, and setInstanceParameters reads the values of the whole group. With ExportType "1"
    /// (m_installDevices) each Product element is one device, placed at one picked point;
    /// otherwise the product is placed at picked points until the user cancels. Stops, after a
    /// message, at the first product whose family can't be created.
    /// </summary>
    public bool createAndInstallFamilies(UIDocument uiDoc, Autodesk.Revit.ApplicationServices.Application app)
    {
      CXmlParser xmlParser = new CXmlParser();
      using (var parser = xmlParser)
      {
        if (!parser.openXmlForRead(m_xmlFilePath))
        {
          System.Windows.Forms.MessageBox.Show("There are no products selected for the export", "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }

        // Every transaction of the import is gathered in one group, which Assimilate merges into
        // one undo step. The failure paths assimilate too, so products placed before a failure are
        // kept.
        TransactionGroup group = new TransactionGroup(uiDoc.Document, "Add beam");
        group.Start();
        string previousCode = null;
        foreach (System.Xml.XPath.XPathNavigator product in parser.navigator.Select("//Product"))
        {
          string productCode = product.GetAttribute("ProductCode", "");
          // Only neighbours are compared: codes A, A, B, A create families for A, then B, then A
          // again.
          if (productCode == previousCode)
            continue;
          previousCode = productCode;

          Stream familyXml = new MemoryStream();
          if (!createXmlForFamilyCreator(product, ref familyXml))
          {
            group.Assimilate();
            return false;
          }

          FamilySymbol symbol = null;
          using (CPluginFamilyCreator familyCreator = new CPluginFamilyCreator(app, uiDoc.Document, familyXml))
            symbol = familyCreator.CreateFamily();
          if (symbol == null)
          {
            System.Windows.Forms.MessageBox.Show("Family creation failed", "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
            group.Assimilate();
            return false;
          }

          CInstanceCreator instanceCreator = new CInstanceCreator(app, uiDoc, symbol);
          List<Element> instances = new List<Element>();
          if (m_installDevices)
          {
            // A copy of the navigator walks the group, so product stays on the group's first
            // element for setInstanceParameters and the statistics. The walk stops at an element
            // with another code or at the last Product sibling. For three consecutive A elements,
            // placeInstances(true) runs three times.
            System.Xml.XPath.XPathNavigator device = product.CreateNavigator();
            do
              instances.AddRange(instanceCreator.placeInstances(true));
            while (device.MoveToNext("Product", "") && device.GetAttribute("ProductCode", "") == productCode);
          }
          else
            instances = instanceCreator.placeInstances();

          // Parameters are written in a transaction of their own after placement, inside the
          // group, starting from the group's first Product element.
          using (Transaction transaction = new Transaction(uiDoc.Document, "Set instance parameters"))
          {
            transaction.Start();
            foreach (Element instance in instances)
              setInstanceParameters(instance, product);
            transaction.Commit();
          }

          // Records one statistics entry per product group, with the ProductKey of the group's
          // first element as the variant code.
          addInsertStats(uiDoc, productCode, product.GetAttribute("ProductKey", ""));
        }
        group.Assimilate();
        return true;
      }
    }

    public string configuratorResponceUrl
    {
      get { return m_configuratorResponceUrl; }
    }

    public string configuratorUrl
    {
      get { return m_configuratorUrl; }
    }

    /// <summary>
    /// Re-reads the registry on every access; a failed read shows a message and yields null.
    /// </summary>
    public string serverUrl
    {
      get
      {
        if (!readRegistry())
          return null;
        return m_configuratorWebServiceServer;
      }
    }

    public string sessionId
    {
      get { return m_sessionId; }
    }

    public string webServiceVersion
    {
      get { return m_webServiceVersion; }
    }

    /// <summary>
    /// Builds the small CreateFamily document that CPluginFamilyCreator reads: the product class,
    /// the ProductKey as ProductID, both data file paths, the template folder and the application
    /// name. The class name CoolingbeamType is rewritten to CoolingBeamType, and other names pass
    /// unchanged. Values are inserted only when createXmlFile succeeds, and only a failed save
    /// makes this method return false.
    /// </summary>
    private bool createXmlForFamilyCreator(System.Xml.XPath.XPathNavigator navigator, ref Stream familyXml)
    {
      CXmlParser xmlParser = null;
      string qpdClassName = null;

      qpdClassName = navigator.GetAttribute("QPDClassName", "");
      if (qpdClassName.Equals("CoolingbeamType"))
        qpdClassName = "CoolingBeamType";

      string productId = navigator.GetAttribute("ProductKey", "");

      xmlParser = new CXmlParser();
      using (var parser = xmlParser)
      {
        if (parser.createXmlFile("CreateFamily"))
        {
          parser.insertStringValue("QPDClass/Name", qpdClassName);
          parser.insertStringValue("ProductID", productId);
          parser.insertStringValue("QPD/Filename", m_qpdFilePath);
          parser.insertStringValue("DDQ/Filename", m_ddqFilePath);
          parser.insertStringValue("TemplateFolder", m_templatePath);
          parser.insertStringValue("Application/Name", "ProSelect");
        }

        if (!parser.saveXmlStream(familyXml))
        {
          System.Windows.Forms.MessageBox.Show("Can't save XML stream:\n" + parser.errorDesc(), "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
          return true;
      }
    }

    /// <summary>
    /// Deletes the working folder and its contents unless it is the ProSelect folder beside the
    /// assembly, then flushes the statistics queue. An IOException from the deletion is swallowed
    /// and also skips the flush; other exceptions propagate out of Dispose.
    /// </summary>
    private void uninitialize()
    {
      try
      {
        if (m_tempFolder != null && !m_tempFolder.Equals(m_testTempFolder))
        {
          Directory.Delete(m_tempFolder, true);
        }
        closeStatsDB();
      }
      catch (IOException)
      {
      }
    }

    /// <summary>
    /// All four values must be present. The || chain stops at the first missing one, and a single
    /// message covers every case.
    /// </summary>
    private bool readRegistry()
    {
      string configuratorWebServicePath = null;

      configuratorWebServicePath = "";
      if (!StaticUtils.readStringFromRegistry("HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenrilix\\ProSelect\\General\\Settings", "ConfiguratorResponseUrl", ref m_configuratorResponceUrl) ||
          !StaticUtils.readStringFromRegistry("HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenrilix\\ProSelect\\General\\Settings", "ConfiguratorUrl", ref m_configuratorUrl) ||
          !StaticUtils.readStringFromRegistry("HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenrilix\\ProSelect\\General\\Settings", "ConfiguratorWebServicePath", ref configuratorWebServicePath) ||
          !StaticUtils.readStringFromRegistry("HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenrilix\\ProSelect\\General\\Settings", "ConfiguratorWebServiceServer", ref m_configuratorWebServiceServer))
      {
        System.Windows.Forms.MessageBox.Show("Can not find registry settings. Please, try to reinstall ProSelect Revit plugin.", "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }

      configuratorWebServicePath = "http://" + m_configuratorWebServiceServer + configuratorWebServicePath;
      m_configuratorServiceUrl = configuratorWebServicePath.Remove(configuratorWebServicePath.IndexOf("/GetV"));

      return true;
    }

    /// <summary>
    /// 16 bytes from the cryptographic generator become 32 uppercase hex digits: BitConverter
    /// writes the bytes 0A FF as "0A-FF", and removing the dashes leaves "0AFF". The "r" prefix
    /// makes the id 33 characters long.
    /// </summary>
    private bool buildSessionId()
    {
      Exception ex;
      string uniqueSymbols;
      Byte[] randomBytes;

      ex = null;
      randomBytes = null;

      uniqueSymbols = "";

      try
      {
        randomBytes = new Byte[16];
        using (RandomNumberGenerator randomGenerator = RandomNumberGenerator.Create())
          randomGenerator.GetBytes(randomBytes);
        uniqueSymbols = System.BitConverter.ToString(randomBytes);
        uniqueSymbols = uniqueSymbols.Replace("-", null);
      }
      catch (Exception e)
      {
        ex = e;
        System.Windows.Forms.MessageBox.Show(ex.Message, "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }

      m_sessionId = "r" + uniqueSymbols;
      return true;
    }

    /// <summary>
    /// Asks the selector's web service (XMLConnection at m_configuratorServiceUrl) for its
    /// version, which the selector's window title shows. False, after a message, when the service
    /// can't be reached or answers with a fault.
    /// </summary>
    private bool getWebAppVersionString()
    {
      try
      {
        using (XMLConnection connection = new XMLConnection())
        {
          connection.Url = m_configuratorServiceUrl;
          // The session id is passed along, so buildSessionId must have run before this call.
          m_webServiceVersion = connection.GetVersionString(m_sessionId, "", "");
        }
      }
      catch (Exception e)
      {
        System.Windows.Forms.MessageBox.Show("Can not connect to ProSelect web service:\n" + e.Message, "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reads the values of the product group that starts at navigator. The loop moves over the
    /// following Product siblings while their ProductCode matches, and each pass overwrites every
    /// value, so the last element of the group wins: with QvSetLs 10 and then 20, 20 is written.
    /// Only values above zero are written, each with its display unit, and the cooling and heating
    /// pressure drops each fill two parameters. A Revit InvalidOperationException from any setValue
    /// is swallowed and skips the remaining parameters of that instance. Needs the caller's open
    /// transaction.
    /// </summary>
    private void setInstanceParameters(Element e, System.Xml.XPath.XPathNavigator navigator)
    {
      double qvSetLs;
      double supply_air_QvSetLs;
      double supply_air_DpSetPa;
      double cooling_power_W;
      double cooling_flow_ls;
      double cooling_DpSetPa;
      double heating_power_W;
      double heating_flow_ls;
      double heating_DpSetPa;
      System.Xml.XPath.XPathNavigator tmpNav;
      string productCode;

      tmpNav = null;

      CElementParameters elParams = null;
      try
      {
        qvSetLs = 0.0;
        supply_air_QvSetLs = 0.0;
        cooling_power_W = 0.0;
        heating_power_W = 0.0;
        cooling_flow_ls = 0.0;
        heating_flow_ls = 0.0;
        supply_air_DpSetPa = 0.0;
        cooling_DpSetPa = 0.0;
        heating_DpSetPa = 0.0;

        productCode = navigator.GetAttribute("ProductCode", "");
        tmpNav = navigator.CreateNavigator();
        while (tmpNav.GetAttribute("ProductCode", "") == productCode)
        {
          //VOLUMFLOW
          qvSetLs = StaticUtils.StringToDouble(tmpNav.GetAttribute("QvSetLs", ""));
          supply_air_QvSetLs = StaticUtils.StringToDouble(tmpNav.GetAttribute("supply_air_QvSetLs", ""));
          //SUPPLY_PRESSURE_DROP
          supply_air_DpSetPa = StaticUtils.StringToDouble(tmpNav.GetAttribute("supply_air_DpSetPa", ""));

          //COOLINGCAPACITY
          cooling_power_W = StaticUtils.StringToDouble(tmpNav.GetAttribute("cooling_power_W", ""));
          //WATERFLOW_C
          cooling_flow_ls = StaticUtils.StringToDouble(tmpNav.GetAttribute("cooling_flow_ls", ""));
          //WATERPD_C
          cooling_DpSetPa = StaticUtils.StringToDouble(tmpNav.GetAttribute("cooling_DpSetPa", ""));

          //HEATINGCAPACITY
          heating_power_W = StaticUtils.StringToDouble(tmpNav.GetAttribute("heating_power_W", ""));
          //WATERFLOW_H
          heating_flow_ls = StaticUtils.StringToDouble(tmpNav.GetAttribute("heating_flow_ls", ""));
          //WATERPD_H
          heating_DpSetPa = StaticUtils.StringToDouble(tmpNav.GetAttribute("heating_DpSetPa", ""));

          // MoveToNext leaves tmpNav where it was when it fails, so without this break the last
          // element would be read again forever.
          if (!tmpNav.MoveToNext("Product",""))
            break;
        }
        using (elParams = new CElementParameters(e))
        {
          if (qvSetLs > 0.0)
            elParams.setValue(BuiltInParameter.RBS_DUCT_FLOW_PARAM, qvSetLs, DisplayUnitType.DUT_LITERS_PER_SECOND);
          if (supply_air_QvSetLs > 0.0)
            elParams.setValue(CSharedParamId.SUPPLY_FLOW, supply_air_QvSetLs, DisplayUnitType.DUT_LITERS_PER_SECOND);
          if (cooling_power_W > 0.0)
            elParams.setValue(CSharedParamId.COOLING_LOAD, cooling_power_W, DisplayUnitType.DUT_WATTS);
          if (heating_power_W > 0.0)
            elParams.setValue(CSharedParamId.HEATING_LOAD, heating_power_W, DisplayUnitType.DUT_WATTS);
          if (cooling_flow_ls > 0.0)
            elParams.setValue(CSharedParamId.COOLING_FLOW, cooling_flow_ls, DisplayUnitType.DUT_LITERS_PER_SECOND);
          if (heating_flow_ls > 0.0)
            elParams.setValue(CSharedParamId.HEATING_FLOW, heating_flow_ls, DisplayUnitType.DUT_LITERS_PER_SECOND);
          if (supply_air_DpSetPa > 0.0)
            elParams.setValue(CSharedParamId.SUPPLIED_AIR_TOTAL_PRESSURE, supply_air_DpSetPa, DisplayUnitType.DUT_PASCALS);
          if (cooling_DpSetPa > 0.0) 
          {
            elParams.setValue(CSharedParamId.COOLING_TOTAL_PRESSURE, cooling_DpSetPa, DisplayUnitType.DUT_PASCALS);
            elParams.setValue(CSharedParamId.COOLING_DIFFERENTIAL_PRESSURE, cooling_DpSetPa, DisplayUnitType.DUT_PASCALS);
          }
          if (heating_DpSetPa > 0.0)
          {
            elParams.setValue(CSharedParamId.HEATING_DIFFERENTIAL_PRESSURE, heating_DpSetPa, DisplayUnitType.DUT_PASCALS);
            elParams.setValue(CSharedParamId.HEATING_TOTAL_PRESSURE, heating_DpSetPa, DisplayUnitType.DUT_PASCALS);
          }
        }
      }
      catch (Autodesk.Revit.Exceptions.InvalidOperationException)
      {
      }
    }

    /// <summary>
    /// Connects to the production telemetry server; called from both constructors.
    /// </summary>
    private void initializeStatsDB()
    {
      m_DBPluginStats = new BelviLixPluginStatistics.BelviLixPluginStatistics();
      m_DBPluginStats.Initialize(BelviLixPluginStatistics.TelemetryServer.Production);
    }

    private void addInsertStats(UIDocument uiDoc, string productCode, string productVariantCode)
    {
      BelviLixPluginStatistics.PluginStats pluginStats = new BelviLixPluginStatistics.PluginStats();

      pluginStats.ManufacturerName = "Zenrilix";
      pluginStats.Platform = "Revit";
      pluginStats.PluginName = "ProSelect Revit Plugin";
      pluginStats.PlatformVersion = uiDoc.Application.Application.VersionNumber;
      pluginStats.PluginVersion = StaticUtils.getPluginVersion(this);
      pluginStats.ProductCode = productCode;
      pluginStats.VariantCode = productVariantCode;

      m_DBPluginStats.AddInsertStats(pluginStats);
    }

    /// <summary>
    /// Sends any queued records; called only from uninitialize.
    /// </summary>
    private void closeStatsDB()
    {
      m_DBPluginStats.FlushQueue();
    }

    /// <summary>
    /// Only explicit disposal cleans up; with disposing false, nothing happens.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
        uninitialize();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
