/*
 * Tests the DBMS dialects behind Connection.CreateConnection: which class each name yields, the
 * function names and call text each dialect gives, which spatial features it claims, and how
 * OriginalConnectionString is trimmed or falls back to ConnectionString. Every test goes through
 * the factory, so each row checks the dialect chosen by its name as well as that dialect's
 * answers.
 */
using TeltaTro.MelsaNex.Models;
using Xunit;

namespace TeltaTro.Tests.Core
{
    public class ConnectionTests
    {
        [Fact]
        public void SnowflakeCallsItsOwnAnyValue()
        {
            // FunctionCall wraps the dialect's name for the function around its argument, giving
            // ANY_VALUE plus (a).
            Assert.Equal("ANY_VALUE(a)", Connection.CreateConnection("Snowflake").FunctionCall(DbmsFunctions.AnyValue, "a"));
        }

        /// <summary>
        /// Matching is exact and case-sensitive: lowercase snowflake, an unknown name and null all
        /// fall back to the base Connection rather than failing.
        /// </summary>
        [Theory]
        [InlineData("Snowflake", typeof(ConnectionSnowflake))]
        [InlineData("PostgreSQL PGIS", typeof(ConnectionPostGis))]
        [InlineData("snowflake", typeof(Connection))]
        [InlineData("SQL Server", typeof(Connection))]
        [InlineData(null, typeof(Connection))]
        public void TheFactoryKnowsExactDialectNamesOnly(string dbmsName, System.Type expected)
        {
            Assert.Equal(expected, Connection.CreateConnection(dbmsName).GetType());
        }

        /// <summary>
        /// One enum value maps differently per dialect: AnyValue is ANY_VALUE on Snowflake but Min
        /// on PostgreSQL PGIS, and PostgreSQL PGIS answers the geography geohash functions with its
        /// point and geometry ones; Other shows the base names.
        /// </summary>
        [Theory]
        [InlineData("Snowflake", DbmsFunctions.AnyValue, "ANY_VALUE")]
        [InlineData("Snowflake", DbmsFunctions.GeomPointFromGeohash, "ST_GeomPointFromGeohash")]
        [InlineData("Snowflake", DbmsFunctions.GeogFromGeohash, "ST_GeogFromGeohash")]
        [InlineData("Snowflake", DbmsFunctions.GetX, "ST_X")]
        [InlineData("Snowflake", DbmsFunctions.Median, "Median")]
        [InlineData("PostgreSQL PGIS", DbmsFunctions.AnyValue, "Min")]
        [InlineData("PostgreSQL PGIS", DbmsFunctions.GeogPointFromGeohash, "ST_PointFromGeohash")]
        [InlineData("PostgreSQL PGIS", DbmsFunctions.GeogFromGeohash, "ST_GeomFromGeohash")]
        [InlineData("Other", DbmsFunctions.MakeGeomPoint, "ST_MakeGEOMPoint")]
        [InlineData("Other", DbmsFunctions.UnionAgg, "UnionAgg")]
        public void EachDialectAnswersWithItsOwnFunctionNames(string dbmsName, DbmsFunctions function, string expected)
        {
            Assert.Equal(expected, Connection.CreateConnection(dbmsName).FunctionName(function));
        }

        [Theory]
        [InlineData("Snowflake", true, true, false, true)]
        [InlineData("PostgreSQL PGIS", false, true, false, false)]
        [InlineData("Other", false, false, false, false)]
        public void EachDialectTellsWhatItSupports(string dbmsName, bool h3, bool geohash, bool geometryAggregation, bool geographyAggregation)
        {
            var connection = Connection.CreateConnection(dbmsName);

            // Comparing all four flags as one array shows every flag of a failing row together.
            Assert.Equal(new[] { h3, geohash, geometryAggregation, geographyAggregation },
                new[] { connection.SupportsH3, connection.SupportsGeohash, connection.SupportsGeometryAggregation, connection.SupportsGeographyAggregation });
        }

        /// <summary>
        /// No arguments give empty parentheses; several are joined with a comma and a space, as in
        /// ST_MakePoint(lon, lat).
        /// </summary>
        [Theory]
        [InlineData(DbmsFunctions.Centroid, new string[0], "ST_Centroid()")]
        [InlineData(DbmsFunctions.MakePoint, new[] { "lon", "lat" }, "ST_MakePoint(lon, lat)")]
        public void FunctionCallJoinsItsArguments(DbmsFunctions function, string[] exprs, string expected)
        {
            Assert.Equal(expected, Connection.CreateConnection("PostgreSQL PGIS").FunctionCall(function, exprs));
        }

        /// <summary>
        /// Trailing semicolons are dropped, so DSN=a;; becomes DSN=a; a blank original falls back
        /// to ConnectionString unchanged, its trailing semicolon included.
        /// </summary>
        [Theory]
        [InlineData("DSN=a;;", "DSN=a")]
        [InlineData("DSN=a;UID=b", "DSN=a;UID=b")]
        [InlineData(" ", "DSN=current;")]
        public void OriginalConnectionStringDropsTrailingSemicolonsOrFallsBack(string original, string expected)
        {
            var connection = Connection.CreateConnection("Snowflake");
            // Set first so that the blank case has a value to fall back on.
            connection.ConnectionString = "DSN=current;";
            connection.OriginalConnectionString = original;

            Assert.Equal(expected, connection.OriginalConnectionString);
        }
    }
}
