/*
 * A base class for platform plugins that run the shunt commands: insert, update, recalculate, copy
 * and view. Each command gets the piping systems through the abstract GetBelviLixPipingSystems,
 * reads and updates shunt data through shuntService, and hands product operations to
 * shuntConnModule. Both service fields are declared but not set here, so a derived class must
 * assign them before any command runs. Only the recalculate command keeps state between calls. It
 * fills three lists that UpdateRecalculatedShunts reads later, when the report dialog calls back
 * through a DrawingUpdater, so the lists must stay index-aligned.
 */
using BelviLix.Plugins.Models.Shunt;
using System;
using System.Collections.Generic;
using System.Windows;

namespace BelviLix.Plugins.UI
{
  public abstract class ShuntApplication : BasePluginApplication
  {
    #region Declarations

    /// <summary>
    /// The callback type given to CalculationReportDialog. It returns the report rows once the
    /// recalculated shunts have been written back, as UpdateRecalculatedShunts does.
    /// </summary>
    public delegate List<CalculationReportItem> DrawingUpdater();

    protected ShuntService shuntService;
    protected ShuntDIMSwConnectionModule shuntConnModule;

    /// <summary>
    /// Shunts picked in the current recalculate run, with data refreshed from the systems. The list
    /// is replaced at the start of each run.
    /// </summary>
    private List<Shunt> belviLixShuntList;
    /// <summary>
    /// Results of StartRecalculateOperation. They are paired by index with belviLixShuntList, so
    /// the order and count must match.
    /// </summary>
    private List<Shunt> recalcShuntList;
    /// <summary>
    /// Report rows built by GenerateCalculationReport, one per recalculated shunt and in the same
    /// order.
    /// </summary>
    private List<CalculationReportItem> calcReportList;

    #endregion

    #region Constructors

    public ShuntApplication(string pluginName_, string loggingConfigurationFile_) 
      : base(pluginName_, loggingConfigurationFile_) { }

    #endregion

    #region Public methods

    /// <summary>
    /// Inserts a new shunt through a chain of guards. Cancelling the system dialog, or getting a
    /// null primary circuit, secondary circuit or shunt, ends the command without a message. Flow
    /// is calculated from the secondary circuit before the power requirement. Statistics are
    /// recorded only when InsertShunt reports success.
    /// </summary>
    public virtual void CommandInsert(string pluginVersion_)
    {
      // The same list feeds the dialog and the circuit readers, so the chosen system ID is looked
      // up in the list the user saw.
      List<BelviLixProjectSystem>     changedEvents   = this.GetBelviLixPipingSystems();
      SystemSelectionDialog    systemSelectionDialog = 
        new SystemSelectionDialog(CustomerData.ApplicationName, changedEvents);
      if (systemSelectionDialog.ShowDialog() == true)
      {
        PrimaryCircuit primaryCircuit =  
          shuntService.ReadPrimaryCircuitDataFromSystem(
            changedEvents, systemSelectionDialog.PrimCircuitSystemID);
        if (primaryCircuit != null)
        {
          SecondaryCircuit secondaryCircuit = shuntService.ReadSecCircuitPipeData(changedEvents, primaryCircuit);
          if (secondaryCircuit != null)
          {
            primaryCircuit.CalculateFlow(secondaryCircuit);
            primaryCircuit.CalculatePowerRequirement();
            
            Shunt shunt = shuntConnModule.StartInsertOperation(
              pluginVersion_, CustomerData.ApplicationName, primaryCircuit, secondaryCircuit);

            if (shunt != null)
            {
              if (shuntService.InsertShunt(shunt))
              {
                AddStatistics(
                   BelviLixPluginStatistics.Action.Create,
                   shunt.ProductID,
                   shunt.ProductCode,
                   GetPlatformName(),
                   GetPlatformVersion());
              }
            }
          }
        }
      } 
    }

