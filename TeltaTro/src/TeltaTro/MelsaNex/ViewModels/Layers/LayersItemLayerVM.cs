using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
    /// <summary>
    /// Base view model of every layer row under a map: it holds the row's LayerDefinition, names
    /// the row by the layer's name, and sends renames to the controller. Display and gridline
    /// layers carry their label and style overrides as child rows.
    /// </summary>
    public abstract class LayersItemLayerVM : LayersItemVM
    {
        private LayerDefinition _layerDefinition;
        private Binding _nameBinding;

        protected LayersItemLayerVM(LayerDefinition layerDefinition, ILcView lcView)
            : base(lcView)
        {
            _layerDefinition = layerDefinition;
            // The path runs through LayerDefinition, so a new definition shows its name.
            _nameBinding = new Binding()
            {
                Path = new PropertyPath("LayerDefinition.Name"),
                Source = this
            };
        }

        public LayerDefinition LayerDefinition
        {
            get { return _layerDefinition; }
            set
            {
                _layerDefinition = value;
                OnPropertyChanged(nameof(LayerDefinition));
                OnPropertyChanged(nameof(Name));
            }
        }

        #region LayersItemVM Overrides

        public override bool HasFriendlyName => !string.IsNullOrEmpty(LayerDefinition?.FriendlyName?.Value);

        public override bool SupportsFriendlyName => true;

        public override bool IsExpanded
        {
            get { return LayerDefinition != null && LayerDefinition.IsExpanded; }
            set
            {
                if (LayerDefinition != null)
                {
                    LayerDefinition.IsExpanded = value;
                }
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>
        /// A plain layer's id carries the layer id and group 0, as the element tree builds it.
        /// </summary>
        public override ItemId ItemId
        {
            get
            {
                if (LayerDefinition == null)
                    return null;

                return new ItemId(LayerDefinition.MapId, LayerDefinition.Id, 0);
            }
        }

        public override string IdString => LayerDefinition == null ? string.Empty : LayerDefinition.MapId + "_" + LayerDefinition.Id;

        public override string Name => LayerDefinition?.Name ?? string.Empty;

        public override Binding NameBinding => _nameBinding;

        public override string AutomationItemTypeTreeViewItem => LayerDefinition?.Type.ToString() ?? string.Empty;

        public override string AutomationHelpTextTreeViewItem => Name;

        /// <summary>
        /// Every binding of the row reads the layer again.
        /// </summary>
        public override void Refresh(bool refreshThemeItems = false, bool refreshStyleSample = false)
        {
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Quotes in the new name are doubled before trimming; a name that is blank after
        /// trimming is not sent.
        /// </summary>
        public override void Rename(string name)
        {
            if (LayerDefinition == null || name == null)
                return;

            string newName = TeltaTro.MelsaNex.Base.StringExtensions.DoubleUpQuotes(name).Trim();
            if (!string.IsNullOrWhiteSpace(newName))
            {
                LcView.LcController.RenameLayer(LayerDefinition.MapId, LayerDefinition.Id, newName);
                OnPropertyChanged(nameof(LayerDefinition));
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds the override rows of the layer: label overrides first, then style overrides,
        /// as the element tree lists them.
        /// </summary>
        public void RefreshItemOverrides()
        {
            foreach (LayersItemLayerVM item in Items)
            {
                item.Dispose();
            }
            Items.Clear();

            if (LayerDefinition == null)
                return;

            if (LayerDefinition.LabelOverrides != null)
            {
                foreach (LayerDefinition overrideDef in LayerDefinition.LabelOverrides)
                {
                    var item = LayersVM.CreateLayersItemVm(overrideDef, LcView);
                    if (item != null)
                        Items.Add(item);
                }
            }

            if (LayerDefinition.StyleOverrides != null)
            {
                foreach (LayerDefinition overrideDef in LayerDefinition.StyleOverrides)
                {
                    var item = LayersVM.CreateLayersItemVm(overrideDef, LcView);
                    if (item != null)
                        Items.Add(item);
                }
            }
        }

        /// <summary>
        /// True when the item is one of this row's descendants; the row itself does not count.
        /// </summary>
        public bool ContainsItemLayer(LayersItemLayerVM item)
        {
            if (item == null)
                return false;

            foreach (LayersItemLayerVM child in Items)
            {
                if (ReferenceEquals(child, item) || child.ContainsItemLayer(item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Normal text when the layer is in range and the given state holds for it, grey text
        /// otherwise, as the element tree greys hidden or out-of-zoom layers.
        /// </summary>
        public static SolidColorBrush ZoomRangeForegroundColor(LayerDefinition layerDef, bool inRange, Func<LayerDefinition, bool> selectionFunc)
        {
            if (layerDef != null && inRange && selectionFunc(layerDef))
                return SystemColors.WindowTextBrush;

            return SystemColors.GrayTextBrush;
        }

        protected override void Dispose(bool disposing)
        {
            _nameBinding = null;
            base.Dispose(disposing);
        }
    }
}
