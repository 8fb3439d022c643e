/*
 * Shows a dialog that first displays a local "please_wait.html" page and, once the form is on
 * screen, loads the given URL in a second browser that takes the same area. The constructor builds
 * the controls, shows the wait page, and sets the title, icon and cancel button. When the form
 * appears, Form_Shown blocks until the main page finishes loading, swaps which browser is visible,
 * and then starts the background worker. Escape is routed to the Cancel button.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Runtime.ExceptionServices;

namespace Welvidor.Zenrilix
{
    /// <summary>
    /// CCasaDlg
    /// </summary>
    public class CCasaDlg : System.Windows.Forms.Form
    {
        private string m_url;
        private string m_file;
        private System.Windows.Forms.WebBrowser m_webBrowser;
        private Button m_buttonOK;
        private Button m_buttonCancel;
        private WebBrowser m_webBrowserWait;
        private System.ComponentModel.BackgroundWorker m_backgroundWorker;
        private System.ComponentModel.Container components;


        /// <summary>
        /// C´tor
        /// </summary>
        /// <param name="url">url: is fully qualified</param>
        /// <param name="file">file: full path name</param>
        public CCasaDlg(string url, string file)
        {
            // This flag becomes true only after every setup step has run, so any exception during
            // construction makes the finally block dispose the half-built form before the
            // exception propagates.
            bool dispose = false;
            try
            {
                InitializeComponent();

                m_url = url;
                m_file = file;

                loadWebBrowserWait();

                this.Text = string.Format("{0} {1} {2} {3}", "Zenrilix Revit Plugin", Welvidor.RevitCommonUtils.StaticUtils.getPluginVersion(this), "/", "Casa");

                Assembly asm = this.GetType().Module.Assembly;


                Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("Logo.ico"));

                CancelButton = m_buttonCancel;

                dispose = true;
            }
            finally
            {
                if (!dispose)
                {
                    base.Dispose(true);
                }
            }
        }

        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            // The finally block ensures base.Dispose(true) still runs when disposing the
            // components container throws.
            if (disposing)
            {
                try
                {
                    // Release unmanaged Resources
                    releaseComponents();
                }
                finally
                {
                    // Release managed Resources
                    base.Dispose(true);
                }
            }
            else
            {
                // Release unmanaged Resources
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Disposes the components container only when it exists; it stays null unless something
        /// assigns it.
        /// </summary>
        private void releaseComponents()
        {
            if ((components != null))
            {
                IDisposable temp2 = components;
                long temp1;

                if (temp2 != null)
                {
                    temp2.Dispose();
                    temp1 = 0L;
                }
                else
                {
                    temp1 = 0L;
                }
            }
        }

        /// <summary>
        /// Runs after the form is visible, so the wait page is already on screen while
        /// loadWebBrowser holds the UI thread; the worker starts only after the main page is
        /// complete.
        /// </summary>
        private void Form_Shown(System.Object sender, System.EventArgs e)
        {
            loadWebBrowser();
            m_backgroundWorker.RunWorkerAsync();
        }

        private void Form_Load(System.Object sender, System.EventArgs e)
        {
            this.BringToFront();
            this.Focus();

            KeyPreview = true;
            // KeyPreview lets the form see key presses before the focused child control, so Escape
            // reaches Form_KeydDown even when a browser has focus.
            KeyDown += Form_KeydDown;
        }

        private void Form_KeydDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                //Cancel
                m_buttonCancel.PerformClick();
            }
        }

        private void loadWebBrowser()
        {
            // UriKind.Absolute makes the Uri constructor throw for a relative address, so the url
            // must be fully qualified.
            m_webBrowser.Url = new System.Uri(m_url, UriKind.Absolute);

            // Polls every 200 ms and calls DoEvents so messages keep being handled while the page
            // loads; the loop ends only once ReadyState is Complete.
            while ((m_webBrowser.ReadyState != WebBrowserReadyState.Complete))
            {
                Thread.Sleep(200);
                System.Windows.Forms.Application.DoEvents();
            }

            m_webBrowser.Visible = true;
            m_webBrowserWait.Visible = false;
        }

        private void loadWebBrowserWait()
        {
            string url = null;

            m_webBrowserWait.Visible = true;
            m_webBrowser.Visible = false;

            // The wait page is looked up next to the assembly, so an assembly at C:\x\a.dll gives
            // C:\x\please_wait.html.
            url = Path.GetDirectoryName(this.GetType().Assembly.Location);
            m_webBrowserWait.Url = new Uri(url + @"\please_wait.html", UriKind.Absolute);
        }

        /// <summary>
        /// Both browsers share the same 1204x661 area at the origin, and the main one starts
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            m_webBrowser = new System.Windows.Forms.WebBrowser();
            m_buttonOK = new System.Windows.Forms.Button();
            m_buttonCancel = new System.Windows.Forms.Button();
            m_webBrowserWait = new System.Windows.Forms.WebBrowser();
            m_backgroundWorker = new System.ComponentModel.BackgroundWorker();

            this.SuspendLayout();

            // web browser
            this.m_webBrowser.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top);
            this.m_webBrowser.Location = new System.Drawing.Point(0, 0);
            this.m_webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.m_webBrowser.Name = "m_webBrowser";
            this.m_webBrowser.Size = new System.Drawing.Size(1204, 661);
            this.m_webBrowser.TabIndex = 0;
            this.m_webBrowser.Visible = false;

            // m_buttonOK
            this.m_buttonOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.m_buttonOK.AutoSize = true;
            this.m_buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_buttonOK.Location = new System.Drawing.Point(9, 671);
            this.m_buttonOK.Name = "m_buttonOK";
            this.m_buttonOK.Size = new System.Drawing.Size(129, 23);
            this.m_buttonOK.TabIndex = 1;
            this.m_buttonOK.Text = "Export current unit";
            this.m_buttonOK.UseVisualStyleBackColor = true;

            // m_buttonCancel
            this.m_buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.m_buttonCancel.AutoSize = true;
            this.m_buttonCancel.Location = new System.Drawing.Point(1068, 671);
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.Size = new System.Drawing.Size(129, 23);
            this.m_buttonCancel.TabIndex = 2;
            this.m_buttonCancel.Text = "Cancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;

            // m_webBrowserWait
            this.m_webBrowserWait.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top);
            this.m_webBrowserWait.Location = new System.Drawing.Point(0, 0);
            this.m_webBrowserWait.MinimumSize = new System.Drawing.Size(20, 20);
            this.m_webBrowserWait.Name = "m_webBrowserWait";
            this.m_webBrowserWait.Size = new System.Drawing.Size(1204, 661);
            this.m_webBrowserWait.TabIndex = 3;

            // CCasaDlg
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.ClientSize = new System.Drawing.Size(1204, 702);
            this.Controls.Add(this.m_webBrowserWait);
            this.Controls.Add(this.m_buttonCancel);
            this.Controls.Add(this.m_buttonOK);
            this.Controls.Add(this.m_webBrowser);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "CCasaDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += Form_Load;
            this.Shown += Form_Shown;

            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
