using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Common data of the QMD primitive builders (QMDBox, QMDBall, the face classes...): the plane
    /// the primitive is drawn on (normal and base point, in feet) and the thickness given to flat
    /// faces. A builder that fails adds one to the error count, sets the geometry error flag to 1
    /// and appends its exception text to the error information.
    /// </summary>
    public class QMDBase
    {
        protected XYZ m_normal;
        protected XYZ m_basePoint;
        protected double m_faceThickness;
        protected int m_errCount;
        protected string m_errorInfo;
        protected int geomErr;

        public XYZ Normal
        {
            set { m_normal = value; }
        }

        public XYZ BasePoint
        {
            set { m_basePoint = value; }
        }

        public double FaceThickness
        {
            set { m_faceThickness = value; }
        }

        public int ErrCount
        {
            get { return m_errCount; }
        }

        public string ErrorInfo
        {
            get { return m_errorInfo; }
        }

        public int GeomErr
        {
            get { return geomErr; }
        }
    }

    /// <summary>
    /// Length conversion of the QMD builders: QMD lengths are millimetres, Revit's are feet.
    /// </summary>
    public class Unit
    {
        public double mmTofeet(double mm)
        {
            return mm / 304.8;
        }
    }

    /// <summary>
    /// Profiles of the QMD builders.
    /// </summary>
    public class Profile
    {
        /// <summary>
        /// A circle of the given radius about the plane's origin, as two half arcs (the form a
        /// closed profile loop takes).
        /// </summary>
        public CurveArray CircularProfile(Autodesk.Revit.ApplicationServices.Application revitApp, Plane plane, double radius)
        {
            CurveArray circle = new CurveArray();
            circle.Append(Arc.Create(plane, radius, 0.0, Math.PI));
            circle.Append(Arc.Create(plane, radius, Math.PI, 2.0 * Math.PI));
            return circle;
        }
    }
}
