using BrivoLin.Utils;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net;
using BrivoLin.ViewModels;

namespace BelviLix.Plugins.ViewModels
{
    /// <summary>
    /// Holds the values posted to the manufacturer's web tool and downloads the calculated unit
    /// data back.
    /// </summary>
    public class WebApplicationViewModel : VMBase
    {
        string downloadingResults = string.Empty;
        private string applicationName = string.Empty;
        private bool revit;

        public WebApplicationViewModel(string applicationName, bool callerIsRevitPlugin)
        {
            this.applicationName = applicationName;
            revit = callerIsRevitPlugin;
            Download = new RelayCommand(p => RunDownload(), p => CanDownload());
        }

        /// <summary>Gets or sets the address to which the browser is directed after expiration.</summary>
        public string Address { get; set; }
        /// <summary>Gets or sets the address to which the browser is directed after logging out.</summary>
        public string LogOutAddress { get; set; }
        /// <summary>Gets or sets the post action url.</summary>
        public string PostAction { get; set; }
        /// <summary>Gets or sets the download Uri address.</summary>
        public string DownloadUri { get; set; }
        /// <summary>Gets the command.</summary>
        public RelayCommand Download { get; set; }
        /// <summary>Gets or sets the session identifier.</summary>
        public string SessionID { get; set; }
        /// <summary>Gets or sets the user identifier.</summary>
        public string UserID { get; set; }
        /// <summary>Gets or sets the project identifier.</summary>
        public string ProjectID { get; set; }
        /// <summary>Gets or sets the airhandling unit identifier.</summary>
        public string AhuID { get; set; }
        /// <summary>The name of the special value.</summary>
        public string SpecialName { get; set; }
        /// <summary>The special value.</summary>
        public string SpecialValue { get; set; }
        /// <summary>The supply air flow rate</summary>
        public string AirFlowSupply_ls { get; set; }
        /// <summary>The extract air flow rate</summary>
        public string AirFlowExtract_ls { get; set; }
        /// <summary>The pressure drop for supply</summary>
        public string PressureDropSupply_Pa { get; set; }
        /// <summary>The pressure drop for extract</summary>
        public string PressureDropExtract_Pa { get; set; }
        /// <summary>The pressure drop for outdoor</summary>
        public string PressureDropOutdoor_Pa { get; set; }
        /// <summary>The pressure drop for exhaust</summary>
        public string PressureDropExhaust_Pa { get; set; }

        /// <summary>Gets the downloading results.</summary>
        public string DownloadingResults
        {
            get { return downloadingResults; }
            // The setter does nothing; only DownloadFile fills the results.
            private set { }
        }

        /// <summary>Gets the Help-texts content.</summary>
        public string HelpText
        { get { return "Calculate air handling unit(s) and go to the last tab. Then press Continue button."; } }

        /// <summary>Gets the dialogs title.</summary>
        public string DialogsTitle
        {
            get
            {
                
                string appName = "BelviLix plugin";
                if (string.IsNullOrEmpty(applicationName) == false)
                    appName = this.applicationName;
                string appVersion = string.Empty;
                if (InstallationInfo.GetInstance() != null) appVersion = InstallationInfo.GetInstance().GetApplicationVersion().ToString();
                return appName + " - " + appVersion;
            }
        }

        /// <summary>Gets the UserCode code visibility.</summary>
        public System.Windows.Visibility UserCodeVisibility
        { get { return System.Windows.Visibility.Collapsed; } }
        /// <summary>Gets the user code text.</summary>
        public string UserCodeText
        { get { return string.Empty; } }

        /// <summary>Gets the post data.</summary>
        /// <returns>The post data.</returns>
        public byte[] GetPostData()
        {
            byte[] postData = null;
            string input = string.Empty;

            input = this.AddPostDataItem(input, "M", this.PostAction);
            input = this.AddPostDataItem(input, "AFS", this.AirFlowSupply_ls);
            input = this.AddPostDataItem(input, "AFE", this.AirFlowExtract_ls);
            input = this.AddPostDataItem(input, "PDS", this.PressureDropSupply_Pa);
            input = this.AddPostDataItem(input, "PDE", this.PressureDropExtract_Pa);
            input = this.AddPostDataItem(input, "PDO", this.PressureDropOutdoor_Pa);
            input = this.AddPostDataItem(input, "PDH", this.PressureDropExhaust_Pa);

            input = this.AddPostDataItem(input, "SID", this.SessionID);
            string appType = this.revit ? "Revit" : "MP";
            // Throws if InstallationInfo has no instance, unlike DialogsTitle, which checks for
            // it.
            input = this.AddPostDataItem(input, "CID", appType + InstallationInfo.GetInstance().GetApplicationVersion());
            input = this.AddPostDataItem(input, "UID", this.UserID);
            input = this.AddPostDataItem(input, "PID", this.ProjectID);
            input = this.AddPostDataItem(input, "AID", this.AhuID);

            // The extra pair is sent only when it has a name; an empty value is then still dropped
            // by AddPostDataItem.
            if (string.IsNullOrEmpty(this.SpecialName) == false)
                input = this.AddPostDataItem(input, this.SpecialName, this.SpecialValue);

            postData = System.Text.Encoding.UTF8.GetBytes(input);

            return postData;
        }

        /// <summary>Adds the post data item.</summary>
        /// <param name="result">The result.</param>
        /// <param name="command">The command.</param>
        /// <param name="item">The item.</param>
        /// <returns>The post string.</returns>
        private string AddPostDataItem(string result, string command, string item)
        {
            if (string.IsNullOrEmpty(item) == false)
            {
                if (result.Length > 0)
                    result += "&";
                result += command + "=" + item;
            }

            return result;
        }


        /// <summary>Runs the http clients download method.</summary>
        /// <returns></returns>
        private bool RunDownload()
        {
            // The timeout argument has no effect; see RunDownloadWithTimeout.
            bool result = RunDownloadWithTimeout(new ThreadStart(this.DownloadFile), TimeSpan.FromMilliseconds(20000));
            // An empty response is treated the same as a failed download.
            if (result == false || string.IsNullOrEmpty(this.downloadingResults))
            {
                throw new Exception("Failed to start the data transmission from web application. Operation can’t be started before last step of dimensioning is finished.");
            }

            return true;
        }

        /// <summary>Determines whether this instance can download.</summary>
        /// <returns></returns>
        private bool CanDownload()
        {
            try
            {
                this.RunDownload();

                if (string.IsNullOrEmpty(DownloadingResults) == false)
                    return DownloadingResults.Contains("SFP");
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>Downloads the file.</summary>
        private void DownloadFile()
        {
            // With no DownloadUri nothing is fetched. Network errors are swallowed here, and
            // earlier results are cleared.
            if (string.IsNullOrEmpty(this.DownloadUri) == false)
            {
                using (WebClient client = new WebClient())
                {
                    try
                    {
                        client.Encoding = Encoding.UTF8;
                        this.downloadingResults = client.DownloadString(new Uri(this.DownloadUri));
                    }
                    catch (Exception)
                    { this.downloadingResults = string.Empty; }
                }
            }
        }

        /// <summary>Runs the download directly; the thread action and timeout are not used.</summary>
        /// <param name="threadAction">The action.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        private bool RunDownloadWithTimeout(ThreadStart threadAction, TimeSpan timeout)
        {
            this.DownloadFile();

            return true;
        }
    }
}
