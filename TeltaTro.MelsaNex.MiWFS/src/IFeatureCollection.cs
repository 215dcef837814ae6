/*
 * Declares a collection of features with an alias, envelope and columns. A factory builds one from
 * an XML reader, its file stream, a feature type name, columns, a column namespace and a
 * coordinate system. Callers walk the collection through a feature enumerator.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using TeltaTro.MelsaNex.MiGeometry;

namespace TeltaTro.MelsaNex.MiWFS
{
    /// <summary>
    /// A collection of features, enumerated as Feature.
    /// </summary>
    public interface IFeatureCollection : IEnumerable, IDisposable
    {
        string Alias { get; }
        Envelope Envelope { get; }
        Columns Columns { get; }

        bool Contains(Feature feature);
        void Add(Feature feature);
        void Add(IFeatureCollection features);
        void Remove(Feature feature);
        void Remove(IFeatureCollection features);
        void Clear();

        IFeatureEnumerator GetFeatureEnumerator();
    }

    public interface IFeatureEnumerator : IEnumerator, IEnumerable, IDisposable
    {
        /// <summary>
        /// Hides the object-typed Current of IEnumerator, so callers get a Feature without a cast.
        /// </summary>
        new Feature Current { get; }

        /// <summary>When set, geometry columns are passed over and Geometry stays null.</summary>
        bool SkipGeometry { get; set; }
    }

    public interface IGmlFeatureCollectionFactory
    {
        IFeatureCollection CreateFeatureCollection(XmlReader reader, Stream fileStream, string featureType, Columns columns, string columnNamespaceUrl, CoordSys coordSys);
    }
}
