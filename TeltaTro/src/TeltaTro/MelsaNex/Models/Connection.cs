/*
 * A factory maps a DBMS name to a Connection subclass. The base class holds connection metadata
 * and turns abstract DbmsFunctions values into SQL function names, and each subclass overrides the
 * capability flags or names its engine differs on. FunctionCall builds call text from whichever
 * FunctionName override applies, so callers work only through the base type.
 */
using System;

namespace TeltaTro.MelsaNex.Models
{
   public class Connection
    {
        /// <summary>
        /// The match is exact and case-sensitive on the two literal names. Any other string,
        /// including null, falls to the default and yields a plain Connection, so this factory
        /// never returns ConnectionSqlServer.
        /// </summary>
        public static Connection CreateConnection(string dbmsName)
        {
            switch (dbmsName)
            {
                    case "Snowflake":
                        return new ConnectionSnowflake();
                    case "PostgreSQL PGIS":
                          return new ConnectionPostGis();
                    default:
                        return new Connection();
            }
        }
        /// <summary>
        /// Because the constructor is protected, outside code must go through CreateConnection or a
        /// subclass.
        /// </summary>
        protected Connection()
        {
        }
        private string _originalConnectionString;
        public string Name { get; set; }

        public string ConnectionString { get; set; }

        public string ToolKit { get; set; }

        public string Driver { get; set; }

        /// <summary>
        /// The getter falls back to ConnectionString when the stored value is null, empty or
        /// whitespace. The setter strips every trailing semicolon, so "a=1;;" is stored as "a=1".
        /// </summary>
        public string OriginalConnectionString
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_originalConnectionString))
                    return ConnectionString;
                return _originalConnectionString;
            }
            set
            {
                if (value.EndsWith(";"))
                {
                    _originalConnectionString = value.TrimEnd(';');
                }
                else
                {
                    _originalConnectionString = value;
                }
            }
        }

        public int Number { get; set; }

        public UIntPtr Handle { get; set; }

        public string QuoteChar { get; set; }

        public string DbmsName { get; set; }

        public string DatabaseName { get; set; }

        /// <summary>
        /// All four capability flags default to false, and each engine subclass turns on only the
        /// ones it overrides.
        /// </summary>
        public virtual bool SupportsH3 => false;

        public virtual bool SupportsGeohash => false;

        public virtual bool SupportsGeometryAggregation => false;

        public virtual bool SupportsGeographyAggregation => false;

        /// <summary>
        /// This is the generic mapping. AnyValue becomes Min, and each geometry/geography geohash
        /// pair shares one name. Any member not listed falls back to its enum name, so an unlisted
        /// member X yields "X".
        /// </summary>
        public virtual string FunctionName(DbmsFunctions function)
        {
            switch (function)
            {
                case DbmsFunctions.AnyValue:
                    return "Min";
                case DbmsFunctions.GeoHash:
                    return "ST_GeoHash";
                case DbmsFunctions.Centroid:
                    return "ST_Centroid";
                case DbmsFunctions.MakePoint:
                    return "ST_MakePoint";
                case DbmsFunctions.MakeGeomPoint:
                    return "ST_MakeGEOMPoint";
                case DbmsFunctions.GeomPointFromGeohash:
                case DbmsFunctions.GeogPointFromGeohash:
                    return "ST_PointFromGeohash";
                case DbmsFunctions.GeomFromGeohash:
                case DbmsFunctions.GeogFromGeohash:
                    return "ST_GeomFromGeohash";
                case DbmsFunctions.GetX:
                    return "ST_X";
                case DbmsFunctions.GetY:
                    return "ST_Y";
                default:
                    return function.ToString() ?? "";
            }
        }

        /// <summary>
        /// The expressions are inserted verbatim and joined with ", ". For example, GetX with
        /// "geom" gives "ST_X(geom)", and with no expressions it gives "ST_X()".
        /// </summary>
        public virtual string FunctionCall(DbmsFunctions function, params string[] exprs)
        {
            return $"{FunctionName(function)}({string.Join(", ", exprs)})";
        }
    }

    /// <summary>
    /// Snowflake uses ANY_VALUE and separate geometry and geography names for the geohash
    /// conversions. MakeGeomPoint, GetX and GetY fall through to the base names.
    /// </summary>
    public class ConnectionSnowflake : Connection
    {
        public override bool SupportsH3 => true;

        public override bool SupportsGeohash => true;

        public override bool SupportsGeometryAggregation => false;

        public override bool SupportsGeographyAggregation => true;

        public override string FunctionName(DbmsFunctions function)
        {
            switch (function)
            {
                case DbmsFunctions.AnyValue:
                    return "ANY_VALUE";
                case DbmsFunctions.GeoHash:
                    return "ST_GeoHash";
                case DbmsFunctions.Centroid:
                    return "ST_Centroid";
                case DbmsFunctions.MakePoint:
                    return "ST_MakePoint";
                case DbmsFunctions.GeomPointFromGeohash:
                    return "ST_GeomPointFromGeohash";
                case DbmsFunctions.GeogPointFromGeohash:
                    return "ST_GeogPointFromGeohash";
                case DbmsFunctions.GeomFromGeohash:
                    return "ST_GeomFromGeohash";
                case DbmsFunctions.GeogFromGeohash:
                    return "ST_GeogFromGeohash";
                default:
                    return base.FunctionName(function);
            }
        }
    }

    /// <summary>
    /// Only the geohash flag differs here, so every function name comes from the base mapping.
    /// </summary>
    public class ConnectionPostGis : Connection
    {
        public override bool SupportsGeohash => true;
    }

    /// <summary>
    /// Every flag and every function name is inherited unchanged from the base class.
    /// </summary>
    public class ConnectionSqlServer : Connection
    {
    }
}
