// Stand-in for the host's Revit API (not the host's code): ellipses, curve arrays, curve and
// face intersections, and the planar faces of extruded solids.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public enum SetComparisonResult { Disjoint = 2, Overlap = 4, Subset = 8, Superset = 16, Equal = 64 }

    /// <summary>Arcs and ellipses: a centre, two in-plane axes and the radius along each.</summary>
    internal interface IConic
    {
        XYZ Center { get; }
        XYZ XDirection { get; }
        XYZ YDirection { get; }
        double RadiusX { get; }
        double RadiusY { get; }
    }

    public class Ellipse : Curve, IConic
    {
        private Ellipse(XYZ center, double radiusX, double radiusY, XYZ xAxis, XYZ yAxis, double start, double end, bool bound)
        {
            Center = center; RadiusX = radiusX; RadiusY = radiusY;
            XDirection = xAxis.Normalize(); YDirection = yAxis.Normalize();
            Normal = XDirection.CrossProduct(YDirection).Normalize();
            Start = start; End = end; IsBound = bound;
        }

        public XYZ Center { get; }
        public double RadiusX { get; }
        public double RadiusY { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }
        public XYZ Normal { get; }
        public override bool IsCyclic => true;
        public override double Period => 2 * Math.PI;

        /// <summary>Point(t) = centre + radiusX cos t xAxis + radiusY sin t yAxis, t from start to end.</summary>
        public static Ellipse Create(XYZ center, double xRadius, double yRadius, XYZ xAxis, XYZ yAxis, double startParameter, double endParameter)
        {
            if (xRadius <= 1e-9 || yRadius <= 1e-9) throw new Exceptions.ArgumentException("The radii must be positive.");
            if (endParameter <= startParameter) throw new Exceptions.ArgumentException("The end parameter must be greater than the start parameter.");
            return new Ellipse(center, xRadius, yRadius, xAxis, yAxis, startParameter, endParameter, true);
        }

        /// <summary>Arc length by Simpson's rule over the bound range.</summary>
        public override double Length
        {
            get
            {
                const int n = 720;
                double h = (End - Start) / n, sum = 0;
                for (int i = 0; i <= n; i++)
                {
                    double t = Start + h * i;
                    double speed = Math.Sqrt(Math.Pow(RadiusX * Math.Sin(t), 2) + Math.Pow(RadiusY * Math.Cos(t), 2));
                    sum += speed * (i == 0 || i == n ? 1 : i % 2 == 1 ? 4 : 2);
                }
                return Math.Abs(sum * h / 3);
            }
        }

        internal override XYZ PointAt(double t) =>
            Center.Add(XDirection.Multiply(RadiusX * Math.Cos(t))).Add(YDirection.Multiply(RadiusY * Math.Sin(t)));

        internal override Curve Copy() => new Ellipse(Center, RadiusX, RadiusY, XDirection, YDirection, Start, End, IsBound) { Reference = Reference };

        internal override bool InRange(ref double t, double tolerance) => CurveIntersection.InAngleRange(ref t, Start, End, IsBound, tolerance);

        public override Curve CreateTransformed(Transform transform)
        {
            XYZ x = transform.OfVector(XDirection), y = transform.OfVector(YDirection);
            return new Ellipse(transform.OfPoint(Center), RadiusX * x.GetLength(), RadiusY * y.GetLength(), x, y, Start, End, IsBound);
        }

        public override Curve CreateReversed() => new Ellipse(Center, RadiusX, RadiusY, XDirection, YDirection.Negate(), -End, -Start, IsBound);
    }

    public class CurveArray : IEnumerable<Curve>
    {
        private readonly List<Curve> items = new List<Curve>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public void Append(Curve curve) => items.Add(curve);
        public void Insert(Curve curve, int index) => items.Insert(index, curve);
        public void Clear() => items.Clear();
        [IndexerName("Items")]
        public Curve this[int index] => items[index];
        public Curve get_Item(int index) => items[index];
        /// <summary>
        /// This array and the others in this file can be enumerated as IEnumerable&lt;T&gt;, so
        /// LINQ calls such as Any work on them directly. Revit's arrays are only non-generic
        /// IEnumerable, so the same LINQ code needs a Cast or OfType first there.
        /// </summary>
        public IEnumerator<Curve> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CurveArrArray : IEnumerable<CurveArray>
    {
        private readonly List<CurveArray> items = new List<CurveArray>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public void Append(CurveArray curves) => items.Add(curves);
        public void Clear() => items.Clear();
        [IndexerName("Items")]
        public CurveArray this[int index] => items[index];
        public CurveArray get_Item(int index) => items[index];
        public IEnumerator<CurveArray> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class IntersectionResult
    {
        internal IntersectionResult(XYZ point, double parameter, double otherParameter)
        {
            XYZPoint = point; Parameter = parameter; UVPoint = new UV(parameter, otherParameter);
        }

        public XYZ XYZPoint { get; }
        /// <summary>U: the parameter on the curve asked; V: on the other curve (or face).</summary>
        public UV UVPoint { get; }
        public double Parameter { get; }
    }

    public class IntersectionResultArray : IEnumerable<IntersectionResult>
    {
        private readonly List<IntersectionResult> items = new List<IntersectionResult>();
        public IntersectionResultArray() { }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        /// <summary>
        /// Append is internal here, so only this library's own intersection code can fill an
        /// IntersectionResultArray. In Revit, Append on this array is public, so add-in code can
        /// add results itself.
        /// </summary>
        internal void Append(IntersectionResult result) => items.Add(result);
        public void Clear() => items.Clear();
        // The indexer is renamed so that get_Item, which the add-ins call as a method too, stays free.
        [IndexerName("Items")]
        public IntersectionResult this[int index] => items[index];
        public IntersectionResult get_Item(int index) => items[index];
        public IEnumerator<IntersectionResult> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Curve–curve intersection: lines and conics exactly, other pairs numerically.</summary>
    internal static class CurveIntersection
    {
        internal const double Tolerance = 1e-6;

        /// <summary>Brings an angle into [start, start + 2pi) and tells whether it lies in [start, end].</summary>
        internal static bool InAngleRange(ref double t, double start, double end, bool bound, double tolerance)
        {
            double twoPi = 2 * Math.PI;
            t = start + ((t - start) % twoPi + twoPi) % twoPi;
            if (!bound || t <= end + tolerance) return true;
            if (t >= start + twoPi - tolerance) { t = start; return true; }
            return false;
        }

        internal static SetComparisonResult Intersect(Curve a, Curve b, out IntersectionResultArray resultArray)
        {
            if (b == null) throw new Exceptions.ArgumentNullException("curve");
            resultArray = new IntersectionResultArray();
            var hits = new List<IntersectionResult>();
            SetComparisonResult? special = null;
            if (a is Line la && b is Line lb) special = LineLine(la, lb, hits);
            else if (a is Line l1 && b is IConic c1) LineConic(l1, b, c1, hits, false);
            else if (a is IConic c2 && b is Line l2) LineConic(l2, a, c2, hits, true);
            else Numeric(a, b, hits);
            foreach (IntersectionResult hit in hits)
                if (!resultArray.Any(r => r.XYZPoint.IsAlmostEqualTo(hit.XYZPoint, Tolerance))) resultArray.Append(hit);
            return special ?? (resultArray.Size > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint);
        }

        /// <summary>Crossing lines give one point; collinear ones compare their ranges.</summary>
        private static SetComparisonResult? LineLine(Line a, Line b, List<IntersectionResult> hits)
        {
            XYZ d1 = a.Direction, d2 = b.Direction, w = a.Origin.Subtract(b.Origin);
            double bb = d1.DotProduct(d2), d = d1.DotProduct(w), e = d2.DotProduct(w);
            double denom = 1 - bb * bb;
            if (Math.Abs(denom) < 1e-12)
            {
                // Parallel: apart, or on one line.
                if (w.Subtract(d1.Multiply(d)).GetLength() > Tolerance) return SetComparisonResult.Disjoint;
                if (!a.IsBound && !b.IsBound) return SetComparisonResult.Equal;
                if (!a.IsBound) return SetComparisonResult.Superset;
                if (!b.IsBound) return SetComparisonResult.Subset;
                // The range of b in a's parameters.
                double b0 = a.ClosestRaw(b.GetEndPoint(0)), b1 = a.ClosestRaw(b.GetEndPoint(1));
                double lo = Math.Max(Math.Min(a.GetEndParameter(0), a.GetEndParameter(1)), Math.Min(b0, b1));
                double hi = Math.Min(Math.Max(a.GetEndParameter(0), a.GetEndParameter(1)), Math.Max(b0, b1));
                if (hi < lo - Tolerance) return SetComparisonResult.Disjoint;
                foreach (double t in hi - lo <= Tolerance ? new[] { lo } : new[] { lo, hi })
                    hits.Add(new IntersectionResult(a.Evaluate(t, false), t, b.ClosestRaw(a.Evaluate(t, false))));
                if (hi - lo <= Tolerance) return SetComparisonResult.Overlap;
                bool aInB = Math.Abs(lo - Math.Min(a.GetEndParameter(0), a.GetEndParameter(1))) <= Tolerance && Math.Abs(hi - Math.Max(a.GetEndParameter(0), a.GetEndParameter(1))) <= Tolerance;
                bool bInA = Math.Abs(lo - Math.Min(b0, b1)) <= Tolerance && Math.Abs(hi - Math.Max(b0, b1)) <= Tolerance;
                return aInB && bInA ? SetComparisonResult.Equal : aInB ? SetComparisonResult.Subset : bInA ? SetComparisonResult.Superset : SetComparisonResult.Overlap;
            }
            double s = (bb * e - d) / denom, u = (e - bb * d) / denom;
            XYZ p = a.Origin.Add(d1.Multiply(s)), q = b.Origin.Add(d2.Multiply(u));
            if (p.DistanceTo(q) <= Tolerance && a.InRange(ref s, Tolerance) && b.InRange(ref u, Tolerance))
                hits.Add(new IntersectionResult(p, s, u));
            return null;
        }

        /// <summary>A line against an arc or ellipse, in the conic's own frame.</summary>
        private static void LineConic(Line line, Curve conicCurve, IConic conic, List<IntersectionResult> hits, bool conicFirst)
        {
            XYZ n = conic.XDirection.CrossProduct(conic.YDirection).Normalize();
            XYZ o = line.Origin.Subtract(conic.Center), d = line.Direction;
            double oz = o.DotProduct(n), dz = d.DotProduct(n);
            double rx = conic.RadiusX, ry = conic.RadiusY;
            var candidates = new List<double>();
            if (Math.Abs(dz) > 1e-9)
                candidates.Add(-oz / dz);  // The line crosses the conic's plane once.
            else if (Math.Abs(oz) <= Tolerance)
            {
                double ox = o.DotProduct(conic.XDirection), oy = o.DotProduct(conic.YDirection);
                double dx = d.DotProduct(conic.XDirection), dy = d.DotProduct(conic.YDirection);
                double qa = dx * dx / (rx * rx) + dy * dy / (ry * ry);
                double qb = 2 * (ox * dx / (rx * rx) + oy * dy / (ry * ry));
                double qc = ox * ox / (rx * rx) + oy * oy / (ry * ry) - 1;
                double disc = qb * qb - 4 * qa * qc;
                if (disc >= 0)
                {
                    candidates.Add((-qb - Math.Sqrt(disc)) / (2 * qa));
                    candidates.Add((-qb + Math.Sqrt(disc)) / (2 * qa));
                }
                else candidates.Add(-qb / (2 * qa));  // Nearest approach: a hit only if it touches.
            }
            foreach (double s0 in candidates)
            {
                double s = s0;
                XYZ p = line.Origin.Add(d.Multiply(s));
                XYZ rel = p.Subtract(conic.Center);
                double x = rel.DotProduct(conic.XDirection) / rx, y = rel.DotProduct(conic.YDirection) / ry;
                if (Math.Abs(rel.DotProduct(n)) > Tolerance || Math.Abs(Math.Sqrt(x * x + y * y) - 1) * Math.Min(rx, ry) > Tolerance) continue;
                double t = Math.Atan2(y, x);
                if (!line.InRange(ref s, Tolerance) || !conicCurve.InRange(ref t, Tolerance / Math.Min(rx, ry))) continue;
                XYZ point = conicCurve.Evaluate(t, false);
                hits.Add(conicFirst ? new IntersectionResult(point, t, s) : new IntersectionResult(point, s, t));
            }
        }

        /// <summary>Other pairs: near approaches of the two polylines, refined by alternate projection.</summary>
        private static void Numeric(Curve a, Curve b, List<IntersectionResult> hits)
        {
            IList<XYZ> pa = Sample(a), pb = Sample(b);
            for (int i = 0; i + 1 < pa.Count; i++)
                for (int j = 0; j + 1 < pb.Count; j++)
                {
                    double reach = Math.Max(pa[i].DistanceTo(pa[i + 1]), pb[j].DistanceTo(pb[j + 1]));
                    if (pa[i].DistanceTo(pb[j]) > 2 * reach + Tolerance) continue;
                    XYZ p = pa[i];
                    double ta = 0, tb = 0;
                    for (int k = 0; k < 200; k++)
                    {
                        tb = b.ClosestRaw(p);
                        ta = a.ClosestRaw(b.Evaluate(tb, false));
                        XYZ next = a.Evaluate(ta, false);
                        if (next.DistanceTo(p) < 1e-12) break;
                        p = next;
                    }
                    if (p.DistanceTo(b.Evaluate(tb, false)) <= Tolerance) hits.Add(new IntersectionResult(p, ta, tb));
                }
        }

        private static IList<XYZ> Sample(Curve c)
        {
            if (c.IsBound) return Enumerable.Range(0, 181).Select(i => c.Evaluate(i / 180.0, true)).ToList();
            return c.Tessellate();
        }
    }

    /// <summary>How geometry is asked for (the stand-in gives the same geometry whatever is asked).</summary>
    public class Options
    {
        public Options() { }
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> items;
        internal GeometryElement(List<GeometryObject> items) { this.items = items; }
        public IEnumerator<GeometryObject> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class FaceArray : IEnumerable<Face>
    {
        private readonly List<Face> items = new List<Face>();
        internal FaceArray(IEnumerable<Face> faces) { items.AddRange(faces); }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        [IndexerName("Items")]
        public Face this[int index] => items[index];
        public Face get_Item(int index) => items[index];
        public IEnumerator<Face> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A flat face bounded by polygons (its loops, tessellated) in its plane.</summary>
    public class PlanarFace : Face
    {
        private readonly Plane plane;
        private readonly List<List<XYZ>> loops;

        internal PlanarFace(XYZ origin, XYZ normal, XYZ xVector, List<List<XYZ>> loops)
        {
            plane = new Plane(xVector, normal.CrossProduct(xVector), origin);
            this.loops = loops;
        }

        public XYZ Origin => plane.Origin;
        public XYZ FaceNormal => plane.Normal;
        public XYZ Normal => plane.Normal;
        public XYZ XVector => plane.XVec;
        public XYZ YVector => plane.YVec;

        /// <summary>Points where the curve crosses the face inside its loops.</summary>
        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            var parameters = new List<double>();
            if (curve is Line line)
            {
                double dn = line.Direction.DotProduct(Normal);
                if (Math.Abs(dn) < 1e-12)
                    return Math.Abs(plane.SignedDistance(line.Origin)) <= CurveIntersection.Tolerance ? SetComparisonResult.Subset : SetComparisonResult.Disjoint;
                double s = -plane.SignedDistance(line.Origin) / dn;
                if (line.InRange(ref s, CurveIntersection.Tolerance)) parameters.Add(s);
            }
            else
            {
                // Sign changes of the distance from the plane along the curve, then bisection.
                const int n = 720;
                double t0 = curve.GetEndParameter(0), t1 = curve.GetEndParameter(1);
                double prevT = t0, prev = plane.SignedDistance(curve.Evaluate(t0, false));
                if (Math.Abs(prev) <= CurveIntersection.Tolerance) parameters.Add(t0);
                for (int i = 1; i <= n; i++)
                {
                    double t = t0 + (t1 - t0) * i / n, value = plane.SignedDistance(curve.Evaluate(t, false));
                    if (Math.Abs(value) <= CurveIntersection.Tolerance) parameters.Add(t);
                    else if (prev * value < 0 && Math.Abs(prev) > CurveIntersection.Tolerance)
                    {
                        double lo = prevT, hi = t;
                        for (int k = 0; k < 80; k++)
                        {
                            double mid = (lo + hi) / 2;
                            if (plane.SignedDistance(curve.Evaluate(mid, false)) * prev > 0) lo = mid; else hi = mid;
                        }
                        parameters.Add((lo + hi) / 2);
                    }
                    prevT = t; prev = value;
                }
            }
            foreach (double t in parameters)
            {
                XYZ p = curve.Evaluate(t, false);
                if (Contains(p) && !results.Any(r => r.XYZPoint.IsAlmostEqualTo(p, CurveIntersection.Tolerance)))
                {
                    UV uv = plane.Project(p);
                    // In this stub, UVPoint holds the curve parameter as U and the face's plane U
                    // coordinate as V. In Revit, the UVPoint of a face intersection is the point's
                    // (u, v) on the face, so code that reads UVPoint.V here gets a different
                    // value.
                    results.Append(new IntersectionResult(p, t, uv.U));
                }
            }
            return results.Size > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }

        /// <summary>Whether a point of the plane lies inside the loops (even-odd) or on their edges.</summary>
        internal bool Contains(XYZ p)
        {
            UV q = plane.Project(p);
            bool inside = false;
            foreach (List<XYZ> loop in loops)
            {
                List<UV> poly = loop.Select(plane.Project).ToList();
                for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                {
                    if (OnSegment(q, poly[j], poly[i])) return true;
                    if ((poly[i].V > q.V) != (poly[j].V > q.V) &&
                        q.U < (poly[j].U - poly[i].U) * (q.V - poly[i].V) / (poly[j].V - poly[i].V) + poly[i].U)
                        inside = !inside;
                }
            }
            return inside;
        }

        private static bool OnSegment(UV p, UV a, UV b)
        {
            double abU = b.U - a.U, abV = b.V - a.V, len2 = abU * abU + abV * abV;
            double t = len2 < 1e-24 ? 0 : Math.Max(0, Math.Min(1, ((p.U - a.U) * abU + (p.V - a.V) * abV) / len2));
            double du = a.U + t * abU - p.U, dv = a.V + t * abV - p.V;
            return Math.Sqrt(du * du + dv * dv) <= CurveIntersection.Tolerance;
        }
    }
}
