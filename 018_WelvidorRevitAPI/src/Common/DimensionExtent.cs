using System;
using Welvidor.RevitAPI.Common;

namespace Welvidor.RevitAPI.Common
{
  /// <summary>
  /// Simple structure defining dimensions and length
  /// </summary>
  public struct DimensionExtent
  {
    public static DimensionExtent ZeroDimension
    {
      get
      {
      return new DimensionExtent(DimensionData.ZeroDimension, 0.0);
      }
    }


    /// <summary>
    /// Structural constructor for defined length and dimensions
    /// </summary>
    public DimensionExtent(DimensionData dim, double l)
    {
      if (dim == null)
        throw new ArgumentNullException("dim");

      Length = l;
      Dimensions = dim;
    }

    /// <summary>
    /// Define whether this very length or dimension is zero,
    /// or unavailable
    /// </summary>
    /// <returns></returns>
    public bool IsZero()
    {
      return(Length == 0.0 || Dimensions.IsZero);
    }

    /// <summary>
    /// Dimensional value 
    /// </summary>
    public DimensionData Dimensions{ get; }

    /// <summary>
    /// Length value
    /// </summary>
    public double Length { get; } 
  }
}
