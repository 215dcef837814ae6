using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TeltaTro.MelsaNex.Controls;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// The tree of TlvControl: one TreeViewItem per table type (declared in TlvControl.xaml), the
    /// tables of that type below it. It writes its selection into tlvSelectedItems and hides the
    /// tables that do not match the panel's search text, and the types left without a shown table.
    /// </summary>
    public class TlvTreeView : TreeView
    {
        private TlvControl _tlvParent;

        public TlvSelectedItems tlvSelectedItems { get; set; }

        /// <summary>
        /// The panel that holds the tree. Setting it also keeps the type nodes' visibility up to
        /// date as tables are opened and closed, and the search applied to rows made later.
        /// </summary>
        public TlvControl TlvParent
        {
            get { return _tlvParent; }
            set
            {
                _tlvParent = value;
                foreach (TreeViewItem typeItem in Items)
                {
                    ((INotifyCollectionChanged)typeItem.Items).CollectionChanged += (sender, e) => UpdateTableTypesVisibility();
                    typeItem.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
                }
                value.TableListView.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
                UpdateTableTypesVisibility();
            }
        }

        /// <summary>
        /// The type node that lists the table, or the tree itself when none does (its generator
        /// then has no container for the table).
        /// </summary>
        public ItemsControl GetParentTreeViewItem(TlvTableDefinition tableDef)
        {
            foreach (TreeViewItem typeItem in Items)
            {
                if (typeItem.Items.Contains(tableDef))
                {
                    return typeItem;
                }
            }
            return this;
        }

        /// <summary>
        /// Shows the tables whose name holds the search text (any case), in the tree and in the
        /// panel's flat list, and shows a type node only while it has a shown table.
        /// </summary>
        public void UpdateTableTypesVisibility()
        {
            string searchText = _tlvParent.tbTableSearch.Text;
            foreach (TreeViewItem typeItem in Items)
            {
                bool anyShown = false;
                foreach (TlvTableDefinition tableDef in typeItem.Items)
                {
                    bool shown = MatchesSearch(tableDef, searchText);
                    anyShown |= shown;
                    if (typeItem.ItemContainerGenerator.ContainerFromItem(tableDef) is UIElement container)
                    {
                        container.Visibility = shown ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
                typeItem.Visibility = anyShown ? Visibility.Visible : Visibility.Collapsed;
            }
            foreach (TlvTableDefinition tableDef in _tlvParent.TableListView.Items)
            {
                if (_tlvParent.TableListView.ItemContainerGenerator.ContainerFromItem(tableDef) is UIElement container)
                {
                    container.Visibility = MatchesSearch(tableDef, searchText) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            if (((ItemContainerGenerator)sender).Status == GeneratorStatus.ContainersGenerated)
            {
                UpdateTableTypesVisibility();
            }
        }

        internal static bool MatchesSearch(TlvTableDefinition tableDef, string searchText)
        {
            return string.IsNullOrEmpty(searchText) || (tableDef.Name != null && tableDef.Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// A table node selects that table; a type node selects the type.
        /// </summary>
        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            tlvSelectedItems.RemoveAll();
            if (e.NewValue is TlvTableDefinition tableDef)
            {
                tlvSelectedItems.Add(tableDef);
            }
            else if (e.NewValue is TreeViewItem)
            {
                tlvSelectedItems.SelectTableType();
            }
            _tlvParent.TlvController?.EnableMenuItems();
        }

        /// <summary>
        /// A right-click on a table row selects it first (a TreeView does not select on a
        /// right-click). The context menu opens only when something is selected.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            TreeViewItem row = MiVisualTreeHelper.FindParent<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (row?.DataContext is TlvTableDefinition)
            {
                row.IsSelected = true;
            }
            if (tlvSelectedItems.SelectionType != enSelectionType.NO_SELECTION)
            {
                _tlvParent.TlvController.ShowContextMenus(new Point(0, 0));
            }
        }
    }
}
