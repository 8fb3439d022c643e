/*
 * Builds filled 2D annotation shapes as lists of curves: triangles, quadrilaterals, circles, arc
 * segments and ring pieces. Each public builder fills a fresh CBase2D with curves and, on success,
 * appends its curves collection to m_shapes as one CurveArray. The quadrilateral builders reduce
 * to the triangle builders by dropping near-coincident corners or by splitting at edge-line
 * intersections. A triangle that is not acute is split into two triangles and each half is
 * processed again. Exceptions are caught per call, shown in a message box, counted in m_errCount
 * and appended to m_errorInfo, and the method then returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Welvidor.SymbolUtils.Utility;


namespace Welvidor.SymbolUtils.Geometry
{
	class CAnnoShape2D
	{	
		/// <summary>
		/// Number of exceptions caught across all builder calls on this instance; it is never
		/// reset.
		/// </summary>
		private int m_errCount;
		/// <summary>
		/// Accumulated exception text, one entry per caught exception, each ending with CRLF; it
		/// stays null until the first failure.
		/// </summary>
		private string m_errorInfo;

		/// <summary>
		/// One CurveArray per successfully built shape or sub-triangle; callers read it through
		/// shapes after building.
		/// </summary>
		private List<CurveArray> m_shapes;

		public int errCount
		{
			get
			{
				return this.m_errCount;
			}
		}

		public string errInfo
		{
			get
			{
				return this.m_errorInfo;
			}
		}

		public List<CurveArray> shapes
		{
			get
			{
				return this.m_shapes;
			}
		}

		public CAnnoShape2D()
		{
			this.m_shapes = new List<CurveArray>();
		}

		/// <summary>
		/// An acute triangle is built directly by createTriangle. Any other triangle is split by
		/// divideInToTwo into six points, read as two triangles (0,1,2) and (3,4,5), and each is
		/// passed back into this method. A half that is still not acute is split again. If the
		/// first half succeeds and the second fails, the first half's curves stay in m_shapes.
		/// </summary>
		public bool newFilledPolyLine(XYZ endPoint0, XYZ endPoint1, XYZ endPoint2)
		{
			CTriangle triObj = null;
			XYZ[] allPt = null;

			try
			{
				triObj = new CTriangle();

				if (triObj.isAcuteTriangle(endPoint0, endPoint1, endPoint2) == true)
				{
					return createTriangle(endPoint0, endPoint1, endPoint2);
				}
				else
				{
					allPt = triObj.divideInToTwo(endPoint0, endPoint1, endPoint2).ToArray();

					bool bool0 = newFilledPolyLine((XYZ)allPt.GetValue(0), (XYZ)allPt.GetValue(1), (XYZ)allPt.GetValue(2));

					if (bool0 && newFilledPolyLine((XYZ)allPt.GetValue(3), (XYZ)allPt.GetValue(4), (XYZ)allPt.GetValue(5)))
					{
						return true;
					}

					return false;
				}
			}
			catch (Exception Ex)
			{
				// The same recovery is used by every builder: report the exception, count it, log
				// it, and return false so that recursive callers also return false.
				MessageBox.Show(Ex.Message, "Exception!", MessageBoxButtons.OK);
				this.m_errCount++;
				this.m_errorInfo += "Unexpected exceptions occur : " + Ex.ToString() + "\r\n";
				return false;
			}
		}

		/// <summary>
		/// Handles a quadrilateral. If any side is shorter than 0.1, the quad is reduced to a
		/// triangle by dropping one of that side's corners. For example, if points 0 and 1 are 0.05
		/// apart, it becomes triangle (1,2,3). Otherwise, the result of intersecting the two pairs
		/// of opposite sides decides how it is split.
		/// </summary>
		public bool newFilledPolyLine(XYZ endPoint0, XYZ endPoint1, XYZ endPoint2, XYZ endPoint3)
		{
			CSupport supportObj = null;
			Line l01 = null;
			Line l23 = null;
			XYZ intersectionPt = null;

			try
			{
				supportObj = new CSupport();

				if ((endPoint0.DistanceTo(endPoint1)) < 0.1)
				{
					return (newFilledPolyLine(endPoint1, endPoint2, endPoint3));
				}

				if ((endPoint1.DistanceTo(endPoint2)) < 0.1)
				{
					return (newFilledPolyLine(endPoint0, endPoint2, endPoint3));
				}

				if ((endPoint2.DistanceTo(endPoint3)) < 0.1)
				{
					return (newFilledPolyLine(endPoint0, endPoint1, endPoint3));
				}

				if ((endPoint3.DistanceTo(endPoint0)) < 0.1)
				{
					// When sides 3-0 are collapsed, endPoint3 is dropped and the triangle keeps
					// endPoint0.
					return (newFilledPolyLine(endPoint1, endPoint2, endPoint0));
				}

				l01 = null;
				l23 = null;
				bool intersectionExist12 = false;
				bool intersectionExist01 = false;
				intersectionPt = null;

				l01 = Line.CreateBound(endPoint0, endPoint1);
				l23 = Line.CreateBound(endPoint2, endPoint3);
				intersectionPt = supportObj.GetIntersection(l01, l23);
				XYZ intersectionPt0123 = intersectionPt;

				// Despite its name, intersectionExist12 is set when GetIntersection returns null
				// for sides 0-1 and 2-3.
				if (intersectionPt == null)
				{
					intersectionExist12 = true;
				}

				l01 = Line.CreateBound(endPoint1, endPoint2);
				l23 = Line.CreateBound(endPoint3, endPoint0);
				intersectionPt = supportObj.GetIntersection(l01, l23);

				if (intersectionPt == null)
				{
					intersectionExist01 = true;
				}

				// If neither opposite-side pair intersects, the quad is split along diagonal 0-2.
				// If exactly one pair intersects, two triangles are built that share that
				// intersection point. If both pairs intersect, no branch runs, the method falls
				// through to return false, and nothing is added.
				if (intersectionExist12 && intersectionExist01)
				{
					if (newFilledPolyLine(endPoint0, endPoint1, endPoint2) && newFilledPolyLine(endPoint2, endPoint3, endPoint0))
					{
						return true;
					}

					return false;
				}
				else if (!intersectionExist12 && intersectionExist01)
				{
					if (newFilledPolyLine(intersectionPt0123, endPoint3, endPoint0) && newFilledPolyLine(intersectionPt0123, endPoint1, endPoint2))
					{
						return true;
					}

					return false;
				}
				else if (intersectionExist12 && !intersectionExist01)
				{
					if (newFilledPolyLine(intersectionPt, endPoint0, endPoint1) && newFilledPolyLine(intersectionPt, endPoint2, endPoint3))
					{
						return true;
					}

					return false;
				}
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message, "Exception!", MessageBoxButtons.OK);
				this.m_errCount++;
				this.m_errorInfo += "Unexpected exceptions occur : " + Ex.ToString() + "\r\n";
				return false;
			}

			return false;
		}

		/// <summary>
		/// Computes the incircle center and radius and adds that circle to base2DObj. It then
		/// expects calcThreeArcs to return exactly six points and draws three arcs. Arc i uses
		/// point i, point (i+1) mod 3 and point i+3. For example, i = 2 uses points 2, 0 and 5. The
		/// circle and the three arcs are stored together as one CurveArray.
		/// </summary>
		public bool createTriangle(XYZ endPoint0, XYZ endPoint1, XYZ endPoint2)
		{
			CBase2D base2DObj = null;
			CTriangle triObj = null;
			XYZ centerPt = null;
			XYZ[] allPt = null;

			try
			{
				base2DObj = new CBase2D();
				triObj = new CTriangle();
				centerPt = triObj.centerOfIncentralCircle(endPoint0, endPoint1, endPoint2);

				double radius = triObj.radiusOfIncenralCicle(endPoint0, endPoint1, endPoint2);

				base2DObj.newCircle(centerPt, radius);

				allPt = triObj.calcThreeArcs(endPoint0, endPoint1, endPoint2).ToArray();

				bool bool0 = false;

				// If calcThreeArcs returns any count other than six, the method returns false and
				// adds nothing.
				if (allPt.Length == 6)
				{
					bool0 = true;

					for (short i = 0; i < 3; i++)
					{
						short nextPt = (short)(i + 1);
						short farPt = (short)(i + 3);

						if (nextPt > 2)
						{
							nextPt = (short)(nextPt - 3);
						}

						// The non-short-circuit & ensures that all three arcs are attempted even
						// after one of them fails.
						bool0 = bool0 & base2DObj.newArc((XYZ)allPt.GetValue(i), (XYZ)allPt.GetValue(nextPt), (XYZ)allPt.GetValue(farPt));
					}

					if (bool0)
					{
						this.m_shapes.Add(base2DObj.curves);
					}
				}

				return bool0;
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message, "Exception!", MessageBoxButtons.OK);
				this.m_errCount++;
				this.m_errorInfo += "Unexpected exceptions occur : " + Ex.ToString() + "\r\n";
				return false;
			}
		}

		/// <summary>
		/// Draws the triangle outline plus hatch lines. The hatch lines run from the corner
		/// opposite the shortest side to points spaced along that shortest side.
		/// </summary>
		public bool newFilledPolyLineBYLine(XYZ endPoint0, XYZ endPoint1, XYZ endPoint2, double ScaleFactor)
		{
			CBase2D base2DObj = null;
			XYZ topPt = null;
			
			XYZ otherPt1 = null;
			XYZ otherPt2Name = null;
			XYZ otherPt3NoName = null;
			int nmbOfLines = 0;
			

			try
			{
				// creates all extreme lines
				base2DObj = new CBase2D();
				base2DObj.newLine(endPoint0, endPoint1);
				base2DObj.newLine(endPoint1, endPoint2);
				base2DObj.newLine(endPoint2, endPoint0);

				// analyzes the exact relationship among three points
				double baseLen = endPoint0.DistanceTo(endPoint1);
				topPt = endPoint0;
				otherPt1 = endPoint1;
				otherPt2Name = endPoint2;

				// Keeps the shortest of the three sides. topPt and otherPt1 are its endpoints, and
				// otherPt2Name is the opposite corner.
				if ((endPoint1.DistanceTo(endPoint2)) < baseLen)
				{
					baseLen = endPoint1.DistanceTo(endPoint2);
					topPt = endPoint1;
					otherPt1 = endPoint2;
					otherPt2Name = endPoint0;
				}

				if ((endPoint2.DistanceTo(endPoint0)) < baseLen)
				{
					baseLen = endPoint2.DistanceTo(endPoint0);
					topPt = endPoint2;
					otherPt1 = endPoint0;
					otherPt2Name = endPoint1;
				}

				// The hatch spacing is 0.03 scaled by ScaleFactor.
				double expectedLen = 0.03 * ScaleFactor;

				// For example, with baseLen 0.3 and ScaleFactor 1, the count is 10, so the loop
				// draws 9 lines at 0.03, 0.06, …, 0.27 from topPt. The spacing is fixed rather
				// than baseLen/count, so after rounding the last line can fall short of or beyond
				// the far end. For example, with baseLen 0.31 the last line still lies at 0.27. A
				// count of 1 or less gives the outline only.
				nmbOfLines = (int)Math.Round(baseLen / expectedLen);

				XYZ unitVector = otherPt1.Subtract(topPt);
				unitVector = unitVector.Normalize();

				otherPt3NoName = new XYZ(topPt.X, topPt.Y, topPt.Z);

				for (int i = 0 ; i < (nmbOfLines - 1) ; i++)
				{
					otherPt3NoName = otherPt3NoName.Add(unitVector.Multiply(expectedLen));

					base2DObj.newLine(otherPt2Name, otherPt3NoName);
				}

				// The shape is always added and true is returned; the results of newLine are not
				// checked.
				m_shapes.Add(base2DObj.curves);
				return true;
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message, "Exception!", MessageBoxButtons.OK);
				this.m_errCount++;
				this.m_errorInfo += "Unexpected exceptions occur : " + Ex.ToString() + "\r\n";
				return false;
			}
		}

		/// <summary>
		/// Uses the same corner-collapse and split rules as the four-point newFilledPolyLine, but
		/// every resulting triangle is hatched with ScaleFactor instead of being arc-filled.
		/// </summary>
		public bool newFilledPolyLineBYLine(XYZ endPoint0, XYZ endPoint1, XYZ endPoint2, XYZ endPoint3, double ScaleFactor)
		{
			CSupport supportObj = null;
			Line l01 = null;
			Line l23 = null;
			XYZ intersectionPt = null;

			try
			{
				supportObj = new CSupport();

				if ((endPoint0.DistanceTo(endPoint1)) < 0.1)
				{
					return (newFilledPolyLineBYLine(endPoint1, endPoint2, endPoint3, ScaleFactor));
				}

				if ((endPoint1.DistanceTo(endPoint2)) < 0.1)
				{
					return (newFilledPolyLineBYLine(endPoint0, endPoint2, endPoint3, ScaleFactor));
				}

				if ((endPoint2.DistanceTo(endPoint3)) < 0.1)
				{
					return (newFilledPolyLineBYLine(endPoint0, endPoint1, endPoint3, ScaleFactor));
				}

				if ((endPoint3.DistanceTo(endPoint0)) < 0.1)
				{
					return (newFilledPolyLineBYLine(endPoint1, endPoint2, endPoint0, ScaleFactor));
				}

				l01 = null;
				l23 = null;
				bool intersectionExist12 = false;
				bool intersectionExist01 = false;
				intersectionPt = null;

				l01 = Line.CreateBound(endPoint0, endPoint1);
				l23 = Line.CreateBound(endPoint2, endPoint3);
				intersectionPt = supportObj.GetIntersection(l01, l23);
				XYZ intersectionPt0123 = intersectionPt;

				if (intersectionPt == null)
				{
					intersectionExist12 = true;
				}

				l01 = Line.CreateBound(endPoint1, endPoint2);
				l23 = Line.CreateBound(endPoint3, endPoint0);
				intersectionPt = supportObj.GetIntersection(l01, l23);

				if (intersectionPt == null)
				{
					intersectionExist01 = true;
				}

				if (intersectionExist12 && intersectionExist01)
				{
					if (newFilledPolyLineBYLine(endPoint0, endPoint1, endPoint2, ScaleFactor) && newFilledPolyLineBYLine(endPoint2, endPoint3, endPoint0, ScaleFactor))
					{
						return true;
					}

					return false;
				}
				else if (!intersectionExist12 && intersectionExist01)
				{
					if (newFilledPolyLineBYLine(intersectionPt0123, endPoint3, endPoint0, ScaleFactor) && newFilledPolyLineBYLine(intersectionPt0123, endPoint1, endPoint2, ScaleFactor))
					{
						return true;
					}

					return false;
				}
				else if (intersectionExist12 && !intersectionExist01)
				{
					if (newFilledPolyLineBYLine(intersectionPt, endPoint0, endPoint1, ScaleFactor) && newFilledPolyLineBYLine(intersectionPt, endPoint2, endPoint3, ScaleFactor))
					{
						return true;
					}

					return false;
				}
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message, "Exception!", MessageBoxButtons.OK);
				this.m_errCount++;
				this.m_errorInfo += "Unexpected exceptions occur : " + Ex.ToString() + "\r\n";
				return false;
			}

			return false;
		}

		/// <summary>
		/// Adds a circle built by newTwoArcCircle as a single shape, but only if that call reports
		/// success.
		/// </summary>
		public bool newFilledCircle(XYZ centerPoint, double radius)
		{
			CBase2D base2DObj = null;
			
			bool isCreated = false;

			try
			{
				base2DObj = new CBase2D();
				isCreated = base2DObj.newTwoArcCircle(centerPoint, radius);
				if (isCreated)
				{
					m_shapes.Add(base2DObj.curves);
					return true;
				}
				
				return false;
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message, "Exception!", MessageBoxButtons.OK);
				this.m_errCount++;
				this.m_errorInfo += "Unexpected exceptions occur : " + Ex.ToString() + "\r\n";
				return false;
			}
		}

		/// <summary>
		/// Adds a single arc that runs from angle 0 to angle in the plane of xAxis and yAxis.
		/// </summary>
		public bool newFilledSegment(XYZ centerPoint, double radius, double angle, XYZ xAxis, XYZ yAxis)
		{
			CBase2D base2DObj = null;
			
			bool isCreated = false;

			try
			{
				base2DObj = new CBase2D();

				isCreated = base2DObj.newArc(centerPoint, radius, 0, angle, xAxis, yAxis);

				if (isCreated)
				{
					m_shapes.Add(base2DObj.curves);
					return true;
				}

				return false;
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message, "Exception!", MessageBoxButtons.OK);
				this.m_errCount++;
				this.m_errorInfo += "Unexpected exceptions occur : " + Ex.ToString() + "\r\n";
				return false;
			}
		}

		/// <summary>
		/// Draws nine concentric arcs over the same angle, stepping inward by width/8 from radius.
		/// For example, radius 10 and width 2 give radii 10, 9.75, …, 8. All nine arcs are
		/// attempted even after one fails, but the shape is added only if every arc succeeds.
		/// </summary>
		public bool newFilledRingSector(XYZ centerPoint, double radius, double width, double angle, XYZ xAxis, XYZ yAxis)
		{
			CBase2D base2DObj = null;

			try
			{
				base2DObj = new CBase2D();

				int nmbOfLines = 8;

				double disBetweenLines = width / nmbOfLines;

				double tempRadius = radius;

				bool tempb = true;

				for (int i = 0 ; i < nmbOfLines + 1 ; i++)
				{
					tempb = tempb & base2DObj.newArc(centerPoint, tempRadius, 0, angle, xAxis, yAxis);
					tempRadius = tempRadius - disBetweenLines;
				}

				if (tempb)
				{
					m_shapes.Add(base2DObj.curves);
					return true;
				}

				return false;
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message, "Exception!", MessageBoxButtons.OK);
				this.m_errCount++;
				this.m_errorInfo += "Unexpected exceptions occur : " + Ex.ToString() + "\r\n";
				return false;
			}
		}

		/// <summary>
		/// Builds an outer arc and an inner arc, then fills the space between them with eight arcs.
		/// </summary>
		public bool newFilledRingSegment(XYZ centerPoint, double radius, double width, double angle, XYZ xAxis, XYZ yAxis)
		{
			CBase2D base2DObj = null;
			Arc tempArc = null;

			XYZ arc1Pt1 = null;
			XYZ arc1Pt2 = null;
			XYZ arc2Pt1 = null;
			XYZ arc2Pt2 = null;
			XYZ centerPtDefine = null;
			XYZ arc1Ctr = null;
			XYZ arc2Ctr = null;
			XYZ bottomArc1 = null;
			XYZ bottomArc2 = null;
			XYZ newPt1 = null;
			XYZ unitVCtr = null;

			try
			{
				base2DObj = new CBase2D();
				

				int nmbOfLines = 8;

				double disBetweenLines = width / nmbOfLines;

				double tempRadius = radius;

				bool tempb = true;

				// The ref overload returns the created arc, whose end points, midpoint and center
				// drive the geometry below.
				tempb = base2DObj.newArc(centerPoint, radius, 0, angle, xAxis, yAxis, ref tempArc);

				arc1Pt1 = CUnit.feetTommXYZ(tempArc.GetEndPoint(0));
				arc1Pt2 = CUnit.feetTommXYZ(tempArc.GetEndPoint(1));
				// Evaluate with normalized parameter 0.5 gives the arc's midpoint. This point and
				// the end points and center are passed through CUnit.feetTommXYZ.
				centerPtDefine = CUnit.feetTommXYZ(tempArc.Evaluate(0.5, true));
				arc1Ctr = CUnit.feetTommXYZ(tempArc.Center);

				XYZ unitV1 = arc1Pt1.Subtract(arc1Pt2);
				unitV1 = unitV1.Normalize();

				double radiusDesign = radius - width;

				// This simplifies to width·sin(angle/2), the distance by which each end is moved
				// inward along the chord.
				double lenLeg = (radius * Math.Sin(angle / 2)) - (radiusDesign * Math.Sin(angle / 2));

				// radius is changed so we need express it in another way
				arc2Pt1 = arc1Pt2.Add(unitV1.Multiply(lenLeg));
				
				unitVCtr = arc1Ctr.Subtract(centerPtDefine);
				unitVCtr = unitVCtr.Normalize();
				// The inner arc's third point is the outer midpoint moved toward the center by
				// width.
				arc2Pt2 = centerPtDefine.Add(unitVCtr.Multiply(width));

				XYZ unitV2 = arc1Pt2.Subtract(arc1Pt1);
				unitV2 = unitV2.Normalize();

				// The chord end at arc1Pt1 is moved toward arc1Pt2 by lenLeg, just as arc2Pt1 was
				// moved from the other end.
				arc2Ctr = arc1Pt1.Add(unitV2.Multiply(lenLeg));

				tempb = tempb & base2DObj.newArc(arc2Pt1, arc2Ctr, arc2Pt2);

				// lineBtm1 and lineBtm2 run along the chord from each outer end to the matching
				// inner end. The fill arcs take their ends from these two lines.
				Line lineBtm1 = Line.CreateBound(arc1Pt2, arc2Pt1);
				Line lineBtm2 = Line.CreateBound(arc1Pt1, arc2Ctr);

				// With step i, the ends lie at fraction i/8 along each chord line, and the third
				// point lies tempRadius from arc1Ctr along the line through the midpoint. At i = 8
				// the ends reach arc2Pt1 and arc2Ctr, and tempRadius equals radius − width.
				for (int i = 1; i < nmbOfLines + 1 ; i++)
				{
					tempRadius = tempRadius - disBetweenLines;
					newPt1 = arc1Ctr.Add(unitVCtr.Negate().Multiply(tempRadius));

					double tempInt = (double)i / nmbOfLines;

					bottomArc1 = lineBtm1.Evaluate(tempInt, true);

					bottomArc2 = lineBtm2.Evaluate(tempInt, true);

					tempb = tempb & base2DObj.newArc(bottomArc1, bottomArc2, newPt1);
				}

				// The curves are added only if the outer arc, the inner arc and all eight fill
				// arcs succeeded.
				if (tempb)
				{
					m_shapes.Add(base2DObj.curves);
					return true;
				}

				return false;
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message, "Exception!", MessageBoxButtons.OK);
				this.m_errCount++;
				this.m_errorInfo += "Unexpected exceptions occur : " + Ex.ToString() + "\r\n";
				return false;
			}
		}

	}
}
