using System;
using System.ComponentModel;
using System.Windows;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Container class to display the combination of Column Type and Sort Order.
    /// </summary>
    public class ColumnSortOrder : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Stored separately from the list it sits in, so UpdateColumnType can relabel an entry
        /// without changing its sort order.
        /// </summary>
        private SortItem.ColumnType _columnType;

        private SortItem.SortOrderType _sortOrderType;

        public SortItem.ColumnType ColumnType
        {
            get { return this._columnType; }
            set
            {
                this._columnType = value;
                this.NotifyPropertyChanged("ColumnType");
                this.NotifyPropertyChanged("DisplayName");
            }
        }

        public SortItem.SortOrderType SortOrderType
        {
            get { return this._sortOrderType; }
            set
            {
                this._sortOrderType = value;
                this.NotifyPropertyChanged("SortOrderType");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnSortOrder"/> class.
        /// </summary>
        /// <param name="columnType">Type of the column.</param>
        /// <param name="sortOrderType">Sort order type.</param>
        public ColumnSortOrder(SortItem.ColumnType columnType, SortItem.SortOrderType sortOrderType)
        {
            this.ColumnType = columnType;
            this.SortOrderType = sortOrderType;

            NotifyPropertyChanged("ColumnSortOrder");
        }

        /// <summary>
        /// Updates the type of the column when a new column is set.
        /// </summary>
        /// <param name="columnType">Column Type.</param>
        public void UpdateColumnType(SortItem.ColumnType columnType)
        {
            this.ColumnType = columnType;
        }

        /// <summary>
        /// The order combo box shows this through DisplayMemberPath, so the label always follows
        /// ToString.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return ToString();
            }
        }

        /// <summary>
        /// Returns a string to use for display in a drop down list
        /// </summary>
        /// <returns>Formatted string of column name and sort type.</returns>
        public override string ToString()
        {
            // SortItem.FindSortOrder matches entries by this text, so two entries with equal
            // labels cannot be told apart there.
            string displayString = GetString(this.ColumnType, this.SortOrderType);

            return displayString;
        }

        /// <summary>
        /// Based on the Column Type and asort type a string is returned
        /// with the correct display values.
        /// </summary>
        /// <param name="columnType">Type of Column</param>
        /// <param name="sortOrderType">Sort type Ascending or Descending</param>
        /// <returns>Formatted string for ComboBox.</returns>
        public static string GetString(SortItem.ColumnType columnType, SortItem.SortOrderType sortOrderType)
        {
            // NoColumn, and any column type without a case below, gives an empty label for both
            // orders.
            string strRet = "";
            if (columnType != SortItem.ColumnType.NoColumn)
            {
                switch (columnType)
                {
                    case SortItem.ColumnType.StringColumn:
                        // Any order other than Ascending gets the descending label; the same holds
                        // in each case below.
                        strRet = (sortOrderType == SortItem.SortOrderType.Ascending ? landetia.Properties.Resources.Sort_Order_AtoZ : landetia.Properties.Resources.Sort_Order_ZtoA);
                        break;

                    case SortItem.ColumnType.NumericColumn:
                        strRet = (sortOrderType == SortItem.SortOrderType.Ascending ? landetia.Properties.Resources.Sort_Order_Smallest_To_Largest : landetia.Properties.Resources.Sort_Order_Largest_To_Smallest);
                        break;

                    case SortItem.ColumnType.DateTimeColumn:
                        strRet = (sortOrderType == SortItem.SortOrderType.Ascending ? landetia.Properties.Resources.Sort_Order_Oldest_To_Newest : landetia.Properties.Resources.Sort_Order_Newest_To_Oldest);
                        break;

                    case SortItem.ColumnType.LogicalColumn:
                        strRet = (sortOrderType == SortItem.SortOrderType.Ascending ? landetia.Properties.Resources.Sort_Order_False_Then_True : landetia.Properties.Resources.Sort_Order_True_Then_False);
                        break;
                }
            }

            return strRet;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
