using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Builds and reads the XML messages of the plugins: values are inserted by element path below
    /// the root and queried by XPath. Methods return false on failure; errorDesc tells why.
    /// </summary>
    public class CXmlParser : IDisposable
    {
        private XmlDocument m_document;

        private string m_error = string.Empty;

        /// <summary>Editable navigator over the document; after create or open it stands on the root element.</summary>
        public XPathNavigator navigator { get; private set; }

        /// <summary>Starts a new document with the given root element.</summary>
        public bool createXmlFile(string rootName)
        {
            try
            {
                m_document = new XmlDocument();
                m_document.AppendChild(m_document.CreateXmlDeclaration("1.0", "utf-8", null));
                m_document.AppendChild(m_document.CreateElement(rootName));
                moveToRoot();
                return true;
            }
            catch (Exception ex)
            {
                return fail(ex);
            }
        }

        public bool openXmlForRead(string filePath)
        {
            return openXml(document => document.Load(filePath));
        }

        /// <summary>Reads the document from the stream's current position.</summary>
        public bool openXmlForRead(Stream stream)
        {
            return openXml(document => document.Load(stream));
        }

        private bool openXml(Action<XmlDocument> load)
        {
            try
            {
                var document = new XmlDocument();
                load(document);
                m_document = document;
                moveToRoot();
                return true;
            }
            catch (Exception ex)
            {
                return fail(ex);
            }
        }

        /// <summary>
        /// Sets the value of the element at the path below the root ("QPD/Filename"), creating the
        /// elements of the path that are not there yet.
        /// </summary>
        public bool insertStringValue(string path, string value)
        {
            try
            {
                XmlNode node = m_document.DocumentElement;
                foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    XmlNode child = node.SelectSingleNode(name);
                    if (child == null)
                    {
                        child = node.AppendChild(m_document.CreateElement(name));
                    }
                    node = child;
                }
                node.InnerText = value ?? string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                return fail(ex);
            }
        }

        public bool saveXmlFile(string filePath)
        {
            try
            {
                m_document.Save(filePath);
                return true;
            }
            catch (Exception ex)
            {
                return fail(ex);
            }
        }

        /// <summary>Writes the document to the stream and rewinds it for the reader.</summary>
        public bool saveXmlStream(Stream stream)
        {
            try
            {
                m_document.Save(stream);
                if (stream.CanSeek)
                {
                    stream.Position = 0;
                }
                return true;
            }
            catch (Exception ex)
            {
                return fail(ex);
            }
        }

        /// <summary>Puts the navigator on the root element.</summary>
        public void moveToRoot()
        {
            navigator = m_document.CreateNavigator();
            navigator.MoveToRoot();
            navigator.MoveToChild(XPathNodeType.Element);
        }

        /// <summary>A navigator on the first element the XPath selects, or null.</summary>
        public XPathNavigator navigatorToElement(string xpath)
        {
            try
            {
                XmlNode node = m_document.SelectSingleNode(xpath);
                return node == null ? null : node.CreateNavigator();
            }
            catch (Exception ex)
            {
                fail(ex);
                return null;
            }
        }

        /// <summary>Text of the first node the XPath selects; false when there is none.</summary>
        public bool queryStringValue(string xpath, ref string value)
        {
            XPathNavigator nav = navigatorToElement(xpath);
            if (nav == null)
            {
                return false;
            }
            value = nav.Value;
            return true;
        }

        public bool queryIntValue(string xpath, ref int value)
        {
            string text = null;
            int result;
            if (!queryStringValue(xpath, ref text) || !int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return false;
            }
            value = result;
            return true;
        }

        public bool queryDoubleValue(string xpath, ref double value)
        {
            string text = null;
            double result;
            if (!queryStringValue(xpath, ref text) || !double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return false;
            }
            value = result;
            return true;
        }

        /// <summary>What the last failing call failed on.</summary>
        public string errorDesc()
        {
            return m_error;
        }

        private bool fail(Exception ex)
        {
            m_error = ex.Message;
            return false;
        }

        public void Dispose()
        {
            navigator = null;
            m_document = null;
        }
    }
}
