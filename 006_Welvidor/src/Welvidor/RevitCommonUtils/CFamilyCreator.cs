/*
 * Builds Revit families and places them inside family documents. One path takes a symbol model
 * and, unless a family with the model's name is already loaded, has a parser turn it into an
 * annotation family. It then loads and names that family, picks or makes a type, and hands the
 * type to the overload that creates and orients the instance in its own transaction. Another path
 * loads an external family file into a host family document, places or hosts one instance, and
 * adds a fixed set of linked type, instance and formula parameters to its type. Instances hold the
 * application, the document and native handles set by the constructors, and are released through
 * the dispose pattern.
 */
namespace Welvidor.RevitCommonUtils
{
    using Autodesk.Revit.ApplicationServices;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using Welvidor.RevitAPI.Element;
    using Welvidor.SymbolUtils;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    public partial class CFamilyCreator : IDisposable
    {
        private Autodesk.Revit.ApplicationServices.Application m_app;
        private Autodesk.Revit.DB.Document m_project;
        private string m_templateFolder;
        /// <summary>
        /// Native pointer supplied by the caller. The three-argument constructor never assigns it,
        /// so there it keeps its default null value.
        /// </summary>
        private unsafe CQbase* m_qb;
        private CProductFamily m_productFamily;
        /// <summary>
        /// Window handle read once, when the object is constructed, from whichever window is active
        /// at that moment.
        /// </summary>
        private unsafe HWND__ * m_hwnd;
        /// <summary>
        /// Set from the argument only by the five-argument constructor; the other two constructors
        /// set it to false.
        /// </summary>
        private bool m_isPartiallyQbData;
        /// <summary>
        /// Every constructor starts it at the same fixed text, and the appVersionNumber property
        /// can replace it afterwards.
        /// </summary>
        private string m_appVersionNumber;

        /// <summary>
        /// The three constructors differ only in whether the native pointer and the flag are
        /// supplied. Each one clears the product family and captures the active window.
        /// </summary>
        public unsafe CFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, Document project, string templateFolder, CQbase* qb, [MarshalAs(UnmanagedType.U1)] bool isPartiallyQbData)
        {
            this.m_app = application;
            this.m_project = project;
            this.m_templateFolder = templateFolder;
            this.m_qb = qb;
            this.m_productFamily = null;
            this.m_hwnd = Module1.GetActiveWindow();
            this.m_isPartiallyQbData = isPartiallyQbData;
            this.m_appVersionNumber = "2016.11";
        }

