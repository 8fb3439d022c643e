/*
 * Modal form that asks for a zip project file and one level of the Revit document. It hands both
 * back through the public fields m_zipFilePath and m_selectedLevelId, which the caller reads after
 * ShowDialog returns OK. The constructor builds the controls, hides the path box, disables OK and
 * binds the level dictionary to the list with the first entry selected. Choosing a file fills the
 * path box and enables OK, so OK can only close the form once a path is set. Cancel closes the
 * form as its CancelButton.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace Welvidor.Braritec
{
  /// <summary>
  /// Summary description for CBraritecDlg.
  /// </summary>
  public class CBraritecDlg : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Button m_buttonOK;
    private System.Windows.Forms.Button m_buttonCancel;
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.ListBox listBoxLevels;
    private System.Windows.Forms.Label labelLevel;
    private System.Windows.Forms.Label labelInfo;
    private System.Windows.Forms.Button m_buttonSelectFile;
    private System.Windows.Forms.TextBox textBoxFilePath;
    private System.Windows.Forms.Label labelSeparator;
    /// <summary>
    /// Set only when the file dialog returns OK, and stays null until then.
    /// </summary>
    public string m_zipFilePath;
    /// <summary>
    /// Element id of the chosen level, read from the list's bound key when OK is clicked.
    /// </summary>
    public int m_selectedLevelId;

    public CBraritecDlg(Dictionary<int, string> levels)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      Text = "Braritec Revit Plugin" + " " + "2017.5.1";
      // initialize must run before addLevels, because it clears the list's Items, and WinForms
      // throws if Items is changed once a DataSource is bound.
      initialize();
      addLevels(levels);
    }

    private void m_buttonOK_Click(object sender, System.EventArgs e)
    {
      // SelectedValue is the Key of the selected dictionary pair because ValueMember is "key". A
      // level listed with id 311 stores 311 here.
      m_selectedLevelId = Convert.ToInt32(listBoxLevels.SelectedValue);
      // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
      DialogResult = DialogResult.OK;
    }

    private void m_buttonSelectFile_Click(object sender, EventArgs e)
    {
      OpenFileDialog l_openFileDialog = new OpenFileDialog();
      string l_initialDirectory = @"c:\";
      // If the registry value is read, it replaces the default. It holds the folder of the last
      // imported zip, which CMcConn.SelectImportFile writes.
      Welvidor.RevitCommonUtils.StaticUtils.readStringFromRegistry(@"HKEY_CURRENT_USER\Software\Braritec\Braritec Revit plugin\General\Settings", "ProjectFilePath", ref l_initialDirectory);
      // A saved folder that no longer exists falls back to the drive root.
      if (!Directory.Exists(l_initialDirectory))
        l_initialDirectory = @"c:\";
      l_openFileDialog.InitialDirectory = l_initialDirectory;
      l_openFileDialog.Filter = "zip-file (*.zip)|*.zip";
      l_openFileDialog.RestoreDirectory = true;
      if (l_openFileDialog.ShowDialog() == DialogResult.OK)
      {
        string l_filepath = l_openFileDialog.FileName;
        m_zipFilePath = l_filepath;
        textBoxFilePath.Text = l_filepath;
        textBoxFilePath.Visible = true;
        textBoxFilePath.Focus();
        // Moves the caret to the end of the focused read-only box so a long path shows its file
        // name, then focus goes back to the level list.
        SendKeys.SendWait("{END}");
        listBoxLevels.Focus();
        m_buttonOK.Enabled = true;
      }
    }

    private void addLevels(Dictionary<Int32, string> levels)
    {
      listBoxLevels.DataSource = new BindingSource(levels, null);
      listBoxLevels.DisplayMember = "value";
      listBoxLevels.ValueMember = "key";
      // This throws on an empty dictionary, so CMcConn.GetLevelAndProjectFile returns before
      // building the dialog when no levels are found.
      listBoxLevels.SelectedIndex = 0;
    }

    private void initialize()
    {
      textBoxFilePath.Visible = false;
      m_buttonOK.Enabled = false;
      listBoxLevels.Items.Clear();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        try
        {
          if (components != null)
          {
            components.Dispose();
          }
        }
        finally
        {
          // base.Dispose runs in finally so the form is released even if disposing the components
          // throws.
          base.Dispose(disposing);
        }
      }
      else
      {
        base.Dispose(disposing);
      }
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_buttonOK = new System.Windows.Forms.Button();
      this.m_buttonCancel = new System.Windows.Forms.Button();
      this.listBoxLevels = new System.Windows.Forms.ListBox();
      this.labelLevel = new System.Windows.Forms.Label();
      this.labelInfo = new System.Windows.Forms.Label();
      this.m_buttonSelectFile = new System.Windows.Forms.Button();
      this.labelSeparator = new System.Windows.Forms.Label();
      this.textBoxFilePath = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // m_buttonOK
      // 
      this.m_buttonOK.Location = new System.Drawing.Point(233, 237);
      this.m_buttonOK.Name = "m_buttonOK";
      this.m_buttonOK.Size = new System.Drawing.Size(75, 23);
      this.m_buttonOK.TabIndex = 2;
      this.m_buttonOK.Text = "OK";
      this.m_buttonOK.UseVisualStyleBackColor = true;
      this.m_buttonOK.Click += new System.EventHandler(this.m_buttonOK_Click);
      // 
      // m_buttonCancel
      // 
      this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_buttonCancel.Location = new System.Drawing.Point(311, 237);
      this.m_buttonCancel.Name = "m_buttonCancel";
      this.m_buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.m_buttonCancel.TabIndex = 3;
      this.m_buttonCancel.Text = "Cancel";
      this.m_buttonCancel.UseVisualStyleBackColor = true;
      // 
      // listBoxLevels
      // 
      this.listBoxLevels.FormattingEnabled = true;
      this.listBoxLevels.Location = new System.Drawing.Point(12, 102);
      this.listBoxLevels.Name = "listBoxLevels";
      this.listBoxLevels.Size = new System.Drawing.Size(374, 121);
      this.listBoxLevels.TabIndex = 1;
      // 
      // labelLevel
      // 
      this.labelLevel.AutoSize = true;
      this.labelLevel.Location = new System.Drawing.Point(12, 84);
      this.labelLevel.Name = "labelLevel";
      this.labelLevel.Size = new System.Drawing.Size(62, 13);
      this.labelLevel.TabIndex = 8;
      this.labelLevel.Text = "Select level";
      // 
      // labelInfo
      // 
      this.labelInfo.AutoSize = true;
      this.labelInfo.Location = new System.Drawing.Point(12, 17);
      this.labelInfo.Name = "labelInfo";
      this.labelInfo.Size = new System.Drawing.Size(142, 13);
      this.labelInfo.TabIndex = 10;
      this.labelInfo.Text = "Select Braritec project file (zip)";
      // 
      // m_buttonSelectFile
      // 
      this.m_buttonSelectFile.Location = new System.Drawing.Point(311, 12);
      this.m_buttonSelectFile.Name = "m_buttonSelectFile";
      this.m_buttonSelectFile.Size = new System.Drawing.Size(75, 23);
      this.m_buttonSelectFile.TabIndex = 0;
      this.m_buttonSelectFile.Text = "Select";
      this.m_buttonSelectFile.UseVisualStyleBackColor = true;
      this.m_buttonSelectFile.Click += new System.EventHandler(this.m_buttonSelectFile_Click);
      // 
      // labelSeparator
      // 
      this.labelSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.labelSeparator.Location = new System.Drawing.Point(12, 69);
      this.labelSeparator.Name = "labelSeparator";
      this.labelSeparator.Size = new System.Drawing.Size(374, 2);
      this.labelSeparator.TabIndex = 14;
      this.labelSeparator.Text = "label1";
      // 
      // textBoxFilePath
      // 
      this.textBoxFilePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textBoxFilePath.Location = new System.Drawing.Point(15, 41);
      this.textBoxFilePath.Name = "textBoxFilePath";
      this.textBoxFilePath.ReadOnly = true;
      this.textBoxFilePath.Size = new System.Drawing.Size(374, 13);
      this.textBoxFilePath.TabIndex = 15;
      this.textBoxFilePath.TabStop = false;
      this.textBoxFilePath.Text = "#file path";
      // 
      // CBraritecDlg
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.m_buttonCancel;
      this.ClientSize = new System.Drawing.Size(398, 273);
      this.Controls.Add(this.textBoxFilePath);
      this.Controls.Add(this.labelSeparator);
      this.Controls.Add(this.labelInfo);
      this.Controls.Add(this.m_buttonSelectFile);
      this.Controls.Add(this.labelLevel);
      this.Controls.Add(this.listBoxLevels);
      this.Controls.Add(this.m_buttonCancel);
      this.Controls.Add(this.m_buttonOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CBraritecDlg";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "CBraritecDlg";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
