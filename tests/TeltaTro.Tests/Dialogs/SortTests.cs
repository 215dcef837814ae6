/*
 * Tests SortItemRowCollection, built from SortColumn definitions, together with the SortItem rows
 * and ColumnSortOrder labels it holds. Rows() builds one column of each of the four column types,
 * plus a name that differs from another only in case and a column named "7" that looks like a
 * position, so FindColumn's choice between positions and names can be traced. The collection puts
 * a blank NoColumn entry first. Setting a row's column rebuilds that row's order list only when
 * the column type changes, and each order's label comes from the resources for its type and
 * direction.
 */
using System.Collections.Generic;
using TeltaTro.MelsaNex.Dialogs;
using Xunit;
using Res = landetia.Properties.Resources;

namespace TeltaTro.Tests.Dialogs
{
    /// <summary>
    /// The rows behind SortDialog: the column lookup behind typed column text, the rows' order rules and the order labels.
    /// </summary>
    public class SortTests
    {
        /// <summary>
        /// The second argument is the column's zero-based Index; typed positions count from 1, so
        /// "col1" and "3" reach indexes 0 and 2.
        /// </summary>
        private static SortItemRowCollection Rows() => new SortItemRowCollection(new List<SortColumn>
        {
            new SortColumn("Name", 0, "Name", SortItem.ColumnType.StringColumn),
            new SortColumn("Population", 1, "Population", SortItem.ColumnType.NumericColumn),
            new SortColumn("Founded", 2, "Founded", SortItem.ColumnType.DateTimeColumn),
            new SortColumn("name", 3, "name", SortItem.ColumnType.LogicalColumn),
            new SortColumn("7", 4, "7", SortItem.ColumnType.NumericColumn),
        });

        /// <summary>
        /// Text is tried first as a 1-based position, bare or after "col" in any case, and only
        /// then as a case-insensitive name, with the earlier column winning a tie. So "5" gives the
        /// fifth column even though a column is named "7", while "7" is past the last position and
        /// matches by name.
        /// </summary>
        [Theory]
        [InlineData("col1", "Name", 0)]
        [InlineData("COL2", "Population", 1)]
        [InlineData("3", "Founded", 2)]
        [InlineData("POPULATION", "Population", 1)]
        [InlineData("NAME", "Name", 0)]   // first of two names that differ only in case
        [InlineData("5", "7", 4)]         // a position in range wins over a name
        [InlineData("7", "7", 4)]         // out of range: taken as a name
        public void FindColumnTakesAPositionOrAName(string text, string name, int index)
        {
            SortColumn column = Rows().FindColumn(text);

            Assert.Equal(name, column.Name);
            Assert.Equal(index, column.Index);
        }

        /// <summary>
        /// Null, empty text, position 0 (positions start at 1), a position past the end and an
        /// unknown name all give null.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("0")]
        [InlineData("col9")]
        [InlineData("Area")]
        public void FindColumnFindsNothing(string text)
        {
            Assert.Null(Rows().FindColumn(text));
        }

        [Fact]
        public void BlankEntryComesFirstAndOnlyTheFirstRowSortsBy()
        {
            var rows = Rows();

            // The five columns plus the blank entry in front make six.
            Assert.Equal(6, rows.Columns.Count);
            Assert.Equal(SortItem.ColumnType.NoColumn, rows.Columns[0].ColumnType);
            Assert.Equal(new[] { Res.Sort_Sort_By, Res.Sort_Then_By, Res.Sort_Then_By, Res.Sort_Then_By }, new[]
            {
                rows.SortItems[0].Priority, rows.SortItems[1].Priority, rows.SortItems[2].Priority, rows.SortItems[3].Priority
            });
        }

        [Fact]
        public void ANullColumnBecomesTheBlankColumnAndDisablesTheOrder()
        {
            var item = Rows().SortItems[0];
            item.SortColumn = Rows().FindColumn("Name");
            Assert.True(item.EnableSortOrder);

            // Assigning null stores the blank column instead, so SortColumn is not null
            // afterwards, the order box is disabled and the order label is empty.
            item.SortColumn = null;

            Assert.NotNull(item.SortColumn);
            Assert.Equal(SortItem.ColumnType.NoColumn, item.SortColumn.ColumnType);
            Assert.False(item.HasValidSortColumn);
            Assert.False(item.EnableSortOrder);
            Assert.Equal("", item.ColumnSortOrder.ToString());
        }

