/*
 * Holds the shared names used when reading GML with XmlReader. There are constant local names for
 * GML attributes and elements, the xmlns and XML Schema instance names, and the GML namespace
 * prefix and URI. XmlUtils adds helpers that read a required attribute or raise an XmlException.
 * The exception carries the reader's line and position when the reader is an XmlTextReader.
 */
using System.Xml;
using TeltaTro.MelsaNex.MiGeometry;

namespace TeltaTro.MelsaNex.MiWFS
{
    /// <summary>
    /// Attribute local names, without prefixes; XML names are case-sensitive, so the mixed casing
    /// must be kept.
    /// </summary>
    internal static class GmlAttributes
    {
        public const string CodeSpace = "codeSpace";
        public const string Cs = "cs";
        public const string Decimal = "decimal";
        public const string SrsName = "srsName";
        public const string Ts = "ts";
    }

    /// <summary>
    /// Element local names; an uppercase first letter marks a type element such as Polygon, and a
    /// lowercase one a property element such as exterior.
    /// </summary>
    internal static class GmlElements
    {
        public const string BoundedBy = "boundedBy";
        public const string Box = "Box";
        public const string Coord = "coord";
        public const string LowerCorner = "lowerCorner";
        public const string UpperCorner = "upperCorner";
        public const string CompositeCurve = "CompositeCurve";
        public const string Coordinates = "coordinates";
        public const string Curve = "Curve";
        public const string CurveMember = "curveMember";
        public const string CurveMembers = "curveMembers";
        public const string Description = "description";
        public const string Envelope = "Envelope";
        public const string Exterior = "exterior";
        public const string FeatureMembers = "featureMembers";
        public const string FeatureMember = "featureMember";

        /// <summary>
        /// GmlGeometryCollection not defined in Gml 3.1.1.
        /// </summary>
        public const string GeometryCollection = "GeometryCollection";

        public const string GeometryMember = "geometryMember";
        public const string GeometryMembers = "geometryMembers";
        public const string InnerBoundaryIs = "innerBoundaryIs";
        public const string Interior = "interior";
        public const string LinearRing = "LinearRing";
        public const string LineString = "LineString";
        public const string LineStringMember = "lineStringMember";
        public const string LineStringSegment = "LineStringSegment";

        public const string MetadataProperty = "metaDataProperty";

        public const string MultiCurve = "MultiCurve";
        public const string MultiGeometry = "MultiGeometry";

        /// <summary>
        /// GmlMultiPolyline not supported in Gml 3.1.1.
        /// </summary>
        public const string MultiLineString = "MultiLineString";

        public const string MultiPoint = "MultiPoint";
        public const string MultiPolygon = "MultiPolygon";
        public const string MultiSurface = "MultiSurface";
        public const string Name = "name";
        public const string Null = "Null";
        public const string OuterBoundaryIs = "outerBoundaryIs";
        public const string Patches = "patches";
        public const string Pos = "pos";
        public const string PosList = "posList";
        public const string Point = "Point";
        public const string PointMember = "pointMember";
        public const string PointMembers = "pointMembers";
        public const string Polygon = "Polygon";
        public const string PolygonMember = "polygonMember";
        public const string PolygonPatch = "PolygonPatch";
        public const string Ring = "Ring";
        public const string Segments = "segments";
        public const string Surface = "Surface";
        public const string SurfaceMembers = "surfaceMembers";
        public const string SurfaceMember = "surfaceMember";
        public const string X = "X";
        public const string Y = "Y";
        public const string Z = "Z";
    }

    /// <summary>
    /// XML names and helpers for reading and reporting errors in parsed documents.
    /// </summary>
    public static class XmlUtils
    {
        public const string XmlNs = "xmlns";
        public const string Xsi = "xsi";
        public const string XsiNamespaceUri = "http://www.w3.org/2001/XMLSchema-instance";
        public const string SchemaLocation = "schemaLocation";

        /// <summary>
        /// Attribute read helpers.
        /// </summary>
        public static string ParseRequiredAttribute(XmlReader xmlReader, string name)
        {
            // MoveToContent skips whitespace, comments and processing instructions, and moves from
            // an attribute to its owning element, so the attribute is looked up on an element.
            xmlReader.MoveToContent();
            // GetAttribute returns null only when the attribute is absent; an empty value is
            // returned as "".
            string attr = xmlReader.GetAttribute(name);
            if (attr == null)
                ThrowXmlException(xmlReader, "TeltaTro.Persistence.MissingRequiredAttribute", new[] { new[] { "<" + xmlReader.Name + ">", name } });
            // Reached only when the attribute exists, since ThrowXmlException never returns.
            return attr;
        }

        /// <summary>
        /// Always throws, with the message "None"; when the reader is an XmlTextReader the
        /// exception also records the reader's current line number and position.
        /// </summary>
        public static void ThrowXmlException(XmlReader xmlReader, string msgKey, params string[][] args)
        {
            var textReader = xmlReader as XmlTextReader;
            if (textReader != null)
                throw new XmlException("None", null, textReader.LineNumber, textReader.LinePosition);

            // Other reader types give an exception without position information.
            throw new XmlException("None", null);
        }

        /// <summary>
        /// Routes through ThrowXmlException, so it also never returns normally.
        /// </summary>
        public static void ThrowUnsupportedXmlException(XmlReader xmlReader, string description, string unsupported)
        {
            ThrowXmlException(xmlReader, "TeltaTro.Persistence.UnsupportedXml",
                    new[] { new[] { description, unsupported } });
        }
    }

    /// <summary>
    /// Utility methods for parsing GML.
    /// </summary>
    public static class GmlUtilities
    {
        /// <summary>
        /// GML namespace prefix.
        /// </summary>
        public const string DefaultGmlPrefix = "gml";

        /// <summary>
        /// GML namespace URI.
        /// </summary>
        public const string GmlNamespaceUri = "http://www.opengis.net/gml";
    }
}
