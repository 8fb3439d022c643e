/*
 * Returns a copy of a Revit Rectangle with each edge divided by the screen's horizontal DPI over
 * 96. The input is left unchanged.
 */
using System;
using System.Drawing;
using Autodesk.Revit.DB;
using Rectangle = Autodesk.Revit.DB.Rectangle;

namespace Welvidor.RevitAPI.Geometry
{
    public static class RectangleExtension
    {
        /// <summary>
        ///     Scales Rectangle by the Windows DPI factor (relative to 96 DPI)
        /// </summary>
        /// <returns>a scaled copy of the Rectangle</returns>
        public static Rectangle GetScaledRectangle(this Rectangle rectangle)
        {
            if (rectangle == null)
                throw new ArgumentNullException("rectangle");

            var retVal = new Rectangle(rectangle);

            // getting Windows DPI factor
            var screenGraphics = Graphics.FromHwnd(IntPtr.Zero);
            // If no Graphics is obtained, the factor stays 1 and an unscaled copy is returned.
            float dpiFactor = 1;
            if (screenGraphics != null)
            {
                // At 144 DPI the factor is 1.5, so a Left of 300 becomes 200. At 96 DPI the values
                // are unchanged.
                dpiFactor = screenGraphics.DpiX/96;
                retVal.Top = Convert.ToInt32(retVal.Top/dpiFactor);
                retVal.Bottom = Convert.ToInt32(retVal.Bottom/dpiFactor);
                retVal.Left = Convert.ToInt32(retVal.Left/dpiFactor);
                retVal.Right = Convert.ToInt32(retVal.Right/dpiFactor);

                // Disposed only inside the null check, after all four edges are scaled.
                screenGraphics.Dispose();
            }

            return retVal;
        }
    }
}
