/*
 * A control whose bool Show properties, when set to true, open a standard dialog synchronously
 * from their change callback and write the outcome back into its own properties. The message box
 * uses Message, Title and Buttons and stores the pressed button in Result. The open-file and
 * save-file dialogs share OnShowDialog, which applies FileFilter, Title, CheckFileExists and a
 * start location derived from InitialPath; the folder dialog uses Title and InitialPath. On
 * confirmation the file and folder dialogs set ResultPath and set Cancelled to false; otherwise
 * they set Cancelled to true and leave ResultPath as it was.
 */
using Microsoft.Win32;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BrivoLin.Utils
{
    public class StandardDialogUtils : Control
    {
        public static readonly DependencyProperty ButtonsProperty =
            DependencyProperty.Register("Buttons", typeof(MessageBoxButton), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(MessageBoxButton.OK));

        /// <summary>
        /// Defaults to true, so it reads as cancelled until a file or folder dialog is confirmed;
        /// the message box never changes it.
        /// </summary>
        public static readonly DependencyProperty CancelledProperty =
            DependencyProperty.Register("Cancelled", typeof(bool), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Copied to the file dialog's CheckFileExists; it defaults to true for both open and save
        /// dialogs.
        /// </summary>
        public static readonly DependencyProperty CheckFileExistsProperty =
            DependencyProperty.Register("CheckFileExists", typeof(bool), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Passed unchanged to FileDialog.Filter, so it must use that format, such as "Text|*.txt";
        /// the Filter setter throws on a string that is not well formed.
        /// </summary>
        public static readonly DependencyProperty FileFilterProperty =
            DependencyProperty.Register("FileFilter", typeof(string), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Gives the file dialogs their starting folder and preselected file, and the folder dialog
        /// its start when it names an existing directory.
        /// </summary>
        public static readonly DependencyProperty InitialPathProperty =
            DependencyProperty.Register("InitialPath", typeof(string), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(string.Empty));

        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Holds the button pressed in the last message box; defaults to OK.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register("Result", typeof(MessageBoxResult), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(MessageBoxResult.OK));

        /// <summary>
        /// Written only on confirmation, so after a cancel it still holds the previous path.
        /// </summary>
        public static readonly DependencyProperty ResultPathProperty =
            DependencyProperty.Register("ResultPath", typeof(string), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Each Show property acts as a trigger: a dialog opens only when the value changes from
        /// false to true.
        /// </summary>
        public static readonly DependencyProperty ShowMessageBoxProperty =
            DependencyProperty.Register("ShowMessageBox", typeof(bool), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(false, OnShowMessageBoxPropertyChanged));

        public static readonly DependencyProperty ShowOpenFileDialogProperty =
            DependencyProperty.Register("ShowOpenFileDialog", typeof(bool), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(false, OnShowOpenFileDialogPropertyChanged));

        public static readonly DependencyProperty ShowSaveFileDialogProperty =
            DependencyProperty.Register("ShowSaveFileDialog", typeof(bool), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(false, OnShowSaveFileDialogPropertyChanged));

        public static readonly DependencyProperty ShowOpenFolderDialogProperty =
            DependencyProperty.Register("ShowOpenFolderDialog", typeof(bool), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(false, OnShowOpenFolderDialogPropertyChanged));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(StandardDialogUtils),
            new FrameworkPropertyMetadata(string.Empty));


        public StandardDialogUtils()
        {
            // The value equals the default, so no change callback runs and no dialog opens during
            // construction.
            this.ShowOpenFileDialog = false;
        }

        public MessageBoxButton Buttons
        {
            get { return (MessageBoxButton)GetValue(ButtonsProperty); }
            set { SetValue(ButtonsProperty, value); }
        }

        public bool Cancelled
        {
            get { return (bool)GetValue(CancelledProperty); }
            set { SetValue(CancelledProperty, value); }
        }

        public bool CheckFileExists
        {
            get { return (bool)GetValue(CheckFileExistsProperty); }            
            set { SetValue(CheckFileExistsProperty, value); }
        }

        public string FileFilter
        {
            get { return (string)GetValue(FileFilterProperty); }
            set { SetValue(FileFilterProperty, value); }
        }

        public string InitialPath
        {
            get { return (string)GetValue(InitialPathProperty); }
            set { SetValue(InitialPathProperty, value); }
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public MessageBoxResult Result
        {
            get { return (MessageBoxResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public string ResultPath
        {
            get { return (string)GetValue(ResultPathProperty); }
            set { SetValue(ResultPathProperty, value); }
        }

        public bool ShowMessageBox
        {
            get { return (bool)GetValue(ShowMessageBoxProperty); }
            set { SetValue(ShowMessageBoxProperty, value); }
        }

        public bool ShowOpenFileDialog
        {
            get { return (bool)GetValue(ShowOpenFileDialogProperty); }
            set { SetValue(ShowOpenFileDialogProperty, value); }
        }

        public bool ShowSaveFileDialog
        {
            get { return (bool)GetValue(ShowSaveFileDialogProperty); }
            set { SetValue(ShowSaveFileDialogProperty, value); }
        }

        public bool ShowOpenFolderDialog
        {
            get { return (bool)GetValue(ShowOpenFolderDialogProperty); }
            set { SetValue(ShowOpenFolderDialogProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        private static void OnShowOpenFileDialogPropertyChanged(DependencyObject source,
               DependencyPropertyChangedEventArgs e)
        {
            var stdDlgMan = source as StandardDialogUtils;
            var showOpenFileDlg = (bool)e.NewValue;

            // A reset to false shows nothing; it only lets the next true count as a change.
            if (!showOpenFileDlg)
            {
                return;
            }

            var openFileDlg = new OpenFileDialog();
            OnShowDialog(stdDlgMan, openFileDlg);
        }

        private static void OnShowSaveFileDialogPropertyChanged(DependencyObject source,
               DependencyPropertyChangedEventArgs e)
        {
            var stdDlgMan = source as StandardDialogUtils;
            var showSaveFileDlg = (bool)e.NewValue;

            if (!showSaveFileDlg)
            {
                return;
            }

            var saveFileDlg = new SaveFileDialog();
            OnShowDialog(stdDlgMan, saveFileDlg);
        }

        private static void OnShowOpenFolderDialogPropertyChanged(DependencyObject source,
               DependencyPropertyChangedEventArgs e)
        {
            var stdDlgMan = source as StandardDialogUtils;
            var showFolderDlg = (bool)e.NewValue;

            if (!showFolderDlg)
            {
                return;
            }

            // The WinForms dialog is disposable, so the using block frees it once the result has
            // been copied out.
            using (var dlg = new System.Windows.Forms.FolderBrowserDialog())
            {
                dlg.Description = stdDlgMan.Title;
                // The user can pick only an existing folder and cannot create one from the dialog.
                dlg.ShowNewFolderButton = false;

                // An InitialPath that is not an existing directory is ignored, and the dialog
                // opens at its default location.
                if (Directory.Exists(stdDlgMan.InitialPath))
                {
                    dlg.SelectedPath = stdDlgMan.InitialPath;
                }

                // Any result other than OK counts as a cancel.
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    stdDlgMan.ResultPath = dlg.SelectedPath;
                    stdDlgMan.Cancelled = false;
                }
                else
                {
                    stdDlgMan.Cancelled = true;
                }
            }
        }

        private static void OnShowMessageBoxPropertyChanged(DependencyObject source,
               DependencyPropertyChangedEventArgs e)
        {
            var stdDlgMan = source as StandardDialogUtils;
            var showMessageBox = (bool)e.NewValue;

            if (!showMessageBox)
            {
                return;
            }

            // Blocks until the box closes; Cancelled and ResultPath are left untouched.
            stdDlgMan.Result = MessageBox.Show(stdDlgMan.Message, stdDlgMan.Title, stdDlgMan.Buttons);
        }

        private static void OnShowDialog(StandardDialogUtils stdDlgMan, FileDialog dlg)
        {
            // Settings are copied from the control on every show, so changes made between shows
            // take effect.
            dlg.Filter = stdDlgMan.FileFilter;
            dlg.Title = stdDlgMan.Title;
            dlg.CheckFileExists = stdDlgMan.CheckFileExists;

            if (!string.IsNullOrEmpty(stdDlgMan.InitialPath))
            {
                // A local working copy that the drive check below may blank out.
                string initialPath = stdDlgMan.InitialPath.Clone().ToString();
                // For "C:\data\a.txt" the root is "C:\"; a root that contains a colon is checked
                // against the drives present, and a drive that is not present clears the path. A
                // relative path has an empty root and a UNC root has no colon, so both skip the
                // check.
                string driveStr =Path.GetPathRoot(initialPath);
                if (driveStr != null && driveStr.Contains(":"))
                {
                    var drives = DriveInfo.GetDrives();

                    // Drive names are compared ignoring case, so a root of "c:\" matches the drive
                    // "C:\".
                    var matchingDrives = drives.Where(drive => string.Equals(drive.Name, driveStr, System.StringComparison.OrdinalIgnoreCase));
                    if (matchingDrives == null || !matchingDrives.Any())
                    {
                        initialPath = string.Empty;
                    }
                }
                try
                {
                    // A path with an extension is treated as a file: it is preselected if it
                    // exists, and the dialog starts in its folder. A path without an extension
                    // that is not an existing directory starts in its parent; an existing
                    // directory is the start location itself.
                    if (Path.HasExtension(initialPath))
                    {
                        if (File.Exists(initialPath))
                        {
                            dlg.FileName = initialPath;
                        }

                        // For example, "D:\out\report.pdf" gives InitialDirectory "D:\out", and
                        // FileName is the full path if that file exists.
                        dlg.InitialDirectory = Path.GetDirectoryName(initialPath);
                    }
                    else if (!Directory.Exists(initialPath))
                    {
                        // For example, a missing "D:\out\newdir" starts the dialog in "D:\out".
                        dlg.InitialDirectory = Path.GetDirectoryName(initialPath);
                    }
                    else
                    {
                        dlg.InitialDirectory = initialPath;
                    }
                }
                catch (System.ArgumentException)
                {
                    // The Path calls can throw ArgumentException on a malformed path; the dialog
                    // then starts with no initial directory.
                    dlg.InitialDirectory = string.Empty;
                }
            }            

            // ShowDialog returns bool?, and only true counts as confirmation; false or null mark
            // the dialog as cancelled.
            var result = dlg.ShowDialog();

            if (result == true)
            {
                stdDlgMan.ResultPath = dlg.FileName;
                stdDlgMan.Cancelled = false;
            }
            else
            {
                stdDlgMan.Cancelled = true;
            }
        }
    }
}
