/*
 * Tests the WFS client's capabilities handling in two ways. One goes through a small HTTP server
 * on the loopback address that answers with a fixed document; the other uses WfsCapabilitiesReader
 * on the same document written to a temp file. The Capabilities template takes the WFS version as
 * its only format argument, so Read can write it as 1.1.0 or as a version the reader must refuse.
 * Each test instance gets its own temp file, which xUnit's call to Dispose deletes after the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TeltaTro.MelsaNex.MiWFS;
using Xunit;

namespace TeltaTro.Tests.Wfs
{
    public class CapabilitiesTests : IDisposable
    {
        /// <summary>
        /// The first feature type declares its own namespace, the Query and Update operations and a
        /// WGS84 box; the second has none of these. GetCapabilities and GetFeature each list a GET
        /// and a POST address, and no DescribeFeatureType operation is listed. One of the spatial
        /// operators has no name.
        /// </summary>
        private const string Capabilities = "<?xml version=\"1.0\"?>"
            + "<wfs:WFS_Capabilities version=\"{0}\" xmlns:wfs=\"http://www.opengis.net/wfs\" xmlns:ows=\"http://www.opengis.net/ows\" xmlns:ogc=\"http://www.opengis.net/ogc\" xmlns:xlink=\"http://www.w3.org/1999/xlink\">"
            + "<ows:ServiceIdentification><ows:Title>City places</ows:Title></ows:ServiceIdentification>"
            + "<ows:OperationsMetadata>"
            + "<ows:Operation name=\"GetCapabilities\"><ows:DCP><ows:HTTP><ows:Get xlink:href=\"http://h/get?\"/><ows:Post xlink:href=\"http://h/post\"/></ows:HTTP></ows:DCP></ows:Operation>"
            + "<ows:Operation name=\"GetFeature\"><ows:DCP><ows:HTTP><ows:Get xlink:href=\"http://h/get?\"/><ows:Post xlink:href=\"http://h/post\"/></ows:HTTP></ows:DCP></ows:Operation>"
            + "<ows:Constraint name=\"DefaultMaxFeatures\"><ows:Value>500</ows:Value></ows:Constraint>"
            + "</ows:OperationsMetadata>"
            + "<wfs:FeatureTypeList>"
            + "<wfs:FeatureType xmlns:city=\"http://example.org/city\"><wfs:Name>city:Place</wfs:Name><wfs:Title>Places</wfs:Title><wfs:DefaultSRS>urn:ogc:def:crs:EPSG::4326</wfs:DefaultSRS>"
            + "<wfs:Operations><wfs:Operation>Query</wfs:Operation><wfs:Operation>Update</wfs:Operation></wfs:Operations>"
            + "<ows:WGS84BoundingBox><ows:LowerCorner>4 52</ows:LowerCorner><ows:UpperCorner>5 53.5</ows:UpperCorner></ows:WGS84BoundingBox></wfs:FeatureType>"
            + "<wfs:FeatureType><wfs:Name>city:Road</wfs:Name><wfs:Title>Roads</wfs:Title><wfs:DefaultSRS>EPSG:27700</wfs:DefaultSRS></wfs:FeatureType>"
            + "</wfs:FeatureTypeList>"
            + "<ogc:Filter_Capabilities><ogc:Spatial_Capabilities><ogc:GeometryOperands><ogc:GeometryOperand>gml:Envelope</ogc:GeometryOperand></ogc:GeometryOperands>"
            + "<ogc:SpatialOperators><ogc:SpatialOperator name=\"BBOX\"/><ogc:SpatialOperator/><ogc:SpatialOperator name=\"Within\"/></ogc:SpatialOperators></ogc:Spatial_Capabilities>"
            + "<ogc:Scalar_Capabilities><ogc:LogicalOperators/><ogc:ComparisonOperators><ogc:ComparisonOperator>EqualTo</ogc:ComparisonOperator></ogc:ComparisonOperators></ogc:Scalar_Capabilities>"
            + "</ogc:Filter_Capabilities>"
            + "</wfs:WFS_Capabilities>";

        /// <summary>
        /// GetTempFileName creates the empty file at once, and Dispose removes it.
        /// </summary>
        private readonly string _file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(_file);
        }

        private WfsCapabilitiesReader Read(string version = "1.1.0")
        {
            File.WriteAllText(_file, string.Format(Capabilities, version));
            return new WfsCapabilitiesReader(_file);
        }

        [Fact]
        public void GetCapabilities_ReadsTheServersDocument()
        {
            using (var server = new DocumentServer(string.Format(Capabilities, "1.1.0")))
            {
                // The URL passed in carries its own request=GetFeature and a map parameter. The
                // asserted path shows that map is kept, the old request is dropped, and VERSION,
                // SERVICE and REQUEST=GetCapabilities are appended.
                IWfsCapabilities capabilities = MiWfsClient.GetCapabilities(server.Url + "wfs?map=city&request=GetFeature");

                Assert.Equal("/wfs?map=city&VERSION=1.1.0&SERVICE=WFS&REQUEST=GetCapabilities", server.RequestedPath);
                Assert.Equal(new Version(1, 1, 0), capabilities.Version);
                Assert.Equal("City places", capabilities.Title);
                Assert.Equal(2, capabilities.FeatureTypeCount);
                // Each feature type is checked by index as its name, title and default SRS joined
                // with bars.
                Assert.Equal(new[] { "city:Place|Places|urn:ogc:def:crs:EPSG::4326", "city:Road|Roads|EPSG:27700" },
                    Enumerable.Range(0, 2).Select(i => capabilities.GetFeatureType(i)).Select(f => f.Name + "|" + f.Title + "|" + f.DefaultSrs));
            }
        }

        /// <summary>
        /// Both the OWS ExceptionReport and the OGC ServiceExceptionReport should surface as the
        /// same exception, carrying the text found inside.
        /// </summary>
        [Theory]
        [InlineData("<ows:ExceptionReport xmlns:ows=\"http://www.opengis.net/ows\" version=\"1.1.0\"><ows:Exception exceptionCode=\"NoApplicableCode\"><ows:ExceptionText>map not found</ows:ExceptionText></ows:Exception></ows:ExceptionReport>")]
        [InlineData("<ServiceExceptionReport xmlns=\"http://www.opengis.net/ogc\" version=\"1.2.0\"><ServiceException>map not found</ServiceException></ServiceExceptionReport>")]
        public void GetCapabilities_ExceptionReport_ThrowsWithItsText(string report)
        {
            using (var server = new DocumentServer(report))
            {
                var e = Assert.Throws<WfsCommunicate.WfsExceptionReportException>(() => MiWfsClient.GetCapabilities(server.Url));
                Assert.Equal("map not found", e.Message);
            }
        }

        [Theory]
        [InlineData("ftp://127.0.0.1/wfs")]
        [InlineData("file:///tmp/capabilities.xml")]
        public void GetCapabilities_NotHttp_ThrowsWfsUriException(string url)
        {
            // Only HTTP addresses are accepted; ftp and file schemes throw WfsUriException.
            Assert.Throws<WfsCommunicate.WfsUriException>(() => MiWfsClient.GetCapabilities(url));
        }

        /// <summary>
        /// VERSION, SERVICE and REQUEST are removed whatever their letter case, other parameters
        /// such as map keep their place, and a trailing question mark does not lead to a doubled
        /// one.
        /// </summary>
        [Theory]
        [InlineData("http://h/wfs", "http://h/wfs?VERSION=1.1.0&SERVICE=WFS&REQUEST=GetCapabilities")]
        [InlineData("http://h/wfs?", "http://h/wfs?VERSION=1.1.0&SERVICE=WFS&REQUEST=GetCapabilities")]
        [InlineData("http://h/wfs?Version=1.0.0&service=wfs&REQUEST=GetFeature&map=a", "http://h/wfs?map=a&VERSION=1.1.0&SERVICE=WFS&REQUEST=GetCapabilities")]
        public void CapabilitiesRequest_ReplacesServiceParameters(string url, string expected)
        {
            Assert.Equal(expected, new WfsCapabilitiesRequest(url, new IntPtr(1), new Version(1, 1, 0), 1, 1).GetUrl);
        }

        [Theory]
        [InlineData("1.0.0")]
        [InlineData("1.1")]
        [InlineData("2.0.0")]
        public void Reader_RefusesOtherVersions(string version)
        {
            // Any version other than 1.1.0 is refused, including 1.1 written with only two parts.
            Assert.Throws<WfsCapabilitiesReader.WfsCapabilitiesVersionException>(() => Read(version));
        }

        [Fact]
        public void Reader_FeatureTypeByIndexAndByName()
        {
            WfsCapabilitiesReader reader = Read();

            // Lookup by name returns null for an unknown name, while lookup by index throws the
            // read exception for any index outside 0 and 1.
            FeatureType place = reader.GetFeatureType("city:Place");
            Assert.Equal("Places", place.Title);
            // The prefix and its URL come from the xmlns declared on the FeatureType element
            // itself.
            Assert.Equal("city", place.Namespace);
            Assert.Equal("http://example.org/city", place.NamespaceUrl);
            // SupportsTransactions is true for the type that lists Update, and false for the one
            // that lists no operations.
            Assert.True(place.SupportsTransactions);
            Assert.Equal(53.5, place.Wgs84Bounds.UpperCorner.Y);
            Assert.Equal("Roads", reader.GetFeatureType(1).Title);
            Assert.False(reader.GetFeatureType(1).SupportsTransactions);
            Assert.Null(reader.GetFeatureType("city:River"));
            Assert.Throws<WfsCapabilitiesReader.WfsCapabilitiesReadException>(() => reader.GetFeatureType(2));
            Assert.Throws<WfsCapabilitiesReader.WfsCapabilitiesReadException>(() => reader.GetFeatureType(-1));
        }

        [Fact]
        public void Reader_OperationUrlsAndLimits()
        {
            WfsCapabilitiesReader reader = Read();

            // The capabilities URL is the GET address and the feature URL is the POST address; an
            // operation that is not listed gives an empty string, not null.
            Assert.Equal("http://h/get?", reader.GetCapabilitiesUrl);
            Assert.Equal("http://h/post", reader.GetFeatureUrl);
            Assert.Equal(string.Empty, reader.DescribeFeatureTypeUrl);
            Assert.Equal(500, reader.DefaultMaxFeatures);
        }

        [Fact]
        public void Reader_Filters()
        {
            Filters filters = Read().Filters;

            // The spatial operator without a name is left out, so only BBOX and Within remain.
            Assert.Equal(new[] { "BBOX", "Within" }, filters.SpatialOperators.Select(o => o.Name));
            Assert.Equal(new[] { "gml:Envelope" }, filters.GeometryOperands.Select(o => o.Name));
            Assert.Equal(new[] { "EqualTo" }, filters.ScalerOperators.Select(o => o.Name));
            // The LogicalOperators element is empty, yet its presence alone makes this flag true.
            Assert.True(filters.LogicalOperators);
        }

        [Theory]
        [InlineData("<notxml")]
        [InlineData("")]
        public void Reader_BadDocument_ThrowsReadException(string content)
        {
            // Both cut-off markup and an empty file are expected to end in the read exception.
            File.WriteAllText(_file, content);
            Assert.Throws<WfsCapabilitiesReader.WfsCapabilitiesReadException>(() => new WfsCapabilitiesReader(_file));
        }

        /// <summary>Answers every request on 127.0.0.1 with one document and records the path asked for.</summary>
        private sealed class DocumentServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public DocumentServer(string body)
            {
                // Binding to port 0 lets the system pick a free port; the probe is stopped
                // straight away so that HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/";
                // HttpListener accepts a prefix only when it ends in a slash.
                _listener.Prefixes.Add(Url);
                _listener.Start();
                // A background thread answers requests one at a time until GetContext throws,
                // which happens once Dispose closes the listener. Being a background thread, it
                // does not keep the test process alive.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            HttpListenerContext context = _listener.GetContext();
                            // RawUrl holds the path and query as sent, and only the most recent
                            // request is kept.
                            RequestedPath = context.Request.RawUrl;
                            byte[] bytes = Encoding.UTF8.GetBytes(body);
                            context.Response.ContentType = "text/xml";
                            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                            context.Response.Close();
                        }
                    }
                    catch (Exception)
                    {
                        // stopped
                    }
                }) { IsBackground = true }.Start();
            }

            public string Url { get; private set; }
            public string RequestedPath { get; private set; }

            public void Dispose()
            {
                _listener.Close();
            }
        }
    }
}
