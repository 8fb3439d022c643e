/*
 * Revit external command that creates a new plugin application object, initialises it with this
 * command's data and runs its device-insert routine. Any exception is copied into Revit's message,
 * shown with the application name and version, and reported as a failed command; otherwise the
 * command succeeds.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Revit;
using System;
using ProSilencerBelviLixPluginForRevit;

namespace BelviLix.Plugins.Revit.ProSilencer
{

    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class InsertDevice : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // A new object is built on each run, so its constructor's setup runs again every time.
            ProSilencerBelviLixPluginForRevit.ProSilencerBelviLixPluginForRevit Command = new ProSilencerBelviLixPluginForRevit.ProSilencerBelviLixPluginForRevit();                        

            try
            {
                Command.InitCommand(commandData);
                Command.CommandInsertDevice();                             
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Command.ShowException(ex, Command.CustomerData.GetApplicationNameVersion());
                return Result.Failed;
            }

            return Result.Succeeded;
        }
    }
}
