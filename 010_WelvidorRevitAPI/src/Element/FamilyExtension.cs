using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Element
{
	/// <summary>
	/// Class that encapsulates common features of dealing with revit families.
	/// </summary>
	public static class FamilyExtension
	{
		#region Family Symbols

		/// <summary>
		/// Return true if the supplied family has family type (aka symbols) defined.
		/// </summary>
		public static bool HasSymbols (this Family fam)
		{
			if (fam == null) {
				throw new ArgumentNullException("fam");
			}

			// A null set or an empty set both count as having no symbols.
			ISet<ElementId> symbols = fam.GetFamilySymbolIds();
			if (symbols != null && symbols.Count > 0) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Get the first element type / family symbol of the given family.
		/// </summary>
		public static FamilySymbol LookupSymbol (this Family fam)
		{
			if (fam == null) {
				throw new ArgumentNullException("fam");
			}

			if (!fam.HasSymbols()) {
				return null;
			}
			// The first id in set order is used, so which symbol counts as first depends on the
			// order the set yields.
			ElementId symid = fam.GetFamilySymbolIds().ElementAt(0);
			// The as cast gives null if the element is missing or is not a FamilySymbol.
			return fam.Document.GetElement(symid) as FamilySymbol;
		}

		/// <summary>
		/// Get all element types / family symbols of the given family.
		/// </summary>
		public static List<FamilySymbol> Symbols (this Family fam)
		{
			if (fam == null) {
				throw new ArgumentNullException("fam");
			}

			if (!fam.HasSymbols()) {
				return new List<FamilySymbol>(0);
			}

			// Each entry can be null when an id does not resolve to a FamilySymbol, so callers
			// should expect nulls in the list.
			IEnumerable<FamilySymbol> fsyms = fam.GetFamilySymbolIds()
				.Select(id => fam.Document.GetElement(id) as FamilySymbol);

			return fsyms.ToList();
		}

		/// <summary>
		/// Get the count of how many element types / family symbols the given family holds.
		/// </summary>
		public static int SymbolCount (this Family fam)
		{
			if (fam == null) {
				throw new ArgumentNullException("fam");
			}

			// A null set counts as zero symbols rather than throwing.
			ISet<ElementId> symbols = fam.GetFamilySymbolIds();
			if (symbols != null && symbols.Count > 0) {
				return symbols.Count;
			}
			return 0;
		}

		#endregion
	}
}
