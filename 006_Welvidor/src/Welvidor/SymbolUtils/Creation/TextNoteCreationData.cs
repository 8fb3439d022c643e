/*
 * Holds the placement and content of one text note as read-only values: an origin point, base and
 * up direction vectors, a text size, the text and an alignment. One of two constructors fixes the
 * values, and getter-only properties expose them, so an instance cannot change after it is built.
 */
using Autodesk;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using probCommonUtils = Welvidor.RevitCommonUtils;
using revitDB = Autodesk.Revit.DB;
using revitElement = Autodesk.Revit.DB.Element;
using revitException = Autodesk.Revit.Exceptions;
using revitUI = Autodesk.Revit.UI;


namespace Welvidor.SymbolUtils.Creation
{
    class TextNoteCreationData
    {
        private XYZ m_origin, m_baseVec, m_upVec;
        private double m_textSize;
        private HorizontalTextAlignment m_textAlign;
        private textAlignmentFlag m_txtAlignFlag;
        private string m_text;

        /// <summary>
        /// Sets the alignment only through textAlignmentFlag. m_textAlign keeps its enum default,
        /// so textAlign on an instance built here returns that default rather than a chosen value.
        /// </summary>
        public TextNoteCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, textAlignmentFlag textAlignFlag ,string text)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
        }
        /// <summary>
        /// Mirrors the other constructor but sets m_textAlign and leaves m_txtAlignFlag at its enum
        /// default. A reader must know which constructor built the instance to know which alignment
        /// property carries meaning.
        /// </summary>
        public TextNoteCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, HorizontalTextAlignment textAlign, string text)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_textAlign = textAlign;
            m_text = text;
        }

        #region properties
        public XYZ origin
        {
            get
            {
                XYZ ret = m_origin;
                return ret;
            }
        }
        public XYZ baseVec
        {
            get
            {
                XYZ ret = m_baseVec;
                return ret;
            }
        }
        public XYZ upVec
        {
            get
            {
                XYZ ret = m_upVec;
                return ret;
            }
        }
        public double textSize
        {
            get
            {
                double ret = m_textSize;
                return ret;
            }
        }
        public textAlignmentFlag textAlignFlag
        {
            get
            {
                textAlignmentFlag ret = m_txtAlignFlag;
                return ret;
            }
        }

        public string text
        {
            get
            {
                string ret = m_text;
                return ret;
            }
        }

        public HorizontalTextAlignment textAlign
        {
            get { return m_textAlign; }
        }

        
       #endregion




    }
}
