/*
 * Finds the electrical system for an element. If the element is itself an ElectricalSystem, it is
 * returned. Otherwise, for a family instance, the first system listed on its MEP model is
 * returned. In all other cases the result is null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using System;

namespace Welvidor.RevitAPI.Electrical
{
  public static class ElectricalUtils
  {
    public static ElectricalSystem GetElectricalSystem(Autodesk.Revit.DB.Element element)
    {
      if (element == null)
        throw new ArgumentNullException("element");

      ElectricalSystem electricalSystem = element as ElectricalSystem;

      if (electricalSystem == null)
      {
        if (element is FamilyInstance instance)
        {
          if (instance.MEPModel != null && instance.MEPModel.ElectricalSystems != null)
          {
            // Only the first enumerated system is taken and the loop stops there; any further
            // systems on the instance are ignored.
            foreach (var item in instance.MEPModel.ElectricalSystems)
            {
              electricalSystem = (ElectricalSystem)item;

              break;
            }
          }
        }
      }

      return electricalSystem;
    }
  }
}
