// Stand-in for the host's Revit API (not the host's code): dimensions, text, model text, filled
// regions and their types. Dimensions measure the geometry they reference.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Imitates Revit's annotation classes inside an in-memory document: dimension, text, model
    /// text and filled region types and elements. Each element writes its state to XML attributes
    /// and reads it back, and each change to a tracked field first hands the document an action
    /// that restores the old value. A dimension works out its value on demand from the geometry of
    /// its references, using the helper that finds a point, direction, curve or plane for each
    /// reference. A label read from XML is held by name until the family manager is read, and is
    /// bound then. Draw order is a per-view list whose first entries are drawn at the back.
    /// </summary>
    public enum DimensionStyleType { Linear = 0, Angular = 1, Radial = 2, ArcLength = 3, SpotElevation = 4, SpotCoordinate = 5, Alignment = 6, LinearFixed = 7, Diameter = 8, SpotSlope = 9 }

    /// <summary>
    /// This stub has only four groups, while Revit's ElementTypeGroup lists many more kinds of
    /// element type.
    /// </summary>
    public enum ElementTypeGroup { TextNoteType = 0, ModelTextType = 1, LinearDimensionType = 2, FilledRegionType = 3 }

    public enum HorizontalTextAlignment { Left = 0, Center = 1, Right = 2 }

    public enum HorizontalAlign { Left = 0, Center = 1, Right = 2 }

    /// <summary>Alignment flags of text: horizontal and vertical ones share the enum.</summary>
    public enum TextAlignFlags
    {
        TEF_ALIGN_LEFT = 64, TEF_ALIGN_CENTER = 128, TEF_ALIGN_RIGHT = 256,
        TEF_ALIGN_TOP = 512, TEF_ALIGN_MIDDLE = 1024, TEF_ALIGN_BOTTOM = 2048,
    }

    public class DimensionType : ElementType
    {
        internal DimensionType(Document document) : base(document) { }
        public DimensionStyleType StyleType { get; internal set; }
        internal override void WriteData(XElement x) => x.SetAttributeValue("style", StyleType);
        internal override void ReadData(XElement x, Dictionary<string, Definition> shared) => StyleType = (DimensionStyleType)Enum.Parse(typeof(DimensionStyleType), (string)x.Attribute("style"));
    }

    /// <summary>A dimension (or alignment) between references, drawn in a view.</summary>
    public class Dimension : Element
    {
        private FamilyParameter label;
        private bool locked, equal;

        internal Dimension(Document document) : base(document) { }

        public View View => Document.GetElement(OwnerViewId) as View;
        public ReferenceArray References { get; internal set; } = new ReferenceArray();
        public Curve Curve { get; internal set; }
        public DimensionType DimensionType => Document.GetElement(GetTypeId()) as DimensionType;
        /// <summary>
        /// A dimension with two references gives 1 here, while Revit reports 0 segments for a
        /// dimension of a single segment.
        /// </summary>
        public int NumberOfSegments => Math.Max(0, References.Size - 1);
        internal DimensionStyleType Style { get; set; }

        /// <summary>The measured value: distance along the dimension line, angle, or radius.</summary>
        public double? Value => Measure();

        public FamilyParameter FamilyLabel
        {
            get => label;
            set
            {
                if (value != null)
                {
                    if (!Document.IsFamilyDocument) throw new Exceptions.InvalidOperationException("Only dimensions of a family can be labelled.");
                    if (Style == DimensionStyleType.Alignment) throw new Exceptions.InvalidOperationException("An alignment can't be labelled.");
                    if (value.StorageType != StorageType.Double) throw new Exceptions.ArgumentException("The label must be a length or angle parameter.", "FamilyLabel");
                    // The parameter takes the measured value where the current type has none.
                    FamilyManager fm = Document.FamilyManager;
                    double? measured = Measure();
                    if (fm.CurrentType != null && !fm.CurrentType.HasValue(value) && measured.HasValue && !value.IsDeterminedByFormula)
                        fm.Set(value, measured.Value);
                }
                FamilyParameter old = label;
                Document.Record(() => label = old);
                label = value;
            }
        }

        public bool IsLocked
        {
            get => locked;
            set { bool old = locked; Document.Record(() => locked = old); locked = value; }
        }

        public bool AreSegmentsEqual
        {
            get => equal;
            set
            {
                if (value && References.Size < 3) throw new Exceptions.InvalidOperationException("Only a dimension of several segments can be made equal.");
                bool old = equal; Document.Record(() => equal = old); equal = value;
            }
        }

        internal override bool DependsOn(Element other) => References.Any(r => r.ElementId == other.Id);

        internal override void AfterCopy(Dictionary<ElementId, ElementId> copies, Transform t)
        {
            var refs = new ReferenceArray();
            foreach (Reference r in References)
                refs.Append(copies.TryGetValue(r.ElementId, out ElementId c) ? new Reference(c, r.Index) : r);
            References = refs;
        }

        internal override void WriteData(XElement x)
        {
            x.Add(new XAttribute("style", Style), new XAttribute("locked", locked ? 1 : 0), new XAttribute("equal", equal ? 1 : 0),
                new XAttribute("refs", string.Join(" ", References.Select(r => Xml.Id(r.ElementId) + ":" + r.Index))));
            if (label != null) x.SetAttributeValue("label", label.Definition.Name);
            if (Curve != null) x.Add(Xml.Curve("Curve", Curve));
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            Style = (DimensionStyleType)Enum.Parse(typeof(DimensionStyleType), (string)x.Attribute("style"));
            locked = (string)x.Attribute("locked") == "1"; equal = (string)x.Attribute("equal") == "1";
            foreach (string r in ((string)x.Attribute("refs")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                References.Append(new Reference(Xml.Id(r.Split(':')[0]), int.Parse(r.Split(':')[1])));
            Curve = Xml.Curve(x.Element("Curve"));
            labelName = (string)x.Attribute("label");
        }

        /// <summary>The label read with the document, bound once the family manager is read.</summary>
        private string labelName;
        internal void BindLabel() { if (labelName != null) label = Document.FamilyManager?.get_Parameter(labelName); labelName = null; }

        internal override void TransformBy(Transform t)
        {
            base.TransformBy(t);
            Curve = Curve?.CreateTransformed(t);
        }

        private double? Measure()
        {
            if (References.Size < 2 && Style != DimensionStyleType.Radial) return null;
            if (Style == DimensionStyleType.Radial)
                return ReferenceGeometry.CurveOf(Document, References.get_Item(0)) is Arc arc ? arc.Radius : (double?)null;
            if (Style == DimensionStyleType.Angular)
            {
                XYZ d0 = ReferenceGeometry.DirectionOf(Document, References.get_Item(0)), d1 = ReferenceGeometry.DirectionOf(Document, References.get_Item(1));
                return d0 == null || d1 == null ? (double?)null : d0.AngleTo(d1);
            }
            XYZ p0 = ReferenceGeometry.PointOf(Document, References.get_Item(0)), p1 = ReferenceGeometry.PointOf(Document, References.get_Item(References.Size - 1));
            if (p0 == null || p1 == null) return null;
            XYZ along = Curve is Line line ? line.Direction : p1.Subtract(p0).Normalize();
            return Math.Abs(p1.Subtract(p0).DotProduct(along));
        }
    }

    /// <summary>Where a reference is: a point on it, its direction, its curve, its plane.</summary>
    internal static class ReferenceGeometry
    {
        internal static Curve CurveOf(Document doc, Reference r) => (doc.GetElement(r.ElementId) as CurveElement)?.GeometryCurve;

        internal static XYZ PointOf(Document doc, Reference r)
        {
            if (r.GlobalPoint != null) return r.GlobalPoint;
            Element e = doc.GetElement(r.ElementId);
            if (r.Index >= Reference.FaceIndex && FaceOf(e, r.Index) is PlanarFace face) return face.Origin;
            switch (e)
            {
                case ReferencePlane rp: return rp.BubbleEnd;
                case SketchPlane sp: return sp.GetPlane().Origin;
                case CurveElement ce:
                    Curve c = ce.GeometryCurve;
                    if (r.Index == Reference.CenterIndex && c is Arc arc) return arc.Center;
                    if (r.Index == Reference.CenterIndex && c is Ellipse el) return el.Center;
                    return c.GetEndPoint(r.Index == 1 ? 1 : 0);
                case Level level: return new XYZ(0, 0, level.Elevation);
                default:
                    return e?.Location is LocationPoint lp ? lp.Point : e?.Location is LocationCurve lc ? lc.Curve.GetEndPoint(0) : null;
            }
        }

        internal static XYZ DirectionOf(Document doc, Reference r)
        {
            Element e = doc.GetElement(r.ElementId);
            if (e is ReferencePlane rp) return rp.Direction;
            return CurveOf(doc, r) is Line l ? l.Direction : null;
        }

        /// <summary>The plane a reference lies in, where it is a plane.</summary>
        internal static Plane PlaneOf(Document doc, Reference r)
        {
            Element e = doc.GetElement(r.ElementId);
            if (r.Index >= Reference.FaceIndex && FaceOf(e, r.Index) is PlanarFace face) return new Plane(face.XVector, face.YVector, face.Origin);
            return e is ReferencePlane rp ? rp.GetPlane() : e is SketchPlane sp ? sp.GetPlane() : null;
        }

        private static Face FaceOf(Element e, int index)
        {
            Solid solid = e?.BuildSolid();
            if (solid == null) return null;
            solid.OwnerId = e.Id;
            FaceArray faces = solid.Faces;
            return index - Reference.FaceIndex < faces.Size ? faces.get_Item(index - Reference.FaceIndex) : null;
        }

        /// <summary>Whether two references lie on one another (so that they can be aligned).</summary>
        internal static bool Aligned(Document doc, Reference a, Reference b)
        {
            Plane pa = PlaneOf(doc, a), pb = PlaneOf(doc, b);
            if (pa == null && pb == null)
            {
                XYZ qa = PointOf(doc, a), qb = PointOf(doc, b);
                return qa == null || qb == null || qa.IsAlmostEqualTo(qb, 1e-6) || (CurveOf(doc, b) is Curve cb && cb.Distance(qa) < 1e-6);
            }
            if (pa == null) { Plane t = pa; pa = pb; pb = t; Reference rt = a; a = b; b = rt; }
            if (pb != null)
                return pa.Normal.CrossProduct(pb.Normal).GetLength() < 1e-6 && Math.Abs(pa.SignedDistance(pb.Origin)) < 1e-6;
            Curve curve = CurveOf(doc, b);
            if (curve != null && b.Index < 0) return FormGeometry.Points(curve).All(p => Math.Abs(pa.SignedDistance(p)) < 1e-6);
            XYZ point = PointOf(doc, b);
            return point == null || Math.Abs(pa.SignedDistance(point)) < 1e-6;
        }
    }

    public class TextElementType : ElementType
    {
        internal TextElementType(Document document) : base(document)
        {
            Seed(BuiltInParameter.TEXT_SIZE, StorageType.Double, 2.5 / 304.8, BuiltInParameter.TEXT_WIDTH_SCALE, StorageType.Double, 1.0,
                BuiltInParameter.TEXT_FONT, StorageType.String, "Arial", BuiltInParameter.TEXT_COLOR, StorageType.Integer, 0,
                BuiltInParameter.TEXT_STYLE_UNDERLINE, StorageType.Integer, 0, BuiltInParameter.TEXT_BACKGROUND, StorageType.Integer, 1,
                BuiltInParameter.LEADER_OFFSET_SHEET, StorageType.Double, 0.0);
        }
    }

    public class TextNoteType : TextElementType
    {
        internal TextNoteType(Document document) : base(document) { }
    }

    /// <summary>Text placed in a view: a note, or a label of an annotation family.</summary>
    public class TextElement : Element
    {
        internal TextElement(Document document) : base(document)
        {
            Category = document.GetCategory(BuiltInCategory.OST_TextNotes);
            Seed(BuiltInParameter.TEXT_TEXT, StorageType.String, string.Empty, BuiltInParameter.IS_VISIBLE_PARAM, StorageType.Integer, 1,
                BuiltInParameter.TEXT_ALIGN_HORZ, StorageType.Integer, (int)TextAlignFlags.TEF_ALIGN_LEFT,
                BuiltInParameter.TEXT_ALIGN_VERT, StorageType.Integer, (int)TextAlignFlags.TEF_ALIGN_TOP,
                BuiltInParameter.TEXT_BOX_VISIBILITY, StorageType.Integer, 0, BuiltInParameter.TEXT_BACKGROUND, StorageType.Integer, 1,
                BuiltInParameter.KEYNOTE_PARAM, StorageType.Integer, 0);
        }

        public string Text
        {
            get => get_Parameter(BuiltInParameter.TEXT_TEXT).AsString();
            set => get_Parameter(BuiltInParameter.TEXT_TEXT).Set(value);
        }

        public XYZ Coord { get; internal set; } = XYZ.Zero;
        public XYZ BaseDirection { get; internal set; } = XYZ.BasisX;
        public XYZ UpDirection { get; internal set; } = XYZ.BasisY;
        public double Width { get; set; } = 0.1;
        public TextElementType Symbol => Document.GetElement(GetTypeId()) as TextElementType;
        public TextElementType TextElementType => Symbol;

        internal override void TransformBy(Transform t)
        {
            base.TransformBy(t);
            Coord = t.OfPoint(Coord); BaseDirection = t.OfVector(BaseDirection); UpDirection = t.OfVector(UpDirection);
        }

        internal override BoundingBoxXYZ ComputeBoundingBox() => new BoundingBoxXYZ { Min = Coord, Max = Coord.Add(BaseDirection.Multiply(Width)) };

        internal override void WriteData(XElement x) =>
            x.Add(new XAttribute("coord", Xml.P(Coord)), new XAttribute("base", Xml.P(BaseDirection)), new XAttribute("up", Xml.P(UpDirection)), new XAttribute("width", Xml.D(Width)));

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            Coord = Xml.P((string)x.Attribute("coord")); BaseDirection = Xml.P((string)x.Attribute("base"));
            UpDirection = Xml.P((string)x.Attribute("up")); Width = Xml.D((string)x.Attribute("width"));
        }
    }

    public class TextNoteOptions
    {
        public TextNoteOptions() { }
        public TextNoteOptions(ElementId typeId) { TypeId = typeId; }
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;
        public HorizontalTextAlignment HorizontalAlignment { get; set; } = HorizontalTextAlignment.Left;
        public double Rotation { get; set; }
    }

    public class TextNote : TextElement
    {
        internal TextNote(Document document) : base(document)
        {
            Seed(BuiltInParameter.TEXT_BOX_VERT_ALIGN, StorageType.Integer, 0, BuiltInParameter.TEXT_IN_ELEMENT_VISIBILITY, StorageType.Integer, 1,
                BuiltInParameter.TEXT_SHOW_BORDER, StorageType.Integer, 0, BuiltInParameter.TEXT_REVEAL_HIDDEN, StorageType.Integer, 0);
        }

        public HorizontalTextAlignment HorizontalAlignment { get; set; }

        /// <summary>A note in the view at the position, rotated about the view direction.</summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            if (!(document.GetElement(viewId) is View view)) throw new Exceptions.ArgumentException("The id is not the id of a view.", "viewId");
            if (view.ViewType == ViewType.ThreeD) throw new Exceptions.ArgumentException("Text can't be placed in a 3D view.", "viewId");
            if (!(document.GetElement(options.TypeId) is TextNoteType)) throw new Exceptions.ArgumentException("The type is not a text note type.", "options");
            if (string.IsNullOrEmpty(text)) throw new Exceptions.ArgumentException("The text is empty.", "text");
            var note = new TextNote(document) { OwnerViewId = viewId, Coord = position, HorizontalAlignment = options.HorizontalAlignment };
            note.SetTypeId(options.TypeId);
            Transform r = Transform.CreateRotation(view.ViewDirection, options.Rotation);
            note.BaseDirection = r.OfVector(view.RightDirection);
            note.UpDirection = r.OfVector(view.UpDirection);
            document.AddElement(note);
            note.Text = text;
            return note;
        }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId) =>
            Create(document, viewId, position, text, new TextNoteOptions(typeId));
    }

    public class ModelTextType : ElementType
    {
        internal ModelTextType(Document document) : base(document)
        {
            Seed(BuiltInParameter.DIMENSION_TEXT_SIZE, StorageType.Double, 10 / 304.8, BuiltInParameter.TEXT_FONT, StorageType.String, "Arial");
        }
    }

    public class ModelText : GenericForm
    {
        internal ModelText(Document document) : base(document)
        {
            Seed(BuiltInParameter.TEXT_TEXT, StorageType.String, string.Empty, BuiltInParameter.UI_VISIBLE, StorageType.Integer, 1);
        }

        public string Text
        {
            get => get_Parameter(BuiltInParameter.TEXT_TEXT).AsString();
            set => get_Parameter(BuiltInParameter.TEXT_TEXT).Set(value);
        }

        public double Depth { get; set; }
        public HorizontalAlign HorizontalAlignment { get; set; }
        internal SketchPlane SketchPlane { get; set; }

        /// <summary>Where the text stands: its location point, which moving the text moves.</summary>
        internal XYZ Position
        {
            get => (Location as LocationPoint)?.Point;
            set => Location = value == null ? null : new LocationPoint(value);
        }

        internal override void WriteData(XElement x)
        {
            base.WriteData(x);
            x.Add(new XAttribute("plane", Xml.Id(SketchPlane)), new XAttribute("position", Xml.P(Position)), new XAttribute("depth", Xml.D(Depth)), new XAttribute("align", HorizontalAlignment));
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            base.ReadData(x, shared);
            SketchPlane = Xml.El<SketchPlane>(Document, x.Attribute("plane"));
            Position = Xml.P((string)x.Attribute("position")); Depth = Xml.D((string)x.Attribute("depth"));
            HorizontalAlignment = (HorizontalAlign)Enum.Parse(typeof(HorizontalAlign), (string)x.Attribute("align"));
        }

        internal override IEnumerable<XYZ> ExtentPoints()
        {
            XYZ n = SketchPlane.GetPlane().Normal;
            yield return Position;
            yield return Position.Add(n.Multiply(Depth));
        }

        internal override void TransformBy(Transform t)
        {
            base.TransformBy(t);
            Position = t.OfPoint(Position);
        }
    }

    public class FilledRegionType : ElementType
    {
        internal FilledRegionType(Document document) : base(document) { }
        public bool IsMasking { get; internal set; }
        internal override void WriteData(XElement x) => x.SetAttributeValue("masking", IsMasking ? 1 : 0);
        internal override void ReadData(XElement x, Dictionary<string, Definition> shared) => IsMasking = (string)x.Attribute("masking") == "1";
    }

    public class FilledRegion : Element
    {
        private List<CurveLoop> boundaries = new List<CurveLoop>();

        internal FilledRegion(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_DetailComponents); }

        public bool IsMasking => (Document.GetElement(GetTypeId()) as FilledRegionType)?.IsMasking ?? false;

        public IList<CurveLoop> GetBoundaries() => boundaries.Select(l => CurveLoop.Create(l.Select(c => c.Clone()).ToList())).ToList();

        /// <summary>A region of the type bounded by closed planar loops, in a view that is not 3D.</summary>
        public static FilledRegion Create(Document document, ElementId typeId, ElementId viewId, IList<CurveLoop> profileLoops)
        {
            if (!(document.GetElement(typeId) is FilledRegionType)) throw new Exceptions.ArgumentException("The type is not a filled region type.", "typeId");
            if (!(document.GetElement(viewId) is View view) || view.ViewType == ViewType.ThreeD)
                throw new Exceptions.ArgumentException("The view can't hold a filled region.", "viewId");
            // This stub checks only that each loop is closed, while Revit also rejects loops that
            // are not planar or do not lie in the view's plane.
            if (profileLoops == null || profileLoops.Count == 0 || profileLoops.Any(l => l.IsOpen()))
                throw new Exceptions.ArgumentException("The boundaries must be closed loops.", "profileLoops");
            var region = new FilledRegion(document) { OwnerViewId = viewId, boundaries = profileLoops.ToList() };
            region.SetTypeId(typeId);
            return document.AddElement(region);
        }

        internal override void TransformBy(Transform t)
        {
            base.TransformBy(t);
            boundaries = boundaries.Select(l => CurveLoop.Create(l.Select(c => c.CreateTransformed(t)).ToList())).ToList();
        }

        internal override void CopyState(Element source) => boundaries = boundaries.ToList();

        internal override void WriteData(XElement x) =>
            x.Add(boundaries.Select(l => new XElement("Loop", l.Select(c => Xml.Curve("Curve", c)))));

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared) =>
            boundaries = x.Elements("Loop").Select(l => CurveLoop.Create(l.Elements("Curve").Select(Xml.Curve).ToList())).ToList();

        internal override BoundingBoxXYZ ComputeBoundingBox()
        {
            List<XYZ> points = boundaries.SelectMany(l => l.SelectMany(c => c.Tessellate())).ToList();
            if (points.Count == 0) return null;
            var o = new Outline(points[0], points[0]);
            foreach (XYZ p in points) o.AddPoint(p);
            return new BoundingBoxXYZ { Min = o.MinimumPoint, Max = o.MaximumPoint };
        }
    }

    /// <summary>Draw order of detail elements, per view: later ones are drawn on top.</summary>
    public static class DetailElementOrderUtils
    {
        public static void SendToBack(Document document, View view, ElementId detailId) => SendToBack(document, view, new List<ElementId> { detailId });

        public static void SendToBack(Document document, View view, ICollection<ElementId> detailIds)
        {
            foreach (ElementId id in detailIds)
                if (!(document.GetElement(id) is Element e) || e.OwnerViewId != view.Id)
                    throw new Exceptions.ArgumentException("The element is not a detail element of the view.", "detailIds");
            List<ElementId> order = view.DrawOrder;
            var old = order.ToList();
            document.Record(() => { order.Clear(); order.AddRange(old); });
            order.RemoveAll(detailIds.Contains);
            order.InsertRange(0, detailIds);
        }
    }
}
