/*
 * Builds a Revit family from a request XML. CreateFamily reads the XML and opens the product
 * database into a stack CQbase. It then calls createFamily, which makes the product family,
 * applies the QModel parameter overrides and build flags, and passes the result to CFamilyCreator.
 * The database is closed in a finally block however creation ends.
 */
using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CPluginFamilyCreator
    {
        /// <summary>
        /// Builds the family the request XML describes (product database, product, template
        /// folder, QModel overrides), loads it into the project and returns its symbol; null on
        /// failure, with the reason in the journal.
        /// </summary>
        public unsafe FamilySymbol CreateFamily()
        {
            if (!m_xmlParser.openXmlForRead(m_xmlStream))
            {
                StaticUtils.traceError(m_app, "CPluginFamilyCreator: request XML can't be read: " + m_xmlParser.errorDesc());
                return null;
            }
            String templateFolder = "";
            CQbase qbase = new CQbase();
            // qb points at a stack local, so it stays valid only while CreateFamily runs; nothing
            // reached through createFamily may keep it.
            CQbase* qb = &qbase;
            if (!openQb(ref templateFolder, qb))
                return null;
            try
            {
                return createFamily(templateFolder, qb);
            }
            finally
            {
                QpdDatabase.close(qb);
            }
        }

        private unsafe FamilySymbol createFamily(String templateFolder, CQbase* qb)
        {
            // The using disposes the product family on every return, including after the creator
            // has built the symbol.
            using (CProductFamily productFamily = createProductFamily(qb))
            {
                if (productFamily == null)
                {
                    StaticUtils.traceError(m_app, "CPluginFamilyCreator: product not found in the product database");
                    return null;
                }
                if (!overrideQModelParams(qb, productFamily))
                {
                    StaticUtils.traceError(m_app, "CPluginFamilyCreator: QModel parameters can't be applied");
                    return null;
                }
                overrideQModelBuildFlags(productFamily);
                using (CFamilyCreator creator = new CFamilyCreator(m_app, m_project, templateFolder, qb))
                {
                    return creator.createFamily(productFamily, m_xmlParser);
                }
            }
        }
    }
}
