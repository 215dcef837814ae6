/*
 * Parses a response file as an OGC exception report and gives access to its message text. The
 * root's local name decides the version: ExceptionReport is taken as WFS 1.1.0 and
 * ServiceExceptionReport as 1.0.0. Any other root, or malformed XML, makes the constructor throw,
 * so a caller can tell a report from ordinary data by whether construction succeeds. ExceptionText
 * then reads the text from the version's own element path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace TeltaTro.MelsaNex.MiWFS
{
    /// <summary>
    /// Represent a WFS Exception Report.
    /// </summary>
    class WfsExceptionReport
    {
        public WfsExceptionReport(string fileName)
        {
            FileStream fileStream = null;
            XmlReader reader = null;

            try
            {
                // FileMode.Open requires the file to exist already.
                fileStream = new FileStream(fileName, FileMode.Open);
                fileStream.Seek(0L, SeekOrigin.Begin);
                reader = XmlReader.Create(fileStream);

                _root = XDocument.Load(reader).Root;

                if (null == _root)
                {
                    throw new InvalidDataException();
                }

                // The exception report differs based on whether it is an OWS (WFS 1.1.0) object
                //  or not (WFS 1.0.0).
                if (0 == String.Compare(_root.Name.LocalName, "ExceptionReport", false, CultureInfo.InvariantCulture))
                {
                    _version = new Version(1, 1, 0);
                }
                else if (0 == String.Compare(_root.Name.LocalName, "ServiceExceptionReport", false, CultureInfo.InvariantCulture))
                {
                    _version = new Version(1, 0, 0);
                }
                else
                {
                    throw new InvalidDataException();
                }

                // The namespace manager is built on the reader's name table before the finally
                // block closes the reader.
                _namespaceManager = new WfsNamespaceManager(reader);
                if (!String.IsNullOrEmpty(_root.GetDefaultNamespace().NamespaceName))
                {
                    _namespaceManager.NamespaceManager.AddNamespace("dns", this._root.GetDefaultNamespace().NamespaceName);
                }
                _namespaceManager.AddNamespace("ows", "http://www.opengis.net/ows");
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }

        /// <summary>
        /// Provide access to the text of the exception.
        /// </summary>        
        public string ExceptionText
        {
            get
            {
                // The constructor sets only 1.0.0 or 1.1.0, so Minor is 0 or 1 here.
                switch (_version.Minor)
                {
                    // WFS 1.0.0
                    case 0:
                        // A WFS 1.0.0 report keeps its text in ServiceException under the
                        // document's default namespace, which is registered as dns.
                        return GetElement("dns", "./ServiceException ");

                    // WFS 1.1.0
                    case 1:
                        // A WFS 1.1.0 report nests the text as ows Exception/ExceptionText.
                        return GetElement("ows", "./Exception/ExceptionText");

                    // It should not be possible to get here.            
                    default:
                        return null;
                }
            }
        }

        private readonly XElement _root;
        private readonly WfsNamespaceManager _namespaceManager;
        private readonly Version _version;

        /// <summary>
        /// Returns String.Empty when the path matches nothing, so ExceptionText is empty rather
        /// than null for a report without text.
        /// </summary>
        private string GetElement(string prefix, string path)
        {
            XElement element = _root.XPathSelectElement(_namespaceManager.NamespaceManager.XPathWithNamespace(prefix, path), _namespaceManager.NamespaceManager);
            if (null == element)
            {
                return string.Empty;
            }
            return element.Value;
        }
    }
}
