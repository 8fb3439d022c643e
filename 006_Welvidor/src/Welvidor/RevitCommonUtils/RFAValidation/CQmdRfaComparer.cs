/*
 * Checks a Revit family document against a QMD model that is reached through unmanaged pointers.
 * It walks the model's solid list and connection-point list and, for each entry, looks up the
 * family element whose "QmdPrimitiveData" dictionary holds the same "QmdPrimitiveId" string. It
 * then compares lengths, sketch profiles, sweep paths, and connector shape, size, position and
 * direction. Each mismatch is added to m_result as an Error or Warning, and its id is recorded in
 * m_failedQmdPrimitives so the same id is messaged only once. compareSolids and compareConnectors
 * dereference m_qmr and call m_result, so both must be assigned before either runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Welvidor.RevitCommonUtils.RFAValidation;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Media.Media3D;





namespace Welvidor.RevitCommonUtils.RFAValidation
{
    public partial class CQmdRfaComparer : IDisposable
    {

#region Members

        /// <summary>
        /// Collects every Error and Warning message produced by the comparisons; each compare
        /// method adds to it instead of returning a failure.
        /// </summary>
        COperationResult m_result;
        unsafe CQmodel* m_qm;
        /// <summary>
        /// QMD model being validated. compareSolids starts from its pSolidTree, compareConnectors
        /// from its m_pConnSet, and it is passed to each CQmdToRfaProfile built for profile and
        /// path conversion.
        /// </summary>
        unsafe CQmodelRfa* m_qmr;
        string m_qpdFamilyId;
        CQpd.partClassId m_partClassId;
        Document m_familyDocument;
        /// <summary>
        /// The four solid lists are refilled at the start of compareSolids and then searched by
        /// compareExtrusion, compareBlend, compareRevolve and compareSweep. Any of them can be null
        /// when CElementIter.findElements returns null.
        /// </summary>
        List<GenericForm> m_extrusionSet;
        List<GenericForm> m_blendSet;
        List<GenericForm> m_revolveSet;
        List<GenericForm> m_sweepSet;
        /// <summary>
        /// Filled by compareConnectors before its loop and searched per QMD connector.
        /// </summary>
        List<ConnectorElement> m_connectorSet;
        /// <summary>
        /// Blend length in Revit internal feet. comapareLength(Blend) multiplies it by 304.8 to get
        /// millimetres, and compareBlend calls getBlendData before that comparison.
        /// </summary>
        double m_qmrSolidLen;

        //This dictionary will store QmdPrimitiveIds of all failed solids and connectors
        Dictionary<int, string> m_failedQmdPrimitives;


        unsafe HWND__* m_hwnd;
        /// <summary>
        /// Text of the most recent failure; every reported mismatch overwrites it.
        /// </summary>
        string m_lastError;
        bool m_isRadiator;
        bool m_isWaterDevice;
#endregion Members

#region Constructors

        /// <summary>
        /// Only stores the document and creates empty failure and error state; m_qmr and m_result
        /// are not set here.
        /// </summary>
        public CQmdRfaComparer(Document familyDocument)
        {
            m_familyDocument = familyDocument;
            m_failedQmdPrimitives = new Dictionary<int, string>();
            m_lastError = String.Empty;
        }
#endregion Constructors

#region Methods

        void releaseResources()
        {
        }

        /// <summary>
        /// Builds a map from each family type's "magiProductId" value to that type. It does this by
        /// making every type current in turn, so FamilyManager.CurrentType is left on the last type
        /// visited. A product id shared by two types keeps the later type, and the method returns
        /// true whether or not the parameter exists.
        /// </summary>
        unsafe bool getFamilyTypesForProductID(ref Dictionary<string, FamilyType> qpdProductSet)
        {
            FamilyTypeSetIterator setIter = null;
            FamilyType familyType = null;
            FamilyParameter qpdProductParam = null;
            FamilyTypeSet familyTypeSet = null;

            familyTypeSet = m_familyDocument.FamilyManager.Types;
            setIter = familyTypeSet.ForwardIterator();
            setIter.Reset();

            while (setIter.MoveNext())
            {
                familyType = setIter.Current as FamilyType;
                m_familyDocument.FamilyManager.CurrentType = familyType;
                // The parameter is looked up by name on the family. Its value for the current type
                // is read on the next line, which is why the current type must be switched first.
                qpdProductParam = m_familyDocument.FamilyManager.get_Parameter("magiProductId");

                if (qpdProductParam != null)
                {
                    qpdProductSet[m_familyDocument.FamilyManager.CurrentType.AsString(qpdProductParam)] = familyType;
                }
            }
            return true;
        }

        /// <summary>
        /// Casts every element found for classType to GenericForm, so any element of another kind
        /// throws InvalidCastException. The method returns null, not an empty list, when
        /// findElements returns null.
        /// </summary>
        List<GenericForm> getRfaSolidElements(Type classType)
        {
            List<GenericForm> solidElementSet = null;
            List<Element> solidSet = null;

            solidSet = CElementIter.findElements(m_familyDocument, classType);

            if (solidSet != null)
            {
                solidElementSet = new List<GenericForm>();
                foreach (Element solidElement in solidSet)
                {
                    solidElementSet.Add((GenericForm)solidElement);
                }
                return solidElementSet;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// get qmd primitive Id from an element's qmd primitve data and 
        /// compare it with given id and find an element which mattches with given id
        /// </summary>
        /// <param name="qmdPrimitiveId"></param>
        /// <param name="solidElements"></param>
        /// <returns></returns>
        GenericForm getSolidElement(string qmdPrimitiveId, List<GenericForm> solidElements)
        {
            // Linear search that returns the first element whose stored "QmdPrimitiveId" string
            // equals qmdPrimitiveId; callers pass the QMD integer id through ToString.
            // solidElements must not be null, because foreach over a null list throws.
            GenericForm revitSolid = null;
            Dictionary<string, string> qmdPrimitiveData = null;
            string primitiveId = null;
        
            foreach (GenericForm solidElement in solidElements)
            {
                revitSolid = solidElement;
                CElementData revitSolidData = new CElementData(revitSolid);
                revitSolidData.tryGetDictionary("QmdPrimitiveData",ref qmdPrimitiveData);
            
                if (qmdPrimitiveData != null && qmdPrimitiveData.TryGetValue("QmdPrimitiveId", out primitiveId) && qmdPrimitiveId == primitiveId)
                {
                    return revitSolid;
                }
            }
            return null;
        }

        /// <summary>
        /// compare qmd curve and revit sketch profile
        /// </summary>
        /// <param name="qmrCurve"></param>
        /// <param name="profile"></param>
        /// <returns></returns>
        bool isQmdCurveInRfaSketch(Curve qmrCurve, CurveArrArray profile)
        {
            // A QMD curve matches when some RFA curve of the same runtime type has both endpoints
            // within 0.003 internal units, in either direction, and a matching midpoint. A
            // full-circle QMD arc instead needs matching arcs in two-curve loops.
            int arcCount = 0;
            bool circle = false;

            //Circles are modelled in RFA as a line + arc. Port does not have arcs, therefore
            //test 1: if the cycle 2Pi/radius = arcLenght (approximately) 
            //test 2: the qmd and rfa profiles must have two curves
            //test 3: this two curves in the isQmdCurveInRfaSketch call must be arcs that shares the center of circle and the same radius
            Arc qmrArc = qmrCurve as Arc;
            // Full-circle test: an arc of radius 0.5 and length π gives π/0.5 = 2π, so the
            // difference is 0 and the arc is treated as a circle; a half circle gives π and fails
            // the 0.00001 tolerance.
            if (qmrArc != null && Math.Abs(qmrArc.Length / qmrArc.Radius - 2*Math.PI) < 0.00001 )
                circle = true;

           
            foreach (CurveArray curveArr in profile)
            {
                foreach (Curve rfaCurve in curveArr)
                {
                    if (circle == false)
                    {
                        // Type names must be identical, so a QMD Line never matches an RFA Arc
                        // even when their endpoints coincide.
                        if ((qmrCurve.GetType().Name == rfaCurve.GetType().Name))
                        {
                            //check if one of the end point of qmdCurve match with one of the endpoints of RFAcurve
                            //check if mid point of qmdCurve mathc with mid point of RFACurve
                             bool start2start = (qmrCurve.Evaluate(0.0, true).DistanceTo(rfaCurve.Evaluate(0.0, true)) < 0.003);
                            bool start2End = (qmrCurve.Evaluate(0.0, true).DistanceTo(rfaCurve.Evaluate(1.0, true)) < 0.003);

                            bool isStartPointMatching = (start2start || start2End);

                            bool end2start = qmrCurve.Evaluate(1.0, true).DistanceTo(rfaCurve.Evaluate(0.0, true)) < 0.003;
                            bool end2End = qmrCurve.Evaluate(1.0, true).DistanceTo(rfaCurve.Evaluate(1.0, true)) < 0.003;

                            bool isEndPointMatching = (end2start || end2End);

                            // The midpoint at normalized parameter 0.5 is compared without regard
                            // to direction. For lines and arcs, a reversed curve has the same
                            // midpoint, and the check rejects an arc that shares endpoints but
                            // bulges the other way.
                            bool mid2Mid = qmrCurve.Evaluate(0.5, true).DistanceTo(rfaCurve.Evaluate(0.5, true)) < 0.003;


                            if (isStartPointMatching && isEndPointMatching && mid2Mid)
                                return true;
                        }
                    }
                    else
                    {
                        // Only loops with exactly two curves are considered for a circle; a QMD
                        // circle never matches a loop of one, three or more curves.
                        if (circle == true && curveArr.Size == 2)
                        {
                            Arc arc = rfaCurve as Arc;
                            if (arc != null)
                            {
                                // An RFA arc counts toward the circle only if its center and
                                // radius are each within 0.003 of the QMD arc; the second such arc
                                // returns true.
                                if ((qmrArc.Center.DistanceTo(arc.Center) < 0.003) && (Math.Abs(qmrArc.Radius - arc.Radius) < 0.003))
                                {
                                    arcCount++;
                                    if (arcCount == 2) //Ok, the revit is also a circle
                                        return true;
                                }
                            }
                            continue;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Refreshes the four solid lists and then visits every QMD solid, dispatching on
        /// solidType. Each branch reports its own mismatches, swept blends only get a Warning
        /// saying they are not tested, and other solidType values are skipped. The method always
        /// returns true.
        /// </summary>
        unsafe bool compareSolids()
        {

            CQmrSolid* qmrSolid;
            string message = null;

            m_extrusionSet = getRfaSolidElements(typeof(Extrusion));
            m_blendSet = getRfaSolidElements(typeof(Blend));
            m_revolveSet = getRfaSolidElements(typeof(Autodesk.Revit.DB.Revolution));
            m_sweepSet = getRfaSolidElements(typeof(Autodesk.Revit.DB.Sweep));
            
            // The walk begins at pSolidTree and follows pPrev until null, so m_qmr must point to a
            // loaded model.
            qmrSolid = m_qmr->pSolidTree;

            while (qmrSolid != null)
            {
                switch (qmrSolid->solidType)
                {
                    case CQmrSolid.solidTypeId.extrusion:
                        compareExtrusion(qmrSolid);
                        break;
                    case CQmrSolid.solidTypeId.blend:
                        compareBlend(qmrSolid);
                        break;
                    case CQmrSolid.solidTypeId.revolve:
                        compareRevolve(qmrSolid);
                        break;
                    case CQmrSolid.solidTypeId.sweep:
                        compareSweep(qmrSolid);
                        break;
                    case CQmrSolid.solidTypeId.swept_blend:
                        int qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);
                        message = "QMD SweptBlend: " + qmdPrimitiveId;
                        m_result.addMessage(COperationResultMessage.MessageType.Warning, message, "Swept blend testing not supported");
                        break;

                }
                qmrSolid = qmrSolid->pPrev;
            }

            return true;
        }

        /// <summary>
        /// Visits each QMD connection point through pNext. Points for which
        /// CQmdToRfaConnectorManager.connectorExist returns false are skipped. The others are
        /// looked up by id in the RFA connector list; a missing one is an Error, reported once per
        /// id. The method always returns true.
        /// </summary>
        unsafe bool compareConnectors()
        {
            CQmrConnectionPoint* qmrConnector;
            ConnectorElement connectorElement = null;
            string message = null;

            m_connectorSet = getRfaConnectorElements();
            qmrConnector = m_qmr->m_pConnSet;
            while (qmrConnector != null)
            {
                if (!CQmdToRfaConnectorManager.connectorExist(m_qmr, qmrConnector))
                {
                    qmrConnector = qmrConnector->pNext;
                    continue;
                }

                // The QMD integer id is turned into a string because the RFA side stores
                // "QmdPrimitiveId" as a string value.
                connectorElement = getConnectorElement(qmrConnector->iQmdPrimitiveId.ToString(), m_connectorSet);
                if (connectorElement != null)
                {
                    compareConnector(qmrConnector, connectorElement);
                }
                else
                {
                    //Connector was not found in Rfa
                    // test if this is already logged to messages
                    if (!m_failedQmdPrimitives.ContainsKey(qmrConnector->iQmdPrimitiveId)) //the error is not found in go
                    {
                         message = "QMD Connector: " + qmrConnector->iQmdPrimitiveId;
                        m_lastError = "Qmd connector is not found in Rfa";
                        m_result.addMessage(COperationResultMessage.MessageType.Error, message, m_lastError);
                        m_failedQmdPrimitives[qmrConnector->iQmdPrimitiveId] = "Failed";
                    }
                    else
                    {
                        m_failedQmdPrimitives[qmrConnector->iQmdPrimitiveId] = "Failed";
                    }
                }
                qmrConnector = qmrConnector->pNext;
            }
            return true;
        }

        /// <summary>
        /// Same pattern as getRfaSolidElements, for ConnectorElement; it returns null when
        /// findElements returns null, and compareConnectors passes that result straight into
        /// getConnectorElement.
        /// </summary>
        List<ConnectorElement> getRfaConnectorElements()
        {
            List<ConnectorElement> connectorElements = null;
            List<Element> connectorSet = null;

            connectorSet = CElementIter.findElements(m_familyDocument, typeof(ConnectorElement));

            if (connectorSet != null)
            {
                connectorElements = new List<ConnectorElement>();
                foreach (Element connectorElement in connectorSet)
                {
                    connectorElements.Add((ConnectorElement)connectorElement);
                }
                return connectorElements;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// get qmd primitive Id from an element's qmd primitve data and 
        /// compare it with given id and find an element which mattches with given id
        /// </summary>
        /// <param name="qmdPrimitiveId"></param>
        /// <param name="connectorElements"></param>
        /// <returns></returns>
        ConnectorElement getConnectorElement(string qmdPrimitiveId, List<ConnectorElement> connectorElements)
        {
            // Returns the first connector whose stored "QmdPrimitiveId" equals the given string,
            // or null if none does. connectorElements must not be null.
            ConnectorElement rfaConnector = null;
            Dictionary<string, string> qmdPrimitiveData = null;
            string primitiveId = null;
            foreach (ConnectorElement connectorElement in connectorElements)
            {
                rfaConnector = connectorElement;
                CElementData rfaConnectorData = new CElementData(rfaConnector);
                rfaConnectorData.tryGetDictionary("QmdPrimitiveData", ref qmdPrimitiveData);
                if (qmdPrimitiveData != null && qmdPrimitiveData.TryGetValue("QmdPrimitiveId", out primitiveId) && qmdPrimitiveId == primitiveId)
                {
                    return rfaConnector;
                }
            }
            return null;
        }

          
            
        unsafe bool compareConnector(CQmrConnectionPoint* qmdConnector, ConnectorElement connectorElement)
        {
            // The value returned by getQmdPrimitiveId is bucketed by hundreds to choose which
            // checks run; the method returns true on every path.
            int connectorType = CQmrConnectionPoint.getQmdPrimitiveId(qmdConnector);
            if (connectorType < 200)
            {
                return true;
            }
            else if (connectorType < 300)
            {
                comparePosition(qmdConnector, connectorElement);
                compareDirection(qmdConnector, connectorElement);
                compareShapeAndSize(qmdConnector, connectorElement);

            }

            else if (connectorType < 700)
            {
                comparePosition(qmdConnector, connectorElement);
                compareDirection(qmdConnector, connectorElement);
                compareShapeAndSize(qmdConnector, connectorElement);

            }
            else if (connectorType < 800)
            {
                comparePosition(qmdConnector, connectorElement);
            }
            else if (connectorType < 900)
            {
                comparePosition(qmdConnector, connectorElement);
            }
            else
            {
                return true;
            }
            return true;

        }

        /// <summary>
        /// Round QMD connectors must be Round in the RFA with a matching diameter; rectangular ones
        /// must be Rectangular with matching width and height. A connector that is neither is not
        /// checked. All results are reported through m_result, and the method always returns true.
        /// </summary>
        unsafe bool compareShapeAndSize(CQmrConnectionPoint* qmrConnector, ConnectorElement connectorElement)
        {
           
            string message = null;
            string message2 = null;
            string message3 = null;

            // A shape mismatch is reported instead of a size mismatch, never both, because the
            // size test is in the else branch.
            if (CQmrConnectionPoint.isRound(qmrConnector))
            {
                if (connectorElement.Shape != ConnectorProfileType.Round)
                {
                    message = "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + qmrConnector->iQmdPrimitiveId;
                    if (!m_failedQmdPrimitives.ContainsKey(qmrConnector->iQmdPrimitiveId)) //the error is not found in go
                    {
                        m_lastError = "Rfa connector shape is different than qmd connector shape";
                        m_result.addMessage(COperationResultMessage.MessageType.Error, message, m_lastError);

                        m_failedQmdPrimitives[qmrConnector->iQmdPrimitiveId] = "Failed";
                    }
                    else
                    {
                        m_failedQmdPrimitives[qmrConnector->iQmdPrimitiveId] = "Failed";
                    }
                }
                else if (Math.Abs(qmrConnector->iSizeA - (connectorElement.Radius * 2.0 * 304.8)) > 0.8)
                {
                    if (!m_failedQmdPrimitives.ContainsKey(qmrConnector->iQmdPrimitiveId)) //the error is not found in go
                    {
                        message2 = "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + qmrConnector->iQmdPrimitiveId;
                        m_lastError = "Rfa connector size is different than qmd connector size";
                        m_result.addMessage(COperationResultMessage.MessageType.Error, message2, m_lastError);

                        m_failedQmdPrimitives[qmrConnector->iQmdPrimitiveId] = "Failed";
                    }
                    else
                    {
                        m_failedQmdPrimitives[qmrConnector->iQmdPrimitiveId] = "Failed";
                    }

                }
            }
            else if (CQmrConnectionPoint.isRect(qmrConnector))
            {
                // Here a rectangular shape mismatch is reported once per id, and the id is added
                // to m_failedQmdPrimitives.
                if (connectorElement.Shape != ConnectorProfileType.Rectangular)
                {
                    message3 = "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + qmrConnector->iQmdPrimitiveId;
                    if (!m_failedQmdPrimitives.ContainsKey(qmrConnector->iQmdPrimitiveId)) //the error is not found in go
                    {
                        m_lastError = "Rfa connector shape is different than qmd connector shape";
                        m_result.addMessage(COperationResultMessage.MessageType.Error, message3, m_lastError);
                    }
                    m_failedQmdPrimitives[qmrConnector->iQmdPrimitiveId] = "Failed";
                }
                else if (Math.Abs(qmrConnector->iSizeB - connectorElement.Width * 304.8) > 0.8 ||
                         Math.Abs(qmrConnector->iSizeA - connectorElement.Height * 304.8) > 0.8)
                {
                    if (!m_failedQmdPrimitives.ContainsKey(qmrConnector->iQmdPrimitiveId)) //the error is not found in go
                    {
                        message = "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + qmrConnector->iQmdPrimitiveId;
                        m_lastError = "Rfa connector size is different than qmd connector size";
                        m_result.addMessage(COperationResultMessage.MessageType.Error, message, m_lastError);

                        m_failedQmdPrimitives[qmrConnector->iQmdPrimitiveId] = "Failed";
                    }
                    else
                    {
                        m_failedQmdPrimitives[qmrConnector->iQmdPrimitiveId] = "Failed";
                    }
                }
            }

            return true;

        }
        /// <summary>
        /// When the extrusion is found, length and profile are both checked, and each can add its
        /// own Warning. When it is not found, a single Error is raised per QMD id.
        /// </summary>
        unsafe bool compareExtrusion(CQmrSolid* qmrSolid)
        {
            GenericForm revitSolid = null;
            string message = null;

            int qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);
            revitSolid = getSolidElement(qmdPrimitiveId.ToString(), m_extrusionSet);
            if (revitSolid != null)
            {
                //Compare length
                comapareLength(qmrSolid, revitSolid as Autodesk.Revit.DB.Extrusion);
                comapareProfile(qmrSolid, revitSolid as Autodesk.Revit.DB.Extrusion);

            }
            else
            {
                if (!m_failedQmdPrimitives.ContainsKey(CQmrSolid.getQmdPrimitiveId(qmrSolid)))
                {
                    qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);
                    message = "QMD Ext: " + qmdPrimitiveId;
                    m_lastError = "Qmd extrusion is not found in Rfa";
                    m_result.addMessage(COperationResultMessage.MessageType.Error, message, m_lastError);

                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";
                }
                else
                {
                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";
                }
            }

            return true;
        }
        /// <summary>
        /// Blend length comes from m_qmrSolidLen and not from qmrSolid, so this result depends on
        /// the value in place when compareBlend calls it. For example, m_qmrSolidLen 0.5 gives
        /// 152.4 mm; a blend with end 0.5 and start 0 also gives 152.4 mm, so the difference is 0
        /// and nothing is reported.
        /// </summary>
        unsafe bool comapareLength(CQmrSolid* qmrSolid, Blend blend)
        {

            double qmrSolidLength = m_qmrSolidLen * 304.8; //in mm

            string message = null;

            // The absolute value makes the comparison independent of whether the end offset is
            // above or below the start offset.
            double rfaSolidLength = Math.Abs(blend.get_Parameter(BuiltInParameter.BLEND_END_PARAM).AsDouble() -
                 blend.get_Parameter(BuiltInParameter.BLEND_START_PARAM).AsDouble()) * 304.8;

            // Length differences above 0.8 mm are reported as a Warning, not an Error, and the
            // message includes the family type that is current at that moment.
            if (Math.Abs(qmrSolidLength - rfaSolidLength) > 0.8)
            {
                if (!m_failedQmdPrimitives.ContainsKey(CQmrSolid.getQmdPrimitiveId(qmrSolid))) //the error is not found in go
                {
                    int qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);
                    message = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA Blend: " + blend.Id.IntegerValue + ", QMD Blend: " + qmdPrimitiveId;
                    m_lastError = "Rfa blend length is different than qmd blend length";
                    m_result.addMessage(COperationResultMessage.MessageType.Warning, message, m_lastError);
                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";
                }
                else
                {
                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";
                }

            }
            return true;
        }

        /// <summary>
        /// Unlike the blend overload, the QMD length is read directly from
        /// extrusion_solid.dfLength, which is already in millimetres. For example, dfLength 100
        /// against an RFA end of 0.328 and a start of 0 gives 99.97 mm, a 0.03 mm difference that
        /// passes.
        /// </summary>
        unsafe bool comapareLength(CQmrSolid* qmrSolid, Extrusion extrusion)
        {

            double qmrSolidLength = qmrSolid->extrusion_solid.dfLength; //in mm

            string message = null;

            double rfaSolidLength = Math.Abs(extrusion.get_Parameter(BuiltInParameter.EXTRUSION_END_PARAM).AsDouble() -
                 extrusion.get_Parameter(BuiltInParameter.EXTRUSION_START_PARAM).AsDouble()) * 304.8;

            if (Math.Abs(qmrSolidLength - rfaSolidLength) > 0.8)
            {
                if (!m_failedQmdPrimitives.ContainsKey(CQmrSolid.getQmdPrimitiveId(qmrSolid))) //the error is not found in go
                {
                    int qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);
                    message = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA Ext: " + extrusion.Id.IntegerValue + ", QMD Ext: " + qmdPrimitiveId;
                    m_lastError = "Rfa extrusion length is different than qmd extrusion length";
                    m_result.addMessage(COperationResultMessage.MessageType.Warning, message, m_lastError);
                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";
                }
                else
                {
                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";
                }

            }
            return true;
        }

        /// <summary>
        /// Converts each QMD profile into RFA curves and checks that every curve appears in the
        /// blend's matching sketch. Profile 0 is checked against BottomProfile and profile 1
        /// against TopProfile. Any later profile keeps TopProfile and is not translated. Failures
        /// are keyed by the QMD profile id, not the solid id.
        /// </summary>
        unsafe bool comapareProfile(CQmrSolid* qmrSolid, Blend blend)
        {
            CurveArrArray sketchProfile = null;
            XYZ globalOrigin = null;
            XYZ profileNormal = null;
            XYZ topOrigin = null;
            XYZ topNormal = null;

            for (int i = 0; i < qmrSolid->iProfileCount; i++)
            {
                
                CQmrProfileCurve* qmrProfileCurve = qmrSolid->ppProfileList[i];
                // A new converter is created for every profile; each call returns the profile
                // curves together with their plane origin and normal.
                CQmdToRfaProfile qmdToRfaProfile = new CQmdToRfaProfile(m_familyDocument, m_qmr,true);
                CRfaProfile rfaProfile = qmdToRfaProfile.createRfaProfile(qmrSolid->ppProfileList[i]);

                if (i == 0)
                {
                    sketchProfile = blend.BottomProfile;
                    globalOrigin = rfaProfile.origin;
                    profileNormal = rfaProfile.normal;
                }

                if (i == 1)
                {
                    sketchProfile = blend.TopProfile;
                    topOrigin = rfaProfile.origin;
                    topNormal = rfaProfile.normal;
                }
                CurveArrArray profileByList = new CurveArrArray();

                //Blend's both profiles must be translated on the same line, on the first profile-plane
                //Volume of difference between blends can be large(fitting data grouped!) 
                if (i == 1)
                {
                // dist_tp2bp is the blend height in internal feet. It is used as the distance to
                // move the top QMD profile.
                double dist_tp2bp =  Math.Abs(blend.get_Parameter(BuiltInParameter.BLEND_END_PARAM).AsDouble() -
                     blend.get_Parameter(BuiltInParameter.BLEND_START_PARAM).AsDouble());
                
                    Plane plane = new Plane(topNormal, topOrigin);
                    XYZ p2 = CQmdToRfaUtils.projectToPlane(plane, globalOrigin);
                    // Unit vector from the bottom-profile origin toward its projection on the
                    // top-profile plane. Translating by its negative times the height on the next
                    // line moves the top curves back toward the bottom-profile plane before
                    // matching.
                    XYZ translationline = p2.Subtract(globalOrigin).Normalize();
                    Transform transform = Transform.CreateTranslation(translationline.Multiply(-dist_tp2bp));
                
                    foreach (CurveArray ca in rfaProfile.profileByList)
                    {
                        CurveArray tca = new CurveArray();
                        foreach (Curve orig in ca)
                        {
                            tca.Append(orig.CreateTransformed(transform));
                        }
                        profileByList.Append(tca);
                    }
                }
                else
                {
                    // The bottom profile, and any profile past index 1, is compared without
                    // translation.
                    profileByList = rfaProfile.profileByList;
                }
                foreach (CurveArray b in profileByList)
                {

                    foreach (Curve qmdCurve in b)
                    {
                        // For arc or ellipse QMD profiles, closed (cyclic) generated curves are
                        // skipped, so only open curves are matched one to one against the sketch.
                        if (CQmrProfileCurve.isArc(qmrProfileCurve) || CQmrProfileCurve.isEllipse(qmrProfileCurve))
                        {
                            //check for arc, which is modelled in revit as line + arc
                            if (qmdCurve.IsCyclic == true)
                                continue;
                        }

                        // The first unmatched curve of a profile produces a Warning. Later
                        // unmatched curves of the same profile find the id already in
                        // m_failedQmdPrimitives and only rewrite it, while matching continues with
                        // the next curve.
                        if (isQmdCurveInRfaSketch(qmdCurve, sketchProfile) == false)
                        {
                                //solid failed, message to log window

                                if (!m_failedQmdPrimitives.ContainsKey(CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve))) //the error is not found in go
                                {
                                    int qmdProfileId = CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve);
                                    int qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);

                                    string message = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA Blend: " + blend.Id.IntegerValue + ", QMD Blend: " + qmdPrimitiveId + ", QMD Profile: " + qmdProfileId;

                                    m_lastError = "Rfa profile is different than Qmd profile";
                                    m_result.addMessage(COperationResultMessage.MessageType.Warning, message, m_lastError);
                                    m_failedQmdPrimitives[CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve)] = "Failed";
                                }
                                else
                                {
                                    m_failedQmdPrimitives[CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve)] = "Failed";
                                }

                                continue;
 
                        }
                    }

                }
            }
            
            return true;
        }
        /// <summary>
        /// Matches every curve of each converted QMD profile against the extrusion's single sketch
        /// profile. The QMD curves are shifted when the extrusion's end offset is non-zero.
        /// Failures are keyed by profile id and reported as Warnings.
        /// </summary>
        unsafe bool comapareProfile(CQmrSolid* qmrSolid, Extrusion extrusion)
        {
            string currentTypeName = m_familyDocument.FamilyManager.CurrentType.Name;
            CurveArrArray sketchProfile = extrusion.Sketch.Profile;
            for (int i = 0; i < qmrSolid->iProfileCount; i++)
            {

                CQmrProfileCurve* qmrProfileCurve = qmrSolid->ppProfileList[i];
                CQmdToRfaProfile qmdToRfaProfile = new CQmdToRfaProfile(m_familyDocument, m_qmr,true);
                CRfaProfile rfaProfile = qmdToRfaProfile.createRfaProfile(qmrSolid->ppProfileList[i]);

                // The end offset is read inside the loop, so each profile uses the same value.
                double extEndOffset = extrusion.get_Parameter(BuiltInParameter.EXTRUSION_END_PARAM).AsDouble();
                
                CurveArrArray profileByList = new CurveArrArray();

                 

                // When the end offset is non-zero, the QMD curves are moved against the
                // sketch-plane normal by that offset. For example, an offset of 0.5 with normal
                // (0,0,1) moves the curves by (0,0,-0.5).
                if (extEndOffset != 0)//extrusion is cut in end, cut will be included in sketchplane
                {
                    XYZ planeNormal = extrusion.Sketch.SketchPlane.GetPlane().Normal.Negate();
                    
                    Transform transform = Transform.CreateTranslation(planeNormal.Multiply(extEndOffset));
                
                    foreach (CurveArray ca in rfaProfile.profileByList)
                    {
                        CurveArray tca = new CurveArray();
                        foreach (Curve orig in ca)
                        {
                            tca.Append(orig.CreateTransformed(transform));
                        }
                        profileByList.Append(tca);
                    }
                }
                else
                {
                    profileByList = rfaProfile.profileByList;
                }
                foreach (CurveArray ca in profileByList)
                {

                    foreach (Curve qmdCurve in ca)
                    {
                        if (CQmrProfileCurve.isArc(qmrProfileCurve) || CQmrProfileCurve.isEllipse(qmrProfileCurve))
                        {
                            //check for arc, which is modelled in revit as line + arc
                            if (qmdCurve.IsCyclic == true)
                                continue;
                        }

                        // An unmatched curve raises one Warning per profile id; the message names
                        // the type that is current at that moment.
                        if (isQmdCurveInRfaSketch(qmdCurve, sketchProfile) == false)
                        {

                                //solid failed, message to log window
                                if (!m_failedQmdPrimitives.ContainsKey(CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve))) //the error is not found in go
                                {
                                    int qmdProfileId = CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve);
                                    int qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);

                                    string message = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA Ext: " + extrusion.Id.IntegerValue + ", QMD Ext: " + qmdPrimitiveId + ", QMD Profile: " + qmdProfileId;

                                    m_lastError = "Rfa profile is different than Qmd profile";
                                    m_result.addMessage(COperationResultMessage.MessageType.Warning, message, m_lastError);
                                    m_failedQmdPrimitives[CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve)] = "Failed";
                                }
                                else
                                {
                                    m_failedQmdPrimitives[CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve)] = "Failed";
                                }

                                continue;
                            
                        }
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// getBlendData runs before the lookup result is checked, so it runs even when no RFA blend
        /// matches. When the blend is found, length and then profile are compared.
        /// </summary>
        unsafe bool compareBlend(CQmrSolid* qmrSolid)
        {
            GenericForm revitSolid = null;
            string message = null;

            int qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);
            revitSolid = getSolidElement(qmdPrimitiveId.ToString(), m_blendSet);
            getBlendData(qmrSolid);
            
            if (revitSolid != null)
            {
                //Compare length
                comapareLength(qmrSolid, revitSolid as Blend);
                comapareProfile(qmrSolid, revitSolid as Blend);
            }
            else
            {
                if (!m_failedQmdPrimitives.ContainsKey(CQmrSolid.getQmdPrimitiveId(qmrSolid)))
                {

                    qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);
                    message = "QMD Blend: " + qmdPrimitiveId;
                    m_lastError = "Qmd blend is not found in Rfa";
                    m_result.addMessage(COperationResultMessage.MessageType.Error, message, m_lastError);
                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";
                }
                else
                {
                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";
                }

            }
            return true;
        }

        /// <summary>
        /// Only the profile of a revolve is compared; no length or angle check is made here.
        /// </summary>
        unsafe bool compareRevolve(CQmrSolid* qmrSolid)
        {
            GenericForm revitSolid = null;
           
            string message = null;
            //Find a revit solid whose QmdPrimitiveId matches given eqpdPrimitiveId
            int qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);
            // Assumes m_revolveSet is non-null; getSolidElement cannot iterate a null list.
            revitSolid = getSolidElement(qmdPrimitiveId.ToString(), m_revolveSet);
            if (revitSolid != null)
            {
                comapareProfile(qmrSolid, revitSolid as Revolution);
            }
            else
            {
                if (!m_failedQmdPrimitives.ContainsKey(CQmrSolid.getQmdPrimitiveId(qmrSolid)))
                {

                    qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);
                    message = "QMD Revolve: " + qmdPrimitiveId;
                    m_lastError = "Qmd revolve is not found in Rfa";
                    m_result.addMessage(COperationResultMessage.MessageType.Error, message, m_lastError);
                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";

                }
                else
                {
                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";
                }

            }
            return true;
        }

        /// <summary>
        /// A found sweep gets both a profile check and a path check, and each can record its own
        /// Warning.
        /// </summary>
        unsafe bool compareSweep(CQmrSolid* qmrSolid)
        {
            GenericForm revitSolid = null;
            string message = null;
            //Find a revit solid whose QmdPrimitiveId matches given eqpdPrimitiveId
            int qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);
            revitSolid = getSolidElement(qmdPrimitiveId.ToString(), m_sweepSet);
            if (revitSolid != null)
            {
                comapareProfile(qmrSolid, revitSolid as Sweep);
                comaparePath(qmrSolid, revitSolid as Sweep);
            }
            else
            {
                // Like the other solid kinds, the first time a sweep is not found its id is
                // stored in m_failedQmdPrimitives, so the same id is reported only once.
                if (!m_failedQmdPrimitives.ContainsKey(CQmrSolid.getQmdPrimitiveId(qmrSolid)))
                {
                    qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);
                    message = "QMD Sweep: " + qmdPrimitiveId;
                    m_lastError = "Qmd sweep is not found in Rfa";
                    m_result.addMessage(COperationResultMessage.MessageType.Error, message, m_lastError);
                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";
                }
                else
                {
                    m_failedQmdPrimitives[CQmrSolid.getQmdPrimitiveId(qmrSolid)] = "Failed";
                }

            }

            return true;
        }

        unsafe bool comaparePath(CQmrSolid* qmrSolid, Sweep sweep)
        {
            

            // profileIndex selects which QMD profile serves as the sweep path. Its id is used in
            // the message and as the failure key, so a path failure and a profile failure of the
            // same profile share one entry.
            CQmrProfileCurve* qmrProfileCurve = qmrSolid->ppProfileList[qmrSolid->m_path.profileIndex];
            int qmdProfileId = CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve);
            CurveArrArray sketchProfile = sweep.PathSketch.Profile;

            CQmdToRfaProfile qmdToRfaProfile = null;
            CRfaSweepPath rfaPath;

            qmdToRfaProfile = new CQmdToRfaProfile(m_familyDocument, m_qmr,true);
            // The QMD path is rebuilt into RFA curves so it can be matched curve by curve against
            // sweep.PathSketch.Profile.
            rfaPath = qmdToRfaProfile.createRfaPath(qmrSolid->m_path.profileIndex);

            foreach (Curve rfaCurve in rfaPath.curveArr) 
            {
                // Every QMD path curve must match a curve in the sweep's path sketch. The first
                // miss gives a Warning, later misses only refresh the failure entry, and the loop
                // still visits every curve.
                if (isQmdCurveInRfaSketch(rfaCurve, sketchProfile) == false)
                {
           
                        //solid failed, message to log window
                        if (!m_failedQmdPrimitives.ContainsKey(CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve))) //the error is not found in go
                        {
                           
                            int qmdPrimitiveId = CQmrSolid.getQmdPrimitiveId(qmrSolid);

                            string message = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA Sweep: " + sweep.Id.IntegerValue + ", QMD Sweep: " + qmdPrimitiveId + ", QMD Profile: " + qmdProfileId;

                            m_lastError = "Rfa sweep path is different than Qmd profile";
                            m_result.addMessage(COperationResultMessage.MessageType.Warning, message, m_lastError);
                            m_failedQmdPrimitives[CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve)] = "Failed";
                        }
                        else
                        {
                            m_failedQmdPrimitives[CQmrProfileCurve.getQmdPrimitiveId(qmrProfileCurve)] = "Failed";
                        }

                        continue;
                }
            }
            return true;

        }

        /// <summary>
        /// Compute sweep rfa profile location. 
        /// profile Location computed by using path and profile. 
        /// sketch can not be used because it is on another location. 
        /// </summary>
        /// <param name="rfaProfile"></param>
        /// <param name="rfaPath"></param>
        /// <param name="profileLocation"></param>
        /// <param name="profileNormal"></param>
        /// <returns></returns>
        bool getSweepRfaProfileLocation(CurveArrArray rfaProfile, CurveArrArray rfaPath, ref XYZ profileLocation, ref XYZ profileNormal)
        {
            // Only the first loop of rfaProfile is used, because of the break after it is copied.
            IList<Autodesk.Revit.DB.Curve> curves = new List<Autodesk.Revit.DB.Curve>();

            foreach (CurveArray profilePart in rfaProfile)
            {
                foreach (Curve partCurve in profilePart)
                {
                    curves.Add(partCurve);
                }
                break;
            }
            CurveLoop loop = Autodesk.Revit.DB.CurveLoop.Create(curves);
            IList<CurveLoop> loopSet = new List<CurveLoop>();
            loopSet.Add(loop);
            // A unit-height extrusion of the profile loop gives a solid whose base face lies in
            // the profile plane. That face can then be intersected with the path.
            Solid solid = Autodesk.Revit.DB.GeometryCreationUtilities.CreateExtrusionGeometry(loopSet, loop.GetPlane().Normal, 1.0);

            foreach (Autodesk.Revit.DB.Face face in solid.Faces)
            {
                PlanarFace planarFace = face as PlanarFace;

                if (planarFace != null)
                {
                    // The face is kept only if it is parallel to the loop plane (cross product
                    // length below 0.00001) and lies in it (distance below 0.000001). This selects
                    // the base cap and rejects the top cap and side faces.
                    if (loop.GetPlane().Normal.CrossProduct(planarFace.Normal).GetLength() < 0.00001)
                    {
                        if (Math.Abs(CQmdToRfaUtils.distanceToPlane(loop.GetPlane(), loop.GetPlane().Origin, planarFace.Origin)) < 0.000001)
                        {
                            // Only curves of the first path loop are intersected. The first curve
                            // with exactly one intersection point gives the location and the face
                            // normal; zero or several hits move on to the next curve.
                            foreach (CurveArray path in rfaPath)
                            {
                                foreach (Curve curve in path)
                                {
                                    IntersectionResultArray result;

                                    planarFace.Intersect(curve, out result);

                                    if (result != null && result.Size == 1)
                                    {
                                        Autodesk.Revit.DB.IntersectionResult iResult = result[0];
                                        profileLocation = iResult.XYZPoint;
                                        profileNormal = planarFace.FaceNormal;
                                        return true;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }

            // Reached when no coplanar face exists or no first-loop path curve crosses it exactly
            // once; profileLocation and profileNormal are then left unchanged.
            return false;
        }

        /// <summary>
        /// Only the first loop of the path sketch is examined, so an open result says nothing about
        /// any later loops.
        /// </summary>
        bool isSweepPathOpen(Sketch pathSketch)
        {
            IList<Autodesk.Revit.DB.Curve> pathCurves = new List<Autodesk.Revit.DB.Curve>();

            foreach (CurveArray path in pathSketch.Profile)
            {
                foreach (Curve curve in path)
                {
                    pathCurves.Add(curve);
                }
                break;
            }
            CurveLoop loop = Autodesk.Revit.DB.CurveLoop.Create(pathCurves);

            return loop.IsOpen();
        }


        /// <summary>
        /// Draws a QMD curve set and an RFA profile into an already open document whose path
        /// contains "ProfleDrawTest"; it returns false without drawing if no such document is open.
        /// QMD curves become reference lines and RFA curves stay model curves, so the two sets can
        /// be told apart.
        /// </summary>
        bool drawQmdRfaProfiles(CurveArray qmdProfile, CurveArrArray rfaProfile)
        {
            Autodesk.Revit.ApplicationServices.Application app = m_familyDocument.Application;
            Document testDoc = null;
            foreach (Document doc in app.Documents)
            {
                if ((doc.PathName).Contains(@"ProfleDrawTest"))
                {
                    testDoc = doc;
                    break;
                }
            }
            if (testDoc == null)
                return false;
            using (Transaction tr1 = new Transaction(testDoc, "tr1"))
            {
                // All curve creation happens inside this one transaction and is committed
                // together.
                tr1.Start();
                SketchPlane sketchPlaneQmd = CQmdToRfaUtils.createSketchPlane(testDoc, qmdProfile);
                SketchPlane sketchPlaneRfa = null;
                foreach (CurveArray currentProfile in rfaProfile)
                {
                    // The RFA sketch plane comes from the first loop only, and every RFA loop is
                    // drawn on it.
                    sketchPlaneRfa = CQmdToRfaUtils.createSketchPlane(testDoc, currentProfile);
                    break;
                }
                //Qmd profile lines must be a reference line, so that
                //arc + line, which used to model circle in revit profile does not mess up the illustration 
                foreach (ModelCurve mc in testDoc.FamilyCreate.NewModelCurveArray(qmdProfile, sketchPlaneQmd))
                {
                    mc.ChangeToReferenceLine();
                }
                foreach (CurveArray profile in rfaProfile)
                {
                    
                    // The curves are created by NewModelCurveArray itself; the empty loop body
                    // does nothing with the returned curves.
                    foreach (ModelCurve mc in testDoc.FamilyCreate.NewModelCurveArray(profile, sketchPlaneRfa))
                    {
                    }
                }
                tr1.Commit();
                return true;
            }
        }

        /// <summary>
        /// Same as the overload above, but the QMD side is a set of loops. Its sketch plane is
        /// built from the first QMD loop and all QMD loops are drawn on it as reference lines.
        /// </summary>
        bool drawQmdRfaProfiles(CurveArrArray qmdProfile, CurveArrArray rfaProfile)
        {
            Autodesk.Revit.ApplicationServices.Application app = m_familyDocument.Application;
            Document testDoc = null;
            foreach (Document doc in app.Documents)
            {
                if ((doc.PathName).Contains(@"ProfleDrawTest"))
                {
                    testDoc = doc;
                    break;
                }
            }
            if (testDoc == null)
                return false;
            using (Transaction tr1 = new Transaction(testDoc, "tr1"))
            {
                tr1.Start();
                SketchPlane sketchPlaneQmd=null,sketchPlaneRfa=null;
                foreach (CurveArray currentProfile in qmdProfile)
                {
                    sketchPlaneQmd = CQmdToRfaUtils.createSketchPlane(testDoc, currentProfile);
                    break;
                }
                foreach (CurveArray currentProfile in rfaProfile)
                {
                    sketchPlaneRfa = CQmdToRfaUtils.createSketchPlane(testDoc, currentProfile);
                    break;
                }
                //Qmd profile lines must be a reference line, so that
                //arc + line, which used to model circle in revit profile does not mess up the illustration 
                foreach (CurveArray currentProfile in qmdProfile)
                {
                    foreach (ModelCurve mc in testDoc.FamilyCreate.NewModelCurveArray(currentProfile, sketchPlaneQmd))
                    {
                        mc.ChangeToReferenceLine();
                    }
                }
                foreach (CurveArray profile in rfaProfile)
                {
                    
                    foreach (ModelCurve mc in testDoc.FamilyCreate.NewModelCurveArray(profile, sketchPlaneRfa))
                    {
                    }
                }
                tr1.Commit();
                return true;
            }
        }
#endregion Methods

#region IDisposable Members

        /// <summary>
        /// Standard dispose pattern. Only an explicit Dispose call passes true and reaches
        /// releaseResources.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            if (disposing)
                this.releaseResources();
        }

        public void Dispose()
        {
            // After disposing, the object is removed from finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
#endregion IDisposable Members

          

    }
    }
