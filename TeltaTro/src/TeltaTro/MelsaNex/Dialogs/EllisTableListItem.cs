/*
 * Keeps one row's state for a data-bound list and raises PropertyChanged so the bound view
 * refreshes. Every setter except GeometryTypes raises the event only when the value really
 * changes. IsCustomized also raises it for ToolTip, so a view bound to the tooltip re-reads it
 * once the flag flips. The tooltip text itself is built by SetToolTip, which subclasses override.
 */
using System;
using System.ComponentModel;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// One row of the open-several-tables list (see OGRTableListItem): table name and dataset,
    /// geometry kind, tooltip, and whether it is picked and customized.
    /// </summary>
    public class EllisTableListItem : INotifyPropertyChanged
    {
        private string _tableName;
        private string _datasetPath;
        private string _toolTip;
        private bool _isPicked;
        private bool _isCustomized;
        /// <summary>
        /// Holds -1 until a value is assigned. The setter does no range check, so any int, negative
        /// ones included, is stored as given.
        /// </summary>
        private int _geometryTypes = -1;

        public string TableName
        {
            get { return _tableName; }
            set
            {
                // Strings compare by value here, so assigning an equal string raises nothing. Null
                // and the empty string count as different values.
                if (value != _tableName)
                {
                    _tableName = value;
                    NotifyPropertyChanged("TableName");
                }
            }
        }

        public string DatasetPath
        {
            get { return _datasetPath; }
            set
            {
                if (value != _datasetPath)
                {
                    _datasetPath = value;
                    NotifyPropertyChanged("DatasetPath");
                }
            }
        }

        public int GeometryTypes
        {
            get { return _geometryTypes; }
            set
            {
                // Unlike the other setters, this one has no equality check: assigning the same
                // number still raises PropertyChanged and refreshes bindings.
                _geometryTypes = value;
                NotifyPropertyChanged("GeometryTypes");
            }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                if (value != _toolTip)
                {
                    _toolTip = value;
                    NotifyPropertyChanged("ToolTip");
                }
            }
        }

        public bool IsPicked
        {
            get { return _isPicked; }
            set
            {
                if (value != _isPicked)
                {
                    _isPicked = value;
                    NotifyPropertyChanged("IsPicked");
                }
            }
        }

        public bool IsCustomized
        {
            get { return _isCustomized; }
            set
            {
                if (value != _isCustomized)
                {
                    _isCustomized = value;
                    NotifyPropertyChanged("IsCustomized");
                    NotifyPropertyChanged("ToolTip");
                }
            }
        }

        /// <summary>
        /// Rebuilds ToolTip from the row and its customized definition, if any; subclasses say
        /// what the tooltip holds.
        /// </summary>
        public virtual void SetToolTip(EllisTableDef table = null)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property names are passed as string literals, so renaming a property means changing its
        /// string too. With no subscribers the null-conditional call does nothing.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
