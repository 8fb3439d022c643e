/*
 * Holds helpers for a Revit external command and a journal writer. initCommand stores the active
 * UI document and the application, and checkValidView and runCommand then read them, so it must
 * run first. checkValidView rejects family documents and elevation or section views, telling the
 * user with a message box. runCommand takes a CMcConn through a fixed sequence of steps and stops
 * at the first one that fails. CJournal builds a text block from an optional exception and comment
 * and writes it to the Revit journal.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Welvidor.Zenrilix
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public partial class CExtAddCasaUnit : IExternalCommand
    {
        private UIDocument m_uiDoc;
        private Autodesk.Revit.ApplicationServices.Application m_app;

        /// <summary>
        /// The six steps run in order and each returns false on failure; temp files are deleted and
        /// the connection disposed only after all six succeed.
        /// </summary>
        private bool runCommand()
        {
            CMcConn mcConn = null;

            mcConn = new CMcConn(m_app, m_uiDoc);

            if (!mcConn.initialize())
            {
                return false;
            }
            if (!mcConn.runCasa())
            {
                return false;
            }

            if (!mcConn.getUnitData())
            {
                return false;
            }
            if (!mcConn.getDatabaseName())
            {
                return false;
            }

            if (!mcConn.getDatabase())
            {
                return false;
            }

            if (!mcConn.createAndInstallFamily())
            {
                return false;
            }

            mcConn.deleteTempFiles();
            // Flushes the queued statistics.
            mcConn.Dispose();

            return true;
        }

        private void initCommand(ExternalCommandData commandData)
        {
            m_uiDoc = commandData.Application.ActiveUIDocument;
            m_app = commandData.Application.Application;
        }

        private bool checkValidView()
        {
            Document doc = m_uiDoc.Document;
            if (doc.IsFamilyDocument)
            {
                MessageBox.Show("Command not allowed in family document", "Zenrilix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }

            Autodesk.Revit.DB.View view = m_uiDoc.ActiveView;
            // Only elevation and section views are refused; every other view type passes.
            if (view.ViewType == ViewType.Elevation || view.ViewType == ViewType.Section)
            {
                MessageBox.Show("This type of component cannot be placed in elevation or section view", "Zenrilix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// CJournal 
    /// </summary>
    public class CJournal
    {
        /// <summary>
        /// Write exception and comment to Revit journal-file
        /// </summary>
        public static void WriteToJournal(Autodesk.Revit.ApplicationServices.Application app, Exception e, string comment)
        {
            string message = null;
            // The header starts with "\n\r" and carries a fixed plugin name and version string,
            // whatever exception or comment follows.
            message = String.Format("{0}{1} {2}", "\n\r", "CASA Revit Plugin", "2017.5.1");
            if (e != null)
            {
                // Appends the exception's namespace and type name joined by "::", then its message
                // and stack trace, each on its own line.
                message = String.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}", message, Environment.NewLine, "exception:", Environment.NewLine, e.GetType().Namespace, "::", e.GetType().Name, Environment.NewLine, e.Message, Environment.NewLine, e.StackTrace);
            }
            // A null, empty or whitespace-only comment is left out, so with no exception either
            // only the header is written.
            if (false == String.IsNullOrWhiteSpace(comment))
            {
                message = String.Format("{0}{1}{2}{3}{4}", message, Environment.NewLine, "message:", Environment.NewLine, comment);
            }

            app.WriteJournalComment(message, true);
        }
    }
}
