/*
 * Holds the column name and direction of each previously applied sort row, in priority order, so
 * that a new dialog can replay them onto freshly built rows. FindSortOrder maps a saved direction
 * back onto one of a row's current order choices.
 */
using System.Collections.ObjectModel;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Stores the state of the last sort dialog session for displaying in the dialog.
    /// </summary>
    public class SortDialogSavedSession
    {
        public ObservableCollection<SavedSortItem> SavedSortItems { get; set; }

        public SortDialogSavedSession()
        {
            this.SavedSortItems = new ObservableCollection<SavedSortItem>();
        }

        public void AddSavedSortItem(string columnName, SortItem.SortOrderType sortOrderType)
        {
            this.SavedSortItems.Add(new SavedSortItem(columnName, sortOrderType));
        }

        public static ColumnSortOrder FindSortOrder(ObservableCollection<ColumnSortOrder> columnSortOrders, SortItem.SortOrderType sortOrderType)
        {
            // Fallback when no entry matches: a new NoColumn ascending object that is not part of
            // the list passed in.
            ColumnSortOrder foundOrder = new ColumnSortOrder(SortItem.ColumnType.NoColumn, SortItem.SortOrderType.Ascending);

            foreach (ColumnSortOrder cso in columnSortOrders)
            {
                if (cso.SortOrderType == sortOrderType)
                {
                    foundOrder = cso;
                    break;
                }
            }

            return foundOrder;
        }
    }

    /// <summary>
    /// The name is kept rather than the SortColumn itself so it can be matched against a newly
    /// built column list.
    /// </summary>
    public class SavedSortItem
    {
        public string ColumnName { get; set; }

        public SortItem.SortOrderType SortOrderType { get; set; }

        public SavedSortItem(string columnName, SortItem.SortOrderType sortOrderType)
        {
            this.ColumnName = columnName;
            this.SortOrderType = sortOrderType;
        }
    }
}
