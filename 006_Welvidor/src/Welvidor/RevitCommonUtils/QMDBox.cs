/*
 * Builds a thin flat solid in a family document by extruding a four-point outline along m_normal.
 * The caller sets ProfilePointArray and ExclutionThikness, plus the inherited m_normal, and then
 * calls Box. The first outline point fixes the sketch plane. The extrusion is created and its
 * offsets are then reset so that its depth equals the thickness. Errors are recorded in the
 * inherited error fields and are not thrown.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Autodesk.Revit.Exceptions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Creation;

namespace Welvidor.RevitCommonUtils
{
    #region QMDBox
    public class QMDBox:Welvidor.RevitCommonUtils.QMDBase
    {
        #region QMDBox members
        double m_exclutionThikness;
        /// <summary>
        /// Needs at least four points in one plane normal to m_normal. Only indices 0 to 3 are
        /// read.
        /// </summary>
        List<XYZ> m_pointArray;
        #endregion

        #region QMDBox properties
        
        public double ExclutionThikness
        {
            set {m_exclutionThikness=value;}
        }
        public List<XYZ> ProfilePointArray
        {
            set { m_pointArray = value; }
        }
        #endregion

        #region QMDBox methods
        public void Box(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
        {
            Autodesk.Revit.Creation.FamilyItemFactory FamilyCreator = null;
           

                    CurveArray moudularCurveArray = null;
                    XYZ HP1 = null; 
                    XYZ HP2 = null; 
                    XYZ HP3 = null; 
                    XYZ HP4 = null;                                  
                    Extrusion HT = null;
                    CurveArrArray HCurveArrArray = null;
                    XYZ HFirstPoint = null;
                    Plane HSetPlane = null;//SetPlane;
                    double tDouble; 
                    SketchPlane HoperPlane = null;//OperateSketchPlane;
                    try
                    {
                        FamilyCreator = m_familyDocument.FamilyCreate;
                        HFirstPoint = new XYZ();
                        HFirstPoint = m_pointArray[0];
                        // The sketch plane passes through the first outline point, so the other
                        // three points must lie in that same plane.
                        HSetPlane = m_revitApp.Create.NewPlane(m_normal, HFirstPoint);

                        HoperPlane = SketchPlane.Create(m_familyDocument, HSetPlane);

                        HCurveArrArray = new CurveArrArray();
                        moudularCurveArray = new CurveArray();
                        HP1 = new XYZ();
                        HP2 = new XYZ();
                        HP3 = new XYZ();
                        HP4 = new XYZ();
                        HP1 = m_pointArray[0];
                        HP2 = m_pointArray[1];
                        HP3 = m_pointArray[2];
                        HP4 = m_pointArray[3];
                        // The lines run 0→1→2→3→0 and close one loop, so the points must be listed
                        // in order around the outline, not across it.
                        Line HL1 = Line.CreateBound(HP1, HP2); Line HL2 = Line.CreateBound(HP2, HP3); Line HL3 = Line.CreateBound(HP3, HP4); Line HL4 = Line.CreateBound(HP4, HP1);
                        moudularCurveArray.Append(HL1); moudularCurveArray.Append(HL2); moudularCurveArray.Append(HL3); moudularCurveArray.Append(HL4);
                        HCurveArrArray.Append(moudularCurveArray);
                        Unit u_1 = new Unit();
                        tDouble = u_1.mmTofeet(0.1);
                        // A thickness below twice mmTofeet(0.1) is raised to that floor, and the
                        // field keeps the raised value.
                        if (m_exclutionThikness < 2.0 * tDouble)
                        {
                            m_exclutionThikness = 2.0 * tDouble;
                        }
                        // The end value of 0.1 is only a starting value. The two offsets set next
                        // replace it, so the depth runs from the sketch plane out to
                        // m_exclutionThikness.
                        HT = FamilyCreator.NewExtrusion(true, HCurveArrArray, HoperPlane, 0.1);
                        HT.StartOffset = 0.0;
                        HT.EndOffset = m_exclutionThikness;


                    }
                    catch (System.Exception ex)
                    {
                        // A null list or one with fewer than four points throws inside the try and
                        // lands here, and no extrusion is made.
                        m_errCount = m_errCount + 1;
                        geomErr = 1;
                        m_errorInfo = m_errorInfo + "QMDBox/" + "Unexpected exceptions occur When creating Box : " + ex.ToString() + "\r\n";
                    } 
            }


        #endregion
        public QMDBox()
        { }
        }
        #endregion
    
}
