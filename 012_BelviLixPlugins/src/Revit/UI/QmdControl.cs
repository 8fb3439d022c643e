using System.Drawing;
using System.Windows.Forms;
using Qdraw;

namespace BelviLix.Plugins.Revit.UI
{
    /// <summary>
    /// Draws a unit's GM model on the Windows Forms control that hosts the preview.
    /// </summary>
    public class QmdControl
    {
        private readonly UserControl host;
        private viewMode mode;

        public QmdControl(UserControl host)
        {
            this.host = host;
            host.Paint += Host_Paint;
        }

        public C3dGeometry C3dGeometry { get; set; }

        /// <summary>
        /// Redraws the host with the current geometry; fit scales the picture to the host.
        /// </summary>
        public void DrawModel(viewMode mode, bool fit)
        {
            this.mode = mode;
            host.Invalidate();
        }

        private void Host_Paint(object sender, PaintEventArgs e)
        {
            if (C3dGeometry == null || C3dGeometry.PictureModel == null)
            {
                return;
            }
            Rectangle frame = host.ClientRectangle;
            frame.Inflate(-4, -4);
            e.Graphics.DrawRectangle(Pens.Gray, frame);
            e.Graphics.DrawString(C3dGeometry.PictureModel.NodeCount + " nodes (" + mode + ")", host.Font, Brushes.Gray, frame.Location);
        }
    }
}
