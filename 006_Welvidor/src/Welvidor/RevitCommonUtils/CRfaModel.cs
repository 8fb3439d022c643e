using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// A reference plane (by its numeric name) that a profile point is dimensioned or aligned to.
    /// </summary>
    public class CRfaReference
    {
        private int m_referenceId;

        public CRfaReference(int referenceId)
        {
            m_referenceId = referenceId;
        }

        public int referenceId
        {
            get { return m_referenceId; }
        }
    }

    /// <summary>
    /// A profile point in feet with the reference planes it is locked to. For the third point of
    /// an arc, cuveType tells how the arc is dimensioned (1 by radius, 2 by height) and
    /// variableName names the family parameter that drives it.
    /// </summary>
    public class CRfaProfilePoint
    {
        private List<CRfaReference> m_rfaDimensions;
        private XYZ m_rfaPoint;
        private int m_cuveType;
        private string m_variableName;

        public CRfaProfilePoint(List<CRfaReference> rfaDimensions, XYZ rfaPoint, int cuveType, string variableName)
        {
            m_rfaDimensions = rfaDimensions ?? new List<CRfaReference>();
            m_rfaPoint = rfaPoint;
            m_cuveType = cuveType;
            m_variableName = variableName;
        }

        public List<CRfaReference> rfaDimensions
        {
            get { return m_rfaDimensions; }
        }

        public XYZ rfaPoint
        {
            get { return m_rfaPoint; }
        }

        public int cuveType
        {
            get { return m_cuveType; }
        }

        public string variableName
        {
            get { return m_variableName; }
        }
    }

    /// <summary>
    /// A profile curve: its Revit curve, its end points with their references, the reference plane
    /// it lies on (0 for none) and its neighbours in the loop (with the end of the neighbour that
    /// meets this curve's start or end).
    /// </summary>
    public abstract class CRfaCurve
    {
        protected Curve m_rfaCurve;
        protected CRfaProfilePoint m_endPoint0;
        protected CRfaProfilePoint m_endPoint1;
        private int m_referenceId;

        public Curve rfaCurve
        {
            get { return m_rfaCurve; }
        }

        public bool isCyclic
        {
            get { return m_rfaCurve.IsCyclic; }
        }

        public CRfaCurve neighbourP0 { get; set; }
        public int neighbourP0Index { get; set; }
        public CRfaCurve neighbourP1 { get; set; }
        public int neighbourP1Index { get; set; }

        public CRfaProfilePoint getEndPoint(int index)
        {
            return index == 0 ? m_endPoint0 : m_endPoint1;
        }

        public int getReferenceId()
        {
            return m_referenceId;
        }

        public void setReferenceId(int referenceId)
        {
            m_referenceId = referenceId;
        }

        /// <summary>
        /// True when curve (a curve of a Revit sketch) is this curve: same kind, same ends in
        /// either direction and the same middle point.
        /// </summary>
        public virtual bool isEqual(Curve curve)
        {
            if (curve == null || curve.GetType() != m_rfaCurve.GetType())
            {
                return false;
            }
            XYZ p0 = m_rfaCurve.GetEndPoint(0);
            XYZ p1 = m_rfaCurve.GetEndPoint(1);
            bool sameEnds = (p0.IsAlmostEqualTo(curve.GetEndPoint(0)) && p1.IsAlmostEqualTo(curve.GetEndPoint(1))) ||
                (p0.IsAlmostEqualTo(curve.GetEndPoint(1)) && p1.IsAlmostEqualTo(curve.GetEndPoint(0)));
            return sameEnds && m_rfaCurve.Evaluate(0.5, true).IsAlmostEqualTo(curve.Evaluate(0.5, true));
        }
    }

    public class CRfaLine : CRfaCurve
    {
        public CRfaLine(CRfaProfilePoint endPoint0, CRfaProfilePoint endPoint1)
        {
            m_endPoint0 = endPoint0;
            m_endPoint1 = endPoint1;
            m_rfaCurve = Line.CreateBound(endPoint0.rfaPoint, endPoint1.rfaPoint);
        }
    }

    public class CRfaArc : CRfaCurve
    {
        private CRfaProfilePoint m_pointOnArc;

        public CRfaArc(CRfaProfilePoint endPoint0, CRfaProfilePoint endPoint1, CRfaProfilePoint pointOnArc)
        {
            m_endPoint0 = endPoint0;
            m_endPoint1 = endPoint1;
            m_pointOnArc = pointOnArc;
            m_rfaCurve = Arc.Create(endPoint0.rfaPoint, endPoint1.rfaPoint, pointOnArc.rfaPoint);
        }

        public CRfaProfilePoint pointOnArc
        {
            get { return m_pointOnArc; }
        }
    }

    /// <summary>
    /// A full circle on a plane; its centre point carries the references. A sketch may hold it as
    /// one closed arc or as two half arcs: either matches by centre and radius.
    /// </summary>
    public class CRfaCircle : CRfaCurve
    {
        private CRfaProfilePoint m_center;
        private double m_radius;
        private bool m_isByDiameter;
        private int m_profileType;

        public CRfaCircle(Plane plane, CRfaProfilePoint center, double radius, bool isByDiameter, int profileType)
        {
            m_center = center;
            m_radius = radius;
            m_isByDiameter = isByDiameter;
            m_profileType = profileType;
            m_endPoint0 = center;
            m_endPoint1 = center;
            m_rfaCurve = Arc.Create(center.rfaPoint, radius, 0.0, 2.0 * Math.PI, plane.XVec, plane.YVec);
        }

        public CRfaProfilePoint center
        {
            get { return m_center; }
        }

        public double radius
        {
            get { return m_radius; }
        }

        public bool isByDiameter
        {
            get { return m_isByDiameter; }
        }

        public int profileType
        {
            get { return m_profileType; }
        }

        public override bool isEqual(Curve curve)
        {
            Arc arc = curve as Arc;
            return arc != null && arc.Center.IsAlmostEqualTo(m_center.rfaPoint) && Math.Abs(arc.Radius - m_radius) < 1e-6;
        }
    }

    /// <summary>
    /// A Revit sketch with the profile loops it was drawn from.
    /// </summary>
    public class CRfaSketch
    {
        private Sketch m_rfaSketch;
        private List<List<CRfaCurve>> m_curveLstList;
        private int m_curveLoopType;
        private bool m_isRotatable;
        private int m_qmdSktPlnId;

        public CRfaSketch(Sketch rfaSketch, List<List<CRfaCurve>> curveLstList, int curveLoopType, bool isRotatable, int qmdSktPlnId)
        {
            m_rfaSketch = rfaSketch;
            m_curveLstList = curveLstList;
            m_curveLoopType = curveLoopType;
            m_isRotatable = isRotatable;
            m_qmdSktPlnId = qmdSktPlnId;
        }

        public Sketch rfaSketch
        {
            get { return m_rfaSketch; }
        }

        public List<List<CRfaCurve>> curveLstList
        {
            get { return m_curveLstList; }
        }

        public int curveLoopType
        {
            get { return m_curveLoopType; }
        }

        public bool isRotatable
        {
            get { return m_isRotatable; }
        }

        public int qmdSktPlnId
        {
            get { return m_qmdSktPlnId; }
        }

        public CurveArrArray profile
        {
            get { return m_rfaSketch.Profile; }
        }

        public XYZ normal
        {
            get { return m_rfaSketch.SketchPlane.GetPlane().Normal; }
        }
    }

    /// <summary>
    /// A QMD profile as Revit curves (feet) with the origin and normal of its plane.
    /// </summary>
    public class CRfaProfile
    {
        private XYZ m_origin;
        private XYZ m_normal;
        private CurveArrArray m_profileByList;

        public CRfaProfile(XYZ origin, XYZ normal, CurveArrArray profileByList)
        {
            m_origin = origin;
            m_normal = normal;
            m_profileByList = profileByList;
        }

        public XYZ origin
        {
            get { return m_origin; }
        }

        public XYZ normal
        {
            get { return m_normal; }
        }

        public CurveArrArray profileByList
        {
            get { return m_profileByList; }
        }
    }

    /// <summary>
    /// A QMD sweep path as Revit curves (feet).
    /// </summary>
    public class CRfaSweepPath
    {
        private CurveArray m_curveArr;

        public CRfaSweepPath(CurveArray curveArr)
        {
            m_curveArr = curveArr;
        }

        public CurveArray curveArr
        {
            get { return m_curveArr; }
        }
    }

    /// <summary>
    /// The views of a family document, looked up by the direction they look in.
    /// </summary>
    public class CRfaView
    {
        private List<View> m_views = new List<View>();

        public CRfaView(Document familyDoc)
        {
            foreach (Element element in new FilteredElementCollector(familyDoc).OfClass(typeof(View)))
            {
                m_views.Add((View)element);
            }
        }

        /// <summary>
        /// The first view looking along normal (either way); null when there is none.
        /// </summary>
        public View getView(XYZ normal)
        {
            foreach (View view in m_views)
            {
                if (view.ViewDirection != null && view.ViewDirection.CrossProduct(normal).IsZeroLength())
                {
                    return view;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The reference planes of a family document, looked up by name.
    /// </summary>
    public class CRfaRefrencePlane
    {
        private Document m_familyDoc;

        public CRfaRefrencePlane(Document familyDoc)
        {
            m_familyDoc = familyDoc;
        }

        public ReferencePlane getRefrencePlane(string name)
        {
            return CQmdToRfaUtils.getRefPlane(name, m_familyDoc);
        }
    }
}
