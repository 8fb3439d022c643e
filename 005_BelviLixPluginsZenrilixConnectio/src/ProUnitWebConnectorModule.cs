using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.UI.Views;
using BelviLix.Plugins.ViewModels;
using System;
using System.Collections.Generic;
using BelviLix.Plugins.Models;

namespace BelviLix.Plugins.Zenrilix.ConnectionModule
{

    /// <summary>
    /// Connection via web between the ProUnit dimensioning software and the Revit plugin: asks
    /// whether a new or an existing dimensioning project is used and opens the web application
    /// for it.
    /// </summary>
    public class ProUnitWebConnectorModule : Plugins.ConnectionModule.WebConnectorModule
    {
        private string dimensioningProgramName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dimensioningProgramName">Name of the dimensioning program, which the connection is for</param>
        /// <param name="knownTypes"><see cref="List{Type}"/> Custom types WCF needs to know about.</param>
        public ProUnitWebConnectorModule( string dimensioningProgramName, List<Type> knownTypes ) : base( dimensioningProgramName, knownTypes )
        {
            this.dimensioningProgramName = dimensioningProgramName;
        }

        /// <summary>
        /// Asks whether a new project is created in the dimensioning software or an existing one is
        /// opened; closing the dialog cancels.
        /// </summary>
        public ProjectSelection AskProjectSelection()
        {
            ProjectSelectionViewModel viewModel = new ProjectSelectionViewModel();
            viewModel.Title = dimensioningProgramName;
            viewModel.Information = "Create a new project in the dimensioning software for the unit, or open an existing project there.";
            new ProjectSelectionView( viewModel ).ShowDialog();
            return viewModel.ProjectStatus;
        }

        /// <summary>
        /// Opens the dimensioning software for the project the user chose: a new project is created
        /// there from projectIn's airflows, an existing one is opened (no project or unit id).
        /// </summary>
        /// <param name="retVal">return value from whether the OK button was pressed</param>
        /// <param name="selection">the answer of <see cref="AskProjectSelection"/></param>
        /// <returns>projectOut - the units of the dimensioning software, null when cancelled</returns>
        public AhuProject LaunchDimensioningSoftware( AhuProject projectIn, CustomerData customerData, ConnectionMode mode, ref bool? retVal, string specialName, string specialValue, bool callerIsRevitPlugin, ProjectSelection selection )
        {
            if ( selection == ProjectSelection.Existing )
            {
                mode = ConnectionMode.Update;
            }
            return OpenDimensioningSoftware( projectIn, customerData, mode, ref retVal, specialName, specialValue, callerIsRevitPlugin );
        }

        /// <summary>
        /// Opens the dimensioning software with a project and returns the result when finished
        /// </summary>
        /// <param name="retVal">return value from whether the OK button was pressed</param>
        public AhuProject OpenDimensioningSoftware( AhuProject projectIn, CustomerData customerData, ConnectionMode mode, ref bool? retVal, string specialName = "", string specialValue = "", bool callerIsRevitPlugin = false )
        {
            return base.OpenDimensioningSoftware( projectIn, customerData, mode, out retVal, specialName, specialValue, callerIsRevitPlugin );
        }
    }
}
