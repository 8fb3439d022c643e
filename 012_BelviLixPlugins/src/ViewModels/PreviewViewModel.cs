/*
 * Turns the base64 model text carried by the current Ahu into a rendered 3D picture, drawn on a
 * Windows Forms control that a view can host. The view takes GraphicsPreviewControl, sets
 * PreviewViewLoaded once shown and calls UpdatePreview, after which each change of Ahu redraws. No
 * drawing happens while the Ahu, its GmModel or the model text is null.
 */
using System;
using System.IO;
using BrivoLin.Attributes;
using BrivoLin.Commands;
using BrivoLin.Events;
using BrivoLin.Services;
using BrivoLin.ViewModels;
using System.Windows.Forms;
using BelviLix.Plugins.Revit.UI;

namespace BelviLix.Plugins.ViewModels
{
    public class PreviewViewModel : VMBase
    {
        private BelviLix.Plugins.Revit.UI.QmdControl qmdControl;
        private UserControl HostingUserControl;
        private BelviLix.Plugins.Models.AHU.PluginAhu ahu;

        public PreviewViewModel() : base()
        {
            PreviewViewLoaded = false;

            HostingUserControl = new UserControl();

            // The drawing control is bound to the hosting UserControl, the same object that
            // GraphicsPreviewControl hands to the view.
            this.qmdControl = new BelviLix.Plugins.Revit.UI.QmdControl(HostingUserControl);

            // No Ahu is set yet at this point, so this call returns without drawing.
            UpdatePreview();
        }

        public bool PreviewViewLoaded { get; set; }

        public BelviLix.Plugins.Models.AHU.PluginAhu Ahu
        {
            get
            {
                return ahu;
            }
            set
            {
                if (ahu != value)
                {
                    ahu = value;
                    // Before the view has loaded, a new Ahu is only stored, and the view's Loaded
                    // handler draws it later.
                    if (PreviewViewLoaded)
                    {
                        UpdatePreview();
                    }
                }
            }
        }

        public UserControl GraphicsPreviewControl
        {
            get
            {
                return HostingUserControl;
            }
            set
            {
                HostingUserControl = value;
            }
        }

        public bool Dispose()
        {
            try
            {
                GraphicsPreviewControl = null;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Decodes the base64 text and writes the bytes into the given stream. Returns false if the
        /// text is not valid base64 or the write throws, in which case UpdatePreview draws nothing.
        /// </summary>
        private bool readStream(ref MemoryStream ms, String gmModel)
        {
            try
            {
                byte[] arrBytes = System.Convert.FromBase64String(gmModel);
                ms.Write(arrBytes, 0, arrBytes.Length);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private static object updatePreviewLocker = new Object();

        public void UpdatePreview()
        {
            if (this.ahu == null || this.ahu.GmModel == null || this.ahu.GmModel.Model == null)
            {
                return;
            }

            Qdraw.C3dGmodel Gm = new Qdraw.C3dGmodel();

            MemoryStream memStream = new MemoryStream();

            if (readStream(ref memStream, this.ahu.GmModel.Model))
            {
                // The model is drawn only if the parsed stream is accepted. Otherwise, the
                // previous picture stays as it was.
                if (Gm.setGmModel(memStream))
                {
                    // Each accepted model gets a new geometry object, which is then loaded with
                    // the parsed model and drawn in rendered mode.
                    this.qmdControl.C3dGeometry = new Qdraw.C3dGeometry();

                    this.qmdControl.C3dGeometry.setPictureModel(Gm);
                    this.qmdControl.DrawModel(Qdraw.viewMode.rendered, true);
                }
            }
        }
    }
}
