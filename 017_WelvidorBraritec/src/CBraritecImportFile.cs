/*
 * Revit external command that runs the import. Execute caches the active document and application,
 * then runCommand drives a new CMcConn through its steps in a fixed order and stops at the first
 * step that returns false. Each later step uses state left by the earlier ones: the dialog
 * supplies the zip path and level, extraction supplies the XML path, and deserialization supplies
 * the project data. Any exception is caught in Execute, written to the journal and reported as
 * Failed.
 */
using System;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils;
using BelviLixPluginStatistics;

namespace Welvidor.Braritec
{
  /// <summary>
  /// Command class
  /// </summary>
  [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes
      .RegenerationOption.Manual)]
  [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes
      .TransactionMode.Manual)]
  public class CBraritecImportFile : IExternalCommand
  {
    private UIDocument m_uiDoc = null;
    private Autodesk.Revit.ApplicationServices.Application m_app = null;

    #region IExternalCommand Members

    public virtual Result Execute( ExternalCommandData commandData, ref string message, ElementSet elements )
    {
      try
      {
        initCommand(commandData);
        // A step that returns false has already told the user why, or the dialog was cancelled, so
        // only Failed is returned.
        if (!runCommand()) {
          return Result.Failed;
        }
        else {
          return Result.Succeeded;
        }
      }
      catch (Exception ex)  
      {
        // Revit shows this message text to the user when the command returns Failed.
        string l_message = "An unexpected error occurred during the command execution.\nPlease contact the provider for assistance.";
        message = l_message;
        CJournal.WriteToJournal(commandData.Application.Application, ex, l_message);
        return Result.Failed;
      }
    }

    private void initCommand(ExternalCommandData commandData) {
      m_uiDoc = commandData.Application.ActiveUIDocument;
      m_app = commandData.Application.Application;
    }

    private bool runCommand() {
      CMcConn l_mcConn = new CMcConn(m_app, m_uiDoc);
      if (!l_mcConn.CheckValidView())
        return false;
      if (!l_mcConn.GetLevelAndProjectFile())
        return false;
      if (!l_mcConn.SelectImportFile())
        return false;
      if (!l_mcConn.DeserializeXmlFile())
        return false;
      if (l_mcConn.CreateAndInstallFamilies())
        return true;
      else
        return false;
    }

    #endregion
  }
}
