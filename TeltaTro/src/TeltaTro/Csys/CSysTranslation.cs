/*
 * Translates coordinate system identifiers between code spaces, and decides whether an EPSG code
 * has north or south as its first axis, by querying a GML XML file of srsID name elements. Public
 * calls first check a concurrent cache. On a miss they call a file lookup that, under one shared
 * lock, loads the static XmlDocument and namespace manager, runs XPath queries and then unloads
 * the document again. Successful translations and each computed EPSG axis answer are cached for
 * later calls.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Xml;

namespace TeltaTro.Csys
{
    /// <summary>
    /// Helper Class for translating Coordinate System parameters that are specific to TeltaTro
    /// </summary>
    public class CSysTranslation
    {
        /// <summary>
        /// Cache of axis answers, keyed by the upper-cased EPSG code; false answers are stored too.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> MapCodes;
        /// <summary>
        /// Cache of translations keyed "codeSpaceIn:codeIn:codeSpaceOut", with the value stored as
        /// "codeSpaceOut:result".
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> MapTranslations;

        /// <summary>
        /// Lock object for ensuring Xml safety.
        /// </summary>
        private static readonly object[] SyncLock;

        private static XmlDocument _doc;

        /// <summary>
        /// Set together with _doc by LoadXml, and cleared together with it; lookups refuse to run
        /// unless both are non-null.
        /// </summary>
        private static XmlNamespaceManager _ns;
        private static string _csysInfoFileLocation;

        public static string FileLocation
        {
            get
            {
                lock (SyncLock)
                {
                    if (string.IsNullOrEmpty(_csysInfoFileLocation))
                    {
                        SetSearchPath();
                    }
                    // With no explicit location, or one that is a folder ending in a backslash or
                    // ".", the file name is appended, so "." becomes
                    // ".\TeltaTroCoordinateSystemSet.xml".
                    if (string.IsNullOrEmpty(_csysInfoFileLocation) || _csysInfoFileLocation.EndsWith("\\") || _csysInfoFileLocation == ".")
                    {
                        _csysInfoFileLocation += "\\TeltaTroCoordinateSystemSet.xml";
                    }
                }
                return _csysInfoFileLocation;
            }
            set
            {
                lock (SyncLock)
                {
                    _csysInfoFileLocation = value;
                }
            }
        }

        private static void SetSearchPath()
        {
            var binFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (binFolder != null && !binFolder.EndsWith("\\"))
            {
                binFolder += "\\";
            }

            _csysInfoFileLocation = binFolder;
        }

        static CSysTranslation()
        {
            SyncLock = new object[0];
            // Concurrency level is twice the processor count, with an initial capacity of 100
            // entries for each cache.
            var cores = Environment.ProcessorCount*2;
            MapCodes = new ConcurrentDictionary<string, bool>(cores, 100);
            MapTranslations = new ConcurrentDictionary<string, string>(cores, 100);
        }

        private static void LoadXml()
        {
            // An already loaded document is reused; the lookups unload it after each query, so
            // normally every file lookup reloads the file.
            if (_doc != null)
            {
                return;
            }

            try
            {
                _doc = new XmlDocument();
                if (_doc == null)
                {
                    return;
                }

                // No external resources are resolved while the file loads.
                _doc.XmlResolver = null;
                _doc.Load(FileLocation);

                _ns = new XmlNamespaceManager(_doc.NameTable);
                if (_ns == null)
                {
                    return;
                }

                _ns.AddNamespace("gml", "http://www.opengis.net/gml");
                _ns.AddNamespace(string.Empty, "http://www.opengis.net/gml");
            }
            catch (Exception)
            {
                // Any load or parse failure leaves both fields null, which the callers treat as
                // "no result".
                _doc = null;
                _ns = null;
            }
        }

        private static void UnloadXml()
        {
            _doc = null;
            _ns = null;
        }

        /// <summary>
        /// Builds an XPath string literal for any text: a'b"c becomes concat('a', "'", 'b"c'),
        /// because XPath 1.0 has no escape for quotes inside a literal.
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (value == null)
            {
                return "''";
            }
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }

        public static string TranslateCoordSys(string codeSpaceIn, string codeIn, string codeSpaceOut)
        {
            string result = null;


            string translation;


            // Cache hit path is lock-free; only a miss goes to the file under the lock.
            if (!MapTranslations.TryGetValue(codeSpaceIn + ":" + codeIn + ":" + codeSpaceOut, out translation))
            {
                try
                {
                    result = TranslateCoordSysFromFile(codeSpaceIn, codeIn, codeSpaceOut);
                }
                catch
                {
                    result = null;
                }

                // Null or empty results are not cached, so an unknown code is looked up in the
                // file again on every call.
                if (!string.IsNullOrEmpty(result))
                {
                    MapTranslations.TryAdd(codeSpaceIn + ":" + codeIn + ":" + codeSpaceOut, codeSpaceOut + ":" + result);
                }
            }
            else
            {
                var sTokens = translation.Split(':');
                if (sTokens.Length != 0)
                {
                    // Token 1 is the translated text after the codeSpaceOut prefix that was added
                    // when caching.
                    result = sTokens[1];
                }
            }
            return result;
        }

        public static string TranslateCoordSysFromFile(string codeSpaceIn, string codeIn, string codeSpaceOut)
        {
            string result = null;
            lock (SyncLock)
            {
                LoadXml();
                if (_doc == null || _ns == null)
                {
                    return null;
                }

                try
                {
                    // Matches a name whose text equals codeIn and whose codeSpace attribute is
                    // codeSpaceIn in all lower or all upper case.
                    var sql = "//gml:srsID/gml:name[. = " + XPathLiteral(codeIn) + " and (@gml:codeSpace=" + XPathLiteral(codeSpaceIn.ToLower()) +
                              " or @gml:codeSpace=" + XPathLiteral(codeSpaceIn.ToUpper()) + ")]";
                    var xdnlist = _doc.DocumentElement?.SelectNodes(sql, _ns);
                    if (xdnlist == null || xdnlist.Count < 1)
                    {
                        UnloadXml();
                    }
                    else
                    {

                        var parent = xdnlist[0].ParentNode;
                        if (parent?.ParentNode == null)
                        {
                            UnloadXml();
                        }
                        else
                        {

                            // The grandparent groups the srsID entries of one coordinate system,
                            // so the second query searches its siblings for the output code space.
                            var parentParent = parent.ParentNode;

                            sql = "gml:srsID/gml:name[@gml:codeSpace=" + XPathLiteral(codeSpaceOut.ToLower()) +
                                  " or @gml:codeSpace=" + XPathLiteral(codeSpaceOut.ToUpper()) + "]";
                            var xdnlist2 = parentParent.SelectNodes(sql, _ns);
                            if (xdnlist2 == null || xdnlist2.Count < 1)
                            {
                                UnloadXml();
                            }
                            else
                            {
                                // The first match wins if several names share the output code
                                // space.
                                result = xdnlist2[0].InnerText.Trim();

                                // For the teltatro scheme, "Coordsys " (9 characters) is replaced,
                                // so "CoordSys X" becomes "Coordsys Earth Projection X".
                                if ((codeSpaceOut.ToLower() == "teltatro") &&
                                    (result.ToLower().StartsWith("coordsys ")))
                                {
                                    result = "Coordsys Earth Projection " + result.Substring(9);
                                }
                            }
                        }
                    }
                    // Runs on every path that reaches it, so the document is released even after a
                    // successful lookup.
                    UnloadXml();
                }
                catch
                {
                    // ignored
                }
            }

            return result;
        }

        public static bool FlipAxis(string code)
        {
            // Non-EPSG codes return false at once and are never cached.
            if (!code.ToUpper().StartsWith("EPSG:"))
            {
                return false;
            }

            bool result;
            if (!MapCodes.TryGetValue(code.ToUpper(), out result))
            {
                result = FlipAxesFromFile(code.ToUpper());
                // Concurrent callers may both compute the answer, but only one value is kept.
                MapCodes.TryAdd(code.ToUpper(), result); //The use of key ensures that adding the same key twice won't blow up
            }

            return result;
        }

        private static bool FlipAxesFromFile(string code)
        {
            var result = false;

            // The code is known to start with "EPSG:", so token 0 is the code space and token 1
            // the number.
            var sTokens = code.Split(':');
            lock (SyncLock)
            {
                LoadXml();
                if (_doc == null || _ns == null)
                {
                    return false;
                }

                try
                {
                    var sql = "//gml:srsID/gml:name[. = " + XPathLiteral(sTokens[1]) + " and (@gml:codeSpace=" +
                        XPathLiteral(sTokens[0].ToLower()) + " or @gml:codeSpace=" + XPathLiteral(sTokens[0].ToUpper()) + ")]";
                    var xdnlist = _doc.DocumentElement?.SelectNodes(sql, _ns);
                    if (xdnlist == null || xdnlist.Count < 1)
                    {
                        UnloadXml();
                    }
                    else
                    {
                        // Only the first matching name is checked; an axis1 of "north" or "south"
                        // in any case means the axes are flipped, anything else or a missing
                        // attribute means not.
                        var axis = xdnlist[0].Attributes?["axis1"];
                        if (!string.IsNullOrEmpty(axis?.Value))
                        {
                            if (axis.Value.ToLower() == "north" || axis.Value.ToLower() == "south")
                            {
                                result = true;
                            }
                        }
                    }
                    UnloadXml();
                }
                catch (Exception)
                {
                    // A failed query reports false, and that false is then cached by FlipAxis.
                    return result;
                }
            }

            return result;
        }
    }
}
