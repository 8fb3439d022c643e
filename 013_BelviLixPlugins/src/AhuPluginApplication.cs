/*
 * Imports air handling units from zipped .mah files and reconciles an existing single unit or
 * supply/extract pair with a newly configured one. Import unpacks each archive entry into the
 * application temp folder, checks that every resolved path stays inside it, then parses the last
 * extracted XML file into an AhuProject. An update first requires the old and new projects to hold
 * equal unit counts and sends pairs to CommandUpdateAhuPostTwoUnits. It then either hands changed
 * units to the abstract OpenUpdateDialog or copies data across directly and reports success.
 * Statistics are queued through the base class according to each unit's UpdateAction, so that
 * value must be set before UpdateStatistics runs.
 */
using System;
using System.Windows;
using log4net;
using log4net.Config;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;
using System.Linq;
using GmModel;
using Microsoft.Win32;

using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.UI;

using static BelviLixPluginStatistics.BelviLixPluginStatistics;

namespace BelviLix.Plugins
{
    /// <summary>
    /// Subclasses supply insertion, viewing and the update dialog, and may override component
    /// mapping; the import, update flow and statistics recording live here.
    /// </summary>
    public abstract class AhuPluginApplication : BasePluginApplication
    {
        public AhuPluginApplication(string pluginName, string loggingConfigurationFile)
            : base(pluginName, loggingConfigurationFile)
        {
        }
        #region Insert, import Ahu
        /// <summary>
        /// Returns null when the dialog is dismissed and throws when the parsed project has no
        /// units. Each entry whose name ends in .xml (any case) overwrites xmlFilename, so only the
        /// last such entry is parsed.
        /// </summary>
        public virtual AhuProject CommandImportAhu(CustomerData customerData, List<Type> knownTypes)
        {
            AhuProject ahuProject = null;

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "BelviLix Ahu File (*.mah)|*.mah";

            if (dlg.ShowDialog()==false)
            {
                return null;
            }

            string temporaryFolder = Utils.GetApplicationTempPath(customerData.ApplicationName);
            string xmlFilename = string.Empty;

            foreach (var file in dlg.FileNames)
            {
                if (File.Exists(file))
                {
                    using (ZipArchive archive = ZipFile.Open(file, ZipArchiveMode.Read))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            // The path is resolved and checked before the entry is written, so an
                            // entry outside the folder stops the import with an IOException.
                            string destination = GetExtractionPath(temporaryFolder, entry.FullName);
                            // An empty Name marks a directory entry, whose FullName ends in a
                            // slash; only the folder is created.
                            if (string.IsNullOrEmpty(entry.Name))
                            {
                                Directory.CreateDirectory(destination);
                                continue;
                            }
                            if (entry.FullName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                                xmlFilename = destination;
                            // Parent folders are created here because archives need not list
                            // directory entries separately.
                            Directory.CreateDirectory(Path.GetDirectoryName(destination));
                            entry.ExtractToFile(destination, true);
                        }
                        
                    }
                }
            }
            
            ahuProject = AhuProject.ConvertXmlToProject(xmlFilename, null,knownTypes, customerData);
            // A null project, a null unit list and an empty list all count as a failed import.
            if (ahuProject == null || ahuProject.Ahus == null || ahuProject.Ahus.Count == 0)
                throw new Exception("Selected file didn't contain any air handling unit.");

            return ahuProject;
        }

