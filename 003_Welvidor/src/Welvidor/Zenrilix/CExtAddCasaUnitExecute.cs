/*
 * Runs the add-unit command as initialise, check the active view, then run; a false from the check
 * or the run returns Result.Failed without setting message, and only the catch fills it.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Welvidor.Zenrilix
{
    public partial class CExtAddCasaUnit
    {
        /// <summary>
        /// Any exception becomes Result.Failed with a generic message; its details go to the
        /// journal.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                initCommand(commandData);
                if (!checkValidView())
                {
                    return Result.Failed;
                }
                if (!runCommand())
                {
                    return Result.Failed;
                }
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // This text goes back to Revit through the ref message, while the exception itself
                // is written only to the journal together with it.
                string l_message = "An unexpected error occurred during the command execution.\nPlease contact the provider for assistance.";
                message = l_message;
                CJournal.WriteToJournal(commandData.Application.Application, ex, l_message);
                return Result.Failed;
            }
        }
    }
}
