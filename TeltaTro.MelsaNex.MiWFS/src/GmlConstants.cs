/*
 * Provides the GML namespace URI and element names as constants spelled like the GML local names,
 * each value taken from GmlElements or GmlUtilities. It also provides the two characters used in
 * GML number text. Because these are const fields, they can serve as case labels in a switch over
 * element names, where GmlElements members would otherwise have to be spelled out.
 */
namespace TeltaTro.MelsaNex.MiWFS
{
    /// <summary>
    /// The GML names under the spelling GmlReader reads them; the values are those of GmlElements
    /// and GmlUtilities.
    /// </summary>
    internal static class GmlConstants
    {
        /// <summary>
        /// The GML namespace URI, which goes with the local names below.
        /// </summary>
        public const string Gml = GmlUtilities.GmlNamespaceUri;

        /// <summary>
        /// Member names keep the case of the GML local names (boundedBy, curveMember, LineString),
        /// so each constant reads as the element it stands for rather than in C# style.
        /// </summary>
        public const string boundedBy = GmlElements.BoundedBy;
        public const string CompositeCurve = GmlElements.CompositeCurve;
        public const string Coord = GmlElements.Coord;
        public const string Curve = GmlElements.Curve;
        public const string curveMember = GmlElements.CurveMember;
        public const string Envelope = GmlElements.Envelope;
        public const string GeometryCollection = GmlElements.GeometryCollection;
        public const string geometryMember = GmlElements.GeometryMember;
        public const string interior = GmlElements.Interior;
        public const string LinearRing = GmlElements.LinearRing;
        public const string LineString = GmlElements.LineString;
        public const string lineStringMember = GmlElements.LineStringMember;
        public const string MultiCurve = GmlElements.MultiCurve;
        public const string MultiGeometry = GmlElements.MultiGeometry;
        public const string MultiLineString = GmlElements.MultiLineString;
        public const string MultiPoint = GmlElements.MultiPoint;
        public const string MultiPolygon = GmlElements.MultiPolygon;
        public const string MultiSurface = GmlElements.MultiSurface;
        public const string patches = GmlElements.Patches;
        public const string Point = GmlElements.Point;
        public const string Polygon = GmlElements.Polygon;
        public const string polygonMember = GmlElements.PolygonMember;
        public const string PolygonPatch = GmlElements.PolygonPatch;
        public const string pos = GmlElements.Pos;
        public const string Ring = GmlElements.Ring;
        public const string segments = GmlElements.Segments;
        public const string Surface = GmlElements.Surface;
        public const string surfaceMember = GmlElements.SurfaceMember;
        public const string surfaceMembers = GmlElements.SurfaceMembers;
    }

    /// <summary>
    /// Characters of the number formats that GML uses.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The decimal separator in GML numbers, which stays '.' whatever the current culture.
        /// </summary>
        public const char decimalPoint = '.';
        /// <summary>
        /// Separates the coordinates within a position and the positions within a list, e.g. "1.5
        /// 2.5 3.0 4.0" holds two positions.
        /// </summary>
        public const char spaceChar = ' ';
    }
}

namespace TeltaTro.MelsaNex.Data
{
}
