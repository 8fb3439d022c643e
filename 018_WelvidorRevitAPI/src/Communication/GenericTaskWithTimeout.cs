using Autodesk.Revit.UI;
using System;

namespace Welvidor.RevitAPI.Communication
{
  /// <summary>
  /// Generic task with support of defining an execution timeout
  /// </summary>
  /// <typeparam name="T">Generic type of parameter to be supplied as execution payload, that gets access by 
  /// delegate to take any action in Revit</typeparam>
  public class GenericTaskWithTimeout<T> : GenericTask<T>
  {
    /// <summary>
    /// Genric task with timeout
    /// </summary>
    /// <param name="param">Input value pass to execution delegate, templates with type of param value</param>
    /// <param name="taskExecution">Delegate, which represents class execution. Must accept Document and param value types as input</param>
    /// <param name="timeout">Set timeout, how long can it attempt to execute action.
    /// Task start is retention - when Raise is called, it will not 
    /// execute and factualy wait in queue for Idle event to happen,
    /// this option is here because some actions have real limited
    /// time to execute, once it cannot execute it in that time,
    /// does not need to run after too much time delay and bit of
    /// chaos!
    /// </param>
    public GenericTaskWithTimeout(T param, Action<UIDocument, T> taskExecution, TimeSpan timeout) : 
      base(param, taskExecution)
    {
      expirationTime = DateTime.Now.Add(timeout); 
    }

    /// <summary>
    /// Executing the task based on received parameters
    /// </summary>
    /// <param name="app">UIApplication as required by deisgn to call external tasks</param>
    public override void Execute(UIApplication app)
    {
      if(DateTime.Now.CompareTo(expirationTime)<=0)
        TaskExecutionAction(app.ActiveUIDocument, Value);
    }

    /// <summary>
    /// Expiration time for the task to be looked up into
    /// </summary>
    private System.DateTime expirationTime;
  }
}
