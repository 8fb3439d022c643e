using System;
using Autodesk.Revit.DB;

namespace Welvidor.SymbolUtils
{
    /// <summary>
    /// Load options for Document.LoadFamily that answer without asking: a family that is already
    /// loaded is replaced, with its parameter values overwritten by those of the loaded file.
    /// </summary>
    public class AutomaticFamilyLoadOptions : IFamilyLoadOptions, IDisposable
    {
        public bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
        {
            overwriteParameterValues = true;
            return true;
        }

        public void Dispose()
        {
        }
    }
}
