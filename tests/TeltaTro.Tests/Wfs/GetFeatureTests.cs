/*
 * Tests MiWfsClient.GetFeature by writing a small WFS FeatureCollection to a temporary file,
 * opening it for the feature type c:Place with a chosen column list, and checking what the feature
 * enumerator yields. Most tests build their document from the shared Head and Tail strings. The
 * Read helper writes the file, opens it, enumerates every feature and disposes the collection.
 * xUnit creates a new instance for each test, so each test has its own temp file, which Dispose
 * deletes. Other tests check argument validation, exception reports, an empty collection and a
 * value that cannot be parsed.
 */
using System;
using System.IO;
using System.Linq;
using TeltaTro.MelsaNex.MiGeometry;
using TeltaTro.MelsaNex.MiWFS;
using Xunit;

namespace TeltaTro.Tests.Wfs
{
    public class GetFeatureTests : IDisposable
    {
        /// <summary>
        /// Declares the wfs, gml and c prefixes on the root element; the c namespace URI is the one
        /// passed to GetFeature, so c: feature elements match the requested type.
        /// </summary>
        private const string Head = "<?xml version=\"1.0\"?><wfs:FeatureCollection xmlns:wfs=\"http://www.opengis.net/wfs\" xmlns:gml=\"http://www.opengis.net/gml\" xmlns:c=\"http://example.org/c\">";
        private const string Tail = "</wfs:FeatureCollection>";
        /// <summary>
        /// Path.GetTempFileName creates an empty file when the field is initialized, and xUnit
        /// builds a new instance for each test, so tests never share a file.
        /// </summary>
        private readonly string _file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(_file);
        }

        /// <summary>
        /// Appends each column at the end, keeping argument order; columns are named by element
        /// path below the feature element, such as "info/width".
        /// </summary>
        private static Columns Columns(params Column[] columns)
        {
            var result = new Columns();
            foreach (Column column in columns)
                result.AddLast(column);
            return result;
        }

        /// <summary>
        /// Writes xml to the temp file and opens it as c:Place features in the example.org/c
        /// namespace with an unnamed CoordSys, then reads every feature with ToArray inside the
        /// using block, so all reading happens while the collection is open.
        /// </summary>
        private Feature[] Read(string xml, Columns columns, bool skipGeometry = false)
        {
            File.WriteAllText(_file, xml);
            using (IFeatureCollection collection = MiWfsClient.GetFeature(_file, "c:Place", columns, "http://example.org/c", new CoordSys(null)))
            {
                IFeatureEnumerator enumerator = collection.GetFeatureEnumerator();
                // Set before Cast and ToArray make the first MoveNext call, so it applies to every
                // feature.
                enumerator.SkipGeometry = skipGeometry;
                return enumerator.Cast<Feature>().ToArray();
            }
        }

        [Fact]
        public void GetFeature_ReadsEachFeaturesValuesAndGeometry()
        {
            // The second feature starts with gml:boundedBy, which the test expects to be passed
            // over, and holds a Polygon rather than a Point.
            string xml = Head
                + "<gml:featureMember><c:Place><c:name>Harbour</c:name><c:population>1200</c:population>"
                + "<c:geom><gml:Point><gml:pos>4.25 52.5</gml:pos></gml:Point></c:geom></c:Place></gml:featureMember>"
                + "<gml:featureMember><c:Place><gml:boundedBy><gml:Envelope><gml:pos>0 0</gml:pos><gml:pos>1 1</gml:pos></gml:Envelope></gml:boundedBy>"
                + "<c:name>Old Town</c:name><c:population>860</c:population>"
                + "<c:geom><gml:Polygon><gml:exterior><gml:LinearRing><gml:posList>0 0 0 1 1 1 0 0</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon></c:geom></c:Place></gml:featureMember>"
                + Tail;

            // The column type decides the value's CLR type: the Int column yields 1200 as an int,
            // matching the int literal in the assertion.
            Feature[] features = Read(xml, Columns(new Column("name", MiDbType.String), new Column("population", MiDbType.Int), new Column("geom", MiDbType.FeatureGeometry)));

            Assert.Equal(2, features.Length);
            Assert.Equal("Harbour", features[0]["name"]);
            Assert.Equal(1200, features[0]["population"]);
            DPoint point = Assert.IsType<Point>(features[0].Geometry).Location;
            Assert.Equal(new DPoint(4.25, 52.5), point);
            Assert.Equal("Old Town", features[1]["name"]);
            Assert.Equal(860, features[1]["population"]);
            // The single Polygon is expected as a MultiPolygon whose only ring has one segment
            // holding all four posList points, including the closing point.
            Ring ring = Assert.IsType<MultiPolygon>(features[1].Geometry).Rings.Single();
            Assert.Equal(new[] { new DPoint(0, 0), new DPoint(0, 1), new DPoint(1, 1), new DPoint(0, 0) }, ring.Segments.Single().Points);
        }

