/*
 * Wraps one PluginAhu for display and manages temporary PDF files for it. Assigning a different
 * unit to Ahu first deletes the files written for the old unit, then decodes each base64 PDF
 * document of the new unit into a uniquely named temp file, and then raises change notifications
 * for Ahu and AhuData. AhuData builds a new combined list on every read. The finalizer deletes the
 * files of whatever unit is current when the object is collected.
 */
using BrivoLin.ViewModels;
using BelviLix.Plugins.Models.AHU;
using System.Collections.Generic;
using System.IO;
using System;

namespace BelviLix.Plugins.ViewModels
{
	public class AhuDataViewModel : VMBase
	{

		private PluginAhu currentAhuOrComponent;

		public AhuDataViewModel(PluginAhu current)
		{
			Ahu = current;
		}

		/// <summary>
		/// This runs only at garbage collection, so the last unit's temp PDFs stay on disk until
		/// then.
		/// </summary>
		~AhuDataViewModel()
		{
			DeletePdfs();
		}

		public PluginAhu Ahu
		{
			get { return currentAhuOrComponent; }
			set
			{
				// Reference comparison: assigning the same object does nothing, so no files are
				// rewritten. Deleting before the assignment uses the old unit's FileName values.
				if (currentAhuOrComponent != value)
				{
					DeletePdfs();
					currentAhuOrComponent = value;
					CreatePdfs();
					NotifyPropertyChanged("Ahu");
					NotifyPropertyChanged("AhuData");
				}
			}
		}

		public ModelProperties AhuData
		{
			get
			{
				if (Ahu != null)
				{
					// Every read changes the shared document objects: url documents show their
					// Content, PDFs with a written file show Open, and ID is overwritten with
					// Description.
					foreach (DocumentProperty property in Ahu.Documents)
					{
						if (string.Compare(property.Type.ToLower(), "url") == 0 && !string.IsNullOrEmpty(property.Content))
						{
							property.Value = property.Content;
						}
						else if(string.Compare(property.Type.ToLower(), "pdf") == 0 && property.FileName != string.Empty)
						{
							property.Value = "Open";
						}
						
						property.ID = property.Description;
					}
					ModelProperties combinedModelProperties = new ModelProperties();
					// Visibility is a string, so only properties whose value is "true" in any
					// letter case are listed; documents follow them.
					combinedModelProperties.AddRange(Ahu.Properties.FindAll(p => p.Visibility.ToLower() == "true"));
					combinedModelProperties.AddRange(Ahu.Documents);
					return combinedModelProperties;
				}
				return null;
			}
			private set { }
		}

		private void DeletePdfs()
		{
			if (currentAhuOrComponent == null || currentAhuOrComponent.CustomerData == null)
				return;
            var pdfPath = Utils.GetApplicationTempPath(currentAhuOrComponent.CustomerData.ApplicationName);
			var pdfDocuments = currentAhuOrComponent.Documents.FindAll(d => d.Type.ToLower() == "pdf");
			foreach (var doc in pdfDocuments)
			{
				try
				{
					// Delete errors are swallowed so that one locked file does not stop the rest
					// from being removed.
					if (File.Exists(doc.FileName))
						File.Delete(doc.FileName);
				}
				catch (Exception) { }
			}
				
		}

		private void CreatePdfs()
		{
			if (currentAhuOrComponent == null || currentAhuOrComponent.CustomerData == null)
				return;
            var pdfPath = Utils.GetApplicationTempPath(currentAhuOrComponent.CustomerData.ApplicationName);

            var pdfDocuments = currentAhuOrComponent.Documents.FindAll(d => d.Type.ToLower() == "pdf");
			foreach (var pdf in pdfDocuments)
			{
				try
				{
					// A decode or write failure leaves FileName empty and Value as Bad format;
					// AhuData then skips the Open label for that document.
					var byteArray = Convert.FromBase64String(pdf.Content);
					// A new GUID is used on each call, so reassigning a unit never overwrites an
					// earlier file.
					var systemfileName = pdfPath + Guid.NewGuid().ToString() + ".pdf";
					File.WriteAllBytes(systemfileName, byteArray);
					pdf.FileName = systemfileName;
				}
				catch (Exception)
				{
					pdf.FileName = string.Empty;
					pdf.Value = "Bad format";
				}
			}
		}

	}
}
