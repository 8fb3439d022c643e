using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils.Creation;
using Welvidor.SymbolUtils.Utility;

namespace Welvidor.SymbolUtils.Geometry
{
    /// <summary>
    /// Writes a static (model) 2D symbol into a generic model family: plain curves become model
    /// curves, filled shapes become 1 mm thick solid extrusions and texts become model texts, all
    /// on the XY plane through the origin. Each call runs in its own transaction; failures are
    /// counted in errCount and described in errInfo.
    /// </summary>
    class CStatic2D
    {
        private Document m_familyDocument;
        private int m_errCount;
        private string m_errorInfo;

        public CStatic2D(Document familyDocument)
        {
            m_familyDocument = familyDocument;
        }

        public int errCount
        {
            get { return m_errCount; }
        }

        public string errInfo
        {
            get { return m_errorInfo; }
        }

        public bool createModelCurves(CurveArray curveArr)
        {
            using (CTransaction trans = new CTransaction(m_familyDocument, "Static 2D curves"))
            {
                if (curveArr == null || curveArr.IsEmpty)
                {
                    return false;
                }
                trans.start();
                try
                {
                    SketchPlane sketchPlane = new CSupport().createSketchPlane(m_familyDocument);
                    if (m_familyDocument.FamilyCreate.NewModelCurveArray(curveArr, sketchPlane) == null)
                    {
                        return trans.rollBack();
                    }
                }
                catch (Exception ex)
                {
                    m_errCount++;
                    m_errorInfo += "CStatic2D/ Creating Model Curves : " + ex.Message + "\r\n";
                    return trans.rollBack();
                }
                return trans.commit();
            }
        }

        /// <summary>
        /// One solid extrusion per shape; a shape that fails is counted and skipped, and the
        /// transaction commits when at least one extrusion was made.
        /// </summary>
        public bool create2DShapes(List<CurveArrArray> shapes)
        {
            bool created = false;
            using (CTransaction trans = new CTransaction(m_familyDocument, "Static 2D shapes"))
            {
                if (shapes == null || shapes.Count == 0)
                {
                    return false;
                }
                trans.start();
                SketchPlane sketchPlane = new CSupport().createSketchPlane(m_familyDocument);
                foreach (CurveArrArray shape in shapes)
                {
                    try
                    {
                        if (m_familyDocument.FamilyCreate.NewExtrusion(true, shape, sketchPlane, CUnit.mmTofeet(1.0)) != null)
                        {
                            created = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        m_errCount++;
                        m_errorInfo += "CStatic2D/ Creating Solid Extrusion : " + ex.Message + "\r\n";
                    }
                }
                if (!created)
                {
                    return trans.rollBack();
                }
                return trans.commit();
            }
        }

        public bool createModelTexts(List<ModelTextCreationData> modelTextDataList)
        {
            using (CTransaction trans = new CTransaction(m_familyDocument, "Static 2D texts"))
            {
                trans.start();
                try
                {
                    SketchPlane sketchPlane = new CSupport().createSketchPlane(m_familyDocument);
                    if (!CModelText2D.createModelTexts(m_familyDocument, modelTextDataList, sketchPlane))
                    {
                        return trans.rollBack();
                    }
                }
                catch (Exception ex)
                {
                    m_errCount++;
                    m_errorInfo += "CStatic2D/ Creating Model Texts : " + ex.Message + "\r\n";
                    return trans.rollBack();
                }
                return trans.commit();
            }
        }
    }
}
