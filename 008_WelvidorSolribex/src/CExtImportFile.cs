/*
 * Runs the import-file command with the same CMcConn chain as the add-unit command, but
 * initializes with the flag 1 and shows a file selection dialog in place of the configurator
 * steps. The order is: check the view, initialize, select the import file, open the database, load
 * graphical part data, then create and install families. The first step that returns false ends
 * the command as Failed. Any exception is written to the Revit journal and also reported as
 * Failed.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;

namespace Welvidor.Solribex
   {
   /// <summary>
   /// With manual transaction mode Revit opens no transaction around the command, so model changes
   /// need a transaction opened by the called code.
   /// </summary>
   [Transaction(TransactionMode.Manual)]
   [Regeneration(RegenerationOption.Manual)]
   public class CExtImportFile : Autodesk.Revit.UI.IExternalCommand 
      {
      //--------------------------------------------------------------
      UIDocument m_uiDoc;
      /// <summary>
      /// Set in initCommand and read in runCommand, so the two calls in Execute must keep their
      /// order.
      /// </summary>
      Autodesk.Revit.ApplicationServices.Application m_app;

      //--------------------------------------------------------------
      // IExternalCommand members

      public virtual Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
         {
         try
            {
            // Initialize the provider's state based on the Revit command-data
            initCommand(commandData);

            // Run the command
            if (!runCommand())
               return Result.Failed;
            return Result.Succeeded;
            }
         catch (Exception E)
            {
            // Unexpected exceptions 
            message = "An unexpected error occurred during the command execution.\nPlease contact the provider for assistance.";
            String Separator = "\n\r";
            // Logs the exception namespace::name, message and stack trace, split by Separator, and
            // true asks Revit to timestamp the entry.
            commandData.Application.Application.WriteJournalComment(Separator + "Solribex Revit Plugin" + " exception:" + Separator + E.GetType().Namespace + "::" + E.GetType().Name + Separator + E.Message + Separator + E.StackTrace, true);
            return Result.Failed;
            }
         }

      //--------------------------------------------------------------
      private void initCommand(ExternalCommandData commandData)
         {
         m_uiDoc = commandData.Application.ActiveUIDocument;
         m_app = commandData.Application.Application;
         }

      //--------------------------------------------------------------
      private bool runCommand()
         {
         // Disposing through using covers each early return below as well as exceptions.
         using (CMcConn Conn = new CMcConn())
            {
            // Check that this is a valid plan view
            if (!Conn.checkValidView(m_uiDoc))
               return false;

            // Initialize class variables
            if (!Conn.initialize(/*isImport*/1))
               return false;

            // Call import file selection dialog
            if (!Conn.selectImportFile())
               return false;

            // Open database
            if(!Conn.openDatabase())
               return false;

            // Load graphical part data
            if (!Conn.loadGraphicalPartData())
               return false;

            // Create and install families
            if (!Conn.createAndInstallFamilies(m_app, m_uiDoc))
               return false;
            }

         // Reached only after all six steps have succeeded.
         return true;
         }
      }
   }
