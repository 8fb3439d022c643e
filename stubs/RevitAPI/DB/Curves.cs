// Stand-in for the host's Revit API (not the host's code): lines, arcs, curve loops and solids.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
        public bool IsReadOnly => false;
    }

    public abstract class Curve : GeometryObject
    {
        public bool IsBound { get; protected set; } = true;
        public virtual bool IsCyclic => false;
        public virtual double Period => 0;
        public Reference Reference { get; internal set; }

        /// <summary>Start and end of the bound parameter range.</summary>
        protected double Start, End;

        /// <summary>
        /// Any index other than 0 gives the end in this stub, unlike Revit, which throws for an
        /// index other than 0 or 1; here, and in GetEndPoint, an unbound curve also gives values
        /// from its stored range instead of an error.
        /// </summary>
        public double GetEndParameter(int index) => index == 0 ? Start : End;
        public XYZ GetEndPoint(int index) => PointAt(index == 0 ? Start : End);
        public Reference GetEndPointReference(int index) => Reference == null ? null : new Reference(Reference.ElementId, index);

        /// <summary>Point at a parameter: raw, or normalized 0..1 over the bound range.</summary>
        public XYZ Evaluate(double parameter, bool normalized) =>
            PointAt(normalized ? Start + parameter * (End - Start) : parameter);

        public double ComputeRawParameter(double normalized) => Start + normalized * (End - Start);
        public double ComputeNormalizedParameter(double raw) => (raw - Start) / (End - Start);

        public abstract double Length { get; }
        public double ApproximateLength => Length;

        internal abstract XYZ PointAt(double parameter);
        internal abstract Curve Copy();
        public abstract Curve CreateTransformed(Transform transform);
        public abstract Curve CreateReversed();

        public Curve Clone() => Copy();

        public void MakeBound(double startParameter, double endParameter)
        {
            Start = startParameter; End = endParameter; IsBound = true;
        }

        public void MakeUnbound() { IsBound = false; }

        public IList<XYZ> Tessellate()
        {
            int n = this is Line ? 1 : Math.Max(8, (int)Math.Ceiling(Math.Abs(End - Start) / (Math.PI / 36)));
            var points = new List<XYZ>();
            for (int i = 0; i <= n; i++) points.Add(PointAt(Start + (End - Start) * i / n));
            return points;
        }

        /// <summary>
        /// Returns the nearest point itself, unlike Revit, whose Curve.Project returns an
        /// IntersectionResult carrying the point, its parameter and its distance.
        /// </summary>
        public XYZ Project(XYZ point) => PointAt(ClosestParameter(point));

        internal virtual double ClosestParameter(XYZ point)
        {
            double best = Start, bestDistance = double.MaxValue, step = (End - Start) / 720;
            for (int i = 0; i <= 720; i++)
            {
                double t = Start + step * i;
                double d = PointAt(t).DistanceTo(point);
                if (d < bestDistance) { bestDistance = d; best = t; }
            }
            // Golden-section search in the samples either side of the best one.
            double lo = Math.Max(Math.Min(Start, End), best - Math.Abs(step)), hi = Math.Min(Math.Max(Start, End), best + Math.Abs(step));
            double g = (Math.Sqrt(5) - 1) / 2;
            for (int k = 0; k < 60; k++)
            {
                double m1 = hi - g * (hi - lo), m2 = lo + g * (hi - lo);
                if (PointAt(m1).DistanceTo(point) < PointAt(m2).DistanceTo(point)) hi = m2; else lo = m1;
            }
            double refined = (lo + hi) / 2;
            return PointAt(refined).DistanceTo(point) < bestDistance ? refined : best;
        }

        /// <summary>The parameter of the nearest point, not clamped to the bound range where the curve allows.</summary>
        internal virtual double ClosestRaw(XYZ point) => ClosestParameter(point);

        public double Distance(XYZ point) => Project(point).DistanceTo(point);

        /// <summary>Whether the raw parameter lies in the bound range (any parameter on an unbound curve).</summary>
        internal virtual bool InRange(ref double t, double tolerance) =>
            !IsBound || (t >= Math.Min(Start, End) - tolerance && t <= Math.Max(Start, End) + tolerance);

        /// <summary>Points where the two curves meet, with the parameter on each (see CurveIntersection).</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray) =>
            CurveIntersection.Intersect(this, curve, out resultArray);

        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out _);
    }

    public class Line : Curve
    {
        private Line(XYZ origin, XYZ direction, double start, double end, bool bound)
        {
            Origin = origin; Direction = direction.Normalize(); Start = start; End = end; IsBound = bound;
        }

        public XYZ Origin { get; }
        public XYZ Direction { get; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            double length = endpoint1.DistanceTo(endpoint2);
            // Only near-zero lengths are rejected here, so lines far shorter than Revit's short
            // curve tolerance are accepted by this stub but would throw in Revit.
            if (length < 1e-9)
                throw new Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance (as identified by Application.ShortCurveTolerance).");
            return new Line(endpoint1, endpoint2.Subtract(endpoint1), 0, length, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line(origin, direction, 0, 1, false);

        public override double Length => IsBound ? Math.Abs(End - Start) : double.PositiveInfinity;
        internal override XYZ PointAt(double t) => Origin.Add(Direction.Multiply(t));
        internal override Curve Copy() => new Line(Origin, Direction, Start, End, IsBound) { Reference = Reference };
        internal override double ClosestParameter(XYZ point)
        {
            double t = point.Subtract(Origin).DotProduct(Direction);
            return IsBound ? Math.Max(Math.Min(Start, End), Math.Min(Math.Max(Start, End), t)) : t;
        }

        internal override double ClosestRaw(XYZ point) => point.Subtract(Origin).DotProduct(Direction);

        public override Curve CreateTransformed(Transform transform)
        {
            XYZ o = transform.OfPoint(Origin);
            XYZ d = transform.OfVector(Direction);
            double scale = d.GetLength();
            return new Line(o, d, Start * scale, End * scale, IsBound);
        }

        public override Curve CreateReversed() => new Line(Origin, Direction.Negate(), -End, -Start, IsBound);
    }

    public class Arc : Curve, IConic
    {
        private Arc(XYZ center, double radius, XYZ xAxis, XYZ yAxis, double start, double end)
        {
            Center = center; Radius = radius; XDirection = xAxis.Normalize(); YDirection = yAxis.Normalize();
            Normal = XDirection.CrossProduct(YDirection).Normalize();
            Start = start; End = end;
        }

        public XYZ Center { get; }
        public double Radius { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }
        public XYZ Normal { get; }
        public override bool IsCyclic => true;
        public override double Period => 2 * Math.PI;
        double IConic.RadiusX => Radius;
        double IConic.RadiusY => Radius;

        /// <summary>Arc through three points: the ends and a point on the arc.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end0, b = end1, c = pointOnArc;
            XYZ ab = b.Subtract(a), ac = c.Subtract(a);
            XYZ n = ab.CrossProduct(ac);
            if (n.GetLength() < 1e-12)
                throw new Exceptions.ArgumentsInconsistentException("The points are collinear.");
            // Circumcentre of the triangle a, b, c.
            XYZ center = a.Add(n.CrossProduct(ab).Multiply(ac.DotProduct(ac))
                .Add(ac.CrossProduct(n).Multiply(ab.DotProduct(ab)))
                .Divide(2 * n.DotProduct(n)));
            double radius = center.DistanceTo(a);
            XYZ normal = n.Normalize();
            XYZ x = a.Subtract(center).Normalize();
            XYZ y = normal.CrossProduct(x);
            double endAngle = AngleIn(b, center, x, y);
            // The arc runs from end0 to end1 through pointOnArc; turn the other way round if needed.
            if (AngleIn(c, center, x, y) > endAngle)
            {
                y = y.Negate();
                endAngle = AngleIn(b, center, x, y);
            }
            return new Arc(center, radius, x, y, 0, endAngle);
        }

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle)
        {
            Check(radius, startAngle, endAngle);
            return new Arc(plane.Origin, radius, plane.XVec, plane.YVec, startAngle, endAngle);
        }

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            Check(radius, startAngle, endAngle);
            return new Arc(center, radius, xAxis, yAxis, startAngle, endAngle);
        }

        private static void Check(double radius, double startAngle, double endAngle)
        {
            if (radius <= 1e-9) throw new Exceptions.ArgumentException("The radius must be positive.");
            if (endAngle <= startAngle) throw new Exceptions.ArgumentException("The end angle must be greater than the start angle.");
        }

        private static double AngleIn(XYZ p, XYZ center, XYZ x, XYZ y)
        {
            XYZ d = p.Subtract(center);
            double a = Math.Atan2(d.DotProduct(y), d.DotProduct(x));
            return a < 0 ? a + 2 * Math.PI : a;
        }

        public override double Length => Radius * Math.Abs(End - Start);
        internal override XYZ PointAt(double t) =>
            Center.Add(XDirection.Multiply(Radius * Math.Cos(t))).Add(YDirection.Multiply(Radius * Math.Sin(t)));
        internal override Curve Copy() => new Arc(Center, Radius, XDirection, YDirection, Start, End) { IsBound = IsBound, Reference = Reference };

        internal override double ClosestParameter(XYZ point)
        {
            XYZ d = point.Subtract(Center);
            double t = Math.Atan2(d.DotProduct(YDirection), d.DotProduct(XDirection));
            if (InRange(ref t, 1e-9)) return t;
            // Outside the arc: the nearer end.
            return GetEndPoint(0).DistanceTo(point) <= GetEndPoint(1).DistanceTo(point) ? Start : End;
        }

        internal override bool InRange(ref double t, double tolerance) => CurveIntersection.InAngleRange(ref t, Start, End, IsBound, tolerance);

        public override Curve CreateTransformed(Transform transform)
        {
            XYZ x = transform.OfVector(XDirection);
            return new Arc(transform.OfPoint(Center), Radius * x.GetLength(), x, transform.OfVector(YDirection), Start, End) { IsBound = IsBound };
        }

        public override Curve CreateReversed() => new Arc(Center, Radius, XDirection, YDirection.Negate(), -End, -Start) { IsBound = IsBound };
    }

    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> curves = new List<Curve>();

        public CurveLoop() { }

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (Curve c in curves) loop.Append(c);
            return loop;
        }

        public void Append(Curve curve)
        {
            if (curves.Count > 0 && !curves[curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), 1e-6))
                throw new Exceptions.ArgumentException("The curve does not start at the end of the loop.");
            curves.Add(curve);
        }

        public int NumberOfCurves() => curves.Count;
        public bool IsOpen() => curves.Count == 0 || !curves[curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curves[0].GetEndPoint(0), 1e-6);
        /// <summary>
        /// The plane comes from the Newell normal of the tessellated points without any flatness
        /// check, so a loop that is not planar still has a plane here, unlike Revit, where HasPlane
        /// is false for such a loop.
        /// </summary>
        public bool HasPlane() => GetPlane() != null;

        public Plane GetPlane()
        {
            List<XYZ> points = curves.SelectMany(c => c.Tessellate()).ToList();
            if (points.Count < 3) return null;
            XYZ origin = points[0];
            // Newell's normal of the polygon through the tessellated points.
            double nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < points.Count; i++)
            {
                XYZ a = points[i], b = points[(i + 1) % points.Count];
                nx += (a.Y - b.Y) * (a.Z + b.Z); ny += (a.Z - b.Z) * (a.X + b.X); nz += (a.X - b.X) * (a.Y + b.Y);
            }
            var n = new XYZ(nx, ny, nz);
            if (n.GetLength() < 1e-12) return null;
            return Plane.CreateByNormalAndOrigin(n.Normalize(), origin);
        }

        public CurveLoopIterator GetCurveLoopIterator() => new CurveLoopIterator(curves);
        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CurveLoopIterator : IEnumerator<Curve>
    {
        private readonly List<Curve> curves;
        private int index = -1;
        internal CurveLoopIterator(List<Curve> curves) { this.curves = curves; }
        public Curve Current => curves[index];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++index < curves.Count;
        public void Reset() { index = -1; }
        public void Dispose() { }
    }

    public abstract class Face : GeometryObject
    {
        public Reference Reference { get; internal set; }
        public abstract SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results);
    }

    /// <summary>A closed profile swept straight along a direction (the only solid the stand-in builds).</summary>
    public class Solid : GeometryObject
    {
        internal Solid(IList<CurveLoop> profile, XYZ direction, double distance)
        {
            Profile = profile; Direction = direction.Normalize(); Distance = distance;
            ProfilePlane = profile[0].GetPlane();
        }

        /// <summary>A solid known only by some of its faces (the flat ends of a blend or revolution).</summary>
        internal Solid(List<Face> faces) { explicitFaces = faces; }

        private readonly List<Face> explicitFaces;

        /// <summary>The element whose geometry this is: its faces are referenced as faces of that element.</summary>
        internal ElementId OwnerId { get; set; }

        internal IList<CurveLoop> Profile { get; }
        internal XYZ Direction { get; }
        internal double Distance { get; }
        internal Plane ProfilePlane { get; }

        /// <summary>The two caps, and a flat side face for each straight edge of the profile.</summary>
        public FaceArray Faces
        {
            get
            {
                if (explicitFaces != null) return Referenced(explicitFaces);
                var loops = Profile.Select(l => l.SelectMany(c => c.Tessellate().Take(c is Line ? 1 : int.MaxValue)).ToList()).ToList();
                XYZ n = ProfilePlane.Normal, shift = Direction.Multiply(Distance);
                XYZ bottomNormal = Direction.DotProduct(n) > 0 ? n.Negate() : n;
                var faces = new List<Face>
                {
                    new PlanarFace(ProfilePlane.Origin, bottomNormal, ProfilePlane.XVec, loops),
                    new PlanarFace(ProfilePlane.Origin.Add(shift), bottomNormal.Negate(), ProfilePlane.XVec,
                        loops.Select(l => l.Select(p => p.Add(shift)).ToList()).ToList()),
                };
                var cap = (PlanarFace)faces[0];
                // Only straight edges get side faces: an arc in the profile yields no side face
                // here, unlike Revit, whose extrusions have a curved face along each arc.
                foreach (CurveLoop loop in Profile)
                    foreach (Line edge in loop.OfType<Line>())
                    {
                        XYZ a = edge.GetEndPoint(0), b = edge.GetEndPoint(1);
                        XYZ normal = b.Subtract(a).CrossProduct(Direction).Normalize();
                        // Outward: a point just beyond the edge's middle, in the profile plane, lies outside.
                        XYZ probe = a.Add(b).Divide(2).Add(normal.Subtract(n.Multiply(normal.DotProduct(n))).Normalize().Multiply(1e-4));
                        if (cap.Contains(probe)) normal = normal.Negate();
                        faces.Add(new PlanarFace(a, normal, b.Subtract(a).Normalize(),
                            new List<List<XYZ>> { new List<XYZ> { a, b, b.Add(shift), a.Add(shift) } }));
                    }
                return Referenced(faces);
            }
        }

        private FaceArray Referenced(List<Face> faces)
        {
            if (OwnerId != null)
                for (int i = 0; i < faces.Count; i++) faces[i].Reference = new Reference(OwnerId, Reference.FaceIndex + i);
            return new FaceArray(faces);
        }

        /// <summary>Area of the outer loop times the height along the sweep direction.</summary>
        public double Volume => explicitFaces != null ? throw new Exceptions.InvalidOperationException("The stand-in computes the volume of extrusions only.") : Math.Abs(PolygonArea(Outer2D()) * Distance * Direction.DotProduct(ProfilePlane.Normal));

        /// <summary>
        /// Only the first loop is used, so Volume and Contains treat inner loops as solid: holes
        /// are neither subtracted nor excluded, unlike a Revit extrusion.
        /// </summary>
        private List<UV> Outer2D() => Profile[0].SelectMany(c => c.Tessellate()).Select(p => ProfilePlane.Project(p)).ToList();

        private static double PolygonArea(List<UV> poly)
        {
            double a = 0;
            for (int i = 0; i < poly.Count; i++) { UV p = poly[i], q = poly[(i + 1) % poly.Count]; a += p.U * q.V - q.U * p.V; }
            return Math.Abs(a) / 2;
        }

        /// <summary>Whether the point lies inside (or on) the swept profile.</summary>
        internal bool Contains(XYZ point, double tolerance)
        {
            // Slide the point back along the sweep onto the profile plane.
            double along = ProfilePlane.SignedDistance(point) / Direction.DotProduct(ProfilePlane.Normal);
            if (along < -tolerance || along > Distance + tolerance) return false;
            UV p = ProfilePlane.Project(point.Subtract(Direction.Multiply(along)));
            List<UV> poly = Outer2D();
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                if ((poly[i].V > p.V) != (poly[j].V > p.V) &&
                    p.U < (poly[j].U - poly[i].U) * (p.V - poly[i].V) / (poly[j].V - poly[i].V) + poly[i].U)
                    inside = !inside;
            }
            if (inside) return true;
            // On the boundary within tolerance.
            return Profile[0].Any(c => c.Distance(point.Subtract(Direction.Multiply(along))) <= tolerance);
        }
    }

    public static class GeometryCreationUtilities
    {
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            if (profileLoops == null || profileLoops.Count == 0)
                throw new Exceptions.ArgumentException("At least one profile loop is needed.");
            if (extrusionDist <= 0)
                throw new Exceptions.ArgumentOutOfRangeException("extrusionDist", "The extrusion distance must be positive.");
            foreach (CurveLoop loop in profileLoops)
                if (loop.IsOpen() || !loop.HasPlane())
                    throw new Exceptions.ArgumentException("The profile loops must be closed and planar.");
            if (Math.Abs(extrusionDir.Normalize().DotProduct(profileLoops[0].GetPlane().Normal)) < 1e-9)
                throw new Exceptions.ArgumentException("The extrusion direction lies in the profile plane.");
            return new Solid(profileLoops, extrusionDir, extrusionDist);
        }
    }
}
