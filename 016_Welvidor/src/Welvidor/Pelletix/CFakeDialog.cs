/*
 * Shows an invisible modal form that stands in for an external process while it runs, so the
 * caller's ShowDialog blocks until that process exits. The caller calls init with the started
 * process before ShowDialog; init waits for the process to go idle and records its id and window
 * title in static fields. Each time the form is activated it enumerates top-level windows to find
 * the process window and bring it to the front, and configuratorExited closes the form with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace Welvidor.Pelletix
{
    public partial class CFakeDialog : Form
    {
        // static variable
        static int m_processId = 0;
        /// <summary>
        /// These fields are static and shared by every instance, so the constructor resets the
        /// handle and id to keep a new dialog from reusing an earlier one's values.
        /// </summary>
        static IntPtr m_processHandle = new IntPtr(0);
        static string m_windowText = null;
        /// <summary>
        /// Holding the delegate in a field keeps it reachable while native code calls back through
        /// it during the window enumeration.
        /// </summary>
        private CallBackPtrForFakeDialog m_callBackPtr;
        private System.Windows.Forms.Label m_label;
        private System.ComponentModel.IContainer components;

        // --------------------------------------------------------------------
        // constructor
        // --------------------------------------------------------------------
        public CFakeDialog()
        {
            InitializeComponent();

            this.Text = "PelleTix Revit Plugin";

            m_processHandle = new IntPtr(0);
            m_processId = 0;
            m_callBackPtr = null;
        }

        // --------------------------------------------------------------------
        public void configuratorExited(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // When raised from another thread, the handler re-queues itself on the form's UI
                // thread, because the form may only be closed from there.
                BeginInvoke(new EventHandler(configuratorExited), sender, e);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        // --------------------------------------------------------------------
        // public function
        // initialization: to call before ShowDialog(..)
        // --------------------------------------------------------------------
        public void init(Process process, string processName, string windowTitle)
        {
            process.WaitForInputIdle();
            m_processId = process.Id;
            m_windowText = windowTitle;
            m_label.Text = "Waiting for " + processName + " to exit";
        }

        // --------------------------------------------------------------------
        private void FindProcessMainWindow()
        {
            // The handle is cleared first, so a search that finds nothing leaves it zero and the
            // Activated handler skips the window calls.
            m_processHandle = new IntPtr(0);

            // Add a callback for find_process_main_window
            m_callBackPtr = new CallBackPtrForFakeDialog(EnumWindows_FindProcessMainWindow);
            Module1.EnumWindows(this.m_callBackPtr, 0);
        }

        // --------------------------------------------------------------------
        private unsafe void CFakeDialog_Activated(object sender, EventArgs e)
        {
            this.FindProcessMainWindow();
            if (m_processHandle != IntPtr.Zero)
            {
                HWND__ * pWnd = (HWND__*)m_processHandle.ToPointer();
                Module1.BringWindowToTop(pWnd);
                Module1.ShowWindow(pWnd, 9);
                Module1.SetForegroundWindow(pWnd);
            }
        }

        // --------------------------------------------------------------------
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
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Activated += new System.EventHandler(this.CFakeDialog_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();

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
                    base.Dispose(disposing);
                }
            }
            else
                base.Dispose(disposing);
        }
    }
}
