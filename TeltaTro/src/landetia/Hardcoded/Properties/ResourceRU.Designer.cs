namespace landetia.Hardcoded.Properties {
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipada, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ResourceRU {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceRU() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("landetia.Hardcoded.Properties.ResourceRU", typeof(ResourceRU).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso fortemente tipada.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CoreChooseProjectionTitle {
            get {
                return ResourceManager.GetString("CoreChooseProjectionTitle", resourceCulture);
            }
        }
        
        internal static string CoreERR_MAPCATALOG_INSERTDELETENOTSUPPORTED {
            get {
                return ResourceManager.GetString("CoreERR_MAPCATALOG_INSERTDELETENOTSUPPORTED", resourceCulture);
            }
        }
        
        internal static string CoreERR_MAPCATALOG_READONLY {
            get {
                return ResourceManager.GetString("CoreERR_MAPCATALOG_READONLY", resourceCulture);
            }
        }
        
        internal static string CoreERR_SRV_FDO_LOADFAIL1 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL1", resourceCulture);
            }
        }
        
        internal static string CoreERR_SRV_FDO_LOADFAIL2 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL2", resourceCulture);
            }
        }
        
        internal static string CoreERR_SRV_FDO_LOADFAIL3 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL3", resourceCulture);
            }
        }
        
        internal static string CoreERR_SRV_FDO_LOADFAIL4 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL4", resourceCulture);
            }
        }
        
        internal static string CoreOpenFilesDropDown {
            get {
                return ResourceManager.GetString("CoreOpenFilesDropDown", resourceCulture);
            }
        }
        
        internal static string CoreOverrideUnsupportedGeom {
            get {
                return ResourceManager.GetString("CoreOverrideUnsupportedGeom", resourceCulture);
            }
        }
        
        internal static string CoreSelect_SQLiteDb {
            get {
                return ResourceManager.GetString("CoreSelect_SQLiteDb", resourceCulture);
            }
        }
        
        internal static string CoreSQLite_Type {
            get {
                return ResourceManager.GetString("CoreSQLite_Type", resourceCulture);
            }
        }
        
        internal static string CoreSrv_Fdo {
            get {
                return ResourceManager.GetString("CoreSrv_Fdo", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_AlreadyOpen_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_AlreadyOpen_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Cache_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Cache_Button_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Cache_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Cache_Button_ToolTip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Common_Options_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Common_Options_ToolTip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Common_Panel_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Common_Panel_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Customized_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Customized_Link {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Link", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Customized_LiveCache {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_LiveCache", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Customized_LiveNoCache {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_LiveNoCache", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Customized_Msg {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Msg", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Customized_Options_Msg {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Options_Msg", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Customized_ReadOnly {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_ReadOnly", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Database {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Database", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_DistinctTables_Msg {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_DistinctTables_Msg", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_DistinctTables_Title {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_DistinctTables_Title", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Filter_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Filter_Button_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Filter_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Filter_Button_Tooltip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Folder {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Folder_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder_Button_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Folder_Button_Label_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder_Button_Label_Tooltip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Folder_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder_Button_ToolTip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Link_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Link_Button_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Link_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Link_Button_ToolTip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Live_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Live_Button_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Live_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Live_Button_ToolTip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Not_Checked {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Not_Checked", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Not_Customized {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Not_Customized", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Open_Table {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Open_Table", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Options_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Options_Button_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Options_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Options_Button_Tooltip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Overwrite_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Overwrite_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_OverwriteTabFiles {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_OverwriteTabFiles", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_PromptForStyle {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_PromptForStyle", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_ReadOnly_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_ReadOnly_Button_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_ReadOnly_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_ReadOnly_Button_ToolTip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Schema {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Schema", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_SelectAll_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_SelectAll_Button_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_SelectAll_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_SelectAll_Button_Tooltip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_StatusItem_Customized_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_StatusItem_Customized_Tooltip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_StatusItem_NumberOfTables_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_StatusItem_NumberOfTables_Tooltip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_StatusItem_Selected_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_StatusItem_Selected_Tooltip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Style_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Style_Button_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Style_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Style_Button_Tooltip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_TabFilesAlreadyOpen {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_TabFilesAlreadyOpen", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Table_Checked_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Table_Checked_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Table_Customized_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Table_Customized_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Table_Listed_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Table_Listed_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Tables_Checked_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Tables_Checked_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Tables_Customized_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Tables_Customized_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Tables_Listed_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Tables_Listed_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Title {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Title", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_Top_Panel_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Top_Panel_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_UnSelectAll_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_UnSelectAll_Button_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_View_Automatic {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Automatic", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_View_Browser {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Browser", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_View_CurrentMapper {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_CurrentMapper", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_View_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Label", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_View_Label_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Label_Tooltip", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_View_NewMapper {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_NewMapper", resourceCulture);
            }
        }
        
        internal static string DBMS_OpenMultiple_View_NoView {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_NoView", resourceCulture);
            }
        }
    }
}
