/*
 * Triangle geometry on three points, worked in X and Y: interior-angle tests, splitting an obtuse
 * triangle, the incircle radius and center, and the middle point of an arc between each pair of
 * vertices. calcThreeArcs loops over the sides and calls thirdPointOfArc. That method reorders the
 * points with smallestAngleEdgeWithGivenEdge and then intersects two lines to find the arc's
 * center. Z is copied from one input point rather than solved.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.SymbolUtils.Utility
{
    class CTriangle
    {
        private List<XYZ> smallestAngleEdgeWithGivenEdge(XYZ endPoint0, XYZ endPoint1, XYZ otherPoint)
        {
            List<XYZ> pointList = null;
            pointList = new List<XYZ>();
            // Orders the endpoints around otherPoint, starting with the endpoint whose angle to
            // otherPoint, folded into 0..π/2, is smaller. For example, endpoints (0,0,0) and
            // (4,0,0) with otherPoint (3,1,0) give about 18.4° and 45°, so the order is
            // (0,0,0),(3,1,0),(4,0,0). The result is null only when all three inputs are null.
            if ((endPoint0 != null) || (endPoint1 != null) || (otherPoint != null))
            {
                double angle1 = 0;
                double angle0 = 0;

                angle1 = otherPoint.Subtract(endPoint0).AngleTo(endPoint1.Subtract(endPoint0));
                angle0 = endPoint0.Subtract(endPoint1).AngleTo(otherPoint.Subtract(endPoint1));

                if (angle1 > (Math.PI / 2))
                {
                    angle1 = Math.PI - angle1;
                }
                if (angle0 > (Math.PI / 2))
                {
                    angle0 = Math.PI - angle0;
                }

                if (angle1 < angle0)
                {
                    pointList.Add(endPoint0);
                    pointList.Add(otherPoint);
                    pointList.Add(endPoint1);
                }
                else
                {
                    pointList.Add(endPoint1);
                    pointList.Add(otherPoint);
                    pointList.Add(endPoint0);
                }
            }
            else
            {
                pointList = null;
            }
            return pointList;
        }
        private XYZ thirdPointOfArc(XYZ endPoint0, XYZ endPoint1, XYZ otherPoint)
        {
            List<XYZ> properPoints = null;
            XYZ center = null, newCenter = null, point0 = null;
            double A = 0, C = 0, diffCenterY = 0, yY0Y1 = 0, slopeY0Y1 = 0, constantY0Y1 = 0;
            double slopeYpY2 = 0, constantYpY2 = 0, radius = 0;
            bool equalY = false, equalX = false, equalX1Y2 = false, equalY1Y2 = false;
            short count = 0;

            properPoints = this.smallestAngleEdgeWithGivenEdge(endPoint0, endPoint1, otherPoint);
            count = 0;
            // After this loop, endPoint0 is the chosen endpoint, endPoint1 holds the original
            // otherPoint and otherPoint holds the other endpoint, so endPoint0–otherPoint is the
            // chord.
            foreach (XYZ temp in properPoints)
            {
                if (temp != null)
                {
                    if (count == 0) endPoint0 = temp;
                    else if (count == 1) endPoint1 = temp;
                    else if (count == 2) otherPoint = temp;
                    count++;
                }

            }
            A = 0;
            C = 0;
            diffCenterY = 0;
            yY0Y1 = 0;
            slopeY0Y1 = 0;
            constantY0Y1 = 0;
            slopeYpY2 = 0;
            constantYpY2 = 0;
            radius = 0;
            equalX1Y2 = false;
            equalY1Y2 = false;
            equalX = false;
            equalY = false;
            // center is the chord midpoint. The new center lies on the line through endPoint0
            // perpendicular to endPoint0–endPoint1 and on the chord's perpendicular bisector. The
            // circle therefore passes through both chord ends and touches the endPoint0–endPoint1
            // line at endPoint0.
            center = endPoint0.Add(otherPoint);
            center = center.Divide(2);
            // An axis-aligned edge has no finite perpendicular slope, so it fixes a coordinate
            // directly: the tangent edge fixes A or C at endPoint0, and the chord fixes it at the
            // midpoint. The tests use exact equality, and the chord is tested only when the
            // tangent edge is not axis-aligned.
            if ((endPoint1.Y - endPoint0.Y == 0) || (endPoint1.X - endPoint0.X == 0))//case Y0Y1height == 0 ||  X0Y1Height == 0
            {
                if (endPoint1.Y - endPoint0.Y == 0)
                {
                    A = endPoint0.X;
                    equalY1Y2 = true;

                }
                if (endPoint1.X - endPoint0.X == 0)
                {
                    C = endPoint0.Y;
                    equalX1Y2 = true;
                }
            }
            else if ((otherPoint.Y - endPoint0.Y == 0) || (otherPoint.X - endPoint0.X == 0))
            {
                if (otherPoint.Y - endPoint0.Y == 0)
                {
                    A = center.X;
                    equalY = true;
                }
                if (otherPoint.X - endPoint0.X == 0)
                {
                    C = center.Y;
                    equalX = true;
                }
            }
            if ((!equalX1Y2) && (!equalY1Y2))
            {
                yY0Y1 = endPoint1.Y - endPoint0.Y;
                slopeY0Y1 = -1 * (1 / (yY0Y1 / (endPoint1.X - endPoint0.X)));
                constantY0Y1 = endPoint0.Y - slopeY0Y1 * endPoint0.X;
            }
            if ((!equalX) && (!equalY))
            {
                diffCenterY = otherPoint.Y - endPoint0.Y;
                // constantYpY2 briefly holds the chord's slope, then is replaced by the intercept
                // of the bisector through center.
                constantYpY2 = diffCenterY / (otherPoint.X - endPoint0.X);
                slopeYpY2 = -1 * (1 / constantYpY2);
                constantYpY2 = center.Y - slopeYpY2 * center.X;
            }

            // Intersects the two lines, using a coordinate fixed above wherever one was set.
            if ((!equalX1Y2) && (!equalY1Y2) && (!equalX) && (!equalY))
            {
                A = (constantYpY2 - constantY0Y1) / (slopeY0Y1 - slopeYpY2);
                C = slopeYpY2 * A + constantYpY2;
            }
            else if ((!equalX1Y2) && (equalY1Y2) && (!equalX) && (!equalY))
            {
                C = slopeYpY2 * A + constantYpY2;
            }
            else if ((equalX1Y2) && (!equalY1Y2) && (!equalX) && (!equalY))
            {
                A = (C - constantYpY2) / slopeYpY2;
            }
            else if ((!equalX1Y2) && (!equalY1Y2) && (!equalX) && (equalY))
            {
                C = slopeY0Y1 * A + constantY0Y1;
            }
            else if ((!equalX1Y2) && (!equalY1Y2) && (equalX) && (!equalY))
            {
                A = (C - constantY0Y1) / slopeY0Y1;
            }
            // For the example above, the chord fixes A = 2, and the tangent toward (3,1) gives
            // slope −3 through the origin, so C = −6. The radius is then √40 ≈ 6.32, and the
            // returned middle point of the arc is about (2,0.32,0).
            newCenter = new XYZ(A, C, endPoint0.Z);
            radius = newCenter.DistanceTo(endPoint0);
            XYZ vec = center.Subtract(newCenter).Normalize();
            point0 = newCenter.Add(vec.Multiply(radius));
            if (point0 != null)
                return point0;
            else
                return null;
        }
        public bool isAcuteTriangle(XYZ point1, XYZ point2 , XYZ point3)
        {
            // All three angles are measured unless all inputs are null. A right angle passes
            // because the test is <= π/2.
            if ((point1 != null) || (point2!= null) || (point3 != null))
            {
                double angle1 = 0, angle2 = 0, angle3 = 0;

                angle1 = point2.Subtract(point1).AngleTo(point3.Subtract(point1));
                angle2 = point1.Subtract(point2).AngleTo(point3.Subtract(point2));
                angle3 = point1.Subtract(point3).AngleTo(point2.Subtract(point3));

                if ( (angle1 <= Math.PI/2) && (angle2 <= Math.PI/2  ) && (angle3 <= Math.PI/2 ))
                {
                    return true;
                }
            }
                return false;
        }


        public List<XYZ> divideInToTwo(XYZ point1, XYZ point2, XYZ point3)
        {
            List<XYZ> pointList = null;
            pointList = new List<XYZ>();
            // An angle above π/2 cuts the triangle from that vertex to the midpoint of the
            // opposite side, giving two triples that each start at the obtuse vertex. For example,
            // (0,0,0),(2,0,0),(-1,1,0) has 135° at point1 and yields
            // (0,0,0),(2,0,0),(0.5,0.5,0),(0,0,0),(0.5,0.5,0),(-1,1,0). Otherwise the list is
            // empty.
            if ((point1 != null) || (point2 != null) || (point3 != null))
            {
                double angle1 = 0, angle2 = 0, angle3 = 0;
                XYZ t1 = null, t2 = null, t3 = null;
                t3 = null;
                t2 = null;
                t1 = null;


                angle1 = point2.Subtract(point1).AngleTo(point3.Subtract(point1));
                angle2 = point1.Subtract(point2).AngleTo(point3.Subtract(point2));
                angle3 = point1.Subtract(point3).AngleTo(point2.Subtract(point3));

                

                if (angle1 > Math.PI / 2)
                {
                    t3 = point2.Add(point3).Divide(2);
                    if (t3 != null)
                    {
                        pointList.Add(point1);
                        pointList.Add(point2);
                        pointList.Add(t3);
                        pointList.Add(point1);
                        pointList.Add(t3);
                        pointList.Add(point3);
                        return pointList;
                    }
                }
                else if (angle2 > Math.PI / 2)
                {
                    t1 = point3.Add(point1).Divide(2);
                    if (t1 != null)
                    {
                        pointList.Add(point2);
                        pointList.Add(point1);
                        pointList.Add(t1);
                        pointList.Add(point2);
                        pointList.Add(t1);
                        pointList.Add(point3);
                        return pointList;
                    }
                }
                else if (angle3 > Math.PI / 2)
                {
                    t2 = point1.Add(point2).Divide(2);
                    if (t2 != null)
                    {
                        pointList.Add(point3);
                        pointList.Add(point1);
                        pointList.Add(t2);
                        pointList.Add(point3);
                        pointList.Add(t2);
                        pointList.Add(point2);
                        return pointList;
                    }
                }
            }
            return pointList;
        }

        public double radiusOfIncenralCicle(XYZ point1,XYZ point2,XYZ point3)
        {
            double radius = 0, areaOfTriangle = 0, halfOfCircum;

            // Divides the shoelace area on X and Y by the half perimeter in 3D, which gives the
            // incircle radius for points at one Z. For example, (0,0,0),(3,0,0),(0,4,0) gives 6/6
            // = 1, and collinear points give 0.
            areaOfTriangle = Math.Abs(0.5 * (point1.X *(point2.Y - point3.Y) + point2.X * (point3.Y - point1.Y) + point3.X * (point1.Y - point2.Y)));
            halfOfCircum = (point1.DistanceTo(point2) + point2.DistanceTo(point3) + point3.DistanceTo(point1)) / 2;
            radius = areaOfTriangle / halfOfCircum;

            return radius;
        }

        public XYZ centerOfIncentralCircle(XYZ point1, XYZ point2, XYZ point3)
        {
            double a = 0, b = 0, c = 0;
            a = point2.DistanceTo(point3);
            b = point1.DistanceTo(point3);
            c = point1.DistanceTo(point2);

            double tempVal = a + b + c;
            XYZ center;

            // Each vertex is weighted by the length of the side opposite it. For that triangle, a
            // = 5, b = 4 and c = 3 give (12/12, 12/12) = (1,1), with Z taken from point1.
            double tempX = (a * point1.X + b * point2.X + c * point3.X) / tempVal;
            double tempY = (a * point1.Y + b * point2.Y + c * point3.Y) / tempVal;

            center = new XYZ(tempX, tempY, point1.Z);

            return center;
        }

        public List<XYZ> calcThreeArcs(XYZ point1, XYZ point2, XYZ point3)
        {
            List<XYZ> arcList = null;
            short count = 0, next = 0, pre = 0;
            XYZ[] pointArray = null;
            XYZ arc3 = null;
            arcList = new List<XYZ>();

            arcList.Add(point1);
            arcList.Add(point2);
            arcList.Add(point3);
            pointArray = arcList.ToArray();
            // Arc i joins point i and the next point, with the remaining point as the third
            // argument; indices wrap, so i = 2 uses points 2 and 0. The arc points follow the
            // inputs at indices 3 to 5, and a null one is skipped.
            for (count = 0; count < 3; count++)
            {
                next = Convert.ToInt16(count + 1);
                if (next > 2) next = Convert.ToInt16(next - 3);
                pre = Convert.ToInt16(count + 2);
                if (pre > 2) pre = Convert.ToInt16(pre - 3);
                arc3 = this.thirdPointOfArc((XYZ)pointArray.GetValue(count), (XYZ)pointArray.GetValue(next), (XYZ)pointArray.GetValue(pre));
                if (arc3 != null)
                {
                    arcList.Add(arc3);
                }
            }
            return arcList;
        }

    }
}
