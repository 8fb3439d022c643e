/*
 * Wraps a delegate as an IExternalTask; Execute gives it either a TaskArgs with the active
 * UIDocument and Argument, or just the UIDocument.
 */
using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Communication.Interfaces;
using System;

namespace Welvidor.RevitAPI.Communication
{
    public class ActionTask : IExternalTask
    {
        private Action<ITaskArgs> taskArgsExecutionAction;
        private Action<UIDocument> taskDocExecutionAction;

        public ActionTask(Action<ITaskArgs> taskExecution)
        {
            taskArgsExecutionAction = taskExecution;
        }

        public ActionTask(Action<UIDocument> taskExecution)
        {
            taskDocExecutionAction = taskExecution;
        }

        /// <summary>
        /// Used only by the ITaskArgs constructor's path. It is read when Execute runs, so a value
        /// set after construction still reaches the delegate.
        /// </summary>
        public object Argument { get; set; }

        public void Execute(UIApplication app)
        {
            // Each constructor sets one delegate; if that delegate was null, Execute does nothing.
            if (taskArgsExecutionAction != null)
            {
                var taskArg = new TaskArgs
                {
                    UiDocument = app.ActiveUIDocument,
                    Argument = Argument
                };

                taskArgsExecutionAction(taskArg);
            }
            else if (taskDocExecutionAction != null)
            {
                taskDocExecutionAction(app.ActiveUIDocument);
            }
        }
    }
}
