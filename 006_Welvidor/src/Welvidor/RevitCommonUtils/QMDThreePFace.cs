/*
 * Creates a thin triangular plate in a Revit family document from three points set through
 * write-only properties. The points define both the sketch plane, which passes through Point2 with
 * normal (Point1 − Point2) × (Point3 − Point2), and the closed three-edge loop that is extruded.
 * The extrusion offsets are then set so the plate is m_faceThickness thick and centered on that
 * plane. Exceptions are caught and logged to the inherited error fields instead of being rethrown.
 */
using System;
using System.Windows;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public class QMDThreePFace : QMDBase
    {
        XYZ m_point1 = null;
        XYZ m_point2 = null;
        XYZ m_point3 = null;

        public XYZ Point1
        {
            set { m_point1 = value; }
        }

        //------------------------------------------------------------------------------------------
        public XYZ Point2
        {
            set { m_point2 = value; }
        }

        //------------------------------------------------------------------------------------------
        public XYZ Point3
        {
            set { m_point3 = value; }
        }

        //------------------------------------------------------------------------------------------
        public void ThreePFace( Autodesk.Revit.ApplicationServices.Application m_revitApp , Document m_familyDocument )
        {
            Plane geomPlane = null;
            CurveArrArray curveArray2 = null;
            CurveArray curveArray = null;
            Line line3class = null;
            Line boundCompo = null;
            Line boundCompo2 = null;
            SketchPlane skPlane = null;
            XYZ normalVector = null;
            XYZ normalVector3 = null;
            XYZ pickedPoint = null;
            XYZ vectorPoint1 = null;
            Extrusion myExtrusion = null;
            Autodesk.Revit.Creation.FamilyItemFactory famFactory = null;
            Exception error = null;

            try
            {
                famFactory = m_familyDocument.FamilyCreate;

                normalVector = new XYZ();
                pickedPoint = new XYZ();

                pickedPoint = m_point2;
                vectorPoint1 = new XYZ();
                vectorPoint1 = m_point1.Subtract( m_point2 );
                normalVector3 = new XYZ();
                normalVector3 = m_point3.Subtract( m_point2 );
                
                // Collinear points give a zero cross product, which leaves no valid plane normal.
                normalVector = vectorPoint1.CrossProduct( normalVector3 );
                normalVector = normalVector.Normalize();
                geomPlane = m_revitApp.Create.NewPlane( normalVector , pickedPoint );
                skPlane = SketchPlane.Create( m_familyDocument , geomPlane );
                curveArray2 = new CurveArrArray();
                curveArray = new CurveArray();

                // Edges 1→2→3→1 close the triangle on the plane the same points define, so the
                // loop always lies in its sketch plane.
                boundCompo = Line.CreateBound( m_point1 , m_point2 );
                boundCompo2 = Line.CreateBound( m_point2 , m_point3 );
                line3class = Line.CreateBound( m_point3 , m_point1 );
                curveArray.Append( boundCompo );
                curveArray.Append( boundCompo2 );
                curveArray.Append( line3class );
                curveArray2.Append( curveArray );

                // The 0.01 depth is replaced by the offsets that follow, which center a plate of
                // thickness m_faceThickness on the sketch plane.
                myExtrusion = famFactory.NewExtrusion( true , curveArray2 , skPlane , 0.01 );

                myExtrusion.StartOffset = -m_faceThickness / 2;
                myExtrusion.EndOffset = m_faceThickness / 2;
            }

            catch (Exception error1 )
            {
                // The failure is counted, flagged in geomErr and appended to m_errorInfo; the
                // exception is not rethrown.
                error = error1;
                m_errCount++;
                geomErr = 1;
                m_errorInfo += "QMDThreePFace/Unexpected exceptions occur When Creating ThreePFace : "+error.ToString() + "\r\n";
            }

        }
    }
}
