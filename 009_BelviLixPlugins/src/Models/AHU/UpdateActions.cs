using BelviLix.Plugins;

namespace BelviLix.Plugins.Models.AHU
{
  /// <summary>
  /// Values are explicit, so reordering members does not change them. The parts name the same
  /// action in several ways; those members share its value, and the default 0 means a new part to
  /// insert.
  /// </summary>
  public enum UpdateActions
  {
    UpdateActionNone = 0,
    None = 0,
    New = 0,
    Insert = 0,
    UpdateActionManual = 1,
    ManuallyUpdated = 1,
    Add = 1,
    UpdateActionReplace = 2,
    Replace = 2,
    UpdateActionAuto = 3,
    Automatic = 3,
    Update = 3,
    Copy = 4,
    UpdateComponents = 5,
    UpdateStaticData = 6
  }
}
