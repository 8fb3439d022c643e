/*
 * Represents one PluginAhu as an entry in the install list: it builds the entry's system-selection
 * view model, applies the last-selected ID, and decides whether the install controls are shown,
 * which is never the case for components.
 */
using System.Collections.Generic;

using BrivoLin.ViewModels;
using BelviLix.Plugins.Models.AHU;
using System.Windows;

namespace BelviLix.Plugins.ViewModels
{
	public class InstallPluginAhuViewModel : VMBase
	{
		private bool canInstall = true;

		public InstallPluginAhuViewModel(PluginPlatform pluginPlatform, PluginAhu ahu, List<BelviLixProjectSystem> belviLixProjectSystem, bool canInstall, InstallViewMode mode, string lastAhuID = "")
		{
			Ahu = ahu;

			// In insert mode a component's selection view model is created as enabled, even though
			// its own install controls stay hidden.
			if (ahu.IsComponent && mode == InstallViewMode.InsertCommand)
			{
				BelviLixSelectionsVM = new BelviLixSelectionsViewModel(pluginPlatform, belviLixProjectSystem, Ahu, true);
			}
			else
			{
				BelviLixSelectionsVM = new BelviLixSelectionsViewModel(pluginPlatform, belviLixProjectSystem, Ahu, canInstall);
			}

			// When a last ID is given, only the matching unit stays selected; otherwise Selected
			// is left unchanged.
			if (!string.IsNullOrEmpty(lastAhuID))
			{
				ahu.Selected = false;
				if (Ahu.ID == lastAhuID)
				{
					ahu.Selected = true;
				}
			}

			if (ahu.IsComponent)
			{

				this.canInstall = false;
			}
			else
			{
				this.canInstall = canInstall;
			}

		}

		public PluginAhu Ahu { get; set; }

		public Visibility CanInstall
		{
			get
			{
				if(canInstall)
				{
					return Visibility.Visible;
				}
				else
				{
					return Visibility.Collapsed;
				}
			}
		}

		public bool Expanded { get; set; }
		public BelviLixSelectionsViewModel BelviLixSelectionsVM { get; set; }
	}
}
