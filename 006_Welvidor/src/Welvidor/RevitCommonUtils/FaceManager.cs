/*
 * Builds thin faces and hollow duct-like solids as Revit family geometry. Each class derives from
 * QMDBase and takes its sizes and points through set-only properties; a build method then draws
 * profiles on a sketch plane and turns them into extrusions, blends or a sweep in the given family
 * document. QMDBase fields supply the sketch normal, base point and face thickness, and they also
 * collect failures. Any exception inside a build method is caught: m_errCount is incremented,
 * geomErr is set to 1 and the exception text is appended to m_errorInfo, so nothing reaches the
 * caller. Properties must be set before the build call, and the call must run inside an open
 * transaction on the family document, as Revit requires for changes.
 */
using System;
using System.Collections.Generic ;
using System.Linq;
using System.Windows.Forms;
using System.IO ;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Stores a corner point list given through PointsArray; the list can be set but not read back.
    /// </summary>
    public class QMDArcCornerFace : QMDBase
    {
        List<XYZ> m_pointlist;
        public List<XYZ> PointsArray
        {
            set
            {
                m_pointlist = value;
            }
        }
    }


    /// <summary>
    /// Builds a flat corner piece: two straight edges meeting at a corner, closed by an arc,
    /// extruded to the inherited face thickness.
    /// </summary>
    public class QMDArcCornerFaceZeroWidth : QMDBase
    {
        /// <summary>
        /// Points in the order A, B, C, D. The build method reads indexes 0 to 3, so the list needs
        /// at least four points.
        /// </summary>
        List<XYZ> m_pointlist;
        public List<XYZ> PointsArray
        {
            set
            {
                m_pointlist = value;
            }
        }

        /// <summary>
        /// Builds one closed loop D→A→B→arc→D on a plane through A and extrudes it as a thin solid
        /// centred on that plane. A null list, or one with fewer than four points, throws inside
        /// the try block and is logged, not thrown.
        /// </summary>
        public void ArcCornerFaceZeroWidth(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
        {
            FamilyItemFactory m_familyCreator = null;
            Plane blendPlane = null;
            SketchPlane sketchPlane = null;

            CurveArrArray curveArrArray = null;
            CurveArray curveArray = null;
            XYZ pointA = null;
            XYZ pointB = null;
            XYZ pointC = null;
            XYZ pointD = null;
            Arc tempArc = null;
            Line tempLineDA = null;
            Line tempLineAB = null;
            Unit mmToft = null;

            Extrusion tempExtrusion = null;

            Exception tempException = null;
            try
            {
                #region management

                m_familyCreator = m_familyDocument.FamilyCreate;
                // The sketch plane passes through point A with the inherited normal, so all four
                // points must lie in that plane for the profile to be accepted.
                blendPlane = m_revitApp.Create.NewPlane(m_normal, m_pointlist[0]);
                sketchPlane = SketchPlane.Create(m_familyDocument, blendPlane);

                curveArrArray = new CurveArrArray();
                curveArray = new CurveArray();

                pointA = m_pointlist[0] ;
                pointB =m_pointlist[1];
                pointC =  m_pointlist[2];
                pointD = m_pointlist[3] ;

                // The arc starts at B, ends at D and passes through C. Its ends therefore meet the
                // A→B line at B and the D→A line at D, which closes the loop.
                tempArc = Arc.Create(pointB, pointD, pointC);                                                            //BDC圆弧
                tempLineDA = Line.CreateBound(pointD, pointA);                                                          //AD Line
                tempLineAB = Line.CreateBound(pointA, pointB);                                                          //AB Line

                // Appended in loop order D→A, A→B, then the arc from B back to D, so each curve
                // starts where the previous one ended.
                curveArray.Append(tempLineDA);
                curveArray.Append(tempLineAB);
                curveArray.Append(tempArc);

                curveArrArray.Append(curveArray);

                mmToft = new Unit();
                double a = mmToft.mmTofeet(1);
                // The 0.01 depth is only a starting value; the offsets set next replace the
                // extrusion's extents.
                tempExtrusion = m_familyCreator.NewExtrusion(true, curveArrArray, sketchPlane, 0.01);
                // Centres the slab on the sketch plane. For example, with m_faceThickness 0.02 the
                // solid runs from −0.01 to +0.01 along the normal.
                tempExtrusion.StartOffset = -m_faceThickness / 2.0;
                tempExtrusion.EndOffset = m_faceThickness / 2.0;
                #endregion
            }
            catch (Exception excep)
            {
                // Reached, for example, when the point list has fewer than four entries and an
                // index access throws.
                tempException = excep;
                m_errCount = m_errCount + 1;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDArcCornerFaceZeroWidth/Unexpected exceptions occur When Creating ArcCornerFaceZeroWidth : " + tempException.ToString() + "\r\n";
            }
        }
    }


    /// <summary>
    /// Builds a round collar: a hollow tube running from the duct base point towards the plane base
    /// point, combined with a void cylinder standing on an angled plane.
    /// </summary>
    public class QMDCPCollar : QMDBase
    {
        /// <summary>
        /// Outer diameter of the tube. The build method raises it to its minimum and writes the
        /// raised value back here.
        /// </summary>
        double m_diameter;
        /// <summary>
        /// Tube length. It also sets the radius of the void disc and part of the void depth. The
        /// build method raises it to at least twice the minimum and writes that value back here.
        /// </summary>
        double m_backlength;
        /// <summary>
        /// Start of the tube; it is the origin of the tube's sketch plane.
        /// </summary>
        XYZ m_basePoint_duct;
        /// <summary>
        /// Point on the angled plane. Together with the duct point it gives the tube's axis
        /// direction, so the two points must differ.
        /// </summary>
        XYZ m_basePoint_plane;
        /// <summary>
        /// Normal of the angled plane that carries the void cylinder.
        /// </summary>
        XYZ m_normal_plane;
        public double Diameter
        {
            set
            {
                m_diameter = value;
            }
        }
        public double BackLength
        {
            set
            {
                m_backlength = value;
            }
        }
        public XYZ BasePoint_Duct
        {
            set
            {
                m_basePoint_duct = value;
            }
        }
        public XYZ BasePoint_Plane
        {
            set
            {
                m_basePoint_plane = value;
            }
        }
        public XYZ Normal_Plane
        {
            set
            {
                m_normal_plane = value;
            }
        }

        /// <summary>
        /// Three steps: extrude a ring-shaped solid along the duct axis, extrude a void disc on the
        /// angled plane, then combine the two so the void acts on the tube.
        /// </summary>
        public void CPCollar(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
        {
            FamilyItemFactory m_familyCreator = null;
            Plane cylinderPlane = null;
            XYZ basePoint = null;
            Plane blendPlane = null;
            SketchPlane sketchPlane = null;
            SketchPlane hostPlane = null;

            CurveArrArray curveArrArrayCylinder = null;
            CurveArrArray curveArrArrayBlend = null;

            Extrusion tempExtrusion = null;
            Extrusion tempExtrusion1 = null;


            Element ele = null;
            Element ele1 = null;
            CombinableElementArray combineArray = null;

            Profile profileCircular = null;

            double threeInch;
            double modifyDiameter;
            Unit mmToft = null;

            Exception tempException = null;
            try
            {
                m_familyCreator = m_familyDocument.FamilyCreate;

                #region set params and create profile
                basePoint = new XYZ();
                // Unit vector pointing from the duct point towards the plane point. It is used as
                // the normal of the tube's sketch plane, so the extrusion runs along this axis.
                basePoint = m_basePoint_plane.Subtract(m_basePoint_duct);
                basePoint = basePoint.Normalize();


                cylinderPlane = m_revitApp.Create.NewPlane(basePoint, m_basePoint_duct);
                sketchPlane = SketchPlane.Create(m_familyDocument, cylinderPlane);


                curveArrArrayCylinder = new CurveArrArray();
                profileCircular = new Profile();

                mmToft = new Unit();
                threeInch = mmToft.mmTofeet(1);
                // This is the inner radius, not a diameter. It is computed before m_diameter is
                // clamped, so it uses the caller's value. For example, diameter 1.0 and thickness
                // 0.05 give an inner radius of 0.45 and an outer radius of 0.5.
                modifyDiameter = m_diameter / 2 - m_faceThickness;
                // Raises the diameter to the minimum returned by mmTofeet(1). The clamped value
                // persists in the field for later calls.
                if (m_diameter < threeInch)
                {
                    m_diameter = threeInch;
                }
                if (modifyDiameter < threeInch)
                {
                    modifyDiameter = threeInch;
                }
                // The tube length minimum is twice the value returned by mmTofeet(1).
                if (m_backlength < 2 * threeInch)
                {
                    m_backlength = 2 * threeInch;
                }


                // Two concentric circles form an outer loop and an inner loop, so the solid
                // extrusion is a tube whose wall is the gap between the two radii.
                curveArrArrayCylinder.Append(profileCircular.CircularProfile(m_revitApp, cylinderPlane, m_diameter / 2.0));
                curveArrArrayCylinder.Append(profileCircular.CircularProfile(m_revitApp, cylinderPlane, modifyDiameter));
                tempExtrusion = m_familyCreator.NewExtrusion(true, curveArrArrayCylinder, sketchPlane, m_backlength);
                #endregion

                #region Blend about angle Plane
                // The void sits on the angled plane through m_basePoint_plane, not on the tube's
                // own plane.
                blendPlane = m_revitApp.Create.NewPlane(m_normal_plane, m_basePoint_plane);
                hostPlane = SketchPlane.Create(m_familyDocument, blendPlane);


                curveArrArrayBlend = new CurveArrArray();
                Profile profileCircular2 = new Profile();
                // The void disc radius is m_backlength, which ties the width of the cutting region
                // to the tube length.
                curveArrArrayBlend.Append(profileCircular2.CircularProfile(m_revitApp, blendPlane, m_backlength));


                // Void depth is m_backlength + m_diameter. For example, length 0.5 and diameter
                // 0.3 give a void 0.8 deep along m_normal_plane.
                tempExtrusion1 = m_familyCreator.NewExtrusion(false, curveArrArrayBlend, hostPlane, m_backlength + m_diameter);
                #endregion

                #region Combine Two Objects
                // Both extrusions are fetched again by id and cast to CombinableElement so they
                // can be passed to CombineElements together.
                ele = m_familyDocument.GetElement(tempExtrusion.Id);
                ele1 = m_familyDocument.GetElement(tempExtrusion1.Id);

                combineArray = new CombinableElementArray();

                CombinableElement cEle = (CombinableElement)ele;
                CombinableElement cEle1 = (CombinableElement)ele1;
                combineArray.Append(cEle);
                combineArray.Append(cEle1);

                // Joins the solid tube and the void into one combination so the void is applied to
                // the tube.
                m_familyDocument.CombineElements(combineArray);
                #endregion
            }
            catch (Exception excep)
            {
                tempException = excep;
                m_errCount = m_errCount + 1;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDCPCollor/Unexpected exceptions occur When Creating CPCollor : " + tempException.ToString() + "\r\n";
            }
        }
    }


    /// <summary>
    /// Builds a hollow, possibly off-centre cone frustum as a solid blend with a matching void
    /// blend inside it.
    /// </summary>
    public class QMDCone : QMDBase
    {
        double m_diameter1;
        double m_diameter2;
        double m_height;
        /// <summary>
        /// Sideways shift of the top circle's centre along the base plane's XVec.
        /// </summary>
        double m_nonCentralDistance;

        public double Diameter1
        {
            set
            {
                m_diameter1 = value;
            }
        }
        public double Diameter2
        {
            set
            {
                m_diameter2 = value;
            }
        }
        public double Height
        {
            set
            {
                m_height = value;
            }
        }
        public double NonCentralDistance
        {
            set
            {
                m_nonCentralDistance = value;
            }
        }
        /// <summary>
        /// Builds outer circles of radius diameter/2 on a base plane and a top plane, blends them
        /// as a solid, then blends inner circles reduced by the face thickness as a void, and
        /// combines the two.
        /// </summary>
        public void Cone(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
        {
            FamilyItemFactory m_familyCreator = null;
            Plane sketchPlane = null;
            XYZ  origin2 = null;
            Plane plane2 = null;
            SketchPlane sketchPlane2 = null;

            Blend tempBlend;
            Blend tempBlend2;

            Element tempBlendEle;
            Element tempBlendEle2;
            CombinableElementArray ca;

            CurveArray m_upCurveArray;                                                                                  //端面形状
            CurveArray m_downCurveArray;                                                                                //端面形状

            Arc upArcTop1 = null;
            Arc upArcTop2 = null;
            Arc upArcDown1 = null;
            Arc upArcDown2 = null;
            Arc upModifyArcTop1 = null;
            Arc upModifyArcTop2 = null;
            Arc upModifyArcDown1 = null;
            Arc upModifyArcDown2 = null;
            Unit mmToft = null;

            Exception tempException = null;

            try
            {
                m_familyCreator = m_familyDocument.FamilyCreate;
                // Plane of the bottom circle, through m_basePoint with normal m_normal.
                sketchPlane = m_revitApp.Create.NewPlane(m_normal, m_basePoint);
                origin2 = new XYZ();
                // In short, origin2 = P + h·n + e·XVec. For n = (0,0,1), h = 2 and e = 0.5, the
                // top centre sits 2 above P and 0.5 along XVec.
                origin2 = m_basePoint.Add(m_normal.Multiply((double)m_height));                                         //  获取蓝图绘制平面与Z轴的交点坐标
                origin2 = origin2.Add(sketchPlane.XVec.Multiply((double)m_nonCentralDistance));                         //  获取蓝图绘制平面上的偏心点坐标
                plane2 = m_revitApp.Create.NewPlane(m_normal, origin2);
                // The blend is hosted on the bottom plane; the top profile is lifted through
                // TopOffset below.
                sketchPlane2 = SketchPlane.Create(m_familyDocument, sketchPlane);

                mmToft = new Unit();
                // Minimum size used for both diameters and the inner radii; the height minimum is
                // twice this value.
                double a = mmToft.mmTofeet(0.8);
                if (m_diameter1 < a)
                {
                    m_diameter1 = a;
                }
                if (m_diameter2 < a)
                {
                    m_diameter2 = a;
                }
                if (m_height < 2*a)
                {
                    m_height = 2*a;
                }

                #region create Blend
                m_upCurveArray = new CurveArray();
                m_downCurveArray = new CurveArray();
                // Each circle is made of two half arcs, 0 to π and π to 2π, which join end to end
                // into one closed loop.
                upArcTop1 = Arc.Create(plane2, m_diameter2 / 2, 0, Math.PI);
                upArcTop2 = Arc.Create(plane2, m_diameter2 / 2, Math.PI, 2 * Math.PI);
                m_upCurveArray.Append(upArcTop1);
                m_upCurveArray.Append(upArcTop2);
                upArcDown1 = Arc.Create(sketchPlane, m_diameter1 / 2, 0, Math.PI);
                upArcDown2 = Arc.Create(sketchPlane, m_diameter1 / 2, Math.PI, 2 * Math.PI);
                m_downCurveArray.Append(upArcDown1);
                m_downCurveArray.Append(upArcDown2);
                
                // NewBlend takes the top profile first and the base profile second, hence plane2
                // curves and then base plane curves.
                tempBlend = m_familyCreator.NewBlend(true, m_upCurveArray, m_downCurveArray, sketchPlane2);
                // TopOffset is set only for a normal with positive Z, or for a normal pointing
                // straight down. Any other normal leaves the offset as NewBlend created it.
                if (m_normal.Z > 0)
                {
                    tempBlend.TopOffset = m_height;
                }
                else if (m_normal.Z < 0 && m_normal.X==0 && m_normal.Y==0)
                {
                    tempBlend.TopOffset = -m_height;
                }
 
                #endregion

                #region create Modify Blend
                CurveArray upModifyCurvePlane = new CurveArray();
                CurveArray downModifyCurvePlane = new CurveArray();


                // Inner radii are the outer radii less the face thickness, each raised to at least
                // the minimum. For example, d1 = 1.0, d2 = 0.6 and thickness 0.05 give 0.45 at the
                // bottom and 0.25 at the top.
                double cylinderVolumeRadius = m_diameter1 / 2 - m_faceThickness;
                double coneVolumeRadius = m_diameter2 / 2 - m_faceThickness;

                if (cylinderVolumeRadius < a)
                {
                    cylinderVolumeRadius = a;
                }
                if (coneVolumeRadius < a)
                {
                    coneVolumeRadius = a;
                }

                upModifyArcTop1 = Arc.Create(plane2, coneVolumeRadius, 0, Math.PI);
                upModifyArcTop2 = Arc.Create(plane2, coneVolumeRadius, Math.PI, 2 * Math.PI);
                upModifyCurvePlane.Append(upModifyArcTop1);
                upModifyCurvePlane.Append(upModifyArcTop2);
                upModifyArcDown1 = Arc.Create(sketchPlane, cylinderVolumeRadius, 0, Math.PI);
                upModifyArcDown2 = Arc.Create(sketchPlane, cylinderVolumeRadius, Math.PI, 2 * Math.PI);
                downModifyCurvePlane.Append(upModifyArcDown1);
                downModifyCurvePlane.Append(upModifyArcDown2);

                // The same blend built with isSolid false becomes the void that hollows the cone
                // once combined.
                tempBlend2 = m_familyCreator.NewBlend(false, upModifyCurvePlane, downModifyCurvePlane, sketchPlane2);

                // Uses the same rule as the solid blend, so the void's top follows the solid's
                // top.
                if (m_normal.Z > 0)
                {
                    tempBlend2.TopOffset = m_height;
                }
                else if (m_normal.Z < 0 && m_normal.X == 0 && m_normal.Y == 0)
                {
                    tempBlend2.TopOffset = -m_height;
                }

                #endregion

                #region Execute combine
                // Casts both blends to CombinableElement and combines them, so the inner void cuts
                // the outer solid.
                tempBlendEle = m_familyDocument.GetElement(tempBlend.Id);
                tempBlendEle2 = m_familyDocument.GetElement(tempBlend2.Id);
                ca = new CombinableElementArray();
                CombinableElement CE1 = (CombinableElement)tempBlendEle;
                CombinableElement CE2 = (CombinableElement)tempBlendEle2;
                ca.Append(CE1);
                ca.Append(CE2);
                m_familyDocument.CombineElements(ca);
                #endregion
            }
            catch (Exception excep)
            {
                tempException = excep;
                m_errCount = m_errCount + 1;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDCone/Unexpected exceptions occur When Creating  Cone : " + tempException.ToString() + "\r\n";
            }
        }
    }


    /// <summary>
    /// Builds a flat round face, either a full disc or a ring, as a thin extrusion centred on the
    /// sketch plane.
    /// </summary>
    public class QMDCircularFace : QMDBase
    {
        double m_radius1;
        double m_radius2;
        public double Radius1
        {
            set
            {
                m_radius1 = value;
            }
        }
        public double Radius2
        {
            set
            {
                m_radius2 = value;
            }
        }
        /// <summary>
        /// Draws an optional inner circle and a required outer circle on the plane through
        /// m_basePoint, then extrudes them to the face thickness split evenly on both sides.
        /// </summary>
        public void CircularFace(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
        {
            FamilyItemFactory m_familyCreator = null;

            Plane sketchPlane = null;
            SketchPlane m_sketchPlane = null;
            CurveArrArray curveArrArray = null;

            Profile profileCircular = null;

            Extrusion tempExtrusion = null;

            Unit mmToft = null;

            Exception tempException = null;


            try
            {
                m_familyCreator = m_familyDocument.FamilyCreate;
                sketchPlane = m_revitApp.Create.NewPlane(m_normal, m_basePoint);
                m_sketchPlane = SketchPlane.Create(m_familyDocument, sketchPlane);
                curveArrArray = new CurveArrArray();

                profileCircular = new Profile();

                mmToft = new Unit();

                double threeInch;
                threeInch = mmToft.mmTofeet(1);
                // Raises the outer radius to half the value returned by mmTofeet(1) and writes it
                // back to the field.
                if (m_radius2 < threeInch / 2)
                {
                    m_radius2 = threeInch / 2;
                }
                // A positive m_radius1 adds an inner loop, so the result is a ring. Zero or a
                // negative value skips it and gives a full disc. For example, radii 0.2 and 0.5
                // give a ring 0.3 wide.
                if (m_radius1 > 0)
                {
                    curveArrArray.Append(profileCircular.CircularProfile(m_revitApp, sketchPlane, m_radius1));
                }
                curveArrArray.Append(profileCircular.CircularProfile(m_revitApp, sketchPlane, m_radius2));

                // The depth 0.01 is replaced by the symmetric offsets on the next two lines.
                tempExtrusion = m_familyCreator.NewExtrusion(true, curveArrArray, m_sketchPlane, 0.01);
                tempExtrusion.StartOffset = -m_faceThickness / 2;
                tempExtrusion.EndOffset = m_faceThickness / 2;
            }
            catch (Exception excep)
            {
                tempException = excep;
                m_errCount = m_errCount + 1;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDCircularFac/Unexpected exceptions occur When Creating CircularFac: " + tempException.ToString() + "\r\n";
            }

        }
    }


    /// <summary>
    /// Stores radius, height, angle and three arc points through set-only properties; none of them
    /// can be read back.
    /// </summary>
    public class QMDArcFace : QMDBase
    {
        double m_radius1;
        double m_angle;
        double m_heigth;
        XYZ m_startPoint;
        XYZ m_endPoint;
        XYZ m_pointOnArc;
        public double Radius1
        {
            set
            {
                m_radius1 = value;
            }
        }
        public double Heigth
        {
            set
            {
                m_heigth = value;
            }
        }
        public double Angle
        {
            set
            {
                m_angle = value;
            }
        }
        public XYZ StartP
        {
            set
            {
                m_startPoint = value;
            }
        }
        public XYZ EndP
        {
            set
            {
                m_endPoint = value;
            }
        }
        public XYZ PointOnArc
        {
            set
            {
                m_pointOnArc = value;
            }
        }
    }


    /// <summary>
    /// Builds a circular segment face: the region between an arc and its chord, extruded to the
    /// face thickness.
    /// </summary>
    public class QMDSegmentFace : QMDBase
    {
        double m_radius1;
        double m_angle;
        XYZ m_startPoint;
        XYZ m_endPoint;
        XYZ m_pointOnArc;
        public double Radius1
        {
            set
            {
                m_radius1 = value;
            }
        }
        public double Angle
        {
            set
            {
                m_angle = value;
            }
        }
        public XYZ StartP
        {
            set
            {
                m_startPoint = value;
            }
        }
        public XYZ EndP
        {
            set
            {
                m_endPoint = value;
            }
        }
        public XYZ PointOnArc
        {
            set
            {
                m_pointOnArc = value;
            }
        }

        /// <summary>
        /// The arc comes from its start point, end point and a point on it. The chord then joins
        /// the arc's own end points to close the loop before extrusion.
        /// </summary>
        public void SegmentFace(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
        {
            FamilyItemFactory m_familyCreator = null;
            Plane sketchPlane = null;
            SketchPlane m_sketchPlane = null;
            CurveArrArray curveArrArray = null;
            CurveArray curveArray = null;
            Arc tempArc = null;
            XYZ endPoint_arc = null;
            XYZ startPoint_arc = null;
            Line tempLine = null;
            Unit mmToft = null;

            Extrusion tempExtrusion = null;

            Exception tempException = null;

            try
            {
                m_familyCreator = m_familyDocument.FamilyCreate;
                sketchPlane = m_revitApp.Create.NewPlane(m_normal, m_basePoint);
                m_sketchPlane = SketchPlane.Create(m_familyDocument, sketchPlane);
                curveArrArray = new CurveArrArray();
                curveArray = new CurveArray();

                // The three points must lie on the sketch plane through m_basePoint and must not
                // be collinear for an arc to form.
                tempArc = Arc.Create(m_startPoint,m_endPoint,m_pointOnArc);

                startPoint_arc = new XYZ();
                endPoint_arc = new XYZ();
                // Taking the ends from the created arc lets the chord meet it exactly at both
                // ends.
                startPoint_arc = tempArc.GetEndPoint(0);
                endPoint_arc = tempArc.GetEndPoint(1);


                tempLine = Line.CreateBound(startPoint_arc, endPoint_arc);
                    

                curveArray.Append(tempArc);
              
                curveArray.Append(tempLine);
                


                curveArrArray.Append(curveArray);


                mmToft = new Unit();
                double a = mmToft.mmTofeet(1);
                // The 0.01 depth is replaced by the offsets, which centre the face on the sketch
                // plane.
                tempExtrusion = m_familyCreator.NewExtrusion(true, curveArrArray, m_sketchPlane, 0.01);
                tempExtrusion.StartOffset = -m_faceThickness/2;
                tempExtrusion.EndOffset = m_faceThickness / 2;
            }
            catch (Exception excep)
            {
                tempException = excep;
                m_errCount = m_errCount + 1;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDSegmentFac/Unexpected exceptions occur When Creating SegmentFac : " + tempException.ToString() + "\r\n";
            }

        }

     }


    /// <summary>
    /// Stores inner and outer arc points, normals, width, radius and angle through set-only
    /// properties.
    /// </summary>
    public class QMDRingSecterFace : QMDBase
    {
        double m_radius1;
        double m_angle;
        double m_width;
        XYZ m_startPointIn;
        XYZ m_endPointIn;
        XYZ m_pointOnArcIn;
        XYZ m_startPointOut;
        XYZ m_endPointOut;
        XYZ m_pointOnArcOut;
        XYZ m_normalIn;
        XYZ m_normalOut;
        public double Radius1
        {
            set
            {
                m_radius1 = value;
            }
        }
        public double Width
        {
            set
            {
                m_width = value;
            }
        }
        public double Angle
        {
            set
            {
                m_angle = value;
            }
        }
        public XYZ StartPIn
        {
            set
            {
                m_startPointIn = value;
            }
        }
        public XYZ EndPIn
        {
            set
            {
                m_endPointIn = value;
            }
        }
        public XYZ PointOnArcIn
        {
            set
            {
                m_pointOnArcIn = value;
            }
        }
        public XYZ StartPOut
        {
            set
            {
                m_startPointOut = value;
            }
        }
        public XYZ EndPOut
        {
            set
            {
                m_endPointOut = value;
            }
        }
        public XYZ PointOnArcOut
        {
            set
            {
                m_pointOnArcOut = value;
            }
        }
        public XYZ NormalIn
        {
            set
            {
                m_normalIn = value;
            }
        }
        public XYZ NormalOut
        {
            set
            {
                m_normalOut = value;
            }
        }
    }


    /// <summary>
    /// Builds a pie-slice face: an arc plus two radii back to its centre, extruded to the face
    /// thickness.
    /// </summary>
    public class QMDSecterFace : QMDBase
    {
        double m_radius1;
        double m_angle;
        XYZ m_startPoint;
        XYZ m_endPoint;
        XYZ m_pointOnArc;
        public double Radius1
        {
            set
            {
                m_radius1 = value;
            }
        }
        public double Angle
        {
            set
            {
                m_angle = value;
            }
        }
        public XYZ StartP
        {
            set
            {
                m_startPoint = value;
            }
        }
        public XYZ EndP
        {
            set
            {
                m_endPoint = value;
            }
        }
        public XYZ PointOnArc
        {
            set
            {
                m_pointOnArc = value;
            }
        }

        /// <summary>
        /// Creates the arc from three points, reads its centre and end points, and closes the slice
        /// with lines end→centre and centre→start.
        /// </summary>
        public void SecterFace(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
        {
            FamilyItemFactory m_familyCreator = null;
            Plane sketchPlane = null;
            SketchPlane m_sketchPlane = null;
            CurveArrArray curveArrArray = null;
            CurveArray curveArray = null;
            Arc tempArc = null;
            XYZ centerPoint = null;
            XYZ endPoint_arc = null;
            XYZ startPoint_arc = null;
            Line tempLine = null;
            Line tempLine2 = null;
            Unit mmToft = null;

            Extrusion tempExtrusion = null;

            Exception tempException = null;

            try
            {
                m_familyCreator = m_familyDocument.FamilyCreate;
                sketchPlane = m_revitApp.Create.NewPlane(m_normal, m_basePoint);
                m_sketchPlane = SketchPlane.Create(m_familyDocument, sketchPlane);
                curveArrArray = new CurveArrArray();
                curveArray = new CurveArray();

                // Start, end and a middle point define the arc; the arc's centre then supplies the
                // slice's apex.
                tempArc = Arc.Create(m_startPoint, m_endPoint, m_pointOnArc);

                centerPoint = new XYZ();
                startPoint_arc = new XYZ();
                endPoint_arc = new XYZ();
                // The centre and end points are taken from the created arc, so the lines meet the
                // arc exactly.
                centerPoint = tempArc.Center;
                startPoint_arc = tempArc.GetEndPoint(0);
                endPoint_arc = tempArc.GetEndPoint(1);

                // Runs from the arc's end to the centre, and the next line runs from the centre
                // back to the arc's start, following the arc's direction.
                tempLine2 = Line.CreateBound(endPoint_arc, centerPoint);
                tempLine = Line.CreateBound(centerPoint, startPoint_arc);
                    

                // Appended in loop order start→end (arc), end→centre, centre→start, which closes
                // at the arc's start point.
                curveArray.Append(tempArc);
              
                curveArray.Append(tempLine2);
                curveArray.Append(tempLine);
                


                curveArrArray.Append(curveArray);


                mmToft = new Unit();
                double a = mmToft.mmTofeet(1);
                tempExtrusion = m_familyCreator.NewExtrusion(true, curveArrArray, m_sketchPlane, 0.01);
                tempExtrusion.StartOffset = -m_faceThickness / 2;
                tempExtrusion.EndOffset = m_faceThickness / 2;
            }
            catch (Exception excep)
            {
                tempException = excep;
                m_errCount = m_errCount + 1;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDSecterFace/Unexpected exceptions occur When Creating SecterFace : " + tempException.ToString() + "\r\n";
            }
        }
    }


    /// <summary>
    /// Builds a torus ring by sweeping a small circle along a larger circle.
    /// </summary>
    public class QMDTorus : QMDBase
    {

        double m_radius1;
        double m_radius2;
        double m_nonCentralDistance;
        public double Radius1
        {
            set
            {
                m_radius1 = value;
            }
        }
        public double Radius2
        {
            set
            {
                m_radius2 = value;
            }
        }

        /// <summary>
        /// Sweeps a circle of radius m_radius2 along a circular path of radius m_radius1 centred on
        /// m_basePoint in the plane normal to m_normal.
        /// </summary>
        public void Trous(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
        {
            FamilyItemFactory m_familyCreator = null;
            XYZ vectZ_XY = null;
            Plane sweepPlaneToruc = null;
            Plane sketchPlane = null;
            SketchPlane m_sketchPlane = null;

            CurveArrArray curveArrArray = null;
            CurveArray curveArray = null;
            CurveArray curve = null;

            Sweep tempSweep;
            
            Profile profileLoop = null;

            Unit mmToft = null;

            Arc t_upArc1 = null;
            Arc t_upArc2 = null;

            Exception tempException = null;

            try
            {
                m_familyCreator = m_familyDocument.FamilyCreate;
                vectZ_XY = new XYZ(0, 0, 1);

                // The profile is drawn about the world origin in the XY plane; the sweep call
                // positions it on the path.
                sweepPlaneToruc = m_revitApp.Create.NewPlane(vectZ_XY, XYZ.Zero);
                sketchPlane = m_revitApp.Create.NewPlane(m_normal, m_basePoint);
                m_sketchPlane = SketchPlane.Create(m_familyDocument, sketchPlane);

                curveArrArray = new CurveArrArray();
                curveArray = new CurveArray();
                curve = new CurveArray();

                profileLoop = new Profile();

                mmToft = new Unit();
                double a = mmToft.mmTofeet(1);
                // Both radii are raised to half the value returned by mmTofeet(1). For example,
                // radius1 = 1 and radius2 = 0.1 give a ring 2 across with a tube 0.2 thick.
                if (m_radius1 < a / 2)
                {
                    m_radius1 = a / 2;
                }
                if (m_radius2 < a / 2)
                {
                    m_radius2 = a / 2;
                }

                // The profile circle is made of two half arcs so they form one closed loop.
                t_upArc1 = Arc.Create(sweepPlaneToruc, m_radius2, 0, Math.PI);
                t_upArc2 = Arc.Create(sweepPlaneToruc, m_radius2, Math.PI, 2 * Math.PI);
                curveArray.Append(t_upArc1);
                curveArray.Append(t_upArc2);
                curveArrArray.Append(curveArray);

                // Wraps the profile loop as a CurveLoopsProfile, the form NewSweep accepts.
                CurveLoopsProfile sweepProfile = m_revitApp.Create.NewCurveLoopsProfile(curveArrArray);


                // The path is also two half arcs on the base plane, giving a closed circular path
                // around m_basePoint.
                curve.Append(Arc.Create(sketchPlane, m_radius1, 0, Math.PI));
                curve.Append(Arc.Create(sketchPlane, m_radius1, Math.PI, 2 * Math.PI));


                // Index 0 with ProfilePlaneLocation.Start places the profile at the start of the
                // first path arc; the sweep follows both arcs.
                tempSweep = m_familyCreator.NewSweep(true, curve, m_sketchPlane, sweepProfile, 0, ProfilePlaneLocation.Start); 
            }
            catch (Exception excep)
            {
                tempException = excep;
                m_errCount = m_errCount + 1;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDTorus/Unexpected exceptions occur When Creating Torus : " + tempException.ToString() + "\r\n";
            }
        }
    }
}
