/*
 * Backs the install dialog. The constructor sets button labels and visibility from the mode and
 * turns each project unit into an InstallPluginAhuViewModel, adding children in update and insert
 * modes. It then expands one entry and points a single AhuDataViewModel at it. Setting
 * CurrentAhuOrComponent forwards the unit to that AhuDataViewModel, which rewrites its temp PDFs.
 * ValidateConnectionSystems checks the selected non-component units.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows;

using BrivoLin.ViewModels;
using BelviLix.Plugins.Models;
using System;

namespace BelviLix.Plugins.ViewModels
{
	public class InstallViewModel : VMBase
	{
		private List<BelviLixProjectSystem> belviLixProjectSystems;
		private Models.AHU.PluginAhu currentAhuOrComponent;
		private bool validateSystemSelections;

		public InstallViewModel(PluginPlatform pluginPlatform, 
                                CustomerData customerData, 
                                List<BelviLixProjectSystem> belviLixProjectSystem, 
                                Models.AHU.AhuProject project, InstallViewMode mode, 
                                bool validateSystems = true, 
                                bool showImportButton = false)
		{
			validateSystemSelections = validateSystems;
			AhusAndComponentsVM = new List<InstallPluginAhuViewModel>();

            // ViewDataCommand is read-only: the button reads Close instead of Cancel, and Insert
            // and Import are hidden. Import is shown only when showImportButton is true and the
            // mode is not view.
            CancelButtonContent = mode == InstallViewMode.ViewDataCommand ? "Close" : "Cancel";
            InsertButtonContent = mode == InstallViewMode.UpdateCommand ? "OK" : "Insert";
            InsertButtonVisibility = mode == InstallViewMode.ViewDataCommand ? Visibility.Hidden : Visibility.Visible;
            ImportButtonVisibility = mode == InstallViewMode.ViewDataCommand ? Visibility.Hidden : showImportButton == false ? Visibility.Hidden : Visibility.Visible; 

			if (customerData.Logo != null)
			{
				CustomerLogo = customerData.Logo;
			}

			CustomerData = customerData;

			belviLixProjectSystems = belviLixProjectSystem;
			if (project != null && project.Ahus != null)
			{
				foreach (Models.AHU.PluginAhu ahu in project.Ahus)
				{
					switch (mode)
					{
						// In view mode nothing is installable and children are not listed.
						case InstallViewMode.ViewDataCommand:
							AhusAndComponentsVM.Add(new InstallPluginAhuViewModel(pluginPlatform, ahu, belviLixProjectSystem, false, mode));
							break;
						// In update mode a unit or child is installable only when its UpdateAction
						// is Update. Children follow their parent in the same flat list.
						case InstallViewMode.UpdateCommand:
							bool canInstall = false;
							if (ahu.UpdateAction == Models.AHU.UpdateActions.Update)
							{
								canInstall = true;
							}
							AhusAndComponentsVM.Add(new InstallPluginAhuViewModel(pluginPlatform, ahu, belviLixProjectSystem, canInstall, mode));
							foreach (Models.AHU.PluginAhu child in ahu.Childs)
							{
								AhusAndComponentsVM.Add(new InstallPluginAhuViewModel(pluginPlatform, child, belviLixProjectSystem, child.UpdateAction == Models.AHU.UpdateActions.Update, mode));
							}
                                // This repeats the import rule for each unit and gives the same
                                // result, since the mode here is never view.
                                ImportButtonVisibility = showImportButton ? Visibility.Visible : Visibility.Hidden;
							break;

						case InstallViewMode.InsertCommand:
							// SelectedAhuID is passed so that only that unit stays selected.
							// Children are added as not installable and keep their Selected value.
							AhusAndComponentsVM.Add(new InstallPluginAhuViewModel(pluginPlatform, ahu, belviLixProjectSystem, true, mode, project.SelectedAhuID));
							ahu.Childs.ForEach(child =>
							{
								AhusAndComponentsVM.Add(new InstallPluginAhuViewModel(pluginPlatform, child, belviLixProjectSystem, false, mode));
							});
							break;
					}

				}
			}
			else
			{
				// With no project or no Ahus, a blank PluginAhu gives this branch one entry, so
				// the indexing below has something to point at.
				AhusAndComponentsVM.Add(new InstallPluginAhuViewModel(pluginPlatform, new Models.AHU.PluginAhu(), belviLixProjectSystem, true, mode));
			}
			var expandIndex = 0;
			// FindIndex returns -1 when nothing matches, so the index falls back to the first
			// entry. Example: a match on the third entry expands index 2.
			if (project != null && !string.IsNullOrEmpty(project.SelectedAhuID))
			{
				expandIndex = AhusAndComponentsVM.FindIndex(c=>c.Ahu.ID == project.SelectedAhuID);
				if (expandIndex < 0)
				{
					expandIndex = 0;
				}
			}
			AhusAndComponentsVM[expandIndex].Expanded = true;
			currentAhuOrComponent = AhusAndComponentsVM[expandIndex].Ahu;

			// The AhuDataViewModel must exist before the property setter runs, because the setter
			// dereferences it. The setter then receives the same unit, so no PDFs are recreated.
			AhuDataViewModel = new AhuDataViewModel(currentAhuOrComponent);
			CurrentAhuOrComponent = AhusAndComponentsVM[expandIndex].Ahu;
		}

		public List<InstallPluginAhuViewModel> AhusAndComponentsVM { get; set; }

		public virtual Models.AHU.PluginAhu CurrentAhuOrComponent
		{
			get { return currentAhuOrComponent; }
			set
			{ 

				currentAhuOrComponent = value; 
				AhuDataViewModel.Ahu = currentAhuOrComponent;
			}
		}

		public Image CustomerLogo { get; set; }

		public AhuDataViewModel AhuDataViewModel { get; set; }

		public string DialogsTitle
		{
			get
			{
				// Only major, minor and build appear in the title; the revision is dropped.
				Version versionInfo = InstallationInfo.GetInstance().GetApplicationVersion();
				string version = string.Format("{0}.{1}.{2}", versionInfo.Major, versionInfo.Minor, versionInfo.Build);
				return CustomerData.ApplicationName + " - " + version;
			}
		}

		public string CancelButtonContent { get; set; }

		public string InsertButtonContent { get; set; }
        public Visibility InsertButtonVisibility { get; set; }
        public Visibility ImportButtonVisibility { get; set; }

		public CustomerData CustomerData { get; private set; }

		/// <summary>
		/// Returns true when validation was turned off in the constructor. Otherwise it returns
		/// false as soon as any selected non-component unit has an empty SystemID or fails its own
		/// connection check; components and unselected units are skipped.
		/// </summary>
		public bool ValidateConnectionSystems()
		{
			if(!validateSystemSelections)
			{
				return true;
			}
			foreach (var p in AhusAndComponentsVM)
			{
				if(p.Ahu.Selected && !p.Ahu.IsComponent)
				{
					if(string.IsNullOrEmpty(p.Ahu.SystemID) || !p.Ahu.ValidateConnectionSystems())
					{
						return false;
					}
				}
			}

			return true;
		}
	}
}
