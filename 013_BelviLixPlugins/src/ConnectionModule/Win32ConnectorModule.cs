/*
 * Runs a local dimensioning executable and converts the XML file it writes into an AHU project. A
 * subclass supplies the command line through GetArgumentsForDimensioningProgram, which receives
 * the path of a fresh temp XML file. OpenDimensioningSoftware checks that the executable exists,
 * runs it to completion, then reads that file back.
 */
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace BelviLix.Plugins.ConnectionModule
{
    public abstract class Win32ConnectorModule
    {
        private List<Type> knownTypes;
        private string dimensioningProgramName = string.Empty;

        public Win32ConnectorModule(string dimensioningProgramName, List<Type> knownTypes)
        {
            this.dimensioningProgramName = dimensioningProgramName;
            this.knownTypes = knownTypes;
        }

        /// <summary>
        /// The arguments have to make the program write its result to xmlFileName, because that is
        /// the only file read back.
        /// </summary>
        protected abstract string GetArgumentsForDimensioningProgram(AhuProject projectIn, ConnectionMode mode, string xmlFileName);

        public virtual AhuProject OpenDimensioningSoftware(AhuProject projectIn, CustomerData customerData, ConnectionMode mode, out bool? retVal, string exeName)
        {
            retVal = false;
            if (!File.Exists(exeName))
            {
                MessageBox.Show(
                    "Cannot find " + this.dimensioningProgramName + ". Make sure newest version of " + this.dimensioningProgramName + " is installed.",
                    customerData.GetApplicationNameVersion()
                    );
                return null;
            }

            // A new GUID per call keeps the results of separate runs in distinct files under the
            // application temp path.
            string xmlFileName = Utils.GetApplicationTempPath(customerData.ApplicationName) + Guid.NewGuid().ToString() + ".xml";
            string arguments = this.GetArgumentsForDimensioningProgram(projectIn, mode, xmlFileName);

            Win32Application app = new Win32Application(exeName);
            int exitCode = app.Run(arguments);
            // Exit code 0 gives retVal true and any other code gives false. The XML is converted
            // either way, so a project can come back with retVal false.
            retVal = exitCode == 0;

            AhuProject project = AhuProject.ConvertXmlToProject(xmlFileName, projectIn, knownTypes, customerData);
            if (project != null)
            {
                foreach (PluginAhu ahu in project.Ahus)
                {
                    ahu.CalculateDpMinMaxLimits();
                }
            }
            return project;
        }
    }
}
