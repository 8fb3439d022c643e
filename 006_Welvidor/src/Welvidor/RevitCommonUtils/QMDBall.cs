/*
 * Builds a solid sphere in a family document by revolving a half-disc about its own diameter. The
 * caller sets Radius and the inherited m_normal and m_basePoint, then calls Ball, which sketches
 * on a plane through m_basePoint with normal m_normal. Exceptions are caught and recorded in the
 * inherited error fields rather than thrown.
 */
using System;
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
    #region PerCommonBall
    public class QMDBall : Welvidor.RevitCommonUtils.QMDBase
    {
        #region QMDBall data members

        /// <summary>
        /// Written only through Radius; it stays 0 if never set, and Ball then raises it to the
        /// minimum.
        /// </summary>
        private double m_radius;
        #endregion
        #region QMDBall properties
        public double Radius
        {
            set { m_radius = value; }
        }

        #endregion

        #region QMDBall methods
        public void Ball(Autodesk.Revit.ApplicationServices.Application m_revitApp, 
            Autodesk.Revit.DB.Document m_familyDocument)
        {
            Autodesk.Revit.Creation.FamilyItemFactory FamilyCreator = null;

          
            
                    XYZ rP1 = null;
                    XYZ rP2 = null; 
                    Plane PreSetPlane = null;//SetPlane;
                    SketchPlane operSP = null;//OperateSketchPlane;

                    Arc H_R_Start = null; 
                    XYZ start_P = null; 
                    XYZ end_P = null;
                    CurveArrArray moudularCurveArrArray = null; 
                    CurveArray CurveArr = null;
                    Unit u_1 = null; 
                    double K1;
                    try
                    {
                        FamilyCreator = m_familyDocument.FamilyCreate;

                      
                        PreSetPlane = m_revitApp.Create.NewPlane(m_normal, m_basePoint);

                       
                        operSP = SketchPlane.Create(m_familyDocument, PreSetPlane);
                        u_1 = new Unit();
                        // K1, from mmTofeet(15.0), is the smallest radius accepted; a smaller or
                        // unset radius is raised to it, and the field keeps the raised value.
                        K1 = u_1.mmTofeet(15.0);
                        if (m_radius < K1)
                        {
                            m_radius = K1;
                        }
                        // The ends at -π/2 and π/2 lie on opposite sides of the center, so the
                        // chord between them is a diameter and the arc plus chord close a
                        // half-disc.
                        H_R_Start = Arc.Create(PreSetPlane, m_radius, -Math.PI / 2.0, Math.PI / 2.0);
                        moudularCurveArrArray = new CurveArrArray();
                        CurveArr = new CurveArray();
                        start_P = new XYZ();
                        end_P = new XYZ();
                        start_P = H_R_Start.GetEndPoint(0);
                        end_P = H_R_Start.GetEndPoint(1);
                        Line mLine_2 = Line.CreateBound(start_P, end_P);
                        // bLine is the same diameter again, used as the revolution axis; turning
                        // the half-disc through 2π about it sweeps the whole sphere.
                        Line bLine = Line.CreateBound(start_P, end_P);
                        CurveArr.Append(H_R_Start);
                        CurveArr.Append(mLine_2);
                        moudularCurveArrArray.Append(CurveArr);

                        Revolution b6 = FamilyCreator.NewRevolution(true, moudularCurveArrArray, operSP, bLine, 0, 2.0 * Math.PI);

                    }
                    catch (System.Exception ex)
                    {
                        // The failure is not rethrown, so the caller must check m_errCount or
                        // geomErr to learn that nothing was built.
                        m_errCount = m_errCount + 1;
                        geomErr = 1;
                        m_errorInfo = m_errorInfo + "QMDBall/" + "Unexpected exceptions occur When Creating Ball : " + ex.ToString() + "\r\n";
                    }
     }


        #endregion
        public QMDBall()
        { }
        }
        #endregion
    
}
