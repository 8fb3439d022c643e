using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils;

namespace Welvidor.Zenrilix
{
	public partial class CMcConn
	{
		/// <summary>
		/// True when the server has the file: a HEAD request answered 200. Any other answer, or no
		/// answer, is false.
		/// </summary>
		private bool urlExists(string url)
		{
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "HEAD";
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
					return response.StatusCode == HttpStatusCode.OK;
				}
			}
			catch (WebException)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the unit from the downloaded unit XML (//Unit/ProductID, ProductCode,
		/// VariantCode), has its family created from the downloaded product database, places
		/// instances at the points the user picks and queues the insert statistics.
		/// </summary>
		public bool createAndInstallFamily()
		{
			string productId = string.Empty;
			string productCode = string.Empty;
			string variantCode = string.Empty;
			try
			{
				using (CXmlParser cXmlParser = new CXmlParser())
				{
					if (!cXmlParser.openXmlForRead(m_unitXmlFilePath))
					{
						MessageBox.Show("Can't open XML document:\n" + cXmlParser.errorDesc(), "Zenrilix Revit Plugin", MessageBoxButtons.OK);
						return false;
					}
					if (!cXmlParser.queryStringValue("//Unit/ProductID", ref productId))
					{
						MessageBox.Show("No unit in XML document.", "Zenrilix Revit Plugin", MessageBoxButtons.OK);
						return false;
					}
					cXmlParser.queryStringValue("//Unit/ProductCode", ref productCode);
					cXmlParser.queryStringValue("//Unit/VariantCode", ref variantCode);
				}
				MemoryStream memoryStream = createXmlForFamilyCreator(productId);
				if (memoryStream == null)
				{
					return false;
				}
				FamilySymbol familySymbol = null;
				using (CPluginFamilyCreator familyCreator = new CPluginFamilyCreator(m_app, m_uiDoc.Document, memoryStream))
				{
					familySymbol = familyCreator.CreateFamily();
				}
				if (familySymbol == null)
				{
					MessageBox.Show("Family creation failed", "Zenrilix Revit Plugin", MessageBoxButtons.OK);
					CJournal.WriteToJournal(m_app, null, "Family creation failed");
					return false;
				}
				new CInstanceCreator(m_app, m_uiDoc, familySymbol).placeInstances();
				addInsertStats(productCode, variantCode);
			}
			catch (Exception ex)
			{
				CJournal.WriteToJournal(m_app, ex, "createAndInstallFamily exception");
				return false;
			}
			return true;
		}
	}
}