    /// <summary>
    /// Refreshes one selected shunt and its product. When there are no piping systems, nothing
    /// happens.
    /// </summary>
    public virtual void CommandUpdate(string prompt_)
    {
      Shunt shunt = shuntService.ShuntSelection(prompt_);
      if (shunt != null)
      {
        List<BelviLixProjectSystem> changedEvents = this.GetBelviLixPipingSystems();
        if (changedEvents.Count > 0)
        {
          // Stays null for constant flow. For variable flow it must resolve, or the command stops
          // with an error before anything changes.
          double? pressureRequired = null;
          if (shunt.PrimCircuit.FlowFunction == PrimaryCircuit.FlowFunct.Variable)
          {
            pressureRequired = shuntService.ReadPrimCircuitPressureRequirement(changedEvents);
            if (!pressureRequired.HasValue)
            {
              MessageBox.Show(
                "Cannot resolve required information for updating.",
                "Shunt update operation",
                MessageBoxButton.OK,
                MessageBoxImage.Error);
              return;
            }
          }

          // The shunt is refreshed by reference before the product update, so StartUpdateOperation
          // sees current data. The product is written back only when it returns one.
          shuntService.UpdateShuntData(ref shunt, pressureRequired, changedEvents);

          Shunt shuntProduct = 
            shuntConnModule.StartUpdateOperation(CustomerData.ApplicationName, shunt);
          if (shuntProduct != null)
          {
            shuntService.UpdateSingleShunt(shunt, shuntProduct);
          }
        }
      }
    }

    /// <summary>
    /// Collects shunts by repeated selection until ShuntSelection returns null, skipping shunts
    /// already queued. The pressure requirement is read at the first variable-flow shunt and reused
    /// for the rest. While it stays unresolved, each later variable-flow shunt retries the read and
    /// is skipped on failure, but constant-flow shunts are still added. The whole batch is then
    /// recalculated at once.
    /// </summary>
    public virtual void CommandRecalculate(string prompt_)
    {
      belviLixShuntList = new List<Shunt>();

      // A non-null seed so the loop body runs at least once. The first selection replaces it.
      Shunt shunt = new Shunt();
      double? pressureRequired = null;
      while (shunt != null)
      {
        shunt = shuntService.ShuntSelection(prompt_);
        if (shunt != null && !belviLixShuntList.Contains(shunt))
        {
          List<BelviLixProjectSystem> changedEvents = GetBelviLixPipingSystems();
          if (changedEvents.Count > 0)
          {
            if (shunt.PrimCircuit.FlowFunction == PrimaryCircuit.FlowFunct.Variable)
            {
              if (!pressureRequired.HasValue)
              {
                pressureRequired = 
                  shuntService.ReadPrimCircuitPressureRequirement(changedEvents);
              }
              if (pressureRequired.HasValue)
              {
                shuntService.UpdateShuntData(ref shunt, pressureRequired, changedEvents);
                belviLixShuntList.Add(shunt);
              }
            }
            else if (shunt.PrimCircuit.FlowFunction == PrimaryCircuit.FlowFunct.Constant)
            {
              shuntService.UpdateShuntData(ref shunt, null, changedEvents);
              belviLixShuntList.Add(shunt);
            } 
          }
        }
      }

      if (belviLixShuntList.Count > 0)
      {
        MessageBox.Show(
          belviLixShuntList.Count.ToString() + " shunt unit(s) selected for recalculation.",
          "Shunt recalculate operation",
          MessageBoxButton.OK,
          MessageBoxImage.Information);

        recalcShuntList = shuntConnModule.StartRecalculateOperation(
          CustomerData.ApplicationName, belviLixShuntList);

        // A count mismatch means the results can't be paired by index with the selection, so it is
        // treated as a failure, the same as a null or empty result.
        if (recalcShuntList != null &&
            recalcShuntList.Count > 0 && recalcShuntList.Count == belviLixShuntList.Count)
        {
          this.GenerateCalculationReport(ref recalcShuntList, belviLixShuntList);

          // The dialog triggers the write-back later through this delegate. The delegate reads the
          // field lists, which stay untouched until the next recalculate run.
          DrawingUpdater recalculatedShuntsUpdate =
            new DrawingUpdater(this.UpdateRecalculatedShunts);

          CalculationReportDialog calcReportDialog = 
            new CalculationReportDialog(
              CustomerData.ApplicationName, CustomerData.Logo, calcReportList, recalculatedShuntsUpdate);

          calcReportDialog.ShowDialog();
        }
        else
        {
          MessageBox.Show(
            "Recalculate operation failed.",
            "Shunt recalculate operation",
            MessageBoxButton.OK,
            MessageBoxImage.Error);
        }
      }
    }

