/*
 * Builds a product family end to end. A family document is opened from the template folder and, in
 * one transaction, given its category and a type named after the product id. The QMD primitives
 * are built reflectively into forms, then connectors and parameters are added; a failure in
 * geometry or connectors rolls everything back. The family is then saved to a temp folder and
 * loaded into the project. Finally its symbol is activated and given the product's values in a
 * second transaction on the project. The family document is always closed unsaved, and any
 * exception, including those thrown by the helpers, becomes a journal entry and a null result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Welvidor.RevitAPI.Element;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// The creation driver: a product family is built in a family document opened from the
    /// template folder (its category, its QMD geometry through the QMD builders, its parameters and
    /// connectors, its 2D symbol), loaded into the project, and its symbol given the product's
    /// values.
    /// </summary>
    public partial class CFamilyCreator
    {
        /// <summary>Template of product families when the family class names none.</summary>
        public const string DefaultTemplate = "Metric Generic Model.rfa";

        /// <summary>The loaded symbol of the product's family, or null (the reason goes to the journal).</summary>
        public FamilySymbol createFamily(CProductFamily productFamily, CXmlParser xmlParser)
        {
            // Stored before anything else because setSymbolParameters reads m_productFamily later
            // to fill the symbol.
            m_productFamily = productFamily;
            // The path is built even when the folder is empty; the check below then rejects it
            // before any document is opened, so this early return needs no cleanup.
            string template = m_templateFolder + "\\" + (productFamily.familyTemplate ?? DefaultTemplate);
            if (String.IsNullOrEmpty(m_templateFolder) || !File.Exists(template))
            {
                StaticUtils.traceError(m_app, "CFamilyCreator: family template not found: " + template);
                return null;
            }
            Document familyDoc = m_app.OpenDocumentFile(template);
            try
            {
                using (Transaction transaction = new Transaction(familyDoc, "Create product family"))
                {
                    transaction.Start();
                    // rfaCategory holds the numeric BuiltInCategory value.
                    familyDoc.OwnerFamily.FamilyCategory = Category.GetCategory(familyDoc, (BuiltInCategory)productFamily.rfaCategory);
                    // The only type ends up named after the product id, which is the name the
                    // symbol lookup after loading searches for.
                    if (familyDoc.FamilyManager.CurrentType != null)
                        familyDoc.FamilyManager.RenameCurrentType(productFamily.product.id);
                    else
                        familyDoc.FamilyManager.NewType(productFamily.product.id);
                    // Connectors are added only once the geometry built without error; on any
                    // failure the rollback leaves the template's contents and the finally block
                    // still closes the document.
                    if (!buildGeometry(familyDoc, productFamily) || !addConnectors(familyDoc, productFamily))
                    {
                        transaction.RollBack();
                        return null;
                    }
                    // Parameters come last, after geometry and connectors have succeeded, and are
                    // committed in the same transaction.
                    addFamilyParameters(familyDoc, productFamily);
                    transaction.Commit();
                }
                unsafe
                {
                    if (productFamily.mcs2Dsymbol != null)
                    {
                        // The 2D symbol is placed in the view named "Ref. Level"; when there is
                        // none, view is null.
                        View view = CElementIter.findElements(familyDoc, BuiltInCategory.OST_Views, "Ref. Level").FirstOrDefault() as View;
                        FamilyInstance symbolInstance = null;
                        placeSymbolTo3DRFA(ref familyDoc, productFamily.mcs2Dsymbol, m_templateFolder, XYZ.Zero, XYZ.BasisX, ref symbolInstance, view);
                    }
                }
                string folder = Path.Combine(Path.GetTempPath(), "WelvidorFamilies");
                Directory.CreateDirectory(folder);
                // familyName wins over productId when it is non-empty.
                string name = String.IsNullOrEmpty(productFamily.familyName) ? productFamily.productId : productFamily.familyName;
                // Directory.CreateDirectory above does nothing when the folder exists, so repeated
                // runs reuse it; SaveAs gives the loaded family a file name.
                familyDoc.SaveAs(Path.Combine(folder, name + ".rfa"));
                Family family = familyDoc.LoadFamily(m_project, new Welvidor.SymbolUtils.AutomaticFamilyLoadOptions());
                // If no symbol carries the product id, the family's own fallback lookup is used
                // instead.
                FamilySymbol symbol = family.Symbols().FirstOrDefault(s => s.Name == productFamily.product.id) ?? family.LookupSymbol();
                // Activating a symbol and writing its parameters change the project, so they need
                // a transaction on m_project, separate from the one on the family document.
                using (Transaction transaction = new Transaction(m_project, "Product symbol"))
                {
                    transaction.Start();
                    symbol.Activate();
                    setSymbolParameters(symbol, xmlParser);
                    transaction.Commit();
                }
                return symbol;
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_app, "CFamilyCreator: " + ex.Message);
                return null;
            }
            finally
            {
                // Close(false) discards unsaved changes and runs on every exit taken after
                // opening, including the rollback return and the catch.
                familyDoc.Close(false);
            }
        }

        /// <summary>
        /// Builds each QMD primitive with the builder of its name (QMDBox, QMDElbow...), its
        /// attributes and child elements setting the builder's properties; the forms it makes are
        /// tagged with the primitive's id. False when a builder reports an error.
        /// </summary>
        private bool buildGeometry(Document familyDoc, CProductFamily productFamily)
        {
            foreach (XElement primitive in productFamily.product.primitives)
            {
                // The element's local name selects the builder class: <QMDBox> resolves to
                // Welvidor.RevitCommonUtils.QMDBox in QMDBase's assembly. The class needs a public
                // parameterless constructor for Activator.
                Type builderType = typeof(QMDBase).Assembly.GetType("Welvidor.RevitCommonUtils." + primitive.Name.LocalName);
                if (builderType == null || !typeof(QMDBase).IsAssignableFrom(builderType))
                {
                    StaticUtils.traceError(m_app, "CFamilyCreator: unknown QMD primitive " + primitive.Name.LocalName);
                    return false;
                }
                QMDBase builder = (QMDBase)Activator.CreateInstance(builderType);
                // The id attribute is not a builder property; it is kept for tagging the forms
                // after the build.
                foreach (XAttribute a in primitive.Attributes().Where(a => a.Name != "id"))
                    setProperty(builder, a.Name.LocalName, a.Value);
                foreach (XElement child in primitive.Elements())
                    setProperty(builder, child.Name.LocalName, child.Value);
                // The build method is the first public method the builder type declares itself
                // that returns void and takes two parameters, the second a Document. If there is
                // none, First throws and createFamily returns null.
                MethodInfo build = builderType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .First(m => m.ReturnType == typeof(void) && m.GetParameters().Length == 2
                        && m.GetParameters()[1].ParameterType == typeof(Document));
                // Form ids are taken before the build so the tagging below reaches only the forms
                // this primitive created.
                HashSet<ElementId> before = new HashSet<ElementId>(new FilteredElementCollector(familyDoc).OfClass(typeof(GenericForm)).ToElementIds());
                build.Invoke(builder, new object[] { m_app, familyDoc });
                if (builder.ErrCount > 0)
                {
                    StaticUtils.traceError(m_app, "CFamilyCreator: " + builder.ErrorInfo);
                    return false;
                }
                string id = (string)primitive.Attribute("id");
                foreach (Element form in new FilteredElementCollector(familyDoc).OfClass(typeof(GenericForm)).ToElements().Where(f => !before.Contains(f.Id)))
                {
                    CElementData data = new CElementData(form);
                    // A primitive without an id is tagged with an empty string.
                    data.setDictionary("QmdPrimitiveData", new Dictionary<string, string> { { "QmdPrimitiveId", id ?? string.Empty }, { "QmdPrimitiveType", primitive.Name.LocalName } });
                    // save writes inside the transaction that createFamily keeps open during the
                    // build.
                    data.save();
                }
            }
            return true;
        }

        /// <summary>
        /// Sets a builder property from the database's text: lengths and points in millimetres,
        /// "...deg" angles in degrees, directions (Normal..., ...Dir...) as given, point lists
        /// separated by ';'.
        /// </summary>
        private static void setProperty(QMDBase builder, string name, string text)
        {
            // An unknown or read-only name throws; the exception is not caught here, so the whole
            // family creation returns null.
            PropertyInfo property = builder.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite)
                throw new InvalidOperationException("QMD primitive " + builder.GetType().Name + " has no property " + name);
            bool direction = name.StartsWith("Normal") || name.Contains("Dir");
            object value;
            if (property.PropertyType == typeof(XYZ))
                value = direction ? QpdDatabase.point(text).Multiply(304.8) : QpdDatabase.point(text);
            else if (property.PropertyType == typeof(List<XYZ>))
                value = text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(QpdDatabase.point).ToList();
            else if (property.PropertyType == typeof(int))
                value = int.Parse(text, CultureInfo.InvariantCulture);
            else if (text.EndsWith("deg"))
                value = QpdDatabase.number(text.Substring(0, text.Length - 3)) * Math.PI / 180.0;
            else
                value = QpdDatabase.number(text) / 304.8;
            property.SetValue(builder, value, null);
        }

        /// <summary>
        /// A connector element for each connector of the product, on a plane at its origin facing
        /// its direction; each becomes a CRevFamilyConnector of the family. False on an unknown
        /// system or shape.
        /// </summary>
        private bool addConnectors(Document familyDoc, CProductFamily productFamily)
        {
            foreach (XElement c in productFamily.product.connectors)
            {
                XYZ origin = QpdDatabase.point((string)c.Attribute("origin"));
                // The direction is normalized before it becomes the plane normal, so the face of
                // the connector depends only on its direction.
                XYZ direction = QpdDatabase.point((string)c.Attribute("direction")).Normalize();
                SketchPlane plane = SketchPlane.Create(familyDoc, Plane.CreateByNormalAndOrigin(direction, origin));
                ConnectorElement connector;
                // Only the exact domain "Piping" makes a pipe connector; any other value, or no
                // domain at all, makes a duct connector.
                if ((string)c.Attribute("domain") == "Piping")
                {
                    // Enum.Parse throws ArgumentException for a system name that is not a member;
                    // createFamily's catch turns that into a null result.
                    connector = ConnectorElement.CreatePipeConnector(familyDoc,
                        (PipeSystemType)Enum.Parse(typeof(PipeSystemType), (string)c.Attribute("system")), new Reference(plane));
                    // The diameter in millimetres becomes a radius in feet: 200 gives 200/304.8/2
                    // ≈ 0.328.
                    connector.Radius = QpdDatabase.number((string)c.Attribute("diameter")) / 304.8 / 2;
                }
                else
                {
                    ConnectorProfileType shape = (ConnectorProfileType)Enum.Parse(typeof(ConnectorProfileType), (string)c.Attribute("shape"));
                    connector = ConnectorElement.CreateDuctConnector(familyDoc,
                        (DuctSystemType)Enum.Parse(typeof(DuctSystemType), (string)c.Attribute("system")), shape, new Reference(plane));
                    // Flow direction is set only when the attribute is present; otherwise the
                    // connector keeps Revit's default.
                    if (c.Attribute("flow") != null)
                        connector.FlowDirection = (FlowDirectionType)Enum.Parse(typeof(FlowDirectionType), (string)c.Attribute("flow"));
                    if (shape == ConnectorProfileType.Round)
                    {
                        connector.Radius = QpdDatabase.number((string)c.Attribute("diameter")) / 304.8 / 2;
                    }
                    else
                    {
                        // Oval and rectangular connectors both take width and height, converted
                        // from millimetres to feet.
                        connector.Width = QpdDatabase.number((string)c.Attribute("width")) / 304.8;
                        connector.Height = QpdDatabase.number((string)c.Attribute("height")) / 304.8;
                    }
                }
                CElementData data = new CElementData(connector);
                data.setDictionary("QmdPrimitiveData", new Dictionary<string, string> { { "QmdPrimitiveId", (string)c.Attribute("id") ?? string.Empty } });
                data.save();
                // A missing id or linked attribute counts as 0 in the family's connector list.
                productFamily.rfaConnectors.Add(new CRevFamilyConnector(connector, (int?)c.Attribute("id") ?? 0, (int?)c.Attribute("linked") ?? 0));
            }
            return true;
        }

        /// <summary>
        /// The family's parameters: each QModel parameter as a length of the family type with the
        /// product's value, the family class's own, and the product's values of shared parameters.
        /// </summary>
        private void addFamilyParameters(Document familyDoc, CProductFamily productFamily)
        {
            FamilyManager manager = familyDoc.FamilyManager;
            BuiltInCategory cat = (BuiltInCategory)productFamily.rfaCategory;
            // The parameter manager is disposed when all four groups of parameters have been
            // added.
            using (CParameterManager parameters = new CParameterManager(familyDoc))
            {
                foreach (var q in productFamily.qmodelParams)
                {
                    // Each QModel parameter becomes a length parameter in the geometry group,
                    // named by the key.
                    CFamilyParamDef def = new CFamilyParamDef(q.Key, ParameterType.Length, BuiltInParameterGroup.PG_GEOMETRY);
                    // The product value is in millimetres and is stored as text in feet: "500"
                    // gives about 1.64042.
                    def.categoryBindings.Add(new CCategoryBinding(cat, false, false, StaticUtils.DoubleToString(StaticUtils.StringToDouble(q.Value) / 304.8), ""));
                    parameters.addFamilyParameter(def, null);
                }
                foreach (CFamilyParamDef def in productFamily.familyParams)
                    parameters.addFamilyParameter(def, null);
                // The shared parameters the definitions give the families of this category.
                foreach (CSharedParamDef def in CParamDefs.instance(m_app).getSharedParameters(cat, false))
                    parameters.addSharedFamilyParameter((CSharedParamId)def.paramId, cat, productFamily.partClassId);
                foreach (var p in productFamily.product.parameters)
                {
                    CSharedParamId id;
                    // Product keys that are not CSharedParamId member names are skipped.
                    if (!Enum.TryParse(p.Key, out id))
                        continue;
                    FamilyParameter shared = parameters.addSharedFamilyParameter(id, cat, productFamily.partClassId);
                    // The value is skipped when no shared family parameter could be added for the
                    // id.
                    if (shared == null)
                        continue;
                    // The text is converted to match the parameter's storage; an integer is
                    // truncated, so "2.7" sets 2, and other storage types are left unset.
                    if (shared.StorageType == StorageType.String)
                        manager.Set(shared, p.Value);
                    else if (shared.StorageType == StorageType.Double)
                        manager.Set(shared, StaticUtils.StringToDouble(p.Value));
                    else if (shared.StorageType == StorageType.Integer)
                        manager.Set(shared, (int)StaticUtils.StringToDouble(p.Value));
                }
            }
        }
    }
}
