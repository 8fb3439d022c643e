/*
 * Exercises the library's 2D symbol builders, label and text helpers, family loading, QMD box
 * extrusion and QMD-to-RFA profile constraints on in-memory family and project documents. Most of
 * these classes are internal, so the nested Internal wrapper finds them by full name in the
 * assembly that holds QMDBase and reaches their constructors, methods and properties through
 * reflection. A call's original exception is rethrown, so Assert.Throws sees it directly.
 * NewFamily and Add set up documents. ProfileFamily and Constrain build the small
 * constrained-profile fixture used by the last test. Each test builds its own documents.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils;
using Welvidor.SymbolUtils;
using Welvidor.SymbolUtils.Utility;
using Xunit;

namespace Security.Tests
{
    /// <summary>The 2D symbol and QMD-to-RFA geometry of Welvidor.RevitCommonUtils on stand-in family documents.</summary>
    public class SymbolUtilsTests
    {
        /// <summary>
        /// One millimetre in feet: an inch is exactly 25.4 mm, so a foot is 304.8 mm. The
        /// assertions convert the millimetre inputs given to the builders into the feet that the
        /// resulting elements report, e.g. 100 mm gives about 0.328084 ft.
        /// </summary>
        private const double MmInFeet = 1 / 304.8;

        /// <summary>
        /// An object of one of the library's internal classes, used as the library uses it. (Opening
        /// the library's internals to the tests would make its global Module1 clash with the UI
        /// stand-in's.)
        /// </summary>
        private sealed class Internal
        {
            /// <summary>
            /// Covers public and non-public, instance and static members, so one lookup finds any
            /// member whatever its access or kind.
            /// </summary>
            private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            private readonly Type type;
            /// <summary>
            /// Exposed so tests can hand the wrapped object back to library methods, as with
            /// settings.Target and data.Target.
            /// </summary>
            public readonly object Target;

            private Internal(Type type, object target) { this.type = type; Target = target; }

            /// <summary>
            /// The second argument makes GetType throw TypeLoadException for a misspelled name
            /// instead of returning null.
            /// </summary>
            private static Type Type(string name) => typeof(QMDBase).Assembly.GetType(name, true);

            public static Internal New(string typeName, params object[] args)
            {
                Type t = Type(typeName);
                // The non-public instance binding lets internal and private constructors be
                // reached. The constructor is chosen by the runtime types of args, so no args
                // selects a parameterless one.
                return new Internal(t, Activator.CreateInstance(t, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, args, null));
            }

            /// <summary>
            /// Passes a null target, which MethodInfo.Invoke accepts for a static method.
            /// </summary>
            public static object Static(string typeName, string method, params object[] args) => Invoke(Type(typeName), null, method, args);

            public object Call(string method, params object[] args) => Invoke(type, Target, method, args);

            /// <summary>
            /// GetProperty returns null for an unknown name, and the GetValue call then throws
            /// NullReferenceException.
            /// </summary>
            public object Get(string property) => type.GetProperty(property, All).GetValue(Target);

            /// <summary>
            /// For objects a library call returned without a wrapper; the property is looked up on
            /// their runtime type.
            /// </summary>
            public static object Get(object target, string property) => target.GetType().GetProperty(property, All).GetValue(target);

            private static object Invoke(Type t, object target, string name, object[] args)
            {
                // Chooses the overload by name, parameter count and argument fit. A null argument
                // fits any parameter whose type is not a value type, including a by-reference
                // parameter. A non-null argument must be an instance of the parameter type. Single
                // throws when no overload or more than one overload fits, so an ambiguous call
                // fails the test rather than picking one.
                MethodInfo method = t.GetMethods(All).Single(m => m.Name == name && m.GetParameters().Length == args.Length &&
                    m.GetParameters().Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(fits => fits));
                // Reflection wraps a thrown exception in TargetInvocationException. Capture and
                // Throw rethrow the inner exception with its original stack, which is what the
                // Assert.Throws checks further down expect.
                try { return method.Invoke(target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            }
        }

        private static Document NewFamily(BuiltInCategory category) => new Application().NewFamilyDocument(category, "Symbol");

        /// <summary>
        /// Runs AddElement inside its own committed transaction and returns the same element typed
        /// as T, so a call can be used inline, as in View sheet = Add(...).
        /// </summary>
        private static T Add<T>(Document doc, T element) where T : Element
        {
            using (var t = new Transaction(doc, "add"))
            {
                t.Start();
                doc.AddElement(element);
                t.Commit();
            }
            return element;
        }

        [Fact]
        public void StaticSymbolIsDrawnAsModelCurvesAndSolids()
        {
            // Two curves (a 100 mm line and an arc) and one filled circle go through CStatic2D.
            // The test expects two model curves, a single extrusion for the circle, and no counted
            // errors.
            Document family = NewFamily(BuiltInCategory.OST_GenericModel);
            var base2D = Internal.New("Welvidor.SymbolUtils.Geometry.CBase2D");
            Assert.True((bool)base2D.Call("newLine", new XYZ(0, 0, 0), new XYZ(100, 0, 0)));
            Assert.True((bool)base2D.Call("newArc", new XYZ(50, 0, 0), 50.0, 0.0, Math.PI, XYZ.BasisX, XYZ.BasisY));
            var shapes = Internal.New("Welvidor.SymbolUtils.Geometry.CShape2D");
            Assert.True((bool)shapes.Call("newFilledCircle", new XYZ(0, 200, 0), 10.0));

            var static2D = Internal.New("Welvidor.SymbolUtils.Geometry.CStatic2D", family);
            Assert.True((bool)static2D.Call("createModelCurves", base2D.Get("curves")));
            // errInfo is passed as the assertion message, so a failure shows the library's own
            // error text.
            Assert.True((bool)static2D.Call("create2DShapes", shapes.Get("shapes")), (string)static2D.Get("errInfo"));

            var curves = new FilteredElementCollector(family).OfClass(typeof(ModelCurve)).Cast<ModelCurve>().ToList();
            Assert.Equal(2, curves.Count);
            // Of the two model curves only the line is a ModelLine. The length is compared to 9
            // decimal places: 100 mm becomes 100 / 304.8 ≈ 0.328084 ft.
            Assert.Equal(100 * MmInFeet, curves.OfType<ModelLine>().Single().GeometryCurve.Length, 9);
            Assert.Single(new FilteredElementCollector(family).OfClass(typeof(Extrusion)));
            Assert.Equal(0, (int)static2D.Get("errCount"));
        }

        [Fact]
        public void SymbolGeometryRules()
        {
            // Two equal points make no line: the builder counts the error and goes on.
            var base2D = Internal.New("Welvidor.SymbolUtils.Geometry.CBase2D");
            Assert.False((bool)base2D.Call("newLine", new XYZ(5, 5, 0), new XYZ(5, 5, 0)));
            Assert.Equal(1, (int)base2D.Get("errCount"));
            Assert.True(((CurveArray)base2D.Get("curves")).IsEmpty);

            // A crossed quadrilateral (bow tie) is filled as the two triangles meeting at the crossing.
            var shapes = Internal.New("Welvidor.SymbolUtils.Geometry.CShape2D");
            // Edges (0,0)-(10,10) and (10,0)-(0,10) cross at (5,5). The two triangles are
            // therefore (5,5),(10,10),(10,0) and (5,5),(0,10),(0,0).
            Assert.True((bool)shapes.Call("newFilledPolyLine", new XYZ(0, 0, 0), new XYZ(10, 10, 0), new XYZ(10, 0, 0), new XYZ(0, 10, 0)));
            Assert.Equal(2, ((System.Collections.IList)shapes.Get("shapes")).Count);

            // A ring sector closes into one loop: outer arc, two ends, inner arc.
            var ring = Internal.New("Welvidor.SymbolUtils.Geometry.CShape2D");
            Assert.True((bool)ring.Call("newFilledRingSector", new XYZ(0, 0, 0), 20.0, 5.0, Math.PI / 2, XYZ.BasisX, XYZ.BasisY));
            // shapes holds CurveArrArray entries, each a set of loops. CurveLoop.Create followed
            // by IsOpen false shows that each loop's curves join end to end.
            foreach (CurveArrArray shape in (System.Collections.IEnumerable)ring.Get("shapes"))
                foreach (CurveArray loop in shape)
                    Assert.False(CurveLoop.Create(loop.Cast<Curve>().ToList()).IsOpen());

            // Masks are sized by the symbol curves that meet the connector line only.
            var connector = Line.CreateBound(new XYZ(1, 0, 0), new XYZ(2, 0, 0));
            var touching = Line.CreateBound(new XYZ(2, -1, 0), new XYZ(2, 1, 0));
            var apart = Line.CreateBound(new XYZ(5, -1, 0), new XYZ(5, 1, 0));
            // The connector ends at (2,0,0), which the touching line passes through. The apart
            // line lies 3 ft further along x, so only touching is returned.
            Assert.Equal(new Curve[] { touching }, CSupport.curvesOnPoints(new System.Collections.Generic.List<Curve> { touching, apart }, connector));
        }

        [Fact]
        public void TextAlignmentNamesOfTheLibraryAgree()
        {
            // The label builder and the text note builder name the same alignment differently.
            var attributes = Internal.New("Welvidor.SymbolUtils.Geometry.CTextAttribute2D");
            // The label builder is given the spelling topRigth and stores it as separate
            // horizontal and vertical flags.
            Assert.True((bool)attributes.Call("newTextAttribute", "x", "PC", 2.5, XYZ.Zero, XYZ.BasisX, XYZ.BasisY, textAlignmentFlag.topRigth, DataType.text));
            object label = ((System.Collections.IList)attributes.Get("textAttributeList"))[0];
            Assert.Equal(TextAlignFlags.TEF_ALIGN_RIGHT, Internal.Get(label, "hAlign"));
            Assert.Equal(TextAlignFlags.TEF_ALIGN_TOP, Internal.Get(label, "vAlign"));

            var notes = Internal.New("Welvidor.SymbolUtils.Geometry.CText2D");
            // The text note builder is given TopRight and keeps only a horizontal alignment.
            Assert.True((bool)notes.Call("newTextNote", "x", 2.5, XYZ.Zero, XYZ.BasisX, XYZ.BasisY, textAlignmentFlag.TopRight));
            object note = ((System.Collections.IList)notes.Get("textNoteDataList"))[0];
            Assert.Equal(HorizontalTextAlignment.Right, Internal.Get(note, "textAlign"));
            // Assert.Equal on enum members compares their values, so these two checks show that
            // topRigth, TopRight and RightAndTopAligned are one value under three names.
            Assert.Equal(textAlignmentFlag.topRigth, textAlignmentFlag.TopRight);
            Assert.Equal(textAlignmentFlag.RightAndTopAligned, textAlignmentFlag.TopRight);
        }

        [Fact]
        public void AnnotationCurvesAreScaledIntoTheSheet()
        {
            Document family = NewFamily(BuiltInCategory.OST_GenericAnnotation);
            Add(family, new ViewSheet(family));
            var base2D = Internal.New("Welvidor.SymbolUtils.Geometry.CBase2D");
            base2D.Call("newLine", new XYZ(0, 0, 0), new XYZ(100, 0, 0));

            // With these arguments the 100 mm line comes out as a 50 mm detail curve. The 2.0
            // therefore divides lengths here: 100 / 2 = 50 mm, about 0.164042 ft.
            var annotation = Internal.New("Welvidor.SymbolUtils.Creation.CAnnotation2D", family, false, 2.0);
            Assert.True((bool)annotation.Call("createDetailCurves", base2D.Get("curves")));

            DetailCurve curve = new FilteredElementCollector(family).OfClass(typeof(DetailCurve)).Cast<DetailCurve>().Single();
            Assert.Equal(50 * MmInFeet, curve.GeometryCurve.Length, 9);
        }

        [Fact]
        public void SmartTextNotesAreShownByTheirVisibilityParameters()
        {
            // Each note is hidden until its own IsVisible parameter is turned on.
            var app = new Application();
            // Each family document gets one type, Standard, so it has a current type for the
            // FamilyManager.Set calls that follow.
            Func<string, Document> template = name =>
            {
                Document doc = app.NewFamilyDocument(BuiltInCategory.OST_GenericAnnotation, name);
                using (var t = new Transaction(doc, "type"))
                {
                    t.Start();
                    doc.FamilyManager.NewType("Standard");
                    t.Commit();
                }
                return doc;
            };
            Document inner = template("Notes");
            View sheet = Add(inner, new ViewSheet(inner));
            Add(inner, new TextNoteType(inner));
            var notes = Internal.New("Welvidor.SymbolUtils.Geometry.CText2D");
            notes.Call("newTextNote", "A", 2.5, XYZ.Zero, XYZ.BasisX, XYZ.BasisY, textAlignmentFlag.TopRight);
            notes.Call("newTextNote", "B", 2.5, new XYZ(10, 0, 0), XYZ.BasisX, XYZ.BasisY, textAlignmentFlag.TopRight);
            // The array is kept in a variable because the fourth parameter is filled by the call.
            // MethodInfo.Invoke writes by-reference results back into its argument array, where
            // args[3] is read afterwards.
            object[] args = { inner, notes.Get("textNoteDataList"), sheet, null, false };
            Assert.True((bool)Internal.Static("Welvidor.SymbolUtils.Geometry.CText2D", "createSmartTextNotes", args));
            // One visibility parameter per note, named IsVisible followed by the note's text, in
            // the order the notes were added.
            Assert.Equal(new[] { "IsVisibleA", "IsVisibleB" }, (System.Collections.Generic.List<string>)args[3]);
            using (var t = new Transaction(inner, "show A"))
            {
                t.Start();
                inner.FamilyManager.Set(inner.FamilyManager.get_Parameter("IsVisibleA"), 1);
                t.Commit();
            }
            // Only note A was switched on, so its built-in visibility parameter reads 1 and B's
            // reads 0. The check relies on the collector returning the notes in creation order.
            Assert.Equal(new[] { "A:1", "B:0" }, new FilteredElementCollector(inner).OfClass(typeof(TextNote)).Cast<TextNote>()
                .Select(n => n.Text + ":" + n.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM).AsInteger()));

            // A label whose nested family has no sheet for notes is loaded back unchanged.
            Document label = template("Label");
            View labelView = Add(label, new ViewSheet(label));
            Document noSheet = template("Plain");
            // loadFamily returns the loaded Family. Its first type is the one nested into the
            // label in the next step.
            FamilySymbol plain = (FamilySymbol)label.GetElement(CSupport.loadFamily(ref noSheet, label).GetFamilySymbolIds().First());
            using (var t = new Transaction(label, "nest"))
            {
                t.Start();
                plain.Activate();
                label.FamilyCreate.NewFamilyInstance(XYZ.Zero, plain, labelView);
                t.Commit();
            }
            Document project = app.NewProjectDocument(string.Empty);
            FamilySymbol labelType = (FamilySymbol)project.GetElement(CSupport.loadFamily(ref label, project).GetFamilySymbolIds().First());
            FamilyInstance placed;
            using (var t = new Transaction(project, "label"))
            {
                t.Start();
                labelType.Activate();
                // The label is placed in the project's active view. Its id is what
                // updateSmartTextSymbol later works from.
                placed = project.Create.NewFamilyInstance(XYZ.Zero, labelType, project.ActiveView);
                t.Commit();
            }
            // A text-note label data object that lists the placed label instance, in the form
            // updateSmartTextSymbol takes.
            var data = Internal.New("Welvidor.SymbolUtils.Creation.CLabelData", DataType.TextNote);
            ((System.Collections.Generic.List<ElementId>)data.Get("labelElemIds")).Add(placed.Id);
            // Reuses the note list from the first part. The only check here is the call's true
            // result.
            Assert.True((bool)Internal.Static("Welvidor.SymbolUtils.Geometry.CText2D", "updateSmartTextSymbol", data.Target, notes.Get("textNoteDataList"), project));
        }

        [Fact]
        public void LabelsComeFromTheTemplateLabelInstances()
        {
            Document family = NewFamily(BuiltInCategory.OST_DetailComponents);
            FamilySymbol labelType = StandInDocument.AddType(family, BuiltInCategory.OST_DetailComponents, "Label", "Text");
            View view = Add(family, new ViewPlan(family));
            FamilyInstance templateLabel;
            using (var t = new Transaction(family, "template"))
            {
                t.Start();
                templateLabel = family.FamilyCreate.NewFamilyInstance(XYZ.Zero, labelType, view);
                family.FamilyManager.NewType("Standard");
                // The text parameter LabelIDs_Text holds the template instance's UniqueId.
                // CLabelSettings.init finds the template labels through this parameter.
                FamilyParameter ids = family.FamilyManager.AddParameter("LabelIDs_Text", BuiltInParameterGroup.PG_DATA, ParameterType.Text, false);
                family.FamilyManager.Set(ids, templateLabel.UniqueId);
                t.Commit();
            }

            var settings = Internal.New("Welvidor.SymbolUtils.Creation.CLabelSettings");
            Assert.True((bool)settings.Call("init", family));
            // The text label resolves to the template instance, and getAllElementIds lists only
            // that instance. The angle label has no template and so has no ids.
            Assert.Equal(new[] { templateLabel.Id }, Internal.Get(settings.Call("getLabel", DataType.text), "labelElemIds"));
            Assert.Equal(new[] { templateLabel.Id }, settings.Call("getAllElementIds"));
            Assert.Empty((System.Collections.IEnumerable)Internal.Get(settings.Call("getLabel", DataType.Angle), "labelElemIds"));

            object placed;
            using (var t = new Transaction(family, "label"))
            {
                t.Start();
                // Called with DataType.Text, whereas getLabel above used DataType.text. The placed
                // instance still uses the Label family's Text type at the requested point.
                placed = Internal.Static("Welvidor.SymbolUtils.Creation.CMCLabel", "createDetailComponent", settings.Target, new XYZ(1, 2, 0), view, DataType.Text);
                t.Commit();
            }
            var instance = (FamilyInstance)Internal.Get(placed, "instance");
            Assert.Equal(labelType.Id, instance.Symbol.Id);
            Assert.True(((LocationPoint)instance.Location).Point.IsAlmostEqualTo(new XYZ(1, 2, 0)));
            // There is no template label for angles, so placing one throws. Internal rethrows the
            // InvalidOperationException unwrapped.
            Assert.Throws<InvalidOperationException>(() => Internal.Static("Welvidor.SymbolUtils.Creation.CMCLabel", "createDetailComponent", settings.Target, XYZ.Zero, view, DataType.Angle));

            // A fresh detail family has neither a type nor the LabelIDs parameter, and init
            // reports false.
            Assert.False((bool)Internal.New("Welvidor.SymbolUtils.Creation.CLabelSettings").Call("init", NewFamily(BuiltInCategory.OST_DetailComponents)));
        }

        [Fact]
        public void LoadingASymbolAgainReplacesIt()
        {
            var app = new Application();
            Document project = app.NewProjectDocument(string.Empty);
            Document first = app.NewFamilyDocument(BuiltInCategory.OST_GenericAnnotation, "Arrow");
            // A successful load returns the Family and sets the ref argument to null.
            Assert.NotNull(CSupport.loadFamily(ref first, project));
            Assert.Null(first);

            Document second = app.NewFamilyDocument(BuiltInCategory.OST_GenericAnnotation, "Arrow");
            using (var t = new Transaction(second, "type"))
            {
                t.Start();
                second.FamilyManager.NewType("Large");
                t.Commit();
            }
            // The second Arrow document differs from the first only by its extra type, Large.
            Family reloaded = CSupport.loadFamily(ref second, project);

            // Loading a family with the same name again leaves one Arrow family, and that family
            // is the one returned, now carrying the Large type.
            Assert.Single(new FilteredElementCollector(project).OfClass(typeof(Family)).Cast<Family>(), f => f.Name == "Arrow");
            Assert.Contains(new FilteredElementCollector(project).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>(), s => s.Family.Id == reloaded.Id && s.Name == "Large");
        }

        [Fact]
        public void QmdBoxIsExtrudedAndItsFailureCounted()
        {
            var app = new Application();
            Document family = app.NewFamilyDocument(BuiltInCategory.OST_GenericModel, "Box");
            var box = new QMDBox
            {
                Normal = XYZ.BasisZ,
                ProfilePointArray = new System.Collections.Generic.List<XYZ> { new XYZ(0, 0, 0), new XYZ(1, 0, 0), new XYZ(1, 1, 0), new XYZ(0, 1, 0) },
                ExclutionThikness = 0
            };
            using (var t = new Transaction(family, "box"))
            {
                t.Start();
                // Box adds its geometry inside the test's own transaction.
                box.Box(app, family);
                t.Commit();
            }
            Extrusion extrusion = new FilteredElementCollector(family).OfClass(typeof(Extrusion)).Cast<Extrusion>().Single();
            // A 1 × 1 square profile with zero thickness still gives an extrusion 0.2 mm deep: 0.2
            // / 304.8 ≈ 0.000656 ft.
            Assert.Equal(0.2 * MmInFeet, extrusion.EndOffset, 9);
            Assert.Equal(0, box.ErrCount);

            var broken = new QMDBox { Normal = XYZ.BasisZ, ProfilePointArray = new System.Collections.Generic.List<XYZ> { XYZ.Zero, XYZ.BasisX, XYZ.BasisY } };
            using (var t = new Transaction(family, "box"))
            {
                t.Start();
                broken.Box(app, family);
                t.Commit();
            }
            // The three-point profile counts one error in total, one geometry error, and an
            // ErrorInfo text that starts with the class name and a slash.
            Assert.Equal(1, broken.ErrCount);
            Assert.Equal(1, broken.GeomErr);
            Assert.StartsWith("QMDBox/", broken.ErrorInfo);
        }

        /// <summary>A family with a plan view, a linear dimension type, reference plane "8" (x = 0) and a model line from (0,0,0) to (1,0,0).</summary>
        private static ModelCurve ProfileFamily(out View view)
        {
            var app = new Application();
            Document family = app.NewFamilyDocument(BuiltInCategory.OST_GenericModel, "Profile");
            view = Add(family, new ViewPlan(family));
            Add(family, new DimensionType(family) { StyleType = DimensionStyleType.Linear });
            using (var t = new Transaction(family, "profile"))
            {
                t.Start();
                // The plane runs from the origin along Y with a Z cut vector, so it is the plane x
                // = 0. The name "8" pairs it with the CRfaReference(8) that Constrain gives both
                // profile points.
                family.FamilyCreate.NewReferencePlane(XYZ.Zero, XYZ.BasisY, XYZ.BasisZ, view).Name = "8";
                SketchPlane plane = SketchPlane.Create(family, new Plane(XYZ.BasisZ, XYZ.Zero));
                ModelCurve line = family.FamilyCreate.NewModelCurve(Line.CreateBound(XYZ.Zero, XYZ.BasisX), plane);
                t.Commit();
                return line;
            }
        }

        private static System.Collections.Generic.List<Dimension> Constrain(ModelCurve line, View view, bool rotatable)
        {
            // Both profile points reference plane 8 and mirror the model line: the start at the
            // origin, the end at (1,0,0).
            var onPlane8 = new System.Collections.Generic.List<CRfaReference> { new CRfaReference(8) };
            var profileLine = new CRfaLine(new CRfaProfilePoint(onPlane8, XYZ.Zero, 0, null), new CRfaProfilePoint(onPlane8, XYZ.BasisX, 0, null));
            Document family = line.Document;
            using (var t = new Transaction(family, "constraints"))
            {
                t.Start();
                Internal.New("Welvidor.RevitCommonUtils.CQmdToRfaConstrainsManager", family).Call("addConstrainsToProfileCurves_Lines", line, profileLine, view, rotatable);
                t.Commit();
            }
            // Returns every dimension in the family document, so the test sees exactly what the
            // constraint manager added.
            return new FilteredElementCollector(family).OfClass(typeof(Dimension)).Cast<Dimension>().ToList();
        }

        [Fact]
        public void ProfileLineEndsAreTiedToTheirReferencePlanes()
        {
            // A plain profile: the start, which lies on plane 8, is aligned to it; the end, off it, can't be.
            View view;
            // Assert.Single returns the only dimension. An alignment to the plane has no measured
            // curve, so Curve is null.
            Dimension alignment = Assert.Single(Constrain(ProfileFamily(out view), view, false));
            Assert.True(alignment.IsLocked);
            Assert.Null(alignment.Curve);

            // A rotatable (CA) profile: the end gets a locked dimension of its distance to plane 8 instead.
            var dimensions = Constrain(ProfileFamily(out view), view, true);
            Assert.Equal(2, dimensions.Count);
            Assert.All(dimensions, d => Assert.True(d.IsLocked));
            // The end point (1,0,0) lies 1 ft from plane x = 0, so exactly one dimension has a
            // curve 1.0 ft long.
            Assert.Single(dimensions, d => d.Curve != null && Math.Abs(d.Curve.Length - 1.0) < 1e-9);
        }
    }
}
