/*
 * Tests GmlReader.ParseGeometry and GmlReader.IsGeometryType. Parse wraps a GML fragment in a w
 * element that binds the gml prefix, parses it with "w" as the enclosing element's name, then
 * asserts the reader reached the end of input. The Shape helpers turn the resulting geometry into
 * compact text, so each InlineData row states its expected result as a single string. The rows
 * cover coordinate encodings, curve and surface forms, collections, axis order chosen by srsName,
 * and elements that must throw.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using TeltaTro.MelsaNex.MiGeometry;
using TeltaTro.MelsaNex.MiWFS;
using Xunit;

namespace TeltaTro.Tests.Wfs
{
    /// <summary>CoordSys.Flip asks CSysTranslation, whose file location is shared with its own tests.</summary>
    [Collection("CSysTranslation")]
    public class GmlReaderTests
    {
        /// <summary>
        /// A null srsName gives an unnamed CoordSys; every row that uses it expects coordinates in
        /// the order they are written.
        /// </summary>
        private static FeatureGeometry Parse(string gml, string srsName = null)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader("<w xmlns:gml=\"http://www.opengis.net/gml\">" + gml + "</w>")))
            {
                // Moves the reader onto the w element, the position ParseGeometry starts from
                // together with the name "w".
                reader.MoveToContent();
                FeatureGeometry geometry = GmlReader.ParseGeometry(reader, "w", new CoordSys(srsName));
                // Requires the whole wrapper, end tag included, to have been consumed; either EOF
                // or NodeType None means nothing is left.
                Assert.True(reader.EOF || reader.NodeType == XmlNodeType.None);
                return geometry;
            }
        }

        /// <summary>Writes a geometry as text, e.g. "MultiPolygon[e(0 0,0 1) i(..)]".</summary>
        private static string Shape(FeatureGeometry geometry)
        {
            // Each known geometry kind gets its own label; any other type prints its class name,
            // and null prints "null", which the Solid row expects.
            if (geometry is Point)
                return "Point" + Shape(new[] { ((Point)geometry).Location });
            if (geometry is MultiPoint)
                return "MultiPoint" + Shape(((MultiPoint)geometry).Points);
            if (geometry is MultiCurve)
                return "MultiCurve[" + string.Join(" ", ((MultiCurve)geometry).Curves.Select(Shape)) + "]";
            if (geometry is MultiPolygon)
                return "MultiPolygon[" + string.Join(" ", ((MultiPolygon)geometry).Rings.Select(r => (r.IsInterior ? "i" : "e") + Shape(r))) + "]";
            if (geometry is FeatureGeometryCollection)
                return "Collection{" + string.Join(" ", ((FeatureGeometryCollection)geometry).Geometries.Select(Shape)) + "}";
            return geometry == null ? "null" : geometry.GetType().Name;
        }

        private static string Shape(Curve curve)
        {
            // A curve's segments are joined with no separator, so a Curve with two
            // LineStringSegments prints "(2 2,3 3)(3 3,4 4)", while separate curves are joined by
            // spaces.
            return string.Concat(curve.Segments.Select(s => Shape(s.Points)));
        }

        private static string Shape(DPoint[] points)
        {
            // Invariant culture writes 0.2 as "0.2" whatever the machine's decimal separator,
            // keeping the expected strings stable.
            return "(" + string.Join(",", points.Select(p => p.X.ToString(CultureInfo.InvariantCulture) + " " + p.Y.ToString(CultureInfo.InvariantCulture))) + ")";
        }

        /// <summary>
        /// Ring outlines the unit square with a closing point; Hole is a smaller square inside it.
        /// </summary>
        private const string Ring = "<gml:LinearRing><gml:posList>0 0 0 1 1 1 0 0</gml:posList></gml:LinearRing>";
        private const string Hole = "<gml:LinearRing><gml:posList>0.2 0.2 0.2 0.4 0.4 0.4 0.2 0.2</gml:posList></gml:LinearRing>";

        /// <summary>
        /// These rows cover coordinate encodings: gml:coordinates with its own decimal, cs and ts
        /// symbols, so "1,5;2" reads as 1.5 and 2; gml:coord, whose Z is dropped; a posList with
        /// srsDimension 3, where every third value is dropped, so "0 1 9 2 3 9" becomes (0 1,2 3);
        /// and pos, posList and coordinates padded with spaces and newlines. A single LineString
        /// comes back as a MultiCurve and a single Polygon as a MultiPolygon.
        /// </summary>
        [Theory]
        [InlineData("<gml:Point><gml:coordinates decimal=\",\" cs=\";\" ts=\"|\">1,5;2</gml:coordinates></gml:Point>", "Point(1.5 2)")]
        [InlineData("<gml:Point><gml:coord><gml:X>1</gml:X><gml:Y>2</gml:Y><gml:Z>3</gml:Z></gml:coord></gml:Point>", "Point(1 2)")]
        [InlineData("<gml:LineString><gml:posList srsDimension=\"3\">0 1 9 2 3 9</gml:posList></gml:LineString>", "MultiCurve[(0 1,2 3)]")]
        [InlineData("<gml:MultiLineString><gml:lineStringMember><gml:LineString><gml:coordinates>0,0 1,1</gml:coordinates></gml:LineString></gml:lineStringMember>"
            + "<gml:lineStringMember><gml:LineString><gml:coordinates>2,2 3,3</gml:coordinates></gml:LineString></gml:lineStringMember></gml:MultiLineString>", "MultiCurve[(0 0,1 1) (2 2,3 3)]")]
        [InlineData("<gml:MultiCurve><gml:curveMember><gml:LineString><gml:pos>0 0</gml:pos><gml:pos>1 1</gml:pos></gml:LineString></gml:curveMember>"
            + "<gml:curveMember><gml:Curve><gml:segments><gml:LineStringSegment><gml:posList>2 2 3 3</gml:posList></gml:LineStringSegment>"
            + "<gml:LineStringSegment><gml:posList>3 3 4 4</gml:posList></gml:LineStringSegment></gml:segments></gml:Curve></gml:curveMember></gml:MultiCurve>", "MultiCurve[(0 0,1 1) (2 2,3 3)(3 3,4 4)]")]
        [InlineData("<gml:CompositeCurve><gml:curveMember><gml:LineString><gml:posList>0 0 1 1</gml:posList></gml:LineString></gml:curveMember>"
            + "<gml:curveMember><gml:LineString><gml:posList>1 1 2 2</gml:posList></gml:LineString></gml:curveMember></gml:CompositeCurve>", "MultiCurve[(0 0,1 1) (1 1,2 2)]")]
        [InlineData("<gml:Polygon><gml:exterior>" + Ring + "</gml:exterior><gml:interior>" + Hole + "</gml:interior></gml:Polygon>", "MultiPolygon[e(0 0,0 1,1 1,0 0) i(0.2 0.2,0.2 0.4,0.4 0.4,0.2 0.2)]")]
        [InlineData("<gml:MultiPolygon><gml:polygonMember><gml:Polygon><gml:outerBoundaryIs><gml:LinearRing><gml:coordinates>0,0 0,1 1,1 0,0</gml:coordinates></gml:LinearRing></gml:outerBoundaryIs></gml:Polygon></gml:polygonMember></gml:MultiPolygon>", "MultiPolygon[e(0 0,0 1,1 1,0 0)]")]
        [InlineData("<gml:LineString><gml:posList>0 0\n   1 1 </gml:posList></gml:LineString>", "MultiCurve[(0 0,1 1)]")]
        [InlineData("<gml:Point><gml:pos> 1  2\n</gml:pos></gml:Point>", "Point(1 2)")]
        [InlineData("<gml:LineString><gml:coordinates>\n  0,0  1,1\n</gml:coordinates></gml:LineString>", "MultiCurve[(0 0,1 1)]")]
        [InlineData("<gml:Polygon><gml:outerBoundaryIs><gml:LinearRing><gml:coordinates>0,0 0,1 1,1 0,0</gml:coordinates></gml:LinearRing></gml:outerBoundaryIs>"
            + "<gml:innerBoundaryIs>" + Hole + "</gml:innerBoundaryIs></gml:Polygon>", "MultiPolygon[e(0 0,0 1,1 1,0 0) i(0.2 0.2,0.2 0.4,0.4 0.4,0.2 0.2)]")]
        [InlineData("<gml:Polygon><gml:exterior><gml:Ring><gml:curveMember><gml:LineString><gml:posList>0 0 0 1 1 1 0 0</gml:posList></gml:LineString></gml:curveMember></gml:Ring></gml:exterior></gml:Polygon>", "MultiPolygon[e(0 0,0 1,1 1,0 0)]")]
        [InlineData("<gml:Surface><gml:patches><gml:PolygonPatch><gml:exterior>" + Ring + "</gml:exterior></gml:PolygonPatch></gml:patches></gml:Surface>", "MultiPolygon[e(0 0,0 1,1 1,0 0)]")]
        [InlineData("<gml:MultiSurface><gml:surfaceMember><gml:Polygon><gml:exterior>" + Ring + "</gml:exterior></gml:Polygon></gml:surfaceMember>"
            + "<gml:surfaceMember><gml:Polygon><gml:exterior>" + Hole + "</gml:exterior></gml:Polygon></gml:surfaceMember></gml:MultiSurface>", "MultiPolygon[e(0 0,0 1,1 1,0 0) e(0.2 0.2,0.2 0.4,0.4 0.4,0.2 0.2)]")]
        [InlineData("<gml:MultiPoint><gml:pointMember><gml:Point><gml:pos>1 2</gml:pos></gml:Point></gml:pointMember><gml:pointMember><gml:Point><gml:pos>3 4</gml:pos></gml:Point></gml:pointMember></gml:MultiPoint>", "MultiPoint(1 2,3 4)")]
        [InlineData("<gml:MultiGeometry><gml:geometryMember><gml:Polygon><gml:exterior>" + Ring + "</gml:exterior></gml:Polygon></gml:geometryMember>"
            + "<gml:geometryMember><gml:Point><gml:pos>5 6</gml:pos></gml:Point></gml:geometryMember>"
            + "<gml:geometryMember><gml:LineString><gml:posList>0 0 1 1</gml:posList></gml:LineString></gml:geometryMember></gml:MultiGeometry>", "Collection{MultiPoint(5 6) MultiCurve[(0 0,1 1)] MultiPolygon[e(0 0,0 1,1 1,0 0)]}")]
        [InlineData("<gml:Solid><gml:exterior/></gml:Solid>", "null")]
        public void ParseGeometry_ReadsEachKind(string gml, string expected)
        {
            // Further rows expect outerBoundaryIs and innerBoundaryIs to map to e and i rings. A
            // Ring made of curve members and a Surface of PolygonPatch read like plain polygons. A
            // MultiGeometry becomes a collection ordered points, curves, polygons rather than in
            // document order, with its single Point turned into a MultiPoint. An unsupported Solid
            // yields null while still being read to its end.
            Assert.Equal(expected, Shape(Parse(gml)));
        }

        /// <summary>
        /// With the EPSG 4258 urn, each written pair is swapped, so "52.5 4.25" gives Point(4.25
        /// 52.5), and every vertex of a posList is swapped the same way; the EPSG 27700 row keeps
        /// the written order.
        /// </summary>
        [Theory]
        [InlineData("urn:ogc:def:crs:EPSG::4258", "<gml:Point><gml:pos>52.5 4.25</gml:pos></gml:Point>", "Point(4.25 52.5)")]
        [InlineData("urn:ogc:def:crs:EPSG::4258", "<gml:LineString><gml:posList>52 4 53 5</gml:posList></gml:LineString>", "MultiCurve[(4 52,5 53)]")]
        [InlineData("urn:x-ogc:def:crs:EPSG:27700", "<gml:Point><gml:pos>52.5 4.25</gml:pos></gml:Point>", "Point(52.5 4.25)")]
        public void ParseGeometry_LatitudeFirstSystem_SwapsPositions(string srsName, string gml, string expected)
        {
            Assert.Equal(expected, Shape(Parse(gml, srsName)));
        }

        /// <summary>
        /// A misspelled child element and a second geometry after the first are both expected to
        /// throw; ThrowsAny also accepts subclasses of XmlException.
        /// </summary>
        [Theory]
        [InlineData("<gml:Point><gml:position>1 2</gml:position></gml:Point>")]
        [InlineData("<gml:Point><gml:pos>1 2</gml:pos></gml:Point><gml:Point/>")]
        public void ParseGeometry_UnexpectedElement_ThrowsXmlException(string gml)
        {
            Assert.ThrowsAny<XmlException>(() => Parse(gml));
        }

        /// <summary>
        /// Takes local names without a prefix: LinearRing is not counted as a geometry type, and
        /// the "point" row shows that matching is case-sensitive.
        /// </summary>
        [Theory]
        [InlineData("Point", true)]
        [InlineData("CompositeCurve", true)]
        [InlineData("MultiGeometry", true)]
        [InlineData("LinearRing", false)]
        [InlineData("point", false)]
        public void IsGeometryType(string name, bool expected)
        {
            Assert.Equal(expected, GmlReader.IsGeometryType(name));
        }
    }
}
