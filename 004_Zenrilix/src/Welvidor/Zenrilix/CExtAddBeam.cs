/*
 * Revit external command that lets the user pick a beam product in an external selector program
 * and then places the resulting families in the active project. Execute stores the UI document and
 * application, rejects family documents and elevation or section views, and hands the whole
 * session to a CMcConn. The CMcConn lives inside a using block, so its working folder and
 * statistics are released on every exit path. Each step reports its own failure to the user, and
 * Execute only turns a false result into Result.Failed.
 */
using System.Web.Services;
using System.Windows.Forms;

using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

using Welvidor;
using Welvidor.RevitCommonUtils;

namespace Welvidor.Zenrilix
{
  [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
  [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
  public partial class CExtAddBeam : IExternalCommand
  {
    /// <summary>
    /// Set by initCommand and read by checkValidView and runCommand, so initCommand must run first.
    /// </summary>
    private UIDocument m_uiDoc;
    private Autodesk.Revit.ApplicationServices.Application m_app;

    /// <summary>
    /// Any exception becomes Result.Failed: the user sees the generic message, the details go to
    /// the journal.
    /// </summary>
    public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      try
      {
        initCommand(commandData);
        if (!checkValidView())
          return Result.Failed;
        if (!runCommand())
          return Result.Failed;
        return Result.Succeeded;
      }
      catch (System.Exception e)
      {
        message = "An unexpected error occurred during the command execution.\nPlease contact the provider for assistance.";
        string separator = "\n\r";
        commandData.Application.Application.WriteJournalComment(separator + "Zenrilix Revit Plugin" + " exception:" + separator + e.GetType().Namespace + "::" + e.GetType().Name + separator + e.Message + separator + e.StackTrace, true);
        return Result.Failed;
      }
    }

    /// <summary>
    /// Runs the session steps strictly in order, and the first false stops the chain. initialize
    /// provides the URLs and session id that the selector command line needs. The selector must
    /// exit before its results can be downloaded, and the downloaded XML drives family creation.
    /// </summary>
    private bool runCommand()
    {
      using (var mcConn = new CMcConn(m_app, m_uiDoc.Document))
      {
        if (!mcConn.initialize())
          return false;

        if (!mcConn.executeWebConfigurator("CAD_Connection_UI_x64.exe", "SwProSelectBeam",
          mcConn.configuratorUrl + "?mcsid=" + mcConn.sessionId,
          "Zenrilix Revit Plugin" + " " + StaticUtils.getPluginVersion(this) + " / ProSelect " + mcConn.webServiceVersion))
          return false;

        if (!mcConn.getResultsFromConfigurator())
          return false;

        if (!mcConn.createAndInstallFamilies(m_uiDoc, m_app))
          return false;

        return true;
      }
    }

    private void initCommand(ExternalCommandData commandData)
    {
      m_uiDoc = commandData.Application.ActiveUIDocument;
      m_app = commandData.Application.Application;
    }

    /// <summary>
    /// Returns false after telling the user why; any other view type is accepted.
    /// </summary>
    private bool checkValidView()
    {
      if (m_uiDoc.Document.IsFamilyDocument)
      {
        MessageBox.Show("Command not allowed in family document", "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      if (m_uiDoc.ActiveView.ViewType == Autodesk.Revit.DB.ViewType.Elevation ||
          m_uiDoc.ActiveView.ViewType == Autodesk.Revit.DB.ViewType.Section)
      {
        MessageBox.Show("This type of component cannot be placed in elevation or section view", "Zenrilix Revit Plugin", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }

      return true;
    }
  }
}