        [Fact]
        public void AColumnTypeChangeRebuildsTheOrdersAndKeepsDescending()
        {
            var rows = Rows();
            var item = rows.SortItems[1];
            item.SortColumn = rows.FindColumn("Name");
            // FindSortOrder looks an order up by its display label, here the string column's
            // descending label.
            item.ColumnSortOrder = item.FindSortOrder(Res.Sort_Order_ZtoA);
            var stringOrders = item.SortOrders;

            // A numeric column replaces the string orders with a new list but keeps the direction,
            // so the descending entry at index 1 is selected again.
            item.SortColumn = rows.FindColumn("Population");

            Assert.NotSame(stringOrders, item.SortOrders);
            Assert.Same(item.SortOrders[1], item.ColumnSortOrder);
            Assert.Equal(SortItem.SortOrderType.Descending, item.ColumnSortOrder.SortOrderType);
            Assert.Equal(new[] { Res.Sort_Order_Smallest_To_Largest, Res.Sort_Order_Largest_To_Smallest },
                new[] { item.SortOrders[0].DisplayName, item.SortOrders[1].DisplayName });
        }

        [Fact]
        public void AColumnOfTheSameTypeKeepsTheOrders()
        {
            var rows = Rows();
            var item = rows.SortItems[0];
            item.SortColumn = rows.FindColumn("Population");
            var orders = item.SortOrders;

            // "col5" is position 5, the numeric column named "7", so the type stays numeric and
            // the same order list is kept.
            item.SortColumn = rows.FindColumn("col5");

            Assert.Same(orders, item.SortOrders);
        }

        [Fact]
        public void FindSortOrderGivesNullForAnUnknownLabel()
        {
            var item = Rows().SortItems[0];
            item.SortColumn = Rows().FindColumn("Name");

            // A date label is not among a string column's orders.
            Assert.Null(item.FindSortOrder(Res.Sort_Order_Oldest_To_Newest));
        }

        [Theory]
        [InlineData(SortItem.ColumnType.StringColumn, SortItem.SortOrderType.Ascending, "Sort_Order_AtoZ")]
        [InlineData(SortItem.ColumnType.StringColumn, SortItem.SortOrderType.Descending, "Sort_Order_ZtoA")]
        [InlineData(SortItem.ColumnType.NumericColumn, SortItem.SortOrderType.Ascending, "Sort_Order_Smallest_To_Largest")]
        [InlineData(SortItem.ColumnType.NumericColumn, SortItem.SortOrderType.Descending, "Sort_Order_Largest_To_Smallest")]
        [InlineData(SortItem.ColumnType.DateTimeColumn, SortItem.SortOrderType.Ascending, "Sort_Order_Oldest_To_Newest")]
        [InlineData(SortItem.ColumnType.DateTimeColumn, SortItem.SortOrderType.Descending, "Sort_Order_Newest_To_Oldest")]
        [InlineData(SortItem.ColumnType.LogicalColumn, SortItem.SortOrderType.Ascending, "Sort_Order_False_Then_True")]
        [InlineData(SortItem.ColumnType.LogicalColumn, SortItem.SortOrderType.Descending, "Sort_Order_True_Then_False")]
        [InlineData(SortItem.ColumnType.NoColumn, SortItem.SortOrderType.Ascending, null)]
        [InlineData(SortItem.ColumnType.NoColumn, SortItem.SortOrderType.Descending, null)]
        public void ColumnSortOrderLabels(SortItem.ColumnType type, SortItem.SortOrderType order, string key)
        {
            // The blank column has no label, so its expected text is empty; for the other types
            // the resource string must exist, and the NotNull check guards that.
            string expected = key == null ? "" : Res.ResourceManager.GetString(key, Res.Culture);

            Assert.NotNull(expected);
            Assert.Equal(expected, ColumnSortOrder.GetString(type, order));
            // An order's ToString gives the same label as the static GetString.
            Assert.Equal(expected, new ColumnSortOrder(type, order).ToString());
        }
    }
}
