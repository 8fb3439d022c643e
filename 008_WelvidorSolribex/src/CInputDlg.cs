/*
 * Dialog that asks for the heat exchanger type and whether duct connections are taken from the
 * project. The constructor builds the controls, replaces the title with one that includes the
 * plugin version, loads the embedded icon and seeds the checkbox from the shared
 * Module1.g_selectDucts. After the dialog closes, callers read hexType() and selectDucts. The OK
 * handler writes the checkbox back to Module1.g_selectDucts so the next dialog starts from it.
 */
using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Revit.UI;
using Welvidor.RevitCommonUtils;

namespace Welvidor.Solribex
   {
   public class CInputDlg : System.Windows.Forms.Form
      {
      private System.Windows.Forms.Button m_buttonOK;
      private System.Windows.Forms.Button m_buttonCancel;
      private System.Windows.Forms.RadioButton m_radioCross;
      private System.Windows.Forms.RadioButton m_radioRotary;
      private System.Windows.Forms.RadioButton m_radioCounter;
      private System.Windows.Forms.CheckBox m_selectDucts;

      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      public CInputDlg()
         {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
         // Runs after InitializeComponent, so it replaces the title set by the designer code.
         Text = "Solribex Revit Plugin" + " " + StaticUtils.getPluginVersion(this);

         // Set icon
         Assembly ExecutingAssembly = this.GetType().Module.Assembly;
         // The icon must be embedded under exactly this resource name, otherwise the stream is
         // null and the Icon constructor throws.
         Stream IconStream = ExecutingAssembly.GetManifestResourceStream("Logo.ico");
         Icon = new Icon(IconStream);

         // The checkbox exists only after InitializeComponent, so this seeding has to come after
         // that call.
         m_selectDucts.Checked = Module1.g_selectDucts;
         }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
         {
         if (disposing)
            {
            // InitializeComponent never assigns components, so it stays null and this check skips
            // disposing it.
            if (components != null) 
               {
               components.Dispose();
               }
            }
         base.Dispose( disposing );
         }

      /// <summary>
      /// Checks counter first, then rotary, and returns "cross" for every other case, including
      /// when no button is checked.
      /// </summary>
      public string hexType()
         {
         if(m_radioCounter.Checked)
            return "counter";
         if (m_radioRotary.Checked)
            return "rotary";
         return "cross";
         }

      public bool selectDucts
         {
         get
            {
            return m_selectDucts.Checked;
            }
         }
      private void m_buttonOK_Click(object sender, System.EventArgs e)
         {
         // Only the OK path copies the checkbox to the shared value, while Cancel closes through
         // its own DialogResult and leaves it unchanged.
         Module1.g_selectDucts = m_selectDucts.Checked;
         DialogResult = DialogResult.OK;
         this.Close();
         }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
            this.m_radioCross = new System.Windows.Forms.RadioButton();
            this.m_radioCounter = new System.Windows.Forms.RadioButton();
            this.m_radioRotary = new System.Windows.Forms.RadioButton();
            this.m_buttonOK = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_selectDucts = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.m_radioCross);
            groupBox1.Controls.Add(this.m_radioCounter);
            groupBox1.Controls.Add(this.m_radioRotary);
            groupBox1.Location = new System.Drawing.Point(13, 13);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(274, 91);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Type of heat exchanger";
            // 
            // m_radioCross
            // 
            this.m_radioCross.AutoSize = true;
            this.m_radioCross.Location = new System.Drawing.Point(6, 19);
            this.m_radioCross.Name = "m_radioCross";
            this.m_radioCross.Size = new System.Drawing.Size(191, 17);
            this.m_radioCross.TabIndex = 1;
            this.m_radioCross.TabStop = true;
            this.m_radioCross.Text = "VEX100 cross-flow heat exchanger";
            this.m_radioCross.UseVisualStyleBackColor = true;
            // 
            // m_radioCounter
            // 
            this.m_radioCounter.AutoSize = true;
            this.m_radioCounter.Location = new System.Drawing.Point(6, 65);
            this.m_radioCounter.Name = "m_radioCounter";
            this.m_radioCounter.Size = new System.Drawing.Size(202, 17);
            this.m_radioCounter.TabIndex = 3;
            this.m_radioCounter.TabStop = true;
            this.m_radioCounter.Text = "VEX300 counter flow heat exchanger";
            this.m_radioCounter.UseVisualStyleBackColor = true;
            // 
            // m_radioRotary
            // 
            this.m_radioRotary.AutoSize = true;
            this.m_radioRotary.Location = new System.Drawing.Point(6, 42);
            this.m_radioRotary.Name = "m_radioRotary";
            this.m_radioRotary.Size = new System.Drawing.Size(170, 17);
            this.m_radioRotary.TabIndex = 2;
            this.m_radioRotary.TabStop = true;
            this.m_radioRotary.Text = "VEX200 rotary heat exchanger";
            this.m_radioRotary.UseVisualStyleBackColor = true;
            // 
            // m_buttonOK
            // 
            this.m_buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_buttonOK.Location = new System.Drawing.Point(131, 136);
            this.m_buttonOK.Name = "m_buttonOK";
            this.m_buttonOK.Size = new System.Drawing.Size(75, 23);
            this.m_buttonOK.TabIndex = 5;
            this.m_buttonOK.Text = "OK";
            this.m_buttonOK.UseVisualStyleBackColor = true;
            this.m_buttonOK.Click += new System.EventHandler(this.m_buttonOK_Click);
            // 
            // m_buttonCancel
            // 
            this.m_buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttonCancel.Location = new System.Drawing.Point(212, 136);
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_buttonCancel.TabIndex = 6;
            this.m_buttonCancel.Text = "Cancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            // 
            // m_selectDucts
            // 
            this.m_selectDucts.AutoSize = true;
            this.m_selectDucts.Location = new System.Drawing.Point(20, 111);
            this.m_selectDucts.Name = "m_selectDucts";
            this.m_selectDucts.Size = new System.Drawing.Size(199, 17);
            this.m_selectDucts.TabIndex = 4;
            this.m_selectDucts.Text = "Select duct connections from project";
            this.m_selectDucts.UseVisualStyleBackColor = true;
            // 
            // CInputDlg
            // 
            this.AcceptButton = this.m_buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_buttonCancel;
            this.ClientSize = new System.Drawing.Size(299, 174);
            this.Controls.Add(this.m_selectDucts);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.m_buttonCancel);
            this.Controls.Add(this.m_buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CInputDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Solribex Revit Plugin 0000.0.0";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

      }
      #endregion
      }
   }
