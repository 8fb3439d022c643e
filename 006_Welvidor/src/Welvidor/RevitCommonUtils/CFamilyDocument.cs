using System.Collections.Generic;
using System.Text;
using System.Diagnostics;  /*to profile EXE (stopwatch class) */
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils
{/// <summary>
 /// Encapsulate a Familydocument : store and create all parameters necessary for the family
 /// 
 /// </summary>
    public class CFamilyDocument
    {
        // Revit handles
        private Autodesk.Revit.ApplicationServices .Application m_app;
        /// <summary>
        /// Handles to the family document and its family manager.
        /// </summary>
        private FamilyManager m_manager;
        private Document m_doc;

        // Parameter handling
        private int m_errCount;
        /// <summary>
        /// Error text is gathered in a StringBuilder and turned into a string on each read of
        /// errInfo.
        /// </summary>
        private StringBuilder m_errorInfo;

        /// <summary>
        /// The three dictionaries are keyed by string and are returned directly by the properties,
        /// so callers can change the stored entries.
        /// </summary>
        private Dictionary<string, CFamilyParamDef> m_familyParams;
        private Dictionary<string, CParamDef> m_builtInParams;
        private Dictionary<string, CSharedParamDef> m_familySharedParams;

        /// <summary>
        /// Contains the family parameters defined by the user in XML file
        /// </summary>
        public Dictionary<string, CFamilyParamDef> FamilyParams
        {
            get { return m_familyParams; }
        }
        /// <summary>
        /// Contains the family BuiltIn parameters defined by the user in XML file
        /// </summary>
        public Dictionary<string, CParamDef> FamilyBuiltInParams
        {
            get { return m_builtInParams; }

        }
        /// <summary>
        /// Contains the family Shared parameters defined by the user in XML file
        /// </summary>
        public Dictionary<string, CSharedParamDef> FamilySharedParams
        {
            get { return m_familySharedParams; }

        }

        public int errCount
        {
            get { return m_errCount; }
        }

        public string errInfo
        {
            get { return m_errorInfo.ToString(); }
        }
    }
}
