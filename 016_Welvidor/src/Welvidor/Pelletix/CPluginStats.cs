/*
 * Wraps the statistics client used to report component insertions. initializeStatsDB must run
 * before addInsertStats or closeStatsDB, since both use the client it creates. Each insertion is
 * queued with fixed plugin labels, the host's version number and this assembly's version, and
 * closeStatsDB flushes the queue. Dispose does not touch the client.
 */
using System;
using BelviLixPluginStatistics;
using Autodesk.Revit.UI;

namespace Welvidor.Pelletix
{
    public class CPluginStats : IDisposable
    {
        private BelviLixPluginStatistics.BelviLixPluginStatistics m_DBPluginStats;

        public CPluginStats()
        {

        }

        private void releaseResources()
        {
        }

        public void initializeStatsDB()
        {
            m_DBPluginStats = new BelviLixPluginStatistics.BelviLixPluginStatistics();
            m_DBPluginStats.Initialize(TelemetryServer.Live);
        }

        /// <summary>
        /// productCode and productVariantCode pass through unchanged; the rest of the record comes
        /// from constants and the running application.
        /// </summary>
        public void addInsertStats(UIDocument uiDoc, string productCode, string productVariantCode)
        {
            PluginStats stats;
            stats = new PluginStats();
            stats.ManufacturerName = "PelleTixRevit";
            stats.Platform = "Revit";
            stats.PlatformVersion = uiDoc.Application.Application.VersionNumber;
            stats.PluginName = "PelleTix Revit Plugin";
            stats.PluginVersion = Welvidor.RevitCommonUtils.StaticUtils.getPluginVersion(this);
            stats.ProductCode = productCode;
            stats.VariantCode = productVariantCode;
            m_DBPluginStats.AddInsertStats(stats);
        }

        public void closeStatsDB()
        {
            m_DBPluginStats.FlushQueue();
        }

		#region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.releaseResources();
            }
        }

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
    }
}
