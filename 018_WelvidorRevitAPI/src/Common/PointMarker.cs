using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Common
{
  /// <summary>
  /// Tool for marking points in Revit model
  /// </summary>
  public class PointMarker
  {
    /// <summary>
    /// Construtor for providing view, where to put point markers
    /// </summary>
    /// <param name="pointView">View, where to put point markers</param>
    public PointMarker(View pointView)
    {
      view = pointView;
    }

    /// <summary>
    /// Create detail circle in provided view at given coordinate with radius given in mm
    /// </summary>
    /// <param name="point">XYZ point, placement of the circle marker</param>
    /// <param name="radius_mm">Radius of the circle in mm</param>
    /// <param name="createTransaction">Value true - transaction will be created and commited, false - for nested transaction, false - no transaction will be created within method call, must be nested already.</param>
    /// <returns>Empty or existing detail curve</returns>
    public DetailCurve DrawCirle(XYZ point, double radius_mm, bool createTransaction)
    {
      if (view.ViewType == ViewType.ThreeD)
        return null;

      Document doc = view.Document;
      
      using (Transaction t = new Transaction(doc, "create circle"))
      {
        if (createTransaction)
          t.Start();
        
        double radius   =  Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(radius_mm, Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS);
        Arc elemArc     = Arc.Create(point, radius, 0, Math.PI * 2, view.RightDirection, view.UpDirection);
        DetailCurve ret = doc.Create.NewDetailCurve(view, elemArc);

        if (createTransaction)
          t.Commit();

        return ret;
      }
    }
    
    private View view;
  }
}
