/*
 * Builds 2D content inside a Revit family document: detail curves, filled regions, text notes,
 * labels bound to family parameters, and masking regions placed at connectors, plus cleanup of
 * template elements and bookkeeping parameters. Most public methods open their own CTransaction on
 * the family document. They return false or roll back on empty input, a missing view or the wrong
 * family category, and commit otherwise. Where a family parameter must exist before it is set and
 * associated, the work is split across two transactions. The target view always comes from
 * getView, chosen by family category. Errors caught inside loops are kept in m_errorInfo and
 * counted in m_errCount instead of aborting the batch. Masking relies on template elements whose
 * ids sit in the MaskingId and dimLId family parameters, so createMasking must run before
 * removeTemplateMasking deletes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using Welvidor.RevitCommonUtils;
using Welvidor.RevitAPI.Element;
using Welvidor.SymbolUtils.Utility;
using Welvidor.SymbolUtils.Geometry;

namespace Welvidor.SymbolUtils.Creation

{
    class CAnnotation2D
    {
        /// <summary>
        /// Reassigned from m_familyDocument.FamilyCreate at the start of most creation methods;
        /// only createDetailCurves and create2DFilledShape2 create elements through it.
        /// </summary>
        private Autodesk.Revit.Creation.FamilyItemFactory creationFamily;
        /// <summary>
        /// Scaling and geometry helper; several methods replace it with a fresh instance before
        /// use.
        /// </summary>
        private CSupport m_util;
        private Document m_familyDocument;
        /// <summary>
        /// Counts errors caught during creation; nothing in this class resets it, so it accumulates
        /// over every call made on one instance.
        /// </summary>
        private int m_errCount;
        /// <summary>
        /// Holds only the most recent error message; each new error overwrites the previous one,
        /// and it stays null until the first error.
        /// </summary>
        private string m_errorInfo;
        private CurveArray m_2DCurves;
        private List<CurveArrArray> m_2DShapes;
        /// <summary>
        /// Curve geometry is multiplied by 1/m_scalFactor and the masking default is divided by it,
        /// so a factor of 2 halves every created size.
        /// </summary>
        private double m_scalFactor;
        /// <summary>
        /// Passed unchanged to the CSupport scaling helpers on every scaled curve or loop.
        /// </summary>
        private bool m_isAirArrow;

        /// <summary>
        /// Opens no transaction; the document must be a family document, because every method reads
        /// OwnerFamily or FamilyManager from it.
        /// </summary>
        public CAnnotation2D(Document familyDocument, bool isAirArrow, double scaleFactor)
        {
            m_familyDocument = familyDocument;
            m_isAirArrow = isAirArrow;
            m_scalFactor = scaleFactor;
            m_util = new CSupport();
        }

        /// <summary>
        /// Number of errors recorded so far on this instance; read it together with errInfo after a
        /// call.
        /// </summary>
        public int errCount
        {
            get
            {
                return m_errCount;
            }
        }

        /// <summary>
        /// Last recorded error message, or null if no error has been caught yet.
        /// </summary>
        public string errInfo
        {
            get
            {
                return m_errorInfo;
            }
        }

        /// <summary>
        /// Scales the whole array once and creates all curves in a single NewDetailCurveArray call
        /// in the view from getView. It commits only when at least one detail curve exists;
        /// otherwise it returns the rollback result.
        /// </summary>
        public bool createDetailCurves(CurveArray curveArr)
        {

            CTransaction trans = null;

            using (trans = new CTransaction(m_familyDocument, "Family Document 01"))
            {
                creationFamily = m_familyDocument.FamilyCreate;
                m_util = new CSupport();

                // Empty input leaves before the transaction is started and returns whatever
                // rollBack reports.
                if (curveArr.IsEmpty)
                {
                    return trans.rollBack();
                }
                trans.start();

                // Example: with m_scalFactor 2, scalF is 0.5, so a curve 0.2 ft long is created
                // 0.1 ft long.
                double scalF = 1.0 / m_scalFactor;
                curveArr = m_util.getScaledCurves(curveArr, scalF, m_isAirArrow, false);

                View curView = getView();
                DetailCurveArray detCurves = null;

                // A null view (wrong family category or no matching view) or an empty scaled array
                // skips creation; detCurves then stays null and the transaction rolls back.
                if (curView != null && curveArr != null && curveArr.Size > 0)
                {
                    try
                    {
                        // The exception is caught so the failure lands in errInfo and errCount;
                        // detCurves stays null and the method rolls back below.
                        detCurves = creationFamily.NewDetailCurveArray(curView, curveArr);
                        
                    }
                    catch (System.Exception ex)
                    {
                        m_errorInfo = ex.Message;
                        m_errCount++;
                    }

                    if (detCurves != null)
                    {
                        foreach (DetailCurve detCurve in detCurves)
                        {
                            // Sets GEOM_NOT_REF_VIS to 0 only where the parameter is present,
                            // writable and nonzero, so read-only parameters are never written.
                            Parameter detParam = detCurve.get_Parameter(BuiltInParameter.GEOM_NOT_REF_VIS);
                            if(detParam != null && detParam.IsReadOnly == false && detParam.AsInteger() != 0)
                            {
                                detParam.Set(0);
                            }
                        }
                    }
                }

                // Null and empty results both lead to rollback, so a commit always means at least
                // one detail curve was created.
                if (detCurves == null)
                {
                    return trans.rollBack();
                }
                if (detCurves.Size == 0)
                {
                    return trans.rollBack();
                }

                return trans.commit();
            }
        }

        /// <summary>
        /// Each CurveArrArray becomes one FilledRegion whose boundary loops are its CurveArrays
        /// after scaling. Every region uses the first FilledRegionType found in the document.
        /// </summary>
        public bool create2DFilledShape(List<CurveArrArray> curveArrArr)
        {
            CTransaction trans = null;

            using (trans = new CTransaction(m_familyDocument, "Family Document 02"))
            {
                creationFamily = m_familyDocument.FamilyCreate;
                m_util = new CSupport();
                // An empty list returns before the transaction starts.
                if(curveArrArr.Count <= 0)
                {
                    return trans.rollBack();
                }

                double scalF = 1.0 / m_scalFactor;

                trans.start();

                View curView = getView();
                // Whichever FilledRegionType CElementIter returns first is used for all regions;
                // no type means no region can be made.
                var types = CElementIter.findElements(m_familyDocument, typeof(FilledRegionType));
                Element findType = null;

                if (types.Count > 0)
                    findType = types[0];

                bool success = false;
                string error = null;

                foreach (CurveArrArray curveArrArray in curveArrArr)
                {
                    List<CurveLoop> curveArrayLoops = new List<CurveLoop>();
                    foreach (CurveArray curveArray in curveArrArray)
                    {
                        // error is passed by reference; any non-empty value after the call is
                        // copied to m_errorInfo and counted.
                        CurveLoop curveArrayLoop = m_util.getScaledCurveLoop(curveArray, scalF, m_isAirArrow, true, ref error);

                        // Loops the helper returns as null are dropped, so a region may be built
                        // from fewer loops than the input held.
                        if (curveArrayLoop != null)
                        {
                            curveArrayLoops.Add(curveArrayLoop);
                        }
                        if (!String.IsNullOrEmpty(error))
                        {
                            m_errorInfo = error;
                            m_errCount++;
                        }
                    }
                    // If either the view or the region type is missing, the first shape falls
                    // through to the rollback below, and no later shape is tried.
                    if (curView != null && findType != null)
                    {

                        FilledRegion filledRegion = null;

                        try
                        {
                            // Creation failures are caught per shape, so one bad boundary does not
                            // stop the remaining shapes.
                            filledRegion = FilledRegion.Create(m_familyDocument, findType.Id, curView.Id, curveArrayLoops);
                            success = true;
                        }
                        catch (Exception ex)
                        {
                            m_errorInfo = ex.Message;
                            m_errCount++;
                        }
                        // The batch commits when at least one shape was created; a failed shape
                        // does not clear success.
                        continue;
                    }

                    // Reached only when the view or the FilledRegionType is missing.
                    return trans.rollBack();
                }

                // With a view and a type present, this rolls back only if every
                // FilledRegion.Create call threw.
                if (!success)
                {
                    return trans.rollBack();
                }

                return trans.commit();
            }
        }

        /// <summary>
        /// Creates each scaled curve as a separate detail curve. With isFilledArc it also sets
        /// DIM_IS_ARC_FILLED to 1 on each curve. It commits when the final isCreated is true.
        /// </summary>
        public bool create2DFilledShape2(List<CurveArray> curveArrArr, bool isFilledArc)
        {
            CTransaction trans = null;

            bool isCreated = false;
            using (trans = new CTransaction(m_familyDocument, "Family Document 02"))
            {
                creationFamily = m_familyDocument.FamilyCreate;
                m_util = new CSupport();
                // An empty list returns before the transaction starts.
                if (curveArrArr.Count <= 0)
                {
                    return trans.rollBack();
                }

                double scalF = 1.0 / m_scalFactor;

                trans.start();

                View curView = getView();

                foreach (CurveArray curves in curveArrArr)
                {
                    // Each inner array is scaled on its own with the same factor and flags; a null
                    // result rolls back the whole batch below.
                    CurveArray curveArrs = m_util.getScaledCurves(curves, scalF, m_isAirArrow, false);

                    if (curView != null && curveArrs != null)
                    {
                        foreach (Curve curveArr in curveArrs)
                        {
                            // NewDetailCurve is not wrapped in try, so an exception from it leaves
                            // the method without reaching commit or rollback here.
                            DetailCurve detCurve = creationFamily.NewDetailCurve(curView, curveArr);
                            if (detCurve != null)
                            {
                                isCreated = true;
                                if (isFilledArc == true)
                                {
                                    Parameter arcParam = detCurve.get_Parameter(BuiltInParameter.DIM_IS_ARC_FILLED);
                                    if (arcParam != null)
                                    {
                                        // isCreated is assigned, not or-ed. A later curve whose
                                        // arc-fill Set returns false therefore clears a true left
                                        // by earlier curves, unless that curve is a DetailLine
                                        // (set again below).
                                        isCreated = arcParam.Set(1);
                                    }
                                }

                                // Same GEOM_NOT_REF_VIS reset as in createDetailCurves: only
                                // writable, nonzero parameters are changed.
                                Parameter param = detCurve.get_Parameter(BuiltInParameter.GEOM_NOT_REF_VIS);
                                if (param != null && param.IsReadOnly == false && param.AsInteger() != 0)
                                {
                                    param.Set(0);
                                }
                            }
                            if (detCurve is DetailLine)
                            {
                                isCreated = true;
                            }
                        }
                        continue;
                    }

                    // Reached when the view is null or scaling returned null; the first such array
                    // rolls back everything created so far.
                    return trans.rollBack();
                }
                if (!isCreated)
                {
                    return trans.rollBack();
                }

                return trans.commit();
            }
        }
        /// <summary>
        /// Delegates note creation to CText2D.createTextNotes in the view from getView, inside one
        /// transaction. The method works only for detail component or generic annotation families.
        /// </summary>
        public bool createTextNotes(List<TextNoteCreationData> textNoteDataList)
        {
            CTransaction trans = null;

            using (trans = new CTransaction(m_familyDocument, "Family Document 03"))
            {
                creationFamily = m_familyDocument.FamilyCreate;

                View curView = getView();

                // The category check returns false before the transaction starts, so nothing is
                // changed in other family categories.
                if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_DetailComponents && m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_GenericAnnotation)
                {
                    return false;
                }

                // An empty list is treated as failure here and returns false.
                if (textNoteDataList.Count <= 0)
                {
                    return false;
                }

                trans.start();
                // On failure the transaction is rolled back and false is returned whatever
                // rollBack reports.
                if (!CText2D.createTextNotes(m_familyDocument, textNoteDataList, curView))
                {
                    trans.rollBack();
                    return false;
                }
                    
                return trans.commit();
            }
        }

        /// <summary>
        /// Reads the label settings stored in the family and refreshes the smart text symbol. It
        /// then places one label annotation per note and switches on that note's IsVisible instance
        /// parameter.
        /// </summary>
        public bool createSmartTextNotes(List<TextNoteCreationData> textNoteDataList)
        {
            CTransaction trans = null;

            using (trans = new CTransaction(m_familyDocument, "Family Document 03"))
            {
                creationFamily = m_familyDocument.FamilyCreate;

                CLabelSettings lSettings = new CLabelSettings();
                // A family without usable label settings is traced to the application and rejected
                // before any change.
                if (lSettings.init(m_familyDocument) == false)
                {
                    StaticUtils.traceError(m_familyDocument.Application, "CLabelSettings::init failed");
                    return false;
                }

                List<String> namesToUse = new List<String>();

                if (textNoteDataList.Count <= 0)
                {

                    return false;
                }

                View curView = getView();

                CLabelData hlabel = lSettings.getLabel(DataType.TextNote);

                // Runs before this transaction is started; a false result aborts with nothing
                // placed.
                if (Welvidor.SymbolUtils.Geometry.CText2D.updateSmartTextSymbol(hlabel, textNoteDataList, m_familyDocument) == false)
                {
                    return false;
                }

                trans.start();

                foreach (TextNoteCreationData textNoteData in textNoteDataList)
                {
                    // The annotation is positioned by a line from the model origin to the adjusted
                    // origin. If that point is the origin itself, Line.CreateBound throws, because
                    // a bound line needs nonzero length.
                    Autodesk.Revit.DB.Line line = Line.CreateBound(XYZ.Zero, CSupport.calculateOriginByAdd(textNoteData.origin, m_familyDocument.Application));
                    CMCLabel annotation = CMCLabel.createAnnotation(lSettings, line, curView, DataType.TextNote);
                    // Duplicate texts get numbered suffixes. Three notes with text A give
                    // IsVisibleA, then IsVisibleA_1 (A is taken, z=1), then IsVisibleA_2 (A and
                    // A_1 taken, z=2).
                    string paramName = "IsVisible" + textNoteData.text;
                    int z = 0;
                    while (namesToUse.Contains(paramName) == true)
                    {
                        z++;
                        paramName = "IsVisible" + textNoteData.text + "_" + z;
                    }
                    namesToUse.Add(paramName);
                    // If the instance has no parameter of that name, the note is placed but
                    // nothing is switched on.
                    Parameter param = annotation.instance.LookupParameter(paramName);
                    if (param != null)
                    {
                        param.Set(1);
                    }
                }

                // The commit result is ignored; the method reports true once the loop finishes.
                trans.commit();
                return true;
            }
        }

        /// <summary>
        /// Works only in generic annotation families. Attributes are taken in order and mapped onto
        /// placeholder family parameters Att0, Att1 and so on. Each placeholder is renamed to the
        /// attribute tag and given its text. The text element showing the placeholder name is then
        /// retitled, rotated, restyled and moved to the attribute origin. Finally the unused
        /// placeholders up to Att9 are removed.
        /// </summary>
        public bool createLabels(List<CTextAttribute> textAttributeList)
        {
            TextElementType textSym = null;
            TextElement txtElem = null;

            using (CTransaction trans = new CTransaction(m_familyDocument, "Family Document 03"))
            {
                creationFamily = m_familyDocument.FamilyCreate;

                if(m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_GenericAnnotation)
                {
                    return false;
                }
                trans.start();
                textSym = null;
                // i advances only when the placeholder Att{i} exists. When it does not, the next
                // attribute looks up the same placeholder name again.
                short i = 0;
                if (textAttributeList.Count > 0)
                {
                    foreach (CTextAttribute labelData in textAttributeList)
                    {


                        // Example: the third attribute to find a placeholder has i = 2 and uses
                        // Att2.
                        string parName = "Att" + i;
                        FamilyParameter attPar = m_familyDocument.FamilyManager.get_Parameter(parName);

                        if (attPar != null)
                        {

                            // Renaming and setting come before the text search, and the search
                            // matches on the old name, so the placeholder text must still read
                            // Att{i}.
                            m_familyDocument.FamilyManager.RenameParameter(attPar, labelData.tag);
                            m_familyDocument.FamilyManager.Set(attPar, labelData.text);

                            // All text elements are collected again for each attribute, so text
                            // retitled by earlier attributes is already out of the match.
                            List<Element> textElements = CElementIter.findElements(m_familyDocument, typeof(TextElement));
                            txtElem = null;
                            foreach (TextElement tx in textElements)
                            {
                                // Only a text element whose text matches the placeholder is
                                // rotated and restyled.
                                if(tx.Text == parName)
                                {
                                    txtElem = tx;
                                    txtElem.Text = labelData.tag;
                                    break;
                                }
                            }
                            // Without a matching text element the error is recorded and i
                            // advances, but the parameter keeps its new name and value.
                            if (txtElem == null)
                            {
                                m_errorInfo = "No text element found for " + parName;
                                m_errCount++;
                                i++;
                                continue;
                            }

                            // The rotation takes its sign from the Y component of the base
                            // vector, so base vectors below the axis rotate the other way.
                            double rad = labelData.baseVec.AngleTo(XYZ.BasisX);
                            // AngleTo returns 0 to π; for baseVec (0,-1,0) it gives π/2, and the
                            // negative Y turns it into -π/2.
                            if (labelData.baseVec.Y < 0)
                            {
                                rad = -rad;
                            }
                            // The axis passes through the model origin, so the text turns about
                            // the origin, not about its own anchor; the move below starts from the
                            // rotated Coord.
                            Autodesk.Revit.DB.Line rotAxis = Line.CreateUnbound(XYZ.Zero, XYZ.BasisZ);
                            try
                            {
                                ElementTransformUtils.RotateElement(m_familyDocument, txtElem.Id, rotAxis, rad);
                                // textSize is in feet, and 304.8 converts it to millimetres.
                                // Example: 0.0082021 ft gives 2.5, so the type is named "standard
                                // - 2.5 mm".
                                double roundSize = Math.Round(labelData.textSize * 304.8, 1);

                                // The first placed label renames its own text type in place. Later
                                // labels reuse an existing type with the matching name, or
                                // duplicate their text's type under that name.
                                if (textSym == null)
                                {
                                    textSym = txtElem.Symbol;
                                    textSym.Name = "standard - " + roundSize + " mm";
                                }
                                else
                                {
                                    string symbName = "standard - " + roundSize + " mm";
                                    List<ElementType> types = ElementIter.ElementTypes(m_familyDocument, typeof(TextElementType), symbName);
                                    if (types.Count > 0)
                                    {
                                        textSym = (TextElementType)types[0];
                                        
                                    }
                                    else
                                    {
                                        textSym = (TextElementType)(txtElem.Symbol).Duplicate(symbName);
                                    }
                                }

                                // Size and width scale are written even on a reused type, so every
                                // text sharing that type takes this size.
                                textSym.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(labelData.textSize);
                                textSym.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(1);

                                txtElem.ChangeTypeId(textSym.Id);
                                // The alignment enums are stored as their integer values in the
                                // built-in parameters.
                                txtElem.get_Parameter(BuiltInParameter.TEXT_ALIGN_HORZ).Set((int)labelData.hAlign);
                                txtElem.get_Parameter(BuiltInParameter.TEXT_ALIGN_VERT).Set((int)labelData.vAlign);
                                txtElem.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(1);
                                txtElem.get_Parameter(BuiltInParameter.TEXT_BOX_VISIBILITY).Set(0);

                                XYZ mov = labelData.origin;
                                // moved = origin − (Coord + upVec × factor). After the move the
                                // anchor sits at origin − upVec × factor, offset from the origin
                                // against upVec by the size-dependent factor.
                                XYZ moved = mov.Subtract(txtElem.Coord.Add(labelData.upVec.Multiply(CTextAttribute2D.getYMoveFactor(labelData.textSize, labelData.textAlignFlag))));

                                ElementTransformUtils.MoveElement(m_familyDocument, txtElem.Id, moved);
                            }
                            catch (Exception ex)
                            {
                                m_errorInfo = ex.Message;
                                m_errCount++;
                            }
                            i++;
                        }
                    }
                }

                // Removes the placeholders still unused, from Att{i} through Att9. Example: three
                // placed labels remove Att3 to Att9; with ten or more, nothing is removed.
                while (i < 10)
                {
                    string parName = "Att" + i;
                    FamilyParameter param = m_familyDocument.FamilyManager.get_Parameter(parName);
                    m_familyDocument.FamilyManager.RemoveParameter(param);
                    i++;
                }

                return trans.commit();
            }
        }

        /// <summary>
        /// Places the labels of a circuit symbol as createLabels does, then adds to the family the
        /// shared parameter each attribute tag stands for (e.g. GN, the circuit number), bound to
        /// the family's category.
        /// </summary>
        public bool createCircuitSymbolLabels(List<CTextAttribute> textAttributeList)
        {
            // createLabels commits in its own transaction first; if it fails, no shared parameters
            // are added. A failure in the second transaction does not undo the committed labels.
            if (!createLabels(textAttributeList))
            {
                return false;
            }

            using (CTransaction trans = new CTransaction(m_familyDocument, "Family Document 13"))
            {
                trans.start();
                // The family category's integer id is cast back to BuiltInCategory for binding the
                // parameters.
                BuiltInCategory category = (BuiltInCategory)m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue;
                foreach (CTextAttribute labelData in textAttributeList)
                {
                    // Uses the same tag that createLabels gave to the renamed placeholder
                    // parameter, once per attribute and in list order.
                    CTextAttribute2D.createAssosiateFamilyParameter(m_familyDocument, labelData.tag, category, -1, symbolTemplateType.CircuitSymbol);
                }
                return trans.commit();
            }
        }

        /// <summary>
        /// Works only in detail component families. It refreshes the non-rotatable smart label
        /// symbol, then handles each attribute in two transactions. The first places a
        /// detail-component label at the adjusted origin and adds a family parameter named by the
        /// tag. The second sets the parameter's value, binds the label to it and switches on
        /// IsVisible plus the tag.
        /// </summary>
        public bool createDetialCommponentLabels(List<CTextAttribute> textAttributeList)
        {
            creationFamily = m_familyDocument.FamilyCreate;

            CTransaction trans = null;

            // Label settings and the category are checked before any transaction, so a rejected
            // family is left unchanged.
            CLabelSettings lSettings = new CLabelSettings();
            if (lSettings.init(m_familyDocument) == false)
            {
                StaticUtils.traceError(m_familyDocument.Application, "CLabelSettings::init failed");
                return false;
            }

            if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_DetailComponents)
            {
                return false;
            }

            // An empty attribute list skips everything, and the method returns true with no
            // changes.
            bool success = true;
            if(textAttributeList.Count > 0)
            {
                View curView = getView();

                CLabelData label = lSettings.getLabel(DataType.Text);

                success = Welvidor.SymbolUtils.Geometry.CTextAttribute2D.updateNonRotatableSmartLabelSymbol(label, textAttributeList, m_familyDocument);
                if (success == false)
                {
                    return success;
                }

                // Declared outside the loop and set only for Text attributes. A non-Text attribute
                // therefore reuses the values of the previous Text attribute, or the enum defaults
                // if none came before.
                ParameterType parType = default(ParameterType);
                BuiltInParameterGroup builtInParGroup = default(BuiltInParameterGroup);

                foreach (CTextAttribute data in textAttributeList)
                {
                    // The new family parameter is committed in this transaction before the next
                    // one sets its value and associates the label with it.
                    using (trans = new CTransaction(m_familyDocument, "Family Document 11"))
                    {
                        trans.start();
                        
                        Autodesk.Revit.DB.Line line = Line.CreateBound(XYZ.Zero, CSupport.calculateOriginByAdd(data.origin, m_familyDocument.Application));

                        CMCLabel annotation = null;
                        try
                        {
                            annotation = CMCLabel.createDetailComponent(lSettings, CSupport.calculateOriginByAdd(data.origin, m_familyDocument.Application), curView, data.dataType);
                        }
                        catch(Exception ex)
                        {
                            m_errorInfo = ex.Message;
                            m_errCount++;
                        }
                        // A failed placement skips the attribute; the using block ends this
                        // transaction without a commit.
                        if (annotation == null)
                        {
                            continue;
                        }

                        if (data.dataType == DataType.Text)
                        {
                            parType = ParameterType.Text;
                            builtInParGroup = BuiltInParameterGroup.PG_DATA;
                        }

                        // The parameter is a type parameter (last argument false) named exactly by
                        // the attribute tag.
                        FamilyParameter parameter = m_familyDocument.FamilyManager.AddParameter(data.tag, builtInParGroup, parType, false);

                        trans.commit();

                        using (trans = new CTransaction(m_familyDocument, "Family Document 12"))
                        {
                            trans.start();

                            if (parameter != null)
                            {
                                m_familyDocument.FamilyManager.Set(parameter, data.text);
                                m_familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(annotation.label, parameter);
                            }

                            // The instance visibility switch is looked up by IsVisible plus the
                            // tag; a missing parameter is skipped.
                            string instTagName = "IsVisible" + data.tag;
                            Parameter instParam = annotation.instance.LookupParameter(instTagName);
                            if (instParam != null)
                            {
                                instParam.Set(1);
                            }

                            trans.commit();
                        }
                    }
                }
            }
            // Returns true even if every placement failed; such failures show only in errCount and
            // errInfo.
            return true;
        }

        /// <summary>
        /// Like createSmartTextNotes, but places detail-component labels directly at each note
        /// origin, with no calculateOriginByAdd shift, and uses the same suffix numbering for the
        /// visibility parameters.
        /// </summary>
        public bool createDetialCommponentTexts(List<TextNoteCreationData> textNoteDataList)
        {
            CTransaction trans = null;

            using (trans = new CTransaction(m_familyDocument, "Family Document 03"))
            {
                creationFamily = m_familyDocument.FamilyCreate;

                CLabelSettings lSettings = new CLabelSettings();
                if (lSettings.init(m_familyDocument) == false)
                {
                    StaticUtils.traceError(m_familyDocument.Application, "CLabelSettings::init failed");
                    return false;
                }

                // Visibility parameter names already claimed in this call, used to number
                // duplicate texts.
                List<String> namesToUse = new List<String>();

                if (textNoteDataList.Count <= 0)
                {

                    return false;
                }

                View curView = getView();

                CLabelData hlabel = lSettings.getLabel(DataType.TextNote);

                if (Welvidor.SymbolUtils.Geometry.CText2D.updateSmartTextSymbol(hlabel, textNoteDataList, m_familyDocument) == false)
                {
                    return false;
                }

                trans.start();

                foreach (TextNoteCreationData textNoteData in textNoteDataList)
                {
                    // Passes the raw origin; createSmartTextNotes instead builds a line to the
                    // adjusted origin.
                    CMCLabel annotation = CMCLabel.createDetailComponent(lSettings, textNoteData.origin, curView, DataType.TextNote);
                    string paramName = "IsVisible" + textNoteData.text;
                    int z = 0;
                    while (namesToUse.Contains(paramName) == true)
                    {
                        z++;
                        paramName = "IsVisible" + textNoteData.text + "_" + z;
                    }
                    namesToUse.Add(paramName);
                    // A missing visibility parameter is skipped silently, as in
                    // createSmartTextNotes.
                    Parameter param = annotation.instance.LookupParameter(paramName);
                    if (param != null)
                    {
                        param.Set(1);
                    }
                }

                trans.commit();
                return true;
            }
        }

        /// <summary>
        /// Refreshes the smart label symbols for both Text and Angle labels, then handles each
        /// attribute in two transactions. It places an annotation label and adds a family parameter
        /// typed by data type. It then sets the value and binds the label, and links the
        /// annotation's angle to ang2D. Last, it adds a Yes/No visibility parameter that it binds
        /// to the instance rotation angle.
        /// </summary>
        public bool createAnnotationLabels(List<CTextAttribute> textAttributeList)
        {
            CTransaction trans = null;

            // The using statement keeps the object created here and disposes it at the end even
            // though trans is reassigned inside. This outer transaction is never started.
            using (trans = new CTransaction(m_familyDocument, "Family Document 03"))
            {
                creationFamily = m_familyDocument.FamilyCreate;

                CLabelSettings lSettings = new CLabelSettings();
                if (lSettings.init(m_familyDocument) == false)
                {
                    StaticUtils.traceError(m_familyDocument.Application, "CLabelSettings::init failed");
                    return false;
                }

                // Both detail component and generic annotation families are accepted here, unlike
                // createDetialCommponentLabels.
                if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_DetailComponents && m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_GenericAnnotation)
                {
                    return false;
                }

                // An empty list counts as success, unlike the text note methods, which return
                // false.
                if (textAttributeList.Count <= 0)
                {
                    return true;
                }

                View curView = getView();

                CLabelData hlabel = lSettings.getLabel(DataType.Text);

                bool success = Welvidor.SymbolUtils.Geometry.CTextAttribute2D.updateSmartLabelSymbol(hlabel, textAttributeList, m_familyDocument);

                if (success == false)
                {
                    return success;
                }

                // Both the Text and the Angle symbol updates must succeed before any label is
                // placed.
                hlabel = lSettings.getLabel(DataType.Angle);

                success = Welvidor.SymbolUtils.Geometry.CTextAttribute2D.updateSmartLabelSymbol(hlabel, textAttributeList, m_familyDocument);

                if (success == false)
                {
                    return success;
                }

                ParameterType parType = default(ParameterType);
                BuiltInParameterGroup builtInParGroup = default(BuiltInParameterGroup);

                foreach (CTextAttribute data in textAttributeList)
                {
                    using (trans = new CTransaction(m_familyDocument, "Family Document 11"))
                    {
                        trans.start();

                        Autodesk.Revit.DB.Line line = Line.CreateBound(XYZ.Zero, CSupport.calculateOriginByAdd(data.origin, m_familyDocument.Application));

                        CMCLabel annotation = null;
                        try
                        {
                            annotation = CMCLabel.createAnnotation(lSettings, line, curView, data.dataType);
                        }
                        catch(Exception ex)
                        {
                            m_errorInfo = ex.Message;
                            m_errCount++;
                        }

                        if(annotation == null)
                        {
                            continue;
                        }

                        // Text attributes get a Text parameter in PG_DATA and Angle attributes a
                        // Length parameter in PG_ANALYSIS_RESULTS. Any other data type keeps the
                        // values left by the previous attribute, or the defaults.
                        if (data.dataType == DataType.Text)
                        {
                            parType = ParameterType.Text;
                            builtInParGroup = BuiltInParameterGroup.PG_DATA;
                        }
                        else if (data.dataType == DataType.Angle)
                        {
                            parType = ParameterType.Length;
                            builtInParGroup = BuiltInParameterGroup.PG_ANALYSIS_RESULTS;
                        }

                        FamilyParameter parameter = m_familyDocument.FamilyManager.AddParameter(data.tag, builtInParGroup, parType, false);

                        trans.commit();

                        using (trans = new CTransaction(m_familyDocument, "Family Document 12"))
                        {
                            trans.start();

                            if (parameter != null)
                            {
                                m_familyDocument.FamilyManager.Set(parameter, data.text);
                                m_familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(annotation.label, parameter);
                            }

                            string instTagName = "IsVisible" + data.tag;
                            Parameter instParam = annotation.instance.LookupParameter(instTagName);
                            if (instParam != null)
                            {
                                instParam.Set(1);
                            }

                            
                            // The association is made only when the annotation exposes an angle
                            // parameter and the family has a parameter named ang2D.
                            FamilyParameter ang2D = m_familyDocument.FamilyManager.get_Parameter("ang2D");
                            if (annotation.angel != null && ang2D != null)
                            {
                                m_familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(annotation.angel, ang2D);
                            }
                            

                            // Add rotation visibility parameter
                            FamilyParameter visibilityPar = m_familyDocument.FamilyManager.AddParameter(data.tag + " Visibility", BuiltInParameterGroup.PG_VISIBILITY, ParameterType.YesNo, false);

                            // The instance TEXT_ROTATION_ANGLE is bound only when both it and the
                            // new Yes/No parameter exist.
                            Parameter tagAngel = annotation.instance.get_Parameter(BuiltInParameter.TEXT_ROTATION_ANGLE);
                            if (tagAngel != null && visibilityPar != null)
                            {
                                m_familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(tagAngel, visibilityPar);
                            }


                            trans.commit();
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Sizes one masking per connector line and places it with createMasking. The width starts
        /// at 3 mm scaled and is clamped to the symbol's bounding box. It is then clamped to the
        /// shortest curve found at the connector. For nearly horizontal or vertical connectors it
        /// is finally kept inside the box across the connector.
        /// </summary>
        public bool createSystemDsgnMaskingByCnctrs(List<Autodesk.Revit.DB.Line> connectorLocations)
        {
            // default is 3 mm
            double maskingSize = (3.0 / m_scalFactor) / 304.8;
            
            // The sizing geometry is the non-masking filled region boundaries and detail lines in
            // the family.
            var curves = geometryAsCurves();

            BoundingBoxXYZ boundingBox = CSupport.boundingBoxByFacesAndCurves(null, curves);

            double w = boundingBox.Max.X - boundingBox.Min.X;
            double h = boundingBox.Max.Y - boundingBox.Min.Y;

            // Example: m_scalFactor 1 gives 3/304.8 ≈ 0.00984 ft. A symbol only 0.005 ft wide
            // shrinks it to 0.005.
            if( maskingSize > w)
            {
                maskingSize = w;
            }
            if(maskingSize > h)
            {
                maskingSize = h;
            }

            // Each connector starts again from the box-clamped size, so a reduction for one
            // connector does not carry over to the next.
            double baseMaskingSize = maskingSize;
            for (int i = 0; i < connectorLocations.Count; i++)
            {
                Autodesk.Revit.DB.Line connectorLine = connectorLocations[i];
                maskingSize = baseMaskingSize;

                XYZ p1 = connectorLine.GetEndPoint(0);
                XYZ p2 = connectorLine.GetEndPoint(1);

                var usCurves = CSupport.curvesOnPoints(curves, connectorLine);
                double minCurveLength = 0.0;
                // The first curve's Length seeds the minimum. After that the chord between end
                // points is used whenever it differs from Length. A half circle of radius 1
                // therefore counts as 2, not π.
                bool firstCurveLength = false;
                foreach (Curve linCurve in usCurves)
                {
                    if (!firstCurveLength)
                    {
                        minCurveLength = linCurve.Length;
                        firstCurveLength = true;
                    }

                    double curvLen;
                    if (linCurve.GetEndPoint(0).DistanceTo(linCurve.GetEndPoint(1)) != linCurve.Length)
                    {
                        curvLen = linCurve.GetEndPoint(0).DistanceTo(linCurve.GetEndPoint(1));
                    }
                    else
                    {
                        curvLen = linCurve.Length;
                    }

                    if (curvLen <= minCurveLength)
                    {
                        minCurveLength = curvLen;
                    }
                }

                // A minimum of 0, meaning no curves at the connector, leaves the size unclamped.
                if (minCurveLength != 0.0 && maskingSize > minCurveLength)
                {
                    maskingSize = minCurveLength;
                }

                // angleVert is the angle to X and angleHori the angle to Y. A connector along X
                // gives angleVert 0 or 180, and its masking extent is then checked along Y.
                double angleVert = ((p2.Subtract(p1)).AngleTo(XYZ.BasisX) * 180.0) / Math.PI;
                double angleHori = ((p2.Subtract(p1)).AngleTo(XYZ.BasisY) * 180.0) / Math.PI;

                // One degree of tolerance either way. Example: p1.Y = 0.1, box Max.Y = 0.103 and
                // size 0.00984 put up.Y at 0.10492, so the size becomes 0.003 × 2 = 0.006.
                if ((angleVert <= 1.0 || Math.Abs(angleVert - 180.0) <= 1.0) && true)
                {
                    XYZ up = p1.Add(XYZ.BasisY.Multiply(maskingSize / 2.0));
                    XYZ low = p1.Add(XYZ.BasisY.Multiply(-maskingSize / 2.0));

                    if (up.Y > boundingBox.Max.Y)
                    {
                        maskingSize = Math.Abs(boundingBox.Max.Y - p1.Y) * 2.0;
                    }
                    // When both sides overflow, the lower-side value is kept because it is
                    // assigned last.
                    if (low.Y < boundingBox.Min.Y)
                    {
                        maskingSize = Math.Abs(boundingBox.Min.Y - p1.Y) * 2.0;
                    }
                }
                else if ((angleHori <= 1.0 || Math.Abs(angleHori - 180.0) <= 1.0) && true)
                {
                    // Same test for a connector along Y, checking the masking's half-size against
                    // the box in X.
                    XYZ up = p1.Add(XYZ.BasisX.Multiply(maskingSize / 2.0));
                    XYZ low = p1.Add(XYZ.BasisX.Multiply(-maskingSize / 2.0));
                    if (up.X > boundingBox.Max.X)
                    {
                        maskingSize = Math.Abs(boundingBox.Max.X - p1.X) * 2.0;
                    }
                    if (low.X < boundingBox.Min.X)
                    {
                        maskingSize = Math.Abs(boundingBox.Min.X - p1.X) * 2.0;
                    }
                }

                // Each connector's masking runs in its own transactions inside createMasking.
                createMasking(m_familyDocument, p1, p2, maskingSize);
            }

            return true;
        }

        /// <summary>
        /// Needs at least three points that are not all in line. It builds their XY bounding box
        /// and places one masking along the box's horizontal midline, as tall as the box. Example:
        /// (0,0), (2,0) and (1,1) give yval 0.5, a segment from (0,0.5) to (2,0.5), and width 1.
        /// </summary>
        public bool createSystemDsgnMaskingByCnctrBB(List<XYZ> connectorLocations)
        {
            if(connectorLocations.Count < 3 || CSupport.isInLine(connectorLocations) == true)
            {
                return false;
            }

            double xmin = 0.0;
            double xmax = 0.0;
            double ymin = 0.0;
            double ymax = 0.0;

            // The first point seeds all four extremes, and later points widen them.
            bool first = false;
            for (int i = 0; i < connectorLocations.Count; i++)
            {
                if (!first)
                {
                    xmin = connectorLocations[i].X;
                    xmax = connectorLocations[i].X;
                    ymin = connectorLocations[i].Y;
                    ymax = connectorLocations[i].Y;
                    first = true;
                }
                if (connectorLocations[i].X <= xmin)
                {
                    xmin = connectorLocations[i].X;
                }
                if (connectorLocations[i].X >= xmax)
                {
                    xmax = connectorLocations[i].X;
                }
                if (connectorLocations[i].Y <= ymin)
                {
                    ymin = connectorLocations[i].Y;
                }
                if (connectorLocations[i].Y >= ymax)
                {
                    ymax = connectorLocations[i].Y;
                }

            }

            double maskingSize = Math.Abs(ymax - ymin);

            double yval = ymin + ((ymax -  ymin) / 2.0);

            // Z is dropped, so the masking segment lies in the plane z = 0.
            XYZ p1 = new XYZ(xmin, yval, 0);
            XYZ p2 = new XYZ(xmax, yval, 0);
            createMasking(m_familyDocument, p1, p2, maskingSize);

            return true;
        }

        /// <summary>
        /// Copies the template masking region and its length dimension, whose ids come from
        /// MaskingId and dimLId. The copies are offset to startP and rotated to the connector
        /// direction. The copied dimension is driven by a temporary length parameter LL1, which is
        /// set to the segment length before the dimension is deleted. A second transaction
        /// recentres the masking on the segment midpoint and sends it to the back.
        /// </summary>
        public bool createMasking(Document doc, XYZ startP, XYZ endP, double maskingWidth)
        {
            // The floor is 1/304.8 ft, the same mm-per-foot factor used above, so widths below 1
            // mm are raised to 1 mm.
            if(maskingWidth < 0.0032808398950131233)
            {
                maskingWidth = 0.0032808398950131233;
            }

            CTransaction trans = null;

            using (trans = new CTransaction(doc, "Family Document 01"))
            {
                trans.start();

                FamilyParameter parm = m_familyDocument.FamilyManager.get_Parameter("MaskingW");
                if (parm != null)
                {
                    m_familyDocument.FamilyManager.Set(parm, maskingWidth);
                }

                // LL1 is an instance parameter (last argument true) that only drives the copied
                // dimension; it is removed again in the second transaction.
                FamilyParameter p = doc.FamilyManager.AddParameter("LL1", BuiltInParameterGroup.PG_ANALYSIS_RESULTS, ParameterType.Length, true);

                List<ElementId> l = new List<ElementId>();

                // Both template ids are read as integers from the current family type.
                int id1 = (int)doc.FamilyManager.CurrentType.AsInteger(doc.FamilyManager.get_Parameter("MaskingId"));
                int id2 = (int)doc.FamilyManager.CurrentType.AsInteger(doc.FamilyManager.get_Parameter("dimLId"));

                l.Add(new ElementId(id1));
                l.Add(new ElementId(id2));

                XYZ p1 = startP;
                // AngleTo gives 0 to π. Values within 0.1° of 0°, 90° or 180° are snapped, then
                // negated when endP lies below startP. Example: (0,0) to (-1,-1) gives 135° with
                // no snap, then -3π/4.
                double angleH = (endP.Subtract(startP)).AngleTo(XYZ.BasisX);

                double angleV = (angleH * 180.0) / Math.PI;

                if (angleV < 0.1)
                {
                    angleH = 0.0;
                }
                else if (Math.Abs(angleV - 90.0) < 0.1)
                {
                    angleH = Math.PI / 2.0;
                }
                else if (Math.Abs(angleV - 180.0) < 0.1)
                {
                    angleH = Math.PI;
                }
                if (endP.Y < startP.Y)
                {
                    angleH = -angleH;
                }

                // The copies are translated by startP, the first connector point.
                var newElemIds = ElementTransformUtils.CopyElements(doc, l, p1);

                // The rotation axis runs through the model origin, not startP, so the copies also
                // swing around the origin; the move in the second transaction puts the masking
                // back on the segment.
                if(angleH != 0.0)
                {
                    Autodesk.Revit.DB.Line axis = Line.CreateUnbound(XYZ.Zero, XYZ.BasisZ);
                    ElementTransformUtils.RotateElements(doc, newElemIds, axis, angleH);
                }

                Dimension dim = null;
                Element masking = null;
                foreach (var elemId in newElemIds)
                {
                    var el = doc.GetElement(elemId);

                    // An exact type test picks the dimension; every other copied element is taken
                    // as the masking, and the last one wins.
                    if (el.GetType() == typeof(Dimension))
                    {
                        dim = el as Dimension;
                        if (dim != null)
                        {
                            // Labelling the dimension with LL1 lets the parameter value drive the
                            // copied masking's length.
                            dim.FamilyLabel = p;
                        }
                    }
                    else
                    {
                        masking = el;
                    }
                }

                // set dimension length to start and end distance
                double distance = startP.DistanceTo(endP);

                // The masking length becomes the start-to-end distance; the dimension is then
                // deleted in the same transaction.
                doc.FamilyManager.Set(p, distance);
                doc.Delete(dim.Id);

                trans.commit();

                using (CTransaction trans2 = new CTransaction(doc, "Family Document 02"))
                {
                    trans2.start();

                    // Unit vector along the snapped connector direction, e.g. angleH 0 gives
                    // (1,0,0).
                    XYZ newXAchse = new XYZ(Math.Cos(angleH), Math.Sin(angleH), 0);
                    Curve refCrv1 = null;
                    Curve refCrv2 = null;

                    XYZ newOrig = null;
                    XYZ orgOrig = null;

                    FilledRegion masking2 = masking as FilledRegion;
                    IList<CurveLoop> maskingLoops = masking2.GetBoundaries();
                    foreach (CurveLoop cLoop in maskingLoops)
                    {
                        CurveLoopIterator it = cLoop.GetCurveLoopIterator();

                                while (it.MoveNext())
                                {
                                    Autodesk.Revit.DB.Curve curve = it.Current;
                                    var st = curve.GetEndPoint(0);
                                    var end = curve.GetEndPoint(1);

                                    // Edges parallel to the direction are skipped. Of the rest,
                                    // refCrv1 is the first and refCrv2 the last, and only the
                                    // first boundary loop is read.
                                    if (end.Subtract(st).CrossProduct(newXAchse).IsZeroLength()) // null is parallel
                                    {
                                        continue;
                                    }
                                    if (refCrv1 == null)
                                    {
                                        refCrv1 = curve;
                                    }
                                    else
                                    {
                                        refCrv2 = curve;
                                    }

                                }
                        break;
                    }

                    orgOrig = refCrv1.Evaluate(0.5, true);

                    XYZ orgOrig2 = refCrv2.Evaluate(0.5, true);

                    // Example: a rectangle from (0,0) to (L,w) along X has end edges at x = 0 and
                    // x = L. Their midpoints average to the centre (L/2, w/2).
                    newOrig = orgOrig.Add(orgOrig2.Subtract(orgOrig).Divide(2));
                    XYZ newMaskingOrig = startP.Add(endP.Subtract(startP).Divide(2));

                    // Moving by this vector puts the masking centre on the midpoint of startP and
                    // endP.
                    XYZ transVector = newMaskingOrig.Subtract(newOrig);

                    ElementTransformUtils.MoveElement(doc, masking.Id, transVector);
                    // The masking is sent to the back in the same view getView gives the creation
                    // methods.
                    DetailElementOrderUtils.SendToBack(doc, getView(), masking.Id);
                    // Removing LL1 lets a later call add a parameter of the same name again.
                    doc.FamilyManager.RemoveParameter(p);

                    trans2.commit();
                    return true;
                }
            }
        }

        /// <summary>
        /// Deletes the template masking element, whose id is read before MaskingId is removed, then
        /// removes MaskingL, MaskingW, MaskingId and dimLId where present. The element referenced
        /// by dimLId is not deleted here. It must run after every createMasking call, since those
        /// read the template ids.
        /// </summary>
        public bool removeTemplateMasking()
        {
            CTransaction trans = null;

            using (trans = new CTransaction(m_familyDocument, "Delete template elements"))
            {
                trans.start();

                int id = (int)m_familyDocument.FamilyManager.CurrentType.AsInteger(m_familyDocument.FamilyManager.get_Parameter("MaskingId"));

                m_familyDocument.Delete(new ElementId(id));

                FamilyParameter par2 = m_familyDocument.FamilyManager.get_Parameter("MaskingL");
                if (par2 != null)
                {
                    m_familyDocument.FamilyManager.RemoveParameter(par2);
                }

                FamilyParameter par3 = m_familyDocument.FamilyManager.get_Parameter("MaskingW");
                if (par3 != null)
                {
                    m_familyDocument.FamilyManager.RemoveParameter(par3);
                }

                FamilyParameter par = m_familyDocument.FamilyManager.get_Parameter("MaskingId");
                if (par != null)
                {
                    m_familyDocument.FamilyManager.RemoveParameter(par);
                }

                FamilyParameter parm = m_familyDocument.FamilyManager.get_Parameter("dimLId");
                if (parm != null)
                {
                    m_familyDocument.FamilyManager.RemoveParameter(parm);
                }

                trans.commit();
                return true;
            }
        }

        /// <summary>
        /// Removes the label bookkeeping parameters by name and deletes every element the label
        /// settings report, all in one transaction.
        /// </summary>
        public bool removeAndPurge()
        {
            List<string> parsToRemove = null;
            CTransaction trans = null;

            using (trans = new CTransaction(m_familyDocument, "Family Document 03"))
            {
                trans.start();

                CLabelSettings lSettings = new CLabelSettings();
                // Label settings are read after the transaction has started; failure traces the
                // error and returns false without committing.
                if (lSettings.init(m_familyDocument) == false)
                {
                    StaticUtils.traceError(m_familyDocument.Application, "CLabelSettings::init failed");
                    return false;
                }

                parsToRemove = new List<string>();
                // Parameters are matched by exact name; names that are absent are simply not
                // found.
                parsToRemove.Add("LabelIDs_Text");
                parsToRemove.Add("LabelIDs_Length");
                parsToRemove.Add("Text_NoteIDs");

                parsToRemove.Add("SketchPlaneIDs");
                parsToRemove.Add("SketchPlaneIDsNote");

                foreach (FamilyParameter fPar in m_familyDocument.FamilyManager.Parameters)
                {
                    if (parsToRemove.Contains(fPar.Definition.Name) == true)
                    {
                        m_familyDocument.FamilyManager.RemoveParameter(fPar);
                    }
                }

                foreach (ElementId elemId in lSettings.getAllElementIds())
                {
                    // Only Revit ArgumentException is caught per element, so one undeletable id
                    // does not stop the rest; other exceptions propagate.
                    try
                    {
                        m_familyDocument.Delete(elemId);
                    }
                    catch (Autodesk.Revit.Exceptions.ArgumentException ex)
                    {
                        m_errorInfo = ex.Message;
                        m_errCount++;
                    }
                }

                return trans.commit();
            }
        }

        /// <summary>
        /// Renames the owning family. A null name returns null without starting the transaction;
        /// otherwise the same document is returned whatever the commit reports.
        /// </summary>
        public Document setSymbolName(string syName)
        {
            CTransaction trans = null;

            using (trans = new CTransaction(m_familyDocument, "Family Document 04"))
            {
                if (syName != null)
                {
                    trans.start();
                    m_familyDocument.OwnerFamily.Name = syName;
                    trans.commit();
                    return m_familyDocument;
                }
                return null;
            }
        }

        /// <summary>
        /// Collects the curves that describe the symbol's drawn geometry. These are the boundary
        /// edges of non-masking filled regions in the detail components category or the category
        /// with raw id -2000190, plus the geometry of detail curves in the Lines category.
        /// createSystemDsgnMaskingByCnctrs sizes its masking from the result.
        /// </summary>
        public List<Curve> geometryAsCurves()
        {
            List<ElementCategoryFilter> catList = new List<ElementCategoryFilter>();
            catList.Add(new ElementCategoryFilter((Autodesk.Revit.DB.BuiltInCategory)(-2000190)));
            catList.Add(new ElementCategoryFilter(Autodesk.Revit.DB.BuiltInCategory.OST_DetailComponents));
            catList.Add(new ElementCategoryFilter(Autodesk.Revit.DB.BuiltInCategory.OST_Lines));

            // Two nested OR filters accept elements in any of the three categories.
            var logicalOrFilter = new LogicalOrFilter(catList[0], catList[1]);

            LogicalOrFilter logicalOrFilter2 = new LogicalOrFilter(logicalOrFilter, catList[2]); ;

            var familyInstanceCol =
                new FilteredElementCollector(m_familyDocument).
                WherePasses(logicalOrFilter2);

            List<Curve> curves = new List<Curve>();

            foreach (Element el in familyInstanceCol)
            {
                if (el.Category.Id.IntegerValue == (int)Autodesk.Revit.DB.BuiltInCategory.OST_DetailComponents ||
                    el.Category.Id.IntegerValue == -2000190)
                {
                    FilledRegion filledRegion = el as FilledRegion;
                    // Masking regions are skipped, so maskings already placed do not count as
                    // symbol geometry.
                    if(filledRegion != null && filledRegion.IsMasking == false)
                    {
                        IList<CurveLoop> crvLoop = filledRegion.GetBoundaries();

                        foreach (CurveLoop l in crvLoop)
                        {
                            CurveLoopIterator it = l.GetCurveLoopIterator();
                            while (it.MoveNext())
                            {
                                curves.Add(it.Current);
                            }
                        }
                    }
                }
                else if (el.Category.Id.IntegerValue == (int)Autodesk.Revit.DB.BuiltInCategory.OST_Lines)
                {
                    // Elements in the Lines category that are not DetailCurve are skipped.
                    Autodesk.Revit.DB.DetailCurve detCurve = el as Autodesk.Revit.DB.DetailCurve;
                    if (detCurve != null)
                    {
                        curves.Add(detCurve.GeometryCurve);
                    }

                }
            }
            return curves;
        }

        /// <summary>
        /// Picks the view all creation methods draw in. Detail component families use the first
        /// view named "Ref. Level", and generic annotation families use the first sheet instance.
        /// Any other category gets null, which the creation methods treat as failure.
        /// </summary>
        private View getView()
        {
            if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue == (int)BuiltInCategory.OST_DetailComponents)
            {
                // Only the first matching view is used if several share the name.
                var views = CElementIter.findElements(m_familyDocument, BuiltInCategory.OST_Views, "Ref. Level");
                if (views.Count > 0)
                {
                    return (View)views[0];
                }
                else
                {
                    return null;
                }
            }
            else if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue == (int)BuiltInCategory.OST_GenericAnnotation)
            {
                var views = CElementIter.findElementInstances(m_familyDocument, BuiltInCategory.OST_Sheets);
                if (views.Count > 0)
                {
                    return (View)views[0];
                }
                else
                {
                    return null;
                }
            }
            // Categories other than detail components and generic annotations have no target view.
            return null;
        }
    }
}
