using System.Collections.ObjectModel;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// View data of the table list: the open tables, in the order the host puts them in (the
    /// recently-opened order). TlvControl shows TableCollection and TlvControl_Ux shows
    /// SyncedTableCollection; both are the same collection, so either panel shows what the host
    /// puts in. A panel binds the collection of the ViewInfo it was built with, which the host
    /// reads from ViewInfo and fills.
    /// </summary>
    public class TlvViewInfo
    {
        private readonly ObservableCollection<TlvTableDefinition> _tableCollection = new ObservableCollection<TlvTableDefinition>();

        public ObservableCollection<TlvTableDefinition> TableCollection
        {
            get { return _tableCollection; }
        }

        public ObservableCollection<TlvTableDefinition> SyncedTableCollection
        {
            get { return _tableCollection; }
        }
    }
}
