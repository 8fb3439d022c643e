using Welvidor.RevitAPI.Common;

namespace Welvidor.RevitAPI.Common
{
  /// <summary>
  /// Interface for communicatio with HVAC dimensional entities
  /// </summary>
  public interface IDimensional
  {
    /// <summary>
    /// Gets DimensionData of the HVACDimensional object, must have check
    /// for null otherwise responsibility should be taken from using context.
    /// </summary>
    DimensionData Dimensions { get;  set; }
  }
}