    /// <summary>
    /// Copies one selected shunt any number of times. Each pass shows the dialog with fresh
    /// systems, retargets the same shunt object to the chosen system and user code, and inserts it.
    /// The loop ends only when the dialog closes without a true result. Because the object is
    /// mutated each time, later copies start from the previous copy's values.
    /// </summary>
    public virtual void CommandCopy(string prompt_)
    {
      Shunt shunt = shuntService.ShuntSelection(prompt_);
      if (shunt != null)
      {
        while (true)
        {
          CopyShuntDialog copyShuntDialog = 
            new CopyShuntDialog(CustomerData.ApplicationName, this.GetBelviLixPipingSystems());
          copyShuntDialog.ShowDialog();

          if (copyShuntDialog.DialogResult == true)
          {
            shunt.SecCircuit.SystemID = copyShuntDialog.SelectedSecCircuitSystemID;
            shunt.UserCode = copyShuntDialog.SelectedUserCode;
            if (shuntService.InsertShunt(shunt))
            {
              AddStatistics(
                 BelviLixPluginStatistics.Action.Create,
                 shunt.ProductID,
                 shunt.ProductCode,
                 GetPlatformName(),
                 GetPlatformVersion());
            }
          }
          else break;
        }
      }
    }

    public virtual void CommandView(string prompt_)
    {
      Shunt shunt = shuntService.ShuntSelection(prompt_);
      if (shunt != null)
      {
        ViewDataDialog viewDataDialog = 
          new ViewDataDialog(CustomerData.ApplicationName, CustomerData.Logo, shunt.ProductInfo);
        viewDataDialog.ShowDialog();
      }
    }

    /// <summary>
    /// Writes every recalculated shunt through UpdateMultipleShunts. Each returned status is copied
    /// into the report row with the same index; for example, message 2 goes to the third selected
    /// shunt's row. This relies on the messages lining up with calcReportList.
    /// </summary>
    public List<CalculationReportItem> UpdateRecalculatedShunts()
    {
      List<string> statusMessages =
        shuntService.UpdateMultipleShunts(this.belviLixShuntList, recalcShuntList);

      for (int i = 0; i < statusMessages.Count; i++)
      {
        calcReportList[i].UpdateStatus = statusMessages[i];
      }

      return calcReportList;
    }

    public abstract List<BelviLixProjectSystem> GetBelviLixPipingSystems();
    public abstract string GetPlatformName();
    public abstract string GetPlatformVersion();

    #endregion

    #region Private methods

    /// <summary>
    /// Builds one report row per recalculated shunt. A result is paired with its source by
    /// position: IndexOf gives the result's index, and the shunt at that index in
    /// belviLixShuntList_ is compared with it. Matching product data means a data update; otherwise
    /// the unit is a replacement. Error results tell the user to run update. Any other status
    /// leaves CalcStatus and OperType unset.
    /// </summary>
    private void GenerateCalculationReport(ref List<Shunt> recalcShuntList_, List<Shunt> belviLixShuntList_)
    {
      this.calcReportList = new List<CalculationReportItem>();
      foreach (Shunt shunt in recalcShuntList_)
      {
        CalculationReportItem item = new CalculationReportItem();

        item.ProductCode = shunt.ProductCode;
        item.UserCode = shunt.UserCode;

        if (shunt.CalcStatus == Shunt.CalcStatusValue.Success)
        {
          item.CalcStatus = "Success";
          if (shunt.ProductDataComparison(belviLixShuntList_[recalcShuntList_.IndexOf(shunt)]))
          {
            item.OperType = "Unit data update";
          }
          else
          {
            item.OperType = "Unit replacement";
          }
        }
        else if (shunt.CalcStatus == Shunt.CalcStatusValue.Error)
        {
          item.CalcStatus = "Error";
          item.OperType = "Please run update command";
        }

        calcReportList.Add(item);
      }
    }

    #endregion
  }
}
