using BelviLix.Plugins.Models.Device;
using BelviLix.Plugins.ViewModels;
using System;
using System.Collections.Generic;
using BelviLix.Plugins.Models;

namespace BelviLix.Plugins.Zenrilix.ConnectionModule
{

    /// <summary>
    /// Connection via web and Revit plugin which runs inside Revit
    /// </summary>
    public class ProSilencerWebConnectorModule : Plugins.ConnectionModule.WebConnectorModule
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dimensioningProgramName">Name of the dimensioning program, which the connection is for</param>
        /// <param name="knownTypes"><see cref="List{Type}"/> Custom types WCF needs to know about.</param>
        public ProSilencerWebConnectorModule( string dimensioningProgramName, List<Type> knownTypes ) : base( dimensioningProgramName, knownTypes )
        {
        }

        /// <summary>
        /// Opens the dimensioning software with a project and returns the result when finished
        /// </summary>
        /// <param name="projectIn">Project to show in dimensioning software</param>
        /// <param name="customerData">Customer information</param>
        /// <param name="mode">Connection mode to use when starting dimensioning software</param> 
        /// <param name="retVal">return value from whether the OK button was pressed</param> 
        /// <param name="specialName">special name for selecting which web application to open</param>
        /// <param name="specialValue">special value for selecting which web application to open</param>
        /// <param name="callerIsRevitPlugin">true if caller is Revit plugin</param>
        /// <returns>projectOut - Project that is automatically updated and returned</returns>

        public new DeviceProject OpenDimensioningSoftware( DeviceProject projectIn, CustomerData customerData, ViewModels.ConnectionMode mode, out bool? retVal, string specialName = "", string specialValue = "", bool callerIsRevitPlugin = false )
        {
            // Captures the caller's address before the base call runs, so it can be written back
            // afterwards.
            string webApplicationUrl = customerData.WebApplicationUrl;

            // Call the web-service
            customerData.WebApplicationUrl = customerData.WebApplicationUrl;
            // The base call can change customerData.WebApplicationUrl; the address is saved first
            // so the caller's object gets it back once the call returns.
            DeviceProject retVal1 = base.OpenDimensioningSoftware( projectIn, customerData, mode, out retVal, specialName, specialValue, callerIsRevitPlugin );
            // Restore happens only when the base call returns normally; if it throws, customerData
            // keeps whatever address the base call left in it.
            customerData.WebApplicationUrl = webApplicationUrl;
            // retVal is set by the base call and passed through unchanged; the returned project is
            // whatever the base call produced.
            return retVal1;
        }
    }
}
