/*
 * Builds Revit family symbols from McSymbol models and adds shared parameters to family documents.
 * The shorter createRfaSymbol overload forwards every argument to a longer overload, passing false
 * for its extra boolean, and hands on the caller's transaction by reference. addFamilyParameters
 * acts only on detail symbols: it opens its own transaction on the family document and adds five
 * shared parameters under the detail-components category.
 */
using System.Diagnostics.Contracts;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils;
using Welvidor.SymbolUtils;

namespace Welvidor.SymbolUtils
{
    /// <summary>
    /// To deal with the McSymbol to Revit related stuffs.
    /// </summary>
    public partial class CMcsToRfaUtils
    {
        /// <summary>
        /// Make sure the current project doc is not used later on.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="symbolTempType"></param>
        /// <param name="mcsSymbol"></param>
        /// <param name="mrvContentFolder"></param>
        /// <param name="symbolFolder"></param>
        /// <param name="scaleFactor"></param>
        /// <param name="projDocTr"></param>
        unsafe public static FamilySymbol createRfaSymbol(Document project, symbolTemplateType symbolTempType, CMcSymbolModel* mcsSymbol,
            string mrvContentFolder, string symbolFolder, short scaleFactor, ref Transaction projDocTr)
        {
            // Passed by reference, so the callee may reassign it; the caller should use projDocTr
            // as it stands after this returns.
            return createRfaSymbol(project, symbolTempType, mcsSymbol,
            mrvContentFolder, symbolFolder, scaleFactor, false, ref projDocTr);

        }

        /// <summary>
        /// addFamilyParameters
        /// </summary>
        /// <param name="familyDoc"></param>
        /// <param name="symbolTempType"></param>
        public static void addFamilyParameters(Document familyDoc, symbolTemplateType symbolTempType)
        {
            CParameterManager paramManager = null;

            // Only DetailSymbol adds parameters; every other template type falls to default, and
            // no transaction is opened.
            switch (symbolTempType)
            {
                case symbolTemplateType.DetailSymbol:
                    using (Transaction transaction = new Transaction(familyDoc, "Add family parameters"))
                    {
                        // Revit rejects document changes outside an open transaction, so it starts
                        // before any add. If an add throws, Commit is skipped and disposing the
                        // started transaction rolls all the additions back.
                        transaction.Start();
                        using (paramManager = new CParameterManager(familyDoc))
                        {
                            paramManager.addSharedFamilyParameter(CSharedParamId.UserCode, BuiltInCategory.OST_DetailComponents, -1);
                            paramManager.addSharedFamilyParameter(CSharedParamId.ov1, BuiltInCategory.OST_DetailComponents, -1);
                            paramManager.addSharedFamilyParameter(CSharedParamId.ov2, BuiltInCategory.OST_DetailComponents, -1);
                            paramManager.addSharedFamilyParameter(CSharedParamId.ov3, BuiltInCategory.OST_DetailComponents, -1);
                            paramManager.addSharedFamilyParameter(CSharedParamId.ov4, BuiltInCategory.OST_DetailComponents, -1);

                            // Commit runs while the parameter manager is still alive, so the
                            // manager is disposed only after the changes are committed.
                            transaction.Commit();
                        }

                    }
                    break;

                default:
                    break;

            }

        }
    }
}
