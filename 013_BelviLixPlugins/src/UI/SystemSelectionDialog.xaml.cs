/*
 * A modal dialog that chooses which system supplies a shunt's primary circuit, from the list
 * passed in. OK parses the selected system's ID string to an integer, stores it in
 * PrimCircuitSystemID and closes with a true result. With no selection, OK shows a prompt and the
 * dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelviLix.Plugins.UI
{
  /// <summary>
  /// Interaction logic for SystemSelectionDialog.xaml
  /// </summary>
  public partial class SystemSelectionDialog : Window
  {
    private int primCircuitSystemID;

    public SystemSelectionDialog(string applicationName_, List<BelviLixProjectSystem> heatingSystems_)
    {
      InitializeComponent();

      this.Title = applicationName_ + " - System selection";
      this.BelviLixHeatingSystemsCombo.ItemsSource = heatingSystems_;
    }

    #region Properties
    
    public int PrimCircuitSystemID
    {
      get { return this.primCircuitSystemID; }
      private set { this.primCircuitSystemID = value; }
    }

    #endregion

    private void BtnOKClick(object sender, RoutedEventArgs e)
    {
      if (this.BelviLixHeatingSystemsCombo.SelectedIndex >= 0)
      {
        BelviLixProjectSystem heatingSystem =
          this.BelviLixHeatingSystemsCombo.SelectedItem as BelviLixProjectSystem;

        this.PrimCircuitSystemID = Int32.Parse(heatingSystem.ID);
        this.DialogResult = true;
        this.Close();
      }
      else
      {
        MessageBox.Show(
          "Please the select BelviLix system first.", "System for primary circuit");
      }
    }

    /// <summary>
    /// Closing without setting DialogResult makes ShowDialog return false, so CommandInsert stops.
    /// </summary>
    private void BtnCancelClick(object sender, RoutedEventArgs e)
    {
      this.Close();
    }
  }
}
