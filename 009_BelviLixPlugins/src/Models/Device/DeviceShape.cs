namespace BelviLix.Plugins.Models.Device
{
  /// <summary>
  /// Values are explicit and start at 1, so the default 0 is not a valid shape.
  /// </summary>
  public enum DeviceShape
  {
    CircularStraight = 1,
    RectangularStraight = 2,
    RectangularElbow = 3
  }
}
