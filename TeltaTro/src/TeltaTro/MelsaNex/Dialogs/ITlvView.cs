/*
 * Declares the view side of the table list. It covers scale factors and size, a settable display
 * string for each table type, the controller and view info, the current selection and its kind,
 * sorting, grouping and library flags, and drag-source detection. Three enums follow it, for table
 * types, sort orders and selection kinds.
 */
namespace TeltaTro.MelsaNex.Dialogs
{
    using System.Collections.Generic;
    using TeltaTro.MelsaNex.Controllers;

    /// <summary>
    /// Interface to TableListView class, view in TLV MVC pattern.
    /// </summary>
    public interface ITlvView
    {
        double HorizontalScaleFactor { get; }

        double VerticalScaleFactor { get; }

        double Width { get; set; }

        double Height { get; set; }

        /// <summary>
        /// There is one string property for each enTableType member from NATIVE through
        /// TILE_SERVER. GPKG and OGR have no property here.
        /// </summary>
        string TableTypeNATIVE { get; set; }

        string TableTypeRASTER { get; set; }

        string TableTypeGRID{ get; set; }

        string TableTypeSEAMLESS{ get; set; }

        string TableTypeQUERIES{ get; set; }

        string TableTypeWFS{ get; set; }

        string TableTypeWMS{ get; set; }

        string TableTypeVIEWS{ get; set; }

        string TableTypeLINKED{ get; set; }

        string TableTypeSHAPE{ get; set; }

        string TableTypeDBMS{ get; set; }

        string TableTypeFME { get; set; }

        string TableTypeTILE_SERVER { get; set; }

        TlvViewInfo ViewInfo { get; set; }

        ITlvController TlvController { get; set; }

        /// <summary>
        /// The selection is returned as a list of table definitions, and SelectionType reports
        /// which of the three enSelectionType cases applies.
        /// </summary>
        List<TlvTableDefinition> SelectionCollection { get; }

        enSelectionType SelectionType { get; }

        void SetSelectedItem( TlvTableDefinition tableDef );

        /// <summary>
        /// Determine if the current Drag and Drop is from the TableListView
        /// </summary>
        /// <returns></returns>
        bool DraggedFromTlvControl();

        enSortingType SortingType { get; set; }

        bool IsLibraryServiceEnabled { get; set; }

        bool IsGroupByTypeChecked { get; set; }

    }

    /// <summary>
    /// Types of possible tables - this enum corresponds to an array of possible table type info
    /// </summary>
    public enum enTableType
    {
        /// <summary>
        /// Values are implicit, starting at 0 in declaration order, so inserting a member renumbers
        /// every member after it.
        /// </summary>
        TL_TAB_TYPE_NATIVE,

        TL_TAB_TYPE_RASTER,

        TL_TAB_TYPE_GRID,

        TL_TAB_TYPE_SEAMLESS,

        TL_TAB_TYPE_QUERIES,

        TL_TAB_TYPE_WFS,

        TL_TAB_TYPE_WMS,

        TL_TAB_TYPE_VIEWS,

        TL_TAB_TYPE_LINKED,

        TL_TAB_TYPE_SHAPE,

        TL_TAB_TYPE_DBMS,

        TL_TAB_TYPE_FME,

        TL_TAB_TYPE_TILE_SERVER,

        TL_TAB_TYPE_GPKG,

        TL_TAB_TYPE_OGR,

        /// <summary>
        /// Because TOTAL_TL_TABLE_TYPES comes last, its int value equals the number of table types
        /// before it: 15.
        /// </summary>
        TOTAL_TL_TABLE_TYPES,
    }

    public enum enSortingType
    {
        SORT_TYPE_ASCENDING,
        SORT_TYPE_DESCENDING,
        SORT_TYPE_RECENTLY_OPENED

    }

    public enum enSelectionType
    {
        TAB_SELECTION,
        TAB_TYPE_SELECTION,
        NO_SELECTION
    }

}
