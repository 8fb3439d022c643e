using Welvidor.RevitAPI.Common;
using System.Collections.Generic;

namespace Welvidor.RevitAPI.Common
{
  /// <summary>
  /// Dimension comparer specific for dimensions work
  /// </summary>
  public class DimensionComparer : IComparer<IDimensional>
  {
    /// <summary>
    /// Holds whether to compare lists by initially provided conditions or be otherwise.
    /// False as default
    /// </summary>
    private readonly bool inversed;

    /// <summary>
    /// Default constructor for dynamic comparer for dimentions
    /// </summary>
    /// <param name="inv">Define whether to compare dimensions in list placing into bigger from largest or vice versa</param>
    private DimensionComparer(bool inv=false)
    {
      inversed = inv;
    }

    /// <summary>
    /// Provides comparison in dimensions in 
    /// normal way - biggest dimension first
    /// </summary>
    public static DimensionComparer Normal
    {
      get
      {
        return new DimensionComparer(false);
      }
    }

    /// <summary>
    /// Provides comparison in opposit order smallest to 
    /// biggest as in defined normal mode.
    /// </summary>
    public static DimensionComparer Inversed
    {
        get
        {
          return new DimensionComparer(true);
        }
    }

    /// <summary>
    /// Apply compare function on provided list of HVACDimensional classes
    /// </summary>
    /// <param name="x">HVACDimensional class 1</param>
    /// <param name="y">HVACDimensional class 2</param>
    /// <returns>
    /// 1 in case x is bigger than y,
    /// 0 in case both are equal
    /// -1 in case y is bigger than x
    /// </returns>
    public int Compare(IDimensional x, IDimensional y)
    {
      if (x == null)
        return 0;

      if (y == null)
        return 0;

      if(inversed)
        return y.Dimensions.CompareTo(x.Dimensions);

      return x.Dimensions.CompareTo(y.Dimensions);
    }
  }
}
