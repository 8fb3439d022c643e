/*
 * Creates a flat four-cornered plate in a Revit family document from corner points set through
 * write-only properties. The sketch plane passes through Point2, with its normal taken from the
 * first three corners. The four corners are joined in order into a closed loop, and the extrusion
 * is shifted so the plate straddles that plane with thickness m_faceThickness. Exceptions are
 * caught and recorded in the inherited error fields instead of being rethrown.
 */
using System;
using System.Windows;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// The corner fields start null, so all four setters must be called before FourPFace.
    /// </summary>
    public class QMDFourPFace : QMDBase
    {
        XYZ m_point1 = null;
        XYZ m_point2 = null;
        XYZ m_point3 = null;
        XYZ m_point4 = null;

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
        public XYZ Point4
        {
            set { m_point4 = value; }
        }

        public void FourPFace( Autodesk.Revit.ApplicationServices.Application m_revitApp , Document m_familyDocument )

        {
            Plane geomPlane = null;
            CurveArrArray curveArray2 = null;
            CurveArray curveArray = null;
            Line line4class = null;
            Line boundCompo = null;
            Line boundCompo2 = null;
            Line boundCompo3 = null;
            SketchPlane skPlane = null;
            XYZ normalVector = null;
            XYZ normalVector1 = null;
            XYZ normalVector3 = null;
            XYZ pickedPoint = null;
            XYZ vectorPoint1 = null;
            XYZ vectorPoint2 = null;
            Extrusion myExtrusion = null;
            Autodesk.Revit.Creation.FamilyItemFactory famFactory = null;
            Exception error = null;
            try
            {
                famFactory = m_familyDocument.FamilyCreate;

                normalVector = new XYZ();
                normalVector1 = new XYZ();
                pickedPoint = new XYZ();
                pickedPoint = m_point2;
                vectorPoint1 = new XYZ();
                vectorPoint1 = m_point1.Subtract( m_point2 );
                normalVector3 = new XYZ();
                normalVector3 = m_point3.Subtract( m_point2 );
                // The normal is (Point1 − Point2) × (Point3 − Point2), so the first three corners
                // must not be collinear. Point4 must lie in the same plane, because the whole loop
                // is sketched on it.
                normalVector = vectorPoint1.CrossProduct( normalVector3 );
                normalVector = normalVector.Normalize();

                vectorPoint2 = new XYZ();
                vectorPoint2 = m_point4.Subtract( m_point2 );
                normalVector1 = vectorPoint2.CrossProduct( normalVector3 );
                normalVector1.Normalize();
                
                geomPlane = m_revitApp.Create.NewPlane( normalVector , pickedPoint );
                skPlane = SketchPlane.Create( m_familyDocument , geomPlane );
                curveArray2 = new CurveArrArray();
                curveArray = new CurveArray();

                // Edges run 1→2→3→4→1, so the corners must be given in order around the outline.
                boundCompo = Line.CreateBound( m_point1 , m_point2 );
                boundCompo2 = Line.CreateBound( m_point2 , m_point3 );
                boundCompo3 = Line.CreateBound( m_point3 , m_point4 );
                line4class = Line.CreateBound( m_point4 , m_point1 );
                curveArray.Append( boundCompo );
                curveArray.Append( boundCompo2 );
                curveArray.Append( boundCompo3 );
                curveArray.Append( line4class );
                curveArray2.Append( curveArray );

                // The depth passed here is overridden straight away. Offsets of −t/2 and +t/2
                // center the solid on the sketch plane: a face thickness of 0.2 gives a plate from
                // −0.1 to +0.1 along the normal.
                myExtrusion = famFactory.NewExtrusion( true , curveArray2 , skPlane , 0.01 );
                myExtrusion.StartOffset = -m_faceThickness / 2;
                myExtrusion.EndOffset = m_faceThickness / 2;
            }
            catch( Exception error1 )
            {
                // The failure increments m_errCount, sets geomErr and appends the exception text
                // to m_errorInfo; the exception is not rethrown.
                error = error1;
                m_errCount++;
                geomErr = 1;
               m_errorInfo += "QMDFourPFace/Unexpected exceptions occur When Creating FourPFace : "+error.ToString() + "\r\n";
            }
        }
    }
}
