/*
 * Binds one system picker for a unit to a list of project systems, and either to a set of
 * connections or, for the unit's own system, to its SystemID. The constructor settles enabled
 * state and a default system, then EnableConnections derives the connection and plug flags.
 * Reading BelviLixSystem looks up the first connection's SystemID, or the unit's, in the list.
 * Writing it stores the chosen system's ID on the connections and passes it to the unit's
 * components. ConnectionStatus switches all connections together.
 */
using System;
using System.Collections.Generic;

using BrivoLin.ViewModels;
using BelviLix.Plugins.Models.AHU;
using System.Linq;

namespace BelviLix.Plugins.ViewModels
{
	public class SystemSelectionViewModel : VMBase
	{
		private List<BelviLixProjectSystem> systems;
		private List<AhuConnection> connections;
		private PluginAhu ahu;
		private bool isCooling;
		private PluginPlatform pluginPlatform;

		public SystemSelectionViewModel(
            PluginPlatform pluginPlatform, 
            string systemName,
            string arrowImage,
            List<BelviLixProjectSystem> systems, 
            List<AhuConnection> ahuConnections, 
            PluginAhu ahu, 
            bool isEnabled, 
            bool isCooling, 
            bool isAhusSystem = false)
		{
			this.pluginPlatform = pluginPlatform;

			SystemName = systemName;
			ArrowImage = arrowImage;
			this.systems = systems;
			connections = ahuConnections;
			this.ahu = ahu;
			this.isCooling = isCooling;
			IsEnabled = isEnabled;
			IsAhusSystem = isAhusSystem;

			// A null or empty system list disables the picker, whatever isEnabled was.
			if (this.systems == null ||(this.systems != null && this.systems.Count == 0))
			{
				IsEnabled = false;
			}

			// A single system is assigned through the setter. IsAhusSystem is set above, so with
			// no connections this assignment reaches the unit's SystemID.
			if (this.systems != null && this.systems.Count == 1)
			{
				BelviLixSystem = systems[0];
			}

			if (pluginPlatform == PluginPlatform.Revit && systems != null && systems.Count > 0)
			{
				// For PluginPlatform.Revit, when there are no connections or the first
				// connection's SystemID is blank or "-1", the system with ID "-1" is chosen. If no
				// system has that ID, null is assigned and the setter clears the IDs.
				if (ahuConnections == null || ahuConnections.Count == 0 || (ahuConnections.Count > 0 && (string.IsNullOrWhiteSpace(ahuConnections[0].SystemID) || ahuConnections[0].SystemID == "-1")))
				{
					BelviLixSystem = systems.Find(sys => sys.ID == "-1");
				}
			}

			this.isCooling = isCooling;
			EnableConnections();
		}

		public bool IsAhusSystem { get; private set; }

		public bool IsEnabled { get; private set; }

		public bool IsConnectionEnabled { get; private set; }

		public bool IsPlugFeatureVisible { get; private set; }

		public bool IsPlugFeatureEnabled { get; private set; }

		public BelviLixProjectSystem BelviLixSystem
		{
			get
			{
				// Only the first connection is read; the setter writes the same ID to all of them.
				if (connections != null && connections.Count > 0)
				{
					return GetConnectionSystem(connections[0]);
				}
				return systems?.Find(system => system.ID.Equals(ahu.SystemID));
			}
			set
			{
				
					if (connections != null && connections.Count > 0)
					{
						connections.ForEach(conn => SetConnectionSystem(value, conn));
						// Duct connections also push the ID to the unit's components, using the
						// first connection's SystemType. For pipes this happens only on
						// PluginPlatform.AutoCAD, where the cooling or heating return connections,
						// chosen by isCooling, get the ID too.
						if (connections[0].ConnectionType.ToLower().Equals("duct"))
						{
							ahu.SetConnectionSystemToComponents(systems.Find(system => system.Equals(value))?.ID ?? string.Empty, connections[0].SystemType);
						}
						else
						{
							if(pluginPlatform == PluginPlatform.AutoCAD)
							{
							var ahuConnections = isCooling ? ahu.GetPipeCoolingReturnConnections() : ahu.GetPipeHeatingReturnConnections();
							foreach (var conn in ahuConnections)
							{
								SetConnectionSystem(value, conn);
							}
							ahu.SetPipeConnectionSystemToComponents(systems.Find(system => system.Equals(value))?.ID ?? string.Empty, isCooling);
							}
						}
					}
					else if (IsAhusSystem)
					{
						ahu.SystemID = systems.Find(system => system.Equals(value))?.ID ?? string.Empty;
					}
				
			}
		}

