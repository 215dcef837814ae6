/*
 * Checks the generated resource classes: each public static string or bitmap property on the main
 * resources returns a value, one format string fills in its argument, and a hardcoded resource
 * still reads in English under a German UI culture.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Xunit;

namespace TeltaTro.Tests.Model
{
    public class ResourceTests
    {
        [Fact]
        public void EveryResourceTheDesignerReads_IsThere()
        {
            // Reflection walks each public static property, but only string and bitmap properties
            // are checked; any other property type is skipped.
            foreach (var property in typeof(landetia.Properties.Resources).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                if (property.PropertyType == typeof(string) || property.PropertyType == typeof(System.Drawing.Bitmap))
                {
                    // The property name is passed as the failure message, so a missing entry is
                    // named in the test output.
                    Assert.True(property.GetValue(null) != null, property.Name);
                }
            }
            Assert.Equal("Sort World", string.Format(landetia.Properties.Resources.Sort_Button_Title, "World"));
        }

        [Fact]
        public void HardcodedResources_FallBackToEnglish()
        {
            var culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                Assert.Equal("SQLite Database", landetia.Hardcoded.Properties.Resources.CoreSQLite_Type);
            }
            finally
            {
                // The thread's culture is restored in finally so that later tests on this thread
                // keep their own.
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
