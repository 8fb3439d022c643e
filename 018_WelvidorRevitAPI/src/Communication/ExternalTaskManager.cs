using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Communication.Interfaces;
using System.Collections.Generic;

namespace Welvidor.RevitAPI.Communication
{
  /// <summary>
  /// Class providing external tasks execution utilising Idling mechanism in Revit API.
  /// </summary>
  public class ExternalTaskManager : IExternalEventHandler
  {
    ///<summary>
    ///Provides execution context.
    ///</summary>
    ///<param name = "app">Application parameter provides access to UI buttons, non-database events, windows, selections and much more! </param>
    public void Execute(UIApplication app)
    {
      uiApp = app;

      while (taskQueue.Count > 0)
      {
        IExternalTask task = taskQueue.Dequeue();

        // An exception from a task is contained so the remaining tasks still run.
        try
        {
          task.Execute(app);
        }
        catch (System.Exception ex)
        {
          System.Diagnostics.Debug.WriteLine(ex);
        }
      }
    }

    /// <summary>
    /// Get name of the task manager
    /// </summary>
    /// <returns>Returns name of external task manager</returns>
    public string GetName()
    {
      return(name);
    }

    /// <summary>
    /// Constructs default external task manager
    /// </summary>
    /// <param name="managerName">Name of the manager. Only for bookkeeping purposes</param>
    public ExternalTaskManager(string managerName)
    {
      name = managerName;
      externalEventHandler = ExternalEvent.Create(this);
      taskQueue = new Queue<IExternalTask>();
    }

    /// <summary>
    /// Queues new external task with manager
    /// </summary>
    /// <param name="task">New external task to be queued and processed</param>
    public void ExecuteTask(IExternalTask task)
    {
      taskQueue.Enqueue(task);
      externalEventHandler.Raise();
    }

    /// <summary>
    /// UIApplication
    /// </summary>
    private UIApplication uiApp;
    /// <summary>
    /// Queue with tasks to be queued and processed
    /// </summary>
    Queue<IExternalTask> taskQueue;
    /// <summary>
    /// Revit specific handler of external events
    /// </summary>
    private ExternalEvent externalEventHandler;
    /// <summary>
    /// Name of the task manager
    /// </summary>
    private string name;
  }
}
