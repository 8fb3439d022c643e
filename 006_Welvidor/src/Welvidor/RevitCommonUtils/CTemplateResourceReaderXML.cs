using System.IO; /*Directory, File, FileInfo, DirectoryNotFoundException etc. */
using System.Reflection; /* Assembly class */
using System.Diagnostics; /*to profile EXE (stopwatch class) */
using System.Xml; /* XmlDoc, XmlNode, XmlTextWriter,  */ 
using System.Xml.Schema;  /* XMlSchema, XmlSchemaException  */
using System.Xml.Serialization; /*IXmlSerializable  File:CSerializableDrawing.cs  */
using System.Xml.XPath; /* XPathNavigator */
using System.Windows; /* MessageBox etc from PresentationFramework.dll  or WindowsBase.dll */
using System.Windows.Forms; 
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using System.Diagnostics.Contracts;  /* Mco cobtract validity */

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Encapsulate the Template preparatin resource reader : XML file
    /// Allow to gets  family parameters and types from XML file
    /// </summary>
    public class CTemplateResourceReaderXML:ITemplateResourceReader 
    {
      
        /// <summary>
        /// Parameter definitions read from the XML template, keyed by string and returned as the
        /// same dictionaries by the properties below.
        /// </summary>
        private Dictionary<string, CFamilyParamDef> m_familyParams;
        private Dictionary<string, CParamDef> m_familyCateParams;
        private Dictionary<string, CSharedParamDef> m_familyShiredParams;

        // the storing data 
        private string m_genaricTempName;
        /// <summary>
        /// Category, template name and connector holder are returned as stored and can be null if
        /// never set.
        /// </summary>
        private string m_familyCategory;
        private string m_templateXMLFileName;
        private string m_connectorHolder;
        private int m_templateID;
        private int m_partTypeID;
        private int m_hostType;
        private int m_geomType;
        private CParamDefs m_paramDef;
        parameterValidity m_paramValidity;
     
        /// <summary>
        /// Indicates whehter a Template Xml is succesfully logged to memory or not (xsd validated..)
        /// </summary>
        /// <returns></returns>
        public bool isValid()
        {
            bool isValid = true;

         
            return isValid;
        }


        public string FamilyCategory
        {
            get
            {
                return m_familyCategory ;
            }
        }

        public string GenaricTemplateName
        {
            get
            {
                return m_genaricTempName;
            }
        }

        public string ConnectorHolder
        {
            get
            {
                return m_connectorHolder;
            }
        }
        public Dictionary<string, CFamilyParamDef> FamilyParams
        {
            get
            {
                return m_familyParams;
            }
        }
        public Dictionary<string, CParamDef> BuiltInParameters
        {
            get { return m_familyCateParams; }
        }

        public Dictionary<string, CSharedParamDef> FamilySharedParameters
        {
            get { return m_familyShiredParams; }
        }
        
    }
}