        [Fact]
        public void NestedColumnPathsAndSkipGeometry()
        {
            // Uses plural gml:featureMembers holding the feature directly, and puts rank after
            // geom so reading must continue past a skipped geometry.
            string xml = Head
                + "<gml:featureMembers><c:Place><c:info><c:width>2.5</c:width><c:open>true</c:open></c:info>"
                + "<c:geom><gml:Point><gml:pos>1 2</gml:pos></gml:Point></c:geom><c:rank>7</c:rank></c:Place></gml:featureMembers>"
                + Tail;

            // Nested elements are addressed by slash paths; SmallInt yields a short, hence the
            // (short)7 cast below.
            Feature feature = Read(xml, Columns(new Column("info/width", MiDbType.Double), new Column("info/open", MiDbType.Boolean),
                new Column("geom", MiDbType.FeatureGeometry), new Column("rank", MiDbType.SmallInt)), skipGeometry: true).Single();

            Assert.Equal(2.5, feature["info/width"]);
            Assert.Equal(true, feature["info/open"]);
            // With SkipGeometry on, Geometry stays null, yet the rank element after the geometry
            // is still read.
            Assert.Null(feature.Geometry);
            Assert.Equal((short)7, feature["rank"]);
        }

        [Fact]
        public void FeatureTypeMatchesByNamespaceUnderAnotherPrefix_AndTheEndStaysTheEnd()
        {
            // Binds the feature namespace to prefix x while GetFeature still asks for c:Place with
            // the same namespace URI, so x:Place must match by URI, not by prefix.
            File.WriteAllText(_file, Head.Replace("xmlns:c=", "xmlns:x=")
                + "<gml:featureMember><x:Place><x:name>Harbour</x:name></x:Place></gml:featureMember>" + Tail);
            using (IFeatureCollection collection = MiWfsClient.GetFeature(_file, "c:Place", Columns(new Column("name", MiDbType.String)), "http://example.org/c", new CoordSys(null)))
            {
                IFeatureEnumerator enumerator = collection.GetFeatureEnumerator();
                Assert.True(enumerator.MoveNext());
                Assert.Equal("Harbour", enumerator.Current["name"]);
                // The repeated call checks that MoveNext keeps returning false after the end
                // instead of restarting or throwing.
                Assert.False(enumerator.MoveNext());
                Assert.False(enumerator.MoveNext());
            }
        }

        [Fact]
        public void EmptyCollection_GivesNull()
        {
            // The collection has no members, and GetFeature is expected to return null rather than
            // an empty collection, so callers must check for null.
            File.WriteAllText(_file, "<wfs:FeatureCollection xmlns:wfs=\"http://www.opengis.net/wfs\"/>");
            Assert.Null(MiWfsClient.GetFeature(_file, "c:Place", new Columns(), null, new CoordSys(null)));
        }

        /// <summary>
        /// Each row leaves out one required argument; an empty string counts as missing just as
        /// null does, and ParamName must name that parameter.
        /// </summary>
        [Theory]
        [InlineData("", "c:Place", true, "gmlFileName")]
        [InlineData(null, "c:Place", true, "gmlFileName")]
        [InlineData("f.gml", "", true, "featureType")]
        [InlineData("f.gml", "c:Place", false, "columns")]
        public void MissingArgument_ThrowsArgumentNull(string file, string featureType, bool withColumns, string parameter)
        {
            // When withColumns is false, null is passed as the columns argument.
            var e = Assert.Throws<ArgumentNullException>(() => MiWfsClient.GetFeature(file, featureType, withColumns ? new Columns() : null, null, new CoordSys(null)));
            Assert.Equal(parameter, e.ParamName);
        }

        /// <summary>
        /// An older ServiceExceptionReport is expected to fail with its element name as the
        /// message, while an OWS ExceptionReport gets the generic FeatureCollection message.
        /// </summary>
        [Theory]
        [InlineData("<ServiceExceptionReport xmlns=\"http://www.opengis.net/ogc\" version=\"1.2.0\"><ServiceException>bad</ServiceException></ServiceExceptionReport>", "ServiceExceptionReport")]
        [InlineData("<ows:ExceptionReport xmlns:ows=\"http://www.opengis.net/ows\" version=\"1.1.0\"><ows:Exception><ows:ExceptionText>bad</ows:ExceptionText></ows:Exception></ows:ExceptionReport>", "GML file does not start with FeatureCollection.")]
        public void ExceptionReport_IsRefused(string xml, string message)
        {
            File.WriteAllText(_file, xml);
            // Assert.Throws requires the exact type System.Exception, so a subclass would fail the
            // test.
            var e = Assert.Throws<Exception>(() => MiWfsClient.GetFeature(_file, "c:Place", new Columns(), null, new CoordSys(null)));
            Assert.Equal(message, e.Message);
        }

        [Fact]
        public void BadValue_ThrowsFormatException()
        {
            // "many" cannot be parsed as an Int, and the FormatException is expected to reach the
            // caller while Read enumerates.
            string xml = Head + "<gml:featureMember><c:Place><c:population>many</c:population></c:Place></gml:featureMember>" + Tail;
            Assert.Throws<FormatException>(() => Read(xml, Columns(new Column("population", MiDbType.Int))));
        }
    }
}
