/*
 * Builds a bent tube in a family document by sweeping a ring-shaped profile along a circular arc.
 * The ring is two concentric circles at the origin of the XY plane: the outer radius is
 * Diameter1/2 and the inner radius is one wall (m_faceThickness) smaller. The path is the arc
 * through CenterArcSp, CenterArcEp and CenterArcMp on a sketch plane through m_basePoint with
 * normal m_normal. The sweep is made only when the path radius exceeds the outer radius by more
 * than a small margin. Errors are logged in the inherited error fields.
 */
using System;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Autodesk.Revit.Exceptions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Creation;

namespace Welvidor.RevitCommonUtils
{
    #region QMDElbow
    public class QMDElbow : Welvidor.RevitCommonUtils.QMDBase
    {

        #region QMDElbow members
        private double m_radius1;
        private double m_diameter1;
        private double m_angle;
        private XYZ m_centerarcsp;
        private XYZ m_centerarcep;
        private XYZ m_centerarcmp;
        #endregion

        #region QMDElbow properties
        public double Radius1
        {
            set { m_radius1 = value; }
        }
        public double Diameter1
        {
            set { m_diameter1 = value; }
        }
        public double Angle
        {
            set { m_angle = value; }
        }
        public XYZ CenterArcSp
        {
            set { m_centerarcsp = value; }
        }
        public XYZ CenterArcEp
        {
            set { m_centerarcep = value; }
        }
        public XYZ CenterArcMp
        {
            set { m_centerarcmp = value; }
        }
        #endregion

        #region QMDElbow methods
        public void Elbow(Autodesk.Revit.ApplicationServices.Application m_revitApp, 
            Autodesk.Revit.DB.Document m_familyDocument)
        {  
            Autodesk.Revit.Creation.FamilyItemFactory FamilyCreator = null;

            XYZ operP1 = null;//OperatePoint1;
            Plane PreSetPlane = null;//SetPlane;
            Plane operP2 = null;//OperatePoint2;
            SketchPlane operSP = null;//OperateSketchPlane;
            CurveArrArray moudularCurveArrArray = null;
            CurveArray endCurveArray = null;
            CurveArray startCurveArray = null;
            CurveArray pathCurveArray = null;
            Arc circle1 = null;
            Profile myProfile = null;
            SweepProfile Spro = null;
            Arc M_R_Start_1 = null; Arc M_R_Start_2 = null; Arc C_R_Start_1 = null; Arc C_R_Start_2 = null;

            try
            {
                FamilyCreator = m_familyDocument.FamilyCreate;

                operP1 = new XYZ(0.0, 0.0, 1.0);
                // The profile circles are defined around the world origin in the XY plane.
                // NewSweep places the profile at the path start because of
                // ProfilePlaneLocation.Start.
                PreSetPlane = m_revitApp.Create.NewPlane(operP1, XYZ.Zero);

                operP2 = m_revitApp.Create.NewPlane(m_normal, m_basePoint);

                operSP = SketchPlane.Create(m_familyDocument, operP2);
                moudularCurveArrArray = new CurveArrArray();
                endCurveArray = new CurveArray();
                startCurveArray = new CurveArray();
                pathCurveArray = new CurveArray();


                myProfile = new Profile();
                //The first profile
                double offset_centerdia = m_diameter1 / 2.0 - m_faceThickness;
                // Each circle is built from two half arcs, 0 to π and π to 2π, which together
                // close one loop.
                M_R_Start_1 = Arc.Create(PreSetPlane, m_diameter1 / 2.0, 0, Math.PI);
                M_R_Start_2 = Arc.Create(PreSetPlane, m_diameter1 / 2.0, Math.PI, 2.0 * Math.PI);
                C_R_Start_1 = Arc.Create(PreSetPlane, offset_centerdia, 0, Math.PI);
                C_R_Start_2 = Arc.Create(PreSetPlane, offset_centerdia, Math.PI, 2.0 * Math.PI);
                // endCurveArray gets the outer loop and startCurveArray the inner one. Passing
                // both loops to NewCurveLoopsProfile yields a ring, so the sweep is hollow.
                endCurveArray.Append(M_R_Start_1);
                endCurveArray.Append(M_R_Start_2);
                startCurveArray.Append(C_R_Start_1);
                startCurveArray.Append(C_R_Start_2);
                moudularCurveArrArray.Append(endCurveArray);
                moudularCurveArrArray.Append(startCurveArray);
                Spro = m_revitApp.Create.NewCurveLoopsProfile(moudularCurveArrArray);
                //The second path
                circle1 = Arc.Create(m_centerarcsp, m_centerarcep, m_centerarcmp);
                pathCurveArray.Append(circle1);
                double c2 = circle1.Radius;
                // 0.001/0.3048 is 1 mm expressed in feet. For example, a Diameter1 of 0.5 ft needs
                // a bend radius above about 0.2533 ft. If the radius is not larger, no sweep is
                // made and no error is counted.
                if (c2 >(0.5 * m_diameter1 + 0.001/0.3048))
                {
                    Sweep T = FamilyCreator.NewSweep(true, pathCurveArray, operSP, Spro, 0, ProfilePlaneLocation.Start);
                }
            }
            catch (System.Exception ex)
            {
                // A failure is recorded but not rethrown, so callers must inspect m_errCount or
                // geomErr.
                m_errCount = m_errCount + 1;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDElbow/" + "Unexpected exceptions occur When Creating Elbow  : " + ex.ToString() + "\r\n";
            }



        }
        #endregion


        public QMDElbow()
        { }
    }
    #endregion
}