        /// <summary>
        /// Resolves an entry name against folder and throws if the result falls outside it.
        /// Example: folder C:\Temp\App with entry data/ahu.xml gives C:\Temp\App\data\ahu.xml.
        /// Entry ../x.xml resolves to C:\Temp\x.xml, which lacks the C:\Temp\App\ prefix and
        /// throws. An empty folder means the current directory.
        /// </summary>
        private static string GetExtractionPath(string folder, string entryName)
        {
            string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator stops a sibling such as C:\Temp\AppOther from passing the
            // prefix test against C:\Temp\App.
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFolder += Path.DirectorySeparatorChar;
            string destination = Path.GetFullPath(Path.Combine(baseFolder, entryName));
            if (!destination.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Selected file contains an entry outside of the extraction folder: " + entryName);
            return destination;
        }
        #endregion

        #region Install Product

        /// <summary>
        /// Statistics are recorded only when Install returns true, and the statistic follows
        /// product.UpdateAction. A product whose action is none of the four mapped values installs
        /// without a record.
        /// </summary>
        public bool InstallProduct(PluginAhu product)
        {
            bool installed = product.Install();

            if (installed)
            {
                UpdateStatistics(product);
            }
            return installed;
        }
        #endregion

        /// <summary>
        /// validateSystems is passed by reference so the implementation can change the caller's
        /// flag.
        /// </summary>
        public abstract AhuProject CommandInsertAhu(ref bool validateSystems, CustomerData customerData);
        public abstract void CommandViewAhu(CustomerData customerData);

        /// <summary>
        /// Every child on both sides is first marked Update. Each original is then matched to a new
        /// unit by system type and sorted into supply or extract. If either pair fails Compare, the
        /// new units are prepared and the user reconciles them in OpenUpdateDialog. Otherwise data
        /// flows from the new units into the originals, and the dialog opens only on component
        /// conflicts.
        /// </summary>
        public void CommandUpdateAhuPostTwoUnits(AhuProject projectIn, AhuProject projectOut, CustomerData customerData)
        {
            List<PluginAhu> selectedAhus = projectIn.Ahus;
            List<PluginAhu> newAhus = projectOut.Ahus;

            newAhus.ForEach(ns =>
            {
                ns.Childs.ForEach(child =>
                {
                    child.UpdateAction = UpdateActions.Update;
                });
            });
            selectedAhus.ForEach(ns =>
            {
                ns.Childs.ForEach(child =>
                {
                    child.UpdateAction = UpdateActions.Update;
                });
            });

            PluginAhu supplyOriginal = null;
            PluginAhu extractOriginal = null;
            PluginAhu supplyNew = null;
            PluginAhu extractNew = null;

            // An original whose first connection is supply or outdoor is the supply side; any
            // other type is extract. If a side has more than one unit, the last one seen wins.
            foreach (PluginAhu selectedAhu in projectIn.Ahus)
            {
                PluginAhu newAhu = FindPairBySystemType(selectedAhu, projectOut.Ahus);
                if (selectedAhu.Connections[0].SystemType == "supply" ||
                    selectedAhu.Connections[0].SystemType == "outdoor")
                {
                    supplyOriginal = selectedAhu;
                    supplyNew = newAhu;
                }
                else
                {
                    extractOriginal = selectedAhu;
                    extractNew = newAhu;
                }
            }
            // The dialog receives the originals in this order: supply, then extract.
            List<PluginAhu> originalAhus = new List<PluginAhu>();
            originalAhus.Add(supplyOriginal);
            originalAhus.Add(extractOriginal);
            bool hasChanges = false;
            // One differing pair is enough to send both pairs through the dialog path.
            if (!supplyNew.Compare(supplyOriginal))
                hasChanges = true;
            if (!extractNew.Compare(extractOriginal))
                hasChanges = true;

            if (hasChanges)
            {
                supplyNew.UpdateStaticData(supplyOriginal);
                extractNew.UpdateStaticData(extractOriginal);
                // If CopyConnectionSystems returns true, the original is prepared for replacement
                // by the new unit; otherwise the new unit is flagged for an in-place update.
                if (supplyNew.CopyConnectionSystems(supplyOriginal))
                {
                    supplyOriginal.PreReplace(supplyNew);
                }
                else
                {
                    supplyNew.UpdateAction = UpdateActions.Update;
                }
                if (extractNew.CopyConnectionSystems(extractOriginal))
                {
                    extractOriginal.PreReplace(extractNew);
                }
                else
                {
                    extractNew.UpdateAction = UpdateActions.Update;
                }

                // The new units are cross-linked by id only when the dialog returns true.
                if (OpenUpdateDialog(originalAhus, projectOut, customerData))
                {
                    supplyNew.SetRelatedAhuId(extractNew);
                    extractNew.SetRelatedAhuId(supplyNew);
                }
            }
            else
            {

                // On the unchanged path, static data is set on the new units from the originals.
                // The originals then take the new units' data and components, and connection
                // systems are copied back onto the new units.
                bool propertyConflicts = false;
                supplyNew.UpdateStaticData(supplyOriginal);
                extractNew.UpdateStaticData(extractOriginal);

                supplyOriginal.UpdateData(supplyNew);
                supplyOriginal.AutoUpdateComponents(supplyNew);
                supplyNew.CopyConnectionSystems(supplyOriginal);

                extractOriginal.UpdateData(extractNew);
                extractOriginal.AutoUpdateComponents(extractNew);
                extractNew.CopyConnectionSystems(extractOriginal);

                // The |= keeps a supply-side conflict when the extract side reports none. The base
                // MapComponentsToAhu returns false, so only an override can open the dialog here.
                propertyConflicts = MapComponentsToAhu(supplyOriginal, supplyNew);
                propertyConflicts |= MapComponentsToAhu(extractOriginal, extractNew);

                if (propertyConflicts)
                {
                    OpenUpdateDialog(originalAhus, projectOut, customerData);
                }
                else
                {
                    System.Windows.MessageBox.Show("Update successful for following air handling units: \r\n" + supplyOriginal.Name + "\r\n" + extractOriginal.Name, customerData.GetApplicationNameVersion());
                }
            }
        }

        /// <summary>
        /// Checks the first unit only: supply airflow against outdoor, and extract against exhaust,
        /// each through IsApproximatelyEqualTo with 1.0 as second argument. Each failing pair adds
        /// a heading plus one line per non-plug duct connection, e.g. "System: S1 - Airflow: 120
        /// l/s". The message is shown, and false returned, only when a pair fails.
        /// </summary>
        public virtual bool ValidateAhu(AhuProject project, CustomerData customerData)
        {
            bool ok = true;
            PluginAhu selectedAhu = project.Ahus[0];
            double suppliedAirFlow = 0;
            double extractAirflow = 0;
            double outdoorAirFlow = 0;
            double exhaustAirFlow = 0;
            string warningMessage = string.Empty;
            suppliedAirFlow = selectedAhu.Properties.GetPropertyValue<double>("AirFlowSupply_ls");
            extractAirflow = selectedAhu.Properties.GetPropertyValue<double>("AirFlowExtract_ls");
            outdoorAirFlow = selectedAhu.Properties.GetPropertyValue<double>("AirFlowOutdoor_ls");
            exhaustAirFlow = selectedAhu.Properties.GetPropertyValue<double>("AirFlowExhaust_ls");
            if(!suppliedAirFlow.IsApproximatelyEqualTo(outdoorAirFlow,1.0))
            {
                ok = false;
                warningMessage += "The sum of the supply and outdoor system airflows must be the same." + System.Environment.NewLine;        
                warningMessage += System.Environment.NewLine;
                foreach (var item in selectedAhu.GetSupplyAndOutdoorConnections().Where(c => c.ConnectionType.ToLower() == "duct" && !c.IsPlug()))
                {
                    warningMessage += string.Format("{0} {1} - {2} {3} {4}{5}", "System:", item.Name, "Airflow:", item.Qv_ls, "l/s", System.Environment.NewLine);
                }
                warningMessage += System.Environment.NewLine;
            }
            if (!extractAirflow.IsApproximatelyEqualTo(exhaustAirFlow, 1.0))
            {
                ok = false;
                warningMessage += "The sum of the extract and exhaust system airflows must be the same." + System.Environment.NewLine;
                warningMessage += System.Environment.NewLine;
                foreach (var item in selectedAhu.GetExhaustAndExtractConnections().Where(c => c.ConnectionType.ToLower() == "duct" && !c.IsPlug()))
                {
                    warningMessage += string.Format("{0} {1} - {2} {3} {4}{5}", "System:", item.Name, "Airflow:", item.Qv_ls, "l/s", System.Environment.NewLine);
                }
                warningMessage += System.Environment.NewLine;
            }
            // This line is appended every time but shown only when ok is false.
            warningMessage += "The air handling unit can not be updated before the airflows are fixed.";
            if(!ok)
            {
               System.Windows.MessageBox.Show(warningMessage, customerData.GetApplicationNameVersion(), MessageBoxButton.OK,MessageBoxImage.Exclamation);
            }
            return ok;
        }

        /// <summary>
        /// Both projects must hold the same number of units. Two units go to the pair handler; any
        /// other equal count uses the first unit of each project.
        /// </summary>
        public void CommandUpdateAhuPost(AhuProject projectIn, AhuProject projectOut, CustomerData customerData)
        {
            if (projectIn.Ahus.Count < projectOut.Ahus.Count)
            {
                System.Windows.MessageBox.Show("Update operation cancelled. Existing air handling unit can't be updated with unit that has separate extract and supply unit. \r\n Start new insert operation instead.", customerData.GetApplicationNameVersion());
                return;
            }
            if (projectIn.Ahus.Count > projectOut.Ahus.Count)
            {
                System.Windows.MessageBox.Show("Update operation cancelled. Existing air handling unit can be updated only with air handling unit that has separate extract and supply unit. \r\n Start new insert operation instead.", customerData.GetApplicationNameVersion());
                return;
            }
            if (projectIn.Ahus.Count == 2)
            {
                CommandUpdateAhuPostTwoUnits(projectIn, projectOut, customerData);
                return;
            }

            

            PluginAhu selectedAhu = projectIn.Ahus[0];
            PluginAhu newAhu = projectOut.Ahus[0];
          
            newAhu.Childs.ForEach(child =>
            {
                child.UpdateAction = UpdateActions.Update;
            });
            selectedAhu.Childs.ForEach(child =>
            {
                child.UpdateAction = UpdateActions.Update;
            });

            List<PluginAhu> originalAhus = new List<PluginAhu>();
            originalAhus.Add(projectIn.Ahus[0]);
            
            // A unit count other than one, or a failed Compare, sends the update through the
            // dialog; an unchanged single unit is updated directly.
            if (projectOut.Ahus.Count != 1 || !newAhu.Compare(selectedAhu))
            {
                newAhu.UpdateStaticData(selectedAhu);
                if (newAhu.CopyConnectionSystems(selectedAhu))
                {
                    selectedAhu.PreReplace(newAhu);
                }
                else
                {
                    newAhu.UpdateAction = UpdateActions.Update;
                }
                OpenUpdateDialog(originalAhus, projectOut, customerData);
            }
            else
            {
                selectedAhu.UpdateStaticData(newAhu);
                selectedAhu.UpdateData(newAhu);
                selectedAhu.AutoUpdateComponents(newAhu);
                newAhu.CopyConnectionSystems(selectedAhu);
                bool propertyConflicts = MapComponentsToAhu(selectedAhu, newAhu);

                if (propertyConflicts)
                {
                    OpenUpdateDialog(originalAhus, projectOut, customerData);
                }
                else
                {
                    // One statistic is recorded for the new unit and one for each child, each
                    // according to its own UpdateAction.
                    HandleUpdateStatistics(newAhu);
                    System.Windows.MessageBox.Show(selectedAhu.Name + " succesfully updated.", customerData.GetApplicationNameVersion());
                }
            }

        }


        #region Updated functions
        protected void HandleUpdateStatistics(PluginAhu ahu)
        {
            UpdateStatistics(ahu);
            foreach (var item in ahu.Childs)
            {
                UpdateStatistics(item);
            }
        }
        /// <summary>
        /// UpdateActions map to statistic actions: New becomes Insert, UpdateComponents becomes
        /// External, and UpdateStaticData and Update keep their names. Any other value records
        /// nothing.
        /// </summary>
        protected void UpdateStatistics(PluginAhu product)
        {
            switch (product.UpdateAction)
            {
                case UpdateActions.New:
                    {
                        AddStatistics(BelviLixPluginStatistics.Action.Insert, product.ProductCode, product.ProductCode, product.GetPlatform(), product.GetPlatformVersion());
                    }
                    break;
                case UpdateActions.UpdateComponents:
                    {
                        AddStatistics(BelviLixPluginStatistics.Action.External, product.ProductCode, product.ProductCode, product.GetPlatform(), product.GetPlatformVersion());
                    }
                    break;
                case UpdateActions.UpdateStaticData:
                    {
                        AddStatistics(BelviLixPluginStatistics.Action.UpdateStaticData, product.ProductCode, product.ProductCode, product.GetPlatform(), product.GetPlatformVersion());
                    }
                    break;
                case UpdateActions.Update:
                    {
                        AddStatistics(BelviLixPluginStatistics.Action.Update, product.ProductCode, product.ProductCode, product.GetPlatform(), product.GetPlatformVersion());
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns whether component property conflicts need the user's decision; the default
        /// reports none.
        /// </summary>
        protected virtual bool MapComponentsToAhu(PluginAhu selectedAhu, PluginAhu newAhu)
        {
            return false;
        }
        /// <summary>
        /// Returns the first new unit that has any connection with the same SystemType as the
        /// original's first connection, or null. Example: for an original whose first connection is
        /// extract, units with [supply] and [exhaust, extract] yield the second.
        /// </summary>
        protected PluginAhu FindPairBySystemType(PluginAhu originalAhu, List<PluginAhu> newAhus)
        {
            PluginAhu pair = null;
            foreach (PluginAhu newAhu in newAhus)
            {
                List<AhuConnection> connections = newAhu.Connections;
                AhuConnection foundPair = connections.Find(conn => conn.SystemType == originalAhu.Connections[0].SystemType);
                if (foundPair != null)
                {
                    pair = newAhu;
                    break;
                }

            }

            return pair;
        }

        /// <summary>
        /// Builds a project holding one empty unit that carries the customer data.
        /// </summary>
        protected AhuProject CreateAhuProject(CustomerData customerData)
        {
            AhuProject project = new AhuProject();
            PluginAhu ahu = new PluginAhu();
            ahu.CustomerData = customerData;
            project.Ahus.Add(ahu);
            return project;
        }
        #endregion
        /// <summary>
        /// The pair handler uses a true result to link the two new units to each other.
        /// </summary>
        public abstract bool OpenUpdateDialog(List<PluginAhu> originalAhus, AhuProject projectOut, CustomerData customerData);
    }
}
