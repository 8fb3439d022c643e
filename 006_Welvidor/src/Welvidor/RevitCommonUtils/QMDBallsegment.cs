/*
 * Builds ball-segment shell geometry in a Revit family document. The caller supplies values
 * through write-only properties and the inherited base point, normal and face thickness. Each
 * build method draws a closed planar profile on a sketch plane and revolves it a full turn around
 * a line through m_basePoint parallel to m_dirVector. Ballsegment and Ballsegment2 also revolve an
 * inner profile as a void and combine it with the outer solid. Nothing is read back or checked, so
 * every value a method uses must be set before it runs. Failures are not rethrown: they are
 * counted in m_errCount, flagged in geomErr and appended to m_errorInfo.
 */
using System;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Fields start at zero or null and keep whatever the last setter wrote, so an instance can be
    /// reconfigured and reused. Ballsegment overwrites the inherited m_normal, though. A later
    /// Ballsegment2 or Ballsegment3 on the same instance sees that changed value unless m_normal is
    /// set again.
    /// </summary>
    public class QMDBallsegment : QMDBase
    {
        /// <summary>
        /// Distance from the axis of the outer profile point at the base end, in all three build
        /// methods.
        /// </summary>
        double m_radius1 = 0;
        /// <summary>
        /// Far-end radius. Ballsegment uses it to move the ellipse center off the axis.
        /// Ballsegment2 treats zero as a profile that closes on the axis. Ballsegment3 offsets
        /// endPoint2 from the axis by it.
        /// </summary>
        double m_radius2 = 0;
        /// <summary>
        /// Axial length of the segment, measured from m_basePoint.
        /// </summary>
        double m_segmentLength = 0;
        /// <summary>
        /// Axis direction. Distances along it are lengths multiplied by its magnitude, so a unit
        /// vector gives true lengths.
        /// </summary>
        XYZ m_dirVector = null;
        /// <summary>
        /// Sphere radius that Ballsegment2 and Ballsegment3 use to place the middle point of the
        /// outer arc; Ballsegment does not read it.
        /// </summary>
        double m_ballRadius = 0;
        /// <summary>
        /// Read only by Ballsegment2, where it moves the cut of the sphere relative to the middle
        /// of the segment.
        /// </summary>
        double m_fullSegLength = 0;

        //------------------------------------------------------------------------------------------
        public double Radius1
        {
            // Like the other setters in this class, this one only stores the value; the build
            // methods are its only readers.
            set { m_radius1 = value; }
        }

        //------------------------------------------------------------------------------------------
        public double Radius2
        {
            set { m_radius2 = value; }
        }

        //------------------------------------------------------------------------------------------
        public double SegmentLength
        {
            set { m_segmentLength = value; }
        }

        //------------------------------------------------------------------------------------------
        public XYZ DirVector
        {
            set { m_dirVector = value; }
        }

        //------------------------------------------------------------------------------------------
        public double BallRadius
        {
            set { m_ballRadius = value; }
        }

        //------------------------------------------------------------------------------------------
        public double FullSegLength
        {
            set { m_fullSegLength = value; }
        }


        //------------------------------------------------------------------------------------------
        public void Ballsegment( Autodesk.Revit.ApplicationServices.Application m_revitApp , Autodesk.Revit.DB.Document m_familyDocument )
        {
            // Ballsegment forms outer and inner quarter-ellipse sectors in a plane containing the
            // axis. It revolves the outer one as a solid and the inner one as a void, then
            // combines the two.
            FamilyItemFactory famFactory = null;
            Plane geomPlane = null;
            CurveArrArray curveArrArray = null;
            CurveArray curveArray = null;
            CurveArrArray curveArrArray2 = null;
            CurveArray curveArray2 = null;
            XYZ endPoint1 = null;
            XYZ endPoint2 = null;
            XYZ endPoint3 = null;
            XYZ endPoint4 = null;
            Arc normalArc = null;
            XYZ dline1PointA = null;
            XYZ cylDirVector = null;
            SketchPlane skPlane = null;
            SketchPlane origskPlane = null;
            XYZ arcPoint = null;
            Line boundComponent1 = null;
            Line boundComponent2 = null;
            Line boundComponent3 = null;
            Line line3class = null;
            XYZ line3XYZ = null;
            XYZ lastPoint = null;
            Ellipse growthEllipse1 = null;
            Ellipse growthEllipse2 = null;
            Revolution rev1 = null;
            Revolution rev2 = null;
            Element elem1 = null;
            Element elem2 = null;
            CombinableElementArray combElmArray = null;
            CombinableElement combElm1 = null;
            CombinableElement combElm2 = null;
            Exception error = null;

            try
            {
                famFactory = m_familyDocument.FamilyCreate;
                // The axis direction replaces the inherited normal. It is negated further down,
                // and that change stays on the instance after this method returns.
                m_normal = m_dirVector;
                geomPlane = m_revitApp.Create.NewPlane( m_normal , m_basePoint );
                origskPlane = SketchPlane.Create( m_familyDocument , geomPlane );
                // This quarter arc is only a way to get a unit vector perpendicular to the axis:
                // its start point, at angle zero on the plane, minus its center gives that
                // direction.
                normalArc = Arc.Create( geomPlane , m_radius1 , 0 , Math.PI / 2 );
                arcPoint = new XYZ();
                arcPoint = normalArc.GetEndPoint( 0 );
                dline1PointA = new XYZ();
                dline1PointA = arcPoint.Subtract( normalArc.Center );

                dline1PointA = dline1PointA.Normalize();
                cylDirVector = new XYZ();
                // Completes a right-handed frame with m_normal and dline1PointA. The profile
                // sketch plane uses this vector as its normal, so the profile lies in the plane
                // spanned by the axis and dline1PointA.
                cylDirVector = m_normal.CrossProduct( dline1PointA );
                cylDirVector = cylDirVector.Normalize();
                // From here on m_normal points against m_dirVector. The ellipse's zero-parameter
                // end and the revolution axis therefore extend from the base point opposite to
                // m_dirVector.
                m_normal = m_normal.Negate();
                Plane geomPlane2 = m_revitApp.Create.NewPlane( cylDirVector , m_basePoint );

                skPlane = SketchPlane.Create( m_familyDocument , geomPlane2 );
                XYZ firstPoint = new XYZ(); ;
                firstPoint = cylDirVector.Multiply( m_radius1 );
                XYZ innerFirstPoint = new XYZ();
                innerFirstPoint = cylDirVector.Multiply( m_radius1 - m_faceThickness );
                XYZ spheCenter = new XYZ();
                spheCenter = m_basePoint;
                // spheCenter sits m_radius2 off the axis. The outer ellipse's other end then lands
                // m_radius1 off it. For example, radius1 10 and radius2 4 put the center 4 from
                // the axis and that end point 10 from it.
                spheCenter = spheCenter.Add( dline1PointA.Multiply( m_radius2 ) );

                lastPoint = new XYZ();
                lastPoint = m_normal.Multiply( m_segmentLength );
                lastPoint = lastPoint.Add( spheCenter );
                XYZ innerLastPoint = new XYZ();
                innerLastPoint = cylDirVector.Multiply( m_radius2 - m_faceThickness );
                innerLastPoint = innerLastPoint.Add( spheCenter );
                // Quarter ellipse from spheCenter plus m_segmentLength along m_normal (parameter
                // 0) to spheCenter plus radius1 − radius2 along dline1PointA (parameter π/2). The
                // inner ellipse shrinks both semi-axes by m_faceThickness, so the thickness must
                // be smaller than both for it to have positive semi-axes. Example: segment 6,
                // radii 10 and 4, thickness 1 give outer semi-axes 6 and 6 and inner ones 5 and 5.
                growthEllipse1 = Ellipse.Create( spheCenter , m_segmentLength , m_radius1 - m_radius2 , m_normal , dline1PointA , 0 , Math.PI / 2 );
                growthEllipse2 = Ellipse.Create( spheCenter , m_segmentLength - m_faceThickness , m_radius1 - m_radius2 - m_faceThickness , m_normal , dline1PointA , 0 , Math.PI / 2 );
                curveArrArray = new CurveArrArray();
                curveArray = new CurveArray();
                curveArrArray2 = new CurveArrArray();
                curveArray2 = new CurveArray();

                endPoint1 = new XYZ();
                endPoint2 = new XYZ();
                endPoint3 = new XYZ();
                endPoint4 = new XYZ();

                endPoint1 = growthEllipse1.GetEndPoint( 0 );
                endPoint2 = growthEllipse1.GetEndPoint( 1 );
                endPoint3 = growthEllipse2.GetEndPoint( 0 );
                endPoint4 = growthEllipse2.GetEndPoint( 1 );

                // Straight edges from both ellipse ends back to spheCenter close each quarter
                // ellipse into a sector-shaped loop.
                boundComponent1 = Line.CreateBound( endPoint1 , spheCenter );
                boundComponent2 = Line.CreateBound( endPoint2 , spheCenter );
                boundComponent3 = Line.CreateBound( endPoint3 , spheCenter );
                line3class = Line.CreateBound( endPoint4 , spheCenter );
                line3XYZ = new XYZ();
                line3XYZ = m_basePoint;
                line3XYZ = line3XYZ.Add( m_normal.Multiply( m_segmentLength ) );
                // Revolution axis: starts at m_basePoint and runs m_segmentLength along the
                // negated normal, that is, opposite to m_dirVector.
                Line line3 = Line.CreateBound( m_basePoint , line3XYZ );
                curveArray.Append( growthEllipse1 );
                curveArray.Append( boundComponent1 );
                curveArray.Append( boundComponent2 );
                curveArray2.Append( growthEllipse2 );
                curveArray2.Append( boundComponent3 );
                curveArray2.Append( line3class );
                curveArrArray.Append( curveArray );
                curveArrArray2.Append( curveArray2 );
                // The first argument makes the outer loop a solid and, in the next call, the inner
                // loop a void. Both are revolved a full 2π around the same axis on the profile
                // sketch plane.
                rev1 = famFactory.NewRevolution( true , curveArrArray , skPlane , line3 , 0 , 2 * Math.PI );

                rev2 = famFactory.NewRevolution( false , curveArrArray2 , skPlane , line3 , 0 , 2 * Math.PI );

                elem1 = m_familyDocument.GetElement( rev1.Id );
                elem2 = m_familyDocument.GetElement( rev2.Id );
                combElmArray = new CombinableElementArray();
                // Both revolutions are cast to CombinableElement so they can be joined into one
                // geometry combination, which lets the void cut the solid.
                combElm1 = ( CombinableElement )elem1;
                combElm2 = ( CombinableElement )elem2;
                combElmArray.Append( combElm1 );
                combElmArray.Append( combElm2 );
                m_familyDocument.CombineElements( combElmArray );
            }
            catch ( Exception error1 )
            {
                // The error is recorded, not rethrown. Anything created before the failing call,
                // such as rev1, is not removed here, so the caller has to check geomErr or
                // m_errCount after each build.
                error = error1;
                m_errCount++;
                geomErr = 1;
                m_errorInfo += "QMDBallsegment/Unexpected exceptions occur When Creating Ballsegment: "+error.ToString()+"\r\n";
            }
        }



        //------------------------------------------------------------------------------------------
        public void Ballsegment2( Autodesk.Revit.ApplicationServices.Application m_revitApp , Autodesk.Revit.DB.Document m_familyDocument )
        {
            // Ballsegment2 bounds the outer profile with a circular arc through a computed point
            // at mid-length and revolves it as a solid. It then revolves, as a void, a concentric
            // inner arc whose radius is smaller by m_faceThickness, and combines the two.
            FamilyItemFactory famFactory = null;
            Plane HCGeom1 = null;
            Plane HCGeom2 = null;
            CurveArrArray curveArray1 = null;
            CurveArray curveArray = null;
            CurveArrArray curveArray2 = null;
            CurveArray curveArray12 = null;
            XYZ endPoint1 = null;
            XYZ endPoint2 = null;
            XYZ endPoint3 = null;
            XYZ innerPoint1 = null;
            XYZ innerPoint2 = null;
            XYZ contourPoint = null;
            XYZ midPoint = null;
            XYZ corner = null;
            Line boundComponent1 = null;
            Line boundComponent2 = null;
            Line boundComponent12 = null;
            Line boundCompo = null;
            Line boundCompo2 = null;
            Line line3 = null;
            Arc arcflA = null;
            Arc arcflA2 = null;
            XYZ normArcToCompo = null;
            SketchPlane skPlane = null;
            SketchPlane skPlane2 = null;
            Revolution rev1 = null;
            Element elem1 = null;
            Element elem2 = null;
            Revolution rev3 = null;
            CombinableElementArray combElmArray = null;
            CombinableElement combElm1 = null;
            CombinableElement combElm2 = null;
            IntersectionResultArray intersectArray = null;
            IntersectionResult comp = null;
            Arc arcDummy = null;
            Exception error = null;

            try
            {
                famFactory = m_familyDocument.FamilyCreate;
                //---------------------------------------------------------------------------------------------
                normArcToCompo = m_dirVector.CrossProduct( m_normal );
                // Radial direction of the profile, perpendicular to both m_dirVector and the
                // inherited m_normal, so those two must not be parallel. The sketch plane made
                // next has m_normal as its normal, so the profile lies in the plane of the axis
                // and this direction.
                normArcToCompo = normArcToCompo.Normalize();
                HCGeom1 = m_revitApp.Create.NewPlane( m_normal , m_basePoint );
                skPlane = SketchPlane.Create( m_familyDocument , HCGeom1 );
                endPoint1 = new XYZ();
                endPoint1 = m_basePoint;
                endPoint1 = m_basePoint.Add( normArcToCompo.Multiply( m_radius1 ) );
                endPoint2 = new XYZ();
                endPoint2 = m_basePoint;
                endPoint2 = m_basePoint.Add( m_dirVector.Multiply( m_segmentLength ) );

                endPoint3 = new XYZ();
                endPoint3 = endPoint2;

                // With m_radius2 zero, endPoint3 stays equal to endPoint2 on the axis and the
                // outer arc ends there, so no top edge is needed. The same test guards every use
                // of boundCompo.
                if ( m_radius2 != 0 )
                {
                    endPoint3 = endPoint3.Add( normArcToCompo.Multiply( m_radius2 ) );
                }

                contourPoint = new XYZ();
                contourPoint = m_basePoint.Add( m_dirVector.Multiply( m_segmentLength / 2 ) );

                double coX;
                // Axial offset used to put the mid-length arc point coX from the axis, as on a
                // sphere of m_ballRadius. Example: ballRadius 10, fullSegLength 12 and
                // segmentLength 8 give 10 − 12 + 4 = 2 and coX = √96 ≈ 9.80. If the offset is
                // larger than m_ballRadius in size, Math.Sqrt returns NaN.
                double numberToSquared = m_ballRadius - m_fullSegLength + m_segmentLength / 2;
                coX = Math.Sqrt( m_ballRadius * m_ballRadius - numberToSquared * numberToSquared );
                corner = new XYZ();
                corner = contourPoint;
                corner = corner.Add( normArcToCompo.Multiply( coX ) );
                //Define curvearray for revolution
                curveArray1 = new CurveArrArray();
                curveArray = new CurveArray();
                // Bottom edge from the radius1 point back to the base point. It is also the first
                // line the inner circle is intersected with further down.
                boundComponent1 = Line.CreateBound( endPoint1 , m_basePoint );

                if ( m_radius2 != 0 )
                {
                    boundCompo = Line.CreateBound( endPoint3 , endPoint2 );
                }

                line3 = Line.CreateBound( m_basePoint , endPoint2 );

                // Three-point arc from endPoint1 to endPoint3 passing through corner. The loop is
                // this arc, the bottom edge, the axis segment and, when m_radius2 is nonzero, the
                // top edge; their ends meet pairwise.
                arcflA = Arc.Create( endPoint1 , endPoint3 , corner );

                curveArray.Append( arcflA );
                curveArray.Append( boundComponent1 );
                curveArray.Append( line3 );

                if ( m_radius2 != 0 )
                {
                    curveArray.Append( boundCompo );
                }

                curveArray1.Append( curveArray );

                //Revolution
                rev1 = famFactory.NewRevolution( true , curveArray1 , skPlane , line3 , 0 , 2 * Math.PI );

                //-------------------------------------------------------------------------------------------------------------------------------
                curveArray2 = new CurveArrArray();
                curveArray12 = new CurveArray();

                //Create new plane
                HCGeom2 = m_revitApp.Create.NewPlane( arcflA.Normal , arcflA.Center );
                // The arc's own center and normal give a plane that holds the profile. It becomes
                // the sketch plane of the void revolution and the base for the inner circle.
                skPlane2 = SketchPlane.Create( m_familyDocument , HCGeom2 );

                //Shorten by amount of m_faceThickness
                arcDummy = Arc.Create( HCGeom2 , arcflA.Radius - m_faceThickness , 0 , 2 * Math.PI );

                //define intersection help points
                innerPoint1 = new XYZ();
                // Each of these points keeps its value from new XYZ() if its intersection does not
                // return exactly one result.
                innerPoint2 = new XYZ();
                midPoint = new XYZ();

                // A full circle concentric with the outer arc, m_faceThickness smaller in radius.
                // Where it crosses the bottom edge gives innerPoint1. Where it crosses the top
                // edge, or the axis when m_radius2 is zero, gives innerPoint2. Where it crosses
                // the base-to-corner line gives midPoint.
                arcDummy.Intersect( boundComponent1 , out intersectArray );

                if ( intersectArray.Size == 1 )
                {
                    comp = intersectArray[0];
                    innerPoint1 = comp.XYZPoint;
                }
                intersectArray.Clear();

                if ( m_radius2 != 0 )
                {
                    arcDummy.Intersect( boundCompo , out intersectArray );

                    if ( intersectArray.Size == 1 )
                    {
                        comp = intersectArray[0];
                        innerPoint2 = comp.XYZPoint;
                    }
                }
                else
                {
                    arcDummy.Intersect( line3 , out intersectArray );

                    if ( intersectArray.Size == 1 )
                    {
                        comp = intersectArray[0];
                        innerPoint2 = comp.XYZPoint;
                    }

                }

                //Define a component
                boundComponent12 = Line.CreateBound( m_basePoint , corner );
                intersectArray.Clear();

                arcDummy.Intersect( boundComponent12 , out intersectArray );

                if ( intersectArray.Size == 1 )
                {
                    comp = intersectArray[0];
                    midPoint = comp.XYZPoint;
                }

                //Create 3rd boundary component
                boundCompo2 = Line.CreateBound( innerPoint1 , m_basePoint );

                // boundComponent1 is reassigned only here, after its bottom-edge line was appended
                // to the outer loop and intersected. The outer loop keeps the original line
                // object.
                if ( m_radius2 != 0 )
                {
                    boundComponent1 = Line.CreateBound( endPoint2 , innerPoint2 );
                    boundComponent2 = Line.CreateBound( m_basePoint , endPoint2 );
                }
                else
                {
                    boundComponent2 = Line.CreateBound( m_basePoint , innerPoint2 );
                }

                //Define curvearray for revolution
                arcflA2 = Arc.Create( innerPoint1 , innerPoint2 , midPoint );

                // Inner loop: the inner arc, an edge back to m_basePoint, the axis edge and, for a
                // nonzero m_radius2, the short top edge from endPoint2 to innerPoint2.
                curveArray12.Append( arcflA2 );
                curveArray12.Append( boundCompo2 );
                curveArray12.Append( boundComponent2 );

                if ( m_radius2 != 0 )
                {

                    curveArray12.Append( boundComponent1 );
                }
                curveArray2.Append( curveArray12 );
                // The inner loop is also drawn as model curves on the first sketch plane, apart
                // from the void it turns into.
                famFactory.NewModelCurveArray( curveArray12 , skPlane );

                // Void revolution around boundComponent2, which runs along the axis from
                // m_basePoint. It is then combined with rev1 as in Ballsegment.
                rev3 = famFactory.NewRevolution( false , curveArray2 , skPlane2 , boundComponent2 , 0 , 2 * Math.PI );

                //---------------------------------------------------------------------------------------------------------------------
                elem1 = m_familyDocument.GetElement( rev1.Id );
                elem2 = m_familyDocument.GetElement( rev3.Id );
                combElmArray = new CombinableElementArray();
                combElm1 = ( CombinableElement )elem1;
                combElm2 = ( CombinableElement )elem2;
                combElmArray.Append( combElm1 );
                combElmArray.Append( combElm2 );
                m_familyDocument.CombineElements( combElmArray );
            }
            catch ( Exception error1 )
            {
                // As in Ballsegment, the failure is logged under this method's name and anything
                // already created stays in the document.
                error = error1;
                m_errCount++;
                geomErr = 1;
                m_errorInfo += "QMDBallsegment/Unexpected exceptions occur When Creating Ballsegment2 : " + error.ToString() + "\r\n";
            }
        }

        //------------------------------------------------------------------------------------------
        public void Ballsegment3( Autodesk.Revit.ApplicationServices.Application m_revitApp , Autodesk.Revit.DB.Document m_familyDocument )
        {
            // Ballsegment3 forms a thin band between two arcs that share lowerBallPoint as a
            // common center line source and revolves it as a single solid; there is no void and no
            // combination.
            XYZ endPoint1 = null;
            XYZ endPoint2 = null;
            FamilyItemFactory famFactory = null;
            Arc arc1 = null;
            Arc arc2 = null;
            Line line3 = null;
            Line line1 = null;
            Plane plane = null;
            SketchPlane skPlane = null;
            CurveArrArray curveArray1 = null;
            CurveArray curveArray = null;
            Revolution hollowRevol = null;
            Exception error = null;

            // helpLength, distCountHelp and dRadius place points at distance m_ballRadius from
            // lowerBallPoint, which is set further down.
            double helpLength = 0;
            double distCountHelp;
            double dRadius;

            try
            {
                XYZ ballCenter = null;
                
                famFactory = m_familyDocument.FamilyCreate;
                XYZ normToCyl = new XYZ();
                
                // m_normal serves as the radial direction, and the sketch plane normal is its
                // cross product with the axis. The profile therefore lies in the plane of m_normal
                // and m_dirVector, and m_normal must not be parallel to the axis.
                normToCyl = m_normal.CrossProduct(m_dirVector);

                plane = m_revitApp.Create.NewPlane( normToCyl , m_basePoint );
                skPlane = SketchPlane.Create( m_familyDocument , plane );
                endPoint1 = new XYZ();
                endPoint1 = m_basePoint.Add( m_normal.Multiply( m_radius1 ) );


                endPoint2 = new XYZ();
                endPoint2 = m_basePoint.Add( m_dirVector.Multiply( m_segmentLength ) );
                endPoint2 = endPoint2.Add( m_normal.Multiply( m_radius2 ) );

                // Axial distance between lowerBallPoint and the base circle of radius m_radius1.
                // With ballRadius 10 and radius1 6 it is 8, so lowerBallPoint ends up 8 behind
                // m_basePoint, against m_dirVector.
                helpLength = Math.Sqrt( m_ballRadius*m_ballRadius - m_radius1 * m_radius1 );
                distCountHelp = helpLength + m_segmentLength / 2;
                // Radial distance at mid-length, where the axial distance from lowerBallPoint is
                // helpLength plus half the segment. With the example above and segmentLength 2
                // that is √(100 − 81) = √19 ≈ 4.36. Math.Sqrt returns NaN if either argument under
                // the root is negative.
                dRadius = Math.Sqrt( m_ballRadius * m_ballRadius - distCountHelp * distCountHelp );
                ballCenter = new XYZ();
                ballCenter = m_basePoint.Add (m_dirVector.Multiply(m_segmentLength/2));
                // ballCenter is the mid-length point at m_ballRadius from lowerBallPoint that the
                // outer arc passes through.
                ballCenter = ballCenter.Add( m_normal.Multiply( dRadius ) );

                // Starting values for the inner arc points; they are moved inward below.
                XYZ endPoint1H = new XYZ(endPoint1.X, endPoint1.Y, endPoint1.Z);
                XYZ endPoint2H = new XYZ( endPoint2.X , endPoint2.Y , endPoint2.Z );
                XYZ ballCenterH = new XYZ( ballCenter.X , ballCenter.Y , ballCenter.Z );

                XYZ lowerBallPoint = new XYZ();


                //-----------------------------------------------------------------------------------------

                lowerBallPoint = m_basePoint.Add( m_dirVector.Multiply( -helpLength ) );

                XYZ lower_e = null;
                // Each inner point moves the same fixed distance toward lowerBallPoint along its
                // own line from that point. The inner arc therefore sits that distance inside the
                // outer one, measured along lines through lowerBallPoint.
                lower_e = endPoint1.Subtract( lowerBallPoint ).Normalize();
                endPoint1H = endPoint1H.Add( lower_e.Multiply( -0.0026246719160104987 ) );
                lower_e = endPoint2.Subtract( lowerBallPoint ).Normalize();
                endPoint2H = endPoint2H.Add( lower_e.Multiply( -0.0026246719160104987 ) );
                lower_e = ballCenter.Subtract( lowerBallPoint ).Normalize();
                ballCenterH = ballCenterH.Add( lower_e.Multiply( -0.0026246719160104987 ) );

                //-----------------------------------------------------------------------------------------
                arc2 = Arc.Create( endPoint1 , endPoint2 , ballCenter );
                // Loop order: outer arc, end cap, inner arc back, start cap. Each curve starts
                // where the previous one ends.
                line3 = Line.CreateBound( endPoint2 , endPoint2H );
                arc1 = Arc.Create( endPoint2H , endPoint1H , ballCenterH );
                line1 = Line.CreateBound( endPoint1H , endPoint1 );

                //Define curvearray for revolution
                curveArray1 = new CurveArrArray();
                curveArray = new CurveArray();
                XYZ endPoint4 = new XYZ();
                endPoint4 = m_basePoint;
                endPoint4 = endPoint4.Add( m_dirVector.Multiply( m_segmentLength) );

                // Revolution axis from m_basePoint along m_dirVector for the segment length.
                Line RL = Line.CreateBound( m_basePoint , endPoint4 );

                curveArray.Append( arc2 );
                curveArray.Append( line3 );
                curveArray.Append( arc1 );
                curveArray.Append( line1 );

                // The band is revolved as a solid (first argument true) a full turn; nothing is
                // combined with it.
                curveArray1.Append( curveArray );
                hollowRevol = famFactory.NewRevolution( true , curveArray1 , skPlane , RL , 0 , 2 * Math.PI );
            }
            catch ( Exception error1 )
            {
                // Logged like the other two build methods, not rethrown.
                error = error1;
                m_errCount++;
                geomErr = 1;
                m_errorInfo += "QMDBallsegment/Unexpected exceptions occur When Creating Ballsegment3 : "+error.ToString() + "\r\n";
            }
        }
    }
}
