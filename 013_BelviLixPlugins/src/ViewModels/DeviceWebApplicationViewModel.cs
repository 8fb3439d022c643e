/*
 * A view model for a web device-selection dialog. It builds form post data from device properties
 * and downloads the selection result. GetPostData joins non-empty properties as name=value pairs
 * separated by "&" and encodes them as UTF-8. The Download command both runs and tests the
 * download: CanDownload itself performs one and checks the text for "ProductCode", while
 * RunDownload throws when the fetched text is empty. The fetched text is kept in
 * downloadingResults.
 */
using BelviLix.Plugins.UI;
using BrivoLin.Utils;
using BrivoLin.ViewModels;
using System;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Windows;

namespace BelviLix.Plugins.ViewModels
{
  public class DeviceWebApplicationViewModel : VMBase
  {
    #region Members

    private bool revit = false;
    private string downloadingResults = string.Empty;
    private string applicationName = string.Empty;

    #endregion

    #region Constructor

    public DeviceWebApplicationViewModel(string applicationName, bool callerIsRevitPlugin)
    {
      this.applicationName = applicationName;
      // This flag chooses which of two platform names is sent in the CID post item.
      this.revit = callerIsRevitPlugin;

      // CanDownload is this command's availability check, and it performs a download each time it
      // runs.
      Download = new RelayCommand(p => this.RunDownload(),
        p => this.CanDownload());
    }



    #endregion

    #region Properties
    public string Address { get; set; }

    public string LogOutAddress { get; set; }

    public string DownloadUri { get; set; }

    public RelayCommand Download { get; set; }

    public string SessionID { get; set; }

    // Device properties.
    public string ShapeID { get; set; }
    public string Diameter_mm { get; set; }
    public string Width_mm { get; set; }
    public string Height_mm { get; set; }
    public string Sound_dB { get; set; }
    public string SpecialName { get; set; }
    public string SpecialValue { get; set; }
    public string AirFlow_ls { get; set; }

    /// <summary>
    /// Returns the last downloaded text. The private setter discards any value, so only
    /// DownloadFile changes the backing field.
    /// </summary>
    public string DownloadingResults
    {
      get
      {
        return downloadingResults;
      }
      private set
      {

      }
    }

    public string HelpText
    {
      get
      {
        return "Select silencer and then click Continue to import the silencer into CAD drawing.";
      }
    }

    public Visibility UserCodeVisibility
    {
      get { return Visibility.Visible; }
    }

    public string UserCodeText
    {
      get { return "User code for selected device"; }
    }

    public string UserCode { get; set; }

    /// <summary>
    /// Falls back to "BelviLix plugin" without an application name. The version part is blank when
    /// there is no installation info.
    /// </summary>
    public string DialogsTitle
    {
      get
      {
        string result = "BelviLix plugin";

        if (!string.IsNullOrEmpty(applicationName))
        {
          result = applicationName;
        }

        string versionText = string.Empty;

        if (InstallationInfo.GetInstance() != null)
        {
          versionText = InstallationInfo.GetInstance().GetApplicationVersion().ToString();
        }

        return result + " - " + versionText;
      }
    }
    #endregion

    /// <summary>
    /// Generate post data byte array for downloading a file
    /// </summary>
    /// <returns>Post data as byte array</returns>
    public byte[] GetPostData()
    {
      byte[] result = null; // Post data as byte array.
      string postData = string.Empty; // Post data as string before UFT-8 encoding.

      // For Integer values.
      postData = AddPostDataItem(postData, "CON", ShapeID); // For Silencers.
      postData = AddPostDataItem(postData, "DMM", Diameter_mm);
      postData = AddPostDataItem(postData, "WMM", Width_mm);
      postData = AddPostDataItem(postData, "HMM", Height_mm);

      postData = AddPostDataItem(postData, "AF", AirFlow_ls);

      // For real values.
      if (!string.IsNullOrEmpty(Sound_dB))
      {
        string[] names = new string[] { "LW63", "LW125", "LW250",
            "LW500", "LW1K", "LW2K", "LW4K", "LW8K" };
        string[] items = Sound_dB.Split(' ');
        int name_idx = 0;
        foreach (string item in items)
        {
          if (name_idx < names.Length)
          {
            float value = 0;
            int idx = 0;
            if (float.TryParse(item, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
              // Parsed and written back using the invariant culture.
              postData = AddPostDataItem(postData, names[name_idx++], value.ToString(CultureInfo.InvariantCulture));
            }
            else if (int.TryParse(item, out idx))
            {
              postData = AddPostDataItem(postData, names[name_idx++], idx.ToString());
            }
            else
            {
              postData = AddPostDataItem(postData, names[name_idx++], item);
            }
          }
        }
      }

      postData = AddPostDataItem(postData, "SID", SessionID);

      // Calling application and version as a whole.
      string applicationName = (revit) ? "Revit" : "AutoCAD";
      // The platform name and the application version are joined with no separator.
      postData = AddPostDataItem(postData, "CID", applicationName + InstallationInfo.GetInstance().GetApplicationVersion());

      // This pair is added last under a caller-chosen key. It is skipped when SpecialValue is
      // empty, even if the name is set.
      if (!string.IsNullOrEmpty(SpecialName))
      {
        postData = AddPostDataItem(postData, SpecialName, SpecialValue);
      }

      result = System.Text.UTF8Encoding.UTF8.GetBytes(postData);
      return result;
    }

    /// <summary>
    /// Appends command=item, with a leading "&amp;" unless result is still empty. For example,
    /// ("DMM=200", "WMM", "300") gives "DMM=200&amp;WMM=300".
    /// </summary>
    private string AddPostDataItem(string result, string command, string item)
    {
      if (!string.IsNullOrEmpty(item))
      {
        if (result.Length > 0)
          result += "&";

        result += command + "=" + item;
      }
      return result;
    }

    /// <summary>
    /// Throws when the text is empty afterwards, which includes a failed request because
    /// DownloadFile clears the text on error. With an empty DownloadUri, text from an earlier
    /// download is kept and counts as success.
    /// </summary>
    private bool RunDownload()
    {
      if (!RunDownloadWithTimeout(new ThreadStart(this.DownloadFile), TimeSpan.FromMilliseconds(20000)) || 
          string.IsNullOrEmpty(this.downloadingResults))
      {
        throw new Exception(
          "Failed to start the data transmission from web application. " + 
          "Operation can’t be started before last step of dimensioning is finished.");
      }
      return true;
    }

    /// <summary>
    /// Returns false when the download throws and otherwise tests the fetched text. The command is
    /// therefore enabled only when that text contains "ProductCode".
    /// </summary>
    private bool CanDownload()
    {
      try
      {
        this.RunDownload();
        if (!string.IsNullOrEmpty(DownloadingResults))
        {
          return DownloadingResults.Contains("ProductCode");
        }
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// An empty DownloadUri skips the request. Any download error is swallowed and clears
    /// downloadingResults.
    /// </summary>
    private void DownloadFile()
    {
      if (!string.IsNullOrEmpty(DownloadUri))
      {
        using (WebClient client = new WebClient())
        {
          try
          {
            client.Encoding = System.Text.UTF8Encoding.UTF8;
            downloadingResults = client.DownloadString(new Uri(DownloadUri));
          }
          catch (Exception)
          {
            downloadingResults = string.Empty;
          }
        }
      }
    }

    private bool RunDownloadWithTimeout(ThreadStart threadStart,
      TimeSpan timeout)
    {
      this.DownloadFile();
      return true;
    }
  }
}
