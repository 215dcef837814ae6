/*
 * Opens a GML GetFeature response file, checks that its root is a FeatureCollection and hands the
 * open reader and stream to GmlHandlerFactory to build the features. An ogc ServiceExceptionReport
 * root, or any other root, throws a plain Exception after the file is closed. An empty
 * FeatureCollection closes the file and returns null.
 */
using System;
using System.IO;
using System.Xml;
using TeltaTro.MelsaNex.MiGeometry;

namespace TeltaTro.MelsaNex.MiWFS
{
    public class WfsReader
    {
        /// <summary>
        /// Namespace URI for WFS elements
        /// </summary>
        protected const string _wfsNamespaceUri = "http://www.opengis.net/wfs";

        /// <summary>
        /// Namespace URI for OGC elements
        /// </summary>
        protected const string _ogcNamespaceUri = "http://www.opengis.net/ogc";
        
        /// <summary>
        /// Namespace URI for GML elements
        /// </summary>
        protected const string _gmlNamespaceUri = "http://www.opengis.net/gml";

        public IFeatureCollection ReadGetFeature(string gmlFileName, string featureType, Columns columns, string columnNamespaceUrl, CoordSys coordSys)
        {
            IFeatureCollection featureCollection = null;
            var fileStream = File.OpenRead(gmlFileName);

            // With XmlResolver set to null, external DTDs and entities are not fetched.
            XmlReader reader = new XmlTextReader(fileStream) { XmlResolver = null };
            reader.MoveToContent();

            if (reader.IsStartElement("ServiceExceptionReport", _ogcNamespaceUri))
            {
                fileStream.Close();
                reader.Close();
                throw new Exception("ServiceExceptionReport");
            }

            // The root's own namespace is used for the check, so a FeatureCollection in any
            // namespace is accepted.
            var namespaceUri = reader.NamespaceURI;
            if (!reader.IsStartElement("FeatureCollection", namespaceUri))
            {
                fileStream.Close();
                fileStream.Dispose();
                reader.Close();
                throw new Exception("GML file does not start with FeatureCollection.");
            }
            reader.MoveToContent();

            // An empty collection is consumed and closed, and the method returns null rather than
            // an empty collection.
            if (reader.IsEmptyElement) // featureCollection with no members
            {
                reader.Skip();
                reader.Close();
                fileStream.Close();
            }
            else
            {
                // On this path the reader and stream stay open and pass to the feature collection
                // built by the factory.
                reader.ReadStartElement("FeatureCollection", namespaceUri);
                featureCollection = GmlHandlerFactory.CreateFeatureCollection(reader, fileStream, featureType, columns, columnNamespaceUrl, coordSys);
            }

            return featureCollection;
        }
    }
}
