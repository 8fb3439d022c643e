namespace Welvidor.SymbolUtils
{
    /// <summary>
    /// Kind of family template a symbol is drawn into; CSymbolParser picks its builder by it.
    /// </summary>
    public enum symbolTemplateType
    {
        AirArrow,
        Annotation,
        StaticGenaric,
        CircuitSymbol,
        DetailSymbol
    }

    /// <summary>
    /// What a text or label carries. The lower-case names are those CTextAttribute.getAttributeType
    /// gives an attribute tag; a text attribute is a Text label and a dimension (element) attribute
    /// a length label, which the label settings keep under Angle.
    /// </summary>
    public enum DataType
    {
        Text = 0,
        text = Text,
        Angle = 1,
        element = Angle,
        TextNote = 2,
        Floating = 3,
        Integer = 4,
        bypass = 5
    }

    /// <summary>
    /// Alignment of a symbol text about its insertion point: the value modulo 4 is the horizontal
    /// part (0 left, 1 centre, 2 right), the value divided by 4 the vertical part (0 bottom,
    /// 1 middle, 2 top, 4 justified/baseline); 32 is the automatic alignment. The files of the
    /// library name the values in three ways, all kept here.
    /// </summary>
    public enum textAlignmentFlag
    {
        bottomLeft = 0,
        bottomCenter = 1,
        bottomRight = 2,
        middleLeft = 4,
        middleCenter = 5,
        middleRight = 6,
        topLeft = 8,
        topCenter = 9,
        topRigth = 10,
        rightJustified = 16,
        centerJustified = 17,
        leftJustified = 18,
        byTheWay = 32,

        BottomLeft = 0,
        MiddleLeft = 1,
        TopLeft = 2,
        BottomCenter = 4,
        MiddleCenter = 5,
        TopCenter = 6,
        BottomRight = 8,
        MiddleRight = 9,
        TopRight = 10,
        BottomFull = 16,
        MiddleFull = 17,
        TopFull = 18,
        Full = 32,

        LeftAndBottomAligned = 0,
        Centered = 1,
        RightAndBottomAligned = 2,
        LeftAndCenterAligned = 4,
        CenteredBoth = 5,
        RightAndCentered = 6,
        LeftAndTopAligned = 8,
        CenteredTopAndLeftAligned = 9,
        RightAndTopAligned = 10,
        LeftAlignedAndBaseline = 16,
        CenteredBaseline = 17,
        RightAndBaselineAligned = 18,
        NumericAutoAlignment = 32
    }
}
