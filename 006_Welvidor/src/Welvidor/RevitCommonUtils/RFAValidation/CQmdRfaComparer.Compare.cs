using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils.RFAValidation
{
    public partial class CQmdRfaComparer
    {
        /// <summary>
        /// Checks the family against its QMD→RFA model: every solid and connector of the model
        /// must have its element in the family, with the same length, profiles and path. The
        /// family type whose "magiProductId" is qpdFamilyId is made current first. Returns the
        /// findings; a check that cannot run is reported as an error.
        /// </summary>
        public unsafe COperationResult compare(CQmodel* qm, CQmodelRfa* qmr, string qpdFamilyId, CQpd.partClassId partClassId)
        {
            m_qm = qm;
            m_qmr = qmr;
            m_qpdFamilyId = qpdFamilyId;
            m_partClassId = partClassId;
            m_result = new COperationResult();
            m_failedQmdPrimitives.Clear();

            Dictionary<string, FamilyType> productTypes = new Dictionary<string, FamilyType>();
            getFamilyTypesForProductID(ref productTypes);
            FamilyType productType;
            if (qpdFamilyId != null && productTypes.TryGetValue(qpdFamilyId, out productType))
            {
                m_familyDocument.FamilyManager.CurrentType = productType;
            }
            else if (qpdFamilyId != null)
            {
                m_result.addMessage(COperationResultMessage.MessageType.Error, "Product: " + qpdFamilyId, "No family type has this product id");
            }

            try
            {
                compareSolids();
                compareConnectors();
            }
            catch (Exception ex)
            {
                m_lastError = ex.Message;
                m_result.addMessage(COperationResultMessage.MessageType.Error, "QMD model", m_lastError);
            }
            return m_result;
        }

        /// <summary>
        /// Reads the blend's height (distance from the top profile's origin to the bottom profile's
        /// plane, in feet) into m_qmrSolidLen.
        /// </summary>
        unsafe void getBlendData(CQmrSolid* qmrSolid)
        {
            m_qmrSolidLen = 0.0;
            if (qmrSolid->iProfileCount < 2)
            {
                return;
            }
            CQmdToRfaProfile qmdToRfaProfile = new CQmdToRfaProfile(m_familyDocument, m_qmr, true);
            CRfaProfile bottom = qmdToRfaProfile.createRfaProfile(qmrSolid->ppProfileList[0]);
            CRfaProfile top = qmdToRfaProfile.createRfaProfile(qmrSolid->ppProfileList[1]);
            m_qmrSolidLen = Math.Abs(CQmdToRfaUtils.distanceToPlane(new Plane(bottom.normal, bottom.origin), bottom.origin, top.origin));
        }

        unsafe bool comapareProfile(CQmrSolid* qmrSolid, Revolution revolution)
        {
            return compareProfileCurves(qmrSolid, revolution.Sketch.Profile, -1, "RFA Revolve: " + revolution.Id.IntegerValue + ", QMD Revolve: ");
        }

        /// <summary>
        /// The sweep's profile sketch against the QMD profiles other than its path.
        /// </summary>
        unsafe bool comapareProfile(CQmrSolid* qmrSolid, Sweep sweep)
        {
            return compareProfileCurves(qmrSolid, sweep.ProfileSketch.Profile, qmrSolid->m_path.profileIndex, "RFA Sweep: " + sweep.Id.IntegerValue + ", QMD Sweep: ");
        }

        /// <summary>
        /// Every curve of the QMD profiles (but skipIndex) must be in sketchProfile; closed arcs of
        /// arc and ellipse profiles are skipped, as Revit draws them as line + arc. A mismatch is
        /// a warning, once per profile.
        /// </summary>
        unsafe bool compareProfileCurves(CQmrSolid* qmrSolid, CurveArrArray sketchProfile, int skipIndex, string subject)
        {
            for (int i = 0; i < qmrSolid->iProfileCount; i++)
            {
                if (i == skipIndex)
                {
                    continue;
                }
                CQmrProfileCurve* qmrProfileCurve = qmrSolid->ppProfileList[i];
                CQmdToRfaProfile qmdToRfaProfile = new CQmdToRfaProfile(m_familyDocument, m_qmr, true);
                CRfaProfile rfaProfile = qmdToRfaProfile.createRfaProfile(qmrProfileCurve);
                bool arcProfile = CQmrProfileCurve.isArc(qmrProfileCurve) || CQmrProfileCurve.isEllipse(qmrProfileCurve);
                foreach (CurveArray ca in rfaProfile.profileByList)
                {
                    foreach (Curve qmdCurve in ca)
                    {
                        if ((arcProfile && qmdCurve.IsCyclic) || isQmdCurveInRfaSketch(qmdCurve, sketchProfile))
                        {
                            continue;
                        }
                        int qmdProfileId = CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve);
                        if (!m_failedQmdPrimitives.ContainsKey(qmdProfileId))
                        {
                            string message = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", " + subject + CQmrSolid.getQmdPrimitiveId(qmrSolid) + ", QMD Profile: " + qmdProfileId;
                            m_lastError = "Rfa profile is different than Qmd profile";
                            m_result.addMessage(COperationResultMessage.MessageType.Warning, message, m_lastError);
                        }
                        m_failedQmdPrimitives[qmdProfileId] = "Failed";
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The connection point's location is held by the native model, which this library cannot
        /// read: the check is reported as not done.
        /// </summary>
        unsafe bool comparePosition(CQmrConnectionPoint* qmrConnector, ConnectorElement connectorElement)
        {
            m_result.addMessage(COperationResultMessage.MessageType.Warning, "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + qmrConnector->iQmdPrimitiveId, "Connector position testing not supported");
            return true;
        }

        /// <summary>
        /// As comparePosition, for the connection point's direction.
        /// </summary>
        unsafe bool compareDirection(CQmrConnectionPoint* qmrConnector, ConnectorElement connectorElement)
        {
            m_result.addMessage(COperationResultMessage.MessageType.Warning, "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + qmrConnector->iQmdPrimitiveId, "Connector direction testing not supported");
            return true;
        }
    }
}
