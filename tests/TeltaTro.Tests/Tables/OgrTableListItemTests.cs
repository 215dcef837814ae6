/*
 * Tests how an OGR table list item builds its tooltip from the dataset path, the coordinate system
 * and a status line, and checks the defaults of a new OgrTableDef.
 */
using System.Collections.Generic;
using TeltaTro.MelsaNex.Dialogs;
using Xunit;
using Resources = landetia.Properties.Resources;

namespace TeltaTro.Tests.Tables
{
    public class OgrTableListItemTests
    {
        /// <summary>
        /// Each case pairs the picked flag and the customized read-only flag with the expected
        /// status: not picked, picked without a table def, and a table def whose ReadOnly is false
        /// or true. Only the true case adds the read-only text to the customized message.
        /// </summary>
        public static IEnumerable<object[]> ToolTipCases()
        {
            yield return new object[] { false, null, Resources.GPKG_OpenMultiple_Not_Checked };
            yield return new object[] { true, null, Resources.GPKG_OpenMultiple_Not_Customized };
            yield return new object[] { true, false, string.Format(Resources.GPKG_OpenMultiple_Customized_Options_Msg, "c:\\out\\roads.TAB", "") };
            yield return new object[] { true, true, string.Format(Resources.GPKG_OpenMultiple_Customized_Options_Msg, "c:\\out\\roads.TAB", Resources.GPKG_OpenMultiple_Customized_ReadOnly) };
        }

        [Theory]
        [MemberData(nameof(ToolTipCases))]
        public void SetToolTip_PathThenCsysThenStatus(bool picked, bool? customizedReadOnly, string status)
        {
            var item = new OGRTableListItem { DatasetPath = "c:\\data\\roads.gpkg", TableCsys = "Longitude / Latitude (WGS 84)", IsPicked = picked };
            // A null customizedReadOnly means that no table def is passed at all.
            var table = customizedReadOnly == null ? null : new OgrTableDef(item.DatasetPath) { TabFile = "c:\\out\\roads.TAB", ReadOnly = customizedReadOnly };

            item.SetToolTip(table);

            // Path and coordinate system each take a line of their own, followed by an empty line
            // and then the status.
            Assert.Equal("c:\\data\\roads.gpkg\nLongitude / Latitude (WGS 84)\n\n" + status, item.ToolTip);
        }

        [Fact]
        public void SetToolTip_WithoutPathOrCsys_IsTheStatusAlone()
        {
            // A coordinate system made of only a space counts as missing; with no path either, the
            // tooltip is the status line with nothing before it.
            var item = new OGRTableListItem { TableCsys = " " };

            // SetToolTip is called here without any table def.
            item.SetToolTip();

            Assert.Equal(Resources.GPKG_OpenMultiple_Not_Checked, item.ToolTip);
        }

        [Fact]
        public void OgrTableDef_Defaults()
        {
            var def = new OgrTableDef("c:\\data\\roads.gpkg");

            Assert.Equal("c:\\data\\roads.gpkg", def.DatasetPath);
            Assert.Equal(57, def.Charset);
            Assert.True(def.Cache);
            Assert.False(def.WebTable);
            // The two nullable options stay null until they are set.
            Assert.Null(def.ReadOnly);
            Assert.Null(def.SaveCopyAsTeltaTroTable);
        }
    }
}
