/*
 * Holds the state of one import and provides its steps, which the command calls in order: check
 * the active view, ask for a level and zip path, extract the zip and locate its files, then read
 * Project.xml into m_project. Each step returns false after telling the user what went wrong, and
 * fields set by one step are the inputs of the next. Levels are handled by element id integers,
 * listed for the dialog by getLevels and matched again by getLevelForInstance. The constructor
 * also prepares a statistics handler that addInsertStats uses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils;
using BelviLixPluginStatistics;

namespace Welvidor.Braritec
{
  public partial class CMcConn : IDisposable
  {
    private UIDocument m_uiDoc = null;
    private Autodesk.Revit.ApplicationServices.Application m_app = null;

    private string m_zipFilePath;
    /// <summary>
    /// Extraction folder for this import. After SelectImportFile it ends with a backslash so file
    /// names can be appended directly.
    /// </summary>
    private string m_extractZipPath;
    /// <summary>
    /// Temp root shared by every import, with each import extracting into its own subfolder.
    /// </summary>
    private string m_tempPath;
    /// <summary>
    /// Null until DeserializeXmlFile succeeds.
    /// </summary>
    private XmlProject m_project;
    private string m_xmlFile;
    private string m_magiQpdFile;
    private string m_braritecFile;
    private string m_templateFolder;
    private TransactionGroup m_transactionGroup = null;
    /// <summary>
    /// Integer value of the chosen Level's element id, copied from the dialog.
    /// </summary>
    private int m_selectedLevelId;

    #region IDisposable implementation
    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion

    #region db stats

    private BelviLixPluginStatistics.BelviLixPluginStatistics m_DBPluginStats = null;

    #endregion

    public CMcConn(Autodesk.Revit.ApplicationServices.Application app, UIDocument uiDoc) {
      m_app = app;
      m_uiDoc = uiDoc;
      m_zipFilePath = "";
      m_extractZipPath = "";
      m_xmlFile = "";
      m_magiQpdFile = "";
      m_braritecFile = "";
      m_tempPath = "";
      // Folder named FamilyTemplates next to the loaded assembly.
      m_templateFolder = Path.GetDirectoryName(this.GetType().Assembly.Location) + @"\FamilyTemplates";
      initializeStatsDB();
    }

    public bool SelectImportFile() {
      // hae tempfolder
      m_tempPath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\Braritec\Braritec Revit Plugin\temp\";
      string l_extractPath;
      Guid m_g = Guid.NewGuid();
      // A new GUID folder per run keeps extractions apart. ExtractToDirectory throws if a
      // destination file already exists, and a fresh folder avoids that. Errors from a corrupt or
      // missing zip are not caught here and reach the command's catch.
      l_extractPath = m_tempPath + m_g.ToString();
      m_extractZipPath = l_extractPath;
      // create base folder if not exists
      if (!Directory.Exists(l_extractPath))
      {
        // CreateDirectory also creates any missing parent folders of the temp root.
        Directory.CreateDirectory(m_extractZipPath);
      }
      // extract zip file to designated folder
      ZipFile.ExtractToDirectory(m_zipFilePath, m_extractZipPath);

      // save project file folder path to registry
      StaticUtils.writeStringToRegistry(@"HKEY_CURRENT_USER\Software\Braritec\Braritec Revit plugin\General\Settings", "ProjectFilePath", Path.GetDirectoryName(m_zipFilePath) + "\\");

      string l_path;
      // Example: temp\<guid> becomes temp\<guid>\, so the XML path becomes
      // temp\<guid>\Project.xml.
      l_path = m_extractZipPath + @"\";
      m_extractZipPath = l_path;

      m_xmlFile = l_path + @"Project.xml";
      m_magiQpdFile = m_extractZipPath + "Magiqpd.ddq";
      m_braritecFile = m_extractZipPath + "Braritec.qpd";
      // The zip is accepted only when all three files are present. The zip's folder is already
      // saved to the registry above, even when this check fails.
      if (File.Exists(m_xmlFile) && File.Exists(m_magiQpdFile) && File.Exists(m_braritecFile))
        return true;
      else {
        MessageBox.Show("File is not recognized, please use Braritec project file (zip).", "Braritec Revit Plugin" + " " + "2017.5.1", MessageBoxButtons.OK);
        return false;
      }

    }

    public bool DeserializeXmlFile()
    {
      try 
      {
        // Any failure, including a missing file or malformed XML, is caught, journaled and
        // returned as false, which leaves m_project null.
        XmlSerializer serializer = new XmlSerializer(typeof(XmlProject));
        using (FileStream fs = new FileStream(m_xmlFile, FileMode.Open))
        {
          m_project = (XmlProject)serializer.Deserialize(fs);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("The xml file inside the Braritec project (zip) was not in the right format.", "Braritec Revit Plugin", MessageBoxButtons.OK);
        CJournal.WriteToJournal(m_app, ex, null);
        return false;
      }
      return true;
    }

    public bool CheckValidView()
    {
      // Family documents are rejected before the view is checked.
      if (m_uiDoc.Document.IsFamilyDocument) {
        MessageBox.Show("Command not allowed in family document", "Braritec Revit Plugin" + " " + "2017.5.1",
          MessageBoxButtons.OK);
        return false;
      }

      // check the view type
      if (ViewType.Elevation != m_uiDoc.ActiveView.ViewType &&
          ViewType.Section != m_uiDoc.ActiveView.ViewType)
        return true;

      // Reached only for elevation and section views, since every other view type returned true
      // above.
      MessageBox.Show("This type of component cannot be placed in elevation or section view", "Braritec Revit Plugin" + " " + "2017.5.1",
        MessageBoxButtons.OK);
      return false;
    }

    public bool GetLevelAndProjectFile()
    {
      bool l_return = false;
      // get levels from current view
      Dictionary<Int32, string> levels = getLevels();
      // The empty case must stop here because the dialog selects index 0 of its list.
      if (levels.Count == 0) {
        MessageBox.Show("Levels not found from Revit document.", "Braritec Revit Plugin" + " " + "2017.5.1",
          MessageBoxButtons.OK);
        return false;
      }
      // show empty form and give levels to it
      using (CBraritecDlg braritecDlg = new CBraritecDlg(levels))
      {
        // On cancel nothing is copied and false is returned, and the dialog is disposed when the
        // using block ends.
        if (braritecDlg.ShowDialog() == DialogResult.OK)
        {
          m_zipFilePath = braritecDlg.m_zipFilePath;
          m_selectedLevelId = braritecDlg.m_selectedLevelId;
          l_return = true;
        }
      }
      return l_return;
    }

    /// <summary>
    /// Removes only warnings of the light-source-inside-geometry kind from the failures being
    /// processed, and leaves all other failures for Revit to handle.
    /// </summary>
    private void revitFailuresProcessing(object sender, Autodesk.Revit.DB.Events.FailuresProcessingEventArgs e)
    {
      FailuresAccessor fa = e.GetFailuresAccessor();
      foreach (FailureMessageAccessor failure in fa.GetFailureMessages())
      {
        if (failure.GetFailureDefinitionId() == BuiltInFailures.RenderFailures.LightSourceInsideGeometry)
        {
          fa.DeleteWarning(failure);
        }
      }
    }

    private void deleteTempFolder()
    {
      // Deletes the whole temp root recursively, including folders from earlier imports. While
      // m_tempPath is still empty, Directory.Exists returns false and nothing happens.
      bool l_deleteTempFolder = true;
      if (Directory.Exists(m_tempPath) == l_deleteTempFolder)
      {
        Directory.Delete(m_tempPath, true);
      }
    }

    private Dictionary<Int32, string> getLevels()
    {
      // get all levels from the document
      List<Level> l_levels = new List<Level>();
      Dictionary<int, string> l_dict = new Dictionary<int, string>();
      // kategorialla ongelmia
      List<Element> elements = CElementIter.elements(m_uiDoc.Document, BuiltInCategory.OST_Levels);
      foreach (var element in elements)
      {
        var level = element as Level;
        if (null != level)
        {
          l_levels.Add(level);
        }
      }

      if (l_levels.Count == 0)
      {
        // Journaled with no exception, and the empty dictionary makes GetLevelAndProjectFile show
        // its message.
        CJournal.WriteToJournal(m_app, null, "Levels not found.");
        return l_dict;
      }
      // sort the list by name
      l_levels.Sort(new LevelComparer());
      // add name and id to dict
      foreach (Level l in l_levels)
      {
        // Keys are element ids, which are unique, so Add meets no duplicate even when two levels
        // share a name.
        l_dict.Add(l.Id.IntegerValue, l.Name);
      }
      return l_dict;
    }

    private Level getLevelForInstance()
    {
      List<Element> elements = CElementIter.elements(m_uiDoc.Document, BuiltInCategory.OST_Levels);
      List<Level> l_levels = new List<Level>();
      Level l_levelforinstance = null;
      foreach (var element in elements)
      {
        var level = element as Level;
        if (null != level)
        {
          // The level is compared by integer id so that the level chosen in the dialog is found
          // again in the document.
          if (level.Id.IntegerValue == m_selectedLevelId) {
            l_levelforinstance = level;
          }
        }
      }

      // Null when the chosen level no longer exists. The user and the journal are told, and the
      // caller receives null.
      if (l_levelforinstance == null) {
        MessageBox.Show("Selected level not found in the document.", "Braritec Revit Plugin" + " " + "2017.5.1",
          MessageBoxButtons.OK);
        CJournal.WriteToJournal(m_app, null, "Selected level not found in the document.");
      }
      return l_levelforinstance;
    }

    #region db statistics

    private void initializeStatsDB()
    {
      BelviLixPluginStatistics.BelviLixPluginStatistics l_statsHandler = new BelviLixPluginStatistics.BelviLixPluginStatistics();
      m_DBPluginStats = l_statsHandler; 
      // Runs from the constructor, so the handler is ready before addInsertStats uses it.
      m_DBPluginStats.Initialize(BelviLixPluginStatistics.TelemetryServer.Test);
    }

    private void addInsertStats(string productCode, string productVariantCode)
    {
      PluginStats l_stats = new PluginStats();
      l_stats.ManufacturerName = "Braritec";
      l_stats.Platform = "Revit";
      // Version number of the running Revit application.
      l_stats.PlatformVersion = m_uiDoc.Application.Application.VersionNumber;
      l_stats.PluginName = "Braritec Revit Plugin";
      l_stats.PluginVersion = "2017.5.1";
      l_stats.ProductCode = productCode;
      l_stats.VariantCode = productVariantCode; // Variant code 
      m_DBPluginStats.AddInsertStats(l_stats);
    }

    /// <summary>
    /// Sends anything that addInsertStats left queued in the handler.
    /// </summary>
    private void closeStatsDB()
    {
      // flush the queue, just in case
      m_DBPluginStats.FlushQueue();
    }

    #endregion
  }
}
