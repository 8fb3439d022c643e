/*
 * A modal dialog that picks the target system and user code for a copied shunt. The combo box is
 * filled from the system list passed in. OK accepts only when a system is selected and the user
 * code is non-empty. It then parses the selected system's ID string to an integer, stores it with
 * the code in the read-only properties and closes with a true result. Cancel closes with false,
 * which CommandCopy uses to end its copy loop.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelviLix.Plugins.UI
{
  /// <summary>
  /// Interaction logic for CopyShuntDialog.xaml
  /// </summary>
  public partial class CopyShuntDialog : Window
  {
    private int secCircuitSystemID;
    private string userCode;

    public CopyShuntDialog(string applicationName_, List<BelviLixProjectSystem> heatingSystems_)
    {
      InitializeComponent();

      this.Title = applicationName_ + " - Copy shunt";
      this.secSystemsComboBox.ItemsSource = heatingSystems_;
    }

    #region Properties

    public int SelectedSecCircuitSystemID
    {
      get { return this.secCircuitSystemID; }
      private set { this.secCircuitSystemID = value; }
    }

    public string SelectedUserCode
    {
      get { return this.userCode; }
      private set { this.userCode = value; }
    }


    #endregion

    private void ButtonOKClick(object sender, RoutedEventArgs e)
    {
      // If either check fails, the click is ignored and the dialog stays open without any message.
      if (this.secSystemsComboBox.SelectedIndex >= 0 &&
          !string.IsNullOrEmpty(this.userCodeTextBox.Text))
      {
        BelviLixProjectSystem heatingSystem =
          this.secSystemsComboBox.SelectedItem as BelviLixProjectSystem;

        this.SelectedSecCircuitSystemID = Int32.Parse(heatingSystem.ID);
        this.SelectedUserCode = this.userCodeTextBox.Text;
        this.DialogResult = true;
        this.Close();
      }
    }

    private void ButtonCancelClick(object sender, RoutedEventArgs e)
    {
      this.DialogResult = false;
      this.Close();
    }
  }
}