		public bool ConnectionStatus
		{
			// Returns false when there are no connections; otherwise it reflects only the first
			// connection.
			get { return connections != null && connections.Count > 0 && connections[0].ConnectionStatus; }
			set
			{
				// Every connection gets the value, and IsConnectionEnabled mirrors it so that
				// bound controls update.
				connections.ForEach(c => { c.ConnectionStatus = value; });
				IsConnectionEnabled = value;
				NotifyPropertyChanged("IsConnectionEnabled");
			}
		}

		public List<BelviLixProjectSystem> BelviLixSystems
		{
			get { return systems; }
			private set { }
		}

		public string SystemName { get; private set; }
		public string ArrowImage { get; private set; }

		/// <summary>
		/// When the picker is enabled, IsConnectionEnabled becomes true if there is a connection
		/// list, even an empty one, or if this is a unit-system picker; otherwise it keeps its
		/// previous value. The plug feature is enabled along with the connection, but it is shown
		/// only for non-unit pickers that have at least one connection and none of type "pipe".
		/// </summary>
		private void EnableConnections()
		{
			if (!IsEnabled)
			{
				IsConnectionEnabled = IsEnabled;
			}
			else if(connections != null)
			{
				IsConnectionEnabled = systems.Count > 0 ? true : false;
			}
			else if (IsAhusSystem)
			{
				IsConnectionEnabled = systems.Count > 0 ? true : false;
			}

			IsPlugFeatureEnabled = IsConnectionEnabled;
			if (IsAhusSystem || connections == null || connections.Count() < 1 || connections.Any(c => c.ConnectionType == "pipe"))
			{
				IsPlugFeatureVisible = false;
				return;
			}
			IsPlugFeatureVisible = true;
		}

		private void SetConnectionSystem(BelviLixProjectSystem value, AhuConnection connection)
		{
			if (connection != null)
			{
				if (value == null)
				{
					connection.SystemID = string.Empty;
				}
				else
				{
					// The stored ID comes from the list entry that Equals the given value.
					connection.SystemID = systems.Find(system => system.Equals(value)).ID;
				}
			}
		}

		private BelviLixProjectSystem GetConnectionSystem(AhuConnection connection)
		{
			if (connection != null)
			{
				return systems?.Find(system => system.ID.Equals(connection.SystemID));
			}
			return null;
		}

		/// <summary>
		/// Keeps systemID when the list contains it. Otherwise an unclassified type falls back to
		/// the first system, and any other type to the first system of that type. If neither is
		/// found, the original ID is returned. Example: an absent ID with an unclassified type and
		/// systems [A, B] yields A's ID.
		/// </summary>
		private string VerifySystemID(MagiDefines.EWA_SystemType systemType, string systemID)
		{
			if (!systems.Exists(mcv => (mcv.ID == systemID)))
			{
				if (systemType == MagiDefines.EWA_SystemType.EWA_ST_UNCLASSIFIED)
				{
					if (systems.Count > 0)
					{
						return systems[0].ID;
					}
				}
				else
				{
					BelviLixProjectSystem system = systems.Find(mcv => (mcv.SystemTypeID == systemType));
					if (system != null)
					{
						return system.ID;
					}
				}
			}
			return systemID;
		}
	}
}
