/*
 * One row of the sort grid: a chosen column, a priority label, and a direction picked from two
 * choices whose display text depends on the column's type. Setting SortColumn drives the rest of
 * the row. It enables or disables the direction choice, and when the column type changes it
 * retypes the current ColumnSortOrder and rebuilds SortOrders, then reselects the entry with the
 * previous direction. Each row keeps its owning SortItemRowCollection for the shared priority
 * labels.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace TeltaTro.MelsaNex.Dialogs
{
    public class SortItem : DependencyObject, INotifyPropertyChanged
    {
        private ObservableCollection<ColumnSortOrder> _sortOrders;

        public readonly SortItemRowCollection SortItemRowCollection;

        public ObservableCollection<ColumnSortOrder> SortOrders
        {
            get { return this._sortOrders; }
            set
            {
                this._sortOrders = value;
                NotifyPropertyChanged("SortOrders");
            }
        }

        /// <summary>
        /// Index into SortItemRowCollection.Priorities; the Priority property reads and writes
        /// through it.
        /// </summary>
        internal int CurrentPriority;

        public enum ColumnType
        {
            StringColumn,
            NumericColumn,
            DateTimeColumn,
            LogicalColumn,
            NoColumn
        }

        public enum SortOrderType
        {
            Ascending,
            Descending
        }

        public string Priority
        {
            get
            {
                return this.SortItemRowCollection.Priorities[this.CurrentPriority];
            }

            set
            {
                // FindValue counts the entries before the first one whose text equals value, so
                // the second label gives 1; text not in the list gives Priorities.Count.
                this.CurrentPriority = FindValue<string>(this.SortItemRowCollection.Priorities, value);
                NotifyPropertyChanged("Priority");
            }
        }

        private SortColumn _sortColumn;
        public SortColumn SortColumn
        {
            get { return this._sortColumn; }
            set
            {
                // Counted as a type change when either side is null, so the first assignment from
                // the constructor always rebuilds SortOrders.
                bool columnTypeChanged = (this._sortColumn == null) || (value == null) || (this._sortColumn.ColumnType != value.ColumnType);

                // Always set a SortColumn object
                this._sortColumn = (value == null) ? new SortColumn() : value;
                // Null is replaced by a blank NoColumn column, so after construction SortColumn is
                // never null and the direction choice is disabled for blank rows.
                this.EnableSortOrder = HasValidSortColumn;

                // Update ColumnSortOrders if the column type has changed
                if (columnTypeChanged)
                {
                    // Requires ColumnSortOrder to be set already; the constructor assigns it
                    // before SortColumn for this reason.
                    this.ColumnSortOrder.UpdateColumnType(this.SortColumn.ColumnType);
                    this.UpdateSortOrders(this.SortColumn);
                }
                NotifyPropertyChanged("SortColumn");
            }
        }

        private ColumnSortOrder _columnSortOrder;
        public ColumnSortOrder ColumnSortOrder
        {
            get
            {
                return this._columnSortOrder;
            }
            set
            {
                this._columnSortOrder = value;
                NotifyPropertyChanged("ColumnSortOrder");
            }
        }

        public bool HasValidSortColumn
        {
            get
            {
                return (this.SortColumn != null) && (this.SortColumn.ColumnType != ColumnType.NoColumn);
            }
        }

        private bool _enableSortOrder;
        public bool EnableSortOrder
        {
            get
            {
                return this._enableSortOrder;
            }
            set
            {
                this._enableSortOrder = value;
                NotifyPropertyChanged("EnableSortOrder");
            }
        }

        private static int FindValue<T>(System.Collections.Generic.IEnumerable<T> enumerable, T value)
        {
            // Matches by ToString text; if nothing matches, every element is counted.
            int count = enumerable.TakeWhile(s => s.ToString().CompareTo(value.ToString()) != 0).Count();
            return count;
        }
        
        public SortItem(SortItemRowCollection sortItemRowCollection)
        {
            this.SortItemRowCollection = sortItemRowCollection;
            // The collection's constructor adds each row only after building it. The first row
            // therefore sees an empty SortItems and gets index 0, while the next three see a
            // non-empty list and get 1; null SortItems also gives 0.
            this.CurrentPriority = ((this.SortItemRowCollection.SortItems != null) && (this.SortItemRowCollection.SortItems.Count > 0)) ? 1 : 0;

            // Placeholder choices; the SortColumn assignment below replaces them with entries for
            // the blank column's type and selects the ascending one.
            this.SortOrders = new ObservableCollection<ColumnSortOrder>()
            {
                new ColumnSortOrder(SortItem.ColumnType.NoColumn, SortItem.SortOrderType.Ascending), 
                new ColumnSortOrder(SortItem.ColumnType.NoColumn, SortItem.SortOrderType.Descending)
            };
            this.ColumnSortOrder = new ColumnSortOrder(SortItem.ColumnType.NoColumn, SortItem.SortOrderType.Ascending);
            this.SortColumn = new SortColumn();
        }

        public ColumnSortOrder FindSortOrder(string strToFind)
        {
            // Matches on display text and returns null if nothing matches; for a NoColumn row both
            // entries show empty text, so an empty string finds the ascending entry.
            ColumnSortOrder found = this.SortOrders.FirstOrDefault(sortorder => sortorder.ToString() == strToFind);

            return found;
        }

        public void UpdateSortOrders(SortColumn sortColumn)
        {
            bool hasColumnSortOrder = (this.ColumnSortOrder != null);
            // Direction to carry over; it defaults to ascending when no order is set, but is then
            // unused.
            SortItem.SortOrderType prevSortType = (hasColumnSortOrder) ? this.ColumnSortOrder.SortOrderType : SortItem.SortOrderType.Ascending;

            this.SortOrders = new ObservableCollection<ColumnSortOrder>() 
            {
                new ColumnSortOrder(sortColumn.ColumnType, SortItem.SortOrderType.Ascending), 
                new ColumnSortOrder(sortColumn.ColumnType, SortItem.SortOrderType.Descending)
            };

            // Restore the sort type to match the last state only if it already existed
            if (hasColumnSortOrder)
            {
                // Reselecting from the new list keeps ColumnSortOrder pointing at an element of
                // SortOrders rather than a detached object; with no previous order, the selection
                // stays null.
                foreach (ColumnSortOrder cso in this.SortOrders)
                {
                    if (cso.SortOrderType == prevSortType)
                    {
                        this.ColumnSortOrder = cso;
                        break;
                    }
                }
            }
        }

        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
