/*
 * Shows a WinForms dialog with a web browser and OK and Cancel buttons. The caller builds the
 * dialog, calls setUrl to load a page, shows it and reads DialogResult once it closes. The window
 * title adds the plugin version, and the icon is read from the embedded resource "Logo.ico".
 */
using Welvidor;
using Welvidor.RevitCommonUtils;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace Welvidor.Solribex
{
	public class CExSelectDlg : System.Windows.Forms.Form
	{
		public CExSelectDlg()
		{
			InitializeComponent();
			this.Text = "Solribex Revit Plugin" + " " + StaticUtils.getPluginVersion(this);
			Module thisModule = this.GetType().Module;
			Assembly thisApp = System.Reflection.Assembly.GetExecutingAssembly();
			Icon = new Icon(thisApp.GetManifestResourceStream("Logo.ico"));
		}

		
		/// <summary>
		/// The Uri is built with UriKind.Absolute, so a relative or malformed string throws
		/// UriFormatException instead of loading.
		/// </summary>
		public void setUrl(string url)
		{
			m_webBrowser.Url = new Uri(url, UriKind.Absolute);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// OK and Cancel also have DialogResult set on the buttons, and the form is the
			// AcceptButton/CancelButton owner, so Enter and Esc give the same results.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void InitializeComponent()
		{
			this.m_webBrowser = new WebBrowser();
			this.m_buttonCancel = new Button();
			this.m_buttonOK = new Button();
			SuspendLayout();
			// 
			// m_webBrowser
			// 
			this.m_webBrowser.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
			this.m_webBrowser.Location = new Point(2, 2);
			this.m_webBrowser.MinimumSize = new Size(20, 20);
			this.m_webBrowser.Name = "m_webBrowser";
			this.m_webBrowser.Size = new Size(1222, 832);
			this.m_webBrowser.TabIndex = 2;
			// 
			// m_buttonCancel
			// 
			this.m_buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.m_buttonCancel.DialogResult = DialogResult.Cancel;
			this.m_buttonCancel.Location = new Point(1141, 843);
			this.m_buttonCancel.Name = "m_buttonCancel";
			this.m_buttonCancel.Size = new Size(75, 23);
			this.m_buttonCancel.TabIndex = 1;
			this.m_buttonCancel.Text = "Cancel";
			this.m_buttonCancel.UseVisualStyleBackColor = true;
			this.m_buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// m_buttonOK
			// 
			this.m_buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.m_buttonOK.DialogResult = DialogResult.OK;
			this.m_buttonOK.Location = new Point(1058, 843);
			this.m_buttonOK.Name = "m_buttonOK";
			this.m_buttonOK.Size = new Size(75, 23);
			this.m_buttonOK.TabIndex = 0;
			this.m_buttonOK.Text = "OK";
			this.m_buttonOK.UseVisualStyleBackColor = true;
			this.m_buttonOK.Click += new EventHandler(this.buttonOK_Click);
			// 
			// CExSelectDlg
			// 
			this.AcceptButton = this.m_buttonOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.m_buttonCancel;
			this.ClientSize = new Size(1225, 875);
			this.Controls.Add(this.m_buttonOK);
			this.Controls.Add(this.m_buttonCancel);
			this.Controls.Add(this.m_webBrowser);
			this.Name = "CExSelectDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}

		#region Win Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		private System.ComponentModel.Container components;
		private Button m_buttonCancel;
		private Button m_buttonOK;
		private WebBrowser m_webBrowser;
	}
}
