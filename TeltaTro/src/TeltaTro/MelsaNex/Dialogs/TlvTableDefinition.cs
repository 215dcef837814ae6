using System.ComponentModel;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// One open table as the table list shows it. The host fills these into TlvViewInfo; the lists
    /// show Name, the new-UX list groups by TableTypeString, and the type filters read Type.
    /// </summary>
    public class TlvTableDefinition : INotifyPropertyChanged
    {
        private string _name;
        private enTableType _type;
        private string _tableTypeString;

        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public enTableType Type
        {
            get { return _type; }
            set
            {
                if (value != _type)
                {
                    _type = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Display name of the table's type, the group header of the new-UX list.
        /// </summary>
        public string TableTypeString
        {
            get { return _tableTypeString; }
            set
            {
                if (value != _tableTypeString)
                {
                    _tableTypeString = value;
                    NotifyPropertyChanged("TableTypeString");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
