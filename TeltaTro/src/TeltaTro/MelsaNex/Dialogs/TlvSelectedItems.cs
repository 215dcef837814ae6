using System.Collections.Generic;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// The selection of a table list: either tables (in the order they were selected) or a table
    /// type node of the tree, or nothing.
    /// </summary>
    public class TlvSelectedItems
    {
        private readonly List<TlvTableDefinition> _selectedTables = new List<TlvTableDefinition>();
        private bool _tableTypeSelected;

        /// <summary>
        /// The table list this selection belongs to.
        /// </summary>
        public ITlvView TlvControl { get; set; }

        public IList<TlvTableDefinition> SelectedTables
        {
            get { return _selectedTables; }
        }

        public int Count
        {
            get { return _selectedTables.Count; }
        }

        public enSelectionType SelectionType
        {
            get
            {
                if (_tableTypeSelected)
                {
                    return enSelectionType.TAB_TYPE_SELECTION;
                }
                return _selectedTables.Count > 0 ? enSelectionType.TAB_SELECTION : enSelectionType.NO_SELECTION;
            }
        }

        /// <summary>
        /// Adds a table once; null is ignored. A table replaces a selected type node.
        /// </summary>
        public void Add(TlvTableDefinition tableDef)
        {
            if (tableDef != null && !_selectedTables.Contains(tableDef))
            {
                _tableTypeSelected = false;
                _selectedTables.Add(tableDef);
            }
        }

        public void Remove(TlvTableDefinition tableDef)
        {
            _selectedTables.Remove(tableDef);
        }

        public void RemoveAll()
        {
            _selectedTables.Clear();
            _tableTypeSelected = false;
        }

        /// <summary>
        /// A table type node of the tree is selected: no table is.
        /// </summary>
        public void SelectTableType()
        {
            _selectedTables.Clear();
            _tableTypeSelected = true;
        }
    }
}
