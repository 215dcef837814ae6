namespace landetia.Hardcoded.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class Resources {
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                String culture = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
                if (!string.IsNullOrEmpty(culture))
                {
                    culture = culture.ToLower();
                }
                else
                {
                    culture = "";
                }

                if (culture.StartsWith("en"))
                {
                    return ResourceEN.ResourceManager;
                }
                if (culture.StartsWith("cs"))
                {
                    return ResourceCS.ResourceManager;
                }
                if (culture.StartsWith("da"))
                {
                    return ResourceDA.ResourceManager;
                }
                if (culture.StartsWith("de"))
                {
                    return ResourceDE.ResourceManager;
                }
                if (culture.StartsWith("es"))
                {
                    return ResourceES.ResourceManager;
                }
                if (culture.StartsWith("fi"))
                {
                    return ResourceFI.ResourceManager;
                }
                if (culture.StartsWith("fr"))
                {
                    return ResourceFR.ResourceManager;
                }
                if (culture.StartsWith("he"))
                {
                    return ResourceHE.ResourceManager;
                }
                if (culture.StartsWith("it"))
                {
                    return ResourceIT.ResourceManager;
                }
                if (culture.StartsWith("ja"))
                {
                    return ResourceJA.ResourceManager;
                }
                if (culture.StartsWith("nl"))
                {
                    return ResourceNL.ResourceManager;
                }
                if (culture.StartsWith("pl"))
                {
                    return ResourcePL.ResourceManager;
                }
                if (culture.StartsWith("pt"))
                {
                    return ResourcePT.ResourceManager;
                }
                if (culture.StartsWith("ru"))
                {
                    return ResourceRU.ResourceManager;
                }
                if (culture.StartsWith("sv"))
                {
                    return ResourceSV.ResourceManager;
                }
                if (culture.StartsWith("tr"))
                {
                    return ResourceTR.ResourceManager;
                }
                if (culture.StartsWith("zh-cn"))
                {
                    return ResourceZH_CN.ResourceManager;
                }
                return ResourceEN.ResourceManager;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 加载最后一个工作区时只读属性发生了变化。从最后一个工作区中加载只读表。.
        /// </summary>
        public static string CoreERR_SRV_FDO_LOADFAIL1 {
            get {
                return getString("CoreERR_SRV_FDO_LOADFAIL1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 加载最后一个工作区时数据源类型发生了变化。从最后一个工作区中加载只读表。.
        /// </summary>
        public static string CoreERR_SRV_FDO_LOADFAIL2 {
            get {
                return getString("CoreERR_SRV_FDO_LOADFAIL2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 加载最后一个工作区时投影属性（坐标系）发生了变化。从最后一个工作区中加载只读表。.
        /// </summary>
        public static string CoreERR_SRV_FDO_LOADFAIL3 {
            get {
                return getString("CoreERR_SRV_FDO_LOADFAIL3");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 加载最后一个工作区时可更新数据标志属性发生了变化。从最后一个工作区中加载只读表。.
        /// </summary>
        public static string CoreERR_SRV_FDO_LOADFAIL4 {
            get {
                return getString("CoreERR_SRV_FDO_LOADFAIL4");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 设置(_E)......
        /// </summary>
        public static string DBMS_OpenMultiple_Cache_Button_Label {
            get {
                return getString("DBMS_OpenMultiple_Cache_Button_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 设置要缓存的列的列表。.
        /// </summary>
        public static string DBMS_OpenMultiple_Cache_Button_ToolTip {
            get {
                return getString("DBMS_OpenMultiple_Cache_Button_ToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 指定常规活动连线选项。.
        /// </summary>
        public static string DBMS_OpenMultiple_Common_Options_ToolTip {
            get {
                return getString("DBMS_OpenMultiple_Common_Options_ToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 对所有连线表强制执行。.
        /// </summary>
        public static string DBMS_OpenMultiple_Common_Panel_Label {
            get {
                return getString("DBMS_OpenMultiple_Common_Panel_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 逐个设置选项。.
        /// </summary>
        public static string DBMS_OpenMultiple_Customized_Label {
            get {
                return getString("DBMS_OpenMultiple_Customized_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 逐个设置。.
        /// </summary>
        public static string DBMS_OpenMultiple_Customized_Link {
            get {
                return getString("DBMS_OpenMultiple_Customized_Link");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 并对缓存列实时查询。.
        /// </summary>
        public static string DBMS_OpenMultiple_Customized_LiveCache {
            get {
                return getString("DBMS_OpenMultiple_Customized_LiveCache");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 并对所有列实时查询。.
        /// </summary>
        public static string DBMS_OpenMultiple_Customized_LiveNoCache {
            get {
                return getString("DBMS_OpenMultiple_Customized_LiveNoCache");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 此链接表列表中某些表已经过逐个设置。.
        /// </summary>
        public static string DBMS_OpenMultiple_Customized_Msg {
            get {
                return getString("DBMS_OpenMultiple_Customized_Msg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 选择要逐个设置的表后按“设置”按钮以设置选项。.
        /// </summary>
        public static string DBMS_OpenMultiple_Customized_Options_Msg {
            get {
                return getString("DBMS_OpenMultiple_Customized_Options_Msg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 此链接表列表中某些表已经被指定为只读。.
        /// </summary>
        public static string DBMS_OpenMultiple_Customized_ReadOnly {
            get {
                return getString("DBMS_OpenMultiple_Customized_ReadOnly");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 数据库(_n):.
        /// </summary>
        public static string DBMS_OpenMultiple_Database {
            get {
                return getString("DBMS_OpenMultiple_Database");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 过滤(_F)......
        /// </summary>
        public static string DBMS_OpenMultiple_Filter_Button_Label {
            get {
                return getString("DBMS_OpenMultiple_Filter_Button_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 过滤选定的数据库表。.
        /// </summary>
        public static string DBMS_OpenMultiple_Filter_Button_Tooltip {
            get {
                return getString("DBMS_OpenMultiple_Filter_Button_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 文件夹(_D):.
        /// </summary>
        public static string DBMS_OpenMultiple_Folder {
            get {
                return getString("DBMS_OpenMultiple_Folder");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 标签(_L)......
        /// </summary>
        public static string DBMS_OpenMultiple_Folder_Button_Label {
            get {
                return getString("DBMS_OpenMultiple_Folder_Button_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 对选定的表指派标签。.
        /// </summary>
        public static string DBMS_OpenMultiple_Folder_Button_Label_Tooltip {
            get {
                return getString("DBMS_OpenMultiple_Folder_Button_Label_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 对选定的表设置数据库文件夹路径。.
        /// </summary>
        public static string DBMS_OpenMultiple_Folder_Button_ToolTip {
            get {
                return getString("DBMS_OpenMultiple_Folder_Button_ToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 打开链接(_O):.
        /// </summary>
        public static string DBMS_OpenMultiple_Link_Button_Label {
            get {
                return getString("DBMS_OpenMultiple_Link_Button_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 打开链接表。.
        /// </summary>
        public static string DBMS_OpenMultiple_Link_Button_ToolTip {
            get {
                return getString("DBMS_OpenMultiple_Link_Button_ToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 实时(_v):.
        /// </summary>
        public static string DBMS_OpenMultiple_Live_Button_Label {
            get {
                return getString("DBMS_OpenMultiple_Live_Button_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 使选定的链接表为实时表。.
        /// </summary>
        public static string DBMS_OpenMultiple_Live_Button_ToolTip {
            get {
                return getString("DBMS_OpenMultiple_Live_Button_ToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 未选定.
        /// </summary>
        public static string DBMS_OpenMultiple_Not_Checked {
            get {
                return getString("DBMS_OpenMultiple_Not_Checked");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 未逐个设置.
        /// </summary>
        public static string DBMS_OpenMultiple_Not_Customized {
            get {
                return getString("DBMS_OpenMultiple_Not_Customized");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 打开(_O).
        /// </summary>
        public static string DBMS_OpenMultiple_Open_Table {
            get {
                return getString("DBMS_OpenMultiple_Open_Table");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 逐个选项(_E)......
        /// </summary>
        public static string DBMS_OpenMultiple_Options_Button_Label {
            get {
                return getString("DBMS_OpenMultiple_Options_Button_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 设置文件逐个活动连线选项。.
        /// </summary>
        public static string DBMS_OpenMultiple_Options_Button_Tooltip {
            get {
                return getString("DBMS_OpenMultiple_Options_Button_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 总是覆盖(_W):.
        /// </summary>
        public static string DBMS_OpenMultiple_Overwrite_Label {
            get {
                return getString("DBMS_OpenMultiple_Overwrite_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 总是覆盖用来缓存已连接列的任何现存的表文件(.tab 文件)(_W)。.
        /// </summary>
        public static string DBMS_OpenMultiple_OverwriteTabFiles {
            get {
                return getString("DBMS_OpenMultiple_OverwriteTabFiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 对每个表提示样式化设置(_P).
        /// </summary>
        public static string DBMS_OpenMultiple_PromptForStyle {
            get {
                return getString("DBMS_OpenMultiple_PromptForStyle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 只读(_R):.
        /// </summary>
        public static string DBMS_OpenMultiple_ReadOnly_Button_Label {
            get {
                return getString("DBMS_OpenMultiple_ReadOnly_Button_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 使所有选定的表成为只读。.
        /// </summary>
        public static string DBMS_OpenMultiple_ReadOnly_Button_ToolTip {
            get {
                return getString("DBMS_OpenMultiple_ReadOnly_Button_ToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 构架(_H):.
        /// </summary>
        public static string DBMS_OpenMultiple_Schema {
            get {
                return getString("DBMS_OpenMultiple_Schema");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 全选(_S).
        /// </summary>
        public static string DBMS_OpenMultiple_SelectAll_Button_Label {
            get {
                return getString("DBMS_OpenMultiple_SelectAll_Button_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 全选数据库表。.
        /// </summary>
        public static string DBMS_OpenMultiple_SelectAll_Button_Tooltip {
            get {
                return getString("DBMS_OpenMultiple_SelectAll_Button_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 表逐个设置。点击表进行更多设置。对表取消选择以删除逐个设置（慎用）。.
        /// </summary>
        public static string DBMS_OpenMultiple_StatusItem_Customized_Tooltip {
            get {
                return getString("DBMS_OpenMultiple_StatusItem_Customized_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 列表中显示的数据库表个数。.
        /// </summary>
        public static string DBMS_OpenMultiple_StatusItem_NumberOfTables_Tooltip {
            get {
                return getString("DBMS_OpenMultiple_StatusItem_NumberOfTables_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 选取的数据库表个数。您可以全选(Ctrl-A)或全不选(Ctrl-U)。.
        /// </summary>
        public static string DBMS_OpenMultiple_StatusItem_Selected_Tooltip {
            get {
                return getString("DBMS_OpenMultiple_StatusItem_Selected_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 样式化(_y)......
        /// </summary>
        public static string DBMS_OpenMultiple_Style_Button_Label {
            get {
                return getString("DBMS_OpenMultiple_Style_Button_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 设置链接表的样式化信息。.
        /// </summary>
        public static string DBMS_OpenMultiple_Style_Button_Tooltip {
            get {
                return getString("DBMS_OpenMultiple_Style_Button_Tooltip");
            }
        }
    
        /// <summary>
        ///   Looks up a localized string similar to 已选择数据库表为：.
        /// </summary>
        public static string DBMS_OpenMultiple_Table_Checked_Label {
            get {
                return getString("DBMS_OpenMultiple_Table_Checked_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 逐个选项(_C):.
        /// </summary>
        public static string DBMS_OpenMultiple_Table_Customized_Label {
            get {
                return getString("DBMS_OpenMultiple_Table_Customized_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 已选择表：.
        /// </summary>
        public static string DBMS_OpenMultiple_Tables_Checked_Label {
            get {
                return getString("DBMS_OpenMultiple_Tables_Checked_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 逐个选项：.
        /// </summary>
        public static string DBMS_OpenMultiple_Tables_Customized_Label {
            get {
                return getString("DBMS_OpenMultiple_Tables_Customized_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 表/视图：.
        /// </summary>
        public static string DBMS_OpenMultiple_Tables_Listed_Label {
            get {
                return getString("DBMS_OpenMultiple_Tables_Listed_Label");
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to 数据库表名称为：.
        /// </summary>
        public static string DBMS_OpenMultiple_Table_Listed_Label {
            get {
                return getString("DBMS_OpenMultiple_Table_Listed_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 链接.
        /// </summary>
        public static string DBMS_OpenMultiple_Title {
            get {
                return getString("DBMS_OpenMultiple_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 选择要链接的数据库表。检验所选择的表，然后选择打开按钮。.
        /// </summary>
        public static string DBMS_OpenMultiple_Top_Panel_Label {
            get {
                return getString("DBMS_OpenMultiple_Top_Panel_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 全不选(_N).
        /// </summary>
        public static string DBMS_OpenMultiple_UnSelectAll_Button_Label {
            get {
                return getString("DBMS_OpenMultiple_UnSelectAll_Button_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 无法识别地理要素，将使用适用于栅格图像的空间查询编辑行为.
        /// </summary>
        public static string CoreOverrideUnsupportedGeom {
            get {
                return getString("CoreOverrideUnsupportedGeom");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 该数据库中已经有与链接表同名的 .tab 文件。如果您希望用链接表覆盖现存的 .tab 文件，则选择“覆盖”。如果您不希望用链接表覆盖现存的 .tab 文件，请取消选择“覆盖”。如果用链接表覆盖现存的 .tab 文件，将在覆盖之前备份“.tab”文件。.
        /// </summary>
        public static string DBMS_OpenMultiple_TabFilesAlreadyOpen {
            get {
                return getString("DBMS_OpenMultiple_TabFilesAlreadyOpen");
            }
        }
     
        /// <summary>
        ///   Looks up a localized string similar to 其中一个或多个表/视图似乎已经打开。.
        /// </summary>
        public static string DBMS_OpenMultiple_AlreadyOpen_Label {
            get {
                return getString("DBMS_OpenMultiple_AlreadyOpen_Label");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 选择打开的目标。.
        /// </summary>
        public static string DBMS_OpenMultiple_View_Label_Tooltip {
            get {
                return getString("DBMS_OpenMultiple_View_Label_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 自动检测.
        /// </summary>
        public static string DBMS_OpenMultiple_View_Automatic {
            get {
                return getString("DBMS_OpenMultiple_View_Automatic");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 浏览器.
        /// </summary>
        public static string DBMS_OpenMultiple_View_Browser {
            get {
                return getString("DBMS_OpenMultiple_View_Browser");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 当前地图工具.
        /// </summary>
        public static string DBMS_OpenMultiple_View_CurrentMapper {
            get {
                return getString("DBMS_OpenMultiple_View_CurrentMapper");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 新的地图工具.
        /// </summary>
        public static string DBMS_OpenMultiple_View_NewMapper {
            get {
                return getString("DBMS_OpenMultiple_View_NewMapper");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 不显示.
        /// </summary>
        public static string DBMS_OpenMultiple_View_NoView {
            get {
                return getString("DBMS_OpenMultiple_View_NoView");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 表/视图正在使用的表名称重复。.
        /// </summary>
        public static string DBMS_OpenMultiple_DistinctTables_Title {
            get {
                return getString("DBMS_OpenMultiple_DistinctTables_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview 已重新命名一个或多个重复的表，以为其指派唯一的名称。 这是数据中包含相同名称的多个表时使用的开发预览功能。.
        /// </summary>
        public static string DBMS_OpenMultiple_DistinctTables_Msg {
            get {
                return getString("DBMS_OpenMultiple_DistinctTables_Msg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 打开文件或搜索服务器(Alt+O)......
        /// </summary>
        public static string CoreOpenFilesDropDown {
            get {
                return getString("CoreOpenFilesDropDown");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 选择 SQLite 数据库.
        /// </summary>
        public static string CoreSelect_SQLiteDb {
            get {
                return getString("CoreSelect_SQLiteDb");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQLite 数据库.
        /// </summary>
        public static string CoreSQLite_Type {
            get {
                return getString("CoreSQLite_Type");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FDO 数据源.
        /// </summary>
        public static string CoreSrv_Fdo {
            get {
                return getString("CoreSrv_Fdo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 表目录只读。不支持插入和删除。.
        /// </summary>
        public static string CoreERR_MAPCATALOG_READONLY {
            get {
                return getString("CoreERR_MAPCATALOG_READONLY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 表目录对象是只读对象，因此该操作是不可执行的。.
        /// </summary>
        public static string CoreERR_MAPCATALOG_INSERTDELETENOTSUPPORTED {
            get {
                return getString("CoreERR_MAPCATALOG_INSERTDELETENOTSUPPORTED");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 无法加载投影系统。
        ///
        ///无法加载投影系统定义文件（项目文件和坐标系统）&apos;{0}&apos;。将生成未经投影定义的表。.
        /// </summary>
        public static string CoreChooseProjectionTitle {
            get {
                return getString("CoreChooseProjectionTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 视图(_v):.
        /// </summary>
        public static string DBMS_OpenMultiple_View_Label {
            get {
                return getString("DBMS_OpenMultiple_View_Label");
            }
        }

        /// <summary>
        /// 当资源文件中不存在指定键名的本地化字符串时，发现没有对应的字符串然后默认显示英语。
        /// </summary>
        private static String getString(string strKey)
        {
            string valueBack = ResourceManager.GetString(strKey, resourceCulture);
            // If no resource for the current culture is found, then the application's default resource is used.
            if (string.IsNullOrEmpty(valueBack))
            {
                valueBack = ResourceEN.ResourceManager.GetString(strKey);
                if (string.IsNullOrEmpty(valueBack))
                {
                    valueBack = strKey + "Not Found";
                }
            }

            return valueBack;
        }
    }
}
