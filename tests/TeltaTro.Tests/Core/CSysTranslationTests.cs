/*
 * Tests CSysTranslation's lookups against a one-entry dictionary written to a temporary file, and
 * against the file beside the assembly when the location is null. Each test writes its own
 * dictionary and points the static FileLocation at it. Dispose puts the location back to null and
 * deletes the file. Answers are kept in statics, so the tests that check what is kept use codes no
 * other test uses. The tests show that a found translation and both answers of FlipAxis survive a
 * rewritten file, while a translation that missed is looked up again.
 */
using System;
using System.IO;
using TeltaTro.Csys;
using Xunit;

namespace TeltaTro.Tests.Core
{
    /// <summary>
    /// CSysTranslation keeps its file location and answers in statics: tests that touch it share this collection,
    /// and each test here uses codes of its own.
    /// </summary>
    [CollectionDefinition("CSysTranslation")]
    public class CSysTranslationCollection
    {
    }

    [Collection("CSysTranslation")]
    public class CSysTranslationTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a temporary file name of its
        /// own.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "csys-" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            // Null brings back the file beside the assembly for the next test in the collection,
            // and File.Delete does not throw when a test never wrote the file.
            CSysTranslation.FileLocation = null;
            File.Delete(_file);
        }

        /// <summary>A dictionary of one entry: codes in the EPSG, teltatro and TEST code spaces.</summary>
        private void WriteDictionary(string epsg, string axis1, string teltatro)
        {
            // The axis1 attribute sits on the EPSG name and steers the FlipAxis tests below; the
            // TEST code is the EPSG code with a leading t, as the translation rows expect.
            File.WriteAllText(_file,
                "<gml:CoordinateSystemSet xmlns:gml='http://www.opengis.net/gml'><gml:CoordinateSystem>" +
                "<gml:srsID><gml:name gml:codeSpace='EPSG' axis1='" + axis1 + "'>" + epsg + "</gml:name></gml:srsID>" +
                "<gml:srsID><gml:name gml:codeSpace='teltatro'>" + teltatro + "</gml:name></gml:srsID>" +
                "<gml:srsID><gml:name gml:codeSpace='TEST'>t" + epsg + "</gml:name></gml:srsID>" +
                "</gml:CoordinateSystem></gml:CoordinateSystemSet>");
            CSysTranslation.FileLocation = _file;
        }

        [Fact]
        public void TranslatesFromTheFileBesideTheAssembly()
        {
            // Null selects the default file beside the assembly, which must hold EPSG 4326 and
            // mark it for flipping.
            CSysTranslation.FileLocation = null;

            Assert.Equal("Coordsys Earth Projection 1, 104", CSysTranslation.TranslateCoordSys("EPSG", "4326", "TeltaTro"));
            Assert.True(CSysTranslation.FlipAxis("EPSG:4326"));
        }

        /// <summary>
        /// Code spaces match in any case. Traced for the dictionary written below: Epsg 910001 to
        /// teltatro finds the stored CoordSys 9, 1 and answers Coordsys Earth Projection 9, 1,
        /// while TELTATRO CoordSys 9, 1 goes back to 910001. An unknown code (910002) gives null,
        /// and so does an unknown code space on either side (ogc).
        /// </summary>
        [Theory]
        [InlineData("epsg", "910001", "Test", "t910001")]
        [InlineData("Epsg", "910001", "teltatro", "Coordsys Earth Projection 9, 1")]
        [InlineData("TELTATRO", "CoordSys 9, 1", "EPSG", "910001")]
        [InlineData("EPSG", "910002", "TeltaTro", null)]
        [InlineData("EPSG", "910001", "ogc", null)]
        [InlineData("ogc", "910001", "EPSG", null)]
        public void TranslatesBetweenCodeSpacesInEitherCase(string codeSpaceIn, string codeIn, string codeSpaceOut, string expected)
        {
            WriteDictionary("910001", "east", "CoordSys 9, 1");

            Assert.Equal(expected, CSysTranslation.TranslateCoordSysFromFile(codeSpaceIn, codeIn, codeSpaceOut));
        }

        [Fact]
        public void KeepsTranslationsButLooksUpMissesAgain()
        {
            WriteDictionary("910011", "east", "CoordSys 9, 11");
            Assert.Equal("Coordsys Earth Projection 9, 11", CSysTranslation.TranslateCoordSys("EPSG", "910011", "teltatro"));
            Assert.Null(CSysTranslation.TranslateCoordSys("EPSG", "910012", "teltatro"));

            // The rewritten file no longer holds 910011, so the answer for it below can only come
            // from the kept translation; 910012 missed before and is found now, so a miss is not
            // kept.
            WriteDictionary("910012", "east", "CoordSys 9, 12");

            Assert.Equal("Coordsys Earth Projection 9, 11", CSysTranslation.TranslateCoordSys("EPSG", "910011", "teltatro"));
            Assert.Equal("Coordsys Earth Projection 9, 12", CSysTranslation.TranslateCoordSys("EPSG", "910012", "teltatro"));
        }

        /// <summary>
        /// Only EPSG codes flip, with the prefix in any case, and only when the entry's axis1 is
        /// north or south in any case. East or empty gives false, a TEST code gives false even with
        /// north, and a code with no entry (910027 against an entry for 910026) gives false.
        /// </summary>
        [Theory]
        [InlineData("EPSG:910021", "910021", "north", true)]
        [InlineData("epsg:910022", "910022", "South", true)]
        [InlineData("EPSG:910023", "910023", "east", false)]
        [InlineData("EPSG:910024", "910024", "", false)]
        [InlineData("TEST:t910025", "910025", "north", false)]
        [InlineData("EPSG:910027", "910026", "north", false)]
        public void FlipsOnlyEpsgCodesWhoseFirstAxisIsNorthOrSouth(string code, string entry, string axis1, bool expected)
        {
            WriteDictionary(entry, axis1, "CoordSys 9, 2");

            Assert.Equal(expected, CSysTranslation.FlipAxis(code));
        }

        [Fact]
        public void KeepsBothAnswersOfFlipAxis()
        {
            WriteDictionary("910031", "north", "CoordSys 9, 3");
            Assert.True(CSysTranslation.FlipAxis("EPSG:910031"));
            Assert.False(CSysTranslation.FlipAxis("EPSG:910032"));

            // Unlike a translation miss, a false from FlipAxis is kept: 910032 stays false after
            // the file gains it with north, and 910031 stays true though the file no longer holds
            // it.
            WriteDictionary("910032", "north", "CoordSys 9, 3");

            Assert.True(CSysTranslation.FlipAxis("epsg:910031"));
            Assert.False(CSysTranslation.FlipAxis("EPSG:910032"));
        }

        [Fact]
        public void AMissingOrBrokenFileGivesNoAnswer()
        {
            // WriteDictionary has not run, so the file does not exist: translation gives null and
            // FlipAxis false rather than throwing.
            CSysTranslation.FileLocation = _file;
            Assert.Null(CSysTranslation.TranslateCoordSys("EPSG", "910041", "teltatro"));
            Assert.False(CSysTranslation.FlipAxis("EPSG:910041"));

            // A cut-off XML document also gives null; a fresh code is used so that no kept answer
            // can hide the failed read.
            File.WriteAllText(_file, "<gml:CoordinateSystemSet");
            Assert.Null(CSysTranslation.TranslateCoordSys("EPSG", "910042", "teltatro"));
        }

        /// <summary>
        /// A location ending in a backslash, or the folder ".", gets the default file name after a
        /// further backslash, even when it already ends in one; the location ending in .xml is kept
        /// as given.
        /// </summary>
        [Theory]
        [InlineData("C:\\Data\\", "C:\\Data\\\\TeltaTroCoordinateSystemSet.xml")]
        [InlineData(".", ".\\TeltaTroCoordinateSystemSet.xml")]
        [InlineData("C:\\Data\\set.xml", "C:\\Data\\set.xml")]
        public void AFolderGetsTheDefaultFileName(string location, string expected)
        {
            CSysTranslation.FileLocation = location;

            Assert.Equal(expected, CSysTranslation.FileLocation);
        }
    }
}
