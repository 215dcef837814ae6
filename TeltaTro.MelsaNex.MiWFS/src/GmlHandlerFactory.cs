/*
 * Static entry point that builds a GML feature collection by creating a fresh
 * MiGmlFeatureCollectionFactory on each call and passing every argument through unchanged.
 */
using System.IO;
using System.Xml;
using TeltaTro.MelsaNex.MiGeometry;

namespace TeltaTro.MelsaNex.MiWFS
{

    public static class GmlHandlerFactory
    {
        public static IFeatureCollection CreateFeatureCollection(XmlReader reader, Stream fileStream, string featureType,
            Columns columns, string columnNamespaceUrl, CoordSys coordSys)
        {
            var factory = new MiGmlFeatureCollectionFactory();

            return factory.CreateFeatureCollection(reader, fileStream, featureType, columns, columnNamespaceUrl, coordSys);
        }
    }

}
