/*
 * Geometry and family-document helpers. The curve helpers scale each curve of a CurveArray, and
 * can also shift it, into a new CurveArray or CurveLoop while dropping near-zero curves; they also
 * test points for collinearity, intersect two lines, pick curves touching a line and grow a
 * bounding box over tessellated curves. The document helpers create a sketch plane at Z=0, resolve
 * elements from string values of family parameters in the current type, and load one family
 * document into another before closing the source. The two origin helpers push a point lying
 * within ShortCurveTolerance of the origin out to twice that tolerance.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Autodesk;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Exceptions;
using probCommonUtils = Welvidor.RevitCommonUtils;


namespace Welvidor.SymbolUtils.Utility
{
    public class CSupport
    {
        public SketchPlane createSketchPlane(Document familyDocument)
        {
            Autodesk.Revit.Creation.FamilyItemFactory factory = null;
            Autodesk.Revit.ApplicationServices.Application app = null;
            Plane geomPlane = null;
            SketchPlane sketch = null;

            factory = familyDocument.FamilyCreate;
            app = familyDocument.Application;


            // Normal (0,0,1) through the origin makes this the XY plane at Z=0. SketchPlane.Create
            // changes the document, so an open transaction is needed.
            geomPlane = app.Create.NewPlane(new Autodesk.Revit.DB.XYZ(0, 0, 1), new Autodesk.Revit.DB.XYZ(0, 0, 0));
            sketch = SketchPlane.Create(familyDocument, geomPlane);

            return sketch;
        }


        #region methods for SetAssosiation

        public Element getHostedElement(Document _familyDoc)
        {
            FamilyParameter fParmIDs = null, fParmNote = null;
            string idListAll = "", sketchPlaneID = "", sketchPlaneNote = "";
            string[] stringArr = null;
            Element _elem = null;

            // Both parameters must exist. The SketchPlaneIDs value is read as an integer id, then
            // a ';', then the key passed to GetElement; for example "512;X" gives id 512 and key
            // "X".
            fParmIDs = _familyDoc.FamilyManager.get_Parameter("SketchPlaneIDs");
            fParmNote = _familyDoc.FamilyManager.get_Parameter("SketchPlaneIDsNote");
            if ((fParmIDs != null) && fParmNote != null)
            {
                idListAll = _familyDoc.FamilyManager.CurrentType.AsString(fParmIDs);
                stringArr = idListAll.Split(new char[] { ';' });
                sketchPlaneID = stringArr[0];
                sketchPlaneNote = stringArr[1];
                // Both parameters are removed before the element is checked, so the stored value
                // is gone even on a mismatch, and a second call returns null.
                _familyDoc.FamilyManager.RemoveParameter(fParmIDs);
                _familyDoc.FamilyManager.RemoveParameter(fParmNote);

            }

            if (String.IsNullOrEmpty(sketchPlaneID))
            {
                return null;
            }
            int id = System.Convert.ToInt32(sketchPlaneID);
            _elem = _familyDoc.GetElement(sketchPlaneNote);
            // The element is accepted only when its integer id equals the first part and its
            // runtime type is exactly SketchPlane, not a subclass.
            if ((_elem != null) && (_elem.Id.IntegerValue == id) && (_elem.GetType() == typeof(SketchPlane)))
            {
                return _elem;
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region methods for revit job

        //scales the curves by the scale factor; for an air arrow an offset is applied too

        public CurveArray getScaledCurves(CurveArray curveArr, double scalefactor, bool isAirArrow, bool isShape)
        {
            // A curve is kept only if its transformed ApproximateLength exceeds 0.25 mm, converted
            // through CUnit.mmTofeet. A shorter curve is dropped, or, with isShape set, makes the
            // whole result null.
            CurveArray tempCurveArray = null;
            Transform trans = null;
            Curve tempcurve = null;

            tempCurveArray = new CurveArray();
            foreach (Curve _cur in curveArr)
            {
                // Scaling is about the origin, and the air-arrow shift (2,0,0) is added
                // afterwards. Factor 2 maps (1,0,0)–(2,0,0) to (2,0,0)–(4,0,0), or to
                // (4,0,0)–(6,0,0) with the shift.
                trans = new Transform(Transform.Identity);
                trans = trans.ScaleBasis(scalefactor);
                if (isAirArrow)
                {
                    XYZ mvec = new XYZ(2, 0, 0);
                    trans.Origin = mvec;
                }
                tempcurve = _cur.CreateTransformed(trans);

                if (tempcurve.ApproximateLength > CUnit.mmTofeet(0.25))
                {
                    tempCurveArray.Append(tempcurve);
                }
                else if (isShape)
                {
                    tempCurveArray.Clear();
                    return null;

                }

            }
            return tempCurveArray;
        }

        public CurveLoop getScaledCurveLoop(CurveArray curveArr, double scalefactor, bool isAirArrow, bool isShape, ref string error)
        {
            CurveLoop tempCurveLoop = null;
            Transform trans = null;
            Curve tempcurve = null;

            tempCurveLoop = new CurveLoop();
            // Cleared first. If a loop is returned with a message here, the message comes from the
            // last curve CurveLoop.Append refused, and every refused curve is missing from the
            // loop.
            error = "";
            try
            {
                foreach (Curve _cur in curveArr)
                {
                    trans = new Transform(Transform.Identity);
                    trans = trans.ScaleBasis(scalefactor);
                    if (isAirArrow)
                    {
                        XYZ mvec = new XYZ(2, 0, 0);
                        trans.Origin = mvec;
                    }
                    tempcurve = _cur.CreateTransformed(trans);

                    if (tempcurve.ApproximateLength > CUnit.mmTofeet(0.25))
                    {
                        try
                        {
                            tempCurveLoop.Append(tempcurve);
                        }
                        catch (Exception CATCH_EXPT)
                        {
                            error = CATCH_EXPT.Message;
                        }
                    }
                    else if (isShape)
                    {
                        // Returns null without touching error, which may still be empty, so
                        // callers must test the result rather than error.
                        tempCurveLoop = new CurveLoop();
                        return null;
                    }

                }
            }
            catch (Exception _exp)
            {
                error = _exp.Message;
                return null;
            }
            return tempCurveLoop;
        }

        public Autodesk.Revit.DB.XYZ GetIntersection(Autodesk.Revit.DB.Line line1, Autodesk.Revit.DB.Line line2)
        {
            Autodesk.Revit.DB.IntersectionResultArray results = null;

            // A point is returned only for an Overlap result with exactly one entry; any other
            // result or count gives null.
            if (line1.Intersect(line2, out results) == Autodesk.Revit.DB.SetComparisonResult.Overlap)
            {
                if (results != null && results.Size == 1)
                {
                    Autodesk.Revit.DB.IntersectionResult res = null;
                    foreach (Autodesk.Revit.DB.IntersectionResult temp in results)
                    {
                        res = temp;
                    }
                    return res.XYZPoint;
                }
                else return null;
            }
            else
                return null;
        }

        public static bool isInLine(List<XYZ> points)
        {
            // Fewer than three points count as collinear. Each consecutive triple passes when the
            // angle between p1−p2 and p3−p1 is within 0.1° of 0 or 180. For example,
            // (0,0,0),(1,0,0),(2,0,0) gives 180 and passes, while (0,0,0),(1,0,0),(2,1,0) gives
            // about 153.4 and returns false.
            if (points.Count < 3) return true;
            else
            {
                XYZ p1 = null, p2 = null, p3 = null;
                double angle = 0;

                for (int i = 0; i < points.Count - 2; i++)
                {
                    p1 = points[i];
                    p2 = points[i + 1];
                    p3 = points[i + 2];

                    angle = p1.Subtract(p2).AngleTo(p3.Subtract(p1)) * 180 / Math.PI;

                    if ((angle > 0.1) && (Math.Abs(180 - angle) > 0.1)) return false;
                }
            }

            return true;
        }

        public static BoundingBoxXYZ boundingBoxByFacesAndCurves(BoundingBoxXYZ bBox, List<Curve> curves)
        {
            double maxX = 0, minX = 0, maxY = 0, minY = 0, maxZ = 0, minZ = 0;
            XYZ temp = null;
            int i = 0;
            bool Once = false;
            BoundingBoxXYZ newBox = null;
            IList<XYZ> pointArray = null;
            Curve cur = null;

            pointArray = null;
            temp = null;
            newBox = new BoundingBoxXYZ();
            Once = false;
            // bBox seeds the extents when given; otherwise the first tessellated point does. With
            // neither, the box runs from (0,0,0) to (0,0,0).
            if ((bBox != null) && !Once)
            {
                maxX = bBox.Max.X;
                minX = bBox.Min.X;
                maxY = bBox.Max.Y;
                minY = bBox.Min.Y;
                maxZ = bBox.Max.Z;
                minZ = bBox.Min.Z;
                Once = true;
            }
            foreach (Curve cur1 in curves)
            {
                cur = cur1;

                // Every tessellation point is used, so an arc's bulge is covered and not only its
                // ends. With no bBox, a line (0,0,0)–(3,1,0) gives Min (0,0,0) and Max (3,1,0).
                pointArray = cur.Tessellate();
                for (i = 0; i < pointArray.Count; i++)
                {
                    temp = pointArray[i];
                    if (!Once)
                    {
                        maxX = temp.X;
                        minX = temp.X;
                        maxY = temp.Y;
                        minY = temp.Y;
                        maxZ = temp.Z;
                        minZ = temp.Z;
                        Once = true;
                    }

                    if (temp.X >= maxX)
                        maxX = temp.X;
                    if (temp.X < minX)
                        minX = temp.X;
                    if (temp.Y >= maxY)
                        maxY = temp.Y;
                    if (temp.Y < minY)
                        minY = temp.Y;
                    if (temp.Z >= maxZ)
                        maxZ = temp.Z;
                    if (temp.Z < minZ)
                        minZ = temp.Z;
                }
            }

            newBox.Min = new XYZ(minX, minY, minZ);
            newBox.Max = new XYZ(maxX, maxY, maxZ);

            return newBox;
        }

        public static Element getElement(Document document, string parameterName)
        {
            FamilyParameter fParam = null;
            string idString = null;
            Autodesk.Revit.Exceptions.ArgumentNullException _exp = null;
            Element el = null;

            // The current type's string value of the parameter is the GetElement key. A missing
            // parameter, a blank value or an unmatched key gives null.
            fParam = document.FamilyManager.get_Parameter(parameterName);
            if (fParam != null)
            {
                idString = document.FamilyManager.CurrentType.AsString(fParam);
                if (!String.IsNullOrWhiteSpace(idString))
                {
                    // Only Revit's ArgumentNullException is caught, traced and turned into null;
                    // other exceptions reach the caller.
                    try
                    {
                        el = document.GetElement(idString);
                        if (el != null)
                        {
                            return el;
                        }
                    }
                    catch (Autodesk.Revit.Exceptions.ArgumentNullException CATCH_EXPT)
                    {
                        _exp = CATCH_EXPT;
                        probCommonUtils.StaticUtils.traceError(document.Application, "CLabelSettings::readLabelSettings, exception: " + _exp.Message);
                    }
                }
            }
            return null;
        }

        public static Family loadFamily(ref Document loadedDoc, Document destDoc)
        {
            AutomaticFamilyLoadOptions familyLoadOptions = null;
            Family ret = null;

            familyLoadOptions = null;
            ret = null;
            // The finally block closes loadedDoc without saving and nulls the caller's reference
            // on every path, whether the load succeeds or fails and is traced, so the document
            // cannot be reused.
            try
            {
                familyLoadOptions = new AutomaticFamilyLoadOptions();
                ret = loadedDoc.LoadFamily(destDoc, familyLoadOptions);
                if (familyLoadOptions != null)
                {
                    familyLoadOptions.Dispose();
                }
            }
            catch (Exception CATCH_EXPT)
            {
                probCommonUtils.StaticUtils.traceError(destDoc.Application, "CFamilyBuilder/Load doc\n" + CATCH_EXPT.ToString());
                return null;
            }
            finally
            {
                loadedDoc.Close(false);
                loadedDoc = null;
            }
            return ret;
        }

        public static XYZ calculateOriginByAdd(XYZ givenOrigin, Autodesk.Revit.ApplicationServices.Application app)
        {
            XYZ direction = null, newOrigin = null;
            // With tolerance t, a point nearer the origin than t moves out to 2t along its own
            // direction, so (t/4,0,0) becomes (2t,0,0). A point almost equal to zero instead uses
            // the unnormalized (-1,-1,0), giving (-2t,-2t,0), about 2.83t away.
            if ((givenOrigin.Subtract(XYZ.Zero).GetLength()) < app.ShortCurveTolerance)
            {
                if (givenOrigin.IsAlmostEqualTo(XYZ.Zero))
                {
                    direction = new XYZ(-1, -1, 0);
                }
                else
                {
                    direction = givenOrigin.Subtract(XYZ.Zero).Normalize();
                }
                newOrigin = XYZ.Zero.Add(direction.Multiply(app.ShortCurveTolerance * 2));
                return newOrigin;

            }
            else
            {
                return givenOrigin;
            }


        }

        public static XYZ calculateOriginBySubtract(XYZ givenOrigin, Autodesk.Revit.ApplicationServices.Application app)
        {
            XYZ direction = null, newOrigin = null;
            // Same test as calculateOriginByAdd, but the offset is subtracted, so the point lands
            // on the opposite side: (t/4,0,0) becomes (−2t,0,0), and zero becomes (2t,2t,0).
            if ((givenOrigin.Subtract(XYZ.Zero).GetLength()) < app.ShortCurveTolerance)
            {
                if (givenOrigin.IsAlmostEqualTo(XYZ.Zero))
                {
                    direction = new XYZ(-1, -1, 0);
                }
                else
                {
                    direction = givenOrigin.Subtract(XYZ.Zero).Normalize();
                }
                newOrigin = XYZ.Zero.Subtract(direction.Multiply(app.ShortCurveTolerance * 2));
                return newOrigin;

            }
            else
            {
                return givenOrigin;
            }


        }



        /// <summary>
        /// The curves that meet the connector line.
        /// </summary>
        public static List<Curve> curvesOnPoints(List<Curve> curves, Line connectorLine)
        {
            // Any result other than Disjoint counts, so a curve that crosses, touches at an end or
            // overlaps is kept. Input order is preserved, and an empty input gives an empty list.
            List<Curve> touching = new List<Curve>();
            foreach (Curve curve in curves)
            {
                IntersectionResultArray results = null;
                if (curve.Intersect(connectorLine, out results) != SetComparisonResult.Disjoint)
                {
                    touching.Add(curve);
                }
            }
            return touching;
        }

        #endregion



    }
}
