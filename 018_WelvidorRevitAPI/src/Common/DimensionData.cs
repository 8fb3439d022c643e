using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Common
{

  /// <summary>
  /// Class for supporting dimension in collection.
  /// </summary>
  public class DimensionData : IComparable<DimensionData>
  {
    /// <summary>
    /// Initialization of ZeroDimension dimension
    /// </summary>
    private DimensionData()
    {
      diameter   = 0.0;
      width      = 0.0;
      height     = 0.0;
      shape      = ConnectorProfileType.Invalid;
    }

    /// <summary>
    /// Onition of Dimension class with diameter specified as parameter delcaring it as round type
    /// </summary>
    /// <param name="diam">Diameter of HVAC element</param>
    public DimensionData(double diam)
    {
      diameter   = diam;
      shape      = ConnectorProfileType.Round;
    }

    /// <summary>
    /// Creates instance of DimensionData of rectangular shape
    /// in declared with and height.
    /// Embedded rule - width must allways be bigger than height.
    /// </summary>
    /// <param name="w">Width of rectangular geometry in mm</param>
    /// <param name="h">height of rectangular geometry in mm</param>
    public DimensionData(double w, double h)
    {
      width   = w;
      height  = h;
      shape   = ConnectorProfileType.Rectangular;
    }

    /// <summary>
    /// Provides ZeroDimension which has all parameters - diamters, witdh and heihgt - 0.0
    /// Provides unique access to eveluation of default Null like instance.
    /// </summary>
    public static DimensionData ZeroDimension
    {
      get
      {
        return new DimensionData();
      }
    }

    /// <summary>
    /// Read only diameter value in mm
    /// </summary>
    public double Diameter{ get{ return diameter; } }

    /// <summary>
    /// Read only Width value in mm
    /// </summary>
    public double Width { get { return width; } }

    /// <summary>
    /// Read only Height value in mm
    /// </summary>
    public double Height { get { return height; } }

    /// <summary>
    /// Rea only value pertaining perimeter evaluation
    /// </summary>
    public double Perimeter
    {
      get
      {
        if (shape == ConnectorProfileType.Invalid )
          throw new System.InvalidOperationException("Shape is invalid thus can't calculate perimeter.");

        double perim = 0.0;

        if (IsRound())
          perim = Diameter * Math.PI;
        else
          perim = 2.0 * Width + 2.0 * Height;

        return(perim);
      }
    }
    
    /// <summary>
    /// Provides true in case the profile type of the duct or pipe is rectangular
    /// </summary>
    public bool IsRectangle
    {
      get
      {
        return shape == Autodesk.Revit.DB.ConnectorProfileType.Rectangular;
      }
    }

    /// <summary>
    /// Read only Profile type 
    /// </summary>
    public ConnectorProfileType Shape
    {
      get{ return shape; }
    }

    /// <summary>
    /// Provides true in case all dimensional parameters - diameter, width and height - are equal to zero.
    /// </summary>
    public bool IsZero
    {
      get
      {
        return(diameter < 0.00001 && width < 0.00001 && height < 0.00001); 
      }
    }

    /// <summary>
    /// Area evaluation for any instance that represents round or rectangular shape
    /// </summary>
    /// <returns>
    /// Area in mm2 (milimeters), if defined shape is nside of range of ConnectorProfileType avaluation
    /// returning 0.0
    /// </returns>
    public double Area()
    {
      double area = 0.0;

      if (shape == ConnectorProfileType.Round)
        area = Math.PI * 0.25 * Diameter * Diameter;
      else if (shape != ConnectorProfileType.Invalid)
        area = Width * Height;

      return(area);
    }

    /// <summary>
    /// Scales dimensional parameters of rectangle or round shapes 
    /// from provided metric to target metric,
    /// given current and target metrics as input parameters, example - feet to mm
    /// </summary>
    /// <param name="current">Current metric: feet, milimeters, etc.</param>
    /// <param name="target">Target metrics to be scaled to from feet, milimeters, etc.</param>
    /// <returns>Shaped scaled dimensional data</returns>
    public DimensionData Converted(DisplayUnitType current, DisplayUnitType target)
    {

      if (shape == ConnectorProfileType.Round)
        return new DimensionData(UnitUtils.Convert(Diameter, current, target));
      else if (shape != ConnectorProfileType.Invalid)
      {
        double width  = UnitUtils.Convert(Width, current, target);
        double height = UnitUtils.Convert(Height, current, target);
        return new DimensionData(width, height);
      }

      return ZeroDimension;
    }

    /// <summary>
    /// Swap width and height internally
    /// </summary>
    public void Swap()
    {
      double temp = height;
      height      = width;
      width       = temp;
    }

    /// <summary>
    /// Swaps height width and width height prapments and returns newly created instance as copy
    /// </summary>
    /// <returns>A copy of new instance of rectangular dimension data with switched height and width parameters</returns>
    public DimensionData SwapCopy()
    {
      return new DimensionData(Height, Width);
    }

    /// <summary>
    /// Enlarges dimensions by given value and returns newly created instance as copy
    /// </summary>
    /// <returns>A copy of new instance of dimension data with enlarged dimensions</returns>
    public DimensionData EnlargeCopy(double val)
    {
      if(IsRectangle)
        return new DimensionData(Width + val, Height + val);
      else
        return new DimensionData(Diameter + val);
    }
    
    /// <summary>
    /// Provides true in case swaped orientation provided as function parameter
    /// is equal to this dimension.
    /// </summary>
    /// <param name="dim">Provided dime</param>
    /// <returns>True in case dimensions provided are rectangular and swapped</returns>
    public bool IsSwapped(DimensionData dim)
    {
      DimensionData ds = dim.SwapCopy();

      return Equals(ds);
    }

    /// <summary>
    /// Compare list of dimensions dimensions with input parameter
    /// </summary>
    /// <param name="size">List of dimensions to be compared</param>
    /// <returns>Compare result with 0 in case of list is equal with input size, -1 in case input size is
    /// smaller than when instance is sorted into the list, 1 - in case the result is opposite'
    /// </returns>
    public virtual int CompareTo(DimensionData size)
    {
      if (size == null)
        return 1;

      if (IsBiggerThan(size))
        return 1;
      else if (size.IsBiggerThan(this))
        return -1;

      return 0;
    }


    public override bool Equals(object obj)
    {
      if (obj == null) return false;

      DimensionData dimData = obj as DimensionData;

      if (dimData == null) return false;

      return this.ToString().Equals(dimData.ToString());
    }

    public override int GetHashCode()
    {
      return this.ToString().GetHashCode();
    }

    /// <summary>
    /// Comparison of duct sizes - bigger returning true
    /// </summary>
    /// <param name="otherSize">otherSize to be compared to this</param>
    /// <returns>true in case this duct size is bigger than in the function parameter, false otherwise</returns>
    public bool IsBiggerThan(DimensionData otherSize)
    {
      if (Area() > otherSize.Area())
        return true;
      else
        return false;      
    }

    /// <summary>
    /// Provides value true once this ducttype is round
    /// </summary>
    /// <returns>true in case this is round</returns>
    public bool IsRound()
    {
      if (shape == ConnectorProfileType.Round)
        return true;
      else
        return false;
    }

    /// <summary>
    /// ToString override for this class to work easy and API integrated
    /// </summary>
    /// <returns>String respresentation of duct: 50x40 or 100</returns>
    public override string ToString()
    {
      if (shape == ConnectorProfileType.Round)
        return Convert.ToString(Math.Round(diameter, 5));
      else
        return Convert.ToString(Math.Round(width, 5)) + "x" + Convert.ToString(Math.Round(height, 5));
    }

    private double diameter; 

    private double width;

    private double height;

    private ConnectorProfileType shape;    

  }
}
