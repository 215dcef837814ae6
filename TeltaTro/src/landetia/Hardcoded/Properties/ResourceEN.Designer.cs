namespace landetia.Hardcoded.Properties {
    using System.Globalization;
    using System.Resources;
    using System.Reflection;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    
    /// <summary>
    ///   Provides a strongly typed resource object that can be used to look up localized strings.
    /// </summary>
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    public class ResourceEN {

        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal ResourceEN() {
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("landetia.Hardcoded.Properties.ResourceEN", typeof(ResourceEN).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string CoreChooseProjectionTitle {
            get {
                return ResourceManager.GetString("CoreChooseProjectionTitle", resourceCulture);
            }
        }
        
        public static string CoreERR_MAPCATALOG_INSERTDELETENOTSUPPORTED {
            get {
                return ResourceManager.GetString("CoreERR_MAPCATALOG_INSERTDELETENOTSUPPORTED", resourceCulture);
            }
        }
        
        public static string CoreERR_MAPCATALOG_READONLY {
            get {
                return ResourceManager.GetString("CoreERR_MAPCATALOG_READONLY", resourceCulture);
            }
        }
        
        public static string CoreERR_SRV_FDO_LOADFAIL1 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL1", resourceCulture);
            }
        }
        
        public static string CoreERR_SRV_FDO_LOADFAIL2 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL2", resourceCulture);
            }
        }

        public static string CoreERR_SRV_FDO_LOADFAIL3 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL3", resourceCulture);
            }
        }

        public static string CoreERR_SRV_FDO_LOADFAIL4 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL4", resourceCulture);
            }
        }

        public static string CoreOpenFilesDropDown {
            get {
                return ResourceManager.GetString("CoreOpenFilesDropDown", resourceCulture);
            }
        }

        public static string CoreOverrideUnsupportedGeom {
            get {
                return ResourceManager.GetString("CoreOverrideUnsupportedGeom", resourceCulture);
            }
        }

        public static string CoreSelect_SQLiteDb {
            get {
                return ResourceManager.GetString("CoreSelect_SQLiteDb", resourceCulture);
            }
        }

        public static string CoreSQLite_Type {
            get {
                return ResourceManager.GetString("CoreSQLite_Type", resourceCulture);
            }
        }

        public static string CoreSrv_Fdo {
            get {
                return ResourceManager.GetString("CoreSrv_Fdo", resourceCulture);
            }
        }

        public static string DBMS_OpenMultiple_AlreadyOpen_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_AlreadyOpen_Label", resourceCulture);
            }
        }

        public static string DBMS_OpenMultiple_Cache_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Cache_Button_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Cache_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Cache_Button_ToolTip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Common_Options_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Common_Options_ToolTip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Common_Panel_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Common_Panel_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Customized_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Customized_Link {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Link", resourceCulture);
            }
        }

        public static string DBMS_OpenMultiple_Customized_LiveCache {
            get {
                var cacheTypeString = ResourceManager.GetString("DBMS_OpenMultiple_Customized_LiveCache", resourceCulture);
                return cacheTypeString;
            }
        }

        public static string DBMS_OpenMultiple_Customized_LiveNoCache {
            get {
                var liveTypeString = ResourceManager.GetString("DBMS_OpenMultiple_Customized_LiveNoCache", resourceCulture);
                return liveTypeString;
            }
        }
        
        public static string DBMS_OpenMultiple_Customized_Msg {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Msg", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Customized_Options_Msg {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Options_Msg", resourceCulture);
            }
        }

        public static string DBMS_OpenMultiple_Customized_ReadOnly {
            get {
                var readOnlyTypeString = ResourceManager.GetString("DBMS_OpenMultiple_Customized_ReadOnly", resourceCulture);
                return readOnlyTypeString;
            }
        }

        public static string DBMS_OpenMultiple_Database {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Database", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_DistinctTables_Msg {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_DistinctTables_Msg", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_DistinctTables_Title {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_DistinctTables_Title", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Filter_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Filter_Button_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Filter_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Filter_Button_Tooltip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Folder {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Folder_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder_Button_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Folder_Button_Label_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder_Button_Label_Tooltip", resourceCulture);
            }
        }

        public static string DBMS_OpenMultiple_Folder_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder_Button_ToolTip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Link_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Link_Button_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Link_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Link_Button_ToolTip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Live_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Live_Button_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Live_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Live_Button_ToolTip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Not_Checked {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Not_Checked", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Not_Customized {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Not_Customized", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Open_Table {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Open_Table", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Options_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Options_Button_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Options_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Options_Button_Tooltip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Overwrite_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Overwrite_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_OverwriteTabFiles {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_OverwriteTabFiles", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_PromptForStyle {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_PromptForStyle", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_ReadOnly_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_ReadOnly_Button_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_ReadOnly_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_ReadOnly_Button_ToolTip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Schema {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Schema", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_SelectAll_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_SelectAll_Button_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_SelectAll_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_SelectAll_Button_Tooltip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_StatusItem_Customized_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_StatusItem_Customized_Tooltip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_StatusItem_NumberOfTables_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_StatusItem_NumberOfTables_Tooltip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_StatusItem_Selected_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_StatusItem_Selected_Tooltip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Style_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Style_Button_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Style_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Style_Button_Tooltip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_TabFilesAlreadyOpen {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_TabFilesAlreadyOpen", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Table_Checked_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Table_Checked_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Table_Customized_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Table_Customized_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Table_Listed_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Table_Listed_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Tables_Checked_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Tables_Checked_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Tables_Customized_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Tables_Customized_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Tables_Listed_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Tables_Listed_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Title {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Title", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_Top_Panel_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Top_Panel_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_UnSelectAll_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_UnSelectAll_Button_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_View_Automatic {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Automatic", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_View_Browser {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Browser", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_View_CurrentMapper {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_CurrentMapper", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_View_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Label", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_View_Label_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Label_Tooltip", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_View_NewMapper {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_NewMapper", resourceCulture);
            }
        }
        
        public static string DBMS_OpenMultiple_View_NoView {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_NoView", resourceCulture);
            }
        }
    }
}
