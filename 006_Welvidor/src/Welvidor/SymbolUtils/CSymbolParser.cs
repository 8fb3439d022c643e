/*
 * Turns a McSymbol model, reached through an unmanaged pointer, into a Revit family document whose
 * kind depends on the symbol template type. The constructor fixes the scale factor and the
 * air-arrow and static flags, and creates the geometry and text helpers once. Each create method
 * passes the model to initSymbol, asks CCreate2D for a new family document, and wraps it in a
 * CStatic2D or CAnnotation2D builder. It then feeds the helpers' curves, shapes, hatches, texts
 * and labels into the builder. Base-helper and builder errors go to the Revit journal, and except
 * in the static path also to the parser's running error totals.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using DB = Autodesk.Revit.DB;
using DBX = Autodesk.Revit.DB.ExtensibleStorage;


using Welvidor.SymbolUtils.Symbol;
using Welvidor.SymbolUtils.Geometry;
using Welvidor.SymbolUtils.Creation;
using WinForm = System.Windows.Forms;
using WpfForm = System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;
using Welvidor.RevitCommonUtils;




namespace Welvidor.SymbolUtils
{
    public partial class CSymbolParser
    {
        /// <summary>
        /// Used to build CCreate2D and to write error details to the Revit journal.
        /// </summary>
        private Autodesk.Revit.ApplicationServices.Application m_revitApp;
        /// <summary>
        /// Helpers created once in the constructor and reused by every create call; m_static2D and
        /// m_annotation2D are instead rebuilt around each new family document.
        /// </summary>
        private CShape2D m_shape2D;
        private CAnnoShape2D m_hatch2D;
        private CAnnoShape2D m_hatch2DUnFilled;
        private CBase2D m_base2D;
        private CText2D m_text2D;
        private CTextAttribute2D m_textAttribute2D;
        private CModelText2D m_modelText2D;
        private CCreate2D m_create2D;
        private CStatic2D m_static2D;
        private CAnnotation2D m_annotation2D;

    

        /// <summary>
        /// Set only by the constructor from the template type; the air-arrow flag is handed to each
        /// CAnnotation2D.
        /// </summary>
        private bool m_isAirArrow;
        private bool m_isStatic;
        private string m_symbolName;
        private string m_templatePath;
        /// <summary>
        /// Already inverted when scaleUp was requested, so builders receive the final factor.
        /// </summary>
        private double m_scaleFactor;
        private symbolTemplateType m_syTemType;
        /// <summary>
        /// Both connector lists start empty in the constructor; createDetailSymbol checks their
        /// sizes to decide whether masking is drawn.
        /// </summary>
        private List<Line> m_systemDsgnConnectorPairSet;
        private List<XYZ> m_systemDsgnConnectorLocations;
        /// <summary>
        /// Running totals across all create calls on this parser: the annotation-style methods add
        /// to them and none resets them. m_errorInfo starts null, which string concatenation treats
        /// as empty.
        /// </summary>
        private int m_errCount;
        private string m_errorInfo;


        public CSymbolParser(Autodesk.Revit.ApplicationServices.Application rvtApp, symbolTemplateType symbolTempType, double scalefactor, bool scaleUp,string mrvContentFolder)
        {
            m_revitApp = rvtApp;
            // With scaleUp the factor is inverted: a scalefactor of 4 stores 0.25, while without
            // it 4 stays 4. The division is done in double, so a zero factor with scaleUp gives
            // infinity rather than an exception.
            if (scaleUp)
            {
                m_scaleFactor = (1 / scalefactor);
            }
            else
            {
                m_scaleFactor = scalefactor;
            }
            m_templatePath = mrvContentFolder;
            m_syTemType = symbolTempType;
            m_systemDsgnConnectorPairSet = new List<Line>();
            m_systemDsgnConnectorLocations = new List<XYZ>();

            // Only AirArrow sets the air-arrow flag and only StaticGenaric sets the static flag;
            // every other type, including values not listed, leaves both false.
            switch (symbolTempType)
            {
                case symbolTemplateType.AirArrow:
                    m_isAirArrow = true;
                    m_isStatic = false;
                    break;
                case symbolTemplateType.Annotation:
                    m_isAirArrow = false;
                    m_isStatic = false;
                    break;
                case symbolTemplateType.StaticGenaric:
                    m_isAirArrow = false;
                    m_isStatic = true;
                    break;
                case symbolTemplateType.CircuitSymbol:
                    m_isAirArrow = false;
                    m_isStatic = false;
                    break;
                case symbolTemplateType.DetailSymbol:
                    m_isAirArrow = false;
                    m_isStatic = false;
                    break;
                default:
                    m_isAirArrow = false;
                    m_isStatic = false;
                    break;
            }

            m_base2D = new CBase2D();
            m_shape2D = new CShape2D();
            m_hatch2D = new CAnnoShape2D();
            m_hatch2DUnFilled = new CAnnoShape2D();
            m_text2D = new CText2D();
            m_textAttribute2D = new CTextAttribute2D();
            m_modelText2D = new CModelText2D();
            // The content folder is kept as the template path and handed to CCreate2D, the helper
            // each create method asks for its new family document.
            m_create2D = new CCreate2D(m_revitApp,m_templatePath);
        }

        public string symbolName
        {
            get
            {
                return m_symbolName;
            }
        }

        public int errCount
        {
            get
            {
                return m_errCount;
            }
        }
        public string errInfo
        {
            get
            {
                return m_errorInfo;
            }
        }

        unsafe private Document createStaticSymbol(Welvidor.SymbolUtils.Symbol.CMcSymbolModel* sm)
        {
            Autodesk.Revit.DB.Document familyDoc = null;

            // The checks below read the helpers' curves and shapes, so the model is handed to
            // initSymbol before any of them.
            initSymbol(sm);
              
            // Static symbols start from a generic 2D document and are built by CStatic2D as model
            // curves, shapes and model text rather than detail items.
            familyDoc = m_create2D.newGeneric2D();

            m_static2D = new CStatic2D(familyDoc);
            if (!m_base2D.curves.IsEmpty)
            {
                m_static2D.createModelCurves(m_base2D.curves);
            }
            if (m_shape2D.shapes.Count > 0)
            {
                m_static2D.create2DShapes(m_shape2D.shapes);
            }
            // Unlike curves and shapes, model texts are passed with no emptiness check, so
            // CStatic2D receives the list even when it has no entries.
            m_static2D.createModelTexts(m_modelText2D.modelTextDataList);
            Document pjGenStaticFamilyDoc;
            // The document returned is the one newStatic2D produces from the built family and the
            // symbol name, not familyDoc itself.
            pjGenStaticFamilyDoc = m_create2D.newStatic2D(familyDoc, m_symbolName);

            // Errors here go to the journal only; unlike the other create methods, this path does
            // not add them to m_errCount or m_errorInfo.
            if (m_base2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CBase2D/ Creating Model Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
            }
            if (m_static2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CStatic2D/ Creating Solid Extrusion\n" + Convert.ToString(m_static2D.errCount) + "\t\t" + m_static2D.errInfo, false);
            }

            return pjGenStaticFamilyDoc;
        }

        unsafe private Document createAirArrowSymbol(Welvidor.SymbolUtils.Symbol.CMcSymbolModel* sm)
        {
            Autodesk.Revit.DB.Document familyDoc = null;

            initSymbol(sm);
            familyDoc = m_create2D.newAirArrow();
            // The builder gets the air-arrow flag, which is true only for the AirArrow type, and
            // the final scale factor.
            m_annotation2D = new CAnnotation2D(familyDoc, m_isAirArrow, m_scaleFactor);


            if (!m_base2D.curves.IsEmpty)
            {
                m_annotation2D.createDetailCurves(m_base2D.curves);
            }
            // Hatches go through create2DFilledShape2 with true for the filled set and false for
            // the unfilled set; an empty set is skipped.
            if (m_hatch2D.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2D.shapes, true);
            }
            if (m_hatch2DUnFilled.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2DUnFilled.shapes, false);
            }
            // Plain shapes are passed with no count check and, in this path, after the hatches.
            // Air arrows get no text notes or labels.
            m_annotation2D.create2DFilledShape(m_shape2D.shapes);

            if (m_base2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CBase2D/ Creating Detail Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
                // Added rather than assigned, so the totals keep errors from earlier symbols built
                // by the same parser.
                m_errCount += m_base2D.errCount;
                m_errorInfo += m_base2D.errInfo;
            }
            if (m_annotation2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CAnnotation2D/ Creating Detail Curves\n" + Convert.ToString(m_annotation2D.errCount) + "\t\t" + m_annotation2D.errInfo, false);
                m_errCount += m_annotation2D.errCount;
                m_errorInfo += m_annotation2D.errInfo;
            }



            return familyDoc;
        }
        unsafe private Document createAnnotationSymbol(Welvidor.SymbolUtils.Symbol.CMcSymbolModel* sm)
        {
            Autodesk.Revit.DB.Document familyDoc = null;
            initSymbol(sm);
            familyDoc = m_create2D.newAnnotation2D();
            m_annotation2D = new CAnnotation2D(familyDoc, m_isAirArrow, m_scaleFactor);

            if (!m_base2D.curves.IsEmpty)
            {
                m_annotation2D.createDetailCurves(m_base2D.curves);
            }
            m_annotation2D.create2DFilledShape(m_shape2D.shapes);
            if (m_hatch2D.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2D.shapes, true);
            }
            if (m_hatch2DUnFilled.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2DUnFilled.shapes, false);
            }
            // Annotation symbols add smart text notes and annotation labels, and call
            // removeAndPurge only once all content is in place.
            m_annotation2D.createSmartTextNotes(m_text2D.textNoteDataList);
            m_annotation2D.createAnnotationLabels(m_textAttribute2D.textAttributeList);
            m_annotation2D.removeAndPurge();

            if (m_base2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CBase2D/ Creating Detail Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
                m_errCount += m_base2D.errCount;
                m_errorInfo += m_base2D.errInfo;
            }
            if (m_annotation2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CAnnotation2D/ Creating Detail Curves\n" + Convert.ToString(m_annotation2D.errCount) + "\t\t" + m_annotation2D.errInfo, false);
                m_errCount += m_annotation2D.errCount;
                m_errorInfo += m_annotation2D.errInfo;
            }



            return familyDoc;
        }

        unsafe private Document createCircuitSymbol(Welvidor.SymbolUtils.Symbol.CMcSymbolModel* sm)
        {
            Autodesk.Revit.DB.Document familyDoc = null;
            initSymbol(sm);
            // Circuit symbols and createSymbolwithLabel both start from newCircuitSymbol2D and
            // draw the same geometry and text notes; they differ only in the label call.
            familyDoc = m_create2D.newCircuitSymbol2D();
            m_annotation2D = new CAnnotation2D(familyDoc, m_isAirArrow, m_scaleFactor);

            
            if (!m_base2D.curves.IsEmpty)
            {
                m_annotation2D.createDetailCurves(m_base2D.curves);
            }
            m_annotation2D.create2DFilledShape(m_shape2D.shapes);
            if (m_hatch2D.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2D.shapes, true);
            }
            if (m_hatch2DUnFilled.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2DUnFilled.shapes, false);
            }
            m_annotation2D.createTextNotes(m_text2D.textNoteDataList);
            m_annotation2D.createCircuitSymbolLabels(m_textAttribute2D.textAttributeList);

            if (m_base2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CBase2D/ Creating Detail Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
                m_errCount += m_base2D.errCount;
                m_errorInfo += m_base2D.errInfo;
            }
            if (m_annotation2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CAnnotation2D/ Creating Detail Curves\n" + Convert.ToString(m_annotation2D.errCount) + "\t\t" + m_annotation2D.errInfo, false);
                m_errCount += m_annotation2D.errCount;
                m_errorInfo += m_annotation2D.errInfo;
            }
            

            
            return familyDoc;
        }

        unsafe private Document createSymbolwithLabel(Welvidor.SymbolUtils.Symbol.CMcSymbolModel* sm)
        {
            Autodesk.Revit.DB.Document familyDoc = null;
            initSymbol(sm);
            familyDoc = m_create2D.newCircuitSymbol2D();
            m_annotation2D = new CAnnotation2D(familyDoc, m_isAirArrow, m_scaleFactor);

            
            if (!m_base2D.curves.IsEmpty)
            {
                m_annotation2D.createDetailCurves(m_base2D.curves);
            }
            m_annotation2D.create2DFilledShape(m_shape2D.shapes);
            if (m_hatch2D.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2D.shapes, true);
            }
            if (m_hatch2DUnFilled.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2DUnFilled.shapes, false);
            }
            m_annotation2D.createTextNotes(m_text2D.textNoteDataList);
            // Calls createLabels where createCircuitSymbol calls createCircuitSymbolLabels.
            m_annotation2D.createLabels(m_textAttribute2D.textAttributeList);

            if (m_base2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CBase2D/ Creating Detail Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
                m_errCount += m_base2D.errCount;
                m_errorInfo += m_base2D.errInfo;
            }
            if (m_annotation2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CAnnotation2D/ Creating Detail Curves\n" + Convert.ToString(m_annotation2D.errCount) + "\t\t" + m_annotation2D.errInfo, false);
                m_errCount += m_annotation2D.errCount;
                m_errorInfo += m_annotation2D.errInfo;
            }



            return familyDoc;
        }
        unsafe private Document createDetailSymbol(Welvidor.SymbolUtils.Symbol.CMcSymbolModel* sm)
        {
            Autodesk.Revit.DB.Document familyDoc = null;
            initSymbol(sm);
            // Detail symbols use the detail-component text and label calls, and purge before any
            // masking is added.
            familyDoc = m_create2D.newDetailSymbol();
            m_annotation2D = new CAnnotation2D(familyDoc, m_isAirArrow, m_scaleFactor);

            
            if (!m_base2D.curves.IsEmpty)
            {
                m_annotation2D.createDetailCurves(m_base2D.curves);
            }
            m_annotation2D.create2DFilledShape(m_shape2D.shapes);
            if (m_hatch2D.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2D.shapes, true);
            }
            if (m_hatch2DUnFilled.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2DUnFilled.shapes, false);
            }

            m_annotation2D.createDetialCommponentTexts(m_text2D.textNoteDataList);
            m_annotation2D.createDetialCommponentLabels(m_textAttribute2D.textAttributeList);
            m_annotation2D.removeAndPurge();

            // Masking from connector line pairs is drawn when at least one pair exists.
            if (m_systemDsgnConnectorPairSet.Count > 0)
            {
                m_annotation2D.createSystemDsgnMaskingByCnctrs(m_systemDsgnConnectorPairSet);
            }

            // Masking from the connector locations' bounding box needs at least three points; with
            // zero, one or two locations this step is skipped.
            if (m_systemDsgnConnectorLocations.Count > 2)
            {
                m_annotation2D.createSystemDsgnMaskingByCnctrBB(m_systemDsgnConnectorLocations);
            }

            // Runs after both masking steps, whether or not either of them drew anything.
            m_annotation2D.removeTemplateMasking();

            if (m_base2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CBase2D/ Creating Detail Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
                m_errCount += m_base2D.errCount;
                m_errorInfo += m_base2D.errInfo;
            }
            if (m_annotation2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CAnnotation2D/ Creating Detail Curves\n" + Convert.ToString(m_annotation2D.errCount) + "\t\t" + m_annotation2D.errInfo, false);
                m_errCount += m_annotation2D.errCount;
                m_errorInfo += m_annotation2D.errInfo;
            }



            return familyDoc;
        }


        /// <summary>
        /// Returns true only when p1's native type id is strictly less than p2's, so two points
        /// with equal ids give false in either order.
        /// </summary>
        unsafe private static bool sortByTypeId(CGmConnectionPoint* p1, CGmConnectionPoint* p2)
        {
            return SymbolNative.getTypeId(p1) < SymbolNative.getTypeId(p2);

        }
    }
}
