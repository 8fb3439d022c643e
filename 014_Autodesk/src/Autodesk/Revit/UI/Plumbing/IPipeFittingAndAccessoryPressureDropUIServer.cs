/*
 * Declares the pipe fitting and accessory pressure drop UI server. It names its paired DB server
 * by Guid and shows settings, returning a bool.
 */
namespace Autodesk.Revit.UI.Plumbing
{
    public interface IPipeFittingAndAccessoryPressureDropUIServer : Autodesk.Revit.DB.ExternalService.IExternalServer
    {
        System.Guid GetDBServerId();

        /// <summary>
        /// The bool return crosses the native boundary as a single byte.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool ShowSettings(PipeFittingAndAccessoryPressureDropUIData data);
    }
}
