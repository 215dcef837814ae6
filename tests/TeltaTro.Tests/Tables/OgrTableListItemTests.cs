using System.Collections.Generic;
using TeltaTro.MelsaNex.Dialogs;
using Xunit;

namespace TeltaTro.Tests.Tables
{
    public class OgrTableListItemTests
    {
        [Theory]
        [InlineData("TableName")]
        [InlineData("DatasetPath")]
        [InlineData("ToolTip")]
        [InlineData("DriverName")]
        [InlineData("TableCsys")]
        [InlineData("DriverOpenOptions")]
        public void Setter_NotifiesOnlyOnChange(string property)
        {
            var item = new OGRTableListItem();
            var raised = new List<string>();
            item.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            var info = typeof(OGRTableListItem).GetProperty(property);

            info.SetValue(item, "a");
            info.SetValue(item, "a");
            info.SetValue(item, "b");

            Assert.Equal(new[] { property, property }, raised);
        }

        [Fact]
        public void OgrTableDef_Defaults()
        {
            var def = new OgrTableDef("c:\\data\\roads.gpkg");

            Assert.Equal("c:\\data\\roads.gpkg", def.DatasetPath);
            Assert.Equal(57, def.Charset);
            Assert.True(def.Cache);
            Assert.False(def.WebTable);
            Assert.Null(def.ReadOnly);
            Assert.Null(def.SaveCopyAsTeltaTroTable);
        }
    }
}
