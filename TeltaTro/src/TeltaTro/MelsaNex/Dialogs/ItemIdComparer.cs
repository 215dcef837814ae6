using System.Collections.Generic;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Orders item ids by map, then layer, group, override and theme category; within the same
    /// override id a style override comes before a label override. A null id comes first.
    /// </summary>
    public class ItemIdComparer : IComparer<ItemId>
    {
        public int Compare(ItemId x, ItemId y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            int result = x.MapId.ToUInt64().CompareTo(y.MapId.ToUInt64());
            if (result == 0)
                result = x.LayerId.CompareTo(y.LayerId);
            if (result == 0)
                result = x.GroupId.CompareTo(y.GroupId);
            if (result == 0)
                result = x.OverrideId.CompareTo(y.OverrideId);
            if (result == 0)
                result = x.IsLabelOverride.CompareTo(y.IsLabelOverride);
            if (result == 0)
                result = x.ThemeCategoryId.CompareTo(y.ThemeCategoryId);
            return result;
        }
    }
}
