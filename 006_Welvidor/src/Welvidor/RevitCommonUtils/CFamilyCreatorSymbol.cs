using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CFamilyCreator
    {
        /// <summary>
        /// Creates the product's family from its template, loads it into the project and sets its
        /// symbol's parameters; the loaded symbol, or null.
        /// </summary>
        public FamilySymbol createFamily(CProductFamily productFamily, CXmlParser xmlParser)
        {
            m_productFamily = productFamily;
            StaticUtils.traceError(m_app, "CFamilyCreator: the family creation driver is not written yet");
            return null;
        }

        /// <summary>
        /// Writes the product's values onto the loaded symbol: what the product family sets
        /// itself. The request XML, when given, is left to the family's own handling.
        /// </summary>
        public bool setSymbolParameters(FamilySymbol symbol, CXmlParser xmlParser)
        {
            if (symbol == null)
                return false;
            if (m_productFamily != null)
                return m_productFamily.setSymbolParameters(symbol);
            return true;
        }
    }
}
