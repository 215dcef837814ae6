/*
 * Parses a WFS GetCapabilities response file into an in-memory XDocument and answers questions
 * about it with namespace-qualified XPath. The constructor loads the file, rejects any version but
 * 1.1.0, and then builds a WfsNamespaceManager from the reader's name table. It then registers the
 * document's own prefixes and fixed OGC prefixes. Every property queries the kept root each time
 * it is read, so no result is cached. Load failures surface as WfsCapabilitiesReadException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.XPath;

namespace TeltaTro.MelsaNex.MiWFS
{
    public class WfsCapabilitiesReader : IWfsCapabilities
    {
        #region Exceptions
        /// <summary>
        /// A generic WfsCapabilities reader exception.
        /// </summary>
        public class WfsCapabilitiesReadException : Exception
        {
            /// <summary> Show is true when the exception has both a message and an inner exception.</summary>
            public bool Show { get; private set; }

            /// <summary>
            /// Show is true only when both parts exist. An XmlException wrapped in the reader's
            /// constructor gives true; the inner-only constructor passes an empty message and gives
            /// false, and so does the message-only one.
            /// </summary>
            public WfsCapabilitiesReadException(string msg, Exception inner) : base(msg, inner)
            {
                Show = inner != null && !String.IsNullOrWhiteSpace(msg);
            }

            public WfsCapabilitiesReadException(Exception inner) : this("", inner)
            {
            }

            public WfsCapabilitiesReadException(string msg) : this(msg, null)
            {
            }
        }

        /// <summary>
        /// A WfsCapabilities version exception.
        /// </summary>
        public class WfsCapabilitiesVersionException : WfsCapabilitiesReadException
        {
            public WfsCapabilitiesVersionException(string msg) : base(msg)
            {
            }
        }
        #endregion

        private XDocument _capabilities;
        private XElement _root;

        #region Load
        public WfsNamespaceManager WfsNamespaceManager { get; private set; }

        /// <summary>
        /// Catch order matters: read and version exceptions pass through unchanged, XmlException is
        /// wrapped with its own message, and anything else is wrapped with an empty message.
        /// </summary>
        public WfsCapabilitiesReader(string fileName)
        {
            try
            {
                Load(fileName);
            }
            catch (WfsCapabilitiesReadException)
            {
                // pass on
                throw;
            }
            catch (XmlException ex)
            {
                throw new WfsCapabilitiesReadException(ex.Message, ex);
            }
            catch (Exception ex)
            {
                throw new WfsCapabilitiesReadException(ex);
            }
        }

        private void Load(string fileName)
        {
            FileStream stream = null;
            XmlReader reader = null;
            try
            {
                if (String.IsNullOrEmpty(fileName))
                {
                    throw new ArgumentNullException("fileName");
                }

                // Opened for reading only.
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                reader = XmlReader.Create(stream);

                // Loads the whole document, so later queries never touch the file; the reader's
                // name table is still used at 442 before the reader is closed.
                _capabilities = XDocument.Load(reader);
                _root = _capabilities.Root;

                // "1.1" parses to a Version with no build part, which does not equal 1.1.0, so
                // only a three-part "1.1.0" passes; a missing attribute throws "No version."
                if (!Version.Equals(new Version(1, 1, 0)))
                {
                    throw new WfsCapabilitiesVersionException(String.Format("Incorrect version {0}.", Version));
                }

                Validate();
                SetNamespaces(reader);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        private static XmlSchemaSet _schemaSet;

        private void Validate()
        {
            if (_schemaSet == null)
            {
                _schemaSet = new XmlSchemaSet();
            }
        }

        private void SetNamespaces(XmlReader reader)
        {
            WfsNamespaceManager = new WfsNamespaceManager(reader);
            // A non-empty default namespace is registered under the prefix dns so XPath can
            // address unprefixed elements.
            if (!String.IsNullOrEmpty(_root.GetDefaultNamespace().NamespaceName))
            {
                WfsNamespaceManager.NamespaceManager.AddNamespace("dns", _root.GetDefaultNamespace().NamespaceName);
            }

            // WfsCapabilities uses a collection of elements with namespaces that
            //  are independent of the WFS capabilities spec version. Add
            //  those namespaces to the namespace manager.
            WfsNamespaceManager.GetNamespaces(_root);

            // Add the WFS namespaces, in case upper case usage is not used
            // in the response.
            WfsNamespaceManager.AddNamespace("wfs", "http://www.opengis.net/wfs");
            // These fixed OGC URIs, like the wfs one above, replace any different URI the document
            // declared for the same prefix, because this AddNamespace overload overwrites an
            // existing mapping.
            WfsNamespaceManager.AddNamespace("ogc", "http://www.opengis.net/ogc");
            WfsNamespaceManager.AddNamespace("ows", "http://www.opengis.net/ows");
            WfsNamespaceManager.AddNamespace("gml", "http://www.opengis.net/gml");
        }
        #endregion

        public Version Version
        {
            get
            {
                XAttribute version = _root.Attribute("version");
                if (null == version)
                    throw new WfsCapabilitiesReadException("No version.");

                // The Version constructor throws on text that is not two to four numeric parts;
                // the reader's constructor wraps that as a read exception.
                return new Version(version.Value);
            }
        }

        #region ServiceIdentification
        public string Name
        {
            // A missing element yields String.Empty, not null; the same holds for Title and
            // Abstract.
            get { return GetElement("ows", "./ServiceIdentification/Name"); }
        }

        public string Title
        {
            get { return GetElement("ows", "./ServiceIdentification/Title"); }
        }

        public string Abstract
        {
            get { return GetElement("ows", "./ServiceIdentification/Abstract"); }
        }
        #endregion

        #region Service OperationsMetadata
        /// <summary>
        /// Returns -1 when neither constraint exists. The 1.1.0 DefaultMaxFeatures is tried before
        /// CountDefault, and a value of "500" gives 500. Convert.ToInt32 throws FormatException on
        /// non-numeric text.
        /// </summary>
        public int DefaultMaxFeatures
        {
            get
            {
                // NOTE: case is important here, making sure the returned elements can be found.
                int MaxFeatures = -1;

                // Check the WFS 1.1.0 spec first.
                XElement element = _root.XPathSelectElement(WfsNamespaceManager.NamespaceManager.XPathWithNamespace("ows", "./OperationsMetadata/Constraint[@name='DefaultMaxFeatures']/Value"), WfsNamespaceManager.NamespaceManager);
                if (null != element)
                {
                    MaxFeatures = Convert.ToInt32(element.Value);
                }
                else
                {
                    // Try the WFS 1.0 way.
                    element = _root.XPathSelectElement(WfsNamespaceManager.NamespaceManager.XPathWithNamespace("ows", "./OperationsMetadata/Constraint[@name='CountDefault']/Value"), WfsNamespaceManager.NamespaceManager);
                    if (null != element)
                    {
                        MaxFeatures = Convert.ToInt32(element.Value);
                    }
                }

                return MaxFeatures;
            }
        }

        /// <summary>
        /// Returns the element's text, including that of descendants, or String.Empty when the path
        /// matches nothing.
        /// </summary>
        private string GetElement(string prefix, string path)
        {
            XElement element = _root.XPathSelectElement(WfsNamespaceManager.NamespaceManager.XPathWithNamespace(prefix, path), WfsNamespaceManager.NamespaceManager);
            if (null == element)
            {
                return String.Empty;
            }
            return element.Value;
        }

        public string GetCapabilitiesUrl
        {
            get
            {
                // GetCapabilities uses the Get binding, while DescribeFeatureType and GetFeature
                // below read the Post binding.
                return GetOperationsUrl("GetCapabilities", "Get");
            }
        }

        public string DescribeFeatureTypeUrl
        {
            get
            {
                return GetOperationsUrl("DescribeFeatureType", "Post");
            }
        }

        public string GetFeatureUrl
        {
            get
            {
                return GetOperationsUrl("GetFeature", "Post");
            }
        }

        /// <summary>
        /// The URL comes from the xlink href attribute of the DCP/HTTP Get or Post element; a
        /// missing element or attribute gives String.Empty.
        /// </summary>
        private string GetOperationsUrl(string operationName, string method)
        {
            string url = String.Empty;

            string xpath = String.Format("./OperationsMetadata/Operation[@name='{0}']/DCP/HTTP/{1}", operationName,
                                         method);
            XElement element = _root.XPathSelectElement(
                WfsNamespaceManager.NamespaceManager.XPathWithNamespace("ows", xpath), WfsNamespaceManager.NamespaceManager);

            if (null != element)
            {
                // The xlink URI is whatever the document declared on its root, as collected by
                // GetNamespaces during load.
                var xlink = (XNamespace) WfsNamespaceManager.NamespaceManager.LookupNamespace("xlink");
                XAttribute getAttr = element.Attribute(xlink + "href");
                if (null != getAttr)
                {
                    url = getAttr.Value;
                }
            }

            return url;
        }
        #endregion

        #region Feature Types
        /// <summary>
        /// Runs the FeatureType XPath query again on every read.
        /// </summary>
        public int FeatureTypeCount
        {
            get
            {
                return _featureTypes.Count();
            }
        }

        public FeatureType GetFeatureType(int index)
        {
            // Copying the list into a local lets one query serve both the range check and the
            // indexing.
            XElement[] elements = _featureTypes;
            // Valid indexes run from 0 to FeatureTypeCount - 1; others throw a read exception
            // rather than an ArgumentOutOfRangeException.
            if (index < 0 || index >= elements.Count())
            {
                throw new WfsCapabilitiesReadException(String.Format("Invalid FeatureType index {0}.", index));
            }

            return new FeatureType(elements[index], WfsNamespaceManager);
        }

        /// <summary>
        /// Unlike the index overload, an unknown name returns null instead of throwing.
        /// </summary>
        public FeatureType GetFeatureType(string name)
        {
            string xpath = WfsNamespaceManager.NamespaceManager.XPathWithNamespace("wfs", "./FeatureTypeList/FeatureType[wfs:Name='" + name + "']");
            XElement element = _root.XPathSelectElement(xpath, WfsNamespaceManager.NamespaceManager);

            if (null == element)
                return null;

            return new FeatureType(element, WfsNamespaceManager);
        }

        private XElement[] _featureTypes
        {
            get { return _root.XPathSelectElements(WfsNamespaceManager.NamespaceManager.XPathWithNamespace("wfs", "./FeatureTypeList/FeatureType"), WfsNamespaceManager.NamespaceManager).ToArray(); }
        }

        #endregion

        #region Filter Capabilities
        public Filters Filters
        {
            get
            {
                try
                {
                    // An ArgumentNullException while building Filters makes this property return
                    // null.
                    return new Filters(_root.XPathSelectElement(WfsNamespaceManager.NamespaceManager.XPathWithNamespace("ogc", "./Filter_Capabilities"), WfsNamespaceManager.NamespaceManager), WfsNamespaceManager.NamespaceManager);
                }
                catch (ArgumentNullException)
                {
                    return null;
                }
            }
        }
        #endregion

        #region GetFeature requests
        public bool SupportsGml212
        {
            get
            {
                if (Version.Equals(new Version(1, 0, 0)))
                {
                    // For WFS 1.0.0 tall we need is for the capabilities file to suppport it.
                    return true;
                }
                // Matches "GML2" in any case, or a format starting with "text/xml" in any case
                // that contains "gml/2.1.2" in exactly that case; for example "text/xml;
                // subtype=gml/2.1.2" qualifies.
                return (_formats.Any(element => element.Value.Equals("GML2", StringComparison.InvariantCultureIgnoreCase) || (element.Value.StartsWith("text/xml", StringComparison.InvariantCultureIgnoreCase) && element.Value.Contains("gml/2.1.2"))));
            }
        }

        public bool SupportsGml311
        {
            get
            {
                // The constructor accepts only version 1.1.0, so for any loaded reader this
                // returns true before the format list is consulted.
                if (Version.Equals(new Version(1, 1, 0)))
                {
                    // For WFS 1.1.0 it is mandatory, if it isn't reported, assume it is supported.
                    return true;
                }
                return (_formats.Any(element => (element.Value.StartsWith("text/xml", StringComparison.InvariantCultureIgnoreCase) && element.Value.Contains("gml/3.1.1"))));
            }
        }

        private IEnumerable<XElement> _formats
        {
            get
            {
                // The formats are the Value children of the outputFormat parameter of the
                // GetFeature operation.
                return _root.XPathSelectElements(WfsNamespaceManager.NamespaceManager.XPathWithNamespace("ows", "./OperationsMetadata/Operation[@name='GetFeature']/Parameter[@name='outputFormat']/Value"), WfsNamespaceManager.NamespaceManager);
            }
        }        
        #endregion
    }
}
