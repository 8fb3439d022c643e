/*
 * View model of the install dialog for Revit: it passes the Revit platform to the shared base and
 * adds a preview that follows the unit or component currently chosen. Dispose releases the preview
 * and reports whether that worked.
 */
using System;
using System.Collections.Generic;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.ViewModels
{
    public class RevitInstallViewModel : InstallViewModel
    {
        public RevitInstallViewModel(CustomerData customerData, List<BelviLixProjectSystem> belviLixProjectSystem, AhuProject project, InstallViewMode mode, bool validateSystems = true)
            : base(PluginPlatform.Revit, customerData, belviLixProjectSystem, project, mode, validateSystems, true)
        {
            this.PreviewViewModel = new PreviewViewModel();
            // Assigning again the value chosen by the base constructor, now that the preview
            // exists, shows that unit in the preview.
            this.CurrentAhuOrComponent = base.CurrentAhuOrComponent;
        }

        /// <summary>
        /// Each assignment, also one made through the base type, updates the preview too (once the
        /// preview exists: the base constructor assigns before it is made).
        /// </summary>
        public override PluginAhu CurrentAhuOrComponent
        {
            get => base.CurrentAhuOrComponent;
            set
            {
                base.CurrentAhuOrComponent = value;
                if (this.PreviewViewModel != null)
                {
                    this.PreviewViewModel.Ahu = value;
                }
            }
        }

        public PreviewViewModel PreviewViewModel { get; set; }

        public bool Dispose()
        {
            try
            {
                // Returns false if disposing the preview throws, and true otherwise, also when
                // there is no preview.
                this.PreviewViewModel?.Dispose();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
