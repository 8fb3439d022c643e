/*
 * Adds Revit family constraints (labelled and unlabelled dimensions, alignments and angular
 * dimensions) to sketch curves, reference lines and faces in a family document, using profile data
 * whose points carry lists of reference-plane ids. The polygon and rectangle routines build
 * construction geometry around a centre point, then call the shared helpers addDimRefToRef2,
 * addAligmentToPoint and addNewAngularDimension to tie it to the sketch curves and to family
 * parameters. Every alignment to a plane goes through one of the addAligmentToPoint overloads,
 * which record each locked point per reference id in m_endPointConstriants, so a point already
 * aligned to a plane is not aligned again unless CQmd2013ToRfa.overrideRevitAutoDim is above zero.
 * The four fields start as null and must hold live objects before any method here runs. Most
 * methods catch exceptions and report them with StaticUtils.traceError instead of rethrowing, so a
 * failed step leaves whatever geometry was already created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitCommonUtils
{
    partial class CQmdToRfaConstrainsManager
    {
        /// <summary>
        /// Resolves a view from a direction vector through getView; the blend-face, face and
        /// revolve-axis routines use it to pick the view in which an alignment is made.
        /// </summary>
        CRfaView m_rfaViews = null;
        /// <summary>
        /// Looks up reference planes by the string form of their numeric id; the addAligmentToPoint
        /// overloads read it for every reference listed on a point.
        /// </summary>
        CRfaRefrencePlane m_rfaRefPlanes = null;
        /// <summary>
        /// Family document in which every dimension, alignment, model curve and family parameter is
        /// created, through FamilyCreate and FamilyManager.
        /// </summary>
        Document m_familyDoc = null;
        int m_rotating_CsId;
        /// <summary>
        /// Maps a reference-plane id to the points already aligned to that plane. Points count as
        /// equal within 1e-05. A list is created the first time an id is seen, and a point is added
        /// after each alignment.
        /// </summary>
        Dictionary<int, List<XYZ>> m_endPointConstriants = null;
        /// <summary>
        /// Creates a linear dimension over refArray, placed along the line from startPoint to
        /// endPoint, and drives it by Param1 through FamilyLabel. If the document has no linear
        /// dimension type, nothing is created and nothing is reported. Line.CreateBound runs before
        /// the try, so start and end points that are too close together throw to the caller instead
        /// of being traced.
        /// </summary>
        public void addDimRefToRef2(View view, ReferenceArray refArray, XYZ startPoint, XYZ endPoint, FamilyParameter Param1, bool lockDim)
        {
            Line dimLineYZ = null;
            DimensionType DLT = null;
            Dimension dimZ = null;
            Exception exception = null;
            dimLineYZ = Line.CreateBound(startPoint, endPoint);
            try
            {
                DLT = CElementIter.findDimensionType(m_familyDoc, DimensionStyleType.Linear);
                if (DLT != null)
                {
                    dimZ = m_familyDoc.FamilyCreate.NewDimension(view, dimLineYZ, refArray, DLT);
                }
                if (dimZ != null)
                {
                    // A labelled dimension makes the family parameter control the distance between
                    // the two references.
                    dimZ.FamilyLabel = Param1;
                }
            }
            catch(Exception ex)
            {
                // The error is only traced and the method returns normally, so callers cannot tell
                // whether a dimension exists.
                exception = ex;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addDimRefToRef2, exception: " + exception.Message);
            }
        }

        /// <summary>
        /// Unlabelled form of the dimension helper. The dimension is locked only when lockDim is
        /// true; every caller shown here passes false.
        /// </summary>
        public void addDimRefToRef2(View view, ReferenceArray refArray, XYZ startPoint, XYZ endPoint, bool lockDim)
        {
            Line dimLineYZ = null;
            DimensionType DLT = null;
            Dimension dimZ = null;
            Exception exception = null;
            dimLineYZ = Line.CreateBound(startPoint, endPoint);
            try
            {
                DLT = CElementIter.findDimensionType(m_familyDoc, DimensionStyleType.Linear);
                if (DLT != null)
                {
                    dimZ = m_familyDoc.FamilyCreate.NewDimension(view, dimLineYZ, refArray, DLT);
                }
                if ((dimZ != null) && (lockDim))
                {
                    dimZ.IsLocked = true;
                }
            }
            catch (Exception ex)
            {
                exception = ex;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addDimRefToRef2, exception: " + exception.Message);
            }
        }
        /// <summary>
        /// Constrains a regular polygon drawn with a centre circle. currentCurveLoop[0] must be a
        /// CRfaCircle, and the remaining entries are the polygon sides. A reference copy of the
        /// circle is aligned to the centre's reference planes. Each non-cyclic side then gets two
        /// dimensions from the centre: one to the side line (the apothem) and one to the side's
        /// start vertex (the radius). There is no try block here, so a failed cast or a side with
        /// no matching sketch curve throws to the caller.
        /// </summary>
        public void addConstrainsToPolygonProfile(View vW_Profile, CRfaSketch rfaSketch, List<CRfaCurve> currentCurveLoop, FamilyParameter polygonRadParam, bool isDimByDiameter)
        {
            int i;
            Parameter parameter;
            ReferenceArray refArr;
            ReferenceArray refArrDim;
            FamilyParameter newParam;
            String sFormula, oParamName;
            double dMult;
            ModelArc arc;
            ModelArc fArc;
            ModelCurve c1 = null;
            ModelCurve ce;
            ModelCurve dimCv;
            Arc fArcCv;
            List <ModelCurve> arcLst;
            CRfaCurve rfaCv;
            CRfaCircle rfaCircle;

            Line lCenssd;
            Line lSketchLine;
            Line lPreviousSketch;
            Line l2;
            Line l22;
            Arc fArcLn = null;

            newParam = null;
            i = 0;
            //find id of last curve in last
            i = currentCurveLoop.Count - 1;
            // With a circle followed by n sides, Count - 1 is n. For example, a hexagon loop has 7
            // entries, so i = 6.
            if (polygonRadParam != null)//check by radius dimensions
            {
                // The derived parameter name encodes the source parameter and the side count. For
                // a radius parameter "R" and 6 sides the name is "CenSd_R_6". An existing
                // parameter with that name is reused instead of added again.
                oParamName = "CenSd_" + polygonRadParam.Definition.Name + "_" + Convert.ToString(i);
                newParam = m_familyDoc.FamilyManager.get_Parameter(oParamName);
                if (newParam == null)
                {
                    // The last argument false makes the new length parameter a type parameter in
                    // the Geometry group.
                    newParam = m_familyDoc.FamilyManager.AddParameter(oParamName, BuiltInParameterGroup.PG_GEOMETRY,ParameterType.Length, false);
                }
                //set fFormula
                dMult = 360.0 / i;
                // dMult is the central angle of one side, and half of it gives the apothem as
                // radius times cosine. For 6 sides, dMult = 60 and the formula is "R*Cos(30)".
                sFormula = polygonRadParam.Definition.Name + "*" + "Cos(" + Convert.ToString(dMult / 2.0) + ")";
                if (isDimByDiameter)
                {
                    // When the user parameter is a diameter, the value is halved first. For a
                    // hexagon with parameter "D" the formula is "0.5*D*Cos(30)".
                    sFormula = "0.5" + "*" + polygonRadParam.Definition.Name + "*" + "Cos(" + Convert.ToString(dMult / 2.0) + ")";
                }
                // Once the formula is set, the CenSd_ value is driven by the user parameter and
                // cannot be edited on its own.
                m_familyDoc.FamilyManager.SetFormula(newParam, sFormula);
            }
           
            #region circle same as center sketch tool
            rfaCircle = (CRfaCircle)currentCurveLoop[0];//first CV is circle center

            // Builds the reference circle on the sketch's own plane and turns it into a reference
            // line, so it acts as construction geometry and not as part of the profile.
            ce = m_familyDoc.FamilyCreate.NewModelCurve(rfaCircle.rfaCurve, rfaSketch.rfaSketch.SketchPlane);
            ce.ChangeToReferenceLine();
            parameter = ce.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE);
            if (parameter != null)
            {
                parameter.Set(0);//not reference
            }
            // The circle must come back as a ModelArc; its CenterPointReference is the anchor for
            // every dimension below.
            arc = (ModelArc)ce;
            fArcLn = (Arc)arc.GeometryCurve;
            // Uses the overload with no filter, so the centre is aligned to every reference plane
            // listed on the circle's centre point that has not already been used for it.
            addAligmentToPoint(vW_Profile, rfaCircle.center, arc.CenterPointReference);
            #endregion
            arcLst = new List<ModelCurve>();
            foreach (CRfaCurve currentCv in currentCurveLoop)
            {
                // The cyclic entry is the centre circle itself; only the straight sides are
                // dimensioned.
                if (currentCv.isCyclic == false)
                {
                    rfaCv = currentCv;
                    // Finds the model curve in the sketch profile that matches this side; its
                    // references are what the dimensions attach to.
                    c1 = CQmdToRfaUtils.getRfaSketchCurve(m_familyDoc, rfaCv, rfaSketch.profile);
                    //constrains by radius or diameter
                    refArr = new ReferenceArray();
                    // refArr measures centre to side line (perpendicular distance, the apothem).
                    // refArrDim measures centre to the side's first endpoint (the circumradius).
                    refArr.Append(arc.CenterPointReference);
                    refArr.Append(c1.GeometryCurve.Reference);
                    refArrDim = new ReferenceArray();
                    refArrDim.Append(arc.CenterPointReference);
                    refArrDim.Append(c1.GeometryCurve.GetEndPointReference(0));
                    // With no polygon parameter, both dimensions are placed unlabelled so they
                    // keep the geometry visible without driving it.
                    if (newParam == null)
                    {
                        // Each dimension line runs from the circle centre toward the point being
                        // measured: the side midpoint (normalized parameter 0.5) or the side start
                        // (parameter 0).
                        addDimRefToRef2(vW_Profile, refArr, fArcLn.Center, c1.GeometryCurve.Evaluate(0.5, true), false);
                        addDimRefToRef2(vW_Profile, refArrDim, fArcLn.Center, c1.GeometryCurve.Evaluate(0, true), false);
                    }
                    else
                    {
                        addDimRefToRef2(vW_Profile, refArr, fArcLn.Center, c1.GeometryCurve.Evaluate(0.5, true), newParam, false);
                        // The vertex dimension is labelled with the user's radius parameter
                        // directly, and is left unlabelled when that parameter is a diameter.
                        // The side dimension gets the derived CenSd_ apothem parameter.
                        if (isDimByDiameter)
                        {
                            addDimRefToRef2(vW_Profile, refArrDim, fArcLn.Center, c1.GeometryCurve.Evaluate(0, true), false);
                        }
                        else
                        {
                            addDimRefToRef2(vW_Profile, refArrDim, fArcLn.Center, c1.GeometryCurve.Evaluate(0, true), polygonRadParam, false);
                        }
                    }
                }
            }
        }//addConstrainsToPolygonProofile

        /// <summary>
        /// Constrains a regular polygon without a reference circle. For each side it reuses or
        /// draws a reference axis from the centre, parallel to that side. It aligns the axis start
        /// to the centre's planes and dimensions the axis to its side, labelled with the derived
        /// CenSd_ parameter when one is given. Finally it locks the angles between consecutive
        /// axes. An early return on any failure keeps the axes and dimensions made so far.
        /// </summary>
        public void addConstrainsToPolygonProfile2(View vW_Profile, CRfaSketch rfaSketch, List<CRfaCurve> currentCurveLoop, FamilyParameter polygonRadParam, bool isDimByDiameter)
        {
            int n, i;
            int ret;
            Parameter parameter;
            ReferenceArray refArr;
            ReferenceArray refArrDim;
            FamilyParameter newParam;
            String sFormula, oParamName;
            double dMult;
            ModelArc arc;
            ModelArc fArc;
            ModelCurve c1;

            ModelCurve axis, prevAxis;
            Line lV2, lPrev;
            Arc fArcLn;
            CRfaCurve rfaCv;
            CRfaCurve rfaCvPrev;
            ModelCurve fCv, rCv, rfaCvAxis;
            ModelCurve dimCv;
            Arc fCircleArc;
            ModelCurve ce;
            CRfaProfilePoint axisCenter;
            Line lCenssd, lDebug;
            Line lSketchLine;
            Line l2;
            Line l22;
            List<ModelCurve> axisList;
            ModelLine l_n, l_n_1;
            CRfaCurve lastCv;
            ReferenceArray curveRefArr;
            CRfaCircle rfaCircle = null;
            Exception subEx;

            n = 0;
            i = 0;
            axis = null;
            fCv = null;
            rCv = null;
            rfaCvAxis = null;
            prevAxis = null;
            ce = null;
            newParam = null;
            axisCenter = null;
            lPrev = null;
            lV2 = null;
            lDebug = null;
            lCenssd = null;
            ret = 0;
            i = 0;
            n = 0;
            axisList = null;
            //find id of last curve in last
            n = currentCurveLoop.Count - 1;
            axisList = new List<ModelCurve>();
            // This cast is outside any try block, so a loop that does not start with a circle
            // throws to the caller.
            rfaCircle = (CRfaCircle)currentCurveLoop[0];//first CV is circle center
            #region draw radius and center alignment by circle parameters
            // Same derived apothem parameter and formula as in addConstrainsToPolygonProfile, for
            // example "R*Cos(30)" for six sides.
            if (polygonRadParam != null)//check by radius dimensions
            {
                oParamName = "CenSd_" + polygonRadParam.Definition.Name + "_" + Convert.ToString(n);
                newParam = m_familyDoc.FamilyManager.get_Parameter(oParamName);
                if (newParam == null)
                {
                    newParam = m_familyDoc.FamilyManager.AddParameter(oParamName, BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, false);
                }
                //set fFormula
                dMult = 360.0 / n;
                sFormula = polygonRadParam.Definition.Name + "*" + "Cos(" + Convert.ToString(dMult / 2.0) + ")";
                if (isDimByDiameter)
                {
                    sFormula = "0.5" + "*" + polygonRadParam.Definition.Name + "*" + "Cos(" + Convert.ToString(dMult / 2.0) + ")";
                }
                m_familyDoc.FamilyManager.SetFormula(newParam, sFormula);
            }
            #endregion
            // Sides are read from indexes 1 through n, skipping the circle at index 0.
            for (i = 0; i < n; i++)
            {
                #region draw axes and align sectors angle to start polyline
                // Every side must be a Line; an arc here throws an InvalidCastException that is
                // not caught.
                lV2 = (Line)currentCurveLoop[i + 1].rfaCurve;
                ce = null;
                // Parallel and antiparallel sides share one axis, found within 1e-06 on the unit
                // directions. In a regular hexagon, sides 1 and 4 match, so only three axes are
                // created. If several axes match, the last one found is used.
                foreach (ModelCurve currentAxis in axisList)
                {
                    lCenssd = (Line)currentAxis.GeometryCurve;
                    if (lCenssd.Direction.IsAlmostEqualTo(lV2.Direction, 1e-06) ||
                        lCenssd.Direction.IsAlmostEqualTo(lV2.Direction.Negate(), 1e-06))
                    {
                        ce = currentAxis;
                    }
                }
                if (ce == null)
                {
                    // The new axis starts at the polygon centre and runs along the side direction
                    // for half the side length. A side of length 2 gives an axis of length 1.
                    lSketchLine = Line.CreateBound(rfaCircle.center.rfaPoint, rfaCircle.center.rfaPoint.Add((lV2.Direction).Multiply(lV2.Length * 0.5)));

                    ce = null;
                    try
                    {
                        ce = m_familyDoc.FamilyCreate.NewModelCurve(lSketchLine, rfaSketch.rfaSketch.SketchPlane);
                    }
                    catch (Exception ex)
                    {
                        subEx = ex;
                        StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToPolygonProfile2, exception: " + subEx.Message);
                        // Returning here abandons the remaining sides and the angular locking,
                        // while earlier axes and dimensions stay in the document.
                        return;
                    }
                    if (ce == null)
                    {
                        StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToPolygonProfile2, Failed to create reference line: ");
                        return;
                    }
                    ce.ChangeToReferenceLine();
                    parameter = ce.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE);
                    if (parameter != null)
                    {
                        parameter.Set(0);//not reference
                    }
                    // Endpoint 0 of the axis is the polygon centre, so this aligns the centre to
                    // the reference planes listed on the centre point.
                    addAligmentToPoint(vW_Profile, rfaCircle.center, ce.GeometryCurve.GetEndPointReference(0));
                    axisList.Add(ce);
                }
                rfaCv = currentCurveLoop[i + 1];
                // The side's own sketch curve is needed because the dimension must reference
                // profile geometry, not the data-model line.
                c1 = CQmdToRfaUtils.getRfaSketchCurve(m_familyDoc, rfaCv, rfaSketch.profile);
                if (c1 == null)
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToPolygonProfile2, Not found mattched sketch curve  ");
                    return;
                }
                curveRefArr = new ReferenceArray();
                // The axis and the side are parallel, so this dimension measures their
                // perpendicular distance, which equals the apothem.
                curveRefArr.Append(ce.GeometryCurve.Reference);
                curveRefArr.Append(c1.GeometryCurve.Reference);
                if (newParam == null)
                {
                    addDimRefToRef2(vW_Profile, curveRefArr,
                    rfaCircle.center.rfaPoint, c1.GeometryCurve.Evaluate(0.5, true), false);
                }
                else
                {
                    addDimRefToRef2(vW_Profile, curveRefArr,
                   rfaCircle.center.rfaPoint, c1.GeometryCurve.Evaluate(0.5, true), newParam, false);
                }
                #endregion
            }
            // Pairs each axis with the next and wraps the last to the first. Three axes give pairs
            // (0,1), (1,2) and (2,0). With a single axis it is paired with itself; the parallel
            // check in addNewAngularDimension then traces an error and returns false.
            for (i = 0; i < axisList.Count; i++)
            {
                ret = i + 1;
                if (ret == axisList.Count)
                {
                    ret = 0;
                }
                l_n = (ModelLine)axisList[i];
                l_n_1 = (ModelLine)axisList[ret];
                // Locked angular dimensions keep the axes at fixed angles, so the sides keep their
                // relative directions when the apothem parameter changes.
                addNewAngularDimension(vW_Profile, l_n, l_n_1, true);
            }
        }

        /// <summary>
        /// Constrains a four-sided profile drawn around a centre circle at currentCurveLoop[0]. The
        /// reference circle is aligned to the centre's planes. Opposite sides are kept symmetric
        /// about the centre with an equality dimension, and an overall dimension per pair carries
        /// the width or length parameter. Everything runs inside one try block, so the first
        /// failure stops the rest and is traced.
        /// </summary>
        public void addConstrainsToRectProfile(View vW_Profile, CRfaSketch rfaSketch, 
            List<CRfaCurve> currentCurveLoop, 
            FamilyParameter lengthParam, FamilyParameter widthParam)
        {
            int i, j;
            Level level;
            ReferenceArray refArr;
            ReferenceArray refAxisArr;
            ReferenceArray refArrDim;
            FamilyParameter newParam;
            String sFormula, oParamName;
            double dMult;
            ModelArc arc;
            ModelCurve p1, c1, c2;
            ModelCurve dimCv;
            ModelCurve fCv, rCv, rfaCvAxis;
            CRfaCurve rfaCvOut;
            CRfaProfilePoint axisCenter;
            CRfaProfilePoint refAxisCenter;
            Line lRefAxis, ldebug;
            Line lSketchLine;
            Line l2;
            Line l22;
            List<ModelCurve> axisList;
            ModelLine l_n, l_n_1;
            Line l, ln0_1, l2_1;
            CRfaCurve lastCv;
            Parameter parameter;
            Dimension otherSizeDim, dim;
            DimensionType dt;
            IList<Autodesk.Revit.DB.Reference> curveRefArr;
            CRfaCircle rfaCircle;
            Autodesk.Revit.DB.Document famDoc;
            Exception subEx;

            p1 = null;
            rCv = null;
            rfaCvAxis = null;
            famDoc = null;
            axisList = null;
            c1 = null;
            c2 = null;
            rfaCircle = null;
            axisCenter = null;
            rfaCvAxis = null;
            rfaCvOut = null;
            subEx = null;
            parameter = null;
            arc = null;
            dim = null;
            try
            {
                rfaCircle = (CRfaCircle)currentCurveLoop[0];//first CV is circle center
                #region circle same as center sketch tool
                // Same centre reference circle as the polygon routine: a model circle on the
                // sketch plane, turned into a reference line.
                p1 = m_familyDoc.FamilyCreate.NewModelCurve(rfaCircle.rfaCurve, rfaSketch.rfaSketch.SketchPlane);
                p1.ChangeToReferenceLine();
                parameter = p1.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE);

                if (parameter != null)
                {
                    parameter.Set(0);//not reference
                }
                arc = (ModelArc)p1;
                axisCenter = rfaCircle.center;
                // Keeps the centre reference in axisCenter and aligns the circle centre to every
                // plane listed on that point.
                addAligmentToPoint(vW_Profile, axisCenter, arc.CenterPointReference);
                #endregion
                axisList = new List<ModelCurve>();
                // Collects the sketch curves of the non-cyclic entries in loop order, so positions
                // 0 and 2, and 1 and 3, are the opposite sides.
                foreach (CRfaCurve currentCv in currentCurveLoop)
                {
                    if (currentCv.isCyclic == false)
                    {
                        rfaCvOut = currentCv;
                        c1 = CQmdToRfaUtils.getRfaSketchCurve(m_familyDoc, rfaCvOut, rfaSketch.profile);
                        axisList.Add(c1);
                    }
                }
                // The symmetric dimensions are added only for exactly four sides; any other count
                // leaves just the centre circle and its alignment.
                if ((axisList.Count == 4) && (arc != null))
                {
                    for (j = 0; j < 2; j++)
                    {
                        refAxisArr = new ReferenceArray();
                        // Three references (side j, centre, side j+2) give a two-segment string
                        // dimension. AreSegmentsEqual makes it an equality constraint, which holds
                        // the centre midway between the two sides.
                        refAxisArr.Append(axisList[j].GeometryCurve.Reference);
                        refAxisArr.Append(arc.CenterPointReference);
                        refAxisArr.Append(axisList[j + 2].GeometryCurve.Reference);
                        // The dimension line runs between the midpoints of the two opposite sides.
                        lRefAxis = Line.CreateBound(axisList[j].GeometryCurve.Evaluate(0.5, true),
                            axisList[j + 2].GeometryCurve.Evaluate(0.5, true));
                        dt = CElementIter.findDimensionType(m_familyDoc, DimensionStyleType.Linear);
                        if (dt != null)
                        {
                            dim = m_familyDoc.FamilyCreate.NewLinearDimension(vW_Profile, lRefAxis, refAxisArr, dt);
                        }
                        if (dim != null)
                        {
                            dim.AreSegmentsEqual = true;
                        }
                        refArr = new ReferenceArray();
                        refArr.Append(axisList[j].GeometryCurve.Reference);
                        refArr.Append(axisList[j + 2].GeometryCurve.Reference);
                        // The pair of sides 0 and 2 carries widthParam and the pair of sides 1 and
                        // 3 carries lengthParam. This relies on the loop order of the sides.
                        if (j == 0)
                        {
                            if (widthParam == null)
                            {
                                addDimRefToRef2(vW_Profile, refArr, lRefAxis.GetEndPoint(0), lRefAxis.GetEndPoint(1), false);
                            }
                            else
                            {
                                addDimRefToRef2(vW_Profile, refArr, lRefAxis.GetEndPoint(0), lRefAxis.GetEndPoint(1), widthParam, false);
                            }
                        }
                        else
                        {
                            if (lengthParam == null)
                            {
                                addDimRefToRef2(vW_Profile, refArr, lRefAxis.GetEndPoint(0), lRefAxis.GetEndPoint(1), false);
                            }
                            else
                            {
                                addDimRefToRef2(vW_Profile, refArr, lRefAxis.GetEndPoint(0), lRefAxis.GetEndPoint(1), lengthParam, false);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                subEx = ex;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToRectProfile, exception: " + subEx.Message);
            }
        }//addContainsToRectProfile
        /// <summary>
        /// Adds constraints to a revolve axis only when the data gives it something to attach to: a
        /// reference on either endpoint or a reference id on the curve itself. Otherwise the axis
        /// is left free. The view is the one matching the sketch normal, and the sketch's
        /// isRotatable flag selects the line-constraint path.
        /// </summary>
        public void addConstrainsToRevolveAxis(CRfaSketch rfaSketch, ModelCurve axis, CRfaCurve rfaCvAxis)
        {
            //add align
            Exception subEx;
            View axisView = null;
            List<ModelCurve> axisList;
            Autodesk.Revit.DB.Document famDoc;
            subEx = null;
            try
            {
                axisView = m_rfaViews.getView(rfaSketch.normal);
                if ((rfaCvAxis.getEndPoint(0).rfaDimensions.Count != 0) ||
                        (rfaCvAxis.getEndPoint(1).rfaDimensions.Count != 0) ||
                        (rfaCvAxis.getReferenceId() != 0)
                        )
                {
                    addConstrainsToProfileCurves_Lines(axis, rfaCvAxis, axisView, rfaSketch.isRotatable);
                }
            }
            catch (Exception ex)
            {
                subEx = ex;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToRevolveAxis, exception: " + subEx.Message);
            }
        }
        /// <summary>
        /// Constrains one straight profile curve. When isCAProfile is true, the work is handed to
        /// addDimToLinesEndPointsOnCA. Otherwise a curve with a positive reference id is aligned as
        /// a whole to that plane when it lies in it, and then its endpoints are aligned to their
        /// own planes.
        /// </summary>
        public void addConstrainsToProfileCurves_Lines(ModelCurve sktCv, CRfaCurve rfaCv,
            View vW_Profile, bool isCAProfile)
        {
            ReferencePlane refPlane;
            int iRes;
            Dimension dim = null;
            Exception exRef;
            Exception ex;
            bool hasNeigbour;
            String sRefId;
            refPlane = null;
            //constrains to from reference plane
            exRef = null;
            ex = null;
            try
            {
                if (isCAProfile)
                {
                    addDimToLinesEndPointsOnCA(vW_Profile, sktCv, rfaCv);
                }
                else
                {
                    if (rfaCv.getReferenceId() > 0)
                    {
                        try
                        {
                            sRefId = Convert.ToString(rfaCv.getReferenceId());
                            refPlane = CQmdToRfaUtils.getRefPlane(sRefId, m_familyDoc);
                            // The line lies in the plane only if its start, end and midpoint are
                            // all within 0.001 of it. iRes holds the start-point test as 1 or 0.
                            iRes = (CQmdToRfaUtils.distanceToPlane(refPlane.GetPlane(), refPlane.GetPlane().Origin, sktCv.GeometryCurve.GetEndPoint(0)) < 0.001) ? 1 : 0;
                            if ((Math.Abs(iRes) != 0) && (CQmdToRfaUtils.distanceToPlane(refPlane.GetPlane(), refPlane.GetPlane().Origin, sktCv.GeometryCurve.GetEndPoint(1)) < 0.001) &&
                                (CQmdToRfaUtils.distanceToPlane(refPlane.GetPlane(), refPlane.GetPlane().Origin, sktCv.GeometryCurve.Evaluate(0.5, false)) < 0.001))//fits plane
                            {
                                hasNeigbour = false;
                                if ((rfaCv.neighbourP0 != null) && (rfaCv.neighbourP1 != null))
                                {
                                    // This is true only when both neighbours exist and neither is
                                    // a Line, for example a line between two arcs.
                                    hasNeigbour = ((rfaCv.neighbourP0.rfaCurve).GetType() != typeof(Autodesk.Revit.DB.Line)) &&
                                        ((rfaCv.neighbourP1.rfaCurve).GetType() != typeof(Autodesk.Revit.DB.Line));
                                }
                                // Without the override, a whole-line alignment is added only
                                // between non-line neighbours; in other cases only the endpoints
                                // are aligned below.
                                if ((CQmd2013ToRfa.overrideRevitAutoDim > 0) || (hasNeigbour))
                                {
                                    dim = m_familyDoc.FamilyCreate.NewAlignment(vW_Profile,
                                        refPlane.GetReference(), sktCv.GeometryCurve.Reference);
                                }
                            }
                            else
                            {
                                // A curve tagged with a plane it does not lie in gets no
                                // alignments at all, not even at its endpoints. If the lookup
                                // above throws instead, the catch lets endpoint alignment still
                                // run.
                                return;
                            }
                        }
                        catch (Exception subEx)
                        {
                            exRef = subEx;
                            StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToProfileCurves_Lines, exception(1): " + exRef.Message);
                        }
                    }
                    // Passes the curve's own reference id, so an endpoint is not aligned
                    // separately to the plane the whole line is tied to.
                    addAligmentToEndPoints(vW_Profile, sktCv.GeometryCurve, rfaCv);
                }
            }
            catch (Exception subEx)
            {
                ex = subEx;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToProfileCurves_Lines, exception(2): " + ex.Message);
            }
        }
        /// <summary>
        /// Chooses the arc constraint from pointOnArc.cuveType: 2 adds a chord and a height
        /// dimension, 1 adds a radial dimension, and any other value adds nothing. A curve that is
        /// not a CRfaArc fails the cast, and the error is traced.
        /// </summary>
        public void addConstrainsToProfileCurves_Arcs(ModelCurve sktCv, CRfaCurve rfaCv, 
            View vW_Profile, bool isCAProfile, bool isCircle, int profileId)
        {
            CRfaArc rfaArc = null;
            Exception ex = null;
            try
            {
                rfaArc = (CRfaArc)rfaCv;
                if (rfaArc.pointOnArc.cuveType == 2)
                {
                    addDimByArcHeight(vW_Profile, sktCv, rfaArc, isCAProfile);
                }
                else
                {
                    if(rfaArc.pointOnArc.cuveType == 1){
                        addDimByRadiusArc(vW_Profile, sktCv, rfaArc);                    
                    }
                }
            }
            catch (Exception e)
            {
                ex = e;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToProfileCurves_Arcs, exception: " + ex.Message);
            }
        }
        //aligning blend top face to its reference plane
        public unsafe void addConstrainsToBlendTopFace(Blend blend,
            CQmodelRfa* qmdRfaMdl,
            CQmrSolid* sd)
        {
            ReferencePlane refPln;
            String sRefName;
            int iRefName;
            View targetView;
            Exception exEx;
            PlanarFace targetFace;
            refPln = null;
            targetFace = null;
            targetView = null;
            int refId;
            Dimension dim;
            exEx = null;
            try
            {
                // Aligns a blend's top face to the reference plane of the coordinate system of the
                // given solid. It reads the coordinate system id from the solid, maps it to a
                // reference-plane id, finds the plane by that id as text, and takes the blend's
                // planar face through the plane origin. Any failure along the way is traced and no
                // alignment is made.
                int csId = CQmrdEx.getCsId(sd);
                refId = MQmrdEx.getRefId(qmdRfaMdl, csId);
                sRefName = Convert.ToString(refId);
                refPln = CQmdToRfaUtils.getRefPlane(sRefName, m_familyDoc);
                targetFace = CQmdToRfaUtils.planarFaceFromSolid(blend,
                        refPln.GetPlane().Origin);
                // For a unit normal, the cross product with Z has length equal to the sine of the
                // angle between them. Above 0.1 (about 5.7 degrees) the plane counts as not
                // horizontal and the view along Z is used; for example, a plane with normal X
                // gives length 1. A horizontal plane gives 0 and uses the view along X.
                if (refPln.GetPlane().Normal.CrossProduct(XYZ.BasisZ).GetLength() > 0.1)
                {
                    targetView = m_rfaViews.getView(XYZ.BasisZ);
                }
                else
                {
                    targetView = m_rfaViews.getView(XYZ.BasisX);
                }
                dim = m_familyDoc.FamilyCreate.NewAlignment(targetView,
                    refPln.GetReference(), targetFace.Reference);
            }
            catch (Exception ex)
            {
                exEx = ex;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToBlendTopFace, exception: " + exEx.Message);
            }
        }
        //add constrain to curve end 
        public void addAligmentToPoint(View vW_Profile, CRfaProfilePoint pointToLock,
            Reference endPointRef, int curveRefId)
        {
            CRfaReference rfaRef;
            XYZ ptDim;
            Exception ex;
            ReferencePlane refPlane;
            bool hasAlignment;
            bool isProcess;
            rfaRef = null;
            refPlane = null;
            ptDim = null;
            ex = null;
            try
            {
                // Aligns one curve endpoint to each reference plane listed on the point, skipping
                // the plane whose id equals curveRefId. The curve as a whole is tied to that plane
                // elsewhere, so that plane is skipped here.
                foreach (CRfaReference currentRef in pointToLock.rfaDimensions)
                {
                    rfaRef = currentRef;
                    if (curveRefId != rfaRef.referenceId)
                    {
                        hasAlignment = false;
                        refPlane = m_rfaRefPlanes.getRefrencePlane(Convert.ToString(rfaRef.referenceId));
                        // Prevents repeat alignments. If two lines share a vertex listed on plane
                        // 12, the first call aligns it and records the point. The second call
                        // finds it within 1e-05 and skips it, unless the override is set.
                        if (m_endPointConstriants.ContainsKey(rfaRef.referenceId) == true)
                        {
                            foreach (XYZ pnBase in m_endPointConstriants[rfaRef.referenceId])
                            {
                                if (pnBase.DistanceTo(pointToLock.rfaPoint) < 1e-05)
                                {
                                    hasAlignment = true;
                                    break;
                                }
                            }
                        }
                        else//new reference added
                        {
                            // The first use of a reference id creates its empty list, so the Add
                            // below always has a list to write to.
                            m_endPointConstriants[rfaRef.referenceId] = new List<XYZ>();
                        }
                        if (hasAlignment == false || CQmd2013ToRfa.overrideRevitAutoDim > 0)
                        {
                            // The point is recorded only after the alignment call, so later calls
                            // for the same point and plane take the duplicate path.
                            addAligment(vW_Profile, refPlane.GetReference(), endPointRef);
                            m_endPointConstriants[rfaRef.referenceId].Add(pointToLock.rfaPoint);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ex = e;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addAligmentToPoint, exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Same alignment rule as the curveRefId overload, but it filters planes by direction
        /// instead of by id. It has no own-plane skip.
        /// </summary>
        public void addAligmentToPoint(View vW_Profile, CRfaProfilePoint pointToLock,
          Reference endPointRef, XYZ curvePlaneNormal)
        {
            CRfaReference rfaRef;
            XYZ ptDim;
            Exception ex;
            double dError;
            ReferencePlane refPlane;
            bool hasAlignment;
            rfaRef = null;
            refPlane = null;
            ptDim = null;
            ex = null;
            try
            {
                foreach (CRfaReference currentRef in pointToLock.rfaDimensions)
                {
                    rfaRef = currentRef;
                    hasAlignment = false;
                    refPlane = m_rfaRefPlanes.getRefrencePlane(Convert.ToString(rfaRef.referenceId));
                    // The angle between the curve-plane normal and the reference-plane normal, in
                    // degrees. Only planes within 0.01 degrees of perpendicular are used. With
                    // sketch normal Z, a plane with normal X (90 degrees) is processed and a plane
                    // with normal Z (0 degrees) is skipped.
                    dError = curvePlaneNormal.AngleTo(refPlane.Normal) * (180 / Math.PI);
                    if (Math.Abs(dError - 90) > 0.01)
                        continue;//skip other directions
                    if (m_endPointConstriants.ContainsKey(rfaRef.referenceId) == true)
                    {
                        foreach (XYZ pnBase in m_endPointConstriants[rfaRef.referenceId])
                        {
                            if (pnBase.DistanceTo(pointToLock.rfaPoint) < 1e-05)
                            {
                                hasAlignment = true;
                                break;
                            }
                        }
                    }
                    else//new reference added
                    {
                        m_endPointConstriants[rfaRef.referenceId] = new List<XYZ>();
                    }
                    if (hasAlignment == false || CQmd2013ToRfa.overrideRevitAutoDim > 0)
                    {
                        addAligment(vW_Profile, refPlane.GetReference(), endPointRef);
                        m_endPointConstriants[rfaRef.referenceId].Add(pointToLock.rfaPoint);
                    }
                }
            }
            catch (Exception e)
            {
                ex = e;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addAligmentToPoint, exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Aligns the point to every plane listed on it, with no id or direction filter. The
        /// polygon and rectangle routines use it for circle centres and axis starts, where no curve
        /// plane needs to be excluded.
        /// </summary>
        public void addAligmentToPoint(View vW_Profile, CRfaProfilePoint pointToLock,
            Reference endPointRef)//force align by associations
        {
            CRfaReference rfaRef;
            XYZ ptDim;
            Exception ex;
            ReferencePlane refPlane;
            bool hasAlignment;
            rfaRef = null;
            refPlane = null;
            ptDim = null;
            ex = null;
            try
            {
                foreach (CRfaReference currentRef in pointToLock.rfaDimensions)
                {
                    rfaRef = currentRef;
                    hasAlignment = false;
                    refPlane = m_rfaRefPlanes.getRefrencePlane(Convert.ToString(rfaRef.referenceId));
                    if (m_endPointConstriants.ContainsKey(rfaRef.referenceId) == true)
                    {
                        foreach (XYZ pnBase in m_endPointConstriants[rfaRef.referenceId])
                        {
                            if (pnBase.DistanceTo(pointToLock.rfaPoint) < 1e-05)
                            {
                                hasAlignment = true;
                                break;
                            }
                        }
                    }
                    else//new reference added
                    {
                        m_endPointConstriants[rfaRef.referenceId] = new List<XYZ>();
                    }
                    if (hasAlignment == false || CQmd2013ToRfa.overrideRevitAutoDim > 0)
                    {
                        addAligment(vW_Profile, refPlane.GetReference(), endPointRef);
                        m_endPointConstriants[rfaRef.referenceId].Add(pointToLock.rfaPoint);
                    }
                }
            }
            catch (Exception e)
            {
                ex = e;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addAligmentToPoint, exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Places a radial dimension on the arc at its midpoint and labels it with the family
        /// parameter named by pointOnArc.variableName when such a parameter exists. It returns true
        /// also when no radial dimension type is found and nothing is created; it returns false
        /// only when creation throws. The parameter lookup runs before the try block.
        /// </summary>
        public bool addDimByRadiusArc(View vW_Profile, ModelCurve modelArc, CRfaArc rfaArc)
        {
            FamilyParameter holderParam;
            ModelArc arcCv;
            Dimension dr;
            DimensionType DLT;
            bool bRes;
            Exception ex;
            Line l3;
            Arc arc1;
            Reference etr;
            holderParam = null;
            DLT = null;
            dr = null;
            ex = null;
            bRes = false;
            Autodesk.Revit.DB.Document famDoc;
            arcCv = (ModelArc)modelArc;
            etr = arcCv.CenterPointReference;
            holderParam = null;
            if (!string.IsNullOrEmpty(rfaArc.pointOnArc.variableName))
            {
                holderParam = m_familyDoc.FamilyManager.get_Parameter(rfaArc.pointOnArc.variableName);
            }
            try
            {
                DLT = CElementIter.findDimensionType(m_familyDoc, DimensionStyleType.Radial);
                if (DLT != null)
                {
                    dr = m_familyDoc.FamilyCreate.NewRadialDimension(vW_Profile, arcCv.GeometryCurve.Reference, arcCv.GeometryCurve.Evaluate(0.5, true), DLT);
                }
                if (dr != null && holderParam != null)
                {
                    dr.FamilyLabel = holderParam;
                }
                bRes = true;
            }
            catch (Exception subEx)
            {
                ex = subEx;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addDimByRadiusArc, exception: " + ex.Message);
                bRes = false;
            }
            return bRes;
        }

        //the arc must have at least endpoint constrins
        public bool addDimByArcHeight(View vW_Profile, ModelCurve modelArc, CRfaArc rfaArc, bool isCAProfile)
        {
            // Constrains an arc by its height over its chord. A reference line joins the arc's
            // endpoints and is constrained like a profile line. When the arc names an existing
            // family parameter, a dimension from the chord to the arc carries it. With no variable
            // name or no such parameter, only the chord is made and true is returned. There is no
            // try block, so creation errors reach the caller.
            ModelCurve c0;
            ReferenceArray refArr;
            XYZ vPt, arPt;
            bool bRes;
            FamilyParameter holderParam;
            CRfaLine newLine;
            ModelArc arcCv;
            Parameter parameter;
            Autodesk.Revit.DB.Arc arc;
            //add line between arc end points
            newLine = new CRfaLine(rfaArc.getEndPoint(0), rfaArc.getEndPoint(1));
            // The chord is drawn on the arc's own sketch plane and turned into a reference line,
            // so it does not become part of the profile.
            c0 = m_familyDoc.FamilyCreate.NewModelCurve(newLine.rfaCurve, modelArc.SketchPlane);
            c0.ChangeToReferenceLine();
            parameter = c0.get_Parameter(BuiltInParameter.CURVE_IS_REFERENCE);
            if (parameter != null)
            {
                parameter.Set(0);//not reference
            }
            // The chord is a new CRfaLine built on the arc's endpoint objects, so its ends are
            // aligned to the planes listed on those points.
            addConstrainsToProfileCurves_Lines(c0,
             newLine, vW_Profile, isCAProfile);
            //add height dim
            arc = null;
            if (String.IsNullOrEmpty(rfaArc.pointOnArc.variableName))
            {
                bRes = true;//nothing to do
                return bRes;
            }
            holderParam = m_familyDoc.FamilyManager.get_Parameter(rfaArc.pointOnArc.variableName);
            if (holderParam == null)
            {
                bRes = true;//nothing to do
                return bRes;
            }
            refArr = new ReferenceArray();
            refArr.Append(c0.GeometryCurve.Reference);
            refArr.Append(modelArc.GeometryCurve.Reference);
            arc = (Autodesk.Revit.DB.Arc)((ModelCurve)modelArc).GeometryCurve;
            // Dimensioning the chord against the arc from the chord midpoint to the arc midpoint
            // gives the arc height. For a radius of 5 over a chord of 8, the height is 5 - sqrt(25
            // - 16) = 2.
            addDimRefToRef2(vW_Profile, refArr, c0.GeometryCurve.Evaluate(0.5, true), arc.Evaluate(0.5, true), holderParam, false);
            bRes = true;
            return bRes;
        }//addDimByArcHeight
        //adding alignment constrain to curve's ends
        public bool addAligmentToEndPoints(View vW_Profile, Curve cuve, CRfaCurve rfaCurve)
        {
            // Aligns both ends of a curve to their listed planes, excluding the curve's own
            // reference plane, and returns true whenever it returns. Any failure inside
            // addAligmentToPoint is traced there and does not change the result.
            bool bRes;
            addAligmentToPoint(vW_Profile, rfaCurve.getEndPoint(0), cuve.GetEndPointReference(0), rfaCurve.getReferenceId());
            addAligmentToPoint(vW_Profile, rfaCurve.getEndPoint(1), cuve.GetEndPointReference(1), rfaCurve.getReferenceId());
            bRes = true;
            return bRes;
        }
        /// <summary>
        /// Aligns a face to the reference plane whose id is the sketch's plane id, using the same
        /// view choice as the blend top face: the view along Z for non-horizontal planes and the
        /// view along X otherwise.
        /// </summary>
        public void addConstrainsToFace(CRfaSketch rfaSketch, PlanarFace topFace)
        {
            String sRefName;
            int iRefName;
            View targetView;
            Exception exEx;
            ReferencePlane refPln;
            refPln = null;
            targetView = null;
            exEx = null;
            try
            {
                iRefName = rfaSketch.qmdSktPlnId;
                sRefName = Convert.ToString(iRefName);
                refPln = CQmdToRfaUtils.getRefPlane(sRefName, m_familyDoc);
                if (refPln.GetPlane().Normal.CrossProduct(XYZ.BasisZ).GetLength() > 0.1)
                {
                    targetView = m_rfaViews.getView(XYZ.BasisZ);
                }
                else
                {
                    targetView = m_rfaViews.getView(XYZ.BasisX);
                }
                var dim = m_familyDoc.FamilyCreate.NewAlignment(targetView,
                    refPln.GetReference(), topFace.Reference);
            }
            catch (Exception ex)
            {
                exEx = ex;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToFace, exception: " + exEx.Message);
            }
        }
        /// <summary>
        /// Ties each bounded curve in every loop of the sketch to its neighbours. At each end that
        /// has a neighbour, an unlabelled dimension joins this curve's endpoint reference to the
        /// neighbour's endpoint at the stored index. Unbound curves such as full circles are
        /// skipped because they have no endpoints. The first exception stops the pass and returns
        /// false; earlier dimensions remain.
        /// </summary>
        public bool lockVertices(View vW_Profile, ref CRfaSketch rfaSketch)
        {
            bool bRes;
            CRfaCurve rfaCv;
            ReferenceArray refArr;
            XYZ dimPoint;
            ModelCurve currCv;
            XYZ p1;
            ModelCurve fn0_1;
            bool isLocked;
            Exception ex;
            Line l1;
            Reference rp;
            Reference ref1;
            ModelCurve fn;
            ModelCurve cv;
            Reference ref2;
            XYZ p2;
            ModelCurve fn1;
            ModelCurve fn1_1;
            ModelCurve fn1_2;
            ModelCurve cvn2;
            Line l3;
            Reference rfaReference0;
            Reference rfaReference1;
            Reference ref3;
            Reference ref4;
            XYZ p3;
            XYZ p4;
            List<CRfaCurve> curveLst;
            rfaCv = null;
            currCv = null;
            rfaReference1 = null;
            rfaReference0 = null;
            fn = null;
            fn0_1 = null;
            p1 = null;
            ex = null;
            l3 = null;
            ref1 = null;
            refArr = null;
            p2 = null;
            fn1_2 = null;
            fn1 = null;
            l1 = null;
            curveLst = null;
            dimPoint = null;
            cvn2 = null;
            p3 = null;
            rp = null;
            fn1_1 = null;
            isLocked = false;
            p4 = null;
            ref4 = null;
            cv = null;
            ref2 = null;
            ref3 = null;
            try
            {
                foreach (List<CRfaCurve> lst in rfaSketch.curveLstList)
                {
                    foreach (CRfaCurve currentCv in lst)
                    {
                        rfaCv = currentCv;
                        if (rfaCv.rfaCurve.IsBound == false)
                        {
                            continue;
                        }
                        if (rfaCv.neighbourP0 != null)
                        {
                            currCv = CQmdToRfaUtils.getRfaSketchCurve(m_familyDoc, rfaCv, rfaSketch.profile);
                            fn0_1 = CQmdToRfaUtils.getRfaSketchCurve(m_familyDoc, rfaCv.neighbourP0, rfaSketch.profile);
                            rp = currCv.GeometryCurve.GetEndPointReference(0);
                            // neighbourP0Index says which end of the neighbour meets this curve's
                            // start, so the correct endpoint reference is used.
                            rfaReference0 = fn0_1.GeometryCurve.GetEndPointReference(rfaCv.neighbourP0Index);
                            p1 = currCv.GeometryCurve.GetEndPoint(0);
                            // The dimension line starts at the vertex and runs 0.01 along the
                            // view's sketch-plane X direction, giving a short non-degenerate
                            // placement line at the shared point.
                            dimPoint = p1.Add(vW_Profile.SketchPlane.GetPlane().XVec.Multiply(0.01));
                            refArr = new ReferenceArray();
                            refArr.Append(rp);
                            refArr.Append(rfaReference0);
                            addDimRefToRef2(vW_Profile, refArr, p1, dimPoint, false);
                        }
                        if (rfaCv.neighbourP1 != null)
                        {
                            fn = CQmdToRfaUtils.getRfaSketchCurve(m_familyDoc, rfaCv, rfaSketch.profile);
                            cv = CQmdToRfaUtils.getRfaSketchCurve(m_familyDoc, rfaCv.neighbourP1, rfaSketch.profile);
                            ref1 = fn.GeometryCurve.GetEndPointReference(1);
                            ref2 = cv.GeometryCurve.GetEndPointReference(rfaCv.neighbourP1Index);
                            p2 = fn.GeometryCurve.GetEndPoint(1);
                            // Same placement for the curve's end vertex, using neighbourP1Index to
                            // choose the neighbour's end.
                            dimPoint = p2.Add(vW_Profile.SketchPlane.GetPlane().XVec.Multiply(0.01));
                            refArr = new ReferenceArray();
                            refArr.Append(ref1);
                            refArr.Append(ref2);
                            addDimRefToRef2(vW_Profile, refArr, p2, dimPoint, false);
                        }
                    }
                }
                bRes = true;
            }
            catch (Exception subEx)
            {
                ex = subEx;
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::lockVertices, exception: " + ex.Message);
                bRes = false;
            }
            return bRes;
        }
        /// <summary>
        /// Adds an angular dimension between two model lines that share a start point or an end
        /// point. It rejects a null view, null lines, and lines that are parallel or antiparallel
        /// within 1e-06, tracing each case and returning false. The casts to Line run outside the
        /// try block and throw to the caller for non-line curves.
        /// </summary>
        public bool addNewAngularDimension(View vW_Profile, ModelLine modelLine0, ModelLine modelLine1, bool isLock)
        {
            bool bRes;
            XYZ leftTop, leftBottom, rightTop, rightBottom;
            Line l0 = null;
            XYZ commonPointLeft;
            XYZ commonPointRight;
            XYZ edgeDir;
            XYZ endPoint;
            Exception ex;
            Dimension angularDim;
            Arc dimArc;
            XYZ controlPos;
            XYZ middlePoint;
            Document famDoc;
            Autodesk.Revit.Creation.ItemFactoryBase fc;
            Autodesk.Revit.Creation.FamilyItemFactory fa;
            edgeDir = null;
            commonPointRight = null;
            leftBottom = null;
            rightTop = null;
            rightBottom = null;
            commonPointLeft = null;
            ex = null;
            endPoint = null;
            controlPos = null;
            leftTop = null;
            middlePoint = null;
            dimArc = null;
            angularDim = null;
            if (vW_Profile == null)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input view is null");
                bRes = false;
            }
            else
            {
                if (modelLine0 == null)
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input modelCurve0 is null");
                    bRes = false;
                }
                else
                {
                    if (modelLine1 == null)
                    {
                        StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input modelCurve1 is null");
                        bRes = false;
                    }
                    else
                    {
                        l0 = (Line)modelLine0.GeometryCurve;
                        Line l1 = (Line)modelLine1.GeometryCurve;
                        if (l0.Direction.IsAlmostEqualTo(l1.Direction, 1e-06) ||
                            l0.Direction.IsAlmostEqualTo(l1.Direction.Negate(), 1e-06))
                        {
                            StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input modelcurve's are parallel to each other");
                            bRes = false;
                        }
                        else
                        {
                            try
                            {
                                leftTop = modelLine0.GeometryCurve.GetEndPoint(0);
                                leftBottom = modelLine0.GeometryCurve.GetEndPoint(1);
                                rightTop = modelLine1.GeometryCurve.GetEndPoint(0);
                                rightBottom = modelLine1.GeometryCurve.GetEndPoint(1);
                                if (leftTop.DistanceTo(rightTop) < 1e-05)
                                {
                                    commonPointLeft = leftBottom;
                                    edgeDir = leftTop.Add(rightBottom.Subtract(rightTop).Normalize().Multiply(modelLine0.GeometryCurve.Length * 0.5));
                                    middlePoint = commonPointLeft.Add(edgeDir).Multiply(0.5);
                                    endPoint = leftTop.Add(middlePoint.Subtract(rightTop).Normalize().Multiply(modelLine0.GeometryCurve.Length * 0.5));
                                }
                                else
                                {
                                    // Mirror case for shared ends. If the lines share neither
                                    // starts nor ends, the points stay null and Arc.Create throws;
                                    // the error is traced and false is returned.
                                    if (leftBottom.DistanceTo(rightBottom) < 1e-05)
                                    {
                                        commonPointLeft = leftTop;
                                        edgeDir = leftBottom.Add(rightTop.Subtract(rightBottom).Normalize().Multiply(modelLine0.GeometryCurve.Length * 0.5));
                                        controlPos = commonPointLeft.Add(edgeDir).Multiply(0.5);
                                        endPoint = leftBottom.Add(controlPos.Subtract(rightBottom).Normalize().Multiply(modelLine0.GeometryCurve.Length * 0.5));
                                    }
                                }
                               

                                dimArc = Arc.Create(commonPointLeft, edgeDir, endPoint);
                                angularDim = m_familyDoc.FamilyCreate.NewAngularDimension(vW_Profile, dimArc, modelLine0.GeometryCurve.Reference, modelLine1.GeometryCurve.Reference);
                                // The lock flag comes from the caller.
                                // addConstrainsToPolygonProfile2 passes true to fix the angles
                                // between its axes.
                                angularDim.IsLocked = isLock;
                                bRes = true;
                            }
                            catch (Exception subEx)
                            {
                                ex = subEx;
                                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addAligmentToPoint, exception: " + ex.Message);
                                bRes = false;
                            }
                        }
                    }
                }
            }
            return bRes;
        }//addNewAngularDimension
        /// <summary>
        /// Adds an angular dimension between a reference plane and a model line that has one
        /// endpoint on that plane. The arc is built in the same way as the two-line overload, with
        /// the plane taking the role of the second line. Null inputs are traced and return false.
        /// </summary>
        public bool addNewAngularDimension(View vW_Profile, ReferencePlane refPln0,
            ModelLine modelLine, bool isLock)
        {
            bool bRes;
            XYZ leftTop, leftBottom;
            Line l0 = null;
            XYZ commonPointLeft;
            XYZ topMiddle;
            XYZ rightMiddle;
            XYZ edgeDir;
            XYZ controlPos;
            Exception ex;
            XYZ endPoint;
            Dimension angularDim;
            Arc dimArc;
            XYZ middlePoint;
            Document famDoc;
            Autodesk.Revit.Creation.ItemFactoryBase fc;
            Autodesk.Revit.Creation.FamilyItemFactory cf;
            edgeDir = null;
            leftBottom = null;
            commonPointLeft = null;
            rightMiddle = null;
            topMiddle = null;
            ex = null;
            endPoint = null;
            controlPos = null;
            leftTop = null;
            dimArc = null;
            angularDim = null;
            if (vW_Profile == null)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input view is null");
                bRes = false;
            }
            else
            {
                if (refPln0 == null)
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input Reference Plane is null");
                    bRes = false;
                }
                else
                {
                    if (modelLine == null)
                    {
                        StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input modelCurve1 is null");
                        bRes = false;
                    }
                    else
                    {
                        l0 = (Line)modelLine.GeometryCurve;
                        // The line is rejected when it runs along the plane's X or Y direction, in
                        // either sense, within 1e-06.
                        if (refPln0.Plane.XVec.IsAlmostEqualTo(l0.Direction, 1e-06) ||
                            refPln0.Plane.YVec.IsAlmostEqualTo(l0.Direction, 1e-06) ||
                            refPln0.Plane.XVec.IsAlmostEqualTo(l0.Direction.Negate(), 1e-06) ||
                            refPln0.Plane.YVec.IsAlmostEqualTo(l0.Direction.Negate(), 1e-06))
                        {
                            StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input modelcurve and refplane  parallel to each other");
                            bRes = false;
                        }
                        else
                        {
                            try
                            {
                                leftTop = modelLine.GeometryCurve.GetEndPoint(0);
                                leftBottom = modelLine.GeometryCurve.GetEndPoint(1);
                                // Each endpoint is compared with the point projectToPlane returns
                                // for it. The endpoint that coincides with its returned point
                                // within 1e-05 is taken as the vertex on the plane.
                                topMiddle = CQmdToRfaUtils.projectToPlane(refPln0.Plane, leftTop);
                                rightMiddle = CQmdToRfaUtils.projectToPlane(refPln0.Plane, leftBottom);
                                if (leftTop.DistanceTo(topMiddle) < 1e-05)
                                {
                                    commonPointLeft = leftBottom;
                                    // The returned point of the other endpoint sets the direction
                                    // along the plane, so the arc spans from the line toward the
                                    // plane as in the shared-start line case.
                                    edgeDir = leftTop.Add(rightMiddle.Subtract(topMiddle).Normalize().Multiply(modelLine.GeometryCurve.Length * 0.5));
                                    controlPos = commonPointLeft.Add(edgeDir).Multiply(0.5);
                                    endPoint = leftTop.Add(controlPos.Subtract(topMiddle).Normalize().Multiply(modelLine.GeometryCurve.Length * 0.5));
                                }
                                else
                                {
                                    if (leftBottom.DistanceTo(rightMiddle) < 1e-05)
                                    {
                                        commonPointLeft = leftTop;
                                        edgeDir = leftBottom.Add(topMiddle.Subtract(rightMiddle).Normalize().Multiply(modelLine.GeometryCurve.Length * 0.5));
                                        middlePoint = commonPointLeft.Add(edgeDir).Multiply(0.5);
                                        endPoint = leftBottom.Add(middlePoint.Subtract(rightMiddle).Normalize().Multiply(modelLine.GeometryCurve.Length * 0.5));
                                    }
                                }
                                dimArc = Arc.Create(commonPointLeft, edgeDir, endPoint);                                
                                // The angle is measured between the plane's reference and the
                                // line's reference; the arc only sets where the dimension is
                                // drawn.
                                angularDim = m_familyDoc.FamilyCreate.NewAngularDimension(vW_Profile, dimArc, refPln0.Reference, modelLine.GeometryCurve.Reference);
                                angularDim.IsLocked = isLock;
                                bRes = true;
                            }
                            catch (Exception subEx)
                            {
                                ex = subEx;
                                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension, exception: " + ex.Message);
                                bRes = false;
                            }
                        }
                    }
                }
            }
            return bRes;
        }//addNewAngularDimension
    }
}
