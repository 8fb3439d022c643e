/*
 * Holds the plugin name, logging configuration and customer data common to every plugin
 * application, and turns product actions into statistics records. Every instance points
 * DBPluginStats at one static client. Initialize or InitializeStatsDB must run before statistics
 * are added, and Close or CloseStatsDB flushes whatever is still queued. CustomerData must be set
 * before AddStatistics, because each record reads the customer and application name from it.
 */
using System;
using System.Reflection;
using System.Windows;
using log4net;
using log4net.Config;
using System.Runtime.CompilerServices;

using BelviLix.Plugins.Models;
using BelviLixPluginStatistics;
using Action = BelviLixPluginStatistics.Action;

namespace BelviLix.Plugins
{
    public abstract class BasePluginApplication
    {
        // One statistics client for the process: the host's application object initializes it at
        // start-up and flushes it at shut-down; the objects each command makes queue into it.
        private static readonly BelviLixPluginStatistics.BelviLixPluginStatistics statistics = new BelviLixPluginStatistics.BelviLixPluginStatistics();

        /// <summary>
        /// Assigning the static client here puts statistics from every plugin instance into the
        /// same queue.
        /// </summary>
        public BasePluginApplication(string pluginName, string loggingConfigurationFile)
        {
            PluginName = pluginName;
            LoggingConfigurationFileName = loggingConfigurationFile;

            DBPluginStats = statistics;
        }
        public string LoggingConfigurationFileName { get; set; }
        public string PluginName { get; set; }
        public CustomerData CustomerData { get; set; }
        public BelviLixPluginStatistics.BelviLixPluginStatistics DBPluginStats { get; set; }
        /// <summary>
        /// Logs the message, source and stack trace through log4net, then shows only the message to
        /// the user.
        /// </summary>
        public void ShowException(Exception ex, string applicationNameVersion)
        {
            ILog HandleLogger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            HandleLogger.ErrorFormat("Exception: {0} {1} {2}", ex.Message, ex.Source, ex.StackTrace);

            MessageBox.Show(ex.Message, applicationNameVersion);
        }

        /// <summary>
        /// The logging file name is joined to the installation directory with a backslash and
        /// loaded as log4net XML configuration. An empty name skips logging setup, but the
        /// statistics client is still initialized.
        /// </summary>
        public virtual void Initialize()
        {
            if (!string.IsNullOrEmpty(LoggingConfigurationFileName))
            {
                XmlConfigurator.Configure(new Uri(InstallationInfo.GetInstance().GetInstallationDirectory() + "\\" + LoggingConfigurationFileName));
            }

            DBPluginStats.Initialize(TelemetryServer.PluginStats);
        }


        public virtual void Close()
        {
            // Flush the Product statistics queue in case there are some statistics added into the queue but not timed out yet.
            DBPluginStats.FlushQueue();
        }

        /// <summary>
        /// Initializes statistics without touching the logging configuration.
        /// </summary>
        public void InitializeStatsDB()
        {
            DBPluginStats.Initialize(TelemetryServer.PluginStats);
        }

        public void CloseStatsDB()
        {
            // Flush the statistics queue in case there are some statistics added into the queue but not timed out yet.
            DBPluginStats.FlushQueue();
        }

        /// <summary>
        /// The parameter order differs from AddStatistics: platform and version come before the
        /// product codes.
        /// </summary>
        private PluginStats CreateStatistics(Action action, string platform, string platformVersion, string productCode, string productVariantCode)
        {
            PluginStats stats = new PluginStats();
            stats.Action = action;
            stats.ManufacturerName = CustomerData.Customer;
            stats.Platform = platform;
            stats.PlatformVersion = platformVersion;
            stats.PluginName = CustomerData.ApplicationName;
            stats.PluginVersion = InstallationInfo.GetInstance().GetApplicationVersion().ToString(); // GetApplicationVersion
            stats.ProductCode = productCode;
            stats.VariantCode = productVariantCode;

            return stats;
        }

        /// <summary>
        /// Insert goes to the insert queue; Update, UpdateStaticData and External all go to the
        /// update queue. Any other action builds a record and discards it.
        /// </summary>
        public void AddStatistics(Action action, string productCode, string productVariantCode, string platform, string platformVersion)
        {
            PluginStats stats = CreateStatistics(action, platform, platformVersion, productCode, productVariantCode);
            switch (action)
            {
                case Action.Insert:
                    DBPluginStats.AddInsertStats(stats);
                    break;
                case Action.Update:
                    DBPluginStats.AddUpdateStats(stats);
                    break;
                case Action.UpdateStaticData:
                    DBPluginStats.AddUpdateStats(stats);
                    break;
                case Action.External:
                    DBPluginStats.AddUpdateStats(stats);
                    break;
                default:
                    break;
            }
        }
    }
}
