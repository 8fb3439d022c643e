/*
 * Invisible modal form that keeps the plugin waiting while an external program runs. ShowDialog
 * blocks the caller until the program's Exited event reaches configuratorExited, which closes the
 * form. Whenever the form is activated, it enumerates the top-level windows to find the one owned
 * by the program's process with the expected title, and brings that window forward. The user thus
 * keeps working in the program rather than on the hidden form. The process id and title live in
 * static fields because the enumeration callback is static.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

namespace Welvidor.Zenrilix
{
  public partial class CFakeDialog : Form
  {
    private static int m_processId = 0;
    private static IntPtr m_processHandle;
    private static string m_windowText;
    private CallBackPtr m_callBackPtr = null;
    private Label m_label;
    private System.ComponentModel.IContainer components = null;

    [DllImport("user32.dll")]
    private static extern int EnumWindows(CallBackPtr callPtr, int lParam);

    [DllImport("user32.dll")]
    private static extern unsafe bool BringWindowToTop(void* hWnd);

    [DllImport("user32.dll")]
    private static extern unsafe bool ShowWindow(void* hWnd, int nCmdShow);

    [DllImport("user32.dll")]
    private static extern unsafe bool SetForegroundWindow(void* hWnd);

    [DllImport("user32.dll")]
    private static extern int GetWindowThreadProcessId(int hWnd, out int processId);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetWindowText(int hWnd, System.Text.StringBuilder text, int maxCount);

    public CFakeDialog()
    {
      try
      {
        InitializeComponent();
        this.Text = "Zenrilix Revit Plugin";

        m_processHandle = IntPtr.Zero;
        m_processId = 0;
        m_callBackPtr = null;
      }
      catch
      {
        base.Dispose(true);
        throw;
      }
    }

    /// <summary>
    /// Leaves m_processHandle at IntPtr.Zero when no window of the process has the expected title.
    /// </summary>
    private void FindProcessMainWindow()
    {
      m_processHandle = IntPtr.Zero;
      m_callBackPtr = new CallBackPtr(EnumWindows_FindProcessMainWindow);
      EnumWindows(m_callBackPtr, 0);
    }

    /// <summary>
    /// Called by EnumWindows for each top-level window: the window of the started process whose
    /// title is the one the process was given is kept in m_processHandle, and false stops the
    /// enumeration there.
    /// </summary>
    private static bool EnumWindows_FindProcessMainWindow(int hwnd, int lParam)
    {
      int processId;
      GetWindowThreadProcessId(hwnd, out processId);
      if (processId != m_processId)
        return true;

      // GetWindowText copies at most 255 characters here, so a longer title comes back cut short
      // and never matches.
      System.Text.StringBuilder text = new System.Text.StringBuilder(256);
      GetWindowText(hwnd, text, text.Capacity);
      if (text.ToString() != m_windowText)
        return true;

      m_processHandle = new IntPtr(hwnd);
      return false;
    }

    /// <summary>
    /// Must be called after the process has started and before ShowDialog. WaitForInputIdle blocks
    /// until the program's message loop is idle, which gives it time to create its window before
    /// the first Activated search runs.
    /// </summary>
    public void init(Process process, string processName, string windowTitle)
    {
      process.WaitForInputIdle();

      m_processId = process.Id;
      m_windowText = windowTitle;

      m_label.Text = "Waiting for " + processName + " to exit";
    }

    /// <summary>
    /// Exited may be raised on a thread other than the form's UI thread, so the call is re-posted
    /// to the UI thread with BeginInvoke. Setting DialogResult and closing the form ends the
    /// ShowDialog call in the caller.
    /// </summary>
    public void configuratorExited(object sender, System.EventArgs e)
    {
      if (InvokeRequired)
      {
        BeginInvoke(new EventHandler(configuratorExited), sender, e);
        return;
      }
      this.DialogResult = DialogResult.OK;
      Close();
    }

    /// <summary>
    /// Ugly hack!!!
    /// when product is getting selected from the product list
    /// configurator sends Activate event, which resets the 
    /// configurator window postion and disturbs the process
    /// controlling ... 
    /// </summary>
    private void CFakeDialog_Activated(object sender, EventArgs e)
    {
      // Searches afresh on every activation, so no handle from an earlier activation is reused.
      FindProcessMainWindow();
      unsafe
      {
        if (m_processHandle != IntPtr.Zero)
        {
          void* h = m_processHandle.ToPointer();
          BringWindowToTop(h);
          ShowWindow(h, 9);
          SetForegroundWindow(h);
        }
      }
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool disposing)
    {
      if (disposing)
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
          base.Dispose(true);
        }
      }
      else
      {
        base.Dispose(false);
      }
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_label = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // m_label
      // 
      this.m_label.AutoSize = true;
      this.m_label.Location = new System.Drawing.Point(12, 22);
      this.m_label.Name = "m_label";
      this.m_label.Size = new System.Drawing.Size(0, 13);
      this.m_label.TabIndex = 0;
      this.m_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // CFakeDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(224, 56);
      this.Controls.Add(this.m_label);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CFakeDialog";
      this.Opacity = 0;
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Activated += new System.EventHandler(CFakeDialog_Activated);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
