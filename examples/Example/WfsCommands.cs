/*
 * Registers two console commands for the WFS client. wfs-feature turns its trailing arguments into
 * a Columns list and an optional coordinate system name, then asks MiWfsClient.GetFeature to read
 * the given source and type. It prints each feature's non-geometry columns by alias, and its
 * geometry through the Describe overloads, which go from geometry to curve to point arrays to
 * single points. wfs-capabilities asks a server for its capabilities, then prints the version, the
 * title, and each feature type's name, title and default SRS.
 */
using System;
using System.Globalization;
using System.Linq;
using TeltaTro.MelsaNex.MiGeometry;
using TeltaTro.MelsaNex.MiWFS;

namespace TeltaTro.Example
{
    /// <summary>The WFS client's jobs: read a saved GetFeature response; read a server's capabilities.</summary>
    internal static partial class Program
    {
        static partial void RegisterWfs()
        {
            Commands["wfs-feature"] = WfsFeature;
            Commands["wfs-capabilities"] = WfsCapabilities;
        }

        /// <summary>
        /// wfs-feature FILE ns:Type alias:type ... [srs=NAME]: the type is a MiDbType name (String, Int,
        /// FeatureGeometry, ...); srs names the coordinate system the host hands in (none: positions as written).
        /// </summary>
        private static void WfsFeature(string[] args)
        {
            var columns = new Columns();
            string srsName = null;
            foreach (string arg in args.Skip(3))
            {
                // The srs= prefix is matched case-sensitively; a later srs= argument replaces an
                // earlier one.
                if (arg.StartsWith("srs=", StringComparison.Ordinal))
                {
                    srsName = arg.Substring(4);
                    continue;
                }
                // The split is at the last colon, so a namespace prefix stays in the alias:
                // ns:Road:String gives alias ns:Road and type String. An argument with no colon
                // makes Substring throw, and an unknown type name makes Enum.Parse throw.
                int colon = arg.LastIndexOf(':');
                columns.AddLast(new Column(arg.Substring(0, colon), (MiDbType)Enum.Parse(typeof(MiDbType), arg.Substring(colon + 1), true)));
            }

            // A missing file or type argument goes in as an empty string; without srs= the
            // CoordSys is built from null.
            IFeatureCollection features = MiWfsClient.GetFeature(args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "", columns, null, new CoordSys(srsName));
            if (features == null)
            {
                Console.WriteLine("no features");
                return;
            }
            // The collection is disposed once printing ends, whether it ends normally or by an
            // exception.
            using (features)
            {
                int n = 0;
                foreach (Feature feature in features)
                {
                    Console.WriteLine("feature " + ++n);
                    // Geometry columns are left out here because their value is printed below
                    // through feature.Geometry.
                    foreach (Column column in columns.Where(c => c.DataType != MiDbType.FeatureGeometry))
                    {
                        Console.WriteLine("  " + column.Alias + " = " + feature[column.Alias]);
                    }
                    Console.WriteLine("  geometry: " + Describe(feature.Geometry));
                }
            }
        }

        private static string Describe(FeatureGeometry geometry)
        {
            // The first matching type test wins; a null geometry or any other type gives none.
            if (geometry is Point)
                return "Point (" + Describe(((Point)geometry).Location) + ")";
            if (geometry is MultiPoint)
                return "MultiPoint " + Describe(((MultiPoint)geometry).Points);
            if (geometry is MultiCurve)
                return "MultiCurve " + string.Join(" ", ((MultiCurve)geometry).Curves.Select(Describe));
            if (geometry is MultiPolygon)
                return "MultiPolygon " + string.Join(" ", ((MultiPolygon)geometry).Rings.Select(ring => (ring.IsInterior ? "interior " : "exterior ") + Describe(ring)));
            if (geometry is FeatureGeometryCollection)
                return "FeatureGeometryCollection [" + string.Join("; ", ((FeatureGeometryCollection)geometry).Geometries.Select(Describe)) + "]";
            return "none";
        }

        private static string Describe(Curve curve)
        {
            // Each segment becomes its own parenthesised point list, with spaces between lists:
            // two segments give (0 0, 1 1) (1 1, 2 0).
            return string.Join(" ", curve.Segments.Select(segment => Describe(segment.Points)));
        }

        private static string Describe(DPoint[] points)
        {
            return "(" + string.Join(", ", points.Select(Describe)) + ")";
        }

        private static string Describe(DPoint point)
        {
            // Invariant culture keeps a dot as the decimal separator in every locale, so X 1.5 and
            // Y 2 print as 1.5 2.
            return point.X.ToString(CultureInfo.InvariantCulture) + " " + point.Y.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>wfs-capabilities URL: sends GetCapabilities and prints what the server offers.</summary>
        private static void WfsCapabilities(string[] args)
        {
            // Without a URL argument, null is passed to GetCapabilities.
            IWfsCapabilities capabilities = MiWfsClient.GetCapabilities(args.Length > 1 ? args[1] : null);
            Console.WriteLine("version: " + capabilities.Version);
            Console.WriteLine("title: " + capabilities.Title);
            for (int i = 0; i < capabilities.FeatureTypeCount; i++)
            {
                FeatureType featureType = capabilities.GetFeatureType(i);
                Console.WriteLine("feature type: " + featureType.Name + " | " + featureType.Title + " | " + featureType.DefaultSrs);
            }
        }
    }
}
