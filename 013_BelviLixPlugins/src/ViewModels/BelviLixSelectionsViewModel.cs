/*
 * Builds the rows of a system-selection grid for one air handling unit or component. The
 * constructor stores the project systems, the unit and an enabled flag, then fills AhuSystems
 * once. The rows are an optional whole-unit row on AutoCAD, one row per recognised duct
 * connection, then up to four pipe rows. Each row gets a dropdown list filtered from the project
 * systems by EWA system type, and pipe rows also by heating or cooling flag. The installation
 * height is exposed as text and written back to the unit whenever it parses as a number.
 */
using BelviLix.Plugins.Models.AHU;
using static BelviLix.Plugins.Models.CustomerData;
using MagiDefines;
using BrivoLin.Utils;
using BrivoLin.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BelviLix.Plugins.ViewModels
{
    public class BelviLixSelectionsViewModel : VMBase
    {
        private List<BelviLixProjectSystem> belviLixProjectSystems;
        PluginAhu currentAhuOrComponent;
        /// <summary>
        /// Fixed at construction and never changed afterwards. Every row's enabled state is
        /// combined with it, so false disables all rows, including the whole-unit row.
        /// </summary>
        bool isEnabled;

        /// <summary>
        /// The fields must be set before GetAhuSystems runs, because the row builders read the
        /// system list, the unit and isEnabled. currentAhu is dereferenced here and in the
        /// builders, so it must not be null.
        /// </summary>
        public BelviLixSelectionsViewModel(PluginPlatform pluginPlatform, List<BelviLixProjectSystem> belviLixProjectSystem, PluginAhu currentAhu, bool isEnabled)
        {
            belviLixProjectSystems = belviLixProjectSystem;
            currentAhuOrComponent = currentAhu;
            this.isEnabled = isEnabled;
            GetAhuSystems(pluginPlatform, currentAhu);
            // Goes through the setter, which parses the text and writes the number back to the
            // unit.
            InstallationHeight_mm = currentAhuOrComponent.InstallationHeight_mm.ToString();
        }
        
        public PluginAhu Ahu
        {
            get { return currentAhuOrComponent; }
            set { currentAhuOrComponent = value; NotifyPropertyChanged("Ahu"); }
        }

        public System.Windows.Visibility AdvancedVisibility
        {
            get
            {
                // Components hide the advanced section and full units show it.
                if (Ahu.IsComponent) return System.Windows.Visibility.Collapsed;
                return System.Windows.Visibility.Visible;
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
        }

        /// <summary>
        /// Filled once by the constructor. Duct rows come first, then pipe rows, in the order the
        /// builders add them.
        /// </summary>
        public ObservableCollection<SystemSelectionViewModel> AhuSystems { get; set; }

        /// <summary>
        /// Gets or sets the installation height in the GUI.
        /// </summary>
        public string InstallationHeight_mm
        {
            get
            {
                // With no unit the box shows empty text, and the setter then ignores input.
                if (currentAhuOrComponent != null)
                    return currentAhuOrComponent.InstallationHeight_mm.ToString();
                return string.Empty;
            }
            set
            {
                // Text that does not parse, such as "12a", is ignored and the unit keeps its old
                // height, so the getter keeps showing the previous number. "2500" stores 2500.0.
                double installationHeightmm = 0;
                if (double.TryParse(value, out installationHeightmm))
                    if (currentAhuOrComponent != null)
                        currentAhuOrComponent.InstallationHeight_mm = installationHeightmm;
            }
        }

        /// <summary>
        /// Get the systems for the given EWA system type
        /// </summary>
        /// <param name="systemEWATypeID"></param>
        /// <returns></returns>
        private List<BelviLixProjectSystem> GetBelviLixSystems(MagiDefines.EWA_SystemType systemEWATypeID)
        {
            // With no project systems every caller gets null, not an empty list.
            if (belviLixProjectSystems == null) return null;
            if (systemEWATypeID == MagiDefines.EWA_SystemType.kSTypeUnknown)
            {
                // Unknown means any duct system: every system except kSTypePitch. The AutoCAD
                // whole-unit row uses it, and so does the lookup of an earlier paired system.
                return belviLixProjectSystems.FindAll(sys => sys.SystemTypeID != MagiDefines.EWA_SystemType.kSTypePitch);
            }
            else
            {
                // FindAll returns a new list, so callers may add to it without changing
                // belviLixProjectSystems.
                return belviLixProjectSystems.FindAll(sys => sys.SystemTypeID == systemEWATypeID);
            }
        }

        /// <summary>
        /// Collects systems to be shown in data grid as dropdown items
        /// </summary>
        /// <param name="pluginPlatform"></param>
        /// <param name="currentAhu"></param>
        private void GetAhuSystems(PluginPlatform pluginPlatform, PluginAhu currentAhu)
        {
            // Duct rows are added before pipe rows, which fixes their order in the grid.
            AhuSystems = new ObservableCollection<SystemSelectionViewModel>();
            AddAhuDuctSystems(pluginPlatform, currentAhu);
            AddAhuPipeSystems(pluginPlatform);
        }

        /// <summary>
        /// Adds duct connections from AHU to the duct systems
        /// </summary>
        /// <param name="pluginPlatform"></param>
        /// <param name="currentAhu"></param>
        private void AddAhuDuctSystems(PluginPlatform pluginPlatform, PluginAhu currentAhu)
        {
            // Only on AutoCAD does the grid get a leading whole-unit row. It has no connections,
            // offers all non-pitch systems, and is enabled only for full units when the grid is
            // enabled.
            if (pluginPlatform == PluginPlatform.AutoCAD)
                AhuSystems.Add(new SystemSelectionViewModel(pluginPlatform, "Ahu system", string.Empty, GetBelviLixSystems(MagiDefines.EWA_SystemType.kSTypeUnknown), null, currentAhuOrComponent, !currentAhu.IsComponent && isEnabled, false, true));
            List<AhuConnection> sortedConnections = currentAhuOrComponent.SortDuctConnections();
            // Null entries are skipped, and a connection whose SystemType matches none of the four
            // names below gets no row. Matching ignores case, so "Supply" and "SUPPLY" both match.
            // Each accepted connection gets its own row, in the order SortDuctConnections returns.
            foreach (AhuConnection ductConnection in sortedConnections.Where(c => c != null))
            {
                switch (ductConnection.SystemType.ToLower())
                {
                    case "outdoor":
                        AddDuctSystem(pluginPlatform, ductConnection.SystemDescription, CustomerSpecificData.ArrowRightOutdoor, MagiDefines.EWA_SystemType.kSTypeOutdoor, new List<AhuConnection>() { ductConnection });
                        break;
                    case "supply":
                        AddDuctSystem(pluginPlatform, ductConnection.SystemDescription, CustomerSpecificData.ArrowRightSupply, MagiDefines.EWA_SystemType.kSTypeSupply, new List<AhuConnection>() { ductConnection });
                        break;
                    case "extract":
                        AddDuctSystem(pluginPlatform, ductConnection.SystemDescription, CustomerSpecificData.ArrowRightExtract, MagiDefines.EWA_SystemType.kSTypeExtract, new List<AhuConnection>() { ductConnection });
                        break;
                    case "exhaust":
                        AddDuctSystem(pluginPlatform, ductConnection.SystemDescription, CustomerSpecificData.ArrowRightExhaust, MagiDefines.EWA_SystemType.kSTypeExhaust, new List<AhuConnection>() { ductConnection });
                        break;
                }
            }
        }

        /// <summary>
        /// Adds given duct connection to the duct systems
        /// </summary>
        /// <param name="pluginPlatform"></param>
        /// <param name="systemDescription"></param>
        /// <param name="arrowName"></param>
        /// <param name="systemEWATypeID"></param>
        /// <param name="ahuConnections"></param>
        private void AddDuctSystem(PluginPlatform pluginPlatform, string systemDescription, string arrowName, MagiDefines.EWA_SystemType systemEWATypeID, List<AhuConnection> ahuConnections)
        {
            List<BelviLixProjectSystem> belvilixSystems;
            BelviLixProjectSystem ahusSystem;
            // A blank description is replaced by a default for the type. When the unit has more
            // than one connection of this EWA type, the name also gets " (extra)", unless the
            // connection's SystemTypeID from its third character on is exactly "1". For example,
            // two unnamed supply connections each give a "Supply system (extra)" row.
            if (string.IsNullOrWhiteSpace(systemDescription))
            {
                // If there is no system description, set it according to EWA system type
                switch (systemEWATypeID)
                {
                    case MagiDefines.EWA_SystemType.kSTypeOutdoor:
                        systemDescription = "Outdoor system";
                        break;
                    case MagiDefines.EWA_SystemType.kSTypeSupply:
                        systemDescription = "Supply system";
                        break;
                    case MagiDefines.EWA_SystemType.kSTypeExtract:
                        systemDescription = "Extract system";
                        break;
                    case MagiDefines.EWA_SystemType.kSTypeExhaust:
                        systemDescription = "Exhaust system";
                        break;
                }
                // Check if there is several ahu systems for one system type
                if (currentAhuOrComponent.Connections.FindAll(conn => conn.GetSystemTypeEWA() == systemEWATypeID).Count() > 1)
                {
                    // Do not add 'extra' to the name, if ahu is 8 section, because those are extract 2's
                    if (ahuConnections[0].SystemTypeID.Substring(2) != "1")
                        systemDescription = string.Format("{0} {1}", systemDescription, "(extra)");
                }
            }
            // Only a SystemID that is set and not "-1" counts as an existing pairing. In that case
            // the paired system is looked up among all non-pitch systems and appended if this
            // type's list lacks it. The list here is a fresh copy, so the addition affects only
            // this row's dropdown.
            belvilixSystems = GetBelviLixSystems(systemEWATypeID);
            // If there is already a system name paired to ahu connection but we do not have it in our system list, then add it
            if (ahuConnections != null && ahuConnections.Count > 0 && !string.IsNullOrWhiteSpace(ahuConnections[0].SystemID) && ahuConnections[0].SystemID != "-1")
            {
                // Keeps a system chosen earlier visible in the list even when its type no longer
                // matches this connection. If belvilixSystems is null this throws.
                if (!belvilixSystems.Exists(c => c.ID == ahuConnections[0].SystemID))
                {
                    List<BelviLixProjectSystem> allBelviLixSystems = GetBelviLixSystems(MagiDefines.EWA_SystemType.kSTypeUnknown);
                    // If the ID is found nowhere, the dropdown stays as filtered and the pairing
                    // has no matching item.
                    ahusSystem = allBelviLixSystems.Where(c => c.ID == ahuConnections[0].SystemID).FirstOrDefault();
                    if (ahusSystem != null)
                        belvilixSystems.Add(ahusSystem);
                }
            }
            // A row is enabled only when it has at least one connection and the grid is enabled.
            // The icon path is the arrow name under Resources.
            AhuSystems.Add(new SystemSelectionViewModel(pluginPlatform, systemDescription, "Resources/" + arrowName, 
                belvilixSystems, ahuConnections, currentAhuOrComponent, ahuConnections != null && ahuConnections.Count > 0 && isEnabled, false, false));
        }

        /// <summary>
        /// Adds given pipe connection to the pipe systems
        /// </summary>
        /// <param name="pluginPlatform"></param>
        private void AddAhuPipeSystems(PluginPlatform pluginPlatform)
        {
            // Each of these lists becomes at most one row holding all connections of that kind. An
            // empty or null list gives no row. Rows are added in the order heating supply, heating
            // return, cooling supply, cooling return, and all use the same icon.
            List<AhuConnection> heatingSupplyConnections = currentAhuOrComponent.GetPipeHeatingSupplyConnections();
            // Return rows are added only on Revit, and they filter by kSTypePitchReturn. On other
            // platforms the supply rows are labelled simply "Heating system" and "Cooling system".
            List<AhuConnection> heatingReturnConnections = currentAhuOrComponent.GetPipeHeatingReturnConnections();
            // Cooling rows pass true as the eighth constructor argument where heating rows pass
            // false. Otherwise the two kinds are built the same way.
            List<AhuConnection> coolingSupplyConnections = currentAhuOrComponent.GetPipeCoolingSupplyConnections();
            // Supply rows filter by kSTypePitch, and each row also filters by the heating or
            // cooling flag.
            List<AhuConnection> coolingReturnConnections = currentAhuOrComponent.GetPipeCoolingReturnConnections();

            /**     heating supply     **/
            if (heatingSupplyConnections != null && heatingSupplyConnections.Count > 0)
                AhuSystems.Add(new SystemSelectionViewModel(pluginPlatform, (pluginPlatform == PluginPlatform.Revit) ? "Heating supply system" : "Heating system", "Resources/arrows_pink_cyan.png",
                    GetBelviLixSystems(MagiDefines.EWA_SystemType.kSTypePitch, Utils.PipeSystemType.Heating), heatingSupplyConnections,
                    currentAhuOrComponent, heatingSupplyConnections != null && heatingSupplyConnections.Count > 0 && isEnabled, false, false));
            /**     heating return     **/
            if (heatingReturnConnections != null && heatingReturnConnections.Count > 0 && pluginPlatform == PluginPlatform.Revit)
                AhuSystems.Add(new SystemSelectionViewModel(pluginPlatform, "Heating return system", "Resources/arrows_pink_cyan.png",
                    GetBelviLixSystems(MagiDefines.EWA_SystemType.kSTypePitchReturn, Utils.PipeSystemType.Heating), heatingReturnConnections,
                    currentAhuOrComponent, heatingReturnConnections != null && heatingReturnConnections.Count > 0 && isEnabled, false, false));
            /**     cooling supply     **/
            if (coolingSupplyConnections != null && coolingSupplyConnections.Count > 0)
                AhuSystems.Add(new SystemSelectionViewModel(pluginPlatform, (pluginPlatform == PluginPlatform.Revit) ? "Cooling supply system" : "Cooling system", "Resources/arrows_pink_cyan.png",
                    GetBelviLixSystems(MagiDefines.EWA_SystemType.kSTypePitch, Utils.PipeSystemType.Cooling), coolingSupplyConnections,
                    currentAhuOrComponent, coolingSupplyConnections != null && coolingSupplyConnections.Count > 0 && isEnabled, true, false));
            /**     cooling return     **/
            if (coolingReturnConnections != null && coolingReturnConnections.Count > 0 && pluginPlatform == PluginPlatform.Revit)
                AhuSystems.Add(new SystemSelectionViewModel(pluginPlatform, "Cooling return system", "Resources/arrows_pink_cyan.png",
                    GetBelviLixSystems(MagiDefines.EWA_SystemType.kSTypePitchReturn, Utils.PipeSystemType.Cooling), coolingReturnConnections,
                    currentAhuOrComponent, coolingReturnConnections != null && coolingReturnConnections.Count > 0 && isEnabled, true, false));
        }

        /// <summary>
        /// Get the systems for the given EWA system type and pipe system type
        /// </summary>
        /// <param name="systemEWATypeID"></param>
        /// <param name="pipeSystemType"></param>
        /// <returns></returns>
        private List<BelviLixProjectSystem> GetBelviLixSystems(MagiDefines.EWA_SystemType systemEWATypeID, Utils.PipeSystemType pipeSystemType)
        {
            // As in the other overload, a missing project system list yields null.
            if (belviLixProjectSystems == null) return null;
            if (systemEWATypeID == MagiDefines.EWA_SystemType.kSTypeUnknown)
            {
                // Unknown returns the stored list itself, not a copy, unlike the filtered branch
                // below.
                return belviLixProjectSystems;
            }
            else
            {
                // A system is kept when its type matches exactly and its PipeSystemType shares any
                // bit with the requested one. So a value carrying both the heating and the cooling
                // bits appears in the heating rows and the cooling rows.
                return belviLixProjectSystems.FindAll(sys => sys.SystemTypeID == systemEWATypeID && (sys.PipeSystemType & pipeSystemType) > 0);
            }
        }
    }
}
