/*
 * Drives one exchange with a web configurator for a Revit session. The constructor picks a fresh
 * session GUID and temp file paths, and initialize reads the three base URLs from the registry and
 * builds the response-file URL. runCasa then opens the configurator dialog for that session.
 * Afterwards getUnitData downloads the response XML, getDatabaseName downloads DatabaseName.xml,
 * and getDatabase reads a file name from it and downloads that file, so getDatabaseName must run
 * before getDatabase. deleteTempFiles removes the downloads, and Dispose flushes the queued usage
 * statistics.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.XPath;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using BelviLixPluginStatistics;
using Welvidor.RevitCommonUtils;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace Welvidor.Zenrilix
{
	public partial class CMcConn : IDisposable
	{
		/// <summary>
		/// Configurator page address; runCasa appends the session ID as the mcsid query parameter.
		/// </summary>
		private string m_configuratorUrl;

		/// <summary>
		/// Prefix of the response file; initialize appends the session ID and ".xml" with no
		/// separator, so prefix P and ID S give P + S + ".xml".
		/// </summary>
		private string m_responseUrl;

		/// <summary>
		/// Base address joined directly to both DatabaseName.xml and the database file name read
		/// from it.
		/// </summary>
		private string m_databaseUrl;

		/// <summary>
		/// A new GUID per instance ties the configurator's response file to this connection.
		/// </summary>
		private string m_sessionId;

		private string m_unitXmlFilePath;

		private string m_templatePath;

		private string m_database;

		private string m_qpdFilePath;

		/// <summary>
		/// Installed beside the assembly, so deleteTempFiles leaves it in place.
		/// </summary>
		private string m_ddqFilePath;

		/// <summary>
		/// Stays null until initialize succeeds.
		/// </summary>
		private string m_responseFile;

		private Application m_app;

		private UIDocument m_uiDoc;

		/// <summary>
		/// Created only in initializeStatsDB, which runs from initialize.
		/// </summary>
		private BelviLixPluginStatistics.BelviLixPluginStatistics m_DBPluginStats;

		public CMcConn(Application app, UIDocument uiDoc)
		{
			m_app = app;
			m_uiDoc = uiDoc;
			m_templatePath = Path.GetDirectoryName(GetType().Assembly.Location) + "\\FamilyTemplates";
			m_configuratorUrl = null;
			m_responseUrl = null;
			Guid guid = Guid.NewGuid();
			m_sessionId = Convert.ToString(guid);
			m_unitXmlFilePath = StaticUtils.getTempFileName();
			m_qpdFilePath = StaticUtils.getTempFileName();
			m_ddqFilePath = Path.GetDirectoryName(GetType().Assembly.Location) + "\\Magiqpd.ddq";
			m_responseFile = null;
			m_database = StaticUtils.getTempFileName();
		}

		/// <summary>
		/// Runs from Dispose(true) to flush any queued statistics.
		/// </summary>
		private void Finalize()
		{
			closeStatsDB();
		}

		public bool initialize()
		{
			// A missing registry value stops here, before the response URL or statistics object is
			// set up.
			if (!readRegistry())
			{
				return false;
			}
			m_responseFile = m_responseUrl + m_sessionId + ".xml";
			initializeStatsDB();
			return true;
		}

		/// <summary>
		/// Returns false only when the dialog closes with Cancel; any other result counts as
		/// success.
		/// </summary>
		public bool runCasa()
		{
			CCasaDlg cCasaDlg = null;
			bool result = true;
			string url = m_configuratorUrl + "?mcsid=" + m_sessionId;
			cCasaDlg = new CCasaDlg(url, m_responseFile);
			cCasaDlg.ShowDialog();
			if (cCasaDlg.DialogResult == DialogResult.Cancel)
			{
				result = false;
			}
			if (cCasaDlg != null)
			{
				((IDisposable)cCasaDlg).Dispose();
			}
			return result;
		}

		/// <summary>
		/// The existence check comes first so a missing response shows a message, while download
		/// errors go only to the journal; both return false.
		/// </summary>
		public bool getUnitData()
		{
			WebClient webClient = null;
			try
			{
				if (!urlExists(m_responseFile))
				{
					MessageBox.Show("Cannot get XML document from the server.\nPlease try again.", "Zenrilix Revit Plugin", MessageBoxButtons.OK);
					return false;
				}
				using (webClient = new WebClient())
				{
					webClient.DownloadFile(m_responseFile, m_unitXmlFilePath);
				}
			}
			catch (Exception ex)
			{
				CJournal.WriteToJournal(m_app, ex, "getUnitData exception");
				return false;
			}
			return true;
		}

		public bool getDatabaseName()
		{
			WebClient webClient = null;
			try
			{
				using (webClient = new WebClient())
				{
					webClient.DownloadFile(m_databaseUrl + "DatabaseName.xml", m_database);
				}
			}
			catch (Exception ex)
			{
				CJournal.WriteToJournal(m_app, ex, "getDatabaseName exception");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the inner XML of the //CASA//Database element from the file getDatabaseName saved
		/// and treats it as a file name relative to the database base address.
		/// </summary>
		public bool getDatabase()
		{
			try
			{
				using (CXmlParser cXmlParser = new CXmlParser())
				{
					if (!cXmlParser.openXmlForRead(m_database))
					{
						MessageBox.Show("Can't open XML document:\n" + cXmlParser.errorDesc(), "Zenrilix Revit Plugin", MessageBoxButtons.OK);
						return false;
					}
					XPathNavigator xPathNavigator = cXmlParser.navigatorToElement("//CASA//Database");
					using (WebClient webClient = new WebClient())
					{
						webClient.DownloadFile(m_databaseUrl + xPathNavigator.InnerXml, m_qpdFilePath);
					}
				}
			}
			catch (Exception ex)
			{
				CJournal.WriteToJournal(m_app, ex, "getDatabase exception");
				return false;
			}
			return true;
		}

		/// <summary>
		/// The ddq file and template folder are not removed because they are installed files.
		/// </summary>
		public void deleteTempFiles()
		{
			StaticUtils.deleteDiskFile(m_unitXmlFilePath);
			StaticUtils.deleteDiskFile(m_database);
			StaticUtils.deleteDiskFile(m_qpdFilePath);
		}

		private bool readRegistry()
		{
			string text = null;
			text = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenrilix\\Casa Revit Plugin\\General\\Settings";
			// The || chain stops at the first missing value, in the order response, configurator,
			// database URL.
			if (!StaticUtils.readStringFromRegistry(text, "ConfiguratorResponseUrl", ref m_responseUrl) || !StaticUtils.readStringFromRegistry(text, "ConfiguratorUrl", ref m_configuratorUrl) || !StaticUtils.readStringFromRegistry(text, "ConfiguratorDatabaseUrl", ref m_databaseUrl))
			{
				MessageBox.Show("Can not find registry settings. Please, try to reinstall CASA Revit plugin.", "Zenrilix Revit Plugin", MessageBoxButtons.OK);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns null after showing a message if the templates folder, the downloaded qpd file or
		/// the ddq file is missing, or if saving fails.
		/// </summary>
		private MemoryStream createXmlForFamilyCreator(string productId)
		{
			if (!Directory.Exists(m_templatePath))
			{
				MessageBox.Show("Cannot find family templates folder.", "Zenrilix Revit Plugin", MessageBoxButtons.OK);
				return null;
			}
			if (!File.Exists(m_qpdFilePath))
			{
				MessageBox.Show("Cannot find qpd file.", "Zenrilix Revit Plugin", MessageBoxButtons.OK);
				return null;
			}
			if (!File.Exists(m_ddqFilePath))
			{
				MessageBox.Show("Cannot find ddq file.", "Zenrilix Revit Plugin", MessageBoxButtons.OK);
				return null;
			}
			MemoryStream memoryStream = new MemoryStream();
			using (CXmlParser cXmlParser = new CXmlParser())
			{
				// If creating the document fails, no values are inserted, but the save below is
				// still tried.
				if (cXmlParser.createXmlFile("CreateFamily"))
				{
					cXmlParser.insertStringValue("QPDClass/Name", "dFanType");
					cXmlParser.insertStringValue("ProductID", productId);
					cXmlParser.insertStringValue("QPD/Filename", m_qpdFilePath);
					cXmlParser.insertStringValue("DDQ/Filename", m_ddqFilePath);
					cXmlParser.insertStringValue("TemplateFolder", m_templatePath);
				}
				if (!cXmlParser.saveXmlStream(memoryStream))
				{
					MessageBox.Show("Can't save XML stream:\n" + cXmlParser.errorDesc(), "Zenrilix Revit Plugin", MessageBoxButtons.OK);
					return null;
				}
			}
			return memoryStream;
		}

		private void initializeStatsDB()
		{
			m_DBPluginStats = new BelviLixPluginStatistics.BelviLixPluginStatistics();
			m_DBPluginStats.Initialize(TelemetryServer.Prod);
		}

		private void addInsertStats(string productCode, string productVariantCode)
		{
			PluginStats newStat = default(PluginStats);
			newStat.ManufacturerName = "Zenrilix";
			newStat.Platform = "Revit";
			newStat.PlatformVersion = m_uiDoc.Application.Application.VersionNumber;
			newStat.PluginName = "CASA Revit Plugin";
			newStat.PluginVersion = StaticUtils.getPluginVersion(this);
			newStat.ProductCode = productCode;
			newStat.VariantCode = productVariantCode;
			m_DBPluginStats.AddInsertStats(newStat);
		}

		private void closeStatsDB()
		{
			m_DBPluginStats.FlushQueue();
		}

		/// <summary>
		/// With disposing false nothing happens; the public Dispose passes true and then suppresses
		/// finalization.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Finalize();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
