/*
 * Maps a modeless window's visibility onto the InUse state inherited from WindowVM. Showing the
 * window is treated like a load, so it also clears Interrupted.
 */
using System.Windows;
using BrivoLin.Utils;
using BrivoLin.ViewModels.Interfaces;

namespace BrivoLin.ViewModels
{
    public class ModelessWindowVM : WindowVM, IModelessWindowVM
    {
        #region IModelessWindowVM Implementation

        /// <summary>
        /// Reflects changes in the window visibility.
        /// </summary>
        public void OnWindowVisibilityChanged(bool isVisible)
        {
            if (isVisible)
            {
                InUse = true;
                Interrupted = false;
            }
            else
            {
                // Hiding leaves Interrupted as it was, so an interrupt stays recorded until the
                // window is shown again.
                InUse = false;
            }
        }

        #endregion
    }
}
