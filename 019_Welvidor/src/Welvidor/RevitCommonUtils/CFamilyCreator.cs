/*
 * Builds and fills Revit family documents: it puts 2D symbol families into a 3D family document,
 * nests an operating-area family together with its parameter set, and finds the sketch plane used
 * as that family's host. The constructors record the application, an optional project document, a
 * template folder and an optional CQbase pointer, and set the version string and detail flag to
 * fixed starting values. The static helpers chain together: the CMcSymbolModel overload of
 * placeSymbolTo3DRFA creates or reuses a family and then calls the FamilySymbol overload to place
 * it. placeOprTo3DRFA calls addOPRParams, changeWorkPlaneParameter and getHostedElement, and each
 * placing method makes its model changes inside its own Transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DataTable = System.Data.DataTable;
using DataRow = System.Data.DataRow;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using View = Autodesk.Revit.DB.View;
using ioFile = System.IO.File;
using Welvidor.RevitAPI;
using Welvidor.RevitAPI.Element;
using Welvidor.SymbolUtils;

namespace Welvidor.RevitCommonUtils
{
public partial class CFamilyCreator : IDisposable
    {
        private Autodesk.Revit.ApplicationServices.Application m_app;
        private Document m_project;
        private string m_templateFolder;
        /// <summary>
        /// Set only by the constructors that take a CQbase pointer; every other constructor leaves
        /// it at its default of null.
        /// </summary>
        private unsafe CQbase* m_qb;
        private CProductFamily m_productFamily;
        /// <summary>
        /// Assigned only by the first constructor, which sets it to null; the other constructors
        /// never touch it.
        /// </summary>
        private List<CProductFamily> m_productFamilies;
        private unsafe HWND__* m_hwnd;
        private bool m_isPartiallyQbData;
        private string m_appVersionNumber;

        /// <summary>
        /// Creates an instance with no project document and no CQbase pointer, so m_project stays
        /// null and m_isPartiallyQbData stays false.
        /// </summary>
        public unsafe CFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, string templateFolder)
        {
            m_app = application;
            m_templateFolder = templateFolder;
            m_qb = null;
            m_productFamily = null;
            m_productFamilies = null;
            m_hwnd = Module1.GetActiveWindow();
            m_appVersionNumber = "2019.0";
            generateHighDetailModels = false;
        }


        /// <summary>
        /// The only constructor that takes the partial-data flag; the other constructors with a
        /// project document set that flag to false.
        /// </summary>
        public unsafe CFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, Document project, string templateFolder, CQbase* qb, bool isPartiallyQbData)
        {
            m_app = application;
            m_project = project;
            m_templateFolder = templateFolder;
            m_qb = qb;
            m_productFamily = null;
            m_hwnd = Module1.GetActiveWindow();
            m_isPartiallyQbData = isPartiallyQbData;
            m_appVersionNumber = "2019.0";
            generateHighDetailModels = false;
        }

      /// <summary>
      /// m_qb is not assigned here, so it keeps its default of null.
      /// </summary>
      public unsafe CFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, Document project, string templateFolder)
      {
         m_app = application;
         m_project = project;
         m_templateFolder = templateFolder;
         m_productFamily = null;
         m_hwnd = Module1.GetActiveWindow();
         m_isPartiallyQbData = false;
         m_appVersionNumber = "2019.0";
         generateHighDetailModels = false;
      }

      public unsafe CFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, Document project, string templateFolder, CQbase* qb)
        {
            m_app = application;
            m_project = project;
            m_templateFolder = templateFolder;
            m_qb = qb;
            m_productFamily = null;
            m_hwnd = Module1.GetActiveWindow();
            m_isPartiallyQbData = false;
            m_appVersionNumber = "2019.0";
            generateHighDetailModels = false;
        }

  

        /// <summary>
        /// Every constructor sets this to "2019.0"; callers may overwrite it afterwards.
        /// </summary>
        public string appVersionNumber
        {
            get { return this.m_appVersionNumber; }
            set { this.m_appVersionNumber = value; }
        }

        public bool generateHighDetailModels { get; set; }
        
        /// <summary>
        /// Returns the fixed value 2 on every call.
        /// </summary>
        public static int familyConversionFormat()
        {
            int familyConversionFormat = 2;
            return familyConversionFormat;
        }

        /// <summary>
        /// Returns the same fixed code string on every call.
        /// </summary>
        public static string excludeAppCode()
        {
            string excludeAppCode = "MRV180";
            return excludeAppCode;
        }

      #region mcs

        /// <summary>
        /// Places one instance of familySymbol at symbolOrigin in rfa3DDoc and turns it toward
        /// symbolDirection, returning true on success. Generic annotation and detail component
        /// symbols need a view that StaticUtils.isValidViewForInstance accepts, while generic
        /// models can be placed with a null view. Any other category returns false.
        /// </summary>
        public static bool placeSymbolTo3DRFA(ref Document rfa3DDoc, FamilySymbol familySymbol, XYZ symbolOrigin, XYZ symbolDirection, ref FamilyInstance symbolInstance, View view)
        {
            Transaction sub = null;
            AnnotationSymbolType annType = null;
            double angle;
            double angle_2nd;
            // Rejects view-dependent categories before any transaction is opened, so a missing or
            // unsuitable view changes nothing in the document.
            if ((((Element)familySymbol).Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericAnnotation
                || ((Element)familySymbol).Category.Id.IntegerValue == (int)BuiltInCategory.OST_DetailComponents)
               && (view == null || !StaticUtils.isValidViewForInstance(view, (BuiltInCategory)((Element)familySymbol).Category.Id.IntegerValue)))
                return false;
            // sub and transaction refer to the same Transaction object, so Start on one and Commit
            // on the other act on a single transaction.
            using (Transaction transaction = sub = new Transaction(rfa3DDoc, "place2DInstance"))
            {
                sub.Start();
                annType = null;
                switch (((Element)familySymbol).Category.Id.IntegerValue)
                {
                   case (int)BuiltInCategory.OST_DetailComponents:
                      // Detail components are placed on the view's sketch plane, so this branch
                      // needs view.SketchPlane to be set.
                      symbolInstance = ((Document)rfa3DDoc).NewFamilyInstance(symbolOrigin, familySymbol, (Element)view.SketchPlane, StructuralType.NonStructural);
                        break;
                    case (int)BuiltInCategory.OST_GenericModel:
                        symbolInstance = ((Document)rfa3DDoc).NewFamilyInstance(symbolOrigin, familySymbol, StructuralType.NonStructural);
                        break;
                    case (int)BuiltInCategory.OST_GenericAnnotation:
                        annType = (AnnotationSymbolType)familySymbol;
                        symbolInstance = ((Document)rfa3DDoc).NewFamilyInstance(symbolOrigin, (FamilySymbol)annType, view);
                        break;
                    default:
                        // Returning here leaves the started transaction uncommitted when the using
                        // block disposes it.
                        return false;
                }
                // The cross product of two unit vectors has length near zero only when they are
                // parallel, so this branch runs for a sketch plane whose normal is ±Z (a
                // horizontal plane) and turns the instance about a vertical axis through
                // symbolOrigin. For example, symbolDirection (0,1,0) gives an angle of π/2
                // measured from +X, and (0,-1,0) gives 3π/2.
                if (view != null && view.SketchPlane != null && ((Plane)view.SketchPlane.GetPlane()).Normal.CrossProduct(XYZ.BasisZ).GetLength() < 1E-05)
                {
                    angle = XYZ.BasisX.AngleOnPlaneTo(symbolDirection, XYZ.BasisZ);
                    // A zero angle means the direction is already +X, so the rotation call is
                    // skipped.
                    if (angle != 0.0)
                        ElementTransformUtils.RotateElement((Document)rfa3DDoc, ((Element)symbolInstance).Id, Line.CreateBound(symbolOrigin, symbolOrigin.Add(XYZ.BasisZ.Multiply(1.0))), angle);
                }
                else if (view != null && view.SketchPlane != null && ((Plane)view.SketchPlane.GetPlane()).Normal.CrossProduct(XYZ.BasisY).GetLength() < 1E-05)
                {
                    angle_2nd = XYZ.BasisX.AngleOnPlaneTo(symbolDirection, XYZ.BasisY);
                    if (angle_2nd != 0.0)
                        ElementTransformUtils.RotateElement((Document)rfa3DDoc, ((Element)symbolInstance).Id, Line.CreateBound(symbolOrigin, symbolOrigin.Add(XYZ.BasisY.Multiply(1.0))), angle_2nd);
                }
                transaction.Commit();
                return true;
            }
        }

      /// <summary>
      /// Makes a 2D family from mcsSymbol, or reuses an already loaded family with the same name,
      /// then places one of its types through the FamilySymbol overload. A newly created family
      /// must hold exactly one type, and that type is renamed to the symbol name. For a family that
      /// already exists, a type whose name ends in "_2nd" is used, and it is first created by
      /// duplicating the existing type if it is not there yet.
      /// </summary>
      public static unsafe bool placeSymbolTo3DRFA(ref Document rfa3DDoc, CMcSymbolModel* mcsSymbol,
         string mrvContentFolder, XYZ symbolOrigin, XYZ symbolDirection, ref FamilyInstance symbolInstance, View view)
      {
         Transaction transaction;
         Family mcsFamily = null;
         FamilySymbol symbol2D;
         AutomaticFamilyLoadOptions loadOptions;
         Document rfaTempDoc;
         string mcsName;
         Exception error = null;
         string symbolTemplateFile;
         bool isAlreadyExistingFamily;
         symbol2D = null;
         List<FamilySymbol> familySymbols;
         CSymbolParser symbolParser = null;

         // If TEMPLATE path does not contain FamilyTemplates appends it
         symbolTemplateFile = mrvContentFolder;
         // The search is case-sensitive, so a path holding the word in any other casing still has
         // "\FamilyTemplates" appended. For example, "X" becomes "X\FamilyTemplates".
         if (mrvContentFolder.IndexOf("FamilyTemplates") < 0)
         {
            symbolTemplateFile = mrvContentFolder + "\\FamilyTemplates";
         }

         symbolParser = new CSymbolParser(rfa3DDoc.Application, symbolTemplateType.Annotation, 50.0, false, symbolTemplateFile);

         mcsFamily = null;
         isAlreadyExistingFamily = false;
         mcsName = new string(Module1.getSymbolName(mcsSymbol));
         mcsFamily = CElementIter.findFamily(rfa3DDoc, mcsName);
         rfaTempDoc = null;
         
         // A new family document is built only when rfa3DDoc has no family with this name;
         // otherwise rfaTempDoc stays null and the existing family is reused.
         if (mcsFamily == null)
         {
            rfaTempDoc = symbolParser.createSymbol(mcsSymbol);
         }
         else
            isAlreadyExistingFamily = true;

         loadOptions = new AutomaticFamilyLoadOptions();

         using (Transaction transaction2 = transaction = new Transaction(rfa3DDoc, "place2D"))
         {
            transaction.Start();
            try
            {
               // The transaction is committed right after it starts, so the family load below runs
               // with no transaction open on rfa3DDoc; it is started again afterwards to rename
               // the family and its types.
               transaction.Commit();
               if (mcsFamily == null)
               {
                  try
                  {
                     mcsFamily = rfaTempDoc.LoadFamily(rfa3DDoc, loadOptions);
                  }
                  finally
                  {
                     // The temporary family document is closed without saving even when LoadFamily
                     // throws, so it is never left open.
                     rfaTempDoc.Close(false);
                  }
               }

               transaction.Start();
               mcsFamily.Name = mcsName;
               (loadOptions as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
               error = ex;
               (loadOptions as IDisposable)?.Dispose();
               StaticUtils.traceError(rfa3DDoc.Application, "CFamilyCreator/Load 2D family: " + "\n" + error.ToString());
               MessageBox.Show("Error: loading 2D file.", "BelviLix Notice:", MessageBoxButtons.OK);
               // A failure can happen either before or after the restart, so a rollback is
               // attempted only if the transaction is in the Started state.
               if (transaction.GetStatus() == TransactionStatus.Started)
                  transaction.RollBack();
               return false;
            }

            symbol2D = null;
            familySymbols = new List<FamilySymbol>(mcsFamily.Symbols());
            // Only a family that already existed can carry the extra "_2nd" type, so for a new
            // family the allowed type count is one.
            FamilySymbol secondType = isAlreadyExistingFamily ? familySymbols.FirstOrDefault(s => s.Name.EndsWith("_2nd")) : null;
            // A new family needs exactly one type. An existing family may have two types if one
            // ends in "_2nd", otherwise one. For example, an existing family with types "A" and
            // "A_2nd" passes, but one with "A", "B" and "A_2nd" is rejected. This early return
            // leaves the transaction uncommitted.
            if (familySymbols.Count == default(int) || familySymbols.Count > (secondType != null ? 2 : 1))
            {
               MessageBox.Show("Error: Too few or too many family symbols (2D).", "BelviLix Notice:",
                  MessageBoxButtons.OK);
               return false;
            }

            symbol2D = mcsFamily.LookupSymbol();

            // For an existing family named "A" with only the type "A", this creates and uses
            // "A_2nd"; a later call finds "A_2nd" and places it directly.
            if (isAlreadyExistingFamily == false)
               symbol2D.Name = mcsName;
            else if (secondType != null)
               symbol2D = secondType;
            else 
               symbol2D = symbol2D.Duplicate(symbol2D.Name + "_2nd") as FamilySymbol;

            transaction.Commit();

            // Called after this method's own transaction is committed, because the overload opens
            // a new transaction on the same document.
            return placeSymbolTo3DRFA(ref rfa3DDoc, symbol2D, symbolOrigin, symbolDirection, ref symbolInstance, view);
         }
      }
        #endregion

        #region oprArea
        /// <summary>
        /// Loads the family file at rfaFullPath into familyDocHost, places one instance of it, and
        /// adds the operating-area parameters returned by addOPRParams, then returns familyDocHost.
        /// If the load throws, the host document is closed without saving and null is returned, so
        /// callers must not use their reference after a null result. If loading succeeds but yields
        /// no family, nothing is placed and the empty transaction is still committed.
        /// </summary>
        public static unsafe Document placeOprTo3DRFA(Document familyDocHost, string rfaFullPath, short m_oprType, CFloatArray* oprRadius_mm, CFloatArray* oprAngle_deg, short hostType, BuiltInCategory cat)
        {
            Transaction sub = null;
            XYZ origin = null;
            Family oprFamily2D;
            oprFamily2D = null;
            AutomaticFamilyLoadOptions automaticFamilyLoadOptions = null;
            Exception exception = null;
            FamilySymbol genericSymbol = null;
            FamilySymbol symbol = null;
            FamilyInstance familyInstance = null;
            Element element = null;
            Line rotationAxis = null;
            CParameterManager gcp = null;
            CParameterManager gcp1 = null;
            CFamilyParamDef param = null;
            List<CFamilyParamDef> familyParams = null;
            
            // The parameter definitions are built before the transaction, from three radii
            // (indices 0 to 2) and two angles (indices 0 and 1).
            familyParams = CFamilyCreator.addOPRParams(m_oprType, oprRadius_mm, oprAngle_deg, cat);

            using (Transaction transaction = sub = new Transaction(familyDocHost, "nestRFAs"))
            {
                sub.Start();
                origin = new XYZ(0.0, 0.0, 0.006561679790026247);
                oprFamily2D = null;
                try
                {
                    automaticFamilyLoadOptions = new AutomaticFamilyLoadOptions();
                    familyDocHost.LoadFamily(rfaFullPath, automaticFamilyLoadOptions, out oprFamily2D);
                    (automaticFamilyLoadOptions as IDisposable)?.Dispose();
                }
                catch (Exception ex)
                {
                    exception = ex;
                    // Rolls back before closing the document so that no open transaction remains
                    // on it when it is closed.
                    sub.RollBack();
                    familyDocHost.Close(false);
                    familyDocHost.Application.WriteJournalComment(string.Concat(new
                         object[] { "CFamilyCreator/Load generic to family doc\n", exception.ToString() }), false);
                    return null;
                }

                if (oprFamily2D != null)
                {
                    genericSymbol = null;
                    // Keeps the last non-null type in the enumeration, so a family with several
                    // types has the final one placed.
                    using (List<FamilySymbol>.Enumerator ienumerator1 = oprFamily2D.Symbols().GetEnumerator())
                    {
                        while (ienumerator1.MoveNext())
                        {
                            symbol = ienumerator1.Current;
                            if (symbol != null)
                                genericSymbol = symbol;
                        }
                    }

                    familyInstance = null;
                    if (hostType != 200)
                    {
                        // Any hostType other than 200 gives an unhosted instance at the fixed
                        // origin.
                        familyInstance = familyDocHost.NewFamilyInstance(origin, genericSymbol, StructuralType.NonStructural);
                    }
                    else
                    {
                        // Before placing, it sets the loaded family's work-plane parameters and
                        // then finds the stored sketch plane to host the instance on. The
                        // parameters that store the sketch plane are kept (isDelete is false).
                        CFamilyCreator.changeWorkPlaneParameter(ref oprFamily2D);
                        element = CFamilyCreator.getHostedElement(familyDocHost, false);
                        familyInstance = familyDocHost.NewFamilyInstance(origin, genericSymbol, element, StructuralType.NonStructural);
                        rotationAxis = Line.CreateBound(XYZ.Zero, XYZ.Zero.Add(XYZ.BasisZ.Multiply(2.0)));
                        // Turns the instance a quarter turn (π/2 radians) about the Z axis. The
                        // axis runs through the world origin, and since origin has x and y equal
                        // to zero, it also passes through the placement point.
                        ElementTransformUtils.RotateElement(familyDocHost, familyInstance.Id, rotationAxis, 1.5707963267948966); 
                    }

                    if (familyInstance != null)
                    {
                        CSharedParamId csp = CSharedParamId.ShowUnboundedOperationArea;
                        Parameter parameter;
                        using (CParameterManager parameterManager = (gcp1 = new CParameterManager(familyDocHost)))
                        {
                            // The shared parameter is added to the host family under its own
                            // category and is then linked to the placed instance's built-in
                            // parameter, so setting the family parameter drives that instance
                            // value.
                            FamilyParameter showUnboundedOperationArea = gcp1.addSharedFamilyParameter(csp,
                                (BuiltInCategory)familyDocHost.OwnerFamily.FamilyCategory.Id.IntegerValue, -1);
                            
                            parameter = ((Element)familyInstance).get_Parameter((BuiltInParameter)(-1006205));
                            familyDocHost.FamilyManager.AssociateElementParameterToFamilyParameter(parameter,
                                showUnboundedOperationArea);
                        }
                    }

                    if (genericSymbol != null)
                    {
                        using (CParameterManager parameterManager = gcp = new CParameterManager(familyDocHost))
                        {
                            using (List<CFamilyParamDef>.Enumerator enumerator = familyParams.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    param = enumerator.Current;
                                    // Adds each definition in list order. The byInstance and
                                    // source parameters come before the formula parameters that
                                    // name them.
                                    gcp.addFamilyParameter(param, genericSymbol);
                                }
                            }
                        }
                    }
                }
                transaction.Commit();
                return familyDocHost;
            }
        }
        #endregion

        /// <summary>
        /// Delegates to the overload that takes a CXmlParser, passing null for it.
        /// </summary>
        public bool setSymbolParameters(FamilySymbol symbol)
        {
            bool setSymbolParameters = this.setSymbolParameters(symbol, (CXmlParser)null);
            return setSymbolParameters;
        }

        #region OPRMain functionalities

        /*
         FUNCTION:     changeWorkPlaneParameter(ref Family family)
         DESCRIPTION:  Change work plane parameter for cable tray operating area's hosting 
                       cable tray.
        */

        public static bool changeWorkPlaneParameter(ref Family family)
        {
            // Returns true if at least one of the two built-in parameters exists on the family and
            // was set; the ref argument itself is never reassigned.
            bool changWorkPlane = false;
            Parameter showParam;
            Parameter workPlaneParam = null;
            showParam = null;
            if (family.FamilyCategory.Name != null)
            {
                workPlaneParam = ((Element)family).get_Parameter((BuiltInParameter)(-1012833));
                if (workPlaneParam != null)
                {
                    // One parameter is set to 1 and the other to 0; the two are independent, so
                    // either can be missing without the other being skipped.
                    workPlaneParam.Set(1);
                    changWorkPlane = true;
                }

                showParam = ((Element)family).get_Parameter((BuiltInParameter)(-1012808));
                if (showParam != null)
                {
                    showParam.Set(0);
                    changWorkPlane = true;
                }
            }

            return changWorkPlane;
        }

        /*
         FUNCTION:    getHostedElement(Document familyDoc, bool isDelete)
         DESCRIPTION: Get hosted element, sketch plane, in family document.
        */

        public static Autodesk.Revit.DB.Element getHostedElement(Document _familyDoc, bool isDelete)
        {
            // Finds the sketch plane whose element id and unique id match the values stored,
            // separated by a semicolon, in the current type's "SketchPlaneIDs" family parameter,
            // and returns null when nothing matches. With isDelete set, it also removes
            // "SketchPlaneIDs" and "SketchPlaneIDsNote" from the family.
            FamilyParameter ip;
            string[] splitString;
            string sketchPlaneIds, refId, refUniqueId;
            FilteredElementCollector fec;
            char[] separators;
            string eleId, eleUniqueId;
            IList<Element> elementList;
            ElementClassFilter ecf = null;
            fec = null;
            elementList = null;
            ip = null;
            sketchPlaneIds = null;
            splitString = null;
            ecf = new ElementClassFilter(typeof(SketchPlane));
            fec = new FilteredElementCollector(_familyDoc);
            fec.WherePasses((ElementFilter)ecf);
            elementList = fec.ToElements();
            refId = "";
            refUniqueId = "";
            ip = _familyDoc.FamilyManager.get_Parameter("SketchPlaneIDs");
            FamilyParameter noteParam = _familyDoc.FamilyManager.get_Parameter("SketchPlaneIDsNote");
            // Both parameters must exist; if either is missing, refId and refUniqueId stay empty.
            // Because ElementId.ToString gives the integer value, no element matches and the
            // method returns null.
            if (ip != null && noteParam != null)
            {
                sketchPlaneIds = _familyDoc.FamilyManager.CurrentType.AsString((FamilyParameter)ip);
                separators = new char[1] { ';' };
                // The stored value must contain at least one ';'. Without one, splitString has a
                // single entry and reading index 1 throws. Text after a second ';' is ignored.
                splitString = sketchPlaneIds.Split(separators);
                refId = splitString[0];
                refUniqueId = splitString[1];
                if (isDelete)
                {
                    // The parameters are removed only after their values are read, so the search
                    // below still works during a deleting call.
                    _familyDoc.FamilyManager.RemoveParameter((FamilyParameter)ip);
                    _familyDoc.FamilyManager.RemoveParameter(noteParam);
                }
            }

            foreach (Element element in elementList)
            {
                eleId = element.Id.ToString();
                eleUniqueId = element.UniqueId;
                // Both the id and the unique id must match, so an element that only shares one of
                // them is not returned.
                if (eleId == refId && eleUniqueId == refUniqueId)
                    return element;
            }

            return null;
        }

        #region oprArea
        /// <summary>
        /// Returns 19 parameter definitions for the nested operating-area family: a yes/no
        /// byInstance flag, then five groups of three for the type, the radii r1 to r3, the angle
        /// and the direction. In each group, the "_Tp" entry is bound with false and the plain
        /// entry with true as the second CCategoryBinding argument, and both get the same default.
        /// The entry ending in "_" holds a formula that picks between them using byInstance and is
        /// linked to a parameter name in the nested family.
        /// </summary>
        private static unsafe List<CFamilyParamDef> addOPRParams(short m_oprType, CFloatArray* oprRadius_mm, CFloatArray* oprAngle_deg, BuiltInCategory cat)
        {
            CFamilyParamDef param = null;
            CCategoryBinding catBinding = null;
            List<CFamilyParamDef> familyParams = null;

           familyParams = new List<CFamilyParamDef>();
            param = new CFamilyParamDef("byInstance", ParameterType.YesNo, BuiltInParameterGroup.PG_DATA);
            param.categoryBindings.Add(new CCategoryBinding(cat, true, false, "0", ""));
            familyParams.Add(param);
            param = new CFamilyParamDef("1Circ_2Sect_3Diam_Tp", ParameterType.Integer, BuiltInParameterGroup.PG_DATA);
            catBinding = new CCategoryBinding(cat, false, false, "", "");
            // The integer type code from m_oprType is the default for both the "_Tp" entry and the
            // instance entry, so the two agree until one is edited.
            catBinding.defaultValueInt = m_oprType;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);
            param = new CFamilyParamDef("1Circ_2Sect_3Diam", ParameterType.Integer, BuiltInParameterGroup.PG_DATA);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            catBinding.defaultValueInt = m_oprType;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);
            param = new CFamilyParamDef("1Circ_2Sect_3Diam_", ParameterType.Integer, BuiltInParameterGroup.PG_DATA);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            // The formula refers to byInstance and to the two entries added just before it, so all
            // three names already exist in the list above this one.
            catBinding.formula = "if(byInstance, 1Circ_2Sect_3Diam, 1Circ_2Sect_3Diam_Tp)";
            param.categoryBindings.Add(catBinding);
            param.associatedFamilyParam = new CFamilyParamDef("1C_2S_3D", ParameterType.Integer, BuiltInParameterGroup.PG_DATA);
            familyParams.Add(param);
            // ASSIGN PARAMS
            string par1;
            string par2;
            string par3;
            par1 = "Op_area_r1_Tp";
            par2 = "Op_area_r1";
            par3 = "Op_area_r1_";

            param = new CFamilyParamDef((string)par1, ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, false, false, "", "");
            // Converts millimetres to feet, the unit Revit stores lengths in internally; for
            // example, 500 mm / 304.8 ≈ 1.6404 ft.
            catBinding.defaultValueDouble = Module1.getFloatArrayValue(oprRadius_mm, 0) / 304.8;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);

            param = new CFamilyParamDef((string)par2, ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            catBinding.defaultValueDouble = Module1.getFloatArrayValue(oprRadius_mm, 0) / 304.8;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);

            param = new CFamilyParamDef((string)par3, ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            catBinding.formula = "if(byInstance, Op_area_r1, Op_area_r1_Tp)";
            param.categoryBindings.Add(catBinding);
            param.associatedFamilyParam = new CFamilyParamDef("r1", ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            familyParams.Add(param);

              // ASSIGN
            par1 = "Op_area_r2_Tp";
            par2 = "Op_area_r2";
            par3 = "Op_area_r2_";

            param = new CFamilyParamDef((string)par1, ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, false, false, "", "");
            // Index 1 of the radius array is the second radius; the same value is the default for
            // both the "_Tp" and the instance entry.
            catBinding.defaultValueDouble = Module1.getFloatArrayValue(oprRadius_mm, 1) / 304.8;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);

            param = new CFamilyParamDef((string)par2, ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            catBinding.defaultValueDouble = Module1.getFloatArrayValue(oprRadius_mm, 1) / 304.8;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);

            param = new CFamilyParamDef((string)par3, ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            catBinding.formula = "if(byInstance, Op_area_r2, Op_area_r2_Tp)";
            param.categoryBindings.Add(catBinding);
            param.associatedFamilyParam = new CFamilyParamDef("r2", ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            familyParams.Add(param);

              // ASSIGN
            par1 = "Op_area_r3_Tp";
            par2 = "Op_area_r3";
            par3 = "Op_area_r3_";
            param = new CFamilyParamDef((string)par1, ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, false, false, "", "");
            // Index 2 is the last radius read, so oprRadius_mm is expected to hold at least three
            // values.
            catBinding.defaultValueDouble = Module1.getFloatArrayValue(oprRadius_mm, 2) / 304.8;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);
            param = new CFamilyParamDef((string)par2, ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            catBinding.defaultValueDouble = Module1.getFloatArrayValue(oprRadius_mm, 2) / 304.8;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);
            param = new CFamilyParamDef((string)par3, ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            catBinding.formula = "if(byInstance, Op_area_r3, Op_area_r3_Tp)";
            param.categoryBindings.Add(catBinding);
            param.associatedFamilyParam = new CFamilyParamDef("r3", ParameterType.Length, BuiltInParameterGroup.PG_CONSTRUCTION);
            familyParams.Add(param);

              // ASSIGN
            par1 = "Op_area_ang_Tp";
            par2 = "Op_area_ang";
            par3 = "Op_area_ang_";
            param = new CFamilyParamDef((string)par1, ParameterType.Angle, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, false, false, "", "");
            // Converts degrees to radians for an Angle parameter; for example, 90° × π / 180 ≈
            // 1.5708.
            catBinding.defaultValueDouble = Module1.getFloatArrayValue(oprAngle_deg, 0) * 3.141592653589793 / 180.0;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);
            param = new CFamilyParamDef((string)par2, ParameterType.Angle, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            catBinding.defaultValueDouble = Module1.getFloatArrayValue(oprAngle_deg, 0) * 3.141592653589793 / 180.0;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);
            param = new CFamilyParamDef((string)par3, ParameterType.Angle, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            catBinding.formula = "if(byInstance, Op_area_ang, Op_area_ang_Tp)";
            param.categoryBindings.Add(catBinding);
            param.associatedFamilyParam = new CFamilyParamDef("angle", ParameterType.Angle, BuiltInParameterGroup.PG_CONSTRUCTION);
            familyParams.Add(param);

              // ASSIGN
            par1 = "Op_area_dir_Tp";
            par2 = "Op_area_dir";
            par3 = "Op_area_dir_";
            param = new CFamilyParamDef((string)par1, ParameterType.Angle, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, false, false, "", "");
            // Index 1 is the last angle read, so oprAngle_deg is expected to hold at least two
            // values.
            catBinding.defaultValueDouble = Module1.getFloatArrayValue(oprAngle_deg, 1) * 3.141592653589793 / 180.0;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);
            param = new CFamilyParamDef((string)par2, ParameterType.Angle, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            catBinding.defaultValueDouble = Module1.getFloatArrayValue(oprAngle_deg, 1) * 3.141592653589793 / 180.0;
            param.categoryBindings.Add(catBinding);
            familyParams.Add(param);
            param = new CFamilyParamDef((string)par3, ParameterType.Angle, BuiltInParameterGroup.PG_CONSTRUCTION);
            catBinding = new CCategoryBinding(cat, true, false, "", "");
            catBinding.formula = "if(byInstance, Op_area_dir, Op_area_dir_Tp)";
            param.categoryBindings.Add(catBinding);
            param.associatedFamilyParam = new CFamilyParamDef("direction", ParameterType.Angle, BuiltInParameterGroup.PG_CONSTRUCTION);
            familyParams.Add(param);
            return familyParams;
        }
        #endregion

        #endregion

        #region IDisposable methods

        /// <summary>
        /// Has an empty body, so disposing currently frees nothing.
        /// </summary>
        private void releaseResources()
        {
        }

        /// <summary>
        /// With disposing set to false, it does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                releaseResources();
        }

        /// <summary>
        /// Runs Dispose(true) and then tells the garbage collector that no finaliser needs to run
        /// for this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize((object)this);
        }
        #endregion

    }

}
