using System.Collections.Generic;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils.Geometry;

namespace Welvidor.SymbolUtils
{
    public partial class CSymbolParser
    {
        /// <summary>
        /// Builds the family document of the symbol model with the builder of the template kind
        /// given to the constructor; the caller loads and closes it.
        /// </summary>
        public unsafe Document createSymbol(Welvidor.SymbolUtils.Symbol.CMcSymbolModel* sm)
        {
            switch (m_syTemType)
            {
                case symbolTemplateType.AirArrow:
                    return createAirArrowSymbol(sm);
                case symbolTemplateType.StaticGenaric:
                    return createStaticSymbol(sm);
                case symbolTemplateType.CircuitSymbol:
                    return createCircuitSymbol(sm);
                case symbolTemplateType.DetailSymbol:
                    return createDetailSymbol(sm);
                default:
                    return createAnnotationSymbol(sm);
            }
        }

        /// <summary>
        /// Starts a symbol: takes its name from the model and empties the drawing collectors, so
        /// one parser can build several symbols. The entities of the model (curves, shapes, texts,
        /// connectors) are read by the native symbol reader, which this library does not hold.
        /// </summary>
        private unsafe void initSymbol(Welvidor.SymbolUtils.Symbol.CMcSymbolModel* sm)
        {
            m_symbolName = new string(Module1.getSymbolName(sm));
            m_base2D = new CBase2D();
            m_shape2D = new CShape2D();
            m_hatch2D = new CAnnoShape2D();
            m_hatch2DUnFilled = new CAnnoShape2D();
            m_text2D = new CText2D();
            m_textAttribute2D = new CTextAttribute2D();
            m_modelText2D = new CModelText2D();
            m_systemDsgnConnectorPairSet = new List<Line>();
            m_systemDsgnConnectorLocations = new List<XYZ>();
        }
    }
}
