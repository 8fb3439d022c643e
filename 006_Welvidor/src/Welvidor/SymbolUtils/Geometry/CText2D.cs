/*
 * Collects text-note placement data in millimetres and later turns it into Revit text notes inside
 * a family document. The two newTextNote overloads shift each insertion point by the text height
 * and alignment, convert it to feet, and append a TextNoteCreationData to the instance list.
 * createTextNotes and createSmartTextNotes take such a list and create one note per entry in a
 * given view, reusing or duplicating "standard - N mm" text types. The smart variant also adds a
 * Yes/No family parameter per note. updateSmartTextSymbol runs it on the family of each label
 * instance and reloads the edited family into the project.
 */
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitCommonUtils;
using Welvidor.SymbolUtils.Creation;
using Welvidor.SymbolUtils.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.SymbolUtils.Geometry
{
  class CText2D
  {
    private Autodesk.Revit.DB.Document m_familyDocument = null;

    /// <summary>
    /// List of TextNote and ModelText CreationData
    /// </summary>
    private List<TextNoteCreationData>m_textNoteList = null;

    private List<ModelTextCreationData> m_modelTextList = null;



    /// <summary>
    /// Constructor of CText2D
    /// </summary>
    public CText2D()
    {
      // Only the text note list is allocated here; textNoteDataList hands out this same list
      // object, so entries added by newTextNote are visible to callers.
      m_textNoteList = new List<TextNoteCreationData>();
    }


    /// <summary>
    /// Property to get text note data list
    /// </summary>
    public List<TextNoteCreationData> textNoteDataList
    {
      // Returns the live list rather than a copy, so a caller can pass it straight to
      // createTextNotes or createSmartTextNotes.
      get { return m_textNoteList; }
    }

    /// <summary>
    /// New TextNote
    /// </summary>
    /// <param name="text"></param>
    /// <param name="height"></param>
    /// <param name="position"></param>
    /// <param name="directionX"></param>
    /// <param name="directionY"></param>
    /// <param name="textAlignFlag"></param>
    /// <returns></returns>
    public bool newTextNote(string text, double height, XYZ position, XYZ directionX, XYZ directionY, textAlignmentFlag textAlignFlag)
    {
      // Builds one note entry from millimetre inputs; returns false without adding anything when
      // text, position or either direction vector is null.
      bool ret;
      double textSize;
      double offsetX;
      double offsetY;
      HorizontalTextAlignment textAlign;
      XYZ origin = null;
      CUnit unit = null;
      TextNoteCreationData txtData = null;
      unit = new CUnit();
      if (text != null && position != null && directionX != null && directionY != null)
      {
        // The stored text size is 90% of the requested height, and every offset below is a
        // multiple of it, e.g. height 10 gives textSize 9.
        textSize = 0.9 * height;
        offsetX = 0;
        offsetY = 0;

        // Horizontal alignment
        switch (textAlignFlag)
        {
          // Any LEFT flag maps to left alignment, any RIGHT flag to right alignment, and every
          // other flag, including the CENTER variants, falls to Center.
          case textAlignmentFlag.BASELINE_LEFT:
          case textAlignmentFlag.BOTTOM_LEFT:
          case textAlignmentFlag.MIDDLE_LEFT:
          case textAlignmentFlag.TOP_LEFT:
            textAlign = HorizontalTextAlignment.Left;
            break;
          case textAlignmentFlag.BASELINE_RIGHT:
          case textAlignmentFlag.BOTTOM_RIGHT:
          case textAlignmentFlag.MIDDLE_RIGHT:
          case textAlignmentFlag.TOP_RIGHT:
            textAlign = HorizontalTextAlignment.Right;
            break;
          default:
            textAlign = HorizontalTextAlignment.Center;
            break;
        }

        // Vertical offset of the insertion point
        switch (textAlignFlag)
        {
          // The insertion point moves along directionY by a multiple of textSize: with textSize 9,
          // BASELINE gives 11.25, BOTTOM 13.5, MIDDLE or CENTER 6.75, and any other flag (such as
          // the TOP ones) 2.25.
          case textAlignmentFlag.BASELINE_LEFT:
          case textAlignmentFlag.BASELINE_CENTER:
          case textAlignmentFlag.BASELINE_RIGHT:
            offsetY = 1.25 * textSize;
            break;
          case textAlignmentFlag.BOTTOM_LEFT:
          case textAlignmentFlag.BOTTOM_CENTER:
          case textAlignmentFlag.BOTTOM_RIGHT:
            offsetY = 1.5 * textSize;
            break;
          case textAlignmentFlag.MIDDLE_LEFT:
          case textAlignmentFlag.MIDDLE_CENTER:
          case textAlignmentFlag.MIDDLE_RIGHT:
          case textAlignmentFlag.CENTER:
            offsetY = 0.75 * textSize;
            break;
          default:
            offsetY = 0.25 * textSize;
            break;
        }

        // offsetX stays 0, so only the directionY shift changes the point; the shift is applied
        // before the mm-to-feet conversion, in the same units as position.
        origin = position.Add(directionX.Multiply(offsetX));
        origin = origin.Add(directionY.Multiply(offsetY));

        //Convert to feet
        txtData = new TextNoteCreationData(
          CUnit.mmTofeetXYZ(origin),
          directionX,
          directionY,
          CUnit.mmTofeet(textSize),
          textAlign,
          text);

        // A freshly constructed object is never null, so this branch is the one taken once the
        // null checks above pass.
        if (txtData != null)
        {
          m_textNoteList.Add(txtData);
          ret = true;
        }
        else
        {
          ret = false;
        }
      }
      else
      {
        ret = false;
      }
      return ret;
    }

    /// <summary>
    /// New centered TextNote
    /// </summary>
    /// <param name="text"></param>
    /// <param name="height"></param>
    /// <param name="position"></param>
    /// <param name="directionX"></param>
    /// <param name="directionY"></param>
    /// <returns></returns>
    public bool newTextNote(string text,double height, XYZ position, XYZ directionX, XYZ directionY)
    {
      // Center-aligned variant that keeps the full height as text size rather than 90% of it.
      bool ret;
      CUnit unit = null;
      TextNoteCreationData txtData = null;
      unit = new CUnit();
      if (text != null && position != null && directionX != null && directionY != null)
      {
      
        //Setting offset as needed and convert to feet
        txtData = new TextNoteCreationData(
          CUnit.mmTofeetXYZ(new XYZ(position.X, position.Y + 4 * height / 5, position.Z)),
          directionX,
          directionY,
          CUnit.mmTofeet(height),
          HorizontalTextAlignment.Center,
          text);

        if (txtData != null)
        {
          m_textNoteList.Add(txtData);
          ret = true;
        }
        else
        {
          ret = false;
        }
      }
      else
      {
        ret = false;
      }
      return ret;
    }


    /// <summary>
    /// Create textnotes
    /// </summary>
    /// <param name="textNoteDataList"></param>
    /// <param name="view"></param>
    /// <returns></returns>
    public static bool createTextNotes(Document familyDocument,List<TextNoteCreationData>textNoteDataList, View view)
    {
      // Creates the notes directly in familyDocument without starting a transaction, so the caller
      // must already have one open for the Revit API to accept the changes.
      bool ret;
      int count = 1;
      ElementId textTypeId = null;
      Element textType = null;
      TextNoteType typeTxtNote = null;
      TextNote txtNote=null;
      TextNoteOptions txtOptions = null;
      string newTxtTypeName = null;
      List<ElementType> elementTypes = null;
      double txtWidth;
      double angle;

      if (view == null)
      {
        ret = false;
        return ret;
      }
      if (familyDocument == null)
      {
        ret = false;
        return ret;
      }
      // A null or empty list, a null view or a null document all return false before anything in
      // the document is touched.
      if (textNoteDataList == null || textNoteDataList.Count < 1)
      {
        ret = false;
        return ret;
      }

      // Get TextNoteType
      textTypeId = familyDocument.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);
      // The document's default text note type is the template for every type used below; without
      // one the method returns false.
      if (textTypeId != ElementId.InvalidElementId)
      {
        textType = familyDocument.GetElement(textTypeId);
        if (textType != null)
        {
          typeTxtNote = (TextNoteType)textType;
        }
        else
        {
          ret = false;
          return ret;
        }
      }
      else
      {
        ret = false;
        return ret;
      }


      // Create TextNoteOptions and TextNote
      if (textNoteDataList.Count > 0 && view != null)
      {
        foreach (TextNoteCreationData textIter in textNoteDataList)
        {
          txtOptions = null;
          if (typeTxtNote != null)
          {
            double textSize;
            // Type and Options
            textSize = Math.Round(textIter.textSize * 304.8, 1);
            if (count == 1)
            {
              // On the first entry the default type itself is renamed rather than duplicated, so
              // it carries the first entry's size in its name.
              typeTxtNote.Name = "standard - " + textSize + " mm"; // coorect duplicat names
            }
            else
            {
              newTxtTypeName = "standard - " + textSize + " mm";
              // Later entries reuse an existing text type whose name matches, or duplicate the
              // current type under that name, so equal sizes share one type.
              elementTypes = ElementIter.ElementTypes(familyDocument, typeof(Autodesk.Revit.DB.TextElementType), newTxtTypeName);
              if (elementTypes.Count > 0)
              {
                typeTxtNote = (TextNoteType)elementTypes[0];
              }
              else
              {
                typeTxtNote = (TextNoteType)typeTxtNote.Duplicate(newTxtTypeName);
              }
            }
            // Change parameter Text Size in units
            typeTxtNote.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(textIter.textSize);
            // Change parameter Underline
            typeTxtNote.get_Parameter(BuiltInParameter.TEXT_STYLE_UNDERLINE).Set(1);
            // Change parameter Background
            typeTxtNote.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(0.0);

            txtOptions = new TextNoteOptions();
            txtOptions.TypeId = typeTxtNote.Id;
            txtOptions.HorizontalAlignment = textIter.textAlign;
            // Rotation is the angle from the X axis to the entry's base vector measured about Z,
            // so a base vector along +Y gives π/2.
            angle = XYZ.BasisX.AngleOnPlaneTo(textIter.baseVec, XYZ.BasisZ);
            txtOptions.Rotation = angle;
            count = count + 1;
          }

          
          // Box width is estimated as 1.1 × text size × character count, e.g. 0.01 ft and 5
          // characters give 0.055 ft.
          txtWidth = (1.1 * textIter.textSize * textIter.text.Length);

          txtNote = TextNote.Create(familyDocument,
                                    view.Id,
                                    textIter.origin,
                                    textIter.text,
                                    txtOptions);
          // The vertical alignment and width are applied only after creation, so they act on the
          // note instance rather than its type.
          if (txtNote != null)
          {
            // Change parameter Vertical alignment loc. Center 
            txtNote.get_Parameter(BuiltInParameter.TEXT_BOX_VERT_ALIGN).Set(0);
            //Set the text width
            txtNote.Width = txtWidth;
          }
        }
      }
      // Returns true once the list has been processed, whether or not each TextNote.Create call
      // yielded a note.
      ret = true;
      return ret;
    }



    /// <summary>
    /// Create textnotes in a generic annotation family.
    /// Each textnote gets its own Yes/No family parameter controlling its visibility.
    /// </summary>
    /// <param name="familyDocument"></param>
    /// <param name="textNoteDataList"></param>
    /// <param name="view"></param>
    /// <returns></returns>
    public static bool createSmartTextNotes(Document familyDocument, List<TextNoteCreationData> textNoteDataList, View view)
    {
      // Same type handling as createTextNotes, but runs in its own transaction, sets the font as
      // well, and gives each note a Yes/No family parameter.
      bool ret;
      List<string> guids = null;
      List<string> parameterNames = null;
      CTransaction trans;
      int count = 1;
      ElementId textTypeId = null;
      Element textType = null;
      TextNoteType typeTxtNote = null;
      TextNote txtNote = null;
      TextNoteOptions txtOptions = null;
      string newTxtTypeName = null;
      List<ElementType> elementTypes = null;
      double txtWidth;
      double angle;
      string parameterName = null;
      FamilyParameter familyParameter = null;
      int counter;

      using (trans = new CTransaction(familyDocument, "Family Document 03"))
      {
        guids = new List<string>();
        // Work happens only in Generic Annotation families; for any other category nothing is
        // created and the method returns false because no note ids were gathered.
        if (familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue == (int)BuiltInCategory.OST_GenericAnnotation)
        {
          // Create text 
          trans.start();
          typeTxtNote = null;
          if (view == null)
          {
            ret = false;
            return ret;
          }
          if (familyDocument == null)
          {
            ret = false;
            return ret;
          }
          if (textNoteDataList == null)
          {
            ret = false;
            return ret;
          }
          if (textNoteDataList.Count < 1)
          {
            ret = false;
            return ret;
          }

          parameterNames = new List<string>();

          // Get TextNoteType
          textTypeId = familyDocument.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);
          if (textTypeId != ElementId.InvalidElementId)
          {
            textType = familyDocument.GetElement(textTypeId);
            if (textType != null)
            {
              typeTxtNote = (TextNoteType)textType;
            }
            else
            {
              ret = false;
              return ret;
            }
          }
          else
          {
            ret = false;
            return ret;
          }

          // Create TextNoteOptions and TextNote
          if (textNoteDataList.Count > 0 && view != null)
          {
            foreach (TextNoteCreationData textIter in textNoteDataList)
            {
              txtOptions = null;
              if (typeTxtNote != null)
              {
                double textSize;
                // Type and Options
                textSize = Math.Round(textIter.textSize * 304.8, 1);
                if (count == 1)
                {
                  typeTxtNote.Name = "standard - " + textSize + " mm";
                }
                else
                {
                  newTxtTypeName = "standard - " + textSize + " mm";
                  elementTypes = ElementIter.ElementTypes(familyDocument, typeof(Autodesk.Revit.DB.TextElementType), newTxtTypeName);
                  if (elementTypes.Count > 0)
                  {
                    typeTxtNote = (TextNoteType)elementTypes[0];
                  }
                  else
                  {
                    typeTxtNote = (TextNoteType)typeTxtNote.Duplicate(newTxtTypeName);
                  }
                }
                // Change parameter Text Size in units
                typeTxtNote.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(textIter.textSize);
                // Change parameter Underline
                typeTxtNote.get_Parameter(BuiltInParameter.TEXT_STYLE_UNDERLINE).Set(1);
                // Change parameter Background
                typeTxtNote.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(0.0);
                // Change parameter Text Font
                typeTxtNote.get_Parameter(BuiltInParameter.TEXT_FONT).Set("Arial Narrow");

                txtOptions = new TextNoteOptions();
                txtOptions.TypeId = typeTxtNote.Id;
                txtOptions.HorizontalAlignment = textIter.textAlign;
                angle = XYZ.BasisX.AngleOnPlaneTo(textIter.baseVec, XYZ.BasisZ);
                txtOptions.Rotation = angle;
                count = count + 1;
              }

              txtWidth = 1.1 * textIter.textSize * textIter.text.Length;

              XYZ vector = XYZ.Zero;
              // The insertion point stays at the origin unless the entry's origin is within the
              // application's short-curve tolerance of zero, in which case CSupport computes it.
              if (textIter.origin.Subtract(XYZ.Zero).GetLength() < familyDocument.Application.ShortCurveTolerance)
              {
                vector = CSupport.calculateOriginBySubtract(textIter.origin, familyDocument.Application);
              }

              txtNote = TextNote.Create(familyDocument,
                                        view.Id,
                                        vector,
                                        textIter.text,
                                        txtOptions);
              if (txtNote != null)
              {
                // Change parameter Vertical alignment loc. Center 
                txtNote.get_Parameter(BuiltInParameter.TEXT_BOX_VERT_ALIGN).Set(0);

                //Create Parameter
                parameterName = "IsVisible" + textIter.text;
                counter = 0;
                while(parameterNames.Contains(parameterName))
                {
                  counter++;
                  parameterName = "IsVisible" + textIter.text + "_" + counter;
                }
                parameterNames.Add(parameterName);
                // The note's UniqueId is recorded only for notes that were created, so this list
                // decides the method's result.
                guids.Add(txtNote.UniqueId);
                familyParameter = familyDocument.FamilyManager.AddParameter(parameterName,
                                     Autodesk.Revit.DB.BuiltInParameterGroup.PG_GENERAL, Autodesk.Revit.DB.ParameterType.YesNo, true);
                //Set boundary width
                txtNote.Width = txtWidth;

                //Associate Parameter
                if (familyParameter != null)
                {
                  // The note's TEXT_REVEAL_HIDDEN parameter is bound to the new family parameter,
                  // which is then set to 0 so the family starts with that value.
                  Autodesk.Revit.DB.Parameter parometr = txtNote.get_Parameter(BuiltInParameter.TEXT_REVEAL_HIDDEN);
                  familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(parometr, familyParameter);
                  familyDocument.FamilyManager.Set(familyParameter, 0);
                }
              }
            }
          }

          trans.commit();
        }
        // True only when at least one note was created, so a non-annotation family, failed checks
        // or all-null creations give false.
        ret = guids.Count > 0;
      }
      return ret;
    }



    /// <summary>
    /// Update the smart text symbol
    /// </summary>
    /// <param name="lData"></param>
    /// <param name="textNoteDataList"></param>
    /// <param name="document"></param>
    /// <returns></returns>
    public static bool updateSmartTextSymbol(CLabelData lData, List<TextNoteCreationData> textNoteDataList, Document document)
    {
      // For each label instance, opens its family for editing, adds smart text notes to that
      // family, and loads it back into the project document.
      CTransaction trans = null;
      View view = null;
      List<Element> elems = null;
      Document docEdit = null;
      Autodesk.Revit.DB.FamilyInstance instIter = null;
      Autodesk.Revit.DB.Family loadedFamily = null;
      bool ret;
      //Each label is updated
      foreach (ElementId eid in lData.labelElemIds)
      {
        // Element ids that do not resolve to a FamilyInstance are skipped without error.
        instIter = document.GetElement(eid) as FamilyInstance;
        if (instIter != null)
        {
          // EditFamily returns a separate family document; the notes are created there, not in the
          // project document.
          docEdit = document.EditFamily(instIter.Symbol.Family);
          // The first element found in the Sheets category is used as the target view; if none is
          // found, no notes are added but the family is still reloaded.
          elems = CElementIter.findElementInstances(docEdit, BuiltInCategory.OST_Sheets);
          if (elems.Count > 0)
          {
            view = (View)elems[0];
            if (view != null)
            {
              createSmartTextNotes(docEdit, textNoteDataList, view);
            }
          }
          //load into the project
          loadedFamily = CSupport.loadFamily(ref docEdit, document);
          //Set flag for  symbol reconstruction
          using (trans = new CTransaction(document, "Family Document 03"))
          {
            trans.start();
            // Assigning the family's own name inside a transaction modifies the family, which the
            // existing comment ties to rebuilding the symbol.
            loadedFamily.Name = loadedFamily.Name;
            trans.commit();
          }
        }
      }
      // Always returns true; the result of createSmartTextNotes for each family is not checked.
      ret = true;
      return ret;
    }
  }
}
