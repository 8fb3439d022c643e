/*
 * Static geometry helpers for building Revit family content: they query a document's elements and
 * reference planes by class, category or name, convert between millimetres and Revit's internal
 * feet, project sketch curves onto planes, and build offset loops, transforms and sketch planes.
 * The sketch projection helper runs each CRfaCurve point through projectToPlane and wraps the
 * results in new CRfaCurve objects. The offset and transform helpers work on Revit Curve objects
 * directly. getRefPlane and getRfaSketchCurve log through StaticUtils.traceError and return null
 * when their lookup fails.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils {
    /// <summary>
    /// Holder for static methods only; the class keeps no state and, having no access modifier, is
    /// internal to the assembly.
    /// </summary>
    class CQmdToRfaUtils {
        /// <summary>
        /// Returns every element that is both an instance of the given class and in the given
        /// category, as a new mutable list.
        /// </summary>
        public static List<Element> getElements(Document document, BuiltInCategory category, Type type) {
            FilteredElementCollector elementCollector = null;
            elementCollector = new FilteredElementCollector(document);
            // OfClass and OfCategory narrow the same collector, so an element must pass both
            // filters.
            elementCollector = elementCollector.OfClass(type);
            elementCollector = elementCollector.OfCategory(category);
            IList<Element> elementsList = elementCollector.ToElements();
            List<Element> rfaCvList = new List<Element>();
            foreach (Element element in elementsList) {
                rfaCvList.Add(element);
            }
            return (rfaCvList);
        }
        /// <summary>
        /// Collects by category alone and keeps only elements whose GetTypeId is a valid id, so
        /// elements with no assigned type are dropped.
        /// </summary>
        public static List<Element> getElements(Document document, BuiltInCategory category) {
            ElementCategoryFilter treeCategoryFilter = null;
            treeCategoryFilter = new ElementCategoryFilter(category);
            FilteredElementCollector farmCollector = null;
            farmCollector = new FilteredElementCollector(document);
            farmCollector.WherePasses(treeCategoryFilter);
            IList<Element> elementsList = farmCollector.ToElements();
            List<Element> rfaCvList = new List<Element>();
            foreach (Element element in elementsList) {
                if (element.GetTypeId() != ElementId.InvalidElementId) {
                    rfaCvList.Add(element);
                }
            }
            return (rfaCvList);
        }
        /// <summary>
        /// Scans every reference plane in the family document and returns the first whose Name
        /// equals refPlnName by exact, case-sensitive string comparison. When none matches, it logs
        /// an error and returns null.
        /// </summary>
        public static ReferencePlane getRefPlane(string refPlnName, Document familyDoc) {
            ReferencePlane refPln = null;
            refPln = null;
            FilteredElementCollector pCollector = new FilteredElementCollector(familyDoc);
            pCollector.OfClass(typeof(ReferencePlane));
            FilteredElementIterator pIter = pCollector.GetElementIterator();
            Element el = null;
            refPln = null;
            while (pIter.MoveNext()) {
                el = pIter.Current;
                // The cast cannot fail because the collector was restricted to ReferencePlane by
                // OfClass.
                refPln = (ReferencePlane)el;
                if (refPln.Name == refPlnName) {
                    return (refPln);
                }
            }
            StaticUtils.traceError(familyDoc.Application, "CQmdToRfaUtils::getRefPlane failed");
            return (null);
        }
        /// <summary>
        /// Millimetre-to-foot conversion: 304.8 is the number of millimetres in one foot, and Revit
        /// stores lengths internally in feet. For example, 1000 mm becomes about 3.2808 ft.
        /// </summary>
        public static XYZ ft(XYZ mmIn) {
            XYZ ftOut = new XYZ(mmIn.X / 304.8, mmIn.Y / 304.8, mmIn.Z / 304.8);
            return (ftOut);
        }
        /// <summary>
        /// Scalar form of the same conversion: 304.8 mm gives exactly 1.0.
        /// </summary>
        public static double ft(double mmIn) {
            double ftOut = mmIn / 304.8;
            return (ftOut);
        }
        public static XYZ ftXYZ(double mmInX, double mmInY, double mmInZ) {
            XYZ ftOut = new XYZ(mmInX / 304.8, mmInY / 304.8, mmInZ / 304.8);
            return (ftOut);
        }
        /// <summary>
        /// Inverse of ft, multiplying each coordinate by 304.8, so mm(ft(p)) returns p up to
        /// rounding.
        /// </summary>
        public static XYZ mm(XYZ ftIn) {
            XYZ mmOut = new XYZ(ftIn.X * 304.8, ftIn.Y * 304.8, ftIn.Z * 304.8);
            return (mmOut);
        }
        public static double mm(double ftIn) {
            double mmOut = ftIn * 304.8;
            return (mmOut);
        }
        /// <summary>
        /// Builds a point in millimetres from three foot values; for example, (1, 0, 0.5) gives
        /// (304.8, 0, 152.4).
        /// </summary>
        public static XYZ mmXYZ(double ftInX, double ftInY, double ftInZ) {
            XYZ mmOut = new XYZ(ftInX * 304.8, ftInY * 304.8, ftInZ * 304.8);
            return (mmOut);
        }
        /// <summary>
        /// Looks up the design plane with id plnId in the model the pointer refers to and returns
        /// the name of its offset variable as a new managed string. The pointer must stay valid for
        /// the whole call.
        /// </summary>
        public static unsafe string getDesignPlaneOffsetVariable(CQmodelRfa* qmdRfaMdl, int plnId) {
            CQmrDsgPlane* dsgPlane = FormRfaVariables.getDsgPlane(qmdRfaMdl, plnId);
            string variableName = new string(FormRfaVariables.getDsgPlnOffsetVariableName(dsgPlane));
            return (variableName);
        }
        /// <summary>
        /// Returns a new sketch with the same sketch element, loop type, rotatable flag and plane
        /// id, whose curves are the originals projected orthogonally onto the sketch's own plane.
        /// Loop structure is kept, with one output list per input list.
        /// </summary>
        public static CRfaSketch projectToSketchPlaneBlendTopProfile(CRfaSketch rfaSketch) {
            Plane pln = rfaSketch.rfaSketch.SketchPlane.GetPlane();
            List<List<CRfaCurve>> curveLstList = new List<List<CRfaCurve>>();
            foreach (List<CRfaCurve> rfaCvLst in rfaSketch.curveLstList) {
                List<CRfaCurve> curveList = new List<CRfaCurve>();
                foreach (CRfaCurve rfaCurve in rfaCvLst) {
                    CRfaLine projectedLine;
                    CRfaCircle circle;
                    CRfaCircle projectedCircle;
                    // Types are matched exactly with GetType, so a curve of any other runtime
                    // type, including a subclass, is left out of the output list.
                    if (rfaCurve.GetType() == typeof(CRfaLine)) {
                        projectedLine = new CRfaLine(projectToPlane(pln, rfaCurve.getEndPoint(0)), projectToPlane(pln, rfaCurve.getEndPoint(1)));
                        curveList.Add(projectedLine);
                    } else if (rfaCurve.GetType() == typeof(CRfaArc)) {
                        CRfaArc arc = (CRfaArc)rfaCurve;
                        CRfaArc projectArc = new CRfaArc(projectToPlane(pln, arc.getEndPoint(0)), projectToPlane(pln, arc.getEndPoint(1)), projectToPlane(pln, arc.pointOnArc));
                        curveList.Add(projectArc);
                    } else if (rfaCurve.GetType() == typeof(CRfaCircle)) {
                        circle = (CRfaCircle)rfaCurve;
                        projectedCircle = new CRfaCircle(pln, projectToPlane(pln, circle.center), circle.radius, circle.isByDiameter, circle.profileType);
                        curveList.Add(projectedCircle);
                    }
                }
                curveLstList.Add(curveList);
            }
            CRfaSketch projectedSketch = new CRfaSketch(rfaSketch.rfaSketch, curveLstList, rfaSketch.curveLoopType, rfaSketch.isRotatable, rfaSketch.qmdSktPlnId);
            return (projectedSketch);
        }
        /// <summary>
        /// Orthogonal projection of p0 onto the plane. With n the normal and o the origin, k =
        /// (n·p0 − n·o)/(n·n) and the result is p0 − k·n. Dividing by n·n means the normal need not
        /// be unit length. Example: a plane through the origin with normal (0,0,1) and p0 = (1,2,5)
        /// give k = 5 and the result (1,2,0).
        /// </summary>
        public static XYZ projectToPlane(Plane plane, XYZ p0) {
            // z holds p0.X and x holds p0.Z, but each is paired with the normal component of the
            // same axis, so xprj, yprj and zprj come out in X, Y, Z order.
            double z = p0.X;
            double y = p0.Y;
            double x = p0.Z;
            double pn_x = plane.Normal.X;
            double pn_y = plane.Normal.Y;
            double pn_z = plane.Normal.Z;
            double p_org_lcl_x = plane.Origin.X;
            double p_org_lcl_y = plane.Origin.Y;
            double p_org_lcl_z = plane.Origin.Z;
            // proj_par is −n·o, the plane's constant term d in n·p + d = 0.
            double proj_par = -(p_org_lcl_x * pn_x + p_org_lcl_y * pn_y + p_org_lcl_z * pn_z);
            double proj_k = (pn_x * z + pn_y * y + pn_z * x + proj_par) / (pn_x * pn_x + pn_y * pn_y + pn_z * pn_z);
            double xprj = z - pn_x * proj_k;
            double yprj = y - pn_y * proj_k;
            double zprj = x - pn_z * proj_k;
            XYZ projPoint = new XYZ(xprj, yprj, zprj);
            return (projPoint);
        }
        /// <summary>
        /// Projects only the profile point's position and carries its dimensions, curve type and
        /// variable name over into a new profile point.
        /// </summary>
        public static CRfaProfilePoint projectToPlane(Plane plane, CRfaProfilePoint pointToProject) {
            CRfaProfilePoint profPoint;
            XYZ rfaPoint = null;
            profPoint = null;
            rfaPoint = projectToPlane(plane, pointToProject.rfaPoint);
            profPoint = new CRfaProfilePoint(pointToProject.rfaDimensions, rfaPoint, pointToProject.cuveType, pointToProject.variableName);
            return (profPoint);
        }
        /// <summary>
        /// Signed distance from p0 to the plane through pOnPlane with the given plane's normal; it
        /// is positive on the side the normal points to. The plane argument contributes only its
        /// normal. Example: normal (0,0,2), pOnPlane at the origin and p0 = (0,0,3) give 6/2 = 3.
        /// </summary>
        public static double distanceToPlane(Plane plane, XYZ pOnPlane, XYZ p0) {
            double a = plane.Normal.X;
            double b = plane.Normal.Y;
            double c = plane.Normal.Z;
            double d = -(pOnPlane.X * a + pOnPlane.Y * b + pOnPlane.Z * c);
            double dist = (a * p0.X + b * p0.Y + c * p0.Z + d) / Math.Sqrt(a * a + b * b + c * c);
            return (dist);
        }
        /// <summary>
        /// return a CurveArray that contain two 180 degree arcs
        /// </summary>
        public static CurveArray splitCircle(Arc arc) {
            CurveArray splitArcs;
            // Only the arc's centre, normal and radius are used, so any arc, bounded or not,
            // yields a full circle split at 0..π and π..2π. These angles are measured from the x
            // direction Revit picks for this plane.
            Plane unboundedPlane = new Plane(arc.Normal, arc.Center);
            Arc lowerArc;
            Arc upperArc = null;
            lowerArc = null;
            splitArcs = null;
            upperArc = Arc.Create(unboundedPlane, arc.Radius, 0, Math.PI);
            lowerArc = Arc.Create(unboundedPlane, arc.Radius, Math.PI, 2 * Math.PI);
            splitArcs = new CurveArray();
            splitArcs.Append(upperArc);
            splitArcs.Append(lowerArc);
            return (splitArcs);
        }
        /// <summary>
        /// Searches the curve arrays in order for the first curve that curve.isEqual accepts and
        /// returns the element its Reference points to. If that reference resolves to no element,
        /// the search stops there with a logged error and null rather than trying later matches. If
        /// nothing matches at all, it also logs an error and returns null.
        /// </summary>
        public static ModelCurve getRfaSketchCurve(Document m_familyDoc, CRfaCurve curve, CurveArrArray sktchCvArrArr) {
            ModelCurve modelCurve;
            CurveArray curveArray = null;
            Element element;
            modelCurve = null;
            Curve rfaCurve = null;
            element = null;
            foreach (CurveArray curveArr in sktchCvArrArr) {
                curveArray = curveArr;
                foreach (Curve cur in curveArr) {
                    rfaCurve = cur;
                    if (curve.isEqual(rfaCurve)) {
                        element = m_familyDoc.GetElement(rfaCurve.Reference);
                        if (element != null) {
                            // The cast throws if the referenced element is not a ModelCurve.
                            modelCurve = (ModelCurve)element;
                            return (modelCurve);
                        } else {
                            StaticUtils.traceError(m_familyDoc.Application, "Can't find reference plane");
                            return (null);
                        }
                    }
                }
            }
            StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaUtils::getRfaSketchCurve failed");
            return (null);
        }
        /// <summary>
        /// Only a CRfaCircle target can produce results; for any other type the list comes back
        /// empty. For each curve array only the first curve is compared. On a match, every curve of
        /// that array whose Reference resolves to an element is collected.
        /// </summary>
        public static List<ModelCurve> getRfaSketchCurves(Document m_familyDoc, CRfaCurve curve, CurveArrArray sktchCvArrArr) {
            CurveArray curveArray = null;
            Element element = null;
            List<ModelCurve> models = new List<ModelCurve>();
            Curve curve1 = null;
            foreach (CurveArray curveArr in sktchCvArrArr) {
                curveArray = curveArr;
                foreach (Curve rfaCurve in curveArr) {
                    curve1 = rfaCurve;
                    if (curve.GetType().Equals(typeof(CRfaCircle))) {
                        if (curve.isEqual(curve1)) {
                            foreach (Curve cur in curveArr) {
                                element = m_familyDoc.GetElement(cur.Reference);
                                if (element != null) {
                                    ModelCurve modelCurve = (ModelCurve)element;
                                    models.Add(modelCurve);
                                }
                            }
                        }
                        // Leaves the inner loop after the first curve of the array, whether or not
                        // it matched.
                        break;
                    }
                }
            }
            return (models);
        }
        /// <summary>
        /// Angle in radians between the plane's normal and +Z, in 0..π for a unit normal. asin(Z·n)
        /// is the normal's elevation above the XY plane, and its distance from π/2 is the angle
        /// from Z. Example: normal (0,0,1) gives 0, (1,0,0) gives π/2, and (0,0,−1) gives π.
        /// </summary>
        public static double angleToPlane(Plane plane) {
            double angle;
            double x = Math.Asin(XYZ.BasisZ.DotProduct(plane.Normal));
            angle = Math.Abs(x - Math.PI / 2);
            return (angle);
        }
        /// <summary>
        /// Builds a transform that first translates origin to zero, then rotates so profileNormal
        /// lines up with +Z, then turns about Z so the rotated path plane normal points toward +Y.
        /// Transform.Multiply composes right to left, so move acts first and rotZ last.
        /// </summary>
        public static Transform curveTransform(XYZ origin, XYZ profileNormal, XYZ pathPlaneNormal) {
            Curve line = null;
            double tol;
            Transform rot = null;
            Transform move = null;
            XYZ profilex = null;
            // An unbound line along pathPlaneNormal is carried through the same move and rotation
            // so that its Direction gives the path normal in the rotated frame.
            line = Line.CreateUnbound(origin, pathPlaneNormal);
            tol = 1e-09;
            move = Transform.CreateTranslation(XYZ.Zero.Subtract(origin));
            line = line.CreateTransformed(move);
            double angle = XYZ.BasisZ.AngleTo(profileNormal);
            // profilex, the axis of the first rotation, is perpendicular to both Z and
            // profileNormal. When the two are parallel or opposite within 1e-9 rad, their cross
            // product is near zero, so BasisX is used instead. For profileNormal = (0,0,−1) this
            // gives a half turn about X.
            if (!(tol > Math.Abs(Math.PI - angle)) && !(tol > Math.Abs(angle - 0))) {
                profilex = XYZ.BasisZ.CrossProduct(profileNormal);
            } else {
                profilex = XYZ.BasisX;
            }
            profilex = profilex.Normalize();
            // AngleOnPlaneTo gives the counterclockwise angle about profilex that carries
            // profileNormal onto Z, in 0..2π; angles near zero use the identity.
            angle = profileNormal.AngleOnPlaneTo(XYZ.BasisZ, profilex);
            if (tol > Math.Abs(angle)) {
                rot = Transform.Identity;
            } else {
                rot = Transform.CreateRotationAtPoint(profilex, angle, XYZ.Zero);
            }
            line = line.CreateTransformed(rot);
            Line line1 = (Line)line;
            pathPlaneNormal = line1.Direction;
            // zAngle is measured counterclockwise about +Z from the rotated path normal to +Y, so
            // rotating by it turns that normal toward +Y.
            double zAngle = pathPlaneNormal.AngleOnPlaneTo(XYZ.BasisY, XYZ.BasisZ);
            Transform rotZ = Transform.CreateRotationAtPoint(XYZ.BasisZ, zAngle, XYZ.Zero);
            Transform trans;
            if (rotZ != null) {
                trans = rotZ.Multiply(rot.Multiply(move));
            } else {
                trans = rot.Multiply(move);
            }
            return (trans);
        }
        /// <summary>
        /// Moves cuve so that origin sits at zero and tilts it about profileXaxis by
        /// profileAngleTpXY. It then applies a turn about Z, and sometimes a mirror, chosen by how
        /// pathPlaneNormal and profileNormal lie. The turn angle is the angle from +X to
        /// profileXaxis, replaced by 2π minus that angle when profileXaxis is more than 90° from
        /// +Y. Turns within 1e-5 of 0 or within 1e-4 of π are skipped. Example: profileXaxis
        /// (0,−1,0) starts at π/2 and becomes 3π/2.
        /// </summary>
        public static Curve curveTransform(Curve cuve, double profileAngleTpXY, XYZ origin, XYZ profileNormal, XYZ profileXaxis, XYZ pathPlaneNormal) {
            Transform trans = null;
            XYZ origin1;
            double xAngleXYZ;
            double yAngle;
            double profileYAngle;
            XYZ pathXdir;
            XYZ pathYdir;
            XYZ pathZdir;
            origin1 = null;
            trans = Transform.CreateTranslation(XYZ.Zero.Subtract(origin));
            cuve = cuve.CreateTransformed(trans);
            trans = Transform.CreateRotationAtPoint(profileXaxis, profileAngleTpXY, XYZ.Zero);
            cuve = cuve.CreateTransformed(trans);
            pathXdir = XYZ.BasisX;
            pathYdir = XYZ.BasisY;
            pathZdir = XYZ.BasisZ;
            Plane pln;
            Plane pln1 = null;
            pln = null;
            // For a path normal with a Z component, the turn is followed by a mirror across the
            // plane through the origin with normal X, which negates X.
            if (!(Math.Abs(pathPlaneNormal.Z) < 0.0000001)) {
                profileYAngle = pathXdir.AngleTo(profileXaxis);
                if ((profileYAngle > 0.00001) && (Math.Abs(profileYAngle - Math.PI) > 0.0001)) {
                    if (pathYdir.AngleTo(profileXaxis) > Math.PI / 2) {
                        profileYAngle = 2 * Math.PI - profileYAngle;
                    }
                    trans = Transform.CreateRotationAtPoint(XYZ.BasisZ, profileYAngle, XYZ.Zero);
                    cuve = cuve.CreateTransformed(trans);
                }
                pln1 = new Plane(XYZ.BasisX, XYZ.Zero);
                trans = Transform.CreateReflection(pln1);
                cuve = cuve.CreateTransformed(trans);
            } else if ((Math.Abs(pathPlaneNormal.Z) < 0.0000001) && profileNormal.CrossProduct(pathZdir).GetLength() < 0.0000001) {
                if (pathPlaneNormal.CrossProduct(pathYdir).GetLength() < 0.0000001) {
                    yAngle = pathXdir.AngleTo(profileXaxis);
                    if ((yAngle > 0.00001) && (Math.Abs(yAngle - Math.PI) > 0.0001)) {
                        if (pathYdir.AngleTo(profileXaxis) > Math.PI / 2) {
                            yAngle = 2 * Math.PI - yAngle;
                        }
                        trans = Transform.CreateRotationAtPoint(XYZ.BasisZ, yAngle, XYZ.Zero);
                        cuve = cuve.CreateTransformed(trans);
                    }
                } else if (pathPlaneNormal.CrossProduct(pathXdir).GetLength() < 0.0000001) {
                    xAngleXYZ = pathXdir.AngleTo(profileXaxis);
                    if ((xAngleXYZ > 0.00001) && (Math.Abs(xAngleXYZ - Math.PI) > 0.0001)) {
                        if (pathYdir.AngleTo(profileXaxis) > Math.PI / 2) {
                            xAngleXYZ = 2 * Math.PI - xAngleXYZ;
                        }
                        trans = Transform.CreateRotationAtPoint(XYZ.BasisZ, xAngleXYZ, XYZ.Zero);
                        cuve = cuve.CreateTransformed(trans);
                    }
                    pln1 = new Plane(XYZ.BasisX, XYZ.Zero);
                    trans = Transform.CreateReflection(pln1);
                    cuve = cuve.CreateTransformed(trans);
                }
            } else if ((Math.Abs(pathPlaneNormal.Z) < 0.0000001) && (Math.Abs(pathPlaneNormal.Z) < 0.0000001)) {
                yAngle = pathYdir.AngleTo(profileXaxis);
                if ((yAngle > 0.00001) && (Math.Abs(yAngle - Math.PI) > 0.0001)) {
                    trans = Transform.CreateRotationAtPoint(XYZ.BasisZ, yAngle, XYZ.Zero);
                    cuve = cuve.CreateTransformed(trans);
                }
            }
            return (cuve);
        }
        /// <summary>
        ///  Get cuve array with offset depth from the input profile.
        /// </summary>
        public static CurveArray getOffsetedCurves(CurveArray curveArrIn, XYZ profileNormal, double offset) {
            // Each curve is offset by offset toward profileNormal × tangent. Neighbours are then
            // trimmed to meet, and finally the whole loop is reversed. Non-cyclic curves must be
            // Lines and cyclic ones Arcs, or the casts throw. Example: with profileNormal (0,0,1),
            // a line along +X is moved by offset toward +Y.
            List<Curve> curveList;
            curveList = new List<Curve>();
            foreach (Curve curve in curveArrIn) {
                if (!curve.IsCyclic) {
                    Line line = (Line)curve;
                    // profile normal is on the alignment plane
                    XYZ lineNormal = profileNormal.CrossProduct(line.Direction);
                    // line.Direction is a unit vector, so the shift equals offset when
                    // profileNormal is unit length and perpendicular to the line.
                    XYZ linePnt0 = line.GetEndPoint(0).Add(lineNormal.Multiply(offset));
                    XYZ linePnt1 = line.GetEndPoint(1).Add(lineNormal.Multiply(offset));
                    curveList.Add(Line.CreateBound(linePnt0, linePnt1));
                } else {
                    Line inLine;
                    Arc arc;
                    bool isRightDir;
                    XYZ arcPnt0Normal;
                    XYZ arcPnt1Normal;
                    XYZ arcPnt2Normal;
                    XYZ arcPnt0;
                    XYZ arcPnt1;
                    XYZ arcPnt2;
                    // A chord from the arc's start to its point at normalized parameter 0.1 stands
                    // in for the start tangent. Its side normal lNormal is compared with the
                    // radial direction at a point on that chord to find whether that side lies
                    // outside the circle.
                    inLine = Line.CreateBound(curve.GetEndPoint(0), curve.Evaluate(0.1, true));
                    XYZ lNormal = profileNormal.CrossProduct(inLine.Direction);
                    arc = (Arc)curve;
                    XYZ pCenter = inLine.Evaluate(0.5, false).Subtract(arc.Center).Normalize();
                    // An angle under 90° means the offset side points away from the centre, so the
                    // arc grows; otherwise each radial direction is negated and the arc shrinks.
                    if (lNormal.AngleTo(pCenter) < Math.PI / 2.0) {
                        isRightDir = true;
                    } else {
                        isRightDir = false;
                    }
                    arcPnt0 = arc.GetEndPoint(0);
                    arcPnt1 = arc.Evaluate(0.5, true);
                    arcPnt2 = arc.GetEndPoint(1);
                    arcPnt0Normal = arcPnt0.Subtract(arc.Center).Normalize();
                    arcPnt1Normal = arcPnt1.Subtract(arc.Center).Normalize();
                    arcPnt2Normal = arcPnt2.Subtract(arc.Center).Normalize();
                    if (!isRightDir) {
                        arcPnt0Normal = arcPnt0Normal.Negate();
                        arcPnt1Normal = arcPnt1Normal.Negate();
                        arcPnt2Normal = arcPnt2Normal.Negate();
                    }
                    // The start, middle and end are each moved radially by offset, and a new arc
                    // is passed through them. The result is concentric with the original, with a
                    // radius changed by exactly offset.
                    XYZ offPnt0 = arcPnt0.Add(arcPnt0Normal.Multiply(offset));
                    XYZ offPnt1 = arcPnt1.Add(arcPnt1Normal.Multiply(offset));
                    XYZ offPnt2 = arcPnt2.Add(arcPnt2Normal.Multiply(offset));
                    curveList.Add(Arc.Create(offPnt0, offPnt2, offPnt1));
                }
            }
            CurveArray retCurveArr;
            // Consecutive pairs are trimmed to meet, from the first pair to the last. The last and
            // first curves are not joined, and a pair of two arcs is left as it is. Each pair uses
            // the curves already trimmed by the previous pair.
            for (int ii = 0; ii < curveList.Count - 1; ii++) {
                if (!curveList[ii].IsCyclic && !curveList[ii + 1].IsCyclic) {
                    IntersectionResultArray resultArray = new IntersectionResultArray();
                    Line line0, line1;
                    line0 = (Line)curveList[ii];
                    line1 = (Line)curveList[ii + 1];
                    Line unboundLine0 = Line.CreateUnbound(line0.GetEndPoint(0), line0.Direction);
                    Line unboundLine1 = Line.CreateUnbound(line1.GetEndPoint(0), line1.Direction);
                    // Unbounded lines are intersected so the meeting point is found even when the
                    // offset segments no longer reach each other. Parallel lines give no Overlap
                    // and stay untouched.
                    if (unboundLine0.Intersect(unboundLine1, out resultArray) == SetComparisonResult.Overlap) {
                        IntersectionResult intersect = resultArray[0];
                        curveList[ii] = Line.CreateBound(curveList[ii].GetEndPoint(0), intersect.XYZPoint);
                        curveList[ii + 1] = Line.CreateBound(intersect.XYZPoint, curveList[ii + 1].GetEndPoint(1));
                    }
                } else if (!curveList[ii].IsCyclic && curveList[ii + 1].IsCyclic) {
                    IntersectionResultArray resultArray0 = new IntersectionResultArray();
                    Line line0 = (Line)curveList[ii];
                    Line unboundLine0 = Line.CreateUnbound(line0.GetEndPoint(0), line0.Direction);
                    Arc arc = (Arc)curveList[ii + 1];
                    // The arc is widened to a full circle so that the line can meet it beyond the
                    // arc's current ends.
                    Arc arc1 = Arc.Create(arc.Center, arc.Radius, 0, 2 * Math.PI, arc.XDirection, arc.YDirection);
                    if (unboundLine0.Intersect(arc1, out resultArray0) == SetComparisonResult.Overlap) {
                        IntersectionResult intersect0 = resultArray0[0];
                        XYZ point = intersect0.XYZPoint;
                        // With two hits, the one whose summed distance to the line's end points is
                        // smaller, meaning the one nearer the segment, is used.
                        if (resultArray0.Size > 1) {
                            IntersectionResult intersect1 = resultArray0[1];
                            XYZ point1 = intersect1.XYZPoint;
                            double dist0 = line0.GetEndPoint(0).DistanceTo(point) + line0.GetEndPoint(1).DistanceTo(point);
                            double dist1 = line0.GetEndPoint(0).DistanceTo(point1) + line0.GetEndPoint(1).DistanceTo(point1);
                            if (dist0 > dist1) {
                                point = point1;
                            }
                        }
                        curveList[ii] = Line.CreateBound(curveList[ii].GetEndPoint(0), point);
                        // The arc is rebuilt from the meeting point to its old end, passing
                        // through its old point at normalized parameter 0.8, which keeps the side
                        // it bulges to.
                        curveList[ii + 1] = Arc.Create(point, curveList[ii + 1].GetEndPoint(1), curveList[ii + 1].Evaluate(0.8, true));
                    }
                } else if (curveList[ii].IsCyclic && !curveList[ii + 1].IsCyclic) {
                    IntersectionResultArray resultArray0 = new IntersectionResultArray();
                    Arc arc = (Arc)curveList[ii];
                    Arc arc1 = Arc.Create(arc.Center, arc.Radius, 0, 2 * Math.PI, arc.XDirection, arc.YDirection);
                    Line line0 = (Line)curveList[ii + 1];
                    Line unboundLine0 = Line.CreateUnbound(line0.GetEndPoint(0), line0.Direction);
                    if (arc1.Intersect(unboundLine0, out resultArray0) == SetComparisonResult.Overlap) {
                        IntersectionResult intersect0 = resultArray0[0];
                        XYZ point = intersect0.XYZPoint;
                        if (resultArray0.Size > 1) {
                            IntersectionResult intersect1 = resultArray0[1];
                            XYZ point1 = intersect1.XYZPoint;
                            double dist0 = line0.GetEndPoint(1).DistanceTo(point) + line0.GetEndPoint(0).DistanceTo(point);
                            double dist1 = line0.GetEndPoint(1).DistanceTo(point1) + line0.GetEndPoint(0).DistanceTo(point1);
                            if (dist0 > dist1) {
                                point = point1;
                            }
                        }
                        // Mirror of the case above: the arc keeps its start, ends at the meeting
                        // point and passes through its old point at parameter 0.2.
                        curveList[ii] = Arc.Create(curveList[ii].GetEndPoint(0), point, curveList[ii].Evaluate(0.2, true));
                        curveList[ii + 1] = Line.CreateBound(point, curveList[ii + 1].GetEndPoint(1));
                    }
                }
            }
            // Reversing each curve and the list order yields the same chain traversed the opposite
            // way, with each curve still ending where the next one starts.
            for (int ii = 0; ii < curveList.Count; ii++) {
                curveList[ii] = curveList[ii].CreateReversed();
            }
            curveList.Reverse();
            retCurveArr = new CurveArray();
            foreach (Curve cc in curveList) {
                retCurveArr.Append(cc);
            }
            return (retCurveArr);
        }
        /// <summary>
        /// Reads an integer parameter of the current family type by name and returns 0 when no
        /// parameter has that name. A result of 0 therefore cannot tell a missing parameter from a
        /// stored zero.
        /// </summary>
        public static int getCA_Plane_Data(Document familyDoc, string paramName) {
            FamilyParameter familyParam = null;
            familyParam = familyDoc.FamilyManager.get_Parameter(paramName);
            if (familyParam != null) {
                return (Convert.ToInt32(familyDoc.FamilyManager.CurrentType.AsInteger(familyParam)));
            } else {
                return (0);
            }
        }
        /// <summary>
        /// Finds three points spanning the curves' plane and creates a SketchPlane element through
        /// the first point, with normal (p1 − p0) × (p2 − p0) normalized. Because it creates a new
        /// element, it needs an open transaction. Example: p0 (0,0,0), p1 (1,0,0) and p2 (1,1,0)
        /// give normal (0,0,1).
        /// </summary>
        public static SketchPlane createSketchPlane(Autodesk.Revit.DB.Document familyDoc, CurveArray curveArray) {
            XYZ pnt0 = null;
            XYZ pnt1 = null;
            XYZ pnt2 = null;
            // A single curve supplies its first three tessellation points; if tessellation yields
            // fewer than three, indexing throws.
            if (curveArray.Size == 1) {
                foreach (Curve curve in curveArray) {
                    IList<XYZ> points = curve.Tessellate();
                    pnt0 = points[0];
                    pnt1 = points[1];
                    pnt2 = points[2];
                }
            }
            // With several curves, the first curve's end points and the midpoint of the second
            // curve are used. After the single-curve case pnt2 is already set, so this loop breaks
            // at once.
            foreach (Curve line in curveArray) {
                if (pnt0 == null) {
                    pnt0 = line.GetEndPoint(0);
                    pnt1 = line.GetEndPoint(1);
                } else if (pnt2 == null) {
                    pnt2 = line.Evaluate(0.5, true);
                } else {
                    break;
                }
            }
            // The three points must not be collinear, since their cross product would then have
            // zero length.
            XYZ nPln = pnt1.Subtract(pnt0).CrossProduct(pnt2.Subtract(pnt0)).Normalize();
            SketchPlane sketch = SketchPlane.Create(familyDoc, new Plane(nPln, pnt0));
            return (sketch);
        }
        /// <summary>
        /// The planar face of the form's solid whose plane passes through pointOnFace; null when
        /// none does.
        /// </summary>
        public static PlanarFace planarFaceFromSolid(Element form, XYZ pointOnFace) {
            // Only Solid objects directly in the element's geometry are examined, not solids
            // inside nested geometry instances, and the first matching face in iteration order is
            // returned. The 1e-6 tolerance is in Revit's internal length unit.
            foreach (GeometryObject geometry in form.get_Geometry(new Options())) {
                Solid solid = geometry as Solid;
                if (solid == null) {
                    continue;
                }
                foreach (Face face in solid.Faces) {
                    PlanarFace planarFace = face as PlanarFace;
                    // Passing the face's own origin as pOnPlane makes the test the distance from
                    // pointOnFace to the face's plane.
                    if (planarFace != null && Math.Abs(distanceToPlane(new Plane(planarFace.FaceNormal, planarFace.Origin), planarFace.Origin, pointOnFace)) < 1e-6) {
                        return (planarFace);
                    }
                }
            }
            return (null);
        }
    }
}
