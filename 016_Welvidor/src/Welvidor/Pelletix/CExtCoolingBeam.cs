/*
 * Runs a Revit command that drives an external configurator and turns its result into a family
 * loaded into the active document. Execute stores the active UI document and application, then
 * runCommand walks a fixed sequence on one CMcConn: initialize it, check the view and the updater,
 * launch the configurator with a built URL, read its results, create a qpd from the result XML,
 * and create and install the family. The first step that returns false ends the command as Failed,
 * and any exception becomes a user message plus a journal entry.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows.Forms;
using Welvidor;
using Welvidor.RevitCommonUtils;

namespace Welvidor.Pelletix
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so any model
    /// changes must be made inside transactions the called code starts itself.
    /// </summary>
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CExtCoolingBeam : IExternalCommand
    {
        UIDocument m_uiDoc;
        Autodesk.Revit.ApplicationServices.Application m_app;

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                // The fields must be set before runCommand, which passes m_uiDoc to the view check
                // and both fields to the install step.
                initCommand(commandData);

                if (!runCommand())
                    return Result.Failed;
                return Result.Succeeded;
            }
            catch (System.Exception E)
            {
                // The user sees the generic message; the details go to the Revit journal.
                message = "An unexpected error occurred during the command execution.\nPlease contact the provider for assistance.";
                string Separator = "\n\r";
                // The separator-joined entry carries the exception's namespace, type name, message
                // and stack trace, so the journal holds what the user message leaves out.
                commandData.Application.Application.WriteJournalComment(Separator + "PelleTix Revit Plugin" + " exception:" + Separator + E.GetType().Namespace + "::" + E.GetType().Name + Separator + E.Message + Separator + E.StackTrace, true);
                return Result.Failed;
            }
        }

        void initCommand(ExternalCommandData commandData)
        {
            m_uiDoc = commandData.Application.ActiveUIDocument;
            m_app = commandData.Application.Application;
        }

        // --------------------------------------------------------------------
        // Revit command (start)
        // --------------------------------------------------------------------
        bool runCommand()
        {
            // The using block disposes the connection on every early return as well as on success.
            using (Welvidor.Pelletix.CMcConn mcConn = new Welvidor.Pelletix.CMcConn())
            {
                mcConn.initialize("FAM_CHBM");

                // Valid 3D-view active ?
                if (mcConn.checkValidView(m_uiDoc) == false)
                    return false;

                // Plugin out-of-date ?
                if (mcConn.m_updater.Check() > 0)
                    return false;

                // Step 1 - launch configurator
                mcConn.currentCommand = "ChilledBeam";
                // The URL is the configurator base URL followed by "belvilix?" and query
                // parameters for the session ID, product category, culture, action and plugin
                // version, joined with "&".
                if (mcConn.executeWebConfigurator("PelleTixMagi_x64.exe",
                                                    mcConn.currentCommand,
                                                    mcConn.configuratorUrl + "belvilix?" + "SessionID=" + mcConn.sessionID()
                                                      + "&ProductCategory=" + mcConn.productCategory()
                                                      + "&UICulture=en-GB&action=add&pluginVer=" + StaticUtils.getPluginVersion(this),
                                                    "PelleTix Revit Plugin" + " " + StaticUtils.getPluginVersion(this)) == false)
                    return false;

                // Step 2 - read result from file
                if (mcConn.getResultsFromConfigurator() == false)
                    return false;

                // Step 3 - create qpd
                if (mcConn.createQpdFromResultXml() == false)
                    return false;

                // Step 4 - build Revit family and upload it to Revit
                if (mcConn.createAndInstallFamily(m_uiDoc, m_app) == false)
                    return false;

                return true;     // everything is ok
            }
        }
    }
}
