using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace TeltaTro.MelsaNex.MiWFS
{
    /// <summary>
    /// Wraps an XmlNamespaceManager that shares the name table of the reader it was created from.
    /// </summary>
    public class WfsNamespaceManager
    {
        /// <summary>
        /// Create a WfsNamespaceManager with a NamespageManager based on the reader nametable.
        /// </summary>
        /// 
        /// <param name="reader"> The reader to use to create the XmlNamespaceManager. </param>
        public WfsNamespaceManager(XmlReader reader)
        {
            XmlNameTable nt = reader.NameTable;
            
            if (null == nt)
            {
                throw new WfsCapabilitiesReader.WfsCapabilitiesReadException("Null nametable.");
            }

            NamespaceManager = new XmlNamespaceManager(nt);
        }

        /// <summary>
        /// Allow limited access to the NamespaceManager.
        /// </summary>
        public XmlNamespaceManager NamespaceManager { get; private set; }

        /// <summary>
        /// Add a namespace to the NamespaceManager.
        /// </summary>
        /// 
        /// <param name="nsPrefix"> The generic name. </param>
        /// <param name="node"> The node to extract the instance namespace from.  </param>
        public void AddNamespace(string nsPrefix, XElement node)
        {
            // An existing prefix is left unchanged. A prefix the node does not declare is bound to
            // the node's default namespace.
            if (!NamespaceManager.HasNamespace(nsPrefix))
            {
                XNamespace ns = node.GetNamespaceOfPrefix(nsPrefix);
                NamespaceManager.AddNamespace(nsPrefix, ns != null ? ns.NamespaceName : node.GetDefaultNamespace().NamespaceName);
            }
        }
        
        /// <summary>
        /// Add a namespace to the NamespaceManager.
        /// </summary>
        /// 
        /// <param name="nsPrefix"> The generic name. </param>
        /// <param name="nsUri"> The namespace URI. </param>
        public void AddNamespace(string nsPrefix, string nsUri)
        {
            // An existing binding is replaced only when String.Compare finds the URI different; an
            // identical URI leaves it as is.
            if (!NamespaceManager.HasNamespace(nsPrefix))
            {
                NamespaceManager.AddNamespace(nsPrefix, nsUri);
            }
            else
            {
                // Replace with the new one.
                string current = NamespaceManager.LookupNamespace(nsPrefix);
                if (0 != String.Compare(current, nsUri))
                {
                    NamespaceManager.RemoveNamespace(nsPrefix, current);
                    NamespaceManager.AddNamespace(nsPrefix, nsUri);
                }
            }
        }

        /// <summary>
        /// Add the prefix, resolved namespace pairs for the element and its attributes to the
        /// NamespaceManager.
        /// </summary>
        /// 
        /// <param name="node"> The element to find the namespaces for. </param>
        public void GetNamespaces(XElement node)
        {
            // Process the root element for namespaces
            if (node.HasAttributes)
            {
                // The filter keeps only xmlns:prefix declarations. A plain xmlns default
                // declaration has an empty namespace name, so it is skipped.
                foreach (XAttribute attr in node.Attributes().Where(attribute => attribute.IsNamespaceDeclaration && !String.IsNullOrEmpty(attribute.Name.NamespaceName)))
                {
                    XNamespace ns = node.GetNamespaceOfPrefix(attr.Name.LocalName);
                    NamespaceManager.AddNamespace(attr.Name.LocalName, ns != null ? ns.NamespaceName : node.GetDefaultNamespace().NamespaceName);
                }
            }
        }
    }
}
