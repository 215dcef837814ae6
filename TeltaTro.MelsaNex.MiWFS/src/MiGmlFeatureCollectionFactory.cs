/*
 * Provides the factory that creates MiGmlFeatureCollection, plus abstract bases for read-only,
 * forward-only GML feature collections. GmlFeatureCollection rejects Contains and every Add and
 * Remove. It creates one enumerator on first request, then caches it and later disposes it.
 * GmlFeatureEnumerator drives MoveNext through ParseFeature, which subclasses implement; a null
 * result ends the sequence, and Reset is not supported.
 */
using System.Collections;
using System.IO;
using System.Xml;
using TeltaTro.MelsaNex.MiGeometry;

namespace TeltaTro.MelsaNex.MiWFS
{
    internal class MiGmlFeatureCollectionFactory : IGmlFeatureCollectionFactory
    {
        public IFeatureCollection CreateFeatureCollection(XmlReader reader, Stream fileStream, string featureType, Columns columns, string columnNamespaceUrl, CoordSys coordSys)
        {
            return new MiGmlFeatureCollection(reader, fileStream, featureType, columns, columnNamespaceUrl, coordSys);
        }
    }

    public abstract class GmlFeatureCollection : IFeatureCollection
    {
        #region IFeatureCollection Members

        public string Alias { get;set; }

        public Envelope Envelope { get; set; }

        public Columns Columns { get; set; }

        /// <summary>
        /// These are explicit interface members, reachable only through an IFeatureCollection
        /// reference, and each one throws NotSupportedException with a resource-style key as its
        /// message.
        /// </summary>
        bool IFeatureCollection.Contains(Feature feature)
        {
            throw new System.NotSupportedException("TeltaTro.Data.ContainsNotSupported");
        }

        void IFeatureCollection.Add(Feature feature)
        {
            throw new System.NotSupportedException("TeltaTro.Data.AddFeatureNotSupported");
        }

        void IFeatureCollection.Add(IFeatureCollection features)
        {
            throw new System.NotSupportedException("TeltaTro.Data.AddFeatureCollectionNotSupported");
        }

        void IFeatureCollection.Remove(Feature feature)
        {
            throw new System.NotSupportedException("TeltaTro.Data.RemoveFeatureNotSupported");
        }

        void IFeatureCollection.Remove(IFeatureCollection features)
        {
            throw new System.NotSupportedException("TeltaTro.Data.RemoveFeatureCollectionNotSupported");
        }

        /// <summary>
        /// GetFeatureEnumerator and GetEnumerator share this cached enumerator. Because Reset
        /// throws, a second foreach over the collection continues from where the previous one
        /// stopped instead of starting over.
        /// </summary>
        GmlFeatureEnumerator _featEnum;

        public IFeatureEnumerator GetFeatureEnumerator()
        {
            return _featEnum ?? (_featEnum = this.GetGmlFeatureEnumerator());
        }

        /// <summary>
        /// Unlike the other explicit members, Clear does not throw and leaves the collection
        /// unchanged.
        /// </summary>
        void IFeatureCollection.Clear()
        {
        }

        #endregion
        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return this.GetFeatureEnumerator();
        }

        #endregion

        /// <summary>
        /// Disposes the cached enumerator and forgets it, so a later GetFeatureEnumerator call
        /// builds a new one through GetGmlFeatureEnumerator.
        /// </summary>
        public virtual void Dispose()
        {
            if (_featEnum != null)
            {
                _featEnum.Dispose();
                _featEnum = null;
            }
        }

        protected abstract GmlFeatureEnumerator GetGmlFeatureEnumerator();

    }

    public abstract class GmlFeatureEnumerator : IFeatureEnumerator
    {
        #region IFeatureEnumerator Members

        public Feature Current
        {
            get { return _feature; }
        }

        Feature _feature;

        public bool SkipGeometry { get; set; }

        public void Reset()
        {
            throw new System.NotSupportedException("TeltaTro.Data.ResetNotSupported");
        }

        #endregion
        #region IEnumerator Members

        object IEnumerator.Current
        {
            get { return this.Current; }
        }

        public bool MoveNext()
        {
            // Current is replaced on every call, so after the last feature it becomes null as
            // MoveNext returns false.
            _feature = this.ParseFeature();
            return _feature != null;
        }

        #endregion
        #region IEnumerable Members

        /// <summary>
        /// Returns the enumerator itself, so enumerating it again continues the same pass.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this;
        }

        #endregion
        #region IDisposable Members

        public abstract void Dispose();

        #endregion

        protected abstract Feature ParseFeature();

    }
}
