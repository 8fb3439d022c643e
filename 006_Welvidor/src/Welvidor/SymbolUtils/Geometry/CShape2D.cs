/*
 * Builds closed 2D outlines for filled polygons, circles, sectors, segments, rings and ring pieces
 * as Revit curve loops, and collects them in a list. Each public method creates a fresh CBase2D
 * and asks it for the lines and arcs of one outline. When those pieces succeed, it wraps that
 * CBase2D's curve array in a new CurveArrArray and appends it to shapes. Exceptions inside the
 * shape methods are caught and turned into a false result, while errCount and errInfo keep growing
 * across calls on the same instance. The four-point polygon may reduce itself to one triangle, or
 * split into two, by calling the three-point overload.
 */
using System.Collections.Generic;
using System;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils.Utility;

namespace Welvidor.SymbolUtils.Geometry
{
    class CShape2D
    {
        /// <summary>
        /// Running total of reported errors: each failed shape adds one for itself plus whatever
        /// count its CBase2D reported, and nothing in this class resets it.
        /// </summary>
        int m_errCount;
        /// <summary>
        /// Accumulated error text that every failure appends to; it starts null, which string
        /// concatenation treats as empty.
        /// </summary>
        string m_errorInfo;

        /// <summary>
        /// Holds one CurveArrArray per successfully built shape, in call order; a failed call adds
        /// nothing.
        /// </summary>
        List<CurveArrArray> m_shapes;

        public CShape2D()
        {
            m_shapes = new List<CurveArrArray>();
        }

        public int errCount
        {
            get { return m_errCount; }
        }

        public string errInfo
        {
            get { return m_errorInfo; }
        }

        public List<CurveArrArray> shapes
        {
            get { return m_shapes; }
        }

        /// <summary>
        /// Closes the polygon by joining each point to the next and the last point back to the
        /// first, so three points give edges 0-1, 1-2 and 2-0. states starts true and is ANDed with
        /// the negation of each newLine result, so it ends false once any call has returned true;
        /// the shape is kept in that case, provided at least one curve was stored.
        /// </summary>
        public bool newFilledPolyLine(List<XYZ> pointList)
        {
            try
            {
                CBase2D tempPart = new CBase2D();

                bool states = true;

                for (int i = 0; i < pointList.Count; i++)
                {
                    if (i != pointList.Count - 1)
                        states &= !tempPart.newLine(pointList[i], pointList[i + 1]);
                    else
                        states &= !tempPart.newLine(pointList[i], pointList[0]);
                }

                if (tempPart.curves.Size > 0 && states == false)
                {
                    CurveArrArray tempShape = new CurveArrArray();

                    tempShape.Append(tempPart.curves);

                    m_shapes.Add(tempShape);

                    return true;
                }

                // Error details are passed up only when CBase2D recorded errors; a plain false
                // result with no part errors leaves errCount unchanged.
                if (tempPart.errCount > 0)
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Static Filled PolyLine : \r\n";
                    m_errCount += tempPart.errCount;
                    m_errorInfo += tempPart.errInfo;
                }

                return false;
            }
            catch (Exception ex)
            {
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Static Filled PolyLine : " + ex.ToString() + "\r\n";
                return false;
            }
        }