        public unsafe CFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, Document project, string templateFolder)
        {
            this.m_app = application;
            this.m_project = project;
            this.m_templateFolder = templateFolder;
            this.m_productFamily = null;
            this.m_hwnd = Module1.GetActiveWindow();
            this.m_isPartiallyQbData = false;
            this.m_appVersionNumber = "2016.11";
        }

        public unsafe CFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, Document project, string templateFolder, CQbase* qb)
        {
            this.m_app = application;
            this.m_project = project;
            this.m_templateFolder = templateFolder;
            this.m_qb = qb;
            this.m_productFamily = null;
            this.m_hwnd = Module1.GetActiveWindow();
            this.m_isPartiallyQbData = false;
            this.m_appVersionNumber = "2016.11";
        }

        public string appVersionNumber
        {
            get
            {
                return this.m_appVersionNumber;
            }
            set
            {
                this.m_appVersionNumber = value;
            }
        }

        /// <summary>
        /// Has no body, so Dispose(true) performs no cleanup in this class.
        /// </summary>
        private void releaseResources()
        {
        }

        public static int familyConversionFormat()
        {
            int num = 2;
            return num;
        }

        public static string excludeAppCode()
        {
            string val = "MRV162";
            return val;
        }

        /// <summary>
        /// Creates one instance of an already-loaded type in its own transaction. When the view
        /// lies on a horizontal plane or on a plane whose normal is Y, it then turns the instance
        /// toward symbolDirection. Returns false when the view check fails or the category is not
        /// one of the three handled ones.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool placeSymbolTo3DRFA(ref Document rfa3DDoc, FamilySymbol familySymbol, XYZ symbolOrigin, XYZ symbolDirection, ref FamilyInstance symbolInstance, Autodesk.Revit.DB.View view)
        {
            // Two of the handled categories need a view, and they fail early on a null view or on
            // one that StaticUtils rejects for that category. The third category is placed without
            // using the view.
            if ((familySymbol.Category.Id.IntegerValue == -2000150) || (familySymbol.Category.Id.IntegerValue == -2002000))
            {
                if ((view == null) || !StaticUtils.isValidViewForInstance(view, (BuiltInCategory)familySymbol.Category.Id.IntegerValue))
                {
                    return false;
                }
            }
            using (Transaction transaction = new Transaction(rfa3DDoc, "place2DInstance"))
            {
                transaction.Start();
                switch (familySymbol.Category.Id.IntegerValue)
                {
                    case -2002000:
                        symbolInstance = Welvidor.RevitAPI.Element.DocumentExtension.NewFamilyInstance(rfa3DDoc, symbolOrigin, familySymbol, view.SketchPlane, StructuralType.NonStructural);
                        break;

                    case -2000151:
                        symbolInstance = Welvidor.RevitAPI.Element.DocumentExtension.NewFamilyInstance(rfa3DDoc, symbolOrigin, familySymbol, StructuralType.NonStructural);
                        break;

                    case -2000150:
                    {
                        // The explicit cast throws InvalidCastException if a symbol of this
                        // category is not an AnnotationSymbolType.
                        AnnotationSymbolType type = (AnnotationSymbolType)familySymbol;
                        symbolInstance = Welvidor.RevitAPI.Element.DocumentExtension.NewFamilyInstance(rfa3DDoc, symbolOrigin, type, view);
                        break;
                    }
                    // Returning here leaves the started transaction uncommitted, so disposing it
                    // rolls it back and the document is unchanged.
                    default:
                        return false;
                }
                // A cross product shorter than 1e-5 means the plane normal is parallel to Z. The
                // plane is then horizontal, and the rotation axis is the vertical unit line
                // through symbolOrigin.
                if ((view != null) && (view.SketchPlane != null) && (view.SketchPlane.GetPlane().Normal.CrossProduct(XYZ.BasisZ).GetLength() < 1E-05))
                {
                    // AngleOnPlaneTo returns the angle measured counterclockwise about Z, from 0
                    // to 2*pi. A direction of (0,-1,0) therefore gives 3*pi/2, while (0,1,0)
                    // gives pi/2.
                    double angle = XYZ.BasisX.AngleOnPlaneTo(symbolDirection, XYZ.BasisZ);
                    // A zero angle, as when symbolDirection equals BasisX, leaves the instance as
                    // it was placed.
                    if (angle != 0.0)
                    {
                        ElementTransformUtils.RotateElement(rfa3DDoc, symbolInstance.Id, Autodesk.Revit.DB.Line.CreateBound(symbolOrigin, symbolOrigin.Add(XYZ.BasisZ.Multiply(1.0))), angle);
                    }
                }
                else if ((view != null) && (view.SketchPlane != null) && (view.SketchPlane.GetPlane().Normal.CrossProduct(XYZ.BasisY).GetLength() < 1E-05))
                {
                    // When the normal is parallel to Y instead, the angle is measured about Y, and
                    // the instance turns about a line through symbolOrigin along Y. Views without
                    // a sketch plane, or with any other normal, get no rotation.
                    double angle2nd = XYZ.BasisX.AngleOnPlaneTo(symbolDirection, XYZ.BasisY);
                    if (angle2nd != 0.0)
                    {
                        ElementTransformUtils.RotateElement(rfa3DDoc, symbolInstance.Id, Autodesk.Revit.DB.Line.CreateBound(symbolOrigin, symbolOrigin.Add(XYZ.BasisY.Multiply(1.0))), angle2nd);
                    }
                }
                // Placement and rotation commit together. If RotateElement throws, the transaction
                // is disposed uncommitted and no instance remains.
                transaction.Commit();
                return true;
            }
        }

        /// <summary>
        /// Makes sure a family for the symbol model is in rfa3DDoc, chooses the type to use, and
        /// places it through the overload above. Returns false after a load or rename error, or
        /// when the family has an unexpected number of types.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool placeSymbolTo3DRFA(ref Document rfa3DDoc, CMcSymbolModel* mcsSymbol, string mrvContentFolder, XYZ symbolOrigin, XYZ symbolDirection, ref FamilyInstance symbolInstance, Autodesk.Revit.DB.View view)
        {
            Document document = null;
            Family family = null;
            string familyName = null;
            string templateFolder = mrvContentFolder;
            // This case-sensitive check appends the templates subfolder unless the path already
            // contains that name anywhere. For example, "Content" becomes
            // "Content\FamilyTemplates", and a path that already holds "FamilyTemplates" is used
            // unchanged.
            if (mrvContentFolder.IndexOf(@"FamilyTemplates") < 0)
            {
                string[] pathParts = new string[] { mrvContentFolder, @"\FamilyTemplates" };
                templateFolder = string.Concat(pathParts);
            }
            CSymbolParser parser = new CSymbolParser(rfa3DDoc.Application, symbolTemplateType.Annotation, 50.0, false, templateFolder);
            bool familyExisted = false;
            familyName = new string(Module1.hzy(mcsSymbol));
            // The lookup uses the model's family name. When it finds a family, the parser is not
            // run and no new family document is created.
            family = CElementIter.findFamily(rfa3DDoc, familyName);
            if (family == null)
            {
                document = parser.createSymbol(mcsSymbol);
            }
            else
            {
                familyExisted = true;
            }
            AutomaticFamilyLoadOptions familyLoadOptions = new AutomaticFamilyLoadOptions();
            using (Transaction transaction = new Transaction(rfa3DDoc, "place2D"))
            {
                transaction.Start();
                try
                {
                    // The empty transaction is committed before loading and a new one is started
                    // afterwards, so LoadFamily runs while this transaction is closed.
                    transaction.Commit();
                    if (family == null)
                    {
                        // The parsed document is closed without saving once it is loaded. Clearing
                        // the reference stops the catch block from closing it a second time.
                        family = document.LoadFamily(rfa3DDoc, familyLoadOptions);
                        document.Close(false);
                        document = null;
                    }
                    transaction.Start();
                    // Renaming runs inside the restarted transaction and applies both to a freshly
                    // loaded family and to one found by name.
                    family.Name = familyName;
                    IDisposable disposableOptions = familyLoadOptions as IDisposable;
                    if (disposableOptions != null)
                    {
                        disposableOptions.Dispose();
                    }
                }
                catch (Exception exception)
                {
                    // Any exception from loading or renaming lands here. The error is traced and
                    // shown, a still-open parsed document is closed, and the transaction is rolled
                    // back before returning false.
                    IDisposable optionsToRelease = familyLoadOptions as IDisposable;
                    if (optionsToRelease != null)
                    {
                        optionsToRelease.Dispose();
                    }
                    StaticUtils.traceError(rfa3DDoc.Application, "CFamilyCreator/Load 2D family: " + "\n" + exception.ToString());
                    MessageBox.Show("Error: loading 2D file.", "BelviLix Notice:", MessageBoxButtons.OK);
                    if (document != null)
                    {
                        document.Close(false);
                    }
                    // The status check is needed because the failure may happen between Commit and
                    // the second Start, when no transaction is open to roll back.
                    if (transaction.GetStatus() == TransactionStatus.Started)
                    {
                        transaction.RollBack();
                    }
                    return false;
                }
                List<FamilySymbol> source = new List<FamilySymbol>(Welvidor.RevitAPI.Element.FamilyExtension.Symbols(family));
                // Exactly one type is required, or two when the second is an earlier "_2nd" copy.
                // Zero types and too many types end here. The
                // open transaction is then rolled back when it is disposed.
                FamilySymbol secondType = familyExisted ? source.FirstOrDefault(s => s.Name.EndsWith("_2nd")) : null;
                if ((source.Count == 0) || (source.Count > ((secondType != null) ? 2 : 1)))
                {
                    MessageBox.Show("Error: Too few or too many family symbols (2D).", "BelviLix Notice:", MessageBoxButtons.OK);
                    return false;
                }
                // Takes a type from the family; the count check above guarantees there is at least
                // one.
                FamilySymbol element = Welvidor.RevitAPI.Element.FamilyExtension.LookupSymbol(family);
                // A newly created family's type takes the family name. For a family that already
                // existed, a copy named with "_2nd" is made instead. A later call on the same
                // family reuses that copy.
                if (!familyExisted)
                {
                    element.Name = familyName;
                }
                else if (secondType != null)
                {
                    element = secondType;
                }
                else
                {
                    // Creates a copy named after the current type with "_2nd" appended. For a type
                    // named "Panel", the copy is "Panel_2nd", which the EndsWith search picks up
                    // on the next call.
                    element = element.Duplicate(element.Name + "_2nd") as FamilySymbol;
                }
                // Commits before the call below because that overload starts its own Transaction
                // on the same document, and Revit does not allow a second Transaction to start
                // while one is open.
                transaction.Commit();
                return placeSymbolTo3DRFA(ref rfa3DDoc, element, symbolOrigin, symbolDirection, ref symbolInstance, view);
            }
        }

        /// <summary>
        /// Loads the family file at rfaFullPath into familyDocHost, places one instance of its
        /// type, and adds the parameters from addOPRParams to that type, all in one transaction.
        /// Returns the same document on success. On a load exception it rolls back, closes
        /// familyDocHost and returns null, so callers must not keep using that document after a
        /// null result.
        /// </summary>
        public static unsafe Document placeOprTo3DRFA(Document familyDocHost, string rfaFullPath, short m_oprType, CFloatArray* oprRadius_mm, CFloatArray* oprAngle_deg, short hostType, BuiltInCategory cat)
        {
            XYZ point = null;
            AutomaticFamilyLoadOptions familyLoadOptions = null;
            Family family = null;
            FamilySymbol symbol = null;
            List<CFamilyParamDef> source = null;
            // The parameter definitions are built before the transaction starts, from the radius
            // and angle arrays after unit conversion.
            source = addOPRParams(m_oprType, oprRadius_mm, oprAngle_deg, cat);
            using (Transaction transaction = new Transaction(familyDocHost, "nestRFAs"))
            {
                transaction.Start();
                point = new XYZ(0.0, 0.0, 0.0065616797900262466);
                try
                {
                    familyLoadOptions = new AutomaticFamilyLoadOptions();
                    // If family comes back null, the placement and parameter steps are skipped and
                    // the transaction still commits.
                    familyDocHost.LoadFamily(rfaFullPath, familyLoadOptions, out family);
                    IDisposable disposableOptions = familyLoadOptions as IDisposable;
                    if (disposableOptions != null)
                    {
                        disposableOptions.Dispose();
                    }
                }
                catch (Exception exception)
                {
                    transaction.RollBack();
                    familyDocHost.Close(false);
                    familyDocHost.Application.WriteJournalComment("CFamilyCreator/Load generic to family doc\n" + exception.ToString(), false);
                    return null;
                }
                if (family != null)
                {
                    // Keeps the last non-null type in enumeration order. For a family with a
                    // single type, that is its only type.
                    foreach (FamilySymbol candidate in Welvidor.RevitAPI.Element.FamilyExtension.Symbols(family))
                    {
                        if (candidate != null)
                        {
                            symbol = candidate;
                        }
                    }
                    // Any host type other than 200 gets a free instance at the fixed point. Type
                    // 200 instead sets the family's work-plane parameters and looks up the sketch
                    // plane recorded in the host's SketchPlaneIDs parameter. It then hosts the
                    // instance on that plane and turns it a quarter turn, pi/2 radians, about the
                    // Z axis through the origin.
                    if (hostType != 200)
                    {
                        FamilyInstance instance = Welvidor.RevitAPI.Element.DocumentExtension.NewFamilyInstance(familyDocHost, point, symbol, StructuralType.NonStructural);
                    }
                    else
                    {
                        changeWorkPlaneParameter(ref family);
                        // isDelete is false, so the stored sketch-plane parameters remain in the
                        // host family after the lookup.
                        Autodesk.Revit.DB.Element hostedElement = getHostedElement(familyDocHost, false);
                        FamilyInstance instance2 = Welvidor.RevitAPI.Element.DocumentExtension.NewFamilyInstance(familyDocHost, point, symbol, hostedElement, StructuralType.NonStructural);
                        Autodesk.Revit.DB.Line geomLine = Autodesk.Revit.DB.Line.CreateBound(XYZ.Zero, XYZ.Zero.Add(XYZ.BasisZ.Multiply(2.0)));
                        ElementTransformUtils.RotateElement(familyDocHost, instance2.Id, geomLine, 1.5707963267948966);
                    }
                    // Parameters are added to the chosen type, and the manager is disposed once
                    // the last definition has been added.
                    if (symbol != null)
                    {
                        using (CParameterManager manager = new CParameterManager(familyDocHost))
                        {
                            foreach (CFamilyParamDef def in source)
                            {
                                manager.addFamilyParameter(def, symbol);
                            }
                        }
                    }
                }
                transaction.Commit();
                return familyDocHost;
            }
        }

        /// <summary>
        /// Passes a null parser to the two-argument overload.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool setSymbolParameters(FamilySymbol symbol)
        {
            return this.setSymbolParameters(symbol, (CXmlParser)null);
        }

        /// <summary>
        /// Sets the first built-in parameter to 1 and the second to 0 on the family element
        /// wherever each exists. Returns true if at least one of them was found. A family whose
        /// category name is null is left untouched and returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool changeWorkPlaneParameter(ref Family family)
        {
            bool state = false;
            Parameter param = null;
            Parameter secondParam = null;
            if (family.FamilyCategory.Name != null)
            {
                param = ((Autodesk.Revit.DB.Element)family).get_Parameter((BuiltInParameter)(-1012833));
                if (param != null)
                {
                    param.Set(1);
                    state = true;
                }
                secondParam = ((Autodesk.Revit.DB.Element)family).get_Parameter((BuiltInParameter)(-1012808));
                if (secondParam != null)
                {
                    secondParam.Set(0);
                    state = true;
                }
            }
            return state;
        }

        /// <summary>
        /// Returns the sketch plane of _familyDoc whose element id and unique id match the two
        /// values stored, separated by ';', in the current type's SketchPlaneIDs parameter. Returns
        /// null when no plane matches. With isDelete set to true, both stored parameters are
        /// removed after their value is read.
        /// </summary>
        public static Autodesk.Revit.DB.Element getHostedElement(Document _familyDoc, [MarshalAs(UnmanagedType.U1)] bool isDelete)
        {
            ElementClassFilter filter = null;
            FilteredElementCollector fec = null;
            IList<Autodesk.Revit.DB.Element> list = null;
            string paramSketchPlaneID = null;
            string paramSketchPlaneIDNote = null;
            FamilyParameter refParam = null;
            FamilyParameter refNoteParam = null;
            string text = null;
            string[] strArray = null;
            Autodesk.Revit.DB.Element element = null;
            string sketchPlaneId = null;
            string sketchPlaneUniqueId = null;
            filter = new ElementClassFilter(typeof(SketchPlane));
            fec = new FilteredElementCollector(_familyDoc);
            fec.WherePasses(filter);
            list = fec.ToElements();
            paramSketchPlaneID = "";
            paramSketchPlaneIDNote = "";
            refParam = _familyDoc.FamilyManager.get_Parameter("SketchPlaneIDs");
            refNoteParam = _familyDoc.FamilyManager.get_Parameter("SketchPlaneIDsNote");
            // Only refParam's text is read, because it holds both values: "512;abc" yields id
            // "512" and unique id "abc". A value without ';' makes strArray[1] throw
            // IndexOutOfRangeException. When either parameter is missing, nothing is read or
            // removed.
            if ((refParam != null) && (refNoteParam != null))
            {
                text = _familyDoc.FamilyManager.CurrentType.AsString(refParam);
                strArray = text.Split(new char[] { ';' });
                paramSketchPlaneID = strArray[0];
                paramSketchPlaneIDNote = strArray[1];
                if (isDelete)
                {
                    _familyDoc.FamilyManager.RemoveParameter(refParam);
                    _familyDoc.FamilyManager.RemoveParameter(refNoteParam);
                }
            }
            foreach (Autodesk.Revit.DB.Element candidate in list)
            {
                // Both the id text and the unique id must match; a matching id alone is not
                // enough. The loop stops at the first plane that satisfies both.
                sketchPlaneId = candidate.Id.ToString();
                sketchPlaneUniqueId = candidate.UniqueId;
                if ((sketchPlaneId == paramSketchPlaneID) && (sketchPlaneUniqueId == paramSketchPlaneIDNote))
                {
                    element = candidate;
                    break;
                }
            }
            return element;
        }

        /// <summary>
        /// Builds the parameter set for the opening. A byInstance switch comes first, then one
        /// triple each for the type code, three radii, an angle and a direction. Each triple is a
        /// type-level value with suffix _Tp and binding flag false, an instance value with flag
        /// true, and a formula parameter with a trailing underscore that picks one of the two
        /// through byInstance. Each formula parameter also carries an associated parameter with a
        /// short name.
        /// </summary>
        private static unsafe List<CFamilyParamDef> addOPRParams(short m_oprType, CFloatArray* oprRadius_mm, CFloatArray* oprAngle_deg, BuiltInCategory cat)
        {
            CFamilyParamDef def = null;
            CCategoryBinding binding = null;
            List<CFamilyParamDef> list = null;
            list = new List<CFamilyParamDef>();
            def = new CFamilyParamDef("byInstance", ParameterType.YesNo, (BuiltInParameterGroup)(-5000104));
            def.categoryBindings.Add(new CCategoryBinding(cat, true, false, "0", ""));
            list.Add(def);
            // The type code is stored without conversion, as the default of both its type and its
            // instance parameter.
            def = new CFamilyParamDef("1Circ_2Sect_3Diam_Tp", ParameterType.Integer, (BuiltInParameterGroup)(-5000104));
            binding = new CCategoryBinding(cat, false, false, "", "");
            binding.defaultValueInt = m_oprType;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("1Circ_2Sect_3Diam", ParameterType.Integer, (BuiltInParameterGroup)(-5000104));
            binding = new CCategoryBinding(cat, true, false, "", "");
            binding.defaultValueInt = m_oprType;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("1Circ_2Sect_3Diam_", ParameterType.Integer, (BuiltInParameterGroup)(-5000104));
            binding = new CCategoryBinding(cat, true, false, "", "");
            // The formula refers to the parameters above by their exact names, so renaming one of
            // them without changing the formula text breaks the formula.
            binding.formula = @"if(byInstance, 1Circ_2Sect_3Diam, 1Circ_2Sect_3Diam_Tp)";
            def.categoryBindings.Add(binding);
            def.associatedFamilyParam = new CFamilyParamDef("1C_2S_3D", ParameterType.Integer, (BuiltInParameterGroup)(-5000104));
            list.Add(def);
            def = new CFamilyParamDef("Op_area_r1_Tp", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, false, false, "", "");
            // Radii arrive in millimetres and are divided by 304.8 to get Revit's internal feet,
            // so 100 mm becomes about 0.328 ft. Elements 0, 1 and 2 of oprRadius_mm feed r1, r2
            // and r3.
            binding.defaultValueDouble = Module1.iam(oprRadius_mm, 0) / 304.8;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("Op_area_r1", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, true, false, "", "");
            binding.defaultValueDouble = Module1.iam(oprRadius_mm, 0) / 304.8;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("Op_area_r1_", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, true, false, "", "");
            binding.formula = @"if(byInstance, Op_area_r1, Op_area_r1_Tp)";
            def.categoryBindings.Add(binding);
            def.associatedFamilyParam = new CFamilyParamDef("r1", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            list.Add(def);
            def = new CFamilyParamDef("Op_area_r2_Tp", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, false, false, "", "");
            binding.defaultValueDouble = Module1.iam(oprRadius_mm, 1) / 304.8;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("Op_area_r2", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, true, false, "", "");
            binding.defaultValueDouble = Module1.iam(oprRadius_mm, 1) / 304.8;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("Op_area_r2_", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, true, false, "", "");
            binding.formula = @"if(byInstance, Op_area_r2, Op_area_r2_Tp)";
            def.categoryBindings.Add(binding);
            def.associatedFamilyParam = new CFamilyParamDef("r2", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            list.Add(def);
            def = new CFamilyParamDef("Op_area_r3_Tp", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, false, false, "", "");
            binding.defaultValueDouble = Module1.iam(oprRadius_mm, 2) / 304.8;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("Op_area_r3", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, true, false, "", "");
            binding.defaultValueDouble = Module1.iam(oprRadius_mm, 2) / 304.8;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("Op_area_r3_", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, true, false, "", "");
            binding.formula = @"if(byInstance, Op_area_r3, Op_area_r3_Tp)";
            def.categoryBindings.Add(binding);
            def.associatedFamilyParam = new CFamilyParamDef("r3", ParameterType.Length, (BuiltInParameterGroup)(-5000101));
            list.Add(def);
            def = new CFamilyParamDef("Op_area_ang_Tp", ParameterType.Angle, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, false, false, "", "");
            // Angles arrive in degrees and are stored in radians, so 90 becomes 90 × pi / 180 ≈
            // 1.5708. Element 0 of oprAngle_deg feeds the angle and element 1 feeds the direction.
            binding.defaultValueDouble = (Module1.iam(oprAngle_deg, 0) * 3.1415926535897931) / 180.0;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("Op_area_ang", ParameterType.Angle, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, true, false, "", "");
            binding.defaultValueDouble = (Module1.iam(oprAngle_deg, 0) * 3.1415926535897931) / 180.0;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("Op_area_ang_", ParameterType.Angle, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, true, false, "", "");
            binding.formula = @"if(byInstance, Op_area_ang, Op_area_ang_Tp)";
            def.categoryBindings.Add(binding);
            def.associatedFamilyParam = new CFamilyParamDef("angle", ParameterType.Angle, (BuiltInParameterGroup)(-5000101));
            list.Add(def);
            def = new CFamilyParamDef("Op_area_dir_Tp", ParameterType.Angle, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, false, false, "", "");
            binding.defaultValueDouble = (Module1.iam(oprAngle_deg, 1) * 3.1415926535897931) / 180.0;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("Op_area_dir", ParameterType.Angle, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, true, false, "", "");
            binding.defaultValueDouble = (Module1.iam(oprAngle_deg, 1) * 3.1415926535897931) / 180.0;
            def.categoryBindings.Add(binding);
            list.Add(def);
            def = new CFamilyParamDef("Op_area_dir_", ParameterType.Angle, (BuiltInParameterGroup)(-5000101));
            binding = new CCategoryBinding(cat, true, false, "", "");
            binding.formula = @"if(byInstance, Op_area_dir, Op_area_dir_Tp)";
            def.categoryBindings.Add(binding);
            def.associatedFamilyParam = new CFamilyParamDef("direction", ParameterType.Angle, (BuiltInParameterGroup)(-5000101));
            list.Add(def);
            // Returned in build order, which placeOprTo3DRFA follows when adding them. Each
            // formula's inputs and the byInstance switch come before the formula that uses them.
            return list;
        }

        /// <summary>
        /// Cleanup runs only when disposing is true.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.releaseResources();
            }
        }

        /// <summary>
        /// Suppressing finalization after Dispose(true) prevents cleanup from running again through
        /// a finalizer.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
