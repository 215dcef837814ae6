using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace TeltaTro.MelsaNex.Controls
{
    public class LegendSorter
    {
        /// <summary>
        /// Sorts the items in the model during runtime.
        /// </summary>
        /// <param name="collectionViewSource">View model that has the legend items.</param>
        /// <param name="labelOrder">New column to sort by.</param>
        /// <param name="hasAllOthers">Whether the legend has the all others symbol item.</param>
        /// <param name="needToAdjustDisplayIndex">Whether need to adjust the "AllOthers" row index for sorting.</param>
        public static void SortLegendRows(
            CollectionViewSource collectionViewSource,
            Order labelOrder,
            bool hasAllOthers,
            bool needToAdjustDisplayIndex)
        {
            // With no source, nothing is sorted.
            if (collectionViewSource == null)
            {
                return;
            }

            if (needToAdjustDisplayIndex)
            {
                // The row index is adjusted before the deferred refresh, so it is in place when
                // the new sort is applied.
                AdjustDisplayIndexForSort(collectionViewSource, labelOrder, hasAllOthers);
            }

            using (collectionViewSource.DeferRefresh())
            {
                // Cleared first so an earlier sort does not remain as the primary key.
                collectionViewSource.SortDescriptions.Clear();
                switch (labelOrder)
                {
                    case Order.Ascending:
                        collectionViewSource.SortDescriptions.Add(
                            new SortDescription("DisplayIndex", ListSortDirection.Ascending));
                        break;
                    case Order.LabelAscending:
                        collectionViewSource.SortDescriptions.Add(
                            new SortDescription("Label", ListSortDirection.Ascending));
                        break;
                    case Order.Descending:
                        collectionViewSource.SortDescriptions.Add(
                            new SortDescription("DisplayIndex", ListSortDirection.Descending));
                        break;
                    case Order.LabelDescending:
                        collectionViewSource.SortDescriptions.Add(
                            new SortDescription("Label", ListSortDirection.Descending));
                        break;
                    // Custom sorts the same way as Ascending, by DisplayIndex. Any other Order
                    // value leaves no sort, so rows keep source order.
                    case Order.Custom:
                        collectionViewSource.SortDescriptions.Add(
                            new SortDescription("DisplayIndex", ListSortDirection.Ascending));
                        break;
                }
            }
        }

        /// <summary>
        /// Adjust the "AllOthers" row index for sorting. For "AllOthers", set index to
        /// the maximum while sorting as Ascending, set to 0 while sorting as Descending.
        /// </summary>
        /// <param name="collectionViewSource">View model that has the legend items.</param>
        /// <param name="labelOrder">New column to sort by.</param>
        /// <param name="hasAllOthers">Whether the legend has the all others symbol item.</param>
        private static void AdjustDisplayIndexForSort(
            CollectionViewSource collectionViewSource,
            Order labelOrder,
            bool hasAllOthers)
        {
            // Only the DisplayIndex sorts with an all-others row need the adjustment.
            if (!(labelOrder == Order.Ascending || labelOrder == Order.Descending) || !hasAllOthers)
            {
                return;
            }

            LabelRow allOthers = null;

            // The first item of the source collection, not of the sorted view, is taken as the
            // all-others row. If it is not a LabelRow, nothing changes.
            IEnumerator enumerator = collectionViewSource.View.SourceCollection.GetEnumerator();
            if (enumerator.MoveNext())
            {
                allOthers = enumerator.Current as LabelRow;
            }

            if (allOthers == null)
            {
                return;
            }

            // In both branches the row ends up last. The item count is above every index below it,
            // and in a descending sort the lowest index, 0, comes at the end.
            if (labelOrder == Order.Ascending)
            {
                // Set the item count as the AllOthers DisplayIndex to place it last
                int count = collectionViewSource.View.SourceCollection.Cast<object>().Count();
                allOthers.DisplayIndex = count;
            }
            else if (labelOrder == Order.Descending)
            {
                // Set the AllOthers item first in Descending
                allOthers.DisplayIndex = 0;
            }
        }
    }
}
