using System;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils.Utility;

namespace Welvidor.SymbolUtils.Geometry
{
    /// <summary>
    /// Collects the plain 2D curves of a symbol. Points, radii and offsets come in millimetres and
    /// the curves are kept in feet; a curve that cannot be built is counted in errCount and
    /// described in errInfo instead of being thrown.
    /// </summary>
    class CBase2D
    {
        private CurveArray m_curves;
        private int m_errCount;
        private string m_errorInfo;

        public CBase2D()
        {
            m_curves = new CurveArray();
        }

        public CurveArray curves
        {
            get { return m_curves; }
        }

        public int errCount
        {
            get { return m_errCount; }
        }

        public string errInfo
        {
            get { return m_errorInfo; }
        }

        /// <summary>
        /// Straight line between two points; two equal points give no line.
        /// </summary>
        public bool newLine(XYZ endPoint0, XYZ endPoint1)
        {
            try
            {
                XYZ p0 = CUnit.mmTofeetXYZ(endPoint0);
                XYZ p1 = CUnit.mmTofeetXYZ(endPoint1);
                if (p0.IsAlmostEqualTo(p1))
                {
                    return addError("Line", "the end points coincide");
                }
                m_curves.Append(Line.CreateBound(p0, p1));
                return true;
            }
            catch (Exception ex)
            {
                return addError("Line", ex.Message);
            }
        }

        /// <summary>
        /// Arc about centerPoint from startAngle to endAngle (radians, measured from xAxis towards
        /// yAxis).
        /// </summary>
        public bool newArc(XYZ centerPoint, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            Arc arc = null;
            return newArc(centerPoint, radius, startAngle, endAngle, xAxis, yAxis, ref arc);
        }

        /// <summary>
        /// Same as the plain overload, and hands the arc it added (in feet) back through arc.
        /// </summary>
        public bool newArc(XYZ centerPoint, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis, ref Arc arc)
        {
            try
            {
                arc = Arc.Create(CUnit.mmTofeetXYZ(centerPoint), CUnit.mmTofeet(radius), startAngle, endAngle,
                    xAxis.Normalize(), yAxis.Normalize());
                m_curves.Append(arc);
                return true;
            }
            catch (Exception ex)
            {
                arc = null;
                return addError("Arc", ex.Message);
            }
        }

        /// <summary>
        /// Arc from endPoint0 to endPoint1 through pointOnArc.
        /// </summary>
        public bool newArc(XYZ endPoint0, XYZ endPoint1, XYZ pointOnArc)
        {
            try
            {
                m_curves.Append(Arc.Create(CUnit.mmTofeetXYZ(endPoint0), CUnit.mmTofeetXYZ(endPoint1), CUnit.mmTofeetXYZ(pointOnArc)));
                return true;
            }
            catch (Exception ex)
            {
                return addError("Arc", ex.Message);
            }
        }

        /// <summary>
        /// Full circle as one closed arc in the XY plane.
        /// </summary>
        public bool newCircle(XYZ centerPoint, double radius)
        {
            return newArc(centerPoint, radius, 0.0, 2.0 * Math.PI, XYZ.BasisX, XYZ.BasisY);
        }

        /// <summary>
        /// Full circle as two half arcs, the form a closed curve loop accepts.
        /// </summary>
        public bool newTwoArcCircle(XYZ centerPoint, double radius)
        {
            return newArc(centerPoint, radius, 0.0, Math.PI, XYZ.BasisX, XYZ.BasisY) &
                newArc(centerPoint, radius, Math.PI, 2.0 * Math.PI, XYZ.BasisX, XYZ.BasisY);
        }

        private bool addError(string curveKind, string message)
        {
            m_errCount++;
            m_errorInfo += "CBase2D/ Creating " + curveKind + " : " + message + "\r\n";
            return false;
        }
    }
}
