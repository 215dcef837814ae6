/*
 * Model behind the sort grid: the selectable columns with a blank first entry, the two priority
 * labels, and four SortItem rows created up front. FindColumn resolves saved or typed text to a
 * column, first as a position and then as a name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace TeltaTro.MelsaNex.Dialogs
{    
    public class SortItemRowCollection : DependencyObject, INotifyPropertyChanged
    {
        private ObservableCollection<SortItem> _sortItems;

        public ObservableCollection<string> Priorities { get; set; }

        public ObservableCollection<SortColumn> Columns { get; set; }

        public ObservableCollection<SortItem> SortItems
        {
            get { return this._sortItems; }
            set
            {
                this._sortItems = value;
                this.NotifyPropertyChanged("SortItems");
            }
        }

        public int MinimumColumnCount { get; set; }

        public SortColumn FindColumn(string strToFind)
        {
            if (string.IsNullOrEmpty(strToFind))
            {
                return null;
            }

            string strTemp = strToFind.ToLower();
            if (strTemp.StartsWith("col"))
            {
                strTemp = strTemp.Substring(3);
            }

            int iCol;
            bool bSuccess = int.TryParse(strTemp, out iCol);
            // Example: "Col2" or "2" becomes 2 and returns Columns[2], the second supplied column,
            // because index 0 is the blank entry; 0, negatives and positions past the end fall
            // through to the name match.
            if (bSuccess && (iCol > 0 && iCol < this.Columns.Count))
            {
                return this.Columns[iCol];
            }
            
            // Case-insensitive match of the unstripped text against each column's Name; a numeric
            // name that is also a valid position never reaches here. Returns null when nothing
            // matches.
            SortColumn sortColumn = this.Columns.FirstOrDefault(column => column.ToString().ToLower() == strToFind.ToLower());

            return sortColumn;
        }

        public SortItemRowCollection(IEnumerable<SortColumn> listColumns)
        {
            this.Priorities = new ObservableCollection<string>()
            {
                landetia.Properties.Resources.Sort_Sort_By,
                landetia.Properties.Resources.Sort_Then_By
            };

            // Position 0 is reserved for the blank entry, which FindColumn's position lookup skips
            // by requiring an index above 0.
            this.Columns = new ObservableCollection<SortColumn>();
            // Add an empty column to allow the user the ability to remove a selected column.
            this.Columns.Add(new SortColumn("", -1, null, SortItem.ColumnType.NoColumn));

            // add the all sortable columns
            foreach (SortColumn column in listColumns)
            {
                this.Columns.Add(column);
            }

            this.SortItems = new ObservableCollection<SortItem>();
            // Four rows set the number of sort levels. Each is constructed before being added,
            // which is what gives the first row priority index 0 and the rest 1.
            this.SortItems.Add(new SortItem(this));
            this.SortItems.Add(new SortItem(this));
            this.SortItems.Add(new SortItem(this));
            this.SortItems.Add(new SortItem(this));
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
