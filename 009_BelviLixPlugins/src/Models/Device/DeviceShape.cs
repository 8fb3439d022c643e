namespace BelviLix.Plugins.Models.Device
{
  /// <summary>
  /// Values are explicit and start at 1, so the default 0 is not a valid shape. The other names
  /// of each shape, used by the Revit layer, share its value.
  /// </summary>
  public enum DeviceShape
  {
    CircularStraight = 1,
    ROUND = 1,
    Circle = 1,
    RectangularStraight = 2,
    RECTANGULAR = 2,
    Rectangle = 2,
    RectangularElbow = 3,
    RECTANGULAR_BEND = 3,
    Square = 3
  }
}
