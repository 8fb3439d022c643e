/*
 * Builds a product family from settings read through an XML parser. openQb copies the QPD file
 * named in the XML to a temporary path and opens it with the DDQ file. createProductFamily
 * resolves the class, product ID and names, and applies an optional size. The two override methods
 * then adjust the family's QModel parameters and geometry build flags. The parser and the
 * temporary QPD copy are state shared by these methods until Dispose, which disposes the parser
 * and deletes the copy.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.ApplicationServices;
using System.IO;

namespace Welvidor.RevitCommonUtils
{
    public partial class CPluginFamilyCreator : IDisposable
    {
        private Autodesk.Revit.ApplicationServices.Application m_app;

        private Document m_project;

        private Stream m_xmlStream;

        private CXmlParser m_xmlParser;

        /// <summary>
        /// Path of the working copy of the QPD file, which openQb overwrites and releaseResources
        /// deletes; it is set to null when the copy fails, so disposal then skips the delete.
        /// </summary>
        private String m_tempQpdPath;

        public CPluginFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, 
                                    Document project,
                                    Stream xmlStream)
        {
            m_app = application;
            m_project = project;
            m_xmlStream = xmlStream;

            m_xmlParser = new CXmlParser();
            m_tempQpdPath = StaticUtils.getTempFileName();
        }

        unsafe public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both branches end in releaseResources, so the parser is disposed and the temp file
        /// deleted whichever way disposal is reached.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                disposeManaged();
            }
            else
            {
                releaseResources();
            }
        }

        private void disposeManaged()
        {
            releaseResources();
        }

        private void releaseResources()
        {
            IDisposable parser;
            if ((m_xmlParser != null))
            {
                parser = m_xmlParser;
                if (parser != null)
                {
                    parser.Dispose();
                }
            }
            // A delete that throws is only traced, not rethrown, so Dispose still completes.
            if ((m_tempQpdPath != null))
            {
                try
                {
                    System.IO.File.Delete(m_tempQpdPath);
                }
                catch (Exception ex)
                {
                    StaticUtils.traceError(m_app, ex.Message);
                }
            }
        }

        unsafe private bool overrideQModelParams(CQbase* qb, CProductFamily productFamily)
        {
            // A missing or empty //QModelParams value is not an error: the method returns true and
            // leaves qb untouched. Only a present value is handed to the family, and the family's
            // result is returned.
            String qmodelParams = "";
            if (!m_xmlParser.queryStringValue("//QModelParams", ref qmodelParams))
            {
                return true;
            }
            if (String.IsNullOrEmpty(qmodelParams))
            {
                return true;
            }
            return productFamily.overrideQModelParams(qb, qmodelParams);
        }

        private bool overrideQModelBuildFlags(CProductFamily productFamily)
        {
            // Both flags must be present; if either query fails, the build level keeps its current
            // value and true is returned. CatalogueMode 1 with RemoveInvisibleGeometry 1 drops all
            // non-existing items, and 0 with 1 drops user-added and inconsistent catalog items.
            // Any other pair, such as 1 with 0, falls to DropAllCatUserItems.
            int catalogueMode = 0;
            int removeInvisibleGeometry = 0;
            if (!m_xmlParser.queryIntValue("//CatalogueMode", ref catalogueMode))
            {
                return true;
            }
            if (!m_xmlParser.queryIntValue("//RemoveInvisibleGeometry", ref removeInvisibleGeometry))
            {
                return true;
            }
            if (((catalogueMode == 1) && (removeInvisibleGeometry == 1)))
            {
                productFamily.qGeometryLevelForConversion = 
                    QmodelGeometryBuildFalg.DropAllNotExistingItems;
            }
            else if (((catalogueMode == 0) && (removeInvisibleGeometry == 1)))
            {
                productFamily.qGeometryLevelForConversion = 
                    QmodelGeometryBuildFalg.DropUserAdded | 
                            QmodelGeometryBuildFalg.DropInconsistentCatalog;
            }
            else
            {
                productFamily.qGeometryLevelForConversion = 
                    QmodelGeometryBuildFalg.DropAllCatUserItems;
            }
            return true;
        }

        /// <summary>
        /// templateFolder is an output for the caller, filled from //TemplateFolder; all three XML
        /// values must exist before any file is touched.
        /// </summary>
        unsafe private bool openQb(ref String templateFolder, CQbase* qb)
        {
            String qpdFileName = "";
            String ddqFileName = "";
            if (!m_xmlParser.queryStringValue("//QPD/Filename", ref qpdFileName))
            {
                StaticUtils.traceError(m_app, "qpd file path missing from XML");
                return false;
            }
            if (!m_xmlParser.queryStringValue("//DDQ/Filename", ref ddqFileName))
            {
                StaticUtils.traceError(m_app, "ddq file path missing from XML");
                return false;
            }
            if (!m_xmlParser.queryStringValue("//TemplateFolder", ref templateFolder))
            {
                StaticUtils.traceError(m_app, "Template folder missing from XML");
                return false;
            }
            try
            {
                // The QPD is opened through an overwritten copy, so the file named in the XML is
                // not the one opened.
                System.IO.File.Copy(qpdFileName, m_tempQpdPath, true);
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_app, ex.Message);
                // Clearing the path stops releaseResources from trying to delete the temp path
                // after a failed copy.
                m_tempQpdPath = null;
                return false;
            }
            if (!QpdUtils.openQb(qb, ddqFileName, m_tempQpdPath, true))
            {
                StaticUtils.traceError(m_app, "Open Qb failed");
                return false;
            }
            else
            {
                return true;
            }
        }

        unsafe private CProductFamily createProductFamily(CQbase* qb)
        {
            int classId = 0;
            String productId = "";
            String rfaName = "";
            String familyName = "";
            String symbolRfaPath = "";
            String templateFolder = "";
            String className = "";

            // The class ID comes from //QPDClass/Id, or else is converted from //QPDClass/Name;
            // with neither, null is returned.
            if (!m_xmlParser.queryIntValue("//QPDClass/Id", ref classId))
            {
                if (m_xmlParser.queryStringValue("//QPDClass/Name", ref className))
                {
                    classId = QpdUtils.partClassNameToId(className);
                }
                else
                {
                    return null;
                }
            }
            if (!m_xmlParser.queryStringValue("//ProductID", ref productId))
            {
                return null;
            }
            if (m_xmlParser.queryStringValue("//RfaName", ref rfaName))
            {
                StaticUtils.RemoveIllegalRfaCharacters(ref rfaName);
            }
            // The family name is the product ID with illegal Revit characters stripped, while
            // RfaName is optional and cleaned only when present.
            familyName = productId;
            StaticUtils.RemoveIllegalRevitCharacters(ref familyName);
            m_xmlParser.queryStringValue("//TemplateFolder", ref templateFolder);
            m_xmlParser.queryStringValue("//SymbolRfaName", ref symbolRfaPath);
            // A symbol file name is joined to the template folder: folder Templates and name
            // Sym.rfa give Templates\Sym.rfa. If //TemplateFolder is absent, the folder is empty
            // and the result starts with a backslash.
            if (!String.IsNullOrEmpty(symbolRfaPath))
            {
                symbolRfaPath = (templateFolder + ("\\" + symbolRfaPath));
            }
            CProductFamily productFamily = CProductFamily.createProductFamily(qb, classId, productId, rfaName, familyName, symbolRfaPath);
            if ((productFamily == null))
            {
                return null;
            }
            int width = 0;
            m_xmlParser.queryIntValue("//ProductSize/Width", ref width);
            // Size is applied only for a positive width. The exact-type checks mean subclasses of
            // the duct or radiator family get no size. A duct with no positive height gets only
            // its width, while a radiator takes the height as read, even zero.
            if (width > 0)
            {
                int height = 0;
                m_xmlParser.queryIntValue("//ProductSize/Height", ref height);
                if (productFamily.GetType() == typeof(CDuctComponentFamily))
                {
                    CDuctComponentFamily ductFamily = (CDuctComponentFamily)productFamily;
                    if (height > 0)
                    {
                        QpdNative.setDuctSize(ductFamily.ductSize, (short)width, (short)height);
                    }
                    else
                    {
                        QpdNative.setDuctWidth(ductFamily.ductSize, (short)width);
                    }
                }
                else if (productFamily.GetType() == typeof(CRadiatorFamily))
                {
                    CRadiatorFamily radiatorFamily = (CRadiatorFamily)productFamily;
                    radiatorFamily.length = (short)width;
                    radiatorFamily.height = (short)height;
                }
            }
            return productFamily;
        }
    }
}
