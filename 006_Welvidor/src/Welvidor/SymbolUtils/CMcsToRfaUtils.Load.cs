using System.IO;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Element;
using Welvidor.SymbolUtils.Utility;

namespace Welvidor.SymbolUtils
{
    public partial class CMcsToRfaUtils
    {
        /// <summary>
        /// Builds the symbol family of mcsSymbol, saves it as &lt;symbol name&gt;.rfa in symbolFolder
        /// (when one is given) and loads it into project. A family cannot be loaded while the
        /// project is being changed, so a started projDocTr is committed first and projDocTr comes
        /// back as a new started transaction, in which the family gets the symbol's name. Returns
        /// the loaded type, or null when the symbol could not be built or loaded.
        /// </summary>
        unsafe public static FamilySymbol createRfaSymbol(Document project, symbolTemplateType symbolTempType, CMcSymbolModel* mcsSymbol,
            string mrvContentFolder, string symbolFolder, short scaleFactor, bool scaleUp, ref Transaction projDocTr)
        {
            CSymbolParser parser = new CSymbolParser(project.Application, symbolTempType, scaleFactor, scaleUp, mrvContentFolder);
            Document familyDoc = parser.createSymbol(mcsSymbol);
            if (familyDoc == null)
            {
                return null;
            }
            addFamilyParameters(familyDoc, symbolTempType);

            string symbolName = parser.symbolName;
            if (!string.IsNullOrEmpty(symbolFolder) && !string.IsNullOrEmpty(symbolName))
            {
                string path = Path.Combine(symbolFolder, symbolName + ".rfa");
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                familyDoc.SaveAs(path);
            }

            if (projDocTr != null && projDocTr.GetStatus() == TransactionStatus.Started)
            {
                projDocTr.Commit();
            }
            Family family = CSupport.loadFamily(ref familyDoc, project);

            projDocTr = new Transaction(project, "Load 2D symbol");
            projDocTr.Start();
            if (family == null)
            {
                return null;
            }
            if (!string.IsNullOrEmpty(symbolName))
            {
                family.Name = symbolName;
            }
            foreach (FamilySymbol symbol in FamilyExtension.Symbols(family))
            {
                return symbol;
            }
            return null;
        }
    }
}
