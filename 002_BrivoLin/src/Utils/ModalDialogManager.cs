/*
 * A control placed in a view that shows its DataContext, which must be an IModalDlgVM, in a
 * ModalWindow while IsOpen is true. Setting IsOpen to true creates the window, copies title, icon,
 * callback, size and resize mode onto it, and blocks in ShowDialog; setting it to false closes the
 * window. The internalClose and externalClose flags keep the two close paths from re-entering each
 * other: a close started by the window runs CloseCommand, and a close started through IsOpen does
 * not. When the parent window closes, the manager's DataContext is cleared.
 */
using BrivoLin.ViewModels.Interfaces;
using BrivoLin.Views.Windows;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BrivoLin.Utils
{
    public class ModalDialogManager : Control
    {
        public static readonly DependencyProperty CloseCommandProperty =
            DependencyProperty.
            Register("CloseCommand", typeof(ICommand), typeof(ModalDialogManager),
            new UIPropertyMetadata(propertyChangedCallback: null));

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(ModalDialogManager),
            new UIPropertyMetadata(default(bool), IsOpenChanged));

        public static readonly DependencyProperty DialogHeightProperty =
            DependencyProperty.Register("DialogHeight", typeof(double), typeof(ModalDialogManager));

        public static readonly DependencyProperty DialogWidthProperty =
            DependencyProperty.Register("DialogWidth", typeof(double), typeof(ModalDialogManager));

        public static readonly DependencyProperty DialogResizeModeProperty =
            DependencyProperty.Register("DialogResizeMode", typeof(ResizeMode), typeof(ModalDialogManager));

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(ModalDialogManager),
            new UIPropertyMetadata(propertyChangedCallback: null));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ModalDialogManager),
            new UIPropertyMetadata(propertyChangedCallback: null));

        /// <summary>
        /// The dialog currently shown, or null; Show closes any earlier dialog before replacing it.
        /// </summary>
        private ModalWindow window;
        /// <summary>
        /// True while Close runs, so OnWindowClosing treats the resulting Closing event as internal
        /// and skips CloseCommand.
        /// </summary>
        private bool internalClose;
        /// <summary>
        /// True while CloseCommand runs after the window itself began closing; if the command sets
        /// IsOpen to false, Close then skips calling Close on a window that is already closing.
        /// </summary>
        private bool externalClose;

        public ModalDialogManager()
        {
            Loaded += OnManagerLoaded;
        }

        /// <summary>
        /// Handed unchanged to each new ModalWindow.
        /// </summary>
        public Func<IntPtr, object, int> ExternalUICallback { get; set; }

        public ICommand CloseCommand
        {
            get { return (ICommand)GetValue(CloseCommandProperty); }
            set { SetValue(CloseCommandProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public double DialogHeight
        {
            get { return (double)GetValue(DialogHeightProperty); }
            set { SetValue(DialogHeightProperty, value); }
        }

        public double DialogWidth
        {
            get { return (double)GetValue(DialogWidthProperty); }
            set { SetValue(DialogWidthProperty, value); }
        }

        public ResizeMode DialogResizeMode
        {
            get { return (ResizeMode)GetValue(DialogResizeModeProperty); }
            set { SetValue(DialogResizeModeProperty, value); }
        }

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static void IsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var manager = d as ModalDialogManager;
            var state = (bool)e.NewValue;
            // The callback fires only on a real change, so IsOpen must return to false before
            // another true opens a new dialog.
            if (state)
            {
                manager.Show();
            }
            else
            {
                manager.Close();
            }
        }

        void Show()
        {
            if (window != null)
            {
                Close();
            }

            window = new ModalWindow();
            // Kept in a local because Close can set the field to null while ShowDialog is still
            // blocking, and the line after ShowDialog still needs this window.
            var shownWindow = window;

            window.Closing += OnWindowClosing;

            window.Owner = Utils.StaticDialogUtils.GetParentWindow(this);
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowInTaskbar = false;
            (DataContext as IModalDlgVM).HostWindow = window;
            window.DataContext = DataContext;

            // An empty binding path binds Content to the whole DataContext, so the window's
            // content is the view model itself.
            window.SetBinding(ContentControl.ContentProperty, string.Empty);
            window.Title = Title;
            window.Icon = Icon;
            window.ExternalUICallback = ExternalUICallback;

            // Both sizes 0 sizes the window to its content; both positive fixes both sides; one
            // positive fixes that side and sizes the other to content. For example, DialogHeight
            // 300 and DialogWidth 0 give Height 300 with SizeToContent.Width.
            if (DialogHeight == 0 && DialogWidth == 0)
            {
                window.SizeToContent = SizeToContent.WidthAndHeight;
            }
            else if (DialogHeight > 0 && DialogWidth > 0)
            {
                window.SizeToContent = SizeToContent.Manual;
                window.Height = DialogHeight;
                window.Width = DialogWidth;
            }
            else
            {
                if (DialogHeight > 0)
                {
                    window.Height = DialogHeight;
                    window.SizeToContent = SizeToContent.Width;
                }
                if (DialogWidth > 0)
                {
                    window.Width = DialogWidth;
                    window.SizeToContent = SizeToContent.Height;
                }
            }

            window.ResizeMode = DialogResizeMode;

            // Blocks until the dialog closes, whichever path closes it.
            shownWindow.ShowDialog();
            shownWindow.DataContext = null; // Avoid: without DataContext set to null, the window hangs around in memory and VM is notified about each language change!
        }

        private void Close()
        {
            // Set before window.Close so that the Closing handler this triggers sees the close as
            // internal.
            internalClose = true;
            // When the close began in the window itself, its Closing is already running, so
            // calling Close again is skipped.
            if (!externalClose)
            {
                window.Close();
            }

            window = null;
            internalClose = false;
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Only a close started by the window runs CloseCommand; if the command sets IsOpen to
            // false, Close runs while externalClose is still true.
            if (!internalClose)
            {
                externalClose = true;

                if (CloseCommand != null)
                {
                    CloseCommand.Execute(null);
                }

                externalClose = false;
            }
        }
        
        private void OnManagerLoaded(object sender, RoutedEventArgs eventArgs)
        {
            // Unsubscribed at once, so the parent window is hooked only on the first Loaded.
            this.Loaded -= OnManagerLoaded;

            // Only parent windows are setting the ModalDialog's DataContext to null
            Window w = StaticDialogUtils.FindVisualParent<Window>(this);
            // If the manager is not yet under a Window in the visual tree, no hook is added.
            if (w != null)
            {
                w.Closed += (s, e) => this.DataContext = null;
            }
        }
    }
}
