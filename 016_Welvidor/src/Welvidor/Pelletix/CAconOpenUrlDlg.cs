/*
 * A modal address prompt: the constructor seeds both the stored address and the text box, and only
 * the OK click copies the box back, so getUrl returns the default after Cancel.
 */
using System;
using System.Windows.Forms;

namespace Welvidor.Pelletix
{
    /// <summary>
    /// Asks for the web address of a DXF file. The box starts with the address given; OK keeps
    /// what the user typed for getUrl, Cancel (or Escape) leaves it.
    /// </summary>
    public class CAconOpenUrlDlg : Form
    {
        private Label m_label;
        private TextBox m_urlBox;
        private Button m_okButton;
        private Button m_cancelButton;
        private string m_url;

        public CAconOpenUrlDlg(string defaultUrl)
        {
            InitializeComponent();

            this.Text = "PelleTix Revit Plugin";
            m_url = defaultUrl;
            m_urlBox.Text = defaultUrl;
        }

        public string getUrl()
        {
            return m_url;
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            // Trimmed, so an address typed or pasted with spaces around it reaches getUrl without
            // them.
            m_url = m_urlBox.Text.Trim();
        }

        private void InitializeComponent()
        {
            this.m_label = new System.Windows.Forms.Label();
            this.m_urlBox = new System.Windows.Forms.TextBox();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_label
            // 
            this.m_label.AutoSize = true;
            this.m_label.Location = new System.Drawing.Point(12, 12);
            this.m_label.Name = "m_label";
            this.m_label.Text = "URL of the DXF file:";
            // 
            // m_urlBox
            // 
            this.m_urlBox.Location = new System.Drawing.Point(12, 32);
            this.m_urlBox.Name = "m_urlBox";
            this.m_urlBox.Size = new System.Drawing.Size(400, 20);
            this.m_urlBox.TabIndex = 0;
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Location = new System.Drawing.Point(256, 64);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 23);
            this.m_okButton.TabIndex = 1;
            this.m_okButton.Text = "OK";
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(337, 64);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 2;
            this.m_cancelButton.Text = "Cancel";
            // 
            // CAconOpenUrlDlg
            // 
            this.AcceptButton = this.m_okButton;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(424, 99);
            this.Controls.Add(this.m_label);
            this.Controls.Add(this.m_urlBox);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CAconOpenUrlDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
