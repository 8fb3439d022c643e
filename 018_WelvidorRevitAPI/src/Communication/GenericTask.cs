using Autodesk.Revit.UI;
using System;

namespace Welvidor.RevitAPI.Communication
{
  /// <summary>
  /// Class implementing external tasks
  /// </summary>
  /// <typeparam name="T">Generic type of value passed to task for execution</typeparam>
  public class GenericTask<T> : Interfaces.IExternalTask
  {
    /// <summary>
    /// Task constructor
    /// </summary>
    /// <param name="param">Input value pass to execution delegate, templates with type of param value</param>
    /// <param name="taskExecution">Delegate, which represents class execution. Must accept Document and param value types as input</param>
    public GenericTask(T param, Action<UIDocument, T> taskExecution)
    {
      Value = param;
      TaskExecutionAction = taskExecution;
    }

    /// <summary>
    /// Value passed as execution action param
    /// </summary>
    public T Value { get; set; }

    /// <summary>
    /// Task execution action
    /// </summary>
    protected Action<UIDocument, T> TaskExecutionAction { get; set; }

    /// <summary>
    /// Executing the task based on received parameters
    /// </summary>
    /// <param name="app">UIApplication as required by deisgn to call external tasks</param>
    public virtual void Execute(UIApplication app)
    {
      TaskExecutionAction(app.ActiveUIDocument, Value);
    }
  }
}
