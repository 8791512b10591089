using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;

namespace calravia.common.utils
{
    /// <summary>
    /// Parser of an xml file holding application properties
    /// </summary>
    public class XmlPropertiesFileParser
    {
        /// <summary>
        /// The file name that GetAppParamsParserInstance looks for inside the given folder.
        /// </summary>
        private const string _appParamsFileName = @"appParams.xml";
        private XmlDocument _xmlDocument;
        /// <summary>
        /// XML rappresentation of application properties file. Only one instance of the xml doc is
        /// maintained, for optimization reason. It essentially assumes that the file is readonly
        /// when the application is launched!
        /// </summary>
        private static XmlPropertiesFileParser _instance;

        /// <summary>
        /// XML Document rappresentation of abstract xml file with application properties
        /// </summary>
        public XmlDocument XmlDocument
        {
            get { return _xmlDocument; }
            set { _xmlDocument = value; }
        }

        /// <summary>
        /// Create an instance of the parser for a specified xml configuration file
        /// </summary>
        /// <param name="pathnameXMLfile">localtion of xml configuration file</param>
        public XmlPropertiesFileParser(string pathnameXMLfile)
        {
            _xmlDocument = new XmlDocument();
            // With no resolver set, external DTDs and entities are not fetched while the file
            // loads.
            _xmlDocument.XmlResolver = null;
            // A missing or unreadable file throws from the constructor. Malformed XML throws from
            // LoadXml.
            using (StreamReader source = new StreamReader(pathnameXMLfile))
            {
                _xmlDocument.LoadXml(source.ReadToEnd());
            }
        }

        /// <summary>
        /// Get an instance of the parser for appParams.xml in the given folder.
        /// Use the ctor for different sources. This method returns always the same instance for
        /// optimization reason
        /// </summary>
        /// <returns>singelton instance of XmlPropertiesFileParser class</returns>
        public static XmlPropertiesFileParser GetAppParamsParserInstance(string codeBase)
        {
            // The first call fixes the folder; later calls return the same instance whatever
            // codeBase they pass, until ReleaseAppParamsParserInstance is called. Nothing here
            // locks, so concurrent first calls may each create an instance.
            if (_instance == null)
            {
                _instance = new XmlPropertiesFileParser(Path.Combine(codeBase, _appParamsFileName));
            }
            return _instance;
        }

        /// <summary>
        /// Release the singleton instance
        /// </summary>
        public static void ReleaseAppParamsParserInstance()
        {
            _instance = null;
        }

        /// <summary>
        /// Gets the value of the property through a textual specification of the XPath
        /// </summary>
        /// <param name="nodeName">the xpath specifier of the required data, i.e. descendant-or-self::LaunchBTConfigPath</param>
        /// <returns>the data in the requested node</returns>
        public string GetProperty(string nodeName)
        {
            // When nothing matches, nd is null and reading InnerText throws
            // NullReferenceException; use the overload with a default to avoid that.
            XmlNode nd = _xmlDocument.SelectSingleNode(nodeName);

            string prop = nd.InnerText;
            return prop;
        }

        /// <summary>
        /// Gets the value of the property through a textual specification of the XPath
        /// </summary>
        /// <param name="nodeName">the xpath specifier of the required data, i.e. descendant-or-self::LaunchBTConfigPath</param>
        /// <param name="defValue">default value for missing property</param>
        /// <returns></returns>
        public string GetProperty(string nodeName, string defValue)
        {
            // A missing node, or an invalid XPath, makes this return defValue.
            try
            {
                XmlNode nd = _xmlDocument.SelectSingleNode(nodeName);

                return nd.InnerText;
            }
            catch (Exception)
            {
                return defValue;
            }
        }

        /// <summary>
        /// Gets the value of the property as boolean through a textual specification of the XPath
        /// </summary>
        /// <param name="nodeName">the xpath specifier of the required data, i.e. descendant-or-self::LaunchBTConfigPath</param>
        /// <returns></returns>
        public bool GetBoolProperty(string nodeName)
        {
            // A missing node gives false, the same result as a node whose text is not "true" or
            // "1".
            bool retVal = false;
            string sVal = string.Empty;
            try
            {
                XmlNode nd = _xmlDocument.SelectSingleNode(nodeName);
                sVal = nd.InnerText;
            }
            catch (Exception)
            {
                return retVal;
            }
            return GetBoolPropertyValue(sVal);
        }

        /// <summary>
        /// Gets the value of the property as int through a textual specification of the XPath
        /// </summary>
        /// <param name="nodeName">the xpath specifier of the required data, i.e. descendant-or-self::LaunchBTConfigPath</param>
        /// <returns></returns>
        public int GetIntProperty(string nodeName)
        {
            return GetIntProperty(nodeName, -1);
        }

        /// <summary>
        /// Gets the value of the property as int through a textual specification of the XPath
        /// </summary>
        /// <param name="nodeName">the xpath specifier of the required data, i.e. descendant-or-self::LaunchBTConfigPath</param>
        /// <param name="defVal">the default value for the int property (if missing)</param>
        /// <returns></returns>
        public int GetIntProperty(string nodeName, int defVal)
        {
            // A missing node and text that does not parse both give defVal. The single-argument
            // overload uses -1.
            int retVal = defVal;
            string sVal = string.Empty;
            try
            {
                XmlNode nd = _xmlDocument.SelectSingleNode(nodeName);
                sVal = nd.InnerText;
            }
            catch (Exception)
            {
                return retVal;
            }
            return GetIntPropertyValue(sVal, defVal);
        }

