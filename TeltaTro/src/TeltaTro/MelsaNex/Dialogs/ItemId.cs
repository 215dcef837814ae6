using System;
using System.Collections.Generic;
using System.Linq;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// This is really a placeholder for what will eventually be RuntimeIDs.  As they haven't been introduced as yet,
    /// they are introduced here as ItemIds.. explanation and rationale below:
    /// 
    /// When work is complete and the workspace is able to reliably raise events relating to items being inserted into, deleted
    /// from and modified within the workspace, they will be raised via a new object call the ChangeIndicator.  This object
    /// provides a reference to the item (via a RuntimeID) and a description of the change that has been made.    
    /// 
    /// Encapsulating the objects within the context of a 'layer' as we have to in the XWindow world means that we need to
    /// be able to stash some state regarding which specific layer we're talking about - currently we use various bits of 
    /// collection dependent code to point to specific objects (such as m_overrideCollection,m_folderHandleCollection,
    /// m_overrideLabelCollection) and can get away with it due to the very limited, simple world the XWindow currently map
    /// layer lives in (to wit: the xwindow can only contain 1 map and it can be assumed that the layer the user selects
    /// is the one being referred to in the code base at the time it raises dialog specific functionality .. as we get more 
    /// into the world of multi-mapped workspaces and events within same, we'll need to be more explicit.  
    /// 
    /// Whilst Item IDs aren't perfect and are rather confusingly named, they do provide a relatively easy (ok easier) way of
    /// identifying which overrride is being referred to via the following properties:
    /// 
    /// ItemId:
    ///     Property: MapId         /* both containing items know which map the object is in - so provide a reference for the map */
    ///     Property: LayerId       /* used here to refer to either the layer or the id of the containing item (folder/group) */
    ///     Property: IsGroup       /* used to indicate whether the object pointed to is the folder or group */
    ///     Property: IsOverride    /* used to indicate whether the object pointed to is a theme/label override */
    ///     Property: OverrideId    /* layer id or theme override id - used to reference the actual object being referred to */
    /// </summary>
    public class ItemId: IComparable<ItemId>
    {
        /// <summary>
        /// DisplayId defaults to this value unless a theme category caller supplies one.
        /// </summary>
        public const int UnassignedId = -1;
        /// <summary>
        /// Created on the first read of Comparer and then reused by every CompareTo.
        /// </summary>
        private static ItemIdComparer _comparer;

        /// <summary>
        /// Map Id is a reference to the map the item lives in.
        /// </summary>
        public UIntPtr MapId { get; }

        /// <summary>
        /// This is the handle to a layer, theme override or label override.  During theme enumeration, it also indicates the drawer id
        /// </summary>
        public int LayerId { get; }

        /// <summary>
        /// This is the folder/group ID
        /// </summary>
        public int GroupId { get; }

        /// <summary>
        /// Overrides are only relevant to layers, hence why this property is not included in a layer ctor.     
        /// </summary>
        public int OverrideId { get; }

        /// <summary>
        /// Shared comparer used to order item ids.
        /// </summary>
        public static ItemIdComparer Comparer => _comparer ?? (_comparer = new ItemIdComparer());


        /// <summary>
        /// This ctor is used with regard to maps.  It assigns the MapId and size defaults for a map - notably Group/Override ids
        /// are set to -1, whilst layer Ids are 0 (zero)
        /// </summary>
        /// <param name="mapId"></param>
        public ItemId(UIntPtr mapId)
        {
            this.MapId = mapId;
            // GroupId -1 is what makes IsMap true. A map id also has LayerId 0 and no override or
            // theme category.
            this.LayerId = 0;
            this.GroupId = -1;
            this.OverrideId = -1;
            this.IsThemeCategory = false;
            this.ThemeCategoryId = -1;
            this.DisplayId = UnassignedId;
        }

        /// <summary>
        /// This ctor is used with regard to layers.  It assigns the MapId, LayerId and GroupID for a layer - notably Override ids
        /// are set to -1.
        /// </summary>
        /// <param name="mapId"></param>
        public ItemId(UIntPtr mapId,int layerId, int groupId)
        {
            this.MapId = mapId;
            this.LayerId = layerId;
            // The caller's groupId decides the kind: -1 reads as a map, 0 or less (other than -1)
            // as a plain layer, and above 0 as a group.
            this.GroupId = groupId;
            this.OverrideId = -1;
            this.IsThemeCategory = false;
            this.ThemeCategoryId = -1;
            this.DisplayId = UnassignedId;
        }

        /// <summary>
        /// This ctor is used with regard to overrides.  It assigns the MapId, LayerId and OverrideId for an override with group Id defaulting to zero.
        /// </summary>
        /// <param name="mapId"></param>
        public ItemId(UIntPtr mapId, int layerId, int overrideId, bool isLabelOverride)
        {
            this.MapId = mapId;
            this.LayerId = layerId;
            // GroupId 0 means an override is neither a map nor a group. IsOverride is true only
            // when overrideId is above 0, so an override id of 0 or less reads as not an override.
            this.GroupId = 0;
            this.OverrideId = overrideId;
            // This is the only constructor that sets IsLabelOverride. Every other kind of id
            // reports false.
            this.IsLabelOverride = isLabelOverride;
            this.IsThemeCategory = false;
            this.ThemeCategoryId = -1;
            this.DisplayId = UnassignedId;
        }


        /// <summary>
        /// This ctor is used with regard to theme categories.  It assigns the MapId, LayerId and the theme category details.
        /// </summary>
        /// <param name="mapId"></param>
        public ItemId(UIntPtr mapId, int layerId, bool isThemeCategory, int themeCategoryId, int displayId = UnassignedId)
        {
            this.MapId = mapId;
            this.LayerId = layerId;
            this.GroupId = 0;
            this.OverrideId = -1;
            this.IsThemeCategory = isThemeCategory;
            // When isThemeCategory is false, the supplied category id is discarded and -1 is
            // stored instead.
            this.ThemeCategoryId = isThemeCategory ? themeCategoryId : -1;
            this.DisplayId = displayId;
        }

        #region Properties

        /// <summary>
        /// Indicates when the group id indicates this is a root layer/map
        /// </summary>
        public bool IsMap => this.GroupId == -1;

        /// <summary>
        /// Indicates whether the item is represented as a folder
        /// </summary>
        public bool IsGroup => this.GroupId > 0;

        /// <summary>
        /// Indicates whether the item is the layer itself or an override
        /// </summary>
        public bool IsOverride => this.OverrideId > 0;

        /// <summary>
        /// Indicates whether the item is an item theme or label override
        /// </summary>
        public bool IsLabelOverride { get; }

        /// <summary>
        /// Indicates whether the item is a theme level
        /// </summary>
        public bool IsThemeCategory { get; }

        /// <summary>
        /// This is the identical property to which OverrideId points to a theme override.
        /// </summary>
        public int ThemeCategoryId { get; }

        /// <summary>
        /// This is really only useful during an enumeration as it is the index of the theme level
        /// during an enumeration.   Has no bearing outside of enumerations.
        /// 
        /// As we won't be using overrides, we also need to make sure that we're not referring to 
        /// theme categories as overrides.
        /// </summary>
        public int DisplayId { get; }


        #endregion Properties

        /// <summary>
        /// Compares this item id with another using the shared comparer.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(ItemId other)
        {
            // Ordering rests entirely on the shared ItemIdComparer, so equal and unequal ids
            // follow whatever it compares.
            return Comparer.Compare(this, other);
        }

    }
}
