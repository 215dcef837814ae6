/*
 * Reads features one at a time from the collection's XmlReader, turning each matching feature
 * element into a Feature whose values and geometry come from the column map. The constructor skips
 * an optional boundedBy, enters an optional featureMembers wrapper and records the depth at which
 * features are wrapped. Each ParseFeature call consumes an optional gml:featureMember and walks
 * the feature's children, tracking their element path on a stack. It hands mapped elements to
 * ParseVal or ParseGeom. Reading is forward-only and leaves the reader just past the consumed
 * feature for the next call.
 */
using System;
using System.Collections;
using System.Xml;
using TeltaTro.MelsaNex.MiGeometry;

namespace TeltaTro.MelsaNex.MiWFS
{
    public class MiGmlFeatureEnumerator : GmlFeatureEnumerator
    {
        private readonly MiGmlFeatureCollection _featureCollection;
        /// <summary>
        /// Depth of the reader's first content node. ParseFeature accepts a feature only when it
        /// lies deeper, so a node at this depth or shallower, such as a closing wrapper tag, makes
        /// ParseFeature return null and ends the enumeration.
        /// </summary>
        private readonly int _featureMembersDepth;

        bool _isFeatureMember;

        internal MiGmlFeatureEnumerator(MiGmlFeatureCollection featureCollection)
        {
            _featureCollection = featureCollection;
            _featureCollection.XmlReader.MoveToContent();

            string ns;
            _featureMembersDepth = _featureCollection.XmlReader.Depth;

            // boundedBy and featureMembers are looked up in the namespace of that first element,
            // not in a fixed GML namespace.
            ns = _featureCollection.XmlReader.NamespaceURI;
            if (_featureCollection.XmlReader.IsStartElement("boundedBy", ns))
            {
                _featureCollection.XmlReader.Skip();
                _featureCollection.XmlReader.MoveToContent();
            }
            if (_featureCollection.XmlReader.IsStartElement("featureMembers", ns))
            {
                // Only the start tag is consumed, moving the reader to the first child. The
                // matching end tag sits at the recorded depth, so reaching it later stops the
                // enumeration.
                _featureCollection.XmlReader.ReadStartElement("featureMembers", ns);
            }

            // The flag is set by each call that enters a gml:featureMember, and that call then
            // also reads the wrapper's end element.
            _isFeatureMember = false;

            SkipGeometry = false;
        }

        protected override Feature ParseFeature()
        {
            Feature feature = null;
            _isFeatureMember = false;
            if (_featureCollection.XmlReader.IsStartElement("featureMember", "http://www.opengis.net/gml"))
            {
                _featureCollection.XmlReader.ReadStartElement("featureMember", "http://www.opengis.net/gml");
                _isFeatureMember = true;
            }

            string qname = _featureCollection.FeatureType;
            string ns = _featureCollection.ColumnNamespaceUrl;
            // The feature type may be a prefixed name such as "ns:Type"; its last part is the
            // local name.
            string[] splits = qname.Split(new char[] { ':' });
            _featureCollection.XmlReader.MoveToContent();

            if (_featureCollection.XmlReader.Depth > _featureMembersDepth)
            {
                // && binds tighter than ||. The element matches when its qualified name equals
                // FeatureType exactly, or when its local name equals the part after the last colon
                // and its namespace is ColumnNamespaceUrl. A non-matching element leaves feature
                // null.
                if (_featureCollection.XmlReader.Name == qname || _featureCollection.XmlReader.LocalName == splits[splits.Length - 1] && _featureCollection.XmlReader.NamespaceURI == ns)
                {
                    // The feature element stack 
                    Stack featureElemStack = new Stack();

                    feature = new Feature(_featureCollection.Columns);

                    // The loop below runs while the reader is inside this element; the feature's
                    // own end tag, at this same depth, stops it.
                    int featureDepth = _featureCollection.XmlReader.Depth;

                    _featureCollection.XmlReader.MoveToContent();
                    _featureCollection.XmlReader.ReadStartElement();

                    if (_featureCollection.XmlReader.IsStartElement("boundedBy", "http://www.opengis.net/gml"))
                    {
                        _featureCollection.XmlReader.Skip();
                        _featureCollection.XmlReader.MoveToContent();
                    }
                    _featureCollection.XmlReader.MoveToContent();

                    while (_featureCollection.XmlReader.Depth > featureDepth)
                    {
                        string name = _featureCollection.XmlReader.LocalName;

                        // Trim the feature element stack.
                        int endDepth = _featureCollection.XmlReader.Depth - (featureDepth + 1);
                        // endDepth counts the ancestors between the feature element and the
                        // current node. A direct property at featureDepth + 1 gives 0 and empties
                        // the stack; an element two levels down gives 1 and keeps only its
                        // parent's name.
                        while (featureElemStack.Count > endDepth)
                        {
                            featureElemStack.Pop();
                        }

                        // The column Id is the element path; duplicated element paths are not supported.
                        string columnId = name;

                        // Use the element path as column Id.
                        foreach (object elem in featureElemStack)
                        {
                            // The stack enumerates from the most recent push outward, and each
                            // name is prepended. With "address" pushed before "street" and "name"
                            // as the current element, the key grows to "street/name" and then to
                            // "address/street/name".
                            columnId = elem.ToString() + "/" + columnId;
                        }

                        // Missing paths give null here. An unmapped element is entered rather than
                        // skipped: the reader steps past its start tag and over non-element nodes
                        // until it meets a start element or leaves the feature. Its name is then
                        // pushed, so any children resolve to nested paths.
                        Column column = (_featureCollection._idToColumnMap[columnId]) as Column;
                        if (column != null)
                        {
                            if (column.DataType == MiDbType.FeatureGeometry)
                            {
                                if (SkipGeometry)
                                {
                                    // Skip moves past the whole geometry element, so this call
                                    // leaves Feature.Geometry unset.
                                    _featureCollection.XmlReader.Skip();
                                }
                                else
                                {
                                    string geometryQualifiedName = _featureCollection.XmlReader.Name;

                                    // Just ignore the stored attribute/field value of geometry
                                    ParseGeom(feature, geometryQualifiedName, _featureCollection.CoordSys);
                                }
                            }
                            else
                            {
                                ParseVal(feature, column);
                            }
                        }
                        // If GML feature element contains a simple geometry element without name, then load it as
                        // geometry if the GeometryColumn is not set.
                        else if (_featureCollection._objectColumn != null
                               && _featureCollection._objectColumn.Alias.Length == 0
                               && GmlReader.IsGeometryType(name))
                        {
                            // Reached only when the geometry column's alias is empty. The bare
                            // geometry element is parsed from its own start tag, and no property
                            // name is passed on.
                            ParseGeom(feature, _featureCollection.CoordSys);
                        }
                        else
                        {
                            // Normal element. Add it to the stack
                            _featureCollection.XmlReader.Read();

                            // In general cases, Skip elements graph node by node.
                            while (!_featureCollection.XmlReader.IsStartElement() && _featureCollection.XmlReader.Depth > featureDepth)
                            {
                                // skip non-element nodes.
                                _featureCollection.XmlReader.Skip();
                            }

                            // Keep track of the element path for each sub element
                            featureElemStack.Push(name);
                        }
                        _featureCollection.XmlReader.MoveToContent();
                    }
                    _featureCollection.XmlReader.MoveToContent();
                    // The loop stopped on the first node at featureDepth, which is the feature's
                    // end tag; this consumes it.
                    _featureCollection.XmlReader.ReadEndElement();
                }
            }
            if (_isFeatureMember)
            {
                // ReadEndElement throws XmlException if anything other than the end tag follows
                // the feature inside the wrapper.
                _featureCollection.XmlReader.ReadEndElement();
            }
            return feature;
        }

