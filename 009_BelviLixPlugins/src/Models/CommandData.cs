/*
 * Describes one command with its names, texts and three images. The images are converted from GDI
 * bitmaps to WPF image sources once, in the constructor. All properties have private setters, so
 * the values are fixed after construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelviLix.Plugins.Models
{
    public class CommandData
    {
        public CommandData(string method, string panel, string name, string description, string tooltip, Bitmap largeImage, Bitmap smallImage, Bitmap tooltipImage)
        {
            this.MethodName = method;
            this.PanelName = panel;
            this.Name = name;
            this.Description = description;
            this.Tooltip = tooltip;
            this.LargeImage = ToImageSource(largeImage);
            this.SmallImage = ToImageSource(smallImage);
            this.TooltipImage = ToImageSource(tooltipImage);
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Tooltip { get; private set; }

        public ImageSource LargeImage { get; private set; }

        public ImageSource SmallImage { get; private set; }

        public ImageSource TooltipImage { get; private set; }

        public string MethodName { get; private set; }

        public string PanelName { get; private set; }

        /// <summary>
        /// A null bitmap gives a null image. Otherwise a GDI handle is created, WPF builds its own
        /// bitmap source from it, and the handle is released afterwards.
        /// </summary>
        private ImageSource ToImageSource(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }
            else
            {
                IntPtr hbitmap = bitmap.GetHbitmap();

                ImageSource ret = Imaging.CreateBitmapSourceFromHBitmap(
                    hbitmap, IntPtr.Zero, Int32Rect.Empty,
                    System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

                // GetHbitmap allocates a GDI object that the garbage collector does not free, so
                // without this call every converted image would leak one handle. If the delete
                // fails, a Win32Exception is thrown that carries the last Win32 error.
                if (!DeleteObject(hbitmap))
                {
                    throw new Win32Exception();
                }

                return ret;
            }
        }

        /// <summary>
        /// SetLastError lets Win32Exception pick up the error code from DeleteObject.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr handleForObject);
    }
}
