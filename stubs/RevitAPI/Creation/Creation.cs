// Stand-in for the host's Revit API (not the host's code): element creation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    public abstract class ItemFactoryBase
    {
        protected readonly DB.Document document;

        internal ItemFactoryBase(DB.Document document) { this.document = document; }

        /// <summary>Places an instance of an active type of this document.</summary>
        internal FamilyInstance Place(FamilySymbol symbol, DB.Location location, Element host, Level level, View ownerView, StructuralType structuralType)
        {
            if (symbol == null) throw new Exceptions.ArgumentNullException("symbol");
            if (symbol.Document != document) throw new Exceptions.ArgumentException("The type does not belong to this document.", "symbol");
            if (!symbol.IsActive) throw new Exceptions.ArgumentException("The symbol is not active.", "symbol");
            var instance = new FamilyInstance(document, symbol) { Host = host, StructuralType = structuralType };
            instance.Location = location;
            if (level != null) instance.LevelId = level.Id;
            else if (host is Level hostLevel) instance.LevelId = hostLevel.Id;
            if (ownerView != null) instance.OwnerViewId = ownerView.Id;
            document.AddElement(instance);
            // Two instances of one type at one point: the host warns.
            if (location is LocationPoint lp && document.undoScopes.Count > 0)
            {
                FamilyInstance twin = document.OfType<FamilyInstance>().FirstOrDefault(i => i != instance && i.GetTypeId() == instance.GetTypeId() &&
                    i.Location is LocationPoint other && other.Point.IsAlmostEqualTo(lp.Point, 1e-6) && Math.Abs(other.Rotation - lp.Rotation) < 1e-9);
                if (twin != null)
                    document.PostFailure(new FailureMessage(BuiltInFailures.OverlapFailures.DuplicateInstances)
                    { Description = "There are identical instances in the same place." }.SetFailingElement(twin.Id).SetFailingElement(instance.Id));
            }
            return instance;
        }

        private static DB.Location At(XYZ point) => new LocationPoint(point);

        private static DB.Location Along(Curve curve) => new LocationCurve(curve);

        private static DB.Location AtFacing(XYZ point, XYZ referenceDirection)
        {
            var lp = new LocationPoint(point);
            if (referenceDirection != null && !referenceDirection.IsZeroLength())
                lp.Rotation = XYZ.BasisX.AngleOnPlaneTo(referenceDirection, XYZ.BasisZ);
            return lp;
        }

        /// <summary>
        /// The face is ignored in this stub, and no host is set. Revit hosts the new instance on
        /// that face.
        /// </summary>
        public FamilyInstance NewFamilyInstance(Face face, Line position, FamilySymbol symbol) => Place(symbol, Along(position), null, null, null, StructuralType.NonStructural);
        public FamilyInstance NewFamilyInstance(Line line, FamilySymbol symbol, View specView) => Place(symbol, Along(line), null, null, specView, StructuralType.NonStructural);
        public FamilyInstance NewFamilyInstance(Reference reference, Line position, FamilySymbol symbol) => Place(symbol, Along(position), document.GetElement(reference), null, null, StructuralType.NonStructural);
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType) => Place(symbol, At(location), null, null, null, structuralType);
        public FamilyInstance NewFamilyInstance(XYZ origin, FamilySymbol symbol, View specView) => Place(symbol, At(origin), null, null, specView, StructuralType.NonStructural);
        /// <summary>
        /// The face is ignored here as well: the instance gets only the point and its facing. Revit
        /// hosts the instance on the face.
        /// </summary>
        public FamilyInstance NewFamilyInstance(Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol) => Place(symbol, AtFacing(location, referenceDirection), null, null, null, StructuralType.NonStructural);
        public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol) => Place(symbol, AtFacing(location, referenceDirection), document.GetElement(reference), null, null, StructuralType.NonStructural);
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType) => Place(symbol, At(location), host, null, null, structuralType);
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, XYZ referenceDirection, Element host, StructuralType structuralType) => Place(symbol, AtFacing(location, referenceDirection), host, null, null, structuralType);

        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            if (view == null) throw new Exceptions.ArgumentNullException("view");
            if (view.ViewType == ViewType.ThreeD) throw new Exceptions.ArgumentException("Detail curves can't be drawn in a 3D view.", "view");
            if (geometryCurve == null) throw new Exceptions.ArgumentNullException("geometryCurve");
            DetailCurve curve = geometryCurve is Line ? new DetailLine(document, geometryCurve)
                : geometryCurve is Arc ? new DetailArc(document, geometryCurve) : (DetailCurve)new DetailNurbSpline(document, geometryCurve);
            curve.OwnerViewId = view.Id;
            curve.SketchPlane = view.SketchPlane;
            return document.AddElement(curve);
        }

        public DetailCurveArray NewDetailCurveArray(View view, CurveArray geometryCurveArray)
        {
            if (geometryCurveArray == null || geometryCurveArray.IsEmpty) throw new Exceptions.ArgumentException("There are no curves.", "geometryCurveArray");
            var result = new DetailCurveArray();
            foreach (Curve c in geometryCurveArray) result.Append(NewDetailCurve(view, c));
            return result;
        }

        /// <summary>A model curve drawn in the sketch plane, which must hold it.</summary>
        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            if (geometryCurve == null) throw new Exceptions.ArgumentNullException("geometryCurve");
            if (sketchPlane == null) throw new Exceptions.ArgumentNullException("sketchPlane");
            if (!sketchPlane.Holds(geometryCurve)) throw new Exceptions.ArgumentException("The curve does not lie in the sketch plane.", "geometryCurve");
            ModelCurve curve = ModelCurve.Of(document, geometryCurve);
            curve.SketchPlane = sketchPlane;
            return document.AddElement(curve);
        }

        public ModelCurveArray NewModelCurveArray(CurveArray curveArray, SketchPlane sketchPlane)
        {
            if (curveArray == null || curveArray.IsEmpty) throw new Exceptions.ArgumentException("There are no curves.", "curveArray");
            foreach (Curve c in curveArray)
                if (!sketchPlane.Holds(c)) throw new Exceptions.ArgumentException("A curve does not lie in the sketch plane.", "curveArray");
            var result = new ModelCurveArray();
            foreach (Curve c in curveArray) result.Append(NewModelCurve(c, sketchPlane));
            return result;
        }

        public ReferencePlane NewReferencePlane(XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, View pView)
        {
            if (bubbleEnd.IsAlmostEqualTo(freeEnd)) throw new Exceptions.ArgumentException("The ends of the reference plane are the same point.", "freeEnd");
            return document.AddElement(new ReferencePlane(document, bubbleEnd, freeEnd, cutVec));
        }

        public Dimension NewDimension(View view, Line line, ReferenceArray references) => NewDimension(view, line, references, null);

        /// <summary>A linear dimension along the line between the references (two at least).</summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType) =>
            AddDimension(view, line, references, dimensionType, DimensionStyleType.Linear);

        /// <summary>Locks the two references onto one another; they must lie on each other.</summary>
        public Dimension NewAlignment(View view, Reference reference1, Reference reference2)
        {
            if (reference1 == null || reference2 == null) throw new Exceptions.ArgumentNullException(reference1 == null ? "reference1" : "reference2");
            if (!ReferenceGeometry.Aligned(document, reference1, reference2))
                throw new Exceptions.ArgumentException("The references are not geometrically aligned, so the alignment can't be created.");
            var refs = new ReferenceArray();
            refs.Append(reference1);
            refs.Append(reference2);
            Dimension d = AddDimension(view, null, refs, null, DimensionStyleType.Alignment);
            d.IsLocked = true;
            return d;
        }

        internal Dimension AddDimension(View view, Curve curve, ReferenceArray references, DimensionType type, DimensionStyleType style)
        {
            if (view == null) throw new Exceptions.ArgumentNullException("view");
            if (references == null || references.Size < (style == DimensionStyleType.Radial ? 1 : 2))
                throw new Exceptions.ArgumentException("There are too few references for a dimension.", "references");
            foreach (Reference r in references)
                if (document.GetElement(r.ElementId) == null) throw new Exceptions.ArgumentException("A reference is not of an element of the document.", "references");
            var d = new Dimension(document) { OwnerViewId = view.Id, Curve = curve, Style = style };
            foreach (Reference r in references) d.References.Append(r);
            if (type != null) d.SetTypeId(type.Id);
            return document.AddElement(d);
        }
    }

    public class Document : ItemFactoryBase
    {
        internal Document(DB.Document document) : base(document) { }

        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationCurve(curve), null, level, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), null, level, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), host, level, null, structuralType);

        /// <summary>
        /// Puts a transition fitting between two joined (or coincident) connectors: the fitting
        /// type set for the duct or pipe type, with one end sized like each connector.
        /// </summary>
        public FamilyInstance NewTransitionFitting(Connector connector1, Connector connector2)
        {
            if (connector1 == null || connector2 == null) throw new Exceptions.ArgumentNullException(connector1 == null ? "connector1" : "connector2");
            if (connector1.Domain != connector2.Domain) throw new Exceptions.ArgumentException("The connectors are of different domains.");
            if (connector1.Origin.DistanceTo(connector2.Origin) > Connector.Tolerance) throw new Exceptions.ArgumentException("The connectors are not at the same point.");
            MEPCurve run = connector1.Owner as MEPCurve ?? connector2.Owner as MEPCurve ?? throw new Exceptions.ArgumentException("Neither connector is of a duct or pipe.");
            if (!(document.GetElement(run.MEPCurveType?.Transition) is FamilySymbol symbol))
                throw new Exceptions.InvalidOperationException("No transition fitting is set for the type of the run.");
            if (!symbol.IsActive) symbol.Activate();
            FamilyInstance fitting = Place(symbol, new LocationPoint(connector1.Origin), null, null, null, StructuralType.NonStructural);
            var ends = fitting.MEPModel.ConnectorManager.list;
            for (int i = ends.Count; i < 2; i++) ends.Add(new Connector(fitting, i + 1));
            if (connector1.IsConnectedTo(connector2)) connector1.DisconnectFrom(connector2);
            Connector[] outer = { connector1, connector2 };
            for (int i = 0; i < 2; i++)
            {
                Connector end = ends[i], other = outer[i];
                Transform frame = other.CoordinateSystem;
                end.Domain = other.Domain; end.Shape = other.Shape; end.DuctSystemType = other.DuctSystemType; end.PipeSystemType = other.PipeSystemType;
                end.Width = other.Width; end.Height = other.Height; end.Radius = other.Radius;
                end.LocalFrame = new Transform(XYZ.Zero, frame.BasisX.Negate(), frame.BasisY, frame.BasisZ.Negate());
                end.ConnectTo(other);
            }
            return fitting;
        }
    }

    public enum ProfilePlaneLocation { Start = 0, End = 1 }

    /// <summary>Makes the forms, model text and dimensions of a family document.</summary>
    public class FamilyItemFactory : ItemFactoryBase
    {
        internal FamilyItemFactory(DB.Document document) : base(document) { }

        private void CheckLoops(CurveArrArray profile, SketchPlane sketchPlane)
        {
            if (sketchPlane == null) throw new Exceptions.ArgumentNullException("sketchPlane");
            if (profile == null || profile.IsEmpty) throw new Exceptions.ArgumentException("The profile is empty.", "profile");
            foreach (CurveArray loop in profile)
            {
                FormGeometry.CheckClosed(loop, "profile");
                foreach (Curve c in loop)
                    if (!sketchPlane.Holds(c)) throw new Exceptions.ArgumentException("The profile does not lie in the sketch plane.", "profile");
            }
        }

        /// <summary>The closed loops in the sketch plane swept along its normal from 0 to the end offset.</summary>
        public Extrusion NewExtrusion(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, double end)
        {
            CheckLoops(profile, sketchPlane);
            if (Math.Abs(end) < 1e-9) throw new Exceptions.ArgumentException("The extrusion has no depth.", "end");
            var e = new Extrusion(document) { IsSolid = isSolid };
            document.AddElement(e);
            e.Sketch = e.NewSketch(sketchPlane, FormGeometry.Transformed(profile, Transform.Identity));
            e.EndOffset = end;
            return e;
        }

        /// <summary>A blend from the base profile to the top one; both are kept in the sketch plane, their distances from it as offsets.</summary>
        public Blend NewBlend(bool isSolid, CurveArray topProfile, CurveArray baseProfile, SketchPlane sketchPlane)
        {
            if (sketchPlane == null) throw new Exceptions.ArgumentNullException("sketchPlane");
            FormGeometry.CheckClosed(topProfile, "topProfile");
            FormGeometry.CheckClosed(baseProfile, "baseProfile");
            Plane plane = sketchPlane.GetPlane();
            double top = FormGeometry.Offset(topProfile, plane, "topProfile"), bottom = FormGeometry.Offset(baseProfile, plane, "baseProfile");
            var b = new Blend(document) { IsSolid = isSolid, SketchPlane = sketchPlane };
            b.BottomProfile = new CurveArrArray();
            b.BottomProfile.Append(FormGeometry.Projected(baseProfile, plane));
            b.TopProfile = new CurveArrArray();
            b.TopProfile.Append(FormGeometry.Projected(topProfile, plane));
            document.AddElement(b);
            b.BottomOffset = bottom;
            b.TopOffset = top;
            return b;
        }

        /// <summary>The profile turned about the axis, which must lie in the sketch plane.</summary>
        public Revolution NewRevolution(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, Line axis, double startAngle, double endAngle)
        {
            CheckLoops(profile, sketchPlane);
            if (axis == null) throw new Exceptions.ArgumentNullException("axis");
            Plane plane = sketchPlane.GetPlane();
            if (Math.Abs(plane.SignedDistance(axis.Origin)) > 1e-6 || Math.Abs(axis.Direction.DotProduct(plane.Normal)) > 1e-6)
                throw new Exceptions.ArgumentException("The axis does not lie in the sketch plane.", "axis");
            if (Math.Abs(endAngle - startAngle) < 1e-9) throw new Exceptions.ArgumentException("The revolution has no angle.", "endAngle");
            var r = new Revolution(document) { IsSolid = isSolid, Axis = axis, StartAngle = startAngle, EndAngle = endAngle };
            document.AddElement(r);
            r.Sketch = r.NewSketch(sketchPlane, FormGeometry.Transformed(profile, Transform.Identity));
            return r;
        }

        public Revolution NewRevolution(bool isSolid, CurveArray profile, SketchPlane sketchPlane, Line axis, double startAngle, double endAngle)
        {
            var loops = new CurveArrArray();
            loops.Append(profile);
            return NewRevolution(isSolid, loops, sketchPlane, axis, startAngle, endAngle);
        }

        /// <summary>The profile swept along the path, a chain of curves in the path's sketch plane.</summary>
        public Sweep NewSweep(bool isSolid, CurveArray path, SketchPlane pathPlane, SweepProfile profile, int profileLocationCurveIndex, ProfilePlaneLocation profilePlaneLocation)
        {
            if (pathPlane == null) throw new Exceptions.ArgumentNullException("pathPlane");
            if (path == null || path.IsEmpty) throw new Exceptions.ArgumentException("The path is empty.", "path");
            if (!(profile is CurveLoopsProfile loops)) throw new Exceptions.ArgumentException("The profile has no curve loops.", "profile");
            if (profileLocationCurveIndex < 0 || profileLocationCurveIndex >= path.Size) throw new Exceptions.ArgumentOutOfRangeException("profileLocationCurveIndex", "There is no path curve of that index.");
            foreach (Curve c in path)
                if (!pathPlane.Holds(c)) throw new Exceptions.ArgumentException("The path does not lie in its sketch plane.", "path");
            for (int i = 1; i < path.Size; i++)
                if (!new[] { path[i].GetEndPoint(0), path[i].GetEndPoint(1) }.Any(p => p.IsAlmostEqualTo(path[i - 1].GetEndPoint(0), 1e-6) || p.IsAlmostEqualTo(path[i - 1].GetEndPoint(1), 1e-6)))
                    throw new Exceptions.ArgumentException("The path curves are not joined.", "path");
            foreach (CurveArray loop in loops.Profile) FormGeometry.CheckClosed(loop, "profile");
            var s = new Sweep(document) { IsSolid = isSolid, ProfileSymbol = profile };
            document.AddElement(s);
            var pathLoops = new CurveArrArray();
            pathLoops.Append(FormGeometry.Array(path.Select(c => c.Clone())));
            s.PathSketch = s.NewSketch(pathPlane, pathLoops);
            Plane profilePlane = CurveLoop.Create(loops.Profile[0].ToList()).GetPlane() ?? throw new Exceptions.ArgumentException("The profile is not planar.", "profile");
            s.ProfileSketch = s.NewSketch(SketchPlane.Create(document, profilePlane), FormGeometry.Transformed(loops.Profile, Transform.Identity));
            return s;
        }

        /// <summary>Model text of the type, standing on the sketch plane at the position.</summary>
        public ModelText NewModelText(string text, ModelTextType modelTextType, SketchPlane sketchPlane, XYZ position, HorizontalAlign horizontalAlign, double depth)
        {
            if (string.IsNullOrEmpty(text)) throw new Exceptions.ArgumentException("The text is empty.", "text");
            if (sketchPlane == null) throw new Exceptions.ArgumentNullException("sketchPlane");
            if (Math.Abs(sketchPlane.GetPlane().SignedDistance(position)) > 1e-6) throw new Exceptions.ArgumentException("The position is not in the sketch plane.", "position");
            var t = new ModelText(document) { SketchPlane = sketchPlane, Position = position, HorizontalAlignment = horizontalAlign, Depth = depth };
            if (modelTextType != null) t.SetTypeId(modelTextType.Id);
            document.AddElement(t);
            t.Text = text;
            return t;
        }

        public Dimension NewLinearDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType) =>
            AddDimension(view, line, references, dimensionType, DimensionStyleType.Linear);

        public Dimension NewLinearDimension(View view, Line line, ReferenceArray references) => NewLinearDimension(view, line, references, null);

        /// <summary>The radius of the referenced arc, its text at the point.</summary>
        public Dimension NewRadialDimension(View view, Reference arcReference, XYZ origin, DimensionType dimensionType)
        {
            // The origin is not used in this stub, so it has no effect on the dimension. In Revit,
            // it fixes where the radial dimension is drawn.
            if (!(ReferenceGeometry.CurveOf(document, arcReference) is Arc)) throw new Exceptions.ArgumentException("The reference is not of an arc.", "arcReference");
            var refs = new ReferenceArray();
            refs.Append(arcReference);
            Dimension d = AddDimension(view, null, refs, dimensionType, DimensionStyleType.Radial);
            return d;
        }

        /// <summary>The angle between two referenced lines, drawn along the arc.</summary>
        public Dimension NewAngularDimension(View view, Arc arc, Reference firstRef, Reference secondRef)
        {
            XYZ d0 = ReferenceGeometry.DirectionOf(document, firstRef), d1 = ReferenceGeometry.DirectionOf(document, secondRef);
            if (d0 == null || d1 == null) throw new Exceptions.ArgumentException("The references are not of lines.");
            if (d0.CrossProduct(d1).GetLength() < 1e-9) throw new Exceptions.ArgumentException("The lines are parallel.");
            var refs = new ReferenceArray();
            refs.Append(firstRef);
            refs.Append(secondRef);
            return AddDimension(view, arc, refs, null, DimensionStyleType.Angular);
        }
    }
}

