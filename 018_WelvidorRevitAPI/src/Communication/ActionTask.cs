using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Communication.Interfaces;
using System;

namespace Welvidor.RevitAPI.Communication
{
  /// <summary>
  /// Class handling async task execution - built upon delegate of action type syntax with onle one input parameter
  /// </summary>
  public class ActionTask : IExternalTask
  {
    public ActionTask(Action<ITaskArgs> taskExecution)
    {
      taskArgsExecutionAction = taskExecution;
    }

    /// <summary>
    /// Task execution action
    /// </summary>
    private Action<ITaskArgs> taskArgsExecutionAction;

    private Action<UIDocument> taskDocExecutionAction;

    public ActionTask(Action<UIDocument> taskExecution)
    {
      taskDocExecutionAction = taskExecution;
    }

    /// <summary>
    /// Argument that can be passed to action in the process of execution
    /// </summary>
    public object Argument { get; set; }

    /// <summary>
    /// Provides execution context.
    /// </summary>
    /// <param name="app">Application parameter provides access to UI buttons, non-database events, windows, selections and much more! </param>
    public void Execute(UIApplication app)
    {
      if (taskArgsExecutionAction != null)
      {
        TaskArgs t = new TaskArgs();
        t.UiDocument = app.ActiveUIDocument;
        t.Argument = this.Argument;
        taskArgsExecutionAction(t);

        return;
      }

      if (taskDocExecutionAction != null)
      {
        taskDocExecutionAction(app.ActiveUIDocument);

        return;
      }
    }
  }
}
