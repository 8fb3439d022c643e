/*
 * Creates a prism with a regular polygon cross-section in a Revit family document. Corners are
 * placed on a circle of half m_diameter1 around m_basePoint, in the plane normal to m_normal. They
 * are joined in order into a closed loop and extruded m_height along the plane normal. All inputs
 * come from write-only properties set before Nut runs. Failures are recorded in the inherited
 * error fields, not rethrown.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;

namespace Welvidor.RevitCommonUtils
{
    public class QMDNut : QMDBase
    {
        double m_diameter1 = 0;
        int m_nmbOfCorners = 0;
        double m_height = 0;

        public double Diameter1
        {
            set { m_diameter1 = value; }
        }

        //------------------------------------------------------------------------------------------
        public int NmbOfCorners
        {
            set { m_nmbOfCorners = value; }
        }

        //------------------------------------------------------------------------------------------
        public double Heigth
        {
            set { m_height = value; }
        }

        //------------------------------------------------------------------------------------------
        public XYZ BasePoint
        {
            // This setter and the next one write inherited fields, which fix the sketch plane's
            // origin and normal.
            set { m_basePoint = value; }
        }

        //------------------------------------------------------------------------------------------
        public XYZ Normal
        {
            set { m_normal = value; }
        }

        //------------------------------------------------------------------------------------------
        public void Nut( Autodesk.Revit.ApplicationServices.Application m_revitApp , Autodesk.Revit.DB.Document m_familyDocument )
        {
            FamilyItemFactory famFactory = null;
            Plane geomPlane = null;
            CurveArrArray curveArray = null;
            CurveArray curveArray2 = null;
            List<XYZ> cornerList = null;
            Arc arc = null;
            XYZ cornerPoint = null;
            Line boundComponent = null;
            SketchPlane skPlane = null;
            Extrusion nut = null;
            Exception error = null;

            try
            {
                famFactory = m_familyDocument.FamilyCreate;
                geomPlane = m_revitApp.Create.NewPlane( m_normal , m_basePoint );
                skPlane = SketchPlane.Create( m_familyDocument , geomPlane );
                curveArray = new CurveArrArray();
                curveArray2 = new CurveArray();

                double radius = m_diameter1 / 2;
                
                //Fill cornerlist with points.
                cornerList = new List<XYZ>();

                // With m_nmbOfCorners zero or negative, no corners are made and an empty loop is
                // passed to the extrusion.
                for ( int i = 0 ; i < m_nmbOfCorners ; i++ )
                {
                    if ( i == 0 )
                    {
                        // Corner 0 lies on the plane's XVec at the radius, the same point an arc
                        // starting at angle zero would give.
                        cornerPoint = geomPlane.Origin.Add( geomPlane.XVec.Multiply( radius ) );
                    }
                    else
                    {
                        // Only the arc's start point is read, at angle i·2π/n from the plane's
                        // XVec. Example: n = 6 and diameter 20 give corners 10 from the center,
                        // every 60°, so corner 1 sits at π/3.
                        arc = Arc.Create(geomPlane , radius , i * 2 * Math.PI /(double)m_nmbOfCorners , i * 3 * Math.PI /(double)m_nmbOfCorners);
                        cornerPoint = arc.GetEndPoint( 0 );
                    }
                    cornerList.Add( cornerPoint );
                    
                }

                for ( int i = 0 ; i < cornerList.Count ; i++ )
                {
                    // The last edge runs from the final corner back to corner 0, closing the
                    // polygon.
                    if ( i < ( cornerList.Count - 1 ) )
                        boundComponent = Line.CreateBound( cornerList[i] , cornerList[i + 1] );
                    else
                        boundComponent = Line.CreateBound( cornerList[i] , cornerList[0] );

                    curveArray2.Append( boundComponent );
                }

                curveArray.Append( curveArray2 );

                // Solid extrusion, m_height deep, from the base plane along its normal.
                nut = famFactory.NewExtrusion( true , curveArray , skPlane , m_height );
            }
            catch ( Exception error1 )
            {
                // Logged in the inherited error fields; the exception is not rethrown.
                error = error1;
                m_errCount++;
                geomErr = 1;
                m_errorInfo += "QMDNut/Unexpected exceptions occur When Creating Nut : "+error.ToString() + "\r\n";
            }
        }
    }
}
