namespace Welvidor.SymbolUtils.Geometry
{
    /// <summary>
    /// Sketch plane of a symbol's model texts (CModelText2D names it; the plane itself is made by
    /// CSupport.createSketchPlane).
    /// </summary>
    internal class CSketchPlane
    {
    }
}
