/*
 * Collects text labels as creation data and later writes them into a Revit family document as
 * ModelText elements. A caller fills an instance's list through either newModelText overload. Each
 * overload shifts the requested origin by a part of the text height, chosen by alignment, and
 * passes position and height through the CUnit helpers before storing them. The list is read
 * through modelTextDataList and handed to the static createModelTexts together with a family
 * document and a sketch plane. createModelTexts gives each entry its own renamed or duplicated
 * ModelTextType, creates and repositions the element, and binds tagged entries to new family
 * parameters.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using Welvidor.SymbolUtils.Creation;
using Welvidor.SymbolUtils.Utility;
#endregion

namespace Welvidor.SymbolUtils.Geometry
{
        /// <summary>
        /// An instance only holds pending creation data and touches no document itself; the static
        /// createModelTexts does the writing from whatever list it is given.
        /// </summary>
        internal class CModelText2D
        {
                #region Variables
                private Document m_familyDocument;
                /// <summary>
                /// Pending entries in the order they were added. createModelTexts processes them in
                /// this order, which also decides the numbering of the generated type names. The
                /// list starts empty and is never cleared here.
                /// </summary>
                private List<ModelTextCreationData> m_modelTextList;
                #endregion

                #region Constructor		
                /// <summary>
                /// Constructor: uses only a new instance of Creation data.
                /// </summary>
                public CModelText2D()
                {
                        // Created here so that both newModelText overloads and the property can
                        // use the list without null checks.
                        m_modelTextList     = new List<ModelTextCreationData>();
                }
                #endregion

                #region Properties		
                /// <summary>
                /// Returns a list of creation data for multiple <seealso cref="Autodesk.Revit.DB.ModelText"/> objects.
                /// </summary>
                public List<ModelTextCreationData> modelTextDataList
                {
                        // Returns the field's own list reference, not a copy, so a caller that
                        // adds, removes or clears items changes what this instance holds.
                        get
                        {
                                List<ModelTextCreationData> returnList  = m_modelTextList;
                                return returnList;
                        }
                }
                #endregion

                #region Public Methods
                /// <summary>
                /// Constructs an instance of <seealso cref="Autodesk.Revit.DB.ModelText"/> based on its 5 settings.
                /// </summary>
                /// <param name="text">String to be used as a tag or a label.</param>
                /// <param name="height">The height of the text in the current unit. Will convert to decimal feet.</param>
                /// <param name="dType">The data type of the underlying string text.</param>
                /// <param name="position">The origin of the new <seealso cref="Autodesk.Revit.DB.ModelText"/> instance.</param>
                /// <param name="directionX">Normalized X axis.</param>
                /// <param name="directionY">Normalized Y axis.</param>
                /// <param name="textAlignFlag">The text aligment relative to the given coordinate.</param>
                /// <returns>Returns true if something was added to the list.</returns>
                public bool newModelText(string text, string tag, double height, XYZ position, XYZ directionX, XYZ directionY, textAlignmentFlag textAlignFlag, DataType dType)
                {
                        // Returns false and adds nothing when text, position or either direction
                        // is null; tag and dType are not checked and are stored as given.
                        // Otherwise one entry is appended per call, even for an empty text string,
                        // and true is returned.
                        bool boolToReturn                       = false;
                        
                        CUnit cUnit                             = null;
                        HorizontalAlign horzAlign               = 0;
                        ModelTextCreationData mdlTxtData        = null;
                        double numShift                         = 0;
                        double heightShift                      = 0;

                        cUnit                                   = new CUnit();

                        // 1) The numbers
                        if (text != null && position != null && directionX != null && directionY != null)
                        {
                                // 1.1) Calculate the shift factors based on aligment.
                                numShift                        = 0.0;
                                // numShift stays 0 for every alignment, so only the Y coordinate
                                // of the origin is ever shifted; heightShift also stays 0 for any
                                // flag that the vertical switch below does not list.
                                heightShift                     = 0.0;

                                uint alignment                  = (uint)textAlignFlag;
                                int stringLength                = text.Length;

                                // The horizontal choice only sets the alignment passed on to Revit
                                // and does not move the origin. The centred, right and left groups
                                // map onto HorizontalAlign values; NumericAutoAlignment and any
                                // unlisted flag fall back to Center.
                                switch (textAlignFlag)
                                {
                                        // 1.1.1) Horizontal shift calculation.
                                        case textAlignmentFlag.CenteredBoth:
                                        case textAlignmentFlag.Centered:
                                        case textAlignmentFlag.CenteredBaseline:
                                        case textAlignmentFlag.CenteredTopAndLeftAligned:
                                        {
                                                horzAlign       = HorizontalAlign.Center;
                                                break;
                                        }
                                        case textAlignmentFlag.RightAndBottomAligned:
                                        case textAlignmentFlag.RightAndCentered:
                                        case textAlignmentFlag.RightAndTopAligned:
                                        case textAlignmentFlag.RightAndBaselineAligned:
                                        {
                                                horzAlign       = HorizontalAlign.Right;
                                                break;
                                        }
                                        case textAlignmentFlag.LeftAndCenterAligned:
                                        case textAlignmentFlag.LeftAndBottomAligned:
                                        case textAlignmentFlag.LeftAndTopAligned:
                                        case textAlignmentFlag.LeftAlignedAndBaseline:
                                        {
                                                horzAlign       = HorizontalAlign.Left;
                                                break;
                                        }
                                        case textAlignmentFlag.NumericAutoAlignment:
                                        {
                                                horzAlign       = HorizontalAlign.Center;
                                                numShift        = 0;
                                                break;
                                        }
                                        default:
                                        {
                                                horzAlign       = HorizontalAlign.Center;
                                                break;
                                        }

                                }
                                // 1.1.2) Vertical shift calculation.
                                switch(textAlignFlag)
                                {
                                        // Both.
                                        case textAlignmentFlag.CenteredBoth:
                                        case textAlignmentFlag.RightAndCentered:
                                        case textAlignmentFlag.LeftAndCenterAligned:
                                        {
                                                // Vertical centring raises the origin by a third of
                                                // the height. For example, height 3.0 gives
                                                // heightShift 1.0, so a Y of 20.0 becomes 21.0
                                                // before conversion.
                                                heightShift             = 1.0/3.0 * height;
                                                break;
                                        }
                                        // Bottom aligned.
                                        case textAlignmentFlag.Centered:
                                        case textAlignmentFlag.RightAndBottomAligned:
                                        case textAlignmentFlag.LeftAndBottomAligned:
                                        {
                                                // Bottom alignment leaves the origin's Y where the
                                                // caller put it.
                                                heightShift             = 0.0;
                                                break;
                                        }
                                        // Top aligned.
                                        case textAlignmentFlag.CenteredTopAndLeftAligned:
                                        case textAlignmentFlag.RightAndTopAligned:
                                        case textAlignmentFlag.LeftAndTopAligned:
                                        // NumericAutoAlignment is treated as top aligned
                                        // vertically while being centred horizontally. Top
                                        // alignment lowers the origin by half the height, e.g.
                                        // height 2.5 gives heightShift -1.25.
                                        case textAlignmentFlag.NumericAutoAlignment:
                                        {
                                                heightShift             = -1.0/2.0 * height;
                                                break;
                                        }
                                        // Baseline aligned.
                                        case textAlignmentFlag.CenteredBaseline:
                                        case textAlignmentFlag.LeftAlignedAndBaseline:
                                        case textAlignmentFlag.RightAndBaselineAligned:
                                        {
                                                // Baseline alignment lowers the origin by the full
                                                // height, e.g. height 2.5 moves Y from 10.0 to 7.5.
                                                // The shift is added in the caller's units before
                                                // CUnit.mmTofeetXYZ is applied to the whole point.
                                                // Height goes separately through CUnit.mmTofeet, and
                                                // the direction vectors are stored unchanged.
                                                heightShift             = -1.0 * height;
                                                break;
                                        }
                                }

                                // 1.2) Assign the new ModelTextCreationData instance
                                mdlTxtData      = new ModelTextCreationData(CUnit.mmTofeetXYZ(new XYZ(position.X + numShift, position.Y + heightShift, position.Z)),
                                                                            directionX,
                                                                            directionY,
                                                                            CUnit.mmTofeet(height),
                                                                            horzAlign,
                                                                            text,
                                                                            tag, dType);

                                // 2) Add it to the list.
                                if (mdlTxtData != null)
                                {
                                        // The stored entry carries the shifted origin, not the
                                        // caller's position, and createModelTexts later moves each
                                        // element to exactly this point.
                                        m_modelTextList.Add(mdlTxtData);
                                        boolToReturn            = true;
                                }
                                else {	boolToReturn            = false; }
                        }

                        return boolToReturn;
                }// newModelText() #1.
                /// <summary>
                /// Constructs an instance of <seealso cref="Autodesk.Revit.DB.ModelText"/> based on its 5 settings.  
                /// Default values for Horizontal aligment is used. (Center aligned).
                /// </summary>
                /// <param name="text">String to be used as a tag or a label.</param>
                /// <param name="height">The height of the text in the current unit. Will convert to decimal feet.</param>
                /// <param name="dType">The data type of the underlying string text.</param>
                /// <param name="position">The origin of the new <seealso cref="Autodesk.Revit.DB.ModelText"/> instance.</param>
                /// <param name="directionX">Normalized X axis.</param>
                /// <param name="directionY">Normalized Y axis.</param>
                /// <returns>Returns true if something was added to the list.</returns>
                public bool newModelText(string text, string tag, double height, XYZ position, XYZ directionX, XYZ directionY, DataType dType)
                {
                        // Same null checks and result as the first overload, but with a fixed
                        // layout: horizontal alignment Center and the origin raised by four fifths
                        // of the height before conversion. For example, height 5.0 and Y 10.0 give
                        // Y 14.0. No alignment flag is taken, so this shift cannot be changed per
                        // call.
                        bool boolToReturn               = false;

                        ModelTextCreationData mdlTxtData    = null;
                        CUnit cUnit                         = null;
                        
                        cUnit                               = new CUnit();

                        // 1) Add the data to the list
                        if (text != null && position != null && directionX != null && directionY != null)
                        {
                                // Vertical top aligned
                                mdlTxtData  = new ModelTextCreationData(    CUnit.mmTofeetXYZ(new XYZ(position.X, position.Y + ((4.0 * height)/5.0), position.Z)),
                                                                            directionX, 
                                                                            directionY, 
                                                                            CUnit.mmTofeet(height), 
                                                                            HorizontalAlign.Center, 
                                                                            text,
                                                                            tag, dType);

                                if (mdlTxtData != null)
                                {
                                        // Appends in call order alongside entries from the other
                                        // overload, so both kinds share one list and one type
                                        // numbering in createModelTexts.
                                        m_modelTextList.Add(mdlTxtData);
                                        boolToReturn        = true;
                                }
                                else        { boolToReturn  = false; }
                        }

                        return boolToReturn;
                }// newModelText() #2.
                #endregion

                #region Public Static Methods
                /// <summary>
                /// Calls <seealso cref="Autodesk.Revit.Creation.FamilyItemFactory.NewModelText(string, ModelTextType, SketchPlane, XYZ, HorizontalAlign, double)"/> 
                /// for each creation data in modelData. Use this method to write <seealso cref="Autodesk.Revit.DB.ModelText"/> into the family.
                /// </summary>
                /// <param name="familyDocument">The family document where the items will be written into.</param>
                /// <param name="modelTextDataList">A list of creation data for this method to process to construct new instances of model text elements.</param>
                /// <param name="sktchPln">The sketch plane.</param>
                /// <returns>Returns true if any members are written into the family document.</returns>
                public static bool createModelTexts(Document familyDocument, 
                                                    List<ModelTextCreationData>	modelTextDataList,
                                                    SketchPlane sktchPln)
                {
                        // Writes every entry of modelTextDataList into familyDocument on sktchPln,
                        // in list order. It returns false without changes if the sketch plane,
                        // document or list is null, if the list is empty, or if the document has
                        // no usable default model text type. The document is modified but no
                        // transaction is opened here, so the caller must already hold one, since
                        // Revit refuses model changes outside a transaction.
                        CSketchPlane cSktchPln                      = null;

                        bool boolToReturn                           = false;
                        // Counts the types handed out in this call. Entry 1 reuses the default
                        // type and later entries get numbered duplicates, so the type names stay
                        // distinct within one call.
                        short suffix                                = 1;

                        ModelTextCreationData mdlTxtCrtnDat         = null;

                        ModelTextType modelTextType                 = null;
                        ModelText modelText                         = null;

                        ElementId elmtId                            = null;
                        Element elmnt                               = null;

                        // 1) Validate parameters
                        if (sktchPln == null)                           { boolToReturn  = false;    }
                        else if (familyDocument == null)                { boolToReturn  = false;    }
                        else if (modelTextDataList == null)             { boolToReturn  = false;    }
                        else if (modelTextDataList.Count < 1)           { boolToReturn  = false;    }
                        else
                        {
                                // 2) Set a default internal model text type.
                                elmtId                      = familyDocument.GetDefaultElementTypeId(Autodesk.Revit.DB.ElementTypeGroup.ModelTextType);
                                // The default ModelTextType is the starting point for every type
                                // set up below; if it is invalid or cannot be fetched, nothing is
                                // written and false is returned.
                                if (elmtId != ElementId.InvalidElementId)
                                {
                                        elmnt               = familyDocument.GetElement(elmtId);
                                        if (elmnt != null)  { modelTextType = (ModelTextType)elmnt; }
                                        else                { return boolToReturn; }
                                }
                                else                        { return boolToReturn; } 

                                // 3) Create as many new model texts as the creation data list has.
                                if (modelTextDataList.Count > 0 && sktchPln != null)
                                {
                                        // modelTextType is reassigned inside the loop, so each
                                        // duplicate is made from the type of the previous entry,
                                        // not from the original default.
                                        foreach (ModelTextCreationData mdlTxtDta in modelTextDataList)
                                {
                                        mdlTxtCrtnDat       = mdlTxtDta;

                                        // Rename the element type with an incremental name.
                                        if (modelTextType != null)
                                        {
                                                // textSize is held in feet and one foot is 304.8
                                                // millimetres. For example, a size of about 0.0082
                                                // ft gives sz 2.5 and, for the first entry, the type
                                                // name "standard 1 2.5 mm".
                                                double sz       = System.Math.Round(mdlTxtCrtnDat.textSize*304.8,1);
                                                
                                                // The first entry renames the document's default
                                                // type itself rather than copying it, so that type's
                                                // name, size and font change for the whole family;
                                                // each later entry duplicates under a new name. A
                                                // type per entry is needed because text size lives
                                                // on the type, so entries with different sizes
                                                // cannot share one.
                                                if (suffix == 1)	{ modelTextType.Name = "standard " + suffix + " " + sz + " mm"; }
                                                else{ modelTextType = (ModelTextType)modelTextType.Duplicate("standard " + suffix + " " +sz + " mm"); }
                                                
                                                // Size and font are set on the type before the
                                                // element is created, so the new ModelText picks
                                                // them up from its type straight away. The font is
                                                // the same for all entries.
                                                modelTextType.get_Parameter(BuiltInParameter.DIMENSION_TEXT_SIZE).Set(mdlTxtCrtnDat.textSize);
                                                modelTextType.get_Parameter(BuiltInParameter.TEXT_FONT).Set("Arial Narrow");

                                                suffix          += 1;
                                        }

                                        // The last argument is the depth of the model text and is
                                        // the same for every entry; the horizontal alignment comes
                                        // from the creation data.
                                        modelText           = familyDocument.FamilyCreate.NewModelText(mdlTxtCrtnDat.text,
                                                                                                        modelTextType,
                                                                                                        sktchPln,
                                                                                                        mdlTxtCrtnDat.origin,
                                                                                                        mdlTxtCrtnDat.horizontalAlign,
                                                                                                        CUnit.mmTofeet(1.0));

                                        // The steps below need the element. If creation returns
                                        // null, the entry is passed over, while the type already
                                        // renamed or duplicated for it remains in the document.
                                        if (modelText != null)
                                        {
                                                LocationPoint modelTextLocation     = null;
                                                XYZ modelTextPosition               = null;
                                                XYZ actionVector                    = null;

                                                Parameter set01                     = null;
                                                Parameter set02                     = null;

                                                FamilyParameter floatingPrm         = null;
                                                FamilyParameter hostPrm				= null;

                                                if (modelText.Location is LocationPoint)
                                                {
                                                        modelTextLocation = (LocationPoint)modelText.Location;
                                                }
                                                
                                                // The move vector is the requested origin minus the
                                                // element's current location point, so after
                                                // MoveElement the location point equals the stored
                                                // origin. For example, a point at (1, 2, 0) with
                                                // origin (1, 2.5, 0) is moved by (0, 0.5, 0).
                                                if (modelTextLocation != null)		{ modelTextPosition = modelTextLocation.Point; }

                                                // Always move the movable position to the creation parameter.
                                                if (modelTextPosition != null)		{ actionVector = (mdlTxtCrtnDat.origin).Subtract(modelTextPosition); }

                                                // Move model text using the action vector.
                                                ElementTransformUtils.MoveElement(familyDocument, modelText.Id, actionVector);


                                                // Family parameters are only created for entries
                                                // with a non-empty tag, and the tag becomes the
                                                // parameter name.
                                                if (string.IsNullOrEmpty(mdlTxtCrtnDat.tag) == false)
                                                {
                                                        DataType dType					                = mdlTxtCrtnDat.dataType;

                                                        ParameterType paramType                         = ParameterType.Text;
                                                        BuiltInParameterGroup paramGroup                = BuiltInParameterGroup.PG_DATA;

                                                        // Floating and every other data type except Integer
                                                        // yield the same text parameter in the data group.
                                                        // Integer leaves through continue, which jumps to
                                                        // the next entry. That skips the parameters, the
                                                        // subcategory step and the success flag for this
                                                        // element, although the element has already been
                                                        // created and moved.
                                                        switch(dType)
                                                        {
                                                                case DataType.Floating:
                                                                {
                                                                        paramType                       = ParameterType.Text;
                                                                        paramGroup                      = BuiltInParameterGroup.PG_DATA;
                                                                        break;
                                                                }
                                                                case DataType.Integer:				{ continue; }
                                                                default: { paramType                    = ParameterType.Text; paramGroup = BuiltInParameterGroup.PG_DATA; break; }
                                                        }

                                                        // The last argument false makes this a type
                                                        // parameter rather than an instance one. Its value
                                                        // is set to the entry's text when the element has
                                                        // text, otherwise to the tag. The element's
                                                        // TEXT_TEXT is then bound to it, so the shown label
                                                        // is driven by this family parameter.
                                                        floatingPrm = familyDocument.FamilyManager.AddParameter(mdlTxtCrtnDat.tag, paramGroup, paramType, false);
                                                        set01 = modelText.get_Parameter(BuiltInParameter.TEXT_TEXT);

                                                        if (floatingPrm != null && set01 != null)
                                                        {
                                                                if (modelText.Text != null)		{ familyDocument.FamilyManager.Set(floatingPrm, mdlTxtCrtnDat.text); }
                                                                else				            { familyDocument.FamilyManager.Set(floatingPrm, mdlTxtCrtnDat.tag); }
                                                                
                                                                familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(set01, floatingPrm);
                                                        }

                                                        // A second, yes/no parameter named after the tag
                                                        // plus " Visibility" is bound to the element's
                                                        // visibility, so showing or hiding the text is
                                                        // controlled by a family parameter.
                                                        hostPrm = familyDocument.FamilyManager.AddParameter(mdlTxtCrtnDat.tag + " Visibility", BuiltInParameterGroup.PG_VISIBILITY, ParameterType.YesNo, false);
                                                        set02 = modelText.get_Parameter(BuiltInParameter.UI_VISIBLE);

                                                        if (set02 != null && hostPrm != null)
                                                        {
                                                                familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(set02, hostPrm);
                                                        }
                                                }

                                                // Any exception from looking up or assigning the
                                                // "magi2D" subcategory is caught and only turned
                                                // into a string. The element then keeps its current
                                                // subcategory and the loop continues with the next
                                                // entry.
                                                try
                                                {
                                                        // Put the model text into the "magi2D" subcategory.
                                                        Family fam                      = familyDocument.OwnerFamily;
                                                        Category cat                    = fam.FamilyCategory;
                                                        CategoryNameMap subCats         = cat.SubCategories;
                                                        
                                                        Category subCat                 = subCats["magi2D"];
                                                        modelText.Subcategory			= subCat;
                                                }
                                                catch(System.Exception exp)
                                                {
                                                        string message						= exp.ToString();
                                                }

                                                // This is set for each created element, but the
                                                // assignment after the loop sets it again, so it
                                                // does not by itself show that anything was created.
                                                boolToReturn                    = true;

                                        } // If the newly created model text has any value.

                                        } // Loop through the data inside multiple instances of creation data.     
                                } // Count of model text data > 0.

                                // If this function came this far it means it was a success
                                boolToReturn                = true;

                        } // If model list items have something.

                        // Once validation passes and a default type is found, the result is true
                        // even if NewModelText returned null for every entry or every entry was
                        // skipped. False only comes from the early checks.
                        return boolToReturn;
                }// createModelTexts().
                #endregion
        }
}
