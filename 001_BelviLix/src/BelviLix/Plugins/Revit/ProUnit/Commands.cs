/*
 * Defines the Revit commands that the ribbon buttons and any other caller run to insert, validate,
 * update and import air handling units. Each Execute creates a new CustomerAhuPluginApplication,
 * calls InitCommand with Revit's command data, and then calls the matching Command method. If an
 * exception reaches Execute, the command copies its message into Revit's message, shows it through
 * the plugin, and reports Result.Failed. Otherwise the command reports Result.Succeeded.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BelviLix.Plugins.Revit.ProUnit
{
  #region Insert

  /// <summary>
  /// With TransactionMode.Manual, Revit opens no transaction for the command, so any model change
  /// has to happen inside a transaction that the plugin code opens.
  /// </summary>
  [TransactionAttribute(TransactionMode.Manual)]
  [RegenerationAttribute(RegenerationOption.Manual)]
  public class InsertAhu : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      // A new instance is made on every run. Per-session state survives between runs only where
      // the plugin keeps it in static fields, such as its update-check flag.
      var plugin = new ProUnitBelviLixPlugin.RevitApplication.CustomerAhuPluginApplication();

      try
      {
        // InitCommand has to run before the command method, because the command methods read the
        // document state and customer data that it prepares.
        plugin.InitCommand(commandData);
        plugin.CommandInsertAhu();
      }
      catch (Exception exception)
      {
        // Revit can show the text placed in message when a command returns Failed.
        message = exception.Message;
        // The Command methods catch and show their own exceptions, so this handler mainly receives
        // failures from InitCommand.
        plugin.ShowException(exception, plugin.CustomerData.GetApplicationNameVersion());
        return Result.Failed;
      }
      return Result.Succeeded;
    }

  }
  #endregion Insert


  #region Validate
  [TransactionAttribute(TransactionMode.Manual)]
  [RegenerationAttribute(RegenerationOption.Manual)]
  public class ValidateAhu : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var plugin = new ProUnitBelviLixPlugin.RevitApplication.CustomerAhuPluginApplication();

      try
      {
        plugin.InitCommand(commandData);
        plugin.CommandValidateAhu();
      }
      catch (Exception exception)
      {
        message = exception.Message;
        plugin.ShowException(exception, plugin.CustomerData.GetApplicationNameVersion());
        return Result.Failed;
      }
      return Result.Succeeded;
    }
  }

  #endregion Validate

  #region Update

  [TransactionAttribute(TransactionMode.Manual)]
  [RegenerationAttribute(RegenerationOption.Manual)]
  public class UpdateAhu : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var plugin = new ProUnitBelviLixPlugin.RevitApplication.CustomerAhuPluginApplication();

      try
      {
        plugin.InitCommand(commandData);
        plugin.CommandUpdateAhu();
      }
      catch (Exception exception)
      {
        message = exception.Message;
        plugin.ShowException(exception, plugin.CustomerData.GetApplicationNameVersion());
        return Result.Failed;
      }
      return Result.Succeeded;
    }

  }
  #endregion Update

  #region Import

  [TransactionAttribute(TransactionMode.Manual)]
  [RegenerationAttribute(RegenerationOption.Manual)]
  public class ImportAhu : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var plugin = new ProUnitBelviLixPlugin.RevitApplication.CustomerAhuPluginApplication();

      try
      {
        plugin.InitCommand(commandData);
        plugin.CommandImportAhu();
      }
      catch (Exception exception)
      {
        message = exception.Message;
        plugin.ShowException(exception, plugin.CustomerData.GetApplicationNameVersion());
        return Result.Failed;
      }
      return Result.Succeeded;
    }

  }
  #endregion Import

}
