using System.Windows;
using System.Windows.Media.Media3D;

namespace BelviLix.Plugins
{
  // Interface which contains a few shared methods with device and pipe/duct/sewer connectors
  // Connector offers position and direction as usual, plus a few special methods:
  public interface IBelviLixConnectionStub
  {
    // Size in SI units.
    double Diameter { get; }
    /// <summary>
    /// Width and Height sit beside Diameter so one interface can describe both round and
    /// rectangular connectors.
    /// </summary>
    double Width { get; }
    double Height { get; }

    int ShapeID { get; }
    System.Windows.Media.Media3D.Point3D Position { get; }
    System.Windows.Media.Media3D.Vector3D Direction { get; }
	/// <summary>
	/// Normal sits beside Direction to fix the rotation around the connection axis.
	/// </summary>
	System.Windows.Media.Media3D.Vector3D Normal { get; }
  }
}
