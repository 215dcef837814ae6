/*
 * Translates between schema type names and MiDbType values through two static Hashtables, both
 * filled once in the static constructor. The forward table has more entries than the reverse one.
 * Several names therefore collapse onto one MiDbType and come back as a single canonical name.
 * Every fill and every lookup takes the table's SyncRoot lock.
 */
using System.Collections;
using TeltaTro.MelsaNex.MiGeometry;

namespace TeltaTro.MelsaNex.MiWFS
{
    internal class DataTypeMap
    {
        #region Fields
        internal const int _defaultStringColWidth = 10;
        internal const int _defaultDecimalColWidth = 10;
        internal const int _defaultDecimalColDecimals = 0;

        /// <summary>
        /// Keys are schema type names. Hashtable compares strings ordinally, so lookups are
        /// case-sensitive and only the lower-case names below match.
        /// </summary>
        private static readonly Hashtable _schemaToMiDbTypeMap;
        private static readonly Hashtable _miDbTypeToSchemaMap;
        #endregion

        static DataTypeMap()
        {
            _schemaToMiDbTypeMap = new Hashtable(20);
            lock (_schemaToMiDbTypeMap.SyncRoot)
            {
                _schemaToMiDbTypeMap.Add("int", MiDbType.Int);
                _schemaToMiDbTypeMap.Add("byte", MiDbType.SmallInt);
                _schemaToMiDbTypeMap.Add("date", MiDbType.Date);
                _schemaToMiDbTypeMap.Add("datetime", MiDbType.DateTime);
                _schemaToMiDbTypeMap.Add("time", MiDbType.Time);
                _schemaToMiDbTypeMap.Add("decimal", MiDbType.DbaseDecimal);
                _schemaToMiDbTypeMap.Add("double", MiDbType.Double);
                _schemaToMiDbTypeMap.Add("boolean", MiDbType.Boolean);
                // Aliases: "float" and "double" both give Double, and "byte", "short" and "char"
                // all give SmallInt.
                _schemaToMiDbTypeMap.Add("float", MiDbType.Double);
                _schemaToMiDbTypeMap.Add("short", MiDbType.SmallInt);
                _schemaToMiDbTypeMap.Add("string", MiDbType.String);
                _schemaToMiDbTypeMap.Add("char", MiDbType.SmallInt);
            }

            _miDbTypeToSchemaMap = new Hashtable(20);
            lock (_miDbTypeToSchemaMap.SyncRoot)
            {
                _miDbTypeToSchemaMap.Add(MiDbType.Int, "int");
                _miDbTypeToSchemaMap.Add(MiDbType.Date, "date");
                _miDbTypeToSchemaMap.Add(MiDbType.DateTime, "datetime");
                _miDbTypeToSchemaMap.Add(MiDbType.Time, "time");
                _miDbTypeToSchemaMap.Add(MiDbType.DbaseDecimal, "decimal");
                _miDbTypeToSchemaMap.Add(MiDbType.Double, "double");
                _miDbTypeToSchemaMap.Add(MiDbType.Boolean, "boolean");
                // SmallInt maps back only to "short", so "byte" becomes SmallInt and then "short";
                // in the same way, "float" comes back as "double".
                _miDbTypeToSchemaMap.Add(MiDbType.SmallInt, "short");
                _miDbTypeToSchemaMap.Add(MiDbType.String, "string");
            }
        }

        #region Methods

        internal static MiDbType GetMiDbType(string dataType)
        {
            lock (_schemaToMiDbTypeMap.SyncRoot)
            {
                return (MiDbType)_schemaToMiDbTypeMap[dataType];
            }
        }

        /// <summary>
        /// For a MiDbType with no entry, the Hashtable indexer yields null, and the cast to string
        /// passes that null on to the caller.
        /// </summary>
        internal static string GetSchemaType(MiDbType dataType)
        {
            lock (_miDbTypeToSchemaMap.SyncRoot)
            {
                return (string)_miDbTypeToSchemaMap[dataType];
            }
        }
        #endregion
    }
}
