using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using BelviLix.Plugins.ViewModels;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.UI.Views
{
    /// <summary>
    /// This is a host base class inherited from UserControls, which hosts the ahus panel.
    /// </summary>
    public partial class BelviLixSelectionsView : UserControl
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="BelviLixSelectionsView"/> class.
        /// </summary>
        public BelviLixSelectionsView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Handles the SelectionChanged event of the MCSystemCombobox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void MCSystemCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SystemSelectionViewModel selectedRow = this.gridAhuSystems.SelectedItem as SystemSelectionViewModel;
            // If ahus row has been selected.
            if (selectedRow != null && selectedRow.IsAhusSystem == false)
            {
                ComboBox cb = sender as ComboBox;
                BelviLixProjectSystem cmbSystemSelected = cb.SelectedItem as BelviLixProjectSystem;

                // Look in to ahu systems items and look for current selected system
                // from combobox (dropdown).
                foreach (ComboBox cmb in Utils.FindVisualChildren<ComboBox>(gridAhuSystems))
                {
                    List<BelviLixProjectSystem> test = cmb.Items.OfType<BelviLixProjectSystem>().ToList();
                    if (test.Contains(cmbSystemSelected))
                    {
                        // Check is current selected system is in enabled state.
                        if (cmb.IsEnabled == false)
                        {
                            // Set selection visible for row items which has combobox disabled.
                            cmb.SelectedItem = cmbSystemSelected;
                        }
                    }
                }
            }
        }
    }
}
