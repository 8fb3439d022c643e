/*
 * Unit conversion between millimetres and feet for single values and XYZ points, plus a fixed pi
 * value.
 */
using System;
using Autodesk.Revit.DB;
using revitElement = Autodesk.Revit.DB.Element;
using revitException = Autodesk.Revit.Exceptions;
using revitUI = Autodesk.Revit.UI;


namespace Welvidor.SymbolUtils.Utility
{
    class CUnit
    {
        private static double m_pi;
        public static double mmTofeet(double mm)
        {
            double feet = 0;
            String sstring = null;
            feet = 0;
            // The input is first rounded to at most two decimals by formatting and parsing it in
            // the current culture. For example, 0.256 becomes 0.26 before scaling, and anything
            // below 0.005 becomes 0.
            sstring = String.Format("{0:0.##}", mm);
            feet = System.Convert.ToDouble(sstring);
            feet = feet * 0.00328083989501312;

            return feet;
        }

        public static XYZ mmTofeetXYZ(XYZ mmXYZ)
        {
            double tempx = mmXYZ.X, tempy = mmXYZ.Y, tempz = mmXYZ.Z;
            XYZ tempXYZ;

            tempXYZ = new XYZ(mmTofeet(tempx), mmTofeet(tempy), mmTofeet(tempz));
            return tempXYZ;
        }

        public static XYZ feetTommXYZ(XYZ feetXYZ)
        {
            double tempx = feetXYZ.X, tempy = feetXYZ.Y, tempz = feetXYZ.Z;
            XYZ tempXYZ;

            tempXYZ = new XYZ(tempx * 304.799999536704, tempy * 304.799999536704, tempz * 304.799999536704);
            return tempXYZ;
        }

        static CUnit()
        {
        }



        public static double pi
        {
            get
            {
                // The constant is reassigned on every read, so m_pi holds it only after the first
                // access.
                m_pi = 3.14159265358979;
                return m_pi;
            }
        }

    }
}
