/*
 * Groups two things: predicates that decide which features and icons apply to each kind of layer,
 * and a list of layer definitions that can be cloned and merged. The predicates are pure checks on
 * a LayerType value and share no state. Clone builds a new list from each item's own Clone, while
 * Merge pairs items by position. UpdateDisplayIds sets each definition's DisplayId to its display
 * index plus one.
 */
namespace TeltaTro.MelsaNex.Dialogs
{
    public static class LayerTypeExtensions
    {
        public static bool IsOverride(this LayerType type)
        {
            return type == LayerType.StyleOverride || type == LayerType.LabelOverride;
        }

        public static bool CanHaveZoomRangeOverride(this LayerType type)
        {
            return type == LayerType.Gridline || type == LayerType.Display;
        }

        public static bool CanHaveLayerNameBold(this LayerType type)
        {
            return type == LayerType.Display || type == LayerType.Cosmetic;
        }
        public static bool HasRasterStyle(this LayerType type)
        {
            // Raster, WMS and TileServer are the only types that return true; every other value
            // falls to the default.
            switch (type)
            {
                case LayerType.Raster: return true;
                case LayerType.WMS: return true;
                case LayerType.TileServer: return true;
                default: return false;
            }
        }

        public static bool ShowEditableIcon(this LayerType type)
        {
            return type == LayerType.Display || type == LayerType.Cosmetic;
        }
        public static bool ShowSelectableIcon(this LayerType type)
        {
            return type == LayerType.Display || type == LayerType.FileVector || type == LayerType.Grid || type == LayerType.WMS;
        }
        public static bool ShowAutoLabelsIcon(this LayerType type)
        {
            return type == LayerType.Display || type == LayerType.Gridline;
        }
        public static bool CanShowPropertiesDialog(this LayerType type)
        {
            return type != LayerType.Group && type != LayerType.ThemeCategory;
        }
    }

    public class LayerDefinitionList : TeltaTro.MelsaNex.Collections.PropertyCollection<LayerDefinition>
    {
        public object Clone()
        {
            LayerDefinitionList newList = new LayerDefinitionList();
            foreach (var ld in this)
            {
                // An item whose Clone does not yield a LayerDefinition is dropped, so the copy can
                // be shorter than the source.
                if (ld.Clone() is LayerDefinition cloneLd)
                    newList.Add(cloneLd);
            }

            return newList;
        }
        public void Merge(LayerDefinitionList sourceList, bool mergeFilters = true)
        {
            // Items are paired by index only when both lists have the same count; otherwise
            // nothing is merged and no error is raised.
            if (sourceList.Count == Count)
                for (int i = 0; i < Count; i++)
                    this[i].Merge(sourceList[i], mergeFilters);
        }
    }

    public static class LayerDefinitionListExtensions
    {
        public static void UpdateDisplayIds(this LayerDefinitionList list)
        {
            foreach (LayerDefinition ld in list)
            {
                // The offset makes a DisplayIndex of 0 give a DisplayId of 1.
                ld.DisplayId = list.DisplayIndex(ld) + 1;
            }
        }
    }
}