        /// <summary>
        /// Clean up pointers to objects and close the reader.
        /// </summary>

        public override void Dispose()
        {
            // The stream and the reader belong to the collection, so disposing the enumerator also
            // closes the collection's reader. Each is null-checked before use.
            if (_featureCollection.FileStream != null)
            {
                _featureCollection.FileStream.Close();
                _featureCollection.FileStream.Dispose();
            }
            if (_featureCollection.XmlReader != null)
            {
                _featureCollection.XmlReader.Close();
            }
        }

        private void ParseVal(Feature feature, Column col)
        {
            if (col != null)
            {
                // Only the text of the node should be read—attributes are ignored.
                string valueString = _featureCollection.XmlReader.ReadString();
                // The ReadString above gathers the element's text and, for simple content, leaves
                // the reader on the end tag; the final Skip steps past it.
                MiDbType dataType = col.DataType;
                object val = null;

                switch (dataType)
                {
                    case MiDbType.String:
                        val = valueString;
                        break;
                    case MiDbType.Int:
                        // XmlConvert parses XML Schema lexical forms regardless of culture, so
                        // "1.5" and "true" read the same everywhere; malformed text throws
                        // FormatException.
                        val = XmlConvert.ToInt32(valueString);
                        break;
                    case MiDbType.Double:
                        val = XmlConvert.ToDouble(valueString);
                        break;
                    case MiDbType.DbaseDecimal:
                        // DbaseDecimal values are stored as double, not decimal.
                        val = XmlConvert.ToDouble(valueString);
                        break;
                    case MiDbType.Date:
                        {
                            DateTime dt = XmlConvert.ToDateTime(valueString, XmlDateTimeSerializationMode.Unspecified);
                            // Date drops the time part of the parsed value.
                            val = new Date(dt);
                            break;
                        }
                    case MiDbType.DateTime:
                        val = XmlConvert.ToDateTime(valueString, XmlDateTimeSerializationMode.Unspecified);
                        break;
                    case MiDbType.Time:
                        {
                            DateTime dateTime = XmlConvert.ToDateTime(valueString, XmlDateTimeSerializationMode.Unspecified);
                            // Time keeps only the time of day, taken as ticks modulo one day.
                            val = new Time(dateTime);
                            break;
                        }
                    case MiDbType.Boolean:
                        val = XmlConvert.ToBoolean(valueString);
                        break;
                    case MiDbType.SmallInt:
                        val = XmlConvert.ToInt16(valueString);
                        break;
                }
                // Types with no case above store null under the column's alias.
                feature[col.Alias] = val;
            }
            else
            {
                XmlUtils.ThrowXmlException(_featureCollection.XmlReader, "TeltaTro.Data.InvalidColumn", new string[][] { new string[] { "col" } });
            }
            _featureCollection.XmlReader.Skip();
        }

        private void ParseGeom(Feature feature, CoordSys coordSys)
        {
            _featureCollection.XmlReader.MoveToContent();
            feature.Geometry = GmlReader.ParseGeometry(_featureCollection.XmlReader, coordSys);
        }

        private void ParseGeom(Feature feature, string geometryQualifiedName, CoordSys coordSys)
        {
            _featureCollection.XmlReader.MoveToContent();

            // Cleared first so that an empty property element yields a null geometry, which Skip
            // then steps past.
            feature.Geometry = null;
            if (_featureCollection.XmlReader.IsEmptyElement)
            {
                // empty geometry element
                _featureCollection.XmlReader.Skip();
            }
            else
            {
                feature.Geometry = GmlReader.ParseGeometry(_featureCollection.XmlReader, geometryQualifiedName, coordSys);
            }
        }
    }
}