        /// <summary>
        /// The non-short-circuit &amp; makes all three newLine calls run even if an earlier one
        /// fails, so each edge's errors reach tempPart before they are copied up.
        /// </summary>
        public bool newFilledPolyLine(XYZ endPoint0, XYZ endPoint1, XYZ endPoint2)
        {

            try
            {
                CBase2D tempPart = new CBase2D();

                if (tempPart.newLine(endPoint0, endPoint1) &
                        tempPart.newLine(endPoint1, endPoint2) &
                        tempPart.newLine(endPoint2, endPoint0))
                {
                    CurveArrArray tempShape = new CurveArrArray();

                    tempShape.Append(tempPart.curves);

                    m_shapes.Add(tempShape);

                    return true;
                }

                if (tempPart.errCount > 0)
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Static Filled PolyLine : \r\n";
                    m_errCount += tempPart.errCount;
                    m_errorInfo += tempPart.errInfo;
                }

                return false;
            }
            catch (Exception ex)
            {
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Static Filled PolyLine : " + ex.ToString() + "\r\n";
                return false;
            }
        }



        public bool newFilledPolyLine(XYZ endPoint0, XYZ endPoint1, XYZ endPoint2, XYZ endPoint3)
        {
            try
            {
                CSupport support = new CSupport();

                // A side shorter than 0.1 is treated as collapsed: its two corners merge and the
                // remaining three points are drawn as a triangle. For example, p0 = (0,0,0) and p1
                // = (0.05,0,0) give the triangle p1, p2, p3.
                if (endPoint0.DistanceTo(endPoint1) < 0.1)
                    return newFilledPolyLine(endPoint1, endPoint2, endPoint3);


                if (endPoint1.DistanceTo(endPoint2) < 0.1)
                    return newFilledPolyLine(endPoint0, endPoint2, endPoint3);

                if (endPoint2.DistanceTo(endPoint3) < 0.1)
                    return newFilledPolyLine(endPoint0, endPoint1, endPoint3);

                if (endPoint3.DistanceTo(endPoint0) < 0.1)
                    return newFilledPolyLine(endPoint1, endPoint2, endPoint0);

                Line line0 = null;
                Line line1 = null;

                bool checkL03 = false;
                bool checkL12 = false;

                XYZ intersectPoint = null;

                line0 = Line.CreateBound(endPoint0, endPoint1);
                line1 = Line.CreateBound(endPoint2, endPoint3);

                // Tests the opposite sides 0-1 and 2-3, with a null result treated as no crossing.
                // The point is kept in intersectPoint03 because intersectPoint is reused for the
                // second pair.
                intersectPoint = support.GetIntersection(line0, line1);
                if (intersectPoint == null)
                    checkL03 = true;
                XYZ intersectPoint03 = intersectPoint;

                line0 = Line.CreateBound(endPoint1, endPoint2);
                line1 = Line.CreateBound(endPoint3, endPoint0);

                intersectPoint = support.GetIntersection(line0, line1);
                if (intersectPoint == null)
                    checkL12 = true;

                // Neither pair of opposite sides crosses, so the four points are drawn as one
                // four-edge loop.
                if (checkL03 && checkL12)
                {

                    CBase2D tempPart = new CBase2D();

                    if (tempPart.newLine(endPoint0, endPoint1) &
                            tempPart.newLine(endPoint1, endPoint2) &
                            tempPart.newLine(endPoint2, endPoint3) &
                            tempPart.newLine(endPoint3, endPoint0))
                    {
                        CurveArrArray tempShape = new CurveArrArray();

                        tempShape.Append(tempPart.curves);

                        m_shapes.Add(tempShape);

                        return true;
                    }

                    if (tempPart.errCount > 0)
                    {
                        m_errCount++;
                        m_errorInfo += "Unexpected exceptions occur When Creating Static Filled PolyLine : \r\n";
                        m_errCount += tempPart.errCount;
                        m_errorInfo += tempPart.errInfo;
                    }

                    return false;
                }
                else
                    if (!checkL03 && checkL12)
                        return (newFilledPolyLine(intersectPoint03, endPoint3, endPoint0) &&
                            newFilledPolyLine(intersectPoint03, endPoint1, endPoint2));


                    else
                        if (checkL03 && !checkL12)
                            return (newFilledPolyLine(intersectPoint, endPoint0, endPoint1) &&
                            newFilledPolyLine(intersectPoint, endPoint2, endPoint3));
            }
            catch (Exception ex)
            {
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Static Filled PolyLine : " + ex.ToString() + "\r\n";
                return false;
            }
            return false;
        }



        /// <summary>
        /// The loop comes from CBase2D.newTwoArcCircle, and only its boolean result decides whether
        /// the shape is stored.
        /// </summary>
        public bool newFilledCircle(XYZ centerPoint, double radius)
        {

            try
            {
                CBase2D tempPart = new CBase2D();

                if (tempPart.newTwoArcCircle(centerPoint, radius))
                {
                    CurveArrArray tempShape = new CurveArrArray();

                    tempShape.Append(tempPart.curves);

                    m_shapes.Add(tempShape);

                    return true;
                }
                if (tempPart.errCount > 0)
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Circle : \r\n";
                    m_errCount += tempPart.errCount;
                    m_errorInfo += tempPart.errInfo;
                }

                return false;
            }
            catch (Exception ex)
            {
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Circle : " + ex.ToString() + "\r\n";
                return false;
            }
        }

        /// <summary>
        /// Builds a pie slice as a line from the centre to the arc start, then the arc from angle 0
        /// to angle (measured from xAxis toward yAxis), then a line from the arc end back to the
        /// centre, closing the loop in that order.
        /// </summary>
        public bool newFilledSector(XYZ centerPoint, double radius, double angle, XYZ xAxis, XYZ yAxis)
        {
            try
            {
                CBase2D tempPart = new CBase2D();

                Curve tempCurve = null;

                XYZ endPoint1 = null;

                XYZ endPoint0 = null;

                bool check1 = false;
                bool check0 = false;
                bool check = false;

                tempCurve = null;

                // Arc.Create requires unit-length axes, so both are normalized before use. The arc
                // built here only supplies the endpoints; CBase2D builds its own copy of the arc
                // for the loop.
                xAxis = xAxis.Normalize();
                yAxis = yAxis.Normalize();

                tempCurve = Arc.Create(centerPoint, radius, 0, angle, xAxis, yAxis);

                if (tempCurve != null)
                {
                    endPoint0 = tempCurve.GetEndPoint(0);
                    endPoint1 = tempCurve.GetEndPoint(1);
                    check0 = tempPart.newLine(centerPoint, endPoint0);
                    check1 = tempPart.newArc( centerPoint, radius, 0, angle, xAxis, yAxis);
                    check = tempPart.newLine(endPoint1, centerPoint);

                }
                // All three pieces must succeed. If tempCurve is null the flags stay false and the
                // shape is rejected.
                if (check0 && check1 && check)
                {
                    CurveArrArray tempShape = new CurveArrArray();
                    tempShape.Append(tempPart.curves);
                    m_shapes.Add(tempShape);
                    return true;
                }
                if (tempPart.errCount > 0)
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Sector : \r\n";
                    m_errCount += tempPart.errCount;
                    m_errorInfo += tempPart.errInfo;
                }

                return false;
            }
            catch (Exception ex)
            {
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Sector: " + ex.ToString() + "\r\n";
                return false;
            }
        }

        /// <summary>
        /// Builds the region between an arc and its chord: a line from the arc end back to its
        /// start, followed by the arc itself, using the same Arc.Create endpoints as the sector.
        /// </summary>
        public bool newFilledSegment(XYZ centerPoint, double radius, double angle, XYZ xAxis, XYZ yAxis)
        {
            try
            {
                CBase2D tempPart = new CBase2D();

                Curve tempCurve = null;

                XYZ endPoint1 = null;

                XYZ endPoint0 = null;

                bool check = false;

                tempCurve = null;

                xAxis = xAxis.Normalize();
                yAxis = yAxis.Normalize();

                tempCurve = Arc.Create(centerPoint, radius, 0, angle, xAxis, yAxis);

                if (tempCurve != null)
                {
                    endPoint1 = tempCurve.GetEndPoint(1);
                    endPoint0 = tempCurve.GetEndPoint(0);
                    // Using & rather than && keeps the arc call running even after a failed chord,
                    // so both pieces can report errors.
                    check = tempPart.newLine(endPoint1, endPoint0);
                    check = check & tempPart.newArc(centerPoint, radius, 0, angle, xAxis, yAxis);

                }
                if (check)
                {

                    CurveArrArray tempShape = new CurveArrArray();

                    tempShape.Append(tempPart.curves);

                    m_shapes.Add(tempShape);

                    return true;
                }

                if (tempPart.errCount > 0)
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Segment : \r\n";
                    m_errCount += tempPart.errCount;
                    m_errorInfo += tempPart.errInfo;
                }

                return false;
            }
            catch (Exception ex)
            {
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Segment : " + ex.ToString() + "\r\n";
                return false;
            }
        }

        /// <summary>
        /// Two concentric circles go into the same CurveArray: the outer at radius and the inner at
        /// radius minus width. For radius 10 and width 2, the inner radius is 8.
        /// </summary>
        public bool newFilledRing(XYZ centerPoint, double radius, double width)
        {
            try
            {
                CBase2D tempPart = new CBase2D();

                double temp = radius - width;

                bool check0 = tempPart.newCircle(centerPoint, radius);

                bool check1 = tempPart.newCircle(centerPoint, temp);

                if (check0)
                {
                    CurveArrArray tempShape = new CurveArrArray();

                    tempShape.Append(tempPart.curves);

                    m_shapes.Add(tempShape);

                    return true;
                }
                if (tempPart.errCount > 0)
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Ring : \r\n";
                    m_errCount += tempPart.errCount;
                    m_errorInfo += tempPart.errInfo;
                }

                return false;
            }
            catch (Exception ex)
            {
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Ring : " + ex.ToString() + "\r\n";
                return false;
            }
        }


        /// <summary>
        /// Builds an annular sector as an outer arc, a radial line inward by width at the arc end,
        /// an inner arc, and a radial line back out at the arc start.
        /// </summary>
        public bool newFilledRingSector(XYZ centerPoint, double radius, double width, double angle, XYZ xAxis, XYZ yAxis)
        {
            try
            {
                CBase2D tempPart = new CBase2D();

                Arc tempCurve = null;

                XYZ p1 = null;
                XYZ p0 = null;
                XYZ pc = null;
                XYZ p1_ = null;
                XYZ p0_ = null;
                XYZ pc_ = null;


                double temp = radius - width;

                bool check = tempPart.newArc(centerPoint, radius, 0, angle, xAxis, yAxis, ref tempCurve);

                // The arc's start, end, midpoint (normalized parameter 0.5) and centre are passed
                // through CUnit.feetTommXYZ before the offsets below are computed from them.
                p1 = CUnit.feetTommXYZ(tempCurve.GetEndPoint(0));
                p0 = CUnit.feetTommXYZ(tempCurve.GetEndPoint(1));
                pc = CUnit.feetTommXYZ(tempCurve.Evaluate(0.5, true));
                pc_ = CUnit.feetTommXYZ(tempCurve.Center);

                // Each inner point is its outer point moved by width along the unit vector
                // pointing toward the centre.
                XYZ temp1 = pc_.Subtract(p0).Normalize();
                p1_ = p0.Add(temp1.Multiply(width));

                check = check & tempPart.newLine(p0, p1_);

                XYZ temp2 = pc_.Subtract(pc).Normalize();
                XYZ pc__ = pc.Add(temp2.Multiply(width));

                XYZ temp0 = pc_.Subtract(p1).Normalize();
                p0_ = p1.Add(temp0.Multiply(width));

                // The inner arc runs from the point below the arc's end to the point below its
                // start, passing through the offset midpoint. It is therefore traversed opposite
                // to the outer arc, and the loop closes.
                check = check & tempPart.newArc(p1_, p0_, pc__);

                check = check & tempPart.newLine(p0_, p1);

                if (check)
                {
                    CurveArrArray tempShape = new CurveArrArray();

                    tempShape.Append(tempPart.curves);

                    m_shapes.Add(tempShape);

                    return true;
                }

                if (tempPart.errCount > 0)
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Ring : \r\n";
                    m_errCount += tempPart.errCount;
                    m_errorInfo += tempPart.errInfo;
                }

                return false;
            }
            catch (Exception ex)
            {
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Ring : " + ex.ToString() + "\r\n";
                return false;
            }
        }

        /// <summary>
        /// Builds the band between the arc and a cut parallel to its chord: the inner end points
        /// come from sliding along the chord rather than toward the centre.
        /// </summary>
        public bool newFilledRingSegmnet(XYZ centerPoint, double radius, double width, double angle, XYZ xAxis, XYZ yAxis)
        {
            try
            {
                CBase2D tempPart = new CBase2D();

                Arc tempCurve = null;

                XYZ p1 = null;
                XYZ p0 = null;
                XYZ pc = null;
                XYZ p1_ = null;
                XYZ pc_ = null;
                XYZ p0__ = null;

                double temp = radius - width;

                bool check = tempPart.newArc(centerPoint, radius, 0, angle, xAxis, yAxis, ref tempCurve);

                p1 = CUnit.feetTommXYZ(tempCurve.GetEndPoint(0));
                p0 = CUnit.feetTommXYZ(tempCurve.GetEndPoint(1));
                pc = CUnit.feetTommXYZ(tempCurve.Evaluate(0.5, true));
                pc_ = CUnit.feetTommXYZ(tempCurve.Center);

                XYZ temp1 = p1.Subtract(p0).Normalize();

                double length = radius - width;
                // length simplifies to width * sin(angle / 2), the difference between the outer
                // half-chord and the half-chord of a circle of radius minus width. For radius 10,
                // width 2 and angle π/3, sin(π/6) = 0.5 gives 10·0.5 − 8·0.5 = 1.
                length = radius * Math.Sin(angle / 2) - length * Math.Sin(angle / 2);

                // Moves from the arc's end toward its start along the chord by length; p0__ below
                // mirrors this from the start toward the end.
                p1_ = p0.Add(temp1.Multiply(length));

                check = check & tempPart.newLine(p0, p1_);

                XYZ temp2 = pc_.Subtract(pc).Normalize();
                XYZ pc__ = pc.Add(temp2.Multiply(width));

                XYZ temp0 = p0.Subtract(p1).Normalize();
                p0__ = p1.Add(temp0.Multiply(length));

                // The middle arc passes through the two chord points and the arc midpoint pulled
                // width toward the centre. The loop then closes back along the chord to the arc
                // start.
                check = check & tempPart.newArc(p1_, p0__, pc__);

                check = check & tempPart.newLine(p0__, p1);

                if (check)
                {
                    CurveArrArray tempShape = new CurveArrArray();

                    tempShape.Append(tempPart.curves);

                    m_shapes.Add(tempShape);

                    return true;
                }

                if (tempPart.errCount > 0)
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Ring : \r\n";
                    m_errCount += tempPart.errCount;
                    m_errorInfo += tempPart.errInfo;
                }

                return false;
            }
            catch (Exception ex)
            {
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Static Filled Ring : " + ex.ToString() + "\r\n";
                return false;
            }
        }
    }
}
