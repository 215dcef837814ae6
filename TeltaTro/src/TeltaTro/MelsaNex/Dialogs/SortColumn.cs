using System.ComponentModel;
using System.Windows;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// A container class used to store the Name, Ordinal Index, Expression and Column Type.
    /// </summary>
    public class SortColumn : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SortColumn"/> class.
        /// </summary>
        public SortColumn()
            : this("", -1, "", SortItem.ColumnType.NoColumn)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortColumn"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        /// <param name="expression">The expression.</param>
        /// <param name="columnType">Type of the column.</param>
        public SortColumn(string name, int index, string expression, SortItem.ColumnType columnType)
        {
            // The parameterless constructor uses an empty name, index -1 and NoColumn, the same
            // values as the blank "no column" entry.
            this.Name = name;
            this.Index = index;
            this.Expression = expression;
            this.ColumnType = columnType;
        }

        public string Name { get; set; }

        public int Index { get; set; }

        public string Expression { get; private set; }

        private SortItem.ColumnType _columnType;

        public SortItem.ColumnType ColumnType
        {
            get { return this._columnType; }
            set
            {
                // Raises ColumnType only on a real change, so assigning the same type does not
                // notify listeners.
                if (this._columnType == value)
                {
                    return;
                }

                this._columnType = value;
                NotifyPropertyChanged("ColumnType");
            }
        }

        /// <summary>
        /// The column combo box text, SortColumnConverter and the name lookup in FindColumn all go
        /// by this value.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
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
