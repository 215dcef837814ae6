/*
 * Adds three console commands to the shared Commands table of Program. Each takes the split
 * command line, with the command name at args[0] and its operands from args[1] on. prefs opens a
 * preferences file and writes or reads one path. csys prints the translation file location, then
 * flips an axis or translates a code between codespaces. dbms builds a connection from a DBMS name
 * and prints one function's name and call text, plus four support flags. Operand counts are not
 * checked, so a short command line fails on the array index.
 */
using System;
using System.Linq;
using TeltaTro.Csys;
using TeltaTro.MelsaNex.Models;
using TeltaTro.MelsaNex.Preferences;

namespace TeltaTro.Example
{
    /// <summary>Part 001's calls that need no window: preferences file, coordinate-system translation, DBMS function names.</summary>
    internal static partial class Program
    {
        static partial void RegisterCore()
        {
            Commands["prefs"] = Prefs;
            Commands["csys"] = Csys;
            Commands["dbms"] = Dbms;
        }

        /// <summary>prefs FILE write PATH VALUE | prefs FILE read PATH</summary>
        private static void Prefs(string[] args)
        {
            var prefs = new XmlPrefReaderWriter(args[1]);
            // The mode word is lower-cased first, so WRITE or Read also match; any other word
            // throws with the usage text.
            switch (args[2].ToLowerInvariant())
            {
                case "write":
                    Console.WriteLine("WritePref: " + prefs.WritePref(args[3], args[4]));
                    break;
                case "read":
                    Console.WriteLine("ReadPref: " + (prefs.ReadPref(args[3]) ?? "(null)"));
                    break;
                default:
                    throw new ArgumentException("prefs FILE write PATH VALUE | prefs FILE read PATH");
            }
        }

        /// <summary>csys CODESPACE CODE CODESPACE_OUT | csys flip SPACE:CODE</summary>
        private static void Csys(string[] args)
        {
            Console.WriteLine("FileLocation: " + CSysTranslation.FileLocation);
            // Any spelling of flip takes this branch, so flip cannot be translated as a codespace
            // here; a null translation prints as (null).
            if (args[1].Equals("flip", StringComparison.OrdinalIgnoreCase))
            {
                Console.WriteLine("FlipAxis: " + CSysTranslation.FlipAxis(args[2]));
            }
            else
            {
                Console.WriteLine("TranslateCoordSys: " + (CSysTranslation.TranslateCoordSys(args[1], args[2], args[3]) ?? "(null)"));
            }
        }

        /// <summary>dbms DBMSNAME FUNCTION [EXPR...]</summary>
        private static void Dbms(string[] args)
        {
            var connection = Connection.CreateConnection(args[1]);
            // With ignoreCase set, the function name matches in any case, and a name the enum
            // lacks throws.
            var function = (DbmsFunctions)Enum.Parse(typeof(DbmsFunctions), args[2], true);
            Console.WriteLine("Connection: " + connection.GetType().Name);
            Console.WriteLine("FunctionName: " + connection.FunctionName(function));
            Console.WriteLine("FunctionCall: " + connection.FunctionCall(function, args.Skip(3).ToArray()));
            Console.WriteLine("SupportsH3: " + connection.SupportsH3 + ", SupportsGeohash: " + connection.SupportsGeohash +
                ", SupportsGeometryAggregation: " + connection.SupportsGeometryAggregation +
                ", SupportsGeographyAggregation: " + connection.SupportsGeographyAggregation);
        }
    }
}
