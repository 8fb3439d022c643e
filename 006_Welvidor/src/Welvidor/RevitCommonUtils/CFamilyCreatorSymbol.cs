using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CFamilyCreator
    {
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