        /// <summary>
        /// Gets the array of value of the nodeName/attributename nodes
        /// </summary>
        /// <param name="xPath">the xpath specifier of the required data, i.e. descendant-or-self::LaunchBTConfigPath</param>
        /// <returns>the array of data value or Empty array</returns>
        public string[] GetNodeChildrenAttributeValueList(string xPath, string attributeName)
        {
            return GetNodeChildrenAttributeValueList(xPath, attributeName, null) ;
        }

        /// <summary>
        /// Gets the array of value of the nodeName/attributename nodes
        /// </summary>
        /// <param name="xPath">the xpath specifier of the required data, i.e. descendant-or-self::LaunchBTConfigPath</param>
        /// <param name="attributeName">the name of the attribute to get, if missing the default value is returned</param>
        /// <param name="defaultValue">default value of the attribute if missing</param>
        /// <returns>the array of data value or Empty array</returns>
        public string[] GetNodeChildrenAttributeValueList(string xPath, string attributeName, string defaultValue)
        {
            // A missing parent node gives an empty array rather than null.
            XmlNode xNode = _xmlDocument.SelectSingleNode(xPath);
            if (xNode == null)
            {
                return new string[0];
            }

            XmlNodeList childNodes = xNode.ChildNodes;
            List<string> list = new List<string>();
            foreach (XmlNode childNode in childNodes)
            {
                // Comments are skipped, but text or whitespace children are not. Their Attributes
                // is null, so indexing it throws.
                if (childNode.NodeType != XmlNodeType.Comment)
                {
                    // A child without the attribute adds defaultValue, which is null for the
                    // two-argument overload, so the result keeps one slot per child element.
                    if (childNode.Attributes[attributeName] != null)
                    {
                        list.Add(childNode.Attributes[attributeName].Value);
                    }
                    else
                    {
                        list.Add(defaultValue);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gets the attribute value of the given node
        /// </summary>
        /// <param name="nodeXPath">xpath of the node needed</param>
        /// <param name="attributeName">name of the attribute to get</param>
        /// <param name="defaultValue">the value to return if attribute missing or error</param>
        /// <returns>the attribute value of the given node</returns>
        public string GetNodeAttribute(string nodeXPath, string attributeName, string defaultValue)
        {
            XmlNode node = _xmlDocument.SelectSingleNode(nodeXPath);
            return GetAttributeValueFromXMLNode(node, attributeName, defaultValue);
        }

        public bool GetNodeAttribute(string nodeXPath, string attributeName, bool defaultValue)
        {
            XmlNode node = _xmlDocument.SelectSingleNode(nodeXPath);
            return GetAttributeValueFromXMLNode(node, attributeName, defaultValue);
        }

        /// <summary>
        /// Determines whether the specified node xpath occurs in the xml document
        /// </summary>
        /// <param name="nodeXPath">The node XPath.</param>
        /// <returns>
        ///     <c>true</c> if element exist; otherwise, <c>false</c>.
        /// </returns>
        public bool ExistNode(string nodeXPath)
        {
            try
            {
                XmlNode node = _xmlDocument.SelectSingleNode(nodeXPath);

                // Any exception, including one from a bad XPath, is reported as the node being
                // absent.
                if (node == null)
                {
                    return false;
                }

                // all ok, element found
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region STATIC SUPPORT METHODS
        /// <summary>
        /// convert string in boolean
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static bool GetBoolPropertyValue(string strValue)
        {
            bool retVal = false;

            if (string.IsNullOrEmpty(strValue))
                return retVal;

            // Matching ignores case, so "TRUE", "True" and "1" give true. Anything else, including
            // "yes", gives false.
            if (strValue.ToUpper().Equals(bool.TrueString.ToUpper()))
            {
                return true;
            }
            if (strValue.Equals("1"))
            {
                return true;
            }

            return retVal;
        }

        /// <summary>
        /// convert string in int
        /// </summary>
        /// <param name="strValue">string to convert</param>
        /// <param name="defVal">if it fails to convert</param>
        /// <returns></returns>
        public static int GetIntPropertyValue(string strValue, int defVal)
        {
            int iaux = 0;
            // Uses TryParse with the current culture; null, empty or out-of-range text such as
            // "3000000000" gives defVal.
            if (Int32.TryParse(strValue, out iaux))
            {
                return iaux;
            }

            return defVal;
        }
        
        /// <summary>
        /// Gets the attribute value of the given node
        /// </summary>
        /// <param name="node">the node object</param>
        /// <param name="attributeName">name of the attribute to get</param>
        /// <param name="defaultValue">the value to return if attribute missing or error</param>
        /// <returns>the attribute value of the given node</returns>
        public static bool GetAttributeValueFromXMLNode(XmlNode node, string attributeName, bool defaultValue)
        {
            // A missing node gives defaultValue. A value that bool.TryParse rejects, such as "1",
            // gives defaultValue.
            if (node == null || node.Attributes[attributeName] == null)
            {
                return defaultValue;
            }

            bool result;
            if (!bool.TryParse(node.Attributes[attributeName].Value, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Gets the attribute value of the given node
        /// </summary>
        /// <param name="node">the node object</param>
        /// <param name="attributeName">name of the attribute to get</param>
        /// <param name="defaultValue">the value to return if attribute missing or error</param>
        /// <returns>the attribute value of the given node</returns>
        public static string GetAttributeValueFromXMLNode(XmlNode node, string attributeName, string defaultValue)
        {
            // A missing node gives defaultValue. An attribute that is present but empty returns an
            // empty string, not defaultValue.
            if (node == null || node.Attributes[attributeName] == null)
            {
                return defaultValue;
            }
            return node.Attributes[attributeName].Value;
        }
        #endregion
    }
}
