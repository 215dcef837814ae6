/*
 * Holds the inputs for reading one GML feature stream: the reader, its underlying stream, the
 * feature type name, the column namespace and the coordinate system. It indexes the columns by
 * alias so the enumerator can resolve element paths to columns. Enumeration is handed to
 * MiGmlFeatureEnumerator, which reads from this collection's reader and closes its stream and
 * reader when disposed.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using TeltaTro.MelsaNex.MiGeometry;

namespace TeltaTro.MelsaNex.MiWFS
{
    public class MiGmlFeatureCollection : GmlFeatureCollection
    {
        #region Fields
        readonly XmlReader _xmlReader;
        readonly Stream _fileStream;
        readonly string _featureType;
        readonly string _columnNamespaceUrl;
        readonly CoordSys _coordSys;

        /// <summary>
        /// Maps each alias to its Column. Aliases are element paths such as "address/city", the
        /// same form MiGmlFeatureEnumerator builds its lookup keys in.
        /// </summary>
        internal Hashtable _idToColumnMap { get; private set; }
        /// <summary>
        /// The last FeatureGeometry column whose alias was added to the map, or null when there is
        /// none.
        /// </summary>
        internal Column _objectColumn { get; private set; }
        #endregion

        #region Properties
        public XmlReader XmlReader
        {
            get { return _xmlReader; }
        }

        public Stream FileStream
        {
            get { return _fileStream; }
        }

        public string FeatureType
        {
            get { return _featureType; }
        }

        public string ColumnNamespaceUrl
        {
            get { return _columnNamespaceUrl; }
        }

        public CoordSys CoordSys
        {
            get { return _coordSys; }
        }
        #endregion

        internal MiGmlFeatureCollection(XmlReader reader, Stream fileStream, string featureType, Columns columns, string columnNamespaceUrl, CoordSys coordSys)
        {
            _xmlReader = reader;
            _fileStream = fileStream;
            _featureType = featureType;
            _columnNamespaceUrl = columnNamespaceUrl;
            Columns = columns;
            _coordSys = coordSys;

            _idToColumnMap = new Hashtable();

            foreach (Column col in columns)
            {
                try
                {
                    // Add throws ArgumentException on a repeated alias and ArgumentNullException,
                    // a subclass, on a null one. Both are caught below, so the first column with a
                    // given alias wins, and skipped columns can never become the geometry column.
                    _idToColumnMap.Add(col.Alias, col);

                    if (col.DataType == MiDbType.FeatureGeometry)
                    {
                        _objectColumn = (_idToColumnMap[col.Alias]) as Column;
                    }
                }
                catch (ArgumentException)
                {
                    // Duplicate column element paths are not supported
                }
            }
        }

        protected override GmlFeatureEnumerator GetGmlFeatureEnumerator()
        {
            return new MiGmlFeatureEnumerator(this);
        }

    }
}
