using BelviLix.Plugins;

namespace BelviLix.Plugins.Models.AHU
{
  /// <summary>
  /// Values are explicit, so reordering members does not change them.
  /// </summary>
  public enum UpdateActions
  {
    UpdateActionNone = 0,
    UpdateActionManual = 1,
    UpdateActionReplace = 2,
    UpdateActionAuto = 3
  }
}
