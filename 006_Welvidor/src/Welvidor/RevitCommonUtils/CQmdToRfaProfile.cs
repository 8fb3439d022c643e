using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Turns the profiles and sweep paths of a QMD→RFA model into Revit curves. The model and its
    /// profile curves are native (CQmodelRfa, CQmrProfileCurve); their reader is not part of this
    /// library, so both conversions report that instead of guessing the geometry.
    /// </summary>
    public unsafe class CQmdToRfaProfile
    {
        private Document m_familyDoc;
        private CQmodelRfa* m_qmr;
        private bool m_forValidation;

        public CQmdToRfaProfile(Document familyDoc, CQmodelRfa* qmr, bool forValidation)
        {
            m_familyDoc = familyDoc;
            m_qmr = qmr;
            m_forValidation = forValidation;
        }

        public CRfaProfile createRfaProfile(CQmrProfileCurve* profileCurve)
        {
            throw new NotSupportedException("QMD profile: the native QMD model reader is not available");
        }

        public CRfaSweepPath createRfaPath(int profileIndex)
        {
            throw new NotSupportedException("QMD sweep path " + profileIndex + ": the native QMD model reader is not available");
        }
    }
}
