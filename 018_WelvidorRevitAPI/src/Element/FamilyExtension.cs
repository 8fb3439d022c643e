using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Element
{
  /// <summary>
  /// Class extending Revit Family methods
  /// </summary>
  public static class FamilyExtension
  {
    /// <summary>
    /// Check whether family has symbols defined
    /// </summary>
    /// <param name="fam">Revit family derived form Autodesk.Revit.Element</param>
    /// <returns>
    /// True in case family has symbols defined
    /// False in case no family symbols defined
    /// </returns>
    public static bool HasSymbols(this Family fam)
    {
      if (fam == null)
        throw new ArgumentNullException("fam");

      ISet<ElementId> symList = fam.GetFamilySymbolIds();

      if (symList != null && symList.Count > 0)
        return true;
      else
        return false;
    }

    /// <summary>
    /// Looksup first symbol of given family
    /// </summary>
    /// <param name="fam">Revit family derived form Autodesk.Revit.Element</param>
    /// <returns>
    /// Instance of FamilySymbol in case at least one is defined,
    /// else null is returned.
    /// </returns>
    public static FamilySymbol LookupSymbol(this Family fam)
    {
      if (fam == null)
        throw new ArgumentNullException("fam");

      if (!HasSymbols(fam))
        return null;

      var id         = fam.GetFamilySymbolIds().ElementAt(0);
      var symbol     = fam.Document.GetElement(id);
      var fSym       = symbol as FamilySymbol;

      return fSym;
    }

    /// <summary>
    /// Symbols of family - list of element types - which is in sense of Revit family
    /// </summary>
    /// <param name="fam">Revit family derived form Autodesk.Revit.Element</param>
    /// <returns>
    /// List of symbols in list of length 0 in case of no symbols available in family
    /// </returns>
    public static List<FamilySymbol> Symbols(this Family fam)
    {
      if (fam == null)
        throw new ArgumentNullException("fam");

      if (!HasSymbols(fam))
        return new List<FamilySymbol>(0);
      else
      {
        var lst = fam.GetFamilySymbolIds().Select(id => fam.Document.GetElement(id) as FamilySymbol).ToList();
        return lst;
      }
    }

    /// <summary>
    /// Count of Family Symbols defined in family
    /// </summary>
    /// <param name="fam">Revit family derived form Autodesk.Revit.Element</param>
    /// <returns>
    /// Int number with count of symbols else - returning 0
    /// </returns>
    public static int SymbolCount(this Family fam)
    {
      if (fam == null)
        throw new ArgumentNullException("fam");

      ISet<ElementId> symList = fam.GetFamilySymbolIds();

      if (symList != null && symList.Count > 0)
        return symList.Count;
      else
        return 0;
    }
  }
}
