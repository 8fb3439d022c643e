/*
 * Builds 2D text notes for Revit family documents in two stages. The instance methods turn
 * millimetre positions and sizes into feet-based TextNoteCreationData entries and collect them in
 * a list. The static methods turn such a list into TextNote elements in a family view, choosing or
 * making a text type named after each note's size in millimetres. The smart variant also adds a
 * Yes/No visibility family parameter for each note and binds the note's visibility to it. The
 * update methods open a label family (and, in one case, the family nested in it) from a project
 * document, add the notes there, and load the edited families back into the project.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Welvidor.SymbolUtils.Creation;
using Welvidor.RevitAPI.Element;

using Welvidor.SymbolUtils.Utility;

using Welvidor.RevitCommonUtils;

namespace Welvidor.SymbolUtils.Geometry
{
    /// <summary>
    /// Holds the list that the newTextNote overloads fill; the static creation methods keep no
    /// state and receive that list through textNoteDataList.
    /// </summary>
    class CText2D
    {
        private Document m_familyDocument;
        /// <summary>
        /// Collected note data, in the order of the newTextNote calls; within this class entries
        /// are only ever appended.
        /// </summary>
        private List<TextNoteCreationData> m_textNoteList;
        private List<ModelTextCreationData> m_modelTextList;

        public CText2D()
        {
            m_textNoteList = new List<TextNoteCreationData>();
        }

        /// <summary>
        /// 2012/07/13 プロパティ追加
        /// </summary>
        public List<TextNoteCreationData> textNoteDataList
        {
            get
            {
                // Returns the list itself rather than a copy, so a caller that adds or removes
                // items changes what later newTextNote calls extend.
                List<TextNoteCreationData> retList = m_textNoteList;
                return (retList);
            }
        }

        /// <summary>
        /// 文字データを生成する(文字のアライメントを指定できる)
        /// </summary>
        /// <param name="text">作成する文字列</param>
        /// <param name="height">文字のサイズ(mm)</param>
        /// <param name="position">文字列の挿入座標(mm)</param>
        /// <param name="directionX">文字列の挿入時のx軸方向ベクトル</param>
        /// <param name="directionY">文字列の挿入時のｙ軸方向ベクトル</param>
        /// <param name="textAlignFlag">文字列のアライメントを指定</param>
        /// <returns>生成結果 成功時:true 失敗時:false</returns>
        public bool newTextNote(string text, double height, XYZ position, XYZ directionX, XYZ directionY, textAlignmentFlag textAlignFlag)
        {
            double ydiff;
            double xdiff;
            HorizontalTextAlignment horizontalAlign;
            XYZ newPosition = null;
            bool retFlag;
            double heighten;
            TextNoteCreationData textNoteItem = null;
            CUnit units = null;


            //コンストラクタ
            textNoteItem = null;
            units = new CUnit();

            // Any null argument makes the call return false and leaves the list unchanged; height
            // is not range-checked, so zero or negative sizes pass through.
            if ((null != text) && (null != position) && (null != directionX) && (null != directionY))
            {

                // The stored text height is 90% of the requested one, and the vertical offsets
                // below are scaled from this reduced value, e.g. height 10 mm gives heighten 9 mm.
                heighten = 0.9 * height;    //高さ修正用

                xdiff = 0.0;    //横方向修正用
                ydiff = 0.0;    //縦方向修正用
                //textAlignFlag値によって座標補正と文字列アライメントを決定
                switch (textAlignFlag)
                {
                    // Only the first word of the flag chooses the horizontal alignment here:
                    // Bottom flags give Left, Middle flags and Full give Center, Top flags give
                    // Right, and any other value gives Center; xdiff stays 0 in every branch.
                    case textAlignmentFlag.BottomLeft:         //0
                    case textAlignmentFlag.BottomCenter:       //4
                    case textAlignmentFlag.BottomRight:        //8
                    case textAlignmentFlag.BottomFull:         //16
                        {
                            horizontalAlign = HorizontalTextAlignment.Left;
                            break;
                        }
                    case textAlignmentFlag.MiddleLeft:         //1
                    case textAlignmentFlag.MiddleCenter:       //5
                    case textAlignmentFlag.MiddleRight:        //9
                    case textAlignmentFlag.MiddleFull:         //17
                    case textAlignmentFlag.Full:               //32
                        {
                            xdiff = 0.0;
                            horizontalAlign = HorizontalTextAlignment.Center;
                            break;
                        }
                    case textAlignmentFlag.TopLeft:            //2
                    case textAlignmentFlag.TopCenter:          //6
                    case textAlignmentFlag.TopRight:           //10
                    case textAlignmentFlag.TopFull:            //18
                        {
                            horizontalAlign = HorizontalTextAlignment.Right;
                            break;
                        }
                    default:
                        {
                            horizontalAlign = HorizontalTextAlignment.Center;
                            xdiff = 0.0;
                            break;
                        }
                }

                switch (textAlignFlag)
                {
                    // The second word of the flag chooses the shift along directionY as a multiple
                    // of heighten: Left 1.25, Center 1.5, Right and Full 0.75, the Full column and
                    // unknown values 0.25. With height 10 mm and MiddleCenter, heighten is 9 and
                    // ydiff is 13.5 mm.
                    case textAlignmentFlag.BottomLeft:         //0
                    case textAlignmentFlag.MiddleLeft:         //1
                    case textAlignmentFlag.TopLeft:            //2
                        {
                            ydiff = 1.25 * heighten;
                            break;
                        }
                    case textAlignmentFlag.BottomCenter:       //4
                    case textAlignmentFlag.MiddleCenter:       //5
                    case textAlignmentFlag.TopCenter:          //6
                        {
                            ydiff = 1.5 * heighten;
                            break;
                        }
                    case textAlignmentFlag.BottomRight:        //8
                    case textAlignmentFlag.MiddleRight:        //9
                    case textAlignmentFlag.TopRight:           //10
                    case textAlignmentFlag.Full:               //32
                        {
                            ydiff = 0.75 * heighten;
                            break;
                        }
                    case textAlignmentFlag.BottomFull:         //16
                    case textAlignmentFlag.MiddleFull:         //17
                    case textAlignmentFlag.TopFull:            //18
                    default:
                        {
                            ydiff = 0.25 * heighten;
                            break;
                        }
                }

                //修正座標を計算
                newPosition = position.Add(directionX.Multiply(xdiff));
                // The shift is applied in millimetres before conversion to feet, so the point
                // moves exactly ydiff only when directionY has unit length; a vector of length 2
                // would move it twice as far. Position and height are then converted through
                // CUnit, while the direction vectors are stored as given.
                newPosition = newPosition.Add(directionY.Multiply(ydiff));

                //テキスト作成情報をリストに追加
                textNoteItem = new TextNoteCreationData(CUnit.mmTofeetXYZ(newPosition), directionX, directionY,
                    CUnit.mmTofeet(heighten), horizontalAlign, text);
                if (null != textNoteItem)
                {
                    // Appending here is what makes the note reachable through textNoteDataList and
                    // so through createTextNotes or createSmartTextNotes.
                    m_textNoteList.Add(textNoteItem);
                    retFlag = true;
                }
                else
                {
                    retFlag = false;
                }
            }
            else
            {
                retFlag = false;
            }

            // True means one entry was appended; false means nothing was added.
            return (retFlag);
        }
        /// <summary>
        /// 文字データを生成する(水平アライメントは中央)
        /// </summary>
        /// <param name="text">作成する文字列</param>
        /// <param name="height">文字のサイズ(mm)</param>
        /// <param name="position">文字列の挿入座標(mm)</param>
        /// <param name="directionX">文字列の挿入時のx軸方向ベクトル</param>
        /// <param name="directionY">文字列の挿入時のｙ軸方向ベクトル</param>
        /// <returns>生成結果 成功時:true 失敗時:false</returns>
        public bool newTextNote(string text, double height, XYZ position, XYZ directionX, XYZ directionY)
        {
            bool retFlag;
            TextNoteCreationData textNoteItem = null;
            CUnit units = null;


            //コンストラクタ
            textNoteItem = null;
            units = new CUnit();

            // Unlike the aligned overload, this keeps the full height and moves the insertion
            // point along the global Y axis instead of along directionY, by four fifths of the
            // height: height 5 mm at Y = 100 gives Y = 104 mm before conversion to feet. The
            // alignment is always Center.
            if ((null != text) && (null != position) && (null != directionX) && (null != directionY))
            {
                textNoteItem = new TextNoteCreationData(CUnit.mmTofeetXYZ(new XYZ(position.X, position.Y + 4.0 * height / 5.0, position.Z)),
                    directionX, directionY, CUnit.mmTofeet(height), HorizontalTextAlignment.Center,
                    text);
                if (null != textNoteItem)
                {
                    m_textNoteList.Add(textNoteItem);
                    retFlag = true;
                }
                else
                {
                    retFlag = false;
                }
            }
            else
            {
                retFlag = false;
            }

            return (retFlag);
        }

        /// <summary>
        /// TextNoteデータリストから実際の2DTextNoteを作成する
        /// </summary>
        /// <param name="familyDocument">作成対象のファミリドキュメント</param>
        /// <param name="textNoteDataList">作成対象のTextNoteのデータ</param>
        /// <returns>生成結果 成功時:true 失敗時:false</returns>
        public static bool createTextNotes(Document familyDocument, List<TextNoteCreationData> textNoteDataList, View view)
        {
            TextNoteType textNoteType = null;
            TextNoteCreationData textItem;
            bool retFlag;
            TextNoteOptions textOption;
            TextNote textNote;
            short typeIndex;
            List<ElementType> textNoteTypes;
            string txtTypeString;
            Element textNoteTypeElem;
            ElementId defaultTextTypeId = null;

            textNoteTypeElem = null;
            textItem = null;
            textOption = null;
            txtTypeString = null;
            textNoteTypes = null;
            textNote = null;
            textNoteType = null;

            // Any null argument or an empty list returns false before the document is touched. No
            // transaction is started here, so the caller must have one open on familyDocument for
            // the renames, duplicates and creations below.
            if (null == view)
            {
                retFlag = false;
            }
            else if (null == familyDocument)
            {
                retFlag = false;
            }
            else if (null == textNoteDataList)
            {
                retFlag = false;
            }
            else if (textNoteDataList.Count < 1)
            {
                retFlag = false;
            }
            else
            {
                //Textのシンボルを取得(textNoteTypeがnullの場合に選択)
                defaultTextTypeId = familyDocument.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);
                // Every text type is derived from the document's default text type. Its element is
                // fetched only for a valid id, and without it nothing is created and false is
                // returned.
                if (ElementId.InvalidElementId != defaultTextTypeId)
                {
                    textNoteTypeElem = familyDocument.GetElement(defaultTextTypeId);
                }

                if (null == textNoteTypeElem)
                {
                    retFlag = false;
                }
                else
                {
                    textNoteType = (TextNoteType)textNoteTypeElem;

                    // typeIndex counts processed notes from 1. Only the first note renames the
                    // default type; every later note reuses or duplicates a type by name.
                    typeIndex = 1;
                    //TextNoteを作成
                    if ((textNoteDataList.Count > 0) && (null != view))
                    {
                        foreach (TextNoteCreationData textData in textNoteDataList)
                        {
                            textOption = null;

                            //TextNoteTypeに設定するサイズを取得
                            if (null != textNoteType)
                            {
                                // textSize is held in feet, so multiplying by 304.8 gives
                                // millimetres, rounded to one decimal: 0.0082021 ft becomes 2.5
                                // and the type name becomes "standard - 2.5 mm".
                                double value = System.Math.Round(textData.textSize * 304.8, 1);

                                //ファミリの一番最初のタイプ(初期タイプ)だけはリネームで対応する
                                if(1 == typeIndex)
                                {
                                    // Renaming changes the default type itself, so existing text
                                    // of that type takes the new name, and a later note of the
                                    // same size finds this type by name.
                                    textNoteType.Name = "standard - " + value + " mm";
                                }
                                else
                                {
                                    //2番目移行は別のタイプを作成
                                    txtTypeString = "standard - " + value + " mm";
                                    // When the lookup returns elements, the first one is used, so
                                    // notes of equal size share a type instead of being duplicated
                                    // again.
                                    textNoteTypes = ElementIter.ElementTypes(familyDocument, typeof(TextElementType),
                                        txtTypeString);

                                    //すでに存在する場合は、それを選択する
                                    if (0 < textNoteTypes.Count)
                                    {
                                        textNoteType = (TextNoteType)textNoteTypes[0];
                                    }
                                    //もし存在しなければ、指定したサイズで作成する
                                    else
                                    {
                                        // Duplicate copies whichever type the previous note used,
                                        // so settings not overwritten below are inherited from it.
                                        textNoteType = (TextNoteType)textNoteType.Duplicate(txtTypeString);
                                    }
                                }

                                // The size is written in feet, the unit the TEXT_SIZE parameter
                                // takes. Width scale 1 and leader offset 0 are forced on every
                                // pass, including on reused types.
                                textNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(textData.textSize);
                                textNoteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(1);
                                textNoteType.get_Parameter(BuiltInParameter.LEADER_OFFSET_SHEET).Set(0.0);//2012/09/08 Add
                                textOption = new TextNoteOptions();
                                textOption.TypeId = textNoteType.Id;
                                textOption.HorizontalAlignment = textData.textAlign;
                                // The rotation is the angle from the global X axis to baseVec
                                // measured about Z, in radians from 0 up to 2π; a baseVec of
                                // (0,1,0) gives π/2.
                                double interAngle = XYZ.BasisX.AngleOnPlaneTo(textData.baseVec, XYZ.BasisZ);
                                textOption.Rotation = interAngle;

                                typeIndex += 1;
                            }

                            //0.1は、漢字の幅を考慮して、0.9より取った
                            double textLength = 1.1 * textData.textSize * textData.text.Length;

                            //作成
                            textNote = TextNote.Create(familyDocument, view.Id, textData.origin, textData.text, textOption);
                            if (null != textNote)
                            {
                                textNote.get_Parameter(BuiltInParameter.TEXT_IN_ELEMENT_VISIBILITY).Set(0);//2012/09/08 Add(0:不要な場合)
                                retFlag = true;

                                // Width comes from the estimate 1.1 × size × character count: 5
                                // characters at 0.01 ft give 0.055 ft. The count is string.Length,
                                // so each full-width character counts as one.
                                textNote.Width = textLength; //2012/06/15 Add 2年QPD対策
                            }
                        }
                    }
                    // The result is set to true here regardless of how many notes were created;
                    // false comes only from the checks above.
                    retFlag = true;
                }
            }
            return (retFlag);
        }

        /// <summary>
        /// TextNoteデータリストから実際のスマートな2DTextNoteを作成する
        /// </summary>
        /// <param name="familyDocument">作成対象のファミリドキュメント</param>
        /// <param name="textNoteDataList">作成対象のTextNoteのデータ</param>
        /// <returns>生成結果 成功時:true 失敗時:false</returns>
        public static bool createSmartTextNotes(Document familyDocument,
            List<TextNoteCreationData> textNoteDataList, View view, ref List<string> isVisibleParamList,
            bool isVibleParamIsInstance)
        {
            bool retFlag;
            TextNoteCreationData textItem;
            TextNoteType textNoteType = null;
            bool commitFlag = false;
            TextNoteOptions textOption;
            string pushString;
            TextNote textNote;
            int index;
            Autodesk.Revit.DB.FamilyParameter fp;
            CTransaction transF2 = null;
            short typeIndex;
            XYZ textPoint;
            List<ElementType> textNoteTypes;
            string txtTypeString;
            ElementId defaultTextTypeId = null;
            Element targetElem;
            CTransaction transaction;

            targetElem = null;
            textItem = null;
            textOption = null;
            txtTypeString = null;
            textNoteTypes = null;
            textNote = null;
            textNoteType = null;
            textPoint = null;
            fp = null;
            Parameter converParam = null;
            // All changes are made inside one CTransaction, which is started only for generic
            // annotation families and committed after the loop.
            using (transaction = new CTransaction(familyDocument, "Family Document 03"))
            {
                transF2 = transaction;
                // The ref list is replaced, so anything the caller passed in is discarded. On
                // return it holds the names of the visibility parameters added here, which
                // updateSmartTextSymbol re-adds in the outer family.
                isVisibleParamList = new List<string>();
                retFlag = true;
                // Only generic annotation families are processed; any other category returns false
                // without starting the transaction or creating anything.
                if (familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue == ((int)BuiltInCategory.OST_GenericAnnotation))
                {
                    transF2.start();
                    textNoteType = null;
                    // Unlike createTextNotes, invalid input is logged through
                    // StaticUtils.traceError and then thrown as System.ArgumentException instead
                    // of returning false.
                    if (null == view)
                    {
                        StaticUtils.traceError(familyDocument.Application, "CText2D::createSmartTextNotes/input view is null\n");
                        throw new System.ArgumentException("input view is null");
                    }
                    else if (null == familyDocument)
                    {
                        StaticUtils.traceError(familyDocument.Application, "CText2D::createSmartTextNotes/input familyDocument is null\n");
                        throw new System.ArgumentException("input familyDocument is null");
                    }
                    else if (null == textNoteDataList)
                    {
                        StaticUtils.traceError(familyDocument.Application, "CText2D::createSmartTextNotes/input textNoteDataList is null\n");
                        throw new System.ArgumentException("input textNoteDataList is null");
                    }
                    else if (textNoteDataList.Count < 1)
                    {
                        StaticUtils.traceError(familyDocument.Application, "CText2D::createSmartTextNotes/input textNoteDataList is empty\n");
                        throw new System.ArgumentException("input textNoteDataList is empty");
                    }
                    //Textのシンボルを取得(textNoteTypeがnullの場合に選択)
                    defaultTextTypeId = familyDocument.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);
                    // A missing default text type is also an exception here, where createTextNotes
                    // just returns false.
                    if (ElementId.InvalidElementId != defaultTextTypeId)
                    {
                        targetElem = familyDocument.GetElement(defaultTextTypeId);
                        if (null != targetElem)
                        {
                            textNoteType = (TextNoteType)targetElem;
                        }
                        else
                        {
                            StaticUtils.traceError(familyDocument.Application,
                                "CText2D::createSmartTextNotes/Does not exist defult TextNoteType in this Document\n");
                            throw new System.ArgumentException("Does not exist defult TextNoteType in this Document");
                        }
                    }
                    else
                    {
                        StaticUtils.traceError(familyDocument.Application,
                            "CText2D::createSmartTextNotes/Does not exist defult TextNoteType in this Document\n");
                        throw new System.ArgumentException("Does not exist defult TextNoteType in this Document");
                    }

                    typeIndex = 1;
                    commitFlag = false;

                    //TextNoteを作成
                    foreach (TextNoteCreationData textData in textNoteDataList)
                    {
                        textOption = null;

                        //TextNoteTypeに設定するサイズを取得
                        if (null != textNoteType)
                        {
                            double value = System.Math.Round(textData.textSize * 304.8, 1);

                            //ファミリの一番最初のタイプ(初期タイプ)だけはリネームで対応する
                            if (1 == typeIndex)
                            {
                                textNoteType.Name = "standard - " + value + " mm";
                            }
                            else
                            {
                                //2番目移行は別のタイプを作成
                                txtTypeString = "standard - " + value + " mm";
                                textNoteTypes = ElementIter.ElementTypes(familyDocument, typeof(TextElementType),
                                    txtTypeString);

                                //すでに存在する場合は、それを選択する
                                if (0 < textNoteTypes.Count)
                                {
                                    textNoteType = (TextNoteType)textNoteTypes[0];
                                }
                                //もし存在しなければ、指定したサイズで作成する
                                else
                                {
                                    textNoteType = (TextNoteType)textNoteType.Duplicate(txtTypeString);
                                }
                            }

                            textNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(textData.textSize);
                            textNoteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(1);
                            textNoteType.get_Parameter(BuiltInParameter.LEADER_OFFSET_SHEET).Set(0.0);//2012/09/08 Add
                            // Type naming and reuse follow the same rules as in createTextNotes;
                            // here the font is also forced to Arial Narrow on each type touched.
                            textNoteType.get_Parameter(BuiltInParameter.TEXT_FONT).Set("Arial Narrow");
                            textOption = new TextNoteOptions();
                            textOption.TypeId = textNoteType.Id;
                            textOption.HorizontalAlignment = textData.textAlign;
                            double interAngle = XYZ.BasisX.AngleOnPlaneTo(textData.baseVec, XYZ.BasisZ);
                            textOption.Rotation = interAngle;

                            typeIndex += 1;
                        }

                        //0.1は、漢字の幅を考慮して、0.9より取った
                        //2012/06/15 Change 2年QPD対策
                        double textLength = 1.1 * textData.textSize * textData.text.Length;

                        textPoint = XYZ.Zero;

                        //新しいファミリではOriginが-nanになる
                        if (textData.origin.Subtract(XYZ.Zero).GetLength() < familyDocument.Application.ShortCurveTolerance)
                        {
                            textPoint = CSupport.calculateOriginBySubtract(textData.origin, familyDocument.Application);
                        }

                        //作成
                        textNote = TextNote.Create(familyDocument, view.Id, textPoint, textData.text, textOption);
                        if (null != textNote)
                        {
                            textNote.get_Parameter(BuiltInParameter.TEXT_IN_ELEMENT_VISIBILITY).Set(0);//2012/09/08 Add(0:不要な場合)

                            //可視性パラメータを作成
                            pushString = "IsVisible" + textData.text;
                            // Names are made unique within this call by a counter suffix: two
                            // notes reading "A" give IsVisibleA and IsVisibleA_1. Only names from
                            // this call are checked, not parameters already in the family.
                            index = 0;
                            while (true == isVisibleParamList.Contains(pushString))
                            {
                                index += 1;
                                pushString = "IsVisible" + textData.text + "_" + index;
                            }
                            isVisibleParamList.Add(pushString);

                            // The Yes/No parameter goes into the Visibility group, and
                            // isVibleParamIsInstance makes it an instance or a type parameter.
                            // updateSmartTextSymbol passes false for the nested family;
                            // updateNonRotatableSmartLabelSymbol passes true.
                            fp = familyDocument.FamilyManager.AddParameter(pushString, BuiltInParameterGroup.PG_VISIBILITY,
                                ParameterType.YesNo, isVibleParamIsInstance);
                            commitFlag = true;

                            //2012/06/15 Add 2年QPD対策
                            textNote.Width = textLength;

                            //作成したファミリパラメータをTextNoteに割り当てる
                            if (null != fp)
                            {
                                // Binding IS_VISIBLE_PARAM to the new parameter lets the family
                                // parameter decide whether this note shows. Setting it to 0 (No)
                                // hides the note in the current family type until the value is
                                // switched on.
                                converParam = textNote.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM);
                                familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(converParam, fp);
                                familyDocument.FamilyManager.Set(fp, 0);
                                // retFlag starts true and can only drop to false, so one note
                                // without a parameter or one failed creation makes the whole call
                                // return false while the remaining notes are still processed.
                                retFlag = retFlag & true;
                            }
                            else
                            {
                                retFlag = false;
                            }
                        }
                        else
                        {
                            retFlag = false;
                        }
                    }

                    // The commit happens even if some notes failed, so partial results stay in the
                    // family.
                    transF2.commit();
                }
                else
                {
                    retFlag = false;
                }
            }
            return (retFlag);
        }
        
        /// <summary>
        /// 指定したラベル情報に基づき、ラベルシンボルを更新する
        /// </summary>
        /// <param name="lData">変更するラベルの情報</param>
        /// <param name="textNoteDataList">作成する文言のリスト</param>
        /// <param name="document">文言の変更を行うラベルを含んだプロジェクトドキュメント</param>
        /// <returns>処理結果 成功時:True, 失敗時:False</returns>
        public static bool updateSmartTextSymbol(CLabelData lData, List<TextNoteCreationData> textNoteDataList, Document document)
        {
            Document loadDoc = null;
            Document tmpDoc = null;
            CTransaction transF1;
            CTransaction transF2;
            Family tmpFamily = null;
            Family family = null;
            View view;
            List<Element> elemList;
            FamilySymbol symbol;
            FamilyInstance loadInstance;
            List<Element> instList;
            FamilyInstance lFinst = null;
            FamilyParameter convertF;
            Parameter convertP;
            ArgumentException e;
            List<string> isVisibleParamList = null;
            // Each label instance is handled on its own: its family is opened for editing, the
            // first family instance inside it is treated as the nested text family, notes and
            // visibility parameters are added there, and both levels are loaded back. A continue
            // moves on to the next label, and the method still returns true after labels were
            // skipped.
            foreach (ElementId eId in lData.labelElemIds)
            {
                // A fresh name list for each label, filled by createSmartTextNotes and read when
                // the outer parameters are added.
                isVisibleParamList = new List<string>();
                lFinst = document.GetElement(eId) as FamilyInstance;
                if (null != lFinst)
                {
                    loadDoc = null;

                    try
                    {
                        loadDoc = document.EditFamily(lFinst.Symbol.Family);
                        if (null == loadDoc)
                        {
                            continue;
                        }
                        instList = CElementIter.findElements(loadDoc, typeof(FamilyInstance));
                        if (0 < instList.Count)
                        {
                            // Only the first family instance found is edited; any other nested
                            // instances are left unchanged.
                            loadInstance = instList[0] as FamilyInstance;

                            tmpFamily = null;
                            symbol = null;

                            if (null != loadInstance)
                            {
                                tmpDoc = loadDoc.EditFamily(loadInstance.Symbol.Family);
                                if (null == tmpDoc)
                                {
                                    continue;
                                }

                                // The first element found in the sheet category of the nested
                                // family is cast to View and used for the notes.
                                elemList = CElementIter.findElementInstances(tmpDoc, BuiltInCategory.OST_Sheets);
                                if (0 < elemList.Count)
                                {
                                    view = (View)elemList[0];
                                    if (null != view)
                                    {
                                        try
                                        {
                                            // false makes type parameters in the nested family;
                                            // the outer family then drives them through instance
                                            // parameters of the same names.
                                            if (false == createSmartTextNotes(tmpDoc, textNoteDataList, view, ref isVisibleParamList, false))
                                            {
                                                continue;
                                            }
                                        }
                                        catch (ArgumentException exp)
                                        {
                                            // This handler closes both open family documents
                                            // without saving before returning false, which stops
                                            // processing of the remaining labels.
                                            e = exp;
                                            StaticUtils.traceError(document.Application,
                                                "CText2D::updateSmartTextSymbol/ArgumentException caught in symbol converstion  in Text notes\n" + e);

                                            if (null != tmpDoc)
                                            {
                                                tmpDoc.Close(false);
                                            }
                                            tmpDoc = null;

                                            if (null != loadDoc)
                                            {
                                                loadDoc.Close(false);
                                            }
                                            loadDoc = null;

                                            return false;
                                        }
                                    }
                                }

                                // Loads the edited nested family back into the outer family;
                                // tmpDoc is passed by ref, so loadFamily can replace it.
                                tmpFamily = CSupport.loadFamily(ref tmpDoc, loadDoc);
                                if (null == tmpFamily)
                                {
                                    continue;
                                }

                                // When the family has several types, the last non-null symbol
                                // enumerated is the one kept.
                                foreach (FamilySymbol tmpSymbol in tmpFamily.Symbols())
                                {
                                    if (null != tmpSymbol)
                                    {
                                        symbol = tmpSymbol;
                                    }
                                }
                            }

                            using (transF1 = new CTransaction(loadDoc, "Family Document 03"))
                            {
                                transF1.start();
                                tmpFamily.Name = tmpFamily.Name;
                                // For each visibility name, an instance Yes/No parameter is added
                                // to the outer family, bound to the same-named parameter looked up
                                // on the nested symbol, and set to 0. Each text therefore stays
                                // hidden until the label instance's parameter is switched on in
                                // the project.
                                foreach (string paramName in isVisibleParamList)
                                {
                                    convertF = loadDoc.FamilyManager.AddParameter(
                                        paramName,
                                        BuiltInParameterGroup.PG_VISIBILITY,
                                        ParameterType.YesNo,
                                        true);

                                    convertP = symbol.LookupParameter(paramName);
                                    loadDoc.FamilyManager.AssociateElementParameterToFamilyParameter(convertP, convertF);
                                    loadDoc.FamilyManager.Set(convertF, 0);
                                }
                                transF1.commit();
                            }
                        }

                        // Loads the outer family into the project; when instList is empty, the
                        // family is reloaded without any change to nested text.
                        family = CSupport.loadFamily(ref loadDoc, document);
                        if (null == family)
                        {
                            continue;
                        }

                        using (transF2 = new CTransaction(document, "Family Document 03"))
                        {
                            transF2.start();
                            family.Name = family.Name;
                            transF2.commit();
                        }
                    }
                    catch (ArgumentException ae)
                    {
                        // These handlers close the outer family document without saving and return
                        // false, so the remaining labels are not processed.
                        StaticUtils.traceError(document.Application,
                            "CText2D::updateSmartTextSymbol/ArgumentException caught in symbol converstion  in Text notes\n" + ae);

                        if (null != loadDoc)
                        {
                            loadDoc.Close(false);
                        }
                        loadDoc = null;

                        return false;
                    }
                    catch (InvalidOperationException exception)
                    {
                        StaticUtils.traceError(document.Application,
                            "CText2D::updateSmartTextSymbol/InvalidOperationException caught in symbol converstion  in Text notes\n" + exception);

                        if (null != loadDoc)
                        {
                            loadDoc.Close(false);
                        }
                        loadDoc = null;

                        return false;
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// 新規ラベルを作成する(角度が指定できないラベル用。Textをスマートにする場合)
        /// </summary>
        /// <param name="lData">ラベルデータ</param>
        /// <param name="textNoteDataList">TextNote化のリスト</param>
        /// <param name="document">プロジェクトドキュメント</param>
        /// <returns>生成結果 成功時:true 失敗時:false</returns>
        public static bool updateNonRotatableSmartLabelSymbol(CLabelData lData, List<TextNoteCreationData> textNoteDataList, Document document)
        {
            Document loadDoc = null;
            CTransaction tDoc;
            Family family = null;
            View view;
            List<Element> elemList;
            FamilyInstance lFinst = null;
            List<string> isVisibleParamList = null;
            // Single-level variant: notes and instance visibility parameters go straight into the
            // label family, which is then loaded back into the project.
            foreach (ElementId eId in lData.labelElemIds)
            {
                // null is acceptable here because createSmartTextNotes replaces the ref list with
                // a new one.
                isVisibleParamList = null;
                lFinst = document.GetElement(eId) as FamilyInstance;
                if (null != lFinst)
                {
                    // EditFamily is called outside the try, so any exception it throws skips the
                    // handlers below and reaches the caller.
                    loadDoc = document.EditFamily(lFinst.Symbol.Family);

                    try
                    {
                        elemList = CElementIter.findElementInstances(loadDoc, BuiltInCategory.OST_Sheets);
                        if (0 < elemList.Count)
                        {
                            view = (View)elemList[0];
                            if (null != view)
                            {
                                // true makes the visibility parameters instance parameters, so
                                // each placed label can show or hide its texts independently.
                                if (false == createSmartTextNotes(loadDoc, textNoteDataList, view, ref isVisibleParamList, true))
                                {
                                    continue;
                                }
                            }
                        }

                        family = CSupport.loadFamily(ref loadDoc, document);
                        if (null == family)
                        {
                            continue;
                        }

                        using (tDoc = new CTransaction(document, "Family Document 03"))
                        {
                            tDoc.start();
                            family.Name = family.Name;
                            tDoc.commit();
                        }
                    }
                    catch (ArgumentException ae)
                    {
                        StaticUtils.traceError(document.Application,
                            "CText2D::updateSmartTextSymbol/ArgumentException caught in symbol converstion  in Text notes\n" + ae);

                        if (null != loadDoc)
                        {
                            loadDoc.Close(false);
                        }
                        loadDoc = null;

                        return false;
                    }
                    catch (InvalidOperationException exception)
                    {
                        StaticUtils.traceError(document.Application,
                            "CText2D::updateSmartTextSymbol/InvalidOperationException caught in symbol converstion  in Text notes\n" + exception);

                        if (null != loadDoc)
                        {
                            loadDoc.Close(false);
                        }
                        loadDoc = null;

                        return false;
                    }
                }
            }

            // Reached after every label id has been visited, including labels that were skipped by
            // a continue.
            return true;
        }
    }
}