namespace Autodesk.Revit.DB
{
    public abstract class CurveElement : Element
    {
        private Curve curve;

        internal CurveElement(Document document, Curve curve) : base(document)
        {
            Category = document.GetCategory(BuiltInCategory.OST_Lines);
            if (curve == null) return;
            this.curve = curve.Clone();
            Location = new LocationCurve(this.curve);
        }

        public SketchPlane SketchPlane { get; internal set; }

        /// <summary>A copy of the element's curve, its references those of the element.</summary>
        public Curve GeometryCurve
        {
            get { Curve c = curve.Clone(); c.Reference = new Reference(Id); return c; }
            set
            {
                if (value == null) throw new Exceptions.ArgumentNullException("GeometryCurve");
                Curve old = curve;
                Document.Record(() => { curve = old; Location = new LocationCurve(old); });
                curve = value.Clone();
                Location = new LocationCurve(curve);
            }
        }

        internal override void TransformBy(Transform t)
        {
            curve = curve.CreateTransformed(t);
            Location = new LocationCurve(curve);
        }

        internal override void WriteData(XElement x)
        {
            x.Add(Xml.Curve("Curve", curve));
            if (SketchPlane != null) x.SetAttributeValue("plane", Xml.Id(SketchPlane));
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            curve = Xml.Curve(x.Element("Curve"));
            Location = new LocationCurve(curve);
            SketchPlane = Xml.El<SketchPlane>(Document, x.Attribute("plane"));
        }
    }

    public class DetailCurve : CurveElement
    {
        internal DetailCurve(Document document) : this(document, null) { }
        internal DetailCurve(Document document, Curve curve) : base(document, curve)
        {
            Seed(BuiltInParameter.GEOM_NOT_REF_VIS, StorageType.Integer, 1);
        }
    }
}
