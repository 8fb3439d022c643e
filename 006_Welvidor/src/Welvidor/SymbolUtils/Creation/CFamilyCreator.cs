/*
 * Opens Revit family (.rfa) templates from a template folder and prepares them as new symbol
 * documents. CTextAttribute and ModelTextCreationData are read-only holders for text placement
 * data, and CTextAttribute.getAttributeType sorts two-letter tags into text, element or bypass.
 * CCreate2D opens each template through the Revit application. Several openers then fix the first
 * view of one type to a hosted element's sketch plane via setSketchPlane. newStatic2D loads a
 * generic family document into a static template, turns each text-tagged type parameter into
 * family parameters, and places one instance before committing.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Welvidor.SymbolUtils.Utility;
using Autodesk.Revit.DB.ExtensibleStorage;
using Welvidor.RevitCommonUtils;
using Welvidor.RevitAPI.Element;

namespace Welvidor.SymbolUtils.Creation
{
    /// <summary>
    /// Read-only text placement record; every field is set once by a constructor and only exposed
    /// through getters.
    /// </summary>
    internal class CTextAttribute
    {
        private XYZ m_origin;
        private XYZ m_baseVec;
        private XYZ m_upVec;
        private double m_textSize;
        private TextAlignFlags m_hAlign;
        private TextAlignFlags m_vAlign;
        private textAlignmentFlag m_txtAlignFlag;
        private string m_text;
        private string m_tag;
        private DataType m_dType;

        /// <summary>
        /// hAlign and vAlign are not assigned here, so they keep the enum's zero value.
        /// </summary>
        public CTextAttribute(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, textAlignmentFlag textAlignFlag, string text, string tag, DataType dType)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_txtAlignFlag = textAlignFlag;
            m_text=text;
            m_tag = tag;
            m_dType = dType;
        }

        /// <summary>
        /// Fills every field, including the separate horizontal and vertical alignment flags.
        /// </summary>
        public CTextAttribute(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, TextAlignFlags hAlign, TextAlignFlags vAlign, string text, string tag, DataType dType, textAlignmentFlag textAlignFlag)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_hAlign = hAlign;
            m_vAlign = vAlign;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
            m_tag = tag;
            m_dType = dType;
        }

        public XYZ origin
        {
            get { return m_origin; }
        }

        public XYZ baseVec
        {
            get { return m_baseVec; }
        }

        public XYZ upVec
        {
            get { return m_upVec; }
        }

        public double textSize
        {
            get { return m_textSize; }
        }

        public TextAlignFlags hAlign
        {
            get { return m_hAlign; }
        }

        public TextAlignFlags vAlign
        {
            get { return m_vAlign; }
        }

        public textAlignmentFlag textAlignFlag
        {
            get { return m_txtAlignFlag; }
        }

        public string text
        {
            get { return m_text; }
        }

        public string tag
        {
            get { return m_tag; }
        }

        public DataType dataType
        {
            get { return m_dType; }
        }
        
        
        /// <summary>
        /// Maps a parameter name to how newStatic2D treats it. DL, DW and DH give element, the
        /// other listed codes give text, and any other name gives bypass. Equals is ordinal and
        /// case-sensitive, so "dl" returns bypass, and tag must not be null.
        /// </summary>
        public static DataType getAttributeType(string tag)
        {
            // Stays bypass when no branch below matches.
            DataType dType = DataType.bypass;

            if(tag.Equals("SC"))
                dType = DataType.text;
            else if(tag.Equals("PC"))
                dType = DataType.text;
            else if(tag.Equals("PP"))
                dType = DataType.text;
            else if(tag.Equals("PD"))
                dType = DataType.text;
            else if(tag.Equals("P1"))
                dType = DataType.text;
            else if(tag.Equals("P2"))
                dType = DataType.text;
            else if(tag.Equals("P3"))
                dType = DataType.text;
            else if(tag.Equals("P4"))
                dType = DataType.text;
            else if(tag.Equals("P5"))
                dType = DataType.text;
            else if(tag.Equals("IC"))
                dType = DataType.text;
            else if(tag.Equals("IP"))
                dType = DataType.text;
            else if(tag.Equals("EX"))
                dType = DataType.text;
            else if(tag.Equals("R1"))
                dType = DataType.text;
            else if(tag.Equals("X2"))
                dType = DataType.text;
            else if(tag.Equals("X3"))
                dType = DataType.text;
            else if(tag.Equals("X4"))
                dType = DataType.text;
            else if(tag.Equals("R2"))
                dType = DataType.text;
            else if(tag.Equals("R3"))
                dType = DataType.text;
            else if(tag.Equals("GN"))
                dType = DataType.text;
            else if(tag.Equals("DL"))
                dType = DataType.element;
            else if(tag.Equals("DW"))
                dType = DataType.element;
            else if(tag.Equals("DH"))
                dType = DataType.element;
            else if(tag.Equals("DI"))
                dType = DataType.text;
            else if(tag.Equals("O1"))
                dType = DataType.text;
            else if(tag.Equals("O2"))
                dType = DataType.text;
            else if(tag.Equals("O3"))
                dType = DataType.text;
            else if(tag.Equals("O4"))
                dType = DataType.text;
            else if(tag.Equals("NC"))
                dType = DataType.text;
            else if(tag.Equals("LS"))
                dType = DataType.text;

            // Only a text result makes newStatic2D create family parameters; element and bypass
            // are both skipped.
            return dType;
        }
    }

    /// <summary>
    /// Same placement data as CTextAttribute, but with a single HorizontalAlign in place of the two
    /// TextAlignFlags.
    /// </summary>
    internal class ModelTextCreationData
    {
        private XYZ m_origin;
        private XYZ m_baseVec;
        private XYZ m_upVec;
        private double m_textSize;
        private HorizontalAlign m_horizontalAlign;
        private textAlignmentFlag m_txtAlignFlag;
        private string m_text;
        private string m_tag;
        private DataType m_dType;

        /// <summary>
        /// horizontalAlign keeps the enum's zero value with this constructor.
        /// </summary>
        public ModelTextCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, textAlignmentFlag textAlignFlag,
            string text, string tag, DataType dType)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
            m_tag = tag;
            m_dType = dType;
        }

        /// <summary>
        /// textAlignFlag keeps the enum's zero value with this constructor.
        /// </summary>
        public ModelTextCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, HorizontalAlign textAlign,
            string text, string tag, DataType dType)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_horizontalAlign = textAlign;
            m_text = text;
            m_tag = tag;
            m_dType = dType;
        }

        public XYZ origin
        {
            get { return m_origin; }
        }

        public XYZ baseVec
        {
            get { return m_baseVec; }
        }

        public XYZ upVec
        {
            get { return m_upVec; }
        }

        public double textSize
        {
            get { return m_textSize; }
        }

        public HorizontalAlign horizontalAlign
        {
            get { return m_horizontalAlign; }
        }

        public textAlignmentFlag textAlignFlag
        {
            get { return m_txtAlignFlag; }
        }

        public string text
        {
            get { return m_text; }
        }

        public string tag
        {
            get { return m_tag; }
        }

        public DataType dataType
        {
            get { return m_dType; }
        }
    }

    /// <summary>
    /// Opens family templates, and for some of them sets a view's fixed sketch plane before handing
    /// the open document back to the caller.
    /// </summary>
    internal class CCreate2D
    {
        private Autodesk.Revit.ApplicationServices.Application m_revitApp;
        /// <summary>
        /// Folder that holds the .rfa templates; each method appends a backslash and a fixed file
        /// name.
        /// </summary>
        private string m_templatePath;

        public CCreate2D(Autodesk.Revit.ApplicationServices.Application rvtApp, string templatePath)
        {
            m_revitApp = rvtApp;
            m_templatePath = templatePath;
        }


        /// <summary>
        /// Opens the metric generic model template unchanged; the caller gets the document or null.
        /// </summary>
        public Autodesk.Revit.DB.Document newGeneric2D()
        {
            Autodesk.Revit.DB.Document rstDoc = null;

            rstDoc = m_revitApp.OpenDocumentFile(m_templatePath + "\\Metric Generic Model.rfa");

            if (rstDoc != null)
                return rstDoc;
            else
                return (Document)null;
        }

        /// <summary>
        /// Builds a static symbol document. genericDoc is loaded into the static template as family
        /// syName_0, its text-tagged type parameters are mirrored as family parameters, and one
        /// instance is placed on the host element. genericDoc is closed on every path that gets
        /// past loading. The template is returned open only when placement succeeds, otherwise
        /// null.
        /// </summary>
        public Autodesk.Revit.DB.Document newStatic2D(Autodesk.Revit.DB.Document genericDoc, string syName)
        {
            CTransaction trans = null;
            Autodesk.Revit.DB.Document rstDoc = null;

            Family odt = null;
            Parameter fpFirst = null;
            FamilySymbol fsSymbol = null;
            Element hostElem = null;
            FamilyParameter familyPara = null;
            FamilyParameter familyVisiPara = null;

            System.Collections.IEnumerator paraIter = null;
            Parameter genePara = null;
            Parameter paraVisibility = null;
            FamilyInstance fInst = null;

            // rstDoc is the target document that receives genericDoc's family.
            rstDoc = m_revitApp.OpenDocumentFile(m_templatePath + "\\Static2DTemp.rfa");

            // Created here, but started only after the family load below, so the load runs outside
            // this transaction.
            trans = new CTransaction(rstDoc, "Temp Document");
            try
            {
                try
                {
                    AutomaticFamilyLoadOptions opt = null;
                    opt = new AutomaticFamilyLoadOptions();
                    // Loads the family defined by genericDoc into rstDoc, with load options
                    // handled by AutomaticFamilyLoadOptions.
                    odt = genericDoc.LoadFamily(rstDoc, opt);
                    trans.start();
                    // Temporary name; it is replaced by syName + "_0" once the symbol is found.
                    odt.Name = "StaticGenaricUSRSymbol";
                    if (opt is IDisposable) (opt as IDisposable).Dispose();
                }
                catch (Exception ex)
                {
                    // On a failed load, the generic document is closed and the exception is
                    // written to the journal. The finally block then also closes rstDoc, because
                    // fInst is still null.
                    genericDoc.Close(false);

                    rstDoc.Application.WriteJournalComment("CFamilyCreator/Load generic to family doc\n" + ex.ToString(), false);
                    return null;
                }

                // The generic document is no longer needed once its family has been loaded into
                // rstDoc.
                genericDoc.Close(false);

                if (odt != null)
                {
                #region TDoc FSymbol

                    // Sets two built-in family parameters on the loaded family inside the open
                    // transaction: FAMILY_LEVEL_PARAM to 1 and FAMILY_ALWAYS_VERTICAL to 0.
                    fpFirst = odt.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM);
                    fpFirst.Set(1);
                    fpFirst = odt.get_Parameter(BuiltInParameter.FAMILY_ALWAYS_VERTICAL);
                    fpFirst.Set(0);

                    fsSymbol = null;
                    // Keeps the last non-null symbol the family yields.
                    foreach (FamilySymbol fs in odt.Symbols())
                    {
                        if (fs != null)
                            fsSymbol = fs;
                    }

                    // Family and type get the same name; for example, syName "Pump" gives "Pump_0"
                    // for both.
                    odt.Name = syName + "_0";
                    fsSymbol.Name = syName + "_0";
                    // Walks every parameter of the chosen type and uses each definition name as
                    // the tag for getAttributeType.
                    paraIter = fsSymbol.Parameters.GetEnumerator();
                    try
                    {
                        while (paraIter.MoveNext())
                        {
                            genePara = ((Parameter)paraIter.Current);
                            DataType dType = CTextAttribute.getAttributeType(genePara.Definition.Name);
                            if (dType == DataType.text)
                            {
                                // Adds a type parameter (isInstance false) of Text type that has
                                // the same name as the symbol parameter.
                                familyPara = rstDoc.FamilyManager.AddParameter(genePara.Definition.Name,
                                BuiltInParameterGroup.PG_GENERAL,
                                ParameterType.Text, false);

                                if (familyPara != null && genePara != null)
                                {
                                    // Copies the symbol's current string value into the new family
                                    // parameter before linking the two, so the value carries over.
                                    rstDoc.FamilyManager.Set(familyPara, genePara.AsString());
                                    rstDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genePara, familyPara);
                                }
                            }
                            else if (dType == DataType.element)
                            {
                                // Element-tagged parameters get no family parameter and no
                                // visibility parameter.
                                continue;
                            }
                            else if (dType == DataType.bypass)
                            {
                                // Unrecognised names are skipped in the same way.
                                continue;
                            }
                            else
                            {
                                continue;
                            }

                            // Reached only for text tags. This adds a Yes/No type parameter named
                            // after the tag, for example "SC" gives "SC Visibility".
                            familyVisiPara = rstDoc.FamilyManager.AddParameter(genePara.Definition.Name + " Visibility",
                                BuiltInParameterGroup.PG_CONSTRUCTION,
                                ParameterType.YesNo, false);

                            // The Yes/No family parameter is linked only if the symbol already
                            // carries a parameter with that exact name.
                            paraVisibility = fsSymbol.LookupParameter(genePara.Definition.Name + " Visibility");

                            if (paraVisibility != null && familyVisiPara != null)
                            {
                                rstDoc.FamilyManager.AssociateElementParameterToFamilyParameter(paraVisibility, familyVisiPara);
                            }
                        }
                    }
                    finally
                    {
                        // Disposes the enumerator whether the loop ends normally or throws.
                        if (paraIter is IDisposable) (paraIter as IDisposable).Dispose();
                    }

                    XYZ XYZOrg = new XYZ(0.0, 0.0, 0.0);
                    hostElem = null;
                    CSupport supp = new CSupport();
                    // Gets the element the instance is hosted on, from the shared CSupport helper.
                    hostElem = supp.getHostedElement(rstDoc);

                    fInst = null;
                    if (hostElem != null && fsSymbol != null)
                    {
                        // Places the single instance at the origin on the host, as non-structural.
                        // This needs both a host element and a symbol.
                        fInst = rstDoc.NewFamilyInstance(XYZOrg, fsSymbol, hostElem, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    }

                    // Success is defined by the instance existing. The commit keeps every
                    // parameter change above, and rstDoc stays open for the caller.
                    if (fInst != null)
                    {
                        trans.commit();
                        return rstDoc;
                    }
                    else
                    {
                        trans.rollBack();
                        return null;
                    }

                #endregion
                }
                else
                {
                    // No family came back from the load, so nothing is kept.
                    trans.rollBack();
                    return null;
                }
            }
            finally
            {
                // Runs on every return path, including the catch above. The transaction is
                // disposed first, and then the document is closed if no instance was placed.
                if (trans is IDisposable)
                    (trans as IDisposable).Dispose();
                // Without an instance nothing is returned, so the template document is closed.
                if (fInst == null)
                    rstDoc.Close(false);
            }
        }

        /// <summary>
        /// Opens the annotation template and fixes the sketch plane of the first ViewSheet found.
        /// </summary>
        public Autodesk.Revit.DB.Document newAnnotation2D()
        {
            Autodesk.Revit.DB.Document rstDoc = null;
            System.Collections.Generic.IEnumerator<Autodesk.Revit.DB.Element> iter = null;
            Element el = null;
            Autodesk.Revit.DB.View aView = null;

            rstDoc = m_revitApp.OpenDocumentFile(m_templatePath + "\\AnnotTemplate.rfa");

            if (rstDoc != null)
            {
                // Collects every ViewSheet in the template through the CElementIter helper.
                IList<Element> elements = CElementIter.findElements(rstDoc, typeof(Autodesk.Revit.DB.ViewSheet));
                iter = elements.GetEnumerator();
                using (iter)
                {
                    // Only the first sheet is used; with no sheet, the document is returned
                    // without changes.
                    if (iter.MoveNext())
                    {
                        el = iter.Current;
                        aView = el as Autodesk.Revit.DB.View;
                        setSketchPlane(aView);
                    }
                }

                // Returned even when setSketchPlane fails, because its bool result is ignored.
                return rstDoc;
            }
            else
                return (Document)null;
        }

        /// <summary>
        /// Same steps as newAnnotation2D, but on the arrow template, and it uses the first ViewPlan
        /// in place of a ViewSheet.
        /// </summary>
        public Autodesk.Revit.DB.Document newAirArrow()
        {
            Autodesk.Revit.DB.Document rstDoc = null;
            System.Collections.Generic.IEnumerator<Autodesk.Revit.DB.Element> iter = null;
            Element el = null;
            Autodesk.Revit.DB.View aView = null;

            rstDoc = m_revitApp.OpenDocumentFile(m_templatePath + "\\Magi_Air_Arrow.rfa");

            if (rstDoc != null)
            {
                IList<Element> elements = CElementIter.findElements(rstDoc, typeof(Autodesk.Revit.DB.ViewPlan));
                iter = elements.GetEnumerator();
                using (iter)
                {
                    if (iter.MoveNext())
                    {
                        el = iter.Current;
                        aView = el as Autodesk.Revit.DB.View;
                        setSketchPlane(aView);
                    }
                }

                return rstDoc;
            }
            else
                return (Document)null;
        }

        /// <summary>
        /// Same steps as newAnnotation2D on the symbol-with-labels template: first ViewSheet only,
        /// and the result of setSketchPlane is ignored.
        /// </summary>
        public Autodesk.Revit.DB.Document newSymbolWithLabels2D()
        {
            Autodesk.Revit.DB.Document rstDoc = null;
            System.Collections.Generic.IEnumerator<Autodesk.Revit.DB.Element> iter = null;
            Element el = null;
            Autodesk.Revit.DB.View aView = null;

            rstDoc = m_revitApp.OpenDocumentFile(m_templatePath + "\\SymbolWithLabels.rfa");

            if (rstDoc != null)
            {
                IList<Element> elements = CElementIter.findElements(rstDoc, typeof(Autodesk.Revit.DB.ViewSheet));
                iter = elements.GetEnumerator();
                using (iter)
                {
                    if (iter.MoveNext())
                    {
                        el = iter.Current;
                        aView = el as Autodesk.Revit.DB.View;
                        setSketchPlane(aView);
                    }
                }

                return rstDoc;
            }
            else
                return (Document)null;
        }

        /// <summary>
        /// Same steps as newAnnotation2D on the schematic circuit template.
        /// </summary>
        public Autodesk.Revit.DB.Document newCircuitSymbol2D()
        {
            Autodesk.Revit.DB.Document rstDoc = null;
            System.Collections.Generic.IEnumerator<Autodesk.Revit.DB.Element> iter = null;
            Element el = null;
            Autodesk.Revit.DB.View aView = null;

            rstDoc = m_revitApp.OpenDocumentFile(m_templatePath + "\\SchematicCircuitSymbol.rfa");

            if (rstDoc != null)
            {
                IList<Element> elements = CElementIter.findElements(rstDoc, typeof(Autodesk.Revit.DB.ViewSheet));
                iter = elements.GetEnumerator();
                using (iter)
                {
                    if (iter.MoveNext())
                    {
                        el = iter.Current;
                        aView = el as Autodesk.Revit.DB.View;
                        setSketchPlane(aView);
                    }
                }

                return rstDoc;
            }
            else
                return (Document)null;
        }

        /// <summary>
        /// Opens the detail item template with no further changes.
        /// </summary>
        public Autodesk.Revit.DB.Document newDetailSymbol()
        {
            Autodesk.Revit.DB.Document rstDoc = null;

            rstDoc = m_revitApp.OpenDocumentFile(m_templatePath + "\\Detail_Item_Template.rfa");

            if (rstDoc != null)
                return rstDoc;
            else
                return (Document)null;
        }

        /// <summary>
        /// Points the view's VIEW_FIXED_SKETCH_PLANE parameter at the hosted element from CSupport,
        /// inside its own transaction. Returns true only after a commit. Each failure is traced and
        /// returns false.
        /// </summary>
        private bool setSketchPlane(Autodesk.Revit.DB.View view)
        {
            CTransaction trans = null;
            Document doc = null;
            Element he = null;
            Parameter para = null;
            CSupport supp = null;

            doc = view.Document;

            if (doc == null)
            {
                StaticUtils.traceError(doc.Application, "Document is null");
                return false;
            }
            if (view == null)
            {
                StaticUtils.traceError(doc.Application, "Active View is null");
                return false;
            }

            supp = null;

            // A view without this built-in parameter cannot be changed, so the method stops before
            // opening a transaction.
            para = view.get_Parameter(BuiltInParameter.VIEW_FIXED_SKETCH_PLANE);

            if (para == null)
            {
                StaticUtils.traceError(doc.Application, "VIEW_FIXED_SKETCH_PLANE does not exist in Active View");
                return false;
            }
            else
            {
                // set the Plane to the view
                he = null;
                // The using block disposes the transaction on every return inside it.
                using (trans = new CTransaction(doc, "set Sketch Plane to view"))
                {
                    trans.start();
                    supp = new CSupport();
                    // Uses the same host lookup as newStatic2D, so the view's plane and the placed
                    // instances rely on the same element.
                    he = supp.getHostedElement(doc);

                    if (he == null)
                    {
                        // Rolls back the started transaction so the document is left unmodified.
                        trans.rollBack();
                        StaticUtils.traceError(he, "SketchPlane is null");
                        return false;
                    }
                    else
                    {
                        // Stores the host element's id as the fixed sketch plane, then commits.
                        para.Set(he.Id);
                        trans.commit();
                        return true;
                    }
                }
            }
        }
    }
}
