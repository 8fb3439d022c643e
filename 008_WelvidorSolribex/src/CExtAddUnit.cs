/*
 * Runs the add-unit command as a chain of CMcConn steps: check the active view, initialize with
 * the flag 0, run the configurator and read its results, open the database, load graphical part
 * data, then create and install families. Execute first stores the active UI document and
 * application, which runCommand passes to the steps that need them. The first step that returns
 * false stops the chain and the command reports Failed. Any exception is caught, written to the
 * Revit journal and also reported as Failed.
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
   /// Manual transaction mode means Revit opens no transaction around this command, so any model
   /// change made during it must run in a transaction the called code opens itself.
   /// </summary>
   [Transaction(TransactionMode.Manual)]
   [Regeneration(RegenerationOption.Manual)]
   public class CExtAddUnit : IExternalCommand
      {
      //--------------------------------------------------------------
      UIDocument m_uiDoc;
      /// <summary>
      /// Both fields are set by initCommand before runCommand reads them, so Execute has to call
      /// the two in that order.
      /// </summary>
      Autodesk.Revit.ApplicationServices.Application m_app;

      //--------------------------------------------------------------
      // IExternalCommand members

      public virtual Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
         {
         // One catch covers both setup and the whole step chain, so no exception leaves this
         // command.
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
            // The journal entry holds the exception type as namespace::name, its message and its
            // stack trace, split by Separator, and the true argument asks Revit to timestamp it.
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
         // The using block disposes Conn on every exit, including each early return below and any
         // exception thrown by a step.
         using (CMcConn Conn = new CMcConn())
            {
            // Check that this is a valid plan view
            if (!Conn.checkValidView(m_uiDoc))
               return false;

            // Initialize class variables
            if (!Conn.initialize(/*isImport*/0))
               return false;
            
            // Call configurator
            if (!Conn.executeConfigurator(m_uiDoc))
               return false;
            
            // Get results from configurator
            if (!Conn.getResultsFromConfigurator())
               return false;

            // Open database
            if(!Conn.openDatabase())
               return false;

            // Load graphical part data
            if(!Conn.loadGraphicalPartData())
               return false;

            // Create and install families
            if(!Conn.createAndInstallFamilies(m_app, m_uiDoc))
               return false;
            }

         // Reached only when every step returned true, after Conn has been disposed.
         return true;
         }

      }
   }
