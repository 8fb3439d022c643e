using Welvidor.SymbolUtils;

namespace BelviLix.Plugins.Revit.BL
{
    /// <summary>
    /// Load options for putting an edited family back into the project: those of
    /// Welvidor.RevitCommonUtils, which replace the loaded family and overwrite its values.
    /// </summary>
    public class FamilyLoadOption : AutomaticFamilyLoadOptions
    {
    }
}
