// Stand-in for the host's Revit API (not the host's code): the forms of a family document
// (extrusions, blends, revolutions, sweeps and their sketches), sketch planes, model curves and
// reference planes. A form keeps its profile curves in its sketch plane and its offsets as
// parameters; its extent is computed from them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        private Plane plane;

        internal SketchPlane(Document document) : base(document) { }

        public static SketchPlane Create(Document document, Plane plane)
        {
            if (document == null) throw new Exceptions.ArgumentNullException("document");
            if (plane == null) throw new Exceptions.ArgumentNullException("plane");
            var sp = new SketchPlane(document) { plane = plane };
            return document.AddElement(sp);
        }

        public Plane GetPlane() => plane;

        internal override void WriteData(XElement x) => x.Add(Xml.PlaneX("Plane", plane));
        internal override void ReadData(XElement x, Dictionary<string, Definition> shared) => plane = Xml.PlaneX(x.Element("Plane"));

        internal override void TransformBy(Transform t)
        {
            base.TransformBy(t);
            plane = new Plane(t.OfVector(plane.XVec), t.OfVector(plane.YVec), t.OfPoint(plane.Origin));
        }

        /// <summary>Whether the curve lies in the plane.</summary>
        internal bool Holds(Curve curve) => FormGeometry.Points(curve).All(p => Math.Abs(plane.SignedDistance(p)) <= 1e-6);
    }

    /// <summary>The profile of a form, drawn in its sketch plane.</summary>
    public class Sketch : Element
    {
        internal Sketch(Document document) : base(document) { }

        internal Element Owner { get; set; }
        public SketchPlane SketchPlane { get; internal set; }
        public CurveArrArray Profile { get; internal set; } = new CurveArrArray();

        internal override bool DependsOn(Element other) => other == Owner;

        internal override void TransformBy(Transform t)
        {
            base.TransformBy(t);
            Profile = FormGeometry.Transformed(Profile, t);
        }

        internal override void CopyState(Element source) => Profile = FormGeometry.Transformed(Profile, Transform.Identity);

        internal override void WriteData(XElement x)
        {
            x.Add(new XAttribute("owner", Xml.Id(Owner)), new XAttribute("plane", Xml.Id(SketchPlane)), Xml.Loops("Profile", Profile));
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            Owner = Xml.El<Element>(Document, x.Attribute("owner"));
            SketchPlane = Xml.El<SketchPlane>(Document, x.Attribute("plane"));
            Profile = Xml.Loops(x.Element("Profile"));
        }
    }

    public abstract class CombinableElement : Element
    {
        internal CombinableElement(Document document) : base(document) { }
    }

    /// <summary>A solid or void form of a family document.</summary>
    public abstract class GenericForm : CombinableElement
    {
        internal GenericForm(Document document) : base(document)
        {
            Category = document.OwnerFamily?.FamilyCategory;
            Seed(BuiltInParameter.IS_VISIBLE_PARAM, StorageType.Integer, 1);
        }

        public bool IsSolid { get; internal set; } = true;

        public bool Visible
        {
            get => get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM).AsInteger() != 0;
            set => get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM).Set(value ? 1 : 0);
        }

        /// <summary>A subcategory of the family's category.</summary>
        public Category Subcategory
        {
            get => subcategory;
            set
            {
                // The stub only checks that the category has a parent. Revit also requires the
                // subcategory to belong to the family's category.
                if (value != null && value.Parent == null) throw new Exceptions.ArgumentException("The category is not a subcategory.", "Subcategory");
                Category old = subcategory;
                Document.Record(() => subcategory = old);
                subcategory = value;
            }
        }

        private Category subcategory;

        internal override void WriteData(XElement x)
        {
            x.SetAttributeValue("solid", IsSolid ? 1 : 0);
            if (subcategory != null) x.SetAttributeValue("subcategory", Xml.Id(subcategory.Id));
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            IsSolid = (string)x.Attribute("solid") != "0";
            subcategory = Document.GetCategory(Xml.Id((string)x.Attribute("subcategory")));
        }

        internal double Offset(BuiltInParameter id) => get_Parameter(id).AsDouble();

        internal void SetOffset(BuiltInParameter id, double value) => get_Parameter(id).Set(value);

        /// <summary>The sketch of the form, made and added with it.</summary>
        internal Sketch NewSketch(SketchPlane plane, CurveArrArray profile)
        {
            var sketch = new Sketch(Document) { Owner = this, SketchPlane = plane, Profile = profile };
            return Document.AddElement(sketch);
        }

        internal override BoundingBoxXYZ ComputeBoundingBox()
        {
            List<XYZ> points = ExtentPoints().ToList();
            if (points.Count == 0) return null;
            var o = new Outline(points[0], points[0]);
            foreach (XYZ p in points) o.AddPoint(p);
            return new BoundingBoxXYZ { Min = o.MinimumPoint, Max = o.MaximumPoint };
        }

        internal abstract IEnumerable<XYZ> ExtentPoints();

        /// <summary>A copy of the form's sketch for a copy of the form.</summary>
        internal Sketch CopySketch(Sketch sketch, Transform t)
        {
            if (sketch == null) return null;
            var copy = (Sketch)sketch.Clone();
            copy.Owner = this;
            Document.AddElement(copy);
            copy.TransformBy(t);
            return copy;
        }
    }

    public class Extrusion : GenericForm
    {
        internal Extrusion(Document document) : base(document)
        {
            Seed(BuiltInParameter.EXTRUSION_START_PARAM, StorageType.Double, 0.0, BuiltInParameter.EXTRUSION_END_PARAM, StorageType.Double, 0.0);
        }

        public Sketch Sketch { get; internal set; }
        public double StartOffset { get => Offset(BuiltInParameter.EXTRUSION_START_PARAM); set => SetOffset(BuiltInParameter.EXTRUSION_START_PARAM, value); }
        public double EndOffset { get => Offset(BuiltInParameter.EXTRUSION_END_PARAM); set => SetOffset(BuiltInParameter.EXTRUSION_END_PARAM, value); }

        internal override void WriteData(XElement x) { base.WriteData(x); x.SetAttributeValue("sketch", Xml.Id(Sketch)); }
        internal override void AfterCopy(Dictionary<ElementId, ElementId> copies, Transform t) => Sketch = CopySketch(Sketch, t);
        internal override void ReadData(XElement x, Dictionary<string, Definition> shared) { base.ReadData(x, shared); Sketch = Xml.El<Sketch>(Document, x.Attribute("sketch")); }

        /// <summary>The profile moved to the start offset and swept to the end offset.</summary>
        internal override Solid BuildSolid()
        {
            XYZ n = Sketch.SketchPlane.GetPlane().Normal;
            Transform start = Transform.CreateTranslation(n.Multiply(Math.Min(StartOffset, EndOffset)));
            var loops = Sketch.Profile.Select(l => CurveLoop.Create(l.Select(c => c.CreateTransformed(start)).ToList())).ToList();
            return new Solid(loops, n, Math.Max(Math.Abs(EndOffset - StartOffset), 1e-9));
        }

        internal override IEnumerable<XYZ> ExtentPoints()
        {
            XYZ n = Sketch.SketchPlane.GetPlane().Normal;
            foreach (XYZ p in FormGeometry.Points(Sketch.Profile))
            {
                yield return p.Add(n.Multiply(StartOffset));
                yield return p.Add(n.Multiply(EndOffset));
            }
        }
    }

    public class Blend : GenericForm
    {
        internal Blend(Document document) : base(document)
        {
            Seed(BuiltInParameter.BLEND_START_PARAM, StorageType.Double, 0.0, BuiltInParameter.BLEND_END_PARAM, StorageType.Double, 0.0);
        }

        internal SketchPlane SketchPlane { get; set; }
        public CurveArrArray BottomProfile { get; internal set; }
        public CurveArrArray TopProfile { get; internal set; }
        public double BottomOffset { get => Offset(BuiltInParameter.BLEND_START_PARAM); set => SetOffset(BuiltInParameter.BLEND_START_PARAM, value); }
        public double TopOffset { get => Offset(BuiltInParameter.BLEND_END_PARAM); set => SetOffset(BuiltInParameter.BLEND_END_PARAM, value); }

        internal override void WriteData(XElement x)
        {
            base.WriteData(x);
            x.Add(new XAttribute("plane", Xml.Id(SketchPlane)), Xml.Loops("Bottom", BottomProfile), Xml.Loops("Top", TopProfile));
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            base.ReadData(x, shared);
            SketchPlane = Xml.El<SketchPlane>(Document, x.Attribute("plane"));
            BottomProfile = Xml.Loops(x.Element("Bottom"));
            TopProfile = Xml.Loops(x.Element("Top"));
        }

        internal override void CopyState(Element source)
        {
            BottomProfile = FormGeometry.Transformed(BottomProfile, Transform.Identity);
            TopProfile = FormGeometry.Transformed(TopProfile, Transform.Identity);
        }

        /// <summary>The two flat ends: the bottom profile at the bottom offset, the top one at the top offset.</summary>
        internal override Solid BuildSolid()
        {
            XYZ n = SketchPlane.GetPlane().Normal;
            Func<CurveArrArray, double, XYZ, Face> cap = (profile, offset, normal) =>
            {
                var loops = profile.Select(l => l.SelectMany(c => c.Tessellate()).Select(p => p.Add(n.Multiply(offset))).ToList()).ToList();
                return new PlanarFace(SketchPlane.GetPlane().Origin.Add(n.Multiply(offset)), normal, SketchPlane.GetPlane().XVec, loops);
            };
            bool up = TopOffset >= BottomOffset;
            return new Solid(new List<Face> { cap(BottomProfile, BottomOffset, up ? n.Negate() : n), cap(TopProfile, TopOffset, up ? n : n.Negate()) });
        }

        internal override IEnumerable<XYZ> ExtentPoints()
        {
            XYZ n = SketchPlane.GetPlane().Normal;
            return FormGeometry.Points(BottomProfile).Select(p => p.Add(n.Multiply(BottomOffset)))
                .Concat(FormGeometry.Points(TopProfile).Select(p => p.Add(n.Multiply(TopOffset))));
        }

        internal override void TransformBy(Transform t)
        {
            base.TransformBy(t);
            BottomProfile = FormGeometry.Transformed(BottomProfile, t);
            TopProfile = FormGeometry.Transformed(TopProfile, t);
        }
    }

    public class Revolution : GenericForm
    {
        internal Revolution(Document document) : base(document) { }

        public Sketch Sketch { get; internal set; }
        public Line Axis { get; internal set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        internal override void AfterCopy(Dictionary<ElementId, ElementId> copies, Transform t) => Sketch = CopySketch(Sketch, t);

        internal override void WriteData(XElement x)
        {
            base.WriteData(x);
            x.Add(new XAttribute("sketch", Xml.Id(Sketch)), new XAttribute("start", Xml.D(StartAngle)), new XAttribute("end", Xml.D(EndAngle)), Xml.Curve("Axis", Axis));
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            base.ReadData(x, shared);
            Sketch = Xml.El<Sketch>(Document, x.Attribute("sketch"));
            StartAngle = Xml.D((string)x.Attribute("start")); EndAngle = Xml.D((string)x.Attribute("end"));
            Axis = (Line)Xml.Curve(x.Element("Axis"));
        }

        internal override IEnumerable<XYZ> ExtentPoints()
        {
            for (int i = 0; i <= 36; i++)
            {
                Transform r = Transform.CreateRotationAtPoint(Axis.Direction, StartAngle + (EndAngle - StartAngle) * i / 36, Axis.Origin);
                foreach (XYZ p in FormGeometry.Points(Sketch.Profile)) yield return r.OfPoint(p);
            }
        }

        internal override void TransformBy(Transform t)
        {
            base.TransformBy(t);
            Axis = (Line)Axis.CreateTransformed(t);
        }
    }

    public class Sweep : GenericForm
    {
        internal Sweep(Document document) : base(document) { }

        public Sketch PathSketch { get; internal set; }
        public SweepProfile ProfileSymbol { get; internal set; }

        /// <summary>The sketch of the swept profile, in the profile's own plane.</summary>
        public Sketch ProfileSketch { get; internal set; }

        internal override void AfterCopy(Dictionary<ElementId, ElementId> copies, Transform t)
        {
            PathSketch = CopySketch(PathSketch, t);
            ProfileSketch = CopySketch(ProfileSketch, t);
        }

        internal override void WriteData(XElement x)
        {
            base.WriteData(x);
            x.Add(new XAttribute("path", Xml.Id(PathSketch)), new XAttribute("profile", Xml.Id(ProfileSketch)), Xml.Loops("Profile", ((CurveLoopsProfile)ProfileSymbol).Profile));
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            base.ReadData(x, shared);
            PathSketch = Xml.El<Sketch>(Document, x.Attribute("path"));
            ProfileSketch = Xml.El<Sketch>(Document, x.Attribute("profile"));
            ProfileSymbol = new CurveLoopsProfile(Xml.Loops(x.Element("Profile")));
        }

        /// <summary>The path's points widened by the profile's largest distance from its own centre.</summary>
        internal override IEnumerable<XYZ> ExtentPoints()
        {
            List<XYZ> profile = FormGeometry.Points(((CurveLoopsProfile)ProfileSymbol).Profile).ToList();
            XYZ c = profile.Aggregate(XYZ.Zero, (a, p) => a.Add(p)).Divide(Math.Max(1, profile.Count));
            double r = profile.Count == 0 ? 0 : profile.Max(p => p.DistanceTo(c));
            foreach (XYZ p in FormGeometry.Points(PathSketch.Profile))
            {
                yield return p.Subtract(new XYZ(r, r, r));
                yield return p.Add(new XYZ(r, r, r));
            }
        }
    }

    public abstract class SweepProfile { }

    public class CurveLoopsProfile : SweepProfile
    {
        internal CurveLoopsProfile(CurveArrArray profile) { Profile = profile; }
        public CurveArrArray Profile { get; set; }
    }

    public class CombinableElementArray : IEnumerable<CombinableElement>
    {
        private readonly List<CombinableElement> items = new List<CombinableElement>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public void Append(CombinableElement element) => items.Add(element);
        public void Clear() => items.Clear();
        public IEnumerator<CombinableElement> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Forms joined into one: the voids cut the solids.</summary>
    public class GeomCombination : CombinableElement
    {
        internal GeomCombination(Document document) : base(document) { }
        internal List<ElementId> Members = new List<ElementId>();
        internal override bool DependsOn(Element other) => Members.Contains(other.Id);
        internal override void CopyState(Element source) => Members = Members.ToList();
        internal override void AfterCopy(Dictionary<ElementId, ElementId> copies, Transform t) =>
            Members = Members.Select(m => copies.TryGetValue(m, out ElementId c) ? c : m).ToList();
        internal override void WriteData(XElement x) => x.SetAttributeValue("members", string.Join(" ", Members.Select(Xml.Id)));
        internal override void ReadData(XElement x, Dictionary<string, Definition> shared) => Members = ((string)x.Attribute("members")).Split(' ').Select(Xml.Id).ToList();
    }

    public abstract class ModelCurve : CurveElement
    {
        internal ModelCurve(Document document, Curve curve) : base(document, curve)
        {
            Seed(BuiltInParameter.CURVE_IS_REFERENCE, StorageType.Integer, 0, BuiltInParameter.IS_VISIBLE_PARAM, StorageType.Integer, 1);
        }

        public bool IsReferenceLine { get; private set; }

        internal override void WriteData(XElement x) { base.WriteData(x); if (IsReferenceLine) x.SetAttributeValue("referenceLine", 1); }
        internal override void ReadData(XElement x, Dictionary<string, Definition> shared) { base.ReadData(x, shared); IsReferenceLine = (string)x.Attribute("referenceLine") == "1"; }

        public void ChangeToReferenceLine()
        {
            if (IsReferenceLine) throw new Exceptions.InvalidOperationException("The curve is a reference line already.");
            Document.Record(() => IsReferenceLine = false);
            IsReferenceLine = true;
        }

        /// <summary>
        /// Every curve that is neither a line nor an arc becomes a ModelNurbSpline in this stub.
        /// Revit gives other model curve classes for other curve kinds, such as ModelEllipse for
        /// ellipses and ModelHermiteSpline for Hermite splines.
        /// </summary>
        internal static ModelCurve Of(Document document, Curve curve) =>
            curve is Line ? new ModelLine(document, curve) : curve is Arc ? new ModelArc(document, curve) : (ModelCurve)new ModelNurbSpline(document, curve);
    }

    public class ModelLine : ModelCurve
    {
        internal ModelLine(Document document) : this(document, null) { }
        internal ModelLine(Document document, Curve curve) : base(document, curve) { }
    }

    public class ModelArc : ModelCurve
    {
        internal ModelArc(Document document) : this(document, null) { }
        internal ModelArc(Document document, Curve curve) : base(document, curve) { }
        public Reference CenterPointReference => new Reference(Id, Reference.CenterIndex);
    }

    /// <summary>A model curve of any other kind (ellipses here).</summary>
    public class ModelNurbSpline : ModelCurve
    {
        internal ModelNurbSpline(Document document) : this(document, null) { }
        internal ModelNurbSpline(Document document, Curve curve) : base(document, curve) { }
    }

    public class ModelCurveArray : IEnumerable<ModelCurve>
    {
        private readonly List<ModelCurve> items = new List<ModelCurve>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public void Append(ModelCurve curve) => items.Add(curve);
        public ModelCurve get_Item(int index) => items[index];
        public IEnumerator<ModelCurve> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DetailLine : DetailCurve
    {
        internal DetailLine(Document document) : this(document, null) { }
        internal DetailLine(Document document, Curve curve) : base(document, curve) { }
    }

    public class DetailArc : DetailCurve
    {
        internal DetailArc(Document document) : this(document, null) { }
        internal DetailArc(Document document, Curve curve) : base(document, curve)
        {
            Seed(BuiltInParameter.DIM_IS_ARC_FILLED, StorageType.Integer, 0);
        }
    }

    public class DetailNurbSpline : DetailCurve
    {
        internal DetailNurbSpline(Document document) : this(document, null) { }
        internal DetailNurbSpline(Document document, Curve curve) : base(document, curve) { }
    }

    public class DetailCurveArray : IEnumerable<DetailCurve>
    {
        private readonly List<DetailCurve> items = new List<DetailCurve>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public void Append(DetailCurve curve) => items.Add(curve);
        public DetailCurve get_Item(int index) => items[index];
        public IEnumerator<DetailCurve> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A named plane of a family, given by its bubble and free ends and a cut vector.</summary>
    public class ReferencePlane : Element
    {
        internal ReferencePlane(Document document) : base(document) { }

        internal ReferencePlane(Document document, XYZ bubbleEnd, XYZ freeEnd, XYZ cutVector) : base(document)
        {
            BubbleEnd = bubbleEnd; FreeEnd = freeEnd;
            XYZ direction = freeEnd.Subtract(bubbleEnd).Normalize();
            Normal = direction.CrossProduct(cutVector).Normalize();
            if (Normal.IsZeroLength()) throw new Exceptions.ArgumentException("The cut vector is parallel to the plane's direction.", "cutVec");
        }

        public XYZ BubbleEnd { get; private set; }
        public XYZ FreeEnd { get; private set; }
        public XYZ Normal { get; private set; }
        public XYZ Direction => FreeEnd.Subtract(BubbleEnd).Normalize();
        public Plane Plane => GetPlane();
        public Reference Reference => GetReference();

        public Plane GetPlane() => new Plane(Direction, Normal.CrossProduct(Direction), BubbleEnd);

        internal override void WriteData(XElement x) =>
            x.Add(new XAttribute("bubble", Xml.P(BubbleEnd)), new XAttribute("free", Xml.P(FreeEnd)), new XAttribute("normal", Xml.P(Normal)));

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            BubbleEnd = Xml.P((string)x.Attribute("bubble")); FreeEnd = Xml.P((string)x.Attribute("free")); Normal = Xml.P((string)x.Attribute("normal"));
        }
        public Reference GetReference() => new Reference(Id);

        internal override void TransformBy(Transform t)
        {
            base.TransformBy(t);
            BubbleEnd = t.OfPoint(BubbleEnd); FreeEnd = t.OfPoint(FreeEnd); Normal = t.OfVector(Normal).Normalize();
        }
    }

    public class ReferenceArray : IEnumerable<Reference>
    {
        private readonly List<Reference> items = new List<Reference>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public void Append(Reference reference) => items.Add(reference ?? throw new Exceptions.ArgumentNullException("reference"));
        public void Clear() => items.Clear();
        public Reference get_Item(int index) => items[index];
        public IEnumerator<Reference> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Curve arrays and points of forms and sketches.</summary>
    internal static class FormGeometry
    {
        internal static IEnumerable<XYZ> Points(Curve c) => c.IsBound ? c.Tessellate() : new List<XYZ> { c.Evaluate(0, false) };
        internal static IEnumerable<XYZ> Points(CurveArrArray loops) => loops == null ? Enumerable.Empty<XYZ>() : loops.SelectMany(l => l.SelectMany(Points));

        internal static CurveArray Array(IEnumerable<Curve> curves)
        {
            var a = new CurveArray();
            foreach (Curve c in curves) a.Append(c);
            return a;
        }

        internal static CurveArrArray Transformed(CurveArrArray loops, Transform t)
        {
            var result = new CurveArrArray();
            if (loops != null) foreach (CurveArray loop in loops) result.Append(Array(loop.Select(c => c.CreateTransformed(t))));
            return result;
        }

        /// <summary>Each loop closed: every end meets the end of another curve of the loop.</summary>
        internal static void CheckClosed(CurveArray loop, string name)
        {
            if (loop == null || loop.Size == 0) throw new Exceptions.ArgumentException("The profile is empty.", name);
            if (loop.Size == 1 && loop[0].IsBound && loop[0].GetEndPoint(0).IsAlmostEqualTo(loop[0].GetEndPoint(1), 1e-6)) return;
            var ends = loop.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            foreach (XYZ p in ends)
                if (ends.Count(q => q.IsAlmostEqualTo(p, 1e-6)) % 2 != 0)
                    throw new Exceptions.ArgumentException("The profile loop is not closed.", name);
        }

        /// <summary>The curves moved onto the sketch plane along its normal.</summary>
        internal static CurveArray Projected(CurveArray loop, Plane plane)
        {
            double d = plane.SignedDistance(loop[0].GetEndPoint(0));
            return Array(loop.Select(c => c.CreateTransformed(Transform.CreateTranslation(plane.Normal.Multiply(-d)))));
        }

        /// <summary>Signed distance of a planar loop from the plane, throwing where the loop is not parallel to it.</summary>
        internal static double Offset(CurveArray loop, Plane plane, string name)
        {
            List<XYZ> points = loop.SelectMany(Points).ToList();
            double d = plane.SignedDistance(points[0]);
            if (points.Any(p => Math.Abs(plane.SignedDistance(p) - d) > 1e-6))
                throw new Exceptions.ArgumentException("The profile is not parallel to the sketch plane.", name);
            return d;
        }
    }
}
