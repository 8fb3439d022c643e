/*
 * Builds a hollow transition from a circular section to a rectangular one in a family document. A
 * solid blend runs from a circle of diameter Diameter1 at m_basePoint to a Width by Length
 * rectangle centered at TopPoint. A void blend is then made between profiles one wall
 * (m_faceThickness) smaller, and the two blends are combined. Each circle is drawn as four arcs
 * through points built from StartDir and its in-plane perpendicular. The caller sets the
 * properties and the inherited m_normal, m_basePoint and m_faceThickness before calling
 * Cir_Rect_Reduction. Failures are logged to the inherited error fields.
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
    #region QMDCir_Rect_Reduction
    public class QMDCir_Rect_Reduction : Welvidor.RevitCommonUtils.QMDBase
    {

        #region QMDCir_Rect_Reduction data members

        private double m_diameter1;
        private double m_length; private double m_width; private double m_height;
        private double m_angle;
        XYZ m_topPoint;
        /// <summary>
        /// Used as a unit vector lying in the plane normal to m_normal. It sets the Length axis of
        /// each rectangle and where the circles' arc joints fall.
        /// </summary>
        XYZ m_startDir;
        #endregion

        #region QMDCir_R_R properties
        public double Diameter1
        {
            set { m_diameter1 = value; }
        }
        public double Length
        {
            set { m_length = value; }
        }
        public double Width
        {
            set { m_width = value; }
        }
        public double Height
        {
            set { m_height = value; }
        }
        public double Angle
        {
            set { m_angle = value; }
        }
        public XYZ TopPoint
        {
            set { m_topPoint = value; }
        }
        public XYZ StartDir
        {
            set { m_startDir = value; }
        }
        #endregion

        #region QMDCir_R_R class methods

        public void Cir_Rect_Reduction(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
        {
            Autodesk.Revit.Creation.FamilyItemFactory FamilyCreator = null;
            Plane PreSetPlane = null;
            Plane operP2 = null;//OperatePoint2;
            SketchPlane operSP1 = null;//OperateSketchPlane;
            SketchPlane operSP2 = null;//OperateSketchPlane;
            CurveArrArray moudularCurveArrArray = null;
            CurveArray C_curveArray = null;
            CurveArray R_curveArray = null;
            XYZ c1, my2, my3, my4, m_1, m_2, m_3, my5, my6, my7, my8, my9, my10, my11;
            XYZ C_1, C_2, C_3, C_4, my12, my13, my14, my15, dy1, dy2, dy3, dy4, dy5, dy6;
            double factor;
            double tdouble1;
            CombinableElementArray CombineElementArr = null;
            CombinableElement comele1 = null; CombinableElement comele2 = null;
            Element e1 = null; Element e2 = null;
            Blend BExrt = null; Blend BExrt_1 = null;
            try
            {
                FamilyCreator = m_familyDocument.FamilyCreate;

                operP2 = m_revitApp.Create.NewPlane(m_normal, m_basePoint);
                PreSetPlane = m_revitApp.Create.NewPlane(m_normal, m_topPoint);

                // The two sketch planes are parallel: operSP1 carries the circular profiles at the
                // base, and operSP2 the rectangular ones at the top.
                operSP1 = SketchPlane.Create(m_familyDocument, operP2);
                operSP2 = SketchPlane.Create(m_familyDocument, PreSetPlane);
                //  
                //You first sketch First and second profile   
                //
                C_curveArray = new CurveArray();

                R_curveArray = new CurveArray();

                Unit u_1 = new Unit();
                // tdouble1, from mmTofeet(1.0), is the unit for the minimum sizes below. Length
                // and wall must be at least twice it, and the diameter at least once it.
                tdouble1 = u_1.mmTofeet(1.0);
                if (m_length < 2.0 * tdouble1)
                {
                    m_length = 2.0 * tdouble1;
                }

                if (m_height < 2.0 * tdouble1)
                {
                    m_height = tdouble1 / 2;
                }
                if (m_faceThickness < 2.0 * tdouble1)
                {
                    m_faceThickness = 2.0 * tdouble1;
                }
                if (m_diameter1 < tdouble1)
                {
                    m_diameter1 = tdouble1;
                }
                c1 = new XYZ();
                // c1 is the in-plane direction at right angles to StartDir, and it carries the
                // Width of the rectangles.
                c1 = m_normal.CrossProduct(m_startDir);
                c1 = c1.Normalize();

                factor = (m_diameter1 / 2) / (Math.Sqrt(2));                //  It will get a square magnitude accroding to circle sectional Diameter
                // my2 = factor·(c1 + StartDir) lies on the circle at 45° between the two axes. For
                // example, a Diameter1 of 200 mm gives a radius of 100 and a factor of about
                // 70.71, so my2 is (70.71, 70.71) in (c1, StartDir) terms.
                my2 = c1.Multiply(factor); my3 = m_startDir.Multiply(factor);
                my2 = my2.Add(my3);

                my6 = m_startDir.Multiply(2 * factor);
                my8 = my6.Negate();
                my7 = my2.Add(my8);

                my9 = c1.Multiply(2 * factor);
                my11 = my9.Negate();
                my10 = my7.Add(my11);

                my12 = m_startDir.Multiply(2 * factor);
                // Stepping by 2·factor along -StartDir, then -c1, then +StartDir gives my7 (70.71,
                // -70.71), my10 (-70.71, -70.71) and my13 (-70.71, 70.71). These are the other
                // three 45° points, in order around the circle.
                my13 = my10.Add(my12);

                // These points sit at full radius on each axis, one between each pair of
                // neighbouring corner points. Each serves as the mid point that fixes an arc's
                // bulge.
                my4 = c1.Multiply(m_diameter1 / 2); my5 = m_startDir.Multiply(-m_diameter1 / 2); my14 = c1.Multiply(-m_diameter1 / 2); my15 = m_startDir.Multiply((m_diameter1 / 2));

                //Traslate to Build Horizontal situated plane With Base level

                my2 = my2.Add(m_basePoint); my7 = my7.Add(m_basePoint); my10 = my10.Add(m_basePoint); my13 = my13.Add(m_basePoint);
                my4 = my4.Add(m_basePoint); my5 = my5.Add(m_basePoint); my14 = my14.Add(m_basePoint); my15 = my15.Add(m_basePoint);

                // Arc.Create takes two ends and a point on the arc, so the four quarter arcs chain
                // my2→my7→my10→my13→my2 into one closed circle.
                Arc RCarc_1 = Arc.Create(my2, my7, my4); Arc RCarc_2 = Arc.Create(my7, my10, my5); Arc RCarc_3 = Arc.Create(my10, my13, my14); Arc RCarc_4 = Arc.Create(my13, my2, my15);
                R_curveArray.Append(RCarc_1); R_curveArray.Append(RCarc_2); R_curveArray.Append(RCarc_3); R_curveArray.Append(RCarc_4);
                // The rectangle corners relative to TopPoint are dy1 (w/2, L/2), dy3 (w/2, -L/2),
                // dy5 (-w/2, -L/2) and dy6 (-w/2, L/2), with w along c1 and L along StartDir. For
                // example, a width of 300 and a length of 200 put dy1 at (150, 100).
                dy1 = c1.Multiply(m_width / 2); dy1 = dy1.Add(m_startDir.Multiply(m_length / 2));
                dy2 = m_startDir.Multiply(m_length); dy2 = dy2.Negate();
                dy3 = dy1.Add(dy2);

                dy4 = c1.Multiply(m_width); dy4 = dy4.Negate();
                dy5 = dy3.Add(dy4);
                dy6 = m_startDir.Multiply(m_length); dy6 = dy5.Add(dy6);
                //Global coordinates system
                dy1 = dy1.Add(m_topPoint); dy3 = dy3.Add(m_topPoint); dy5 = dy5.Add(m_topPoint); dy6 = dy6.Add(m_topPoint);
                Line L_1 = Line.CreateBound(dy1, dy3); Line L_2 = Line.CreateBound(dy3, dy5); Line L_3 = Line.CreateBound(dy5, dy6); Line L_4 = Line.CreateBound(dy6, dy1);


                C_curveArray.Append(L_1);
                C_curveArray.Append(L_2);
                C_curveArray.Append(L_3);
                C_curveArray.Append(L_4);

                // Both outlines are also drawn as model curves on their own planes before the
                // blend is made.
                FamilyCreator.NewModelCurveArray(R_curveArray, operSP1);
                FamilyCreator.NewModelCurveArray(C_curveArray, operSP2);
                // This solid blend takes the rectangle as its top profile and the circle as its
                // base profile.
                BExrt = FamilyCreator.NewBlend(true, C_curveArray, R_curveArray, operSP2);

                //
                //       Second group of profile
                //

                C_curveArray = new CurveArray();
                // The arrays are renewed for the inner profiles and their roles swap: from here
                // on, C_curveArray holds the inner circle and R_curveArray the inner rectangle.
                R_curveArray = new CurveArray();

                // The inner radius is the outer radius less one wall, floored at half of tdouble1
                // so it stays positive. For example, a 100 mm radius and a 5 mm wall give c2 = 95
                // mm.
                double c2 = (m_diameter1 / 2 - m_faceThickness);
                if (c2 < (tdouble1 / 2.0))
                {
                    c2 = tdouble1 / 2.0;
                }
                // This repeats the outer circle's four-arc construction, with c2 in place of the
                // outer radius.
                double factor_1 = c2 / (Math.Sqrt(2.0));                //  It will get a square magnitude accroding to circle sectional Diameter
                my2 = c1.Multiply(factor_1); my3 = m_startDir.Multiply(factor_1);
                my2 = my2.Add(my3);

                my6 = m_startDir.Multiply(2 * factor_1);
                my8 = my6.Negate();
                my7 = my2.Add(my8);

                my9 = c1.Multiply(2 * factor_1);
                my11 = my9.Negate();
                my10 = my7.Add(my11);

                my12 = m_startDir.Multiply(2 * factor_1);
                my13 = my10.Add(my12);

                my4 = c1.Multiply(c2); my5 = m_startDir.Multiply(-c2); my14 = c1.Multiply(-c2); my15 = m_startDir.Multiply((c2));

                //Traslate to Build Horizontal situated plane With Base level

                my2 = my2.Add(m_basePoint); my7 = my7.Add(m_basePoint); my10 = my10.Add(m_basePoint); my13 = my13.Add(m_basePoint);
                my4 = my4.Add(m_basePoint); my5 = my5.Add(m_basePoint); my14 = my14.Add(m_basePoint); my15 = my15.Add(m_basePoint);

                Arc CCarc_1 = Arc.Create(my2, my7, my4); Arc CCarc_2 = Arc.Create(my7, my10, my5); Arc CCarc_3 = Arc.Create(my10, my13, my14); Arc CCarc_4 = Arc.Create(my13, my2, my15);
                C_curveArray.Append(CCarc_1); C_curveArray.Append(CCarc_2); C_curveArray.Append(CCarc_3); C_curveArray.Append(CCarc_4);
                // The inner rectangle is two wall thicknesses smaller in each direction in
                // total, which is a full wall on each side, like the circle, which loses a full
                // wall from its radius.
                double my_width = m_width - 2 * m_faceThickness;
                double my_length = m_length - 2 * m_faceThickness;

                // The corners use the same construction as the outer rectangle but with the
                // reduced sizes. Unlike the outer sizes, these reduced sizes are not floored.
                C_1 = c1.Multiply(my_width / 2); C_1 = C_1.Add(m_startDir.Multiply(my_length / 2));
                C_2 = m_startDir.Multiply(my_length); C_2 = C_2.Negate();
                C_3 = C_1.Add(C_2);

                C_4 = c1.Multiply(my_width); C_4 = C_4.Negate();
                m_1 = C_3.Add(C_4);
                m_2 = m_startDir.Multiply(my_length); m_3 = m_1.Add(m_2);
                //Global coordinates system
                C_1 = C_1.Add(m_topPoint); C_3 = C_3.Add(m_topPoint); m_1 = m_1.Add(m_topPoint); m_3 = m_3.Add(m_topPoint);
                Line sL_1 = Line.CreateBound(C_1, C_3); Line sL_2 = Line.CreateBound(C_3, m_1); Line sL_3 = Line.CreateBound(m_1, m_3); Line sL_4 = Line.CreateBound(m_3, C_1);

                R_curveArray.Append(sL_1);
                R_curveArray.Append(sL_2);
                R_curveArray.Append(sL_3);
                R_curveArray.Append(sL_4);

                FamilyCreator.NewModelCurveArray(R_curveArray, operSP2);
                FamilyCreator.NewModelCurveArray(C_curveArray, operSP1);
                // isSolid false makes this a void blend. Its top is again the rectangle and its
                // base the circle, matching the solid blend.
                BExrt_1 = FamilyCreator.NewBlend(false, R_curveArray, C_curveArray, operSP2);

                // The two blends are fetched back as elements and cast to CombinableElement, so
                // that CombineElements can join the solid and the void into one combination.
                e1 = m_familyDocument.GetElement(BExrt.Id);
                e2 = m_familyDocument.GetElement(BExrt_1.Id);

                CombineElementArr = new CombinableElementArray();

                comele1 = e1 as CombinableElement;
                comele2 = e2 as CombinableElement;

                CombineElementArr.Append(comele1);
                CombineElementArr.Append(comele2);
                m_familyDocument.CombineElements(CombineElementArr);


            }
            catch (System.Exception ex)
            {
                // An exception at any step stops the rest, so a solid blend made before the
                // failure can remain without its void.
                m_errCount = m_errCount + 1;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDCir_Rect_Reduction/" + "Unexpected exceptions occur When Creating Cir_Rect_Reduction : " + ex.ToString() + "\r\n";
            }
        }


        #endregion
        public QMDCir_Rect_Reduction()
        { }
    }
    #endregion
}
