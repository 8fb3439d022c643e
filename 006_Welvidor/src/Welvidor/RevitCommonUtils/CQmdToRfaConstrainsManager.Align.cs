using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    partial class CQmdToRfaConstrainsManager
    {
        public CQmdToRfaConstrainsManager(Document familyDoc)
        {
            m_familyDoc = familyDoc;
            m_rfaViews = new CRfaView(familyDoc);
            m_rfaRefPlanes = new CRfaRefrencePlane(familyDoc);
            m_endPointConstriants = new Dictionary<int, List<XYZ>>();
        }

        /// <summary>
        /// Aligns the geometry behind geometryRef to the reference plane behind planeRef in view.
        /// </summary>
        public Dimension addAligment(View view, Reference planeRef, Reference geometryRef)
        {
            try
            {
                return m_familyDoc.FamilyCreate.NewAlignment(view, planeRef, geometryRef);
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addAligment, exception: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Constrains the ends of a line of a rotatable (CA) profile to the reference planes their
        /// points are recorded against: an end lying on such a plane is aligned to it, any other
        /// gets a locked dimension to it. The line's own plane is skipped, and an end already tied
        /// to a plane is not tied again.
        /// </summary>
        public void addDimToLinesEndPointsOnCA(View view, ModelCurve sktCv, CRfaCurve rfaCv)
        {
            for (int end = 0; end < 2; end++)
            {
                CRfaProfilePoint point = rfaCv.getEndPoint(end);
                XYZ endPoint = sktCv.GeometryCurve.GetEndPoint(end);
                foreach (CRfaReference rfaRef in point.rfaDimensions)
                {
                    if (rfaRef.referenceId == rfaCv.getReferenceId())
                    {
                        continue;
                    }
                    ReferencePlane refPlane = m_rfaRefPlanes.getRefrencePlane(Convert.ToString(rfaRef.referenceId));
                    if (refPlane == null)
                    {
                        continue;
                    }
                    List<XYZ> done;
                    if (!m_endPointConstriants.TryGetValue(rfaRef.referenceId, out done))
                    {
                        done = new List<XYZ>();
                        m_endPointConstriants[rfaRef.referenceId] = done;
                    }
                    if (done.Exists(p => p.DistanceTo(point.rfaPoint) < 1e-05))
                    {
                        continue;
                    }
                    XYZ onPlane = CQmdToRfaUtils.projectToPlane(refPlane.GetPlane(), endPoint);
                    if (onPlane.DistanceTo(endPoint) < 1e-05)
                    {
                        addAligment(view, refPlane.GetReference(), sktCv.GeometryCurve.GetEndPointReference(end));
                    }
                    else
                    {
                        ReferenceArray refArr = new ReferenceArray();
                        refArr.Append(refPlane.GetReference());
                        refArr.Append(sktCv.GeometryCurve.GetEndPointReference(end));
                        addDimRefToRef2(view, refArr, onPlane, endPoint, true);
                    }
                    done.Add(point.rfaPoint);
                }
            }
        }
    }
}
