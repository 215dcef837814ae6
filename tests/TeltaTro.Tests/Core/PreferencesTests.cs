/*
 * Exercises XmlPrefReaderWriter on a temporary XML file unique to each test, checking that
 * backslash-separated paths map to nested elements under a Preferences root and that a missing
 * file, element or root reads as null. The last test covers sessions: between StartWrite and
 * EndWrite, writes stay in memory, and an open read session keeps answering from the document it
 * loaded.
 */
using System;
using System.IO;
using System.Xml.Linq;
using TeltaTro.MelsaNex.Preferences;
using Xunit;

namespace TeltaTro.Tests.Core
{
    public class PreferencesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own GUID-named file.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public void WrittenValueIsReadBackByANewReader()
        {
            // A second instance reads the value back, which shows it went to disk; the int 150 is
            // stored as the text "150".
            Assert.True(new XmlPrefReaderWriter(_file).WritePref("Display\\Zoom", 150));

            Assert.Equal("150", new XmlPrefReaderWriter(_file).ReadPref("Display\\Zoom"));
            Assert.Equal("150", XDocument.Load(_file).Root.Element("Display").Element("Zoom").Value);
        }

        [Theory]
        [InlineData("Display\\\\Zoom", "150")]
        [InlineData("\\Display\\Zoom\\", "150")]
        [InlineData("Display\\Missing", null)]
        [InlineData("Missing\\Zoom", null)]
        [InlineData("", null)]
        [InlineData("\\\\", null)]
        public void ReadPrefSkipsEmptySegmentsAndGivesNullForMissingElements(string path, string expected)
        {
            // Doubled, leading or trailing backslashes are skipped, while an empty path or one
            // made only of backslashes names no element and gives null.
            File.WriteAllText(_file, "<Preferences><Display><Zoom>150</Zoom></Display></Preferences>");

            Assert.Equal(expected, new XmlPrefReaderWriter(_file).ReadPref(path));
        }

        [Fact]
        public void ReadPrefOfAMissingFileGivesNull()
        {
            Assert.Null(new XmlPrefReaderWriter(_file).ReadPref("Display\\Zoom"));
            Assert.False(File.Exists(_file));
        }

        [Fact]
        public void AnotherRootIsNeitherReadNorOverwritten()
        {
            File.WriteAllText(_file, "<Other><Display><Zoom>150</Zoom></Display></Other>");
            var prefs = new XmlPrefReaderWriter(_file);

            Assert.Null(prefs.ReadPref("Display\\Zoom"));
            // WritePref refuses a foreign root, returning false and leaving the file's content as
            // it was.
            Assert.False(prefs.WritePref("Display\\Zoom", 200));
            Assert.Equal("150", XDocument.Load(_file).Root.Element("Display").Element("Zoom").Value);
        }

        [Fact]
        public void WritingNullRemovesTheElement()
        {
            var prefs = new XmlPrefReaderWriter(_file);
            prefs.WritePref("Display\\Zoom", 150);

            Assert.True(prefs.WritePref("Display\\Zoom", null));
            Assert.Null(prefs.ReadPref("Display\\Zoom"));
            Assert.NotNull(XDocument.Load(_file).Root.Element("Display"));
            Assert.Null(XDocument.Load(_file).Root.Element("Display").Element("Zoom"));
        }

        [Fact]
        public void AnOpenSessionKeepsItsDocumentUntilEnded()
        {
            var prefs = new XmlPrefReaderWriter(_file);
            prefs.StartWrite();
            prefs.WritePref("Display\\Zoom", 150);
            prefs.WritePref("Display\\Units", "m");
            Assert.False(File.Exists(_file));
            prefs.EndWrite();
            prefs.EndRead();

            Assert.True(prefs.StartRead());
            new XmlPrefReaderWriter(_file).WritePref("Display\\Zoom", 200);
            // The open read session still answers from the document it loaded, so it misses the
            // other instance's 200.
            Assert.Equal("150", prefs.ReadPref("Display\\Zoom"));
            prefs.EndRead();
            // After EndRead the file is read again: it gives 200, and Units from the earlier
            // session is still there.
            Assert.Equal("200", prefs.ReadPref("Display\\Zoom"));
            Assert.Equal("m", prefs.ReadPref("Display\\Units"));
        }
    }
}
