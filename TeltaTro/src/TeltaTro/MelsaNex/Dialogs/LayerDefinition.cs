using System;
using TeltaTro.MelsaNex.Collections;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// One item under a map in the layer tree: a layer, group, theme, theme category or override.
    /// Id, ParentLayer, Name and Type are fixed at construction; the view properties, the display
    /// and label properties and the child lists are tracked for Dirty and Reset.
    /// </summary>
    public class LayerDefinition : PropertyContainer, ILcItem
    {
        private bool _disposed;

        public LayerDefinition(int id, int parentLayer, string name, LayerType type)
        {
            Id = id;
            ParentLayer = parentLayer;
            Name = name;
            Type = type;
            DisplayId = ItemId.UnassignedId;

            Title = CreateViewProperty<string>();
            FriendlyName = CreateViewProperty<string>();
            ToolTipText = CreateViewProperty<string>();
            TableName = CreateViewProperty<string>();
            Visible = CreateViewProperty<bool>();
            Editable = CreateViewProperty<bool>();
            Selectable = CreateViewProperty<bool>();
            Autolabel = CreateViewProperty<bool>();
            FilterAllowed = CreateViewProperty<bool>();
            FilterEnabled = CreateViewProperty<bool>();
            VisExpLayerHidden = CreateViewProperty<bool>();

            DisplayProps = new LcDisplayPropsInfo();
            Add(DisplayProps);
            LabelProps = new LcLabelPropsInfo();
            Add(LabelProps);
            StyleOverrides = new LayerDefinitionList();
            Add(StyleOverrides);
            LabelOverrides = new LayerDefinitionList();
            Add(LabelOverrides);
            ThemeCategories = new LayerDefinitionList();
            Add(ThemeCategories);

            ShowVisibleCheckbox = true;
            AllowVisibleToggle = true;
        }

        #region Identity

        /// <summary>
        /// The layer id; for a group the group id, for an override the override id, for a theme
        /// category its index among the theme's rows.
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// The layer that holds an override or theme category.
        /// </summary>
        public int ParentLayer { get; }

        public string Name { get; }

        public LayerType Type { get; }

        public UIntPtr MapId { get; set; }

        /// <summary>
        /// The group that holds the item; 0 at the top of the map.
        /// </summary>
        public int ParentGroup { get; set; }

        /// <summary>
        /// One-based position among its siblings as displayed (LayerDefinitionList.UpdateDisplayIds).
        /// </summary>
        public int DisplayId { get; set; }

        /// <summary>
        /// The map that holds the layer.
        /// </summary>
        public MapDefinition mapDef { get; set; }

        #endregion

        #region View properties

        public ViewProperty<string> Title { get; set; }

        public ViewProperty<string> FriendlyName { get; set; }

        public ViewProperty<string> ToolTipText { get; set; }

        public ViewProperty<string> TableName { get; set; }

        public ViewProperty<bool> Visible { get; set; }

        public ViewProperty<bool> Editable { get; set; }

        public ViewProperty<bool> Selectable { get; set; }

        public ViewProperty<bool> Autolabel { get; set; }

        public ViewProperty<bool> FilterAllowed { get; set; }

        public ViewProperty<bool> FilterEnabled { get; set; }

        /// <summary>
        /// True when the layer's visibility expression hides it.
        /// </summary>
        public ViewProperty<bool> VisExpLayerHidden { get; set; }

        public LcDisplayPropsInfo DisplayProps { get; set; }

        public LcLabelPropsInfo LabelProps { get; set; }

        public ThemeDefinition ThemeDefinition { get; set; }

        public LayerDefinitionList StyleOverrides { get; set; }

        public LayerDefinitionList LabelOverrides { get; set; }

        /// <summary>
        /// The rows of a range or graduated theme, as theme category items.
        /// </summary>
        public LayerDefinitionList ThemeCategories { get; set; }

        #endregion

        #region Flags

        public bool ShowVisibleCheckbox { get; set; }

        public bool AllowVisibleToggle { get; set; }

        public bool AllowRemoveMap { get; set; }

        public bool AllowEditing { get; set; }

        /// <summary>
        /// True when the map's zoom is outside the layer's zoom range.
        /// </summary>
        public bool ZoomLayerHidden { get; set; }

        public bool IsSeamless { get; set; }

        /// <summary>
        /// The table a seamless layer is based on.
        /// </summary>
        public string GIDBaseTableName { get; set; }

        public bool HasColorSample { get; set; }

        public bool IsExpanded { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Bar, pie and graduated themes draw objects of their own.
        /// </summary>
        public bool IsObjectTheme
        {
            get
            {
                return IsThemeOfType(ThemeType.Bars, ThemeType.Pies, ThemeType.Graduated);
            }
        }

        /// <summary>
        /// Range and unique value themes modify the styles of the layer's objects.
        /// </summary>
        public bool IsModifierTheme
        {
            get
            {
                return IsThemeOfType(ThemeType.Ranges, ThemeType.RangesFrom, ThemeType.Unique);
            }
        }

        public bool IsDotTheme
        {
            get
            {
                return IsThemeOfType(ThemeType.DotDensity);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Items can be selected together only within one map; an override or theme category only
        /// with items of its own type under the same layer.
        /// </summary>
        public bool CanBeMultiSelectedWith(LayerDefinition other)
        {
            if (other == null || other.MapId != MapId)
                return false;

            bool isChild = Type.IsOverride() || Type == LayerType.ThemeCategory;
            bool otherIsChild = other.Type.IsOverride() || other.Type == LayerType.ThemeCategory;
            if (isChild || otherIsChild)
                return other.Type == Type && other.ParentLayer == ParentLayer;

            return true;
        }

        /// <summary>
        /// The copy is built with the same identity, filled by Merge and then reset, so it starts
        /// clean.
        /// </summary>
        public object Clone()
        {
            CheckDispose();
            LayerDefinition cloneObject = new LayerDefinition(Id, ParentLayer, Name, Type)
            {
                MapId = MapId,
                ParentGroup = ParentGroup,
                DisplayId = DisplayId,
                mapDef = mapDef,
            };
            CloneItems(StyleOverrides, cloneObject.StyleOverrides);
            CloneItems(LabelOverrides, cloneObject.LabelOverrides);
            CloneItems(ThemeCategories, cloneObject.ThemeCategories);
            cloneObject.Merge(this, true);
            cloneObject.Reset();
            return cloneObject;
        }

        /// <summary>
        /// Copies the values of the source into this item and its child lists (paired by position);
        /// the filter settings only when mergeFilters is set.
        /// </summary>
        public void Merge(LayerDefinition source, bool mergeFilters)
        {
            CheckDispose();
            Title.Value = source.Title.Value;
            FriendlyName.Value = source.FriendlyName.Value;
            ToolTipText.Value = source.ToolTipText.Value;
            TableName.Value = source.TableName.Value;
            Visible.Value = source.Visible.Value;
            Editable.Value = source.Editable.Value;
            Selectable.Value = source.Selectable.Value;
            Autolabel.Value = source.Autolabel.Value;
            if (VisExpLayerHidden != null && source.VisExpLayerHidden != null)
            {
                VisExpLayerHidden.Value = source.VisExpLayerHidden.Value;
            }
            if (mergeFilters)
            {
                FilterAllowed.Value = source.FilterAllowed.Value;
                FilterEnabled.Value = source.FilterEnabled.Value;
            }

            ShowVisibleCheckbox = source.ShowVisibleCheckbox;
            AllowVisibleToggle = source.AllowVisibleToggle;
            AllowRemoveMap = source.AllowRemoveMap;
            AllowEditing = source.AllowEditing;
            ZoomLayerHidden = source.ZoomLayerHidden;
            IsSeamless = source.IsSeamless;
            GIDBaseTableName = source.GIDBaseTableName;
            HasColorSample = source.HasColorSample;
            ThemeDefinition = source.ThemeDefinition;

            if (DisplayProps != null && source.DisplayProps != null)
            {
                DisplayProps.Merge(source.DisplayProps, mergeFilters);
            }
            if (LabelProps != null && source.LabelProps != null)
            {
                LabelProps.Merge(source.LabelProps);
            }
            if (StyleOverrides != null && source.StyleOverrides != null)
            {
                StyleOverrides.Merge(source.StyleOverrides, mergeFilters);
            }
            if (LabelOverrides != null && source.LabelOverrides != null)
            {
                LabelOverrides.Merge(source.LabelOverrides, mergeFilters);
            }
            if (ThemeCategories != null && source.ThemeCategories != null)
            {
                ThemeCategories.Merge(source.ThemeCategories, mergeFilters);
            }
        }

        public override string ToString()
        {
            return Name;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                try
                {
                    if (disposing)
                    {
                        DisplayProps?.Dispose();
                        LabelProps?.Dispose();
                        StyleOverrides?.Dispose();
                        LabelOverrides?.Dispose();
                        ThemeCategories?.Dispose();
                        DisplayProps = null;
                        LabelProps = null;
                        StyleOverrides = null;
                        LabelOverrides = null;
                        ThemeCategories = null;
                    }
                    _disposed = true;
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        private bool IsThemeOfType(params ThemeType[] themeTypes)
        {
            if (Type != LayerType.Theme || ThemeDefinition == null)
                return false;

            return Array.IndexOf(themeTypes, ThemeDefinition.Type) >= 0;
        }

        private static void CloneItems(LayerDefinitionList source, LayerDefinitionList target)
        {
            if (source == null)
                return;
            foreach (LayerDefinition item in source)
            {
                target.Add((LayerDefinition)item.Clone());
            }
        }

        #endregion
    }
}
