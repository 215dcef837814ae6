/*
 * An abstract tree node for a layers panel holds LayersItemLayerVM children and exposes selection
 * and filter state with change notification. It also offers recursive searches and refresh walks
 * over the subtree. Searches are depth-first and pre-order. GetChildItemById builds a pair of
 * predicates for GetChildItem, which reports both the matched child and its direct parent through
 * ref parameters. The selection brushes are static and resolved once from style configuration, and
 * Dispose tears down children recursively before releasing the view.
 */
using TeltaTro.MelsaNex.Collections;
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.StyleResources;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
    public abstract class LayersItemVM : INotifyPropertyChanged, IDisposable
    {
        private bool _isSelected;
        private bool _filtered;

        /// <summary>
        /// Each brush is null if its style value is missing, is not a string, fails the color
        /// check, or does not convert to a SolidColorBrush.
        /// </summary>
        private static readonly Brush ActiveBrush = GetValueFromStyleConfiguration("SelectedItemBackground") as SolidColorBrush;
        private static readonly Brush InactiveBrush = GetValueFromStyleConfiguration("InactiveSelectedItemBackground") as SolidColorBrush;
        private static readonly Brush BackgroundBrush = GetValueFromStyleConfiguration("ToolWindowBackgroundBrush") as SolidColorBrush;

        public abstract bool AllowsRenaming { get; }
        public abstract bool HasFriendlyName { get; }
        public abstract bool SupportsFriendlyName { get; }
        public abstract bool IsExpanded { get; set; }
        public ObservableCollection<LayersItemLayerVM> Items { get; } = new ObservableCollection<LayersItemLayerVM>();
        public abstract ItemId ItemId { get; }
        public abstract string IdString { get; }
        public abstract string Name { get; }
        public abstract Binding NameBinding { get; }
        public abstract string AutomationItemTypeTreeViewItem { get; }
        public abstract string AutomationHelpTextTreeViewItem { get; }
        public abstract void Refresh(bool refreshThemeItems = false, bool refreshStyleSample = false);
        public abstract void Rename(string name);
        public bool HasChildren => Items?.Count > 0;
        public ILcView LcView { get; private set; }
        /// <summary>
        /// If the item supports friendly names or disallows renaming, it is editable only when
        /// renaming is allowed and the container shows friendly names; a null view or container
        /// counts as not showing. Otherwise it is always editable. For example,
        /// SupportsFriendlyName=false with AllowsRenaming=false gives false.
        /// </summary>
        public bool CanEdit => (SupportsFriendlyName || !AllowsRenaming) ? ((LcView?.LcLayerContainer?.ShowFriendlyNames ?? false) && AllowsRenaming) : true;

        public virtual bool IsSelected
        {
            get { return _isSelected; }
            // Both notifications fire on every assignment, even an unchanged one, because
            // SelectionBrush is derived from IsSelected.
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
                OnPropertyChanged("SelectionBrush");
            }
        }

        /// <summary>
        /// This checks descendants at any depth but never this node itself.
        /// </summary>
        public bool ContainsSelectedChild()
        {
            if (Items == null) return false;

            foreach (LayersItemLayerVM parent in Items)
            {
                if (parent.IsSelected) return true;
                if (parent.ContainsSelectedChild()) return true;
            }
            return false;
        }

        /// <summary>
        /// This acts only when the view's layer container is an LcLayerTreeDataBinding, and then
        /// passes this node to SelectOneItem.
        /// </summary>
        public void SelectItemIfAnyChildrenSelected()
        {
            if (LcView?.LcLayerContainer is LcLayerTreeDataBinding binding && ContainsSelectedChild())
            {
                binding.SelectOneItem(this);
            }
        }

        /// <summary>
        /// With bIsGroup true only group layers can match; with it false only non-group layers can.
        /// Theme, display and gridline layers can match but are not descended into. For example,
        /// with bIsGroup false and layerId 7, a group with Id 7 is skipped as a match while its
        /// children are still searched.
        /// </summary>
        public static bool GetChildItemById(LayersItemVM itemToSearch, int layerId, bool bIsGroup, ref LayersItemVM itemParent, ref LayersItemLayerVM itemChild)
        {
            Func<LayerDefinition, bool> ignoreChildrenFn = (ld) =>
            {
                return (ld != null) && ((ld.Type == LayerType.Theme) || (ld.Type == LayerType.Display) || (ld.Type == LayerType.Gridline));
            };

            Func<LayerDefinition, bool> matchFn = (ld) =>
            {
                if (ld != null)
                {
                    bool matchedType = (bIsGroup && ld.Type == LayerType.Group) || (!bIsGroup && ld.Type != LayerType.Group);
                    if (matchedType)
                    {
                        return (ld.Id == layerId);
                    }
                }
                return false;
            };

            return GetChildItem(itemToSearch, ignoreChildrenFn, matchFn, ref itemParent, ref itemChild);
        }

        /// <summary>
        /// The match test runs before recursion, so a hit on a child stops the search ahead of its
        /// own subtree. A child with a null LayerDefinition is skipped together with its whole
        /// subtree. When nothing matches, the ref arguments keep whatever values they came in with.
        /// </summary>
        public static bool GetChildItem(LayersItemVM itemToSearch, Func<LayerDefinition, bool> ignoreChildrenFn, Func<LayerDefinition, bool> matchFn, ref LayersItemVM itemParent, ref LayersItemLayerVM itemChild)
        {
            if (itemToSearch == null) return false;

            foreach (LayersItemLayerVM child in itemToSearch.Items)
            {
                LayerDefinition childLayer = child.LayerDefinition;
                if (childLayer != null)
                {
                    if (matchFn(childLayer))
                    {
                        itemParent = itemToSearch;
                        itemChild = child;
                        return true;
                    }

                    if (ignoreChildrenFn(childLayer) == false)
                    {
                        if (GetChildItem(child, ignoreChildrenFn, matchFn, ref itemParent, ref itemChild))
                            return true;
                    }
                }
            }
            return false;
        }

        public virtual bool CanNameBeBold => false;
        public virtual bool CanChildrenNamesBeBold => false;

        protected LayersItemVM(ILcView lcView)
        {
            LcView = lcView;
        }

        /// <summary>
        /// This node is tested before its children, and the first match in pre-order wins.
        /// </summary>
        public LayersItemVM Find(Func<LayersItemVM, bool> fn)
        {
            if (fn == null) return null;

            // Search via a pre-order
            if (fn(this)) return this;
            foreach (LayersItemLayerVM child in Items)
            {
                LayersItemVM result = child.Find(fn);
                if (result != null)
                    return result;
            }

            return null;
        }

        /// <summary>
        /// Nodes whose ItemId is null never match; the others match when CompareTo returns 0.
        /// </summary>
        public LayersItemVM Find(ItemId itemId)
        {
            if (itemId == null) return null;
            Func<LayersItemVM, bool> match = (i) => (i?.ItemId != null) && i.ItemId.CompareTo(itemId) == 0;
            return Find(match);
        }

        /// <summary>
        /// The tuple's first value says whether to refresh this node with both flags false. The
        /// second says whether to walk into the children, so returning false prunes that whole
        /// subtree.
        /// </summary>
        public void Refresh(Func<LayersItemVM, Tuple<bool, bool>> fn)
        {
            if (fn == null) return;
            Tuple<bool, bool> refresh = fn(this);
            if (refresh.Item1)
            {
                Refresh(false, false);
            }

            // Search recursively down
            if (refresh.Item2)
            {
                foreach (LayersItemLayerVM child in Items)
                {
                    child.Refresh(fn);
                }
            }
        }

        #region Private : Themes

        /// <summary>
        /// This method was copied from BaseTheme.cs to assist in performant color lookup of line, fill...
        /// so that it is optimized (only processes configuration once)
        /// </summary>
        private static object GetValueFromStyleConfiguration(string key)
        {
            // A style value that is not a string is treated the same as a missing one.
            var result = StyleProvider.GetStyleValue(key) as string;

            if (result != null && StyleResources.Converters.ColorValidator.IsValidColor(result))
            {
                return new BrushConverter().ConvertFrom(result);
            }

            return null;
        }

        #endregion Private : Themes

        /// <summary>
        /// An unselected item shows the background brush. A selected one shows the active or
        /// inactive brush depending on whether any LcView is active. Any of these may be null if
        /// the style lookup failed.
        /// </summary>
        public Brush SelectionBrush
        {
            get
            {
                if (!IsSelected) return BackgroundBrush;

                return LcControl_Ux.IsAnyLcViewActive ? ActiveBrush : InactiveBrush;
            }
        }

        public bool Filtered
        {
            get { return _filtered; }
            // Unlike IsSelected, this raises a notification only when the value actually changes.
            set
            {
                if (_filtered != value)
                {
                    _filtered = value;
                    OnPropertyChanged("Filtered");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members

        #region IDisposable Members

        private bool _disposed;

        /// <summary>
        /// Children are disposed before Items is cleared so their own subtrees are released too.
        /// The _disposed flag makes any repeated call a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                foreach (LayersItemLayerVM item in Items)
                {
                    item.Dispose();
                }
                Items.Clear();
                LcView = null;
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
