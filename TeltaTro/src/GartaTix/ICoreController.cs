using System;
using System.Drawing;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Windows.Controls;
using System.Windows.Media.Imaging;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Interop;
using TeltaTro.MelsaNex.Controls;
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.MelsaNex.Models;
using TeltaTro.MelsaNex.Collections;
using TeltaTro.MelsaNex;

namespace GartaTix
{
    /// <summary>
    /// Interface to expose core functions 
    /// </summary>
    [System.CLSCompliant(false)]
    public interface ICoreController : ICommandController
    {
        /// <summary>
        /// Export dxf options export dialog 
        /// </summary>
        bool ExportOptionsDXF(string alias, UIntPtr ptr, int numFiles);

        /// <summary>
        /// Get-only, so callers share whatever thematic controller the core supplies and cannot
        /// swap it.
        /// </summary>
        IThematicController ThematicRibbonController { get; }

        /// <summary>
        /// Get-only, like ThematicRibbonController. Callers use the gridline controller the core
        /// owns.
        /// </summary>
        IGridlineController GridlineController { get; }

        /// <summary>
        /// Sets windowId, tableAlias, columnAlias and layerId together with extra name/value string
        /// pairs. All of them describe the same script context and are passed in one call.
        /// </summary>
        void SetScriptContext(Int32 windowId, string tableAlias, string columnAlias, int layerId, Dictionary<string, string> values);

        /// <summary>
        /// Renders a style string into a WPF bitmap of the requested width and height. styleType is
        /// an int code that tells how styleString is to be read.
        /// </summary>
        BitmapSource GetStyleSwatch(string styleString, int styleType, int width, int height);
        // returns the windows caption 
        string GetCaption(int windowId);

        /// <summary>
        /// Queries the quit.
        /// </summary>
        bool QueryQuit(bool bInteractive);

        /// <summary>
        /// Quits.
        /// </summary>
        void Quit();

        /// <summary>
        /// Registers the user control.
        /// </summary>
        /// <returns>The user control.</returns>
        /// <param name="winType">Win type.</param>
        int RegisterUserControl(int winType);

        /// <summary>
        /// Creates the control of specified window id
        /// </summary>
        /// <returns>The control.</returns>
        /// <param name="windowId">Window identifier.</param>
        UserControl CreateBrowserControl(Int32 windowId, DockingWindowState state);

        /// <summary>
        /// Creates the layer control.
        /// </summary>
        /// <returns>The layer control.</returns>
        /// <param name="windowId">Window identifier.</param>
        UserControl CreateLayerControl(Int32 windowId);

        /// <summary>
        /// Creates the table list control.
        /// </summary>
        /// <returns>The table list control.</returns>
        /// <param name="windowId">Window identifier.</param>
        UserControl CreateTableListControl(Int32 windowId);

        /// <summary>
        /// Creates the bing geocode control.
        /// </summary>
        /// <returns>The bing geocode control.</returns>
        /// <param name="windowId">Window identifier.</param>
        UserControl CreateBingGeocodeControl(Int32 windowId);

        /// <summary>
        /// Creates the legend designer control.
        /// </summary>
        /// <returns>The legend designer control.</returns>
        /// <param name="windowId">Window identifier.</param>
        UserControl CreateLegendDesignerControl(Int32 windowId);

        /// <summary>
        /// Creates the layout control.
        /// </summary>
        /// <returns>The layout control.</returns>
        /// <param name="windowId">Window identifier.</param>
        UserControl CreateActveLayoutControl(Int32 windowId);

        /// <summary>
        /// Determines whether is prism window the specified windowId.
        /// </summary>
        /// <returns><c>true</c> if is prism window the specified windowId; otherwise, <c>false</c>.</returns>
        /// <param name="windowId">Window identifier.</param>
        bool IsPrismWindow(Int32 windowId);

        /// <summary>
        /// Manages the map basic view. Only one control is allowed at a time. Any control being used will be 
        /// disposed.
        /// </summary>
        /// <param name="windowId">Window identifier.</param>
        /// <param name="mapBasicView">Map basic view.</param>
        void ManageMapBasicView(Int32 windowId, IMapBasicView mapBasicView);

        /// <summary>
        /// Sets the layer controller.
        /// </summary>
        /// <param name="listen">If set to <c>true</c> listen.</param>
        void SetLayerController(bool listen);

        /// <summary>
        /// Notify core that the window becomes the CoreFrontDocumentWindow.
        /// </summary>
        void SetCoreFrontDocumentWindow(int windowId, int winType);

        /// <summary>
        /// Notify core that the active window has changed
        /// </summary>
        void SetCoreActiveWindow(int windowId);

        /// <summary>
        /// Notify core program to save the window size.
        /// </summary>
        void SaveCoreWindowSize(int windowId);

        /// <summary>
        /// Gets the internal context menu collection.
        /// </summary>
        /// <returns>The internal context menu collection.</returns>
        /// <param name="menuId">Menu identifier.</param>
        List<TeltaTro.MelsaNex.ContextMenuStruct> GetInternalContextMenuCollection(int menuId);

        /// <summary>
        /// Gets the layers collection.
        /// </summary>
        /// <returns>The layers list.</returns>
        /// <param name="mapWindowId">Map window identifier.</param>
        ReadOnlyObservableCollection<LayerDefinition> GetLayersCollection(int mapWindowId);

        /// <summary>
        /// Get the current MapBasic program handle
        /// </summary>
        UIntPtr GetCurrentMbProgramHandle();

        /// <summary>
        /// Get the license information.
        /// </summary>
        TeltaTro.MelsaNex.MiLicense GetLicenseInformation();

        /// <summary>
        /// Clears the subscription licensing.
        /// </summary>
        bool ClearSubscriptionLicensing();

        /// <summary>
        /// Initializes the subscription licensing.
        /// </summary>
        bool InitializeSubscriptionLicensing();

        /// <summary>
        /// Gets the list of the running MB applications.
        /// </summary>
        IEnumerable<MBApplication> GetRunningApplications();

        /// <summary>
        /// Determine if an MB application is active
        /// </summary>
        bool IsApplicationActive(string name);

        /// <summary>
        /// Converts the map basic coords to screen coords,
        /// </summary>
        /// <param name="mapid">Map Window ID</param>
        /// <param name="mapx">Original map x</param>
        /// <param name="mapy">Original map y</param>
        /// <param name="screenx">Returned map x</param>
        /// <param name="screeny">Returned map y</param>
        void ConvertMapBasicCoordsToScreen(int mapid, double mapx, double mapy, out double screenx, out double screeny);

        /// <summary>
        /// Get the value for the specified MapBasic variable.
        /// </summary>
        /// <returns>The get map basic variable.</returns>
        /// <param name="handle">Handle.</param>
        /// <param name="name">Name.</param>
        string GetMapBasicVariable(System.UIntPtr handle, string name);

        /// <summary>
        /// The handle has the same UIntPtr form as the program handle returned by
        /// GetCurrentMbProgramHandle.
        /// </summary>
        string GetMbxName(System.UIntPtr handle);

        /// <summary>
        /// Sets the map basic variable.
        /// </summary>
        /// <param name="handle">Handle.</param>
        /// <param name="name">Name.</param>
        /// <param name="value">Value.</param>
        void SetMapBasicVariable(System.UIntPtr handle, string name, string value);

        /// <summary>
        /// Determines whether is valid MB callback the specified methodName, hanlde and numParams.
        /// </summary>
        /// <returns><c>true</c> if is valid MB callback the specified methodName hanlde numParams; otherwise, <c>false</c>.</returns>
        /// <param name="methodName">Method name.</param>
        /// <param name="handle">Handle.</param>
        /// <param name="numParams">Number parameters.</param>
        bool IsValidMbCallback(string methodName, UIntPtr handle, short numParams);

        /// <summary>
        /// Sets the tool button info.
        /// </summary>
        /// <param name="toolId">Tool identifier.</param>
        /// <param name="drawMode">Draw mode.</param>
        /// <param name="cursorId">Cursor identifier.</param>
        /// <param name="bmodifierKey">If set to <c>true</c> bmodifier key.</param>
        /// <param name="cursorLibHandle">Cursor lib handle.</param>
        void SetToolButtonInfo(int toolId, int drawMode, short cursorId, bool bmodifierKey, System.UIntPtr cursorLibHandle);

        /// <summary>
        /// Get selected layers, specified by a list of mapWindowIds and layerIds.
        /// </summary>
        /// <returns><c>True</c>, if it succeeds, <c>False</c> otherwise.</returns>
        /// <param name="mapWindowIds">OUTPUT Map window identifiers.</param>
        /// <param name="layerIds">OUTPUT Layer identifiers.</param>
        bool GetSelectedLayers(IList<int> mapWindowIds, IList<int> layerIds);

        /// <summary>
        /// Given a windowId and (x, y) coordinate in the window, get back information about the mouse location from the WOR.
        /// </summary>
        /// <remarks>
        /// This overload is provided as a special case for mouse moves originating from the WOR, and is provided to support
        /// road editing.
        /// </remarks>
        /// <returns>Information about the mouse location.</returns>
        /// <param name="windowId">Window identifier.</param>
        /// <param name="x">Mouse X coordinate.</param>
        /// <param name="y">Mouse Y coordinate.</param>
        ViewWindowMouseMoveInfo GetViewWindowMouseInfo(Int32 windowId, int x, int y);

        /// <summary>
        /// Gets the layer definition.
        /// </summary>
        /// <returns>The layer definition.</returns>
        /// <param name="mapWindowId">Map window identifier.</param>
        /// <param name="layerId">Layer identifier.</param>
        LayerDefinition GetLayerDefinition(Int32 mapWindowId, Int32 layerId);

        /// <summary>
        /// Gets the type of the layer.
        /// </summary>
        /// <returns>The layer type.</returns>
        /// <param name="mapWindowId">Window identifier.</param>
        /// <param name="layerId">Layer identifier.</param>
        LayerType GetLayerType(Int32 mapWindowId, Int32 layerId);

        /// <summary>
        /// Gets the map definitions.
        /// </summary>
        /// <returns>The map definitions.</returns>
        PropertyCollection<TeltaTro.MelsaNex.Dialogs.MapDefinition> GetMapDefinitions();

        /// <summary>
		/// Names and Style Strings of all TEXT or SYMBOL style types for a raster image
		/// </summary>
		Dictionary<string, int> GetRasterImageStyles(Int32 mapWindowId, Int32 layerId);

		/// <summary>
		/// Label Font Definition from Some Layers
		/// </summary>
		LabelFontDefinition LabelFontDefinitionFromLayers(List<Tuple<Int32, Int32>> mapLayerList);

		/// <summary>
		/// LabelFontDef from Some Layers
		/// </summary>
        LabelFontDefinition LabelFontDefinitionFromLayers(IList<int> mapWindowIds, IList<int> layerIds);

        /// <summary>
        /// LabelFontDef from a Layer
        /// </summary>
        LabelFontDefinition LabelFontDefinitionFromLayer(Int32 mapId, Int32 layerId);

        /// <summary>
        /// Sets the label font definition for selected layers.
        /// </summary>
        /// <param name="labelFontDefinition">Label font definition.</param>
        /// <param name="changedToolNames">Changed tool names.</param>
        void SetLabelFontDefinitionForSelectedLayers(LabelFontDefinition labelFontDefinition, int changedToolNames);

        /// <summary>
        /// Modifies the size of the font size for selected layers.
        /// </summary>
        /// <param name="fontPointSizeDiff">Font point size diff.</param>
        void ModifyFontSizeForSelectedLayers(int fontPointSizeDiff);

        /// <summary>
        /// Gets the tool list for layers.
        /// </summary>
        /// <returns>The tool list for layers.</returns>
        /// <param name="mapWindowIds">Map window identifiers.</param>
		/// <param name="layerIds">Layer identifiers.</param>
        ToolSettingsWrapperList GetToolListForLayers(IList<int> mapWindowIds, IList<int> layerIds);

        /// <summary>
        /// Gets the tool list for layer display proporties.
        /// </summary>
        /// <returns>The tool list for layer display props.</returns>
        /// <param name="mapWindowIds">Map window identifiers.</param>
        /// <param name="layerIds">Layer identifiers.</param>
        ToolSettingsWrapperList GetToolListForLayerDisplayProps(IList<int> mapWindowIds, IList<int> layerIds);

        /// <summary>
        /// Marks the table in use.
        /// </summary>
        bool MarkTableInUse(string tableAlias, bool writeAccess, bool inUse, string token);

        /// <summary>
        /// Determines whether is table in use the specified tableAlias.
        /// </summary>
        /// <returns><c>true</c> if is table in use the specified tableAlias; otherwise, <c>false</c>.</returns>
        bool IsTableInUse(string tableAlias);


        /// <summary>
        /// Notifies the table changed event.
        /// </summary>
        /// <returns><c>true</c>, if table changed event was notifed, <c>false</c> otherwise.</returns>
        /// <param name="alias">Alias.</param>
        bool NotifyTableChanged(string alias);

        /// <summary>
        /// Shows the script preview start.
        /// </summary>
        void LcPreviewStart(ILcPreview lcPreview);

        /// <summary>
        /// Shows the script preview execute.
        /// </summary>
        void LcPreviewExecute();

        /// <summary>
        /// Shows the script preview end.
        /// </summary>
        void LcPreviewEnd();

        /// <summary>
        /// Shows the script preview revert.
        /// </summary>
        void LcPreviewRevert();

        /// <summary>
        /// Sets the size of the font.
        /// </summary>
        /// <param name="tools">Tools.</param>
        /// <param name="fontSize">New font size.</param>
        void SetFontSize(ToolSettingsWrapperList tools, Int32 fontSize);

        /// <summary>
        /// Sets the font family.
        /// </summary>
        /// <param name="tools">Tools.</param>
        /// <param name="fontFamily">Font family.</param>
        void SetFontFamily(ToolSettingsWrapperList tools, System.Windows.Media.FontFamily fontFamily);

        /// <summary>
        /// Sets the color of the font.
        /// </summary>
        /// <param name="tools">Tools.</param>
        /// <param name="fontColor">Font color.</param>
        void SetFontColor(ToolSettingsWrapperList tools, System.Windows.Media.Color fontColor);

        /// <summary>
        /// Sets the color of the font background.
        /// </summary>
        /// <param name="tools">Tools.</param>
        /// <param name="fontColor">Font color.</param>
        void SetFontBackgroundColor(ToolSettingsWrapperList tools, System.Windows.Media.Color fontColor);

        /// <summary>
        /// Factory method for getting an ILabelController instance
        /// </summary>
        ILabelController CreateLabelController();

        /// <summary>
        /// Retrieve a list of the columns available in the specified table using the MapBasic Describe applet.
        /// </summary>
        /// <param name="tableAlias">the name of a table to describe</param>
        /// <param name="columnNames">receives the column names as strings</param>
        void InteropGetAllTableColumns(string tableAlias, List<string> columnNames);

        /// <summary>
        /// Assigns a new parent window. This also will unregister the current parent window (and thus closes it).
        /// </summary>
        /// <returns><c>true</c>, if window was reparented, <c>false</c> otherwise.</returns>
        /// <param name="windowId">Window identifier.</param>
        /// <param name="destHwnd">Parent window handle.</param>
        bool ReparentWindow(int windowId, IntPtr destHwnd);

        /// <summary>
        /// Show the Expression builder
        /// </summary>       
        bool ShowExpressionDialog(ref string expName, string tableName, out int outputAllTypeType);

        /// <summary>
        /// Returns a string showing the current version of the core
        /// </summary>
        /// <returns>a string showing the current version of the core</returns>
        String GetVersionDisplayString();

        /// <summary>
        /// Returns a string showing the title and the version of the core
        /// </summary>
        /// <returns>a string showing the title and the version of the core</returns>
        String GetTitleStringWithVersion();

        /// <summary>
        /// Sets the size of the dbms insert batch.
        /// </summary>
        /// <param name="size">Size.</param>
        void SetDBMSInsertBatchSize(int size);

        /// <summary>
        /// Gets the id of the dragged mapper window or -1 if not a valid id
        /// </summary>
        /// <returns>the id of the dragged mapper window or -1 if not a valid id</returns>
        int GetDraggedMapperWindowId();

        /// <summary>
        /// Determines whether the passed drag object is a supported drop object.
        /// </summary>
        /// <param name="dataObject">Data object int.</param>
        bool IsSupportedDropObject(System.Windows.IDataObject dataObject);


        /// <summary>
        /// Handles drag and drop operation
        /// </summary>
        bool HandleDragDrop(System.Windows.IDataObject dataObject);

        /// <summary>
        /// Determines whether the dragged object comes from a Tlv control
        /// </summary>
        bool IsDraggedFromTlvControl();

        // Workspace load indicator
        bool HaveWorkspaceErrors();

        /// <summary>
        ///  Indicates that the workspace load encountered errors
        /// </summary>
        bool HaveErrors(bool ignoreErrorHandler);

        /// <summary>
        ///  Clears the shared list of errors
        /// </summary>
        void ClearErrors();

        /// <summary>
        ///  Used by components wishing to report errors and warnings
        /// </summary>
        void SetError(short level, short id, string msg0, string msg1);

        /// <summary>
        ///  Retrieved and cleared used after a significant function call
        /// </summary>
        string GetAndClearErrors();

        // Most Recently Used list interaction
        List<KeyValuePair<string, KeyValuePair<string, int>>> GetMruList();

        // Handle a menu selection from the MRU drop-down control
        void HandleMru(int id, short flag);

        /// <summary>
        /// Get the recent mbx list
        /// </summary>
        List<string> GetRecentMbxList();

        // List of builtin function names
        string GetFunctionList();

        // List of register functions
        string GetRegisteredFunctionList();

        // List of defines
        string GetDefinesList();

        // List of generic defines
        string GetGenericDefinesList();

        /// <summary>
        /// Returns one string, like the other Get...List methods above, not a collection. Callers
        /// split it themselves.
        /// </summary>
        string GetTokensList();
        
        /// <summary>
        /// Provide a way to check if the named fcn exists
        /// if it does, then return the arg count and bDefine
        /// </summary>
        bool GetFcnInfo(String fcnName, out TeltaTro.MelsaNex.MBFcnInfo fcnInfo);

        /// <summary>
        /// Get table statistics information for a table.
        /// </summary>
        /// <param name="tableName">the table name for which the statistics information is to be obtained.</param>
        void ShowTableStatisticsDialog(string tableName);

        /// <summary>
        /// Create a Bitmap object of the image to display in preview of a given symbol.
        /// </summary>
        /// <param name="symbolSetName">The symbol set name.</param>
        /// <param name="symbolCode">The code of the original symbol.</param>
        /// <param name="patternInfo">Pattern information.</param>
        /// <param name="angle">The angle of rotation</param>
        /// <param name="size">The size (in points) to draw the image</param>
        /// <param name="color">Color</param>
        /// <returns>Bitmap object to display in preview window</returns>
        System.Drawing.Bitmap GetSymbolPreview(string symbolSetName, Int32 symbolCode,
            SymbolPatternInfo patternInfo, double angle, int size, System.Windows.Media.Color color, int previewSize = 0);

        /// <summary>
        /// Show Symbol Picker and let user pick a custom symbol and add it to the custom symbol set specifed.
        /// </summary>
        bool BrowseAndAddCustomSymbol(string symbolSetName);

        /// <summary>
        /// Gets the list of EFF symbols and character symbols that currently exist.
        /// </summary>
        /// <returns>The EFF and font symbol set list.</returns>
        List<string> GetEFFAndFontSymbolSetList();

        /// <summary>
        /// Gets the type of the symbol set, user defined or built-in
        /// </summary>
        /// <returns>The symbol set type.</returns>
        /// <param name="symbolSetName">Symbol set name.</param>
        int GetSymbolSetType(string symbolSetName);

        /// <summary>
        /// Get a list of Eff symbols in as a list of symbol code and bitmap descriptions
        /// </summary>
        List<KeyValuePair<Int32, KeyValuePair<bool, KeyValuePair<System.Drawing.Bitmap, string>>>> GetEffSymbolsBitmapList(string symbolSetName, Int32 bitmapWidth, Int32 bitmapHeight);

        /// <summary>
        /// Get a list of font symbol code ids.
        /// </summary>
        /// <returns>Font symbol list.</returns>
        /// <param name="symbolSetName">Symbol set name.</param>
        /// <param name="height">Height.</param>
        List<short> GetFontSymbolsCodeList(string symbolSetName, int height);

        /// <summary>
        /// Gets the MRU symbol list.
        /// </summary>
        List<SymbolProperties> GetMRUSymbolList();

        /// <summary>
        /// Updates the MRU symbol list.
        /// </summary>
        void UpdateMRUSymbolList(SymbolProperties prop);

        /// <summary>
        /// Get a list of established MB server connections(tool kits).
        /// </summary>
        IEnumerable<string> GetConnectionList();

        /// <summary>
        /// Get a list of Connection objects
        /// </summary>
        IEnumerable<Connection> GetConnections();

        /// <summary>
        /// Opens a connection to a remote instance of TeltaTro Pro, a DBMS, or a web source.
        /// </summary>
        /// <returns>The connection.</returns>
        /// <param name="toolKit">Tool kit.</param>
        /// <param name="connectionString">Connection string.</param>
        Connection OpenConnection(string toolKit, string connectionString);

        /// <summary>
        /// Returns the connection number associated with the specified connection.
        /// </summary>
        int GetConnectionNumber(System.UIntPtr hConnection);


        /// <summary>
        /// Handles switching the MI menu to operate on the specified connection
        /// </summary>
        /// <param name="connectionName">the name of a connection to switch the MelsaNex menu to</param>
        void HandleConnection(String connectionName);


        /// <summary>
        /// Opens the Close Connection(s) dialog.
        /// </summary>
        void OpenDBMSCloseDlg(string ConnectionName);

        /// <summary>
        /// Closes a specific list of DBMS connections
        /// </summary>
        /// <param name="connectionName">a list of connection names to close</param>
        void CloseDBMSConnection(List<string> connectionName);

        /// <summary>
        /// Opens the add new connection dlg to add a new connection
        /// </summary>
        System.UIntPtr AddNewConection();


        /// <summary>
        /// Returns a list of schema (collection name) strings for all schemas of a given connection
        /// Note: Only supported for "sqlsrv_inproc" connections
        /// </summary>
        /// <param name="hConnection">handle to the connection</param>
        IEnumerable<String> GetConnectionSchemas(System.UIntPtr hConnection);

        /// <summary>
        /// Given a connection handle representing a server connection and a schema Name, retrieves the
        /// list of accessible tables
        /// </summary>
        /// <param name="hConnection">the connection object</param>
        /// <param name="schema">the schema to retrieve the list of tables for</param>
        IEnumerable<TeltaTro.MelsaNex.Dialogs.DBMSOpenMultipleTablesDialog.ListItem> GetConnectionTables(System.UIntPtr hConnection, string schema);

        /// <summary>
        /// Constructs the full table name given a connection, owner and table name
        /// </summary>
        /// <returns>The full table name.</returns>
        /// <param name="owner">Owner.</param>
        /// <param name="table">Table.</param>
        string GetFullTableName(System.UIntPtr hConnectionPtr, string owner, string table);


        /// <summary>
        /// A list of tables that the user has open
        /// </summary>
        /// <returns>The open tables.</returns>
        IEnumerable<String> GetOpenTables();

        /// <summary>
        /// Given a connection, a schema name, and a table retrieve the column informaiton of the metadata
        /// </summary>
        /// <param name="hConnection">the connection object</param>
        /// <param name="schema">the schema that the table resides in</param>
        /// <param name="table">the table to retrieve the list of columns information for</param>
        IEnumerable<TeltaTro.MelsaNex.Dialogs.DBMSOpenMultipleTablesDialog.DBMSColumn> GetConnectionTableCols(System.UIntPtr hConnection, String schema, System.String table, out int rowCount);

        /// <summary>
        /// Retrieves the SRID of the DBMSs geometry column information
        /// </summary>
        /// <param name="hConnection">the connection handle for the database</param>
        /// <param name="schema">the schema for which the table resides within</param>
        /// <param name="table">the table for which the geomCol resides</param>
        /// <param name="geomCol">the geometry column for which the SRID should be returned</param>
        /// <param name="srid">the output geometry SRID for the provided table</param>
        /// <returns>the error generated or null if none</returns>
        string GetConnectionTableSrid(System.UIntPtr hConnection, String schema, System.String table, System.String geomCol, out int srid);


        /// <summary>
        /// Resets any global variable used for caching the current state of the Browser Control closing
        /// </summary>
        void ResetBrowserControllerVariables();


        /// <summary>
        /// Returns a list of tools that are registered with the program
        /// </summary>
        IEnumerable<RegisteredToolInfo> GetRegisteredTools();

        /// <summary>
        /// Determines whether an application is already running using the .mbx file path given
        /// </summary>
        /// <returns><c>true</c> if application is running, <c>false</c> otherwise.</returns>
        /// <param name="mbXfilePath">The .mbx file path.</param>
        bool IsApplicationRunning(string mbXfilePath);

        /// <summary>
        /// Determines whether an application (.mbx) is registered given a file path.
        /// </summary>
        /// <returns><c>true</c> if application is registered, <c>false</c> otherwise.</returns>
        /// <param name="mbXfilePath">The .mbx file path.</param>
        bool IsApplicationRegistered(string mbXfilePath);

        /// <summary>
        /// Registers a tool, returning the id of the tool that has been registered
        /// </summary>
        int RegisterTool(RegisteredToolInfo toolinfo, int mode, bool notify = true);

        /// <summary>
        /// Sets the dialog's center via a given window handle.  This function does not enforce the dialog to be a child window of the given handle
        /// </summary>
        void SetDialogCenteredParent(IntPtr handle);

        // ------------------------------------------------------------------------
        //
        //  Label/Text commands
        //
        // ------------------------------------------------------------------------

        /// <summary>
        /// Sets the text font into selected objects
        /// </summary>
        /// <param name="info"></param>
        /// <param name="winId"></param>
        /// <param name="toolName"></param>
        /// <param name="addToUndoStack"></param>
        void SetLayoutSelectedTextFontStyle(LabelFontDefinition info, int winId, int toolName, bool addToUndoStack = true);

        /// <summary>
        /// Raise the event to indicate that the layout designer's text style has changed
        /// </summary>
        /// <param name="winId">win id</param>
        void RaiseLayoutDesignerTextStyleChanged(int winId);

        /// <summary>
        /// Check if there are any text frames selected
        /// </summary>
        /// <param name="winId">win id</param>
        bool HasSelectedTextStyleFrames(int winId);

        /// <summary>
        /// Gets the text font of the first text frame selected
        /// </summary>
        /// <param name="info">label font definition</param>
        /// <param name="winId">win id</param>
        void GetLayoutSelectedTextFontStyle(LabelFontDefinition info, int winId);


        /// <summary>
        /// Get information about the text Objects currently selected 
        /// </summary>
        /// <param name="layerId">layer id to check (-1 for any)</param>
        /// <param name="isEditable">Is the text editable?</param>
        bool GetSelectedTextObjectsInfo(ref Int32 layerId, ref bool isEditable);


        /// <summary>
        /// Sets the command info.
        /// </summary>
        void SetCmdInfo(int cmdInfoFlag, int id);

        /// <summary>
        /// Sets the command info.
        /// </summary>
        void SetCmdInfo(int cmdInfoFlag, string value);

        /// <summary>
        /// Gets the map id and name of specfied command id
        /// </summary>
        string GetMBHandlerName(int id);


        /// <summary>
        /// Gets the icon handle for a given command id
        /// </summary>
        /// <returns>The icon handle.</returns>
        /// <param name="id">Command identifier</param>
        /// <param name="parentBmp">Parent icon bitmap</param>
        /// <param name="isLarge">if set to <c>true</c> the icon is large image.</param>
        IntPtr GetIconHandle(int id, ref IntPtr parentBmp, bool isLarge);

        /// <summary>
        /// Registers the custom cursor library.
        /// </summary>
        /// <returns>The custom cursor library.</returns>
        /// <param name="fileSpec">File spec.</param>
        /// <param name="id">Identifier.</param>
        System.UIntPtr RegisterCustomCursorLibrary(string fileSpec, ref Int32 id);

        /// <summary>
        /// Save a new workspace
        /// </summary>
        /// <returns><c>true</c>, if new workspace was saved, <c>false</c> otherwise.</returns>
        /// <param name="path">Path.</param>
        bool SaveWorkspaceAs(string path);

        /// <summary>
        /// Determines whether it is Ok to save workspace.
        /// </summary>
        /// <returns><c>true</c> if it is Ok to save workspace; otherwise, <c>false</c>.</returns>
        bool OkToSaveWorkspace();

        /// <summary>
        /// Notify that a Mapper Docing window has stated state changed
        /// </summary>
        void MapperSizeStateChanged(int windowId);

        /// <summary>
        /// Notify that windows cloned
        /// </summary>
        void RaiseWindowCloneCompleted();


        /// <summary>
        /// A query of whether the workspace is loading
        /// </summary>
        bool WorkspaceLoading();

        /// <summary>
        /// Determines if core is running a program
        /// </summary>
        /// <returns>True if core is running a program</returns>
        bool IsProgramRunning();

        /// <summary>
        /// Returns the running program if core is running and program
        /// </summary>
        /// <returns>The running program</returns>
        UIntPtr GetRunningProgram();

        /// <summary>
        /// Sets ShowWorkspaceMessagePrompt
        /// </summary>
        /// <param name="value"></param>
        void SetShowWorkspaceMessagePrompt(bool value);

        /// <summary>
        /// Gets ShowWorkspaceMessagePrompt
        /// </summary>
        bool GetShowWorkspaceMessagePrompt();

        /// <summary>
        /// Triggered when all restore logic has been completed for the grid view ihject it the tab
        /// </summary>
        void FinishSetupDatagridView(int windowId);

        /// <summary>
        /// Adds a feature license override to the license override list if it does not already exist.
        /// </summary>
        bool AddFeatureLicenseOverride(string featureName);

        /// <summary>
        /// Removes a feature license override from the license override list.
        /// </summary>
        void RemoveFeatureLicenseOverride(string featureName);

        /// <summary>
        /// Update the license overrides list
        /// </summary>
        void UpdateLicenseOverrideList(bool bRemove);

        /// <summary>
        /// Gets the internal list of the style provider overrides.
        /// Note: This provides an internal class to get the current
        /// list of the style provider overrides. This is currently only
        /// exposed for unit testing.
        /// </summary>
        /// <returns>The style provider overrides.</returns>
        List<KeyValuePair<string, string>> GetStyleProviderOverrides();

        /// <summary>
        /// Verifies the SQL or where clause syntax
        /// </summary>
        /// <param name="sql">Text to verify.</param>
        /// <param name="sqlType">Type of SQL text to parse for syntax.</param>
        void VerifySqlSyntax(string sql, int sqlType);

        /// <summary>
        /// Evaluates the expression against the table to determine whether the expression is valid.
        /// </summary>
        /// <param name="expr">Expression to be evaluated.</param>
        /// <param name="tableAlias">Alias of referenced table.</param>
        /// <param name="exprType">Evaluation return value. Indicates the type of expression</param>
        /// <remarks>
        /// Notes: the exprType output parameter
        /// xpr type:
        ///   0 numeric
        ///   1 logical
        ///   2 string
        ///   3 date
        ///   4 time
        ///   5 datetime
        ///  11 small int
        ///  12 int
        ///  13 float
        ///  14 decimal
        ///  15 money
        ///  16 char
        ///  17 varchar
        ///  18 logical/boolean
        ///  19 datetime
        ///  20 datetimetz
        ///  21 character varying with unlimited size
        /// </remarks>
        void ValidateTableExpr(string expr, string tableAlias, out int exprType);

        /// <summary>
        /// Check if a given window is dependent on a specific table
        /// </summary>
        /// <param name="windowId">to check dependency</param>
        /// <param name="tableAlias">to check dependency</param>
        /// <param name="layerId">to return the element from the map layer</param>
        /// <returns>return true for success</returns>
        bool IsWindowDependentOnTable(Int32 windowId, string tableAlias, out Int32 layerId);

        /// <summary>
        /// Gets the theme type of a layer.
        /// </summary>
        ThemeType? GetThemeType(Int32 mapWindowId, Int32 layerId);

        /// <summary>
        /// Sets the path of the current workspace.
        /// </summary>
        void SetCurrentWorkspacePath(string path);

        /// <summary>
        /// Gets all supported OGR drivers.
        /// </summary>
        IEnumerable<string> GetAllSupportedOGRDrivers();

        /// <summary>
        /// Gets a metadata option of an OGR driver.
        /// </summary>
        string GetOGRDriverMetadata(string driverName, string option);

        /// <summary>
        /// Gets the join condition between two tables.
        /// </summary>
        bool GetJoinCondition(string alias1, string alias2, ref int column1, ref int col2, ref int joinType, bool showDialog = false);

        /// <summary>
        /// Shows the projection dialog.
        /// </summary>
        bool ShowProjectionDlg();

        /// <summary>
        /// Gets the MapBasic statement to save a window as an image.
        /// </summary>
        string GetSaveImageMB(IntPtr window, int fileType, bool bShowDialog, bool bExportTimeSlider);

        /// <summary>
        /// Exports the time series images.
        /// </summary>
        bool ExportTimeSeriesImages(IntPtr winId, IntPtr mapWinId, string imagePropMB, string filePath, int filetype, int suffix, List<string> outputFiles);

        /// <summary>
        /// Exports the time series images with the given size and resolution.
        /// </summary>
        bool ExportTimeSeriesImages(int winId, string fileName, int suffix, string dirLocation, string format, double width, string widthUnit, double height, string heightUnit, int resolution, bool bExportSlider, List<string> outputFiles);

        /// <summary>
        /// Exports the time series images.
        /// </summary>
        bool ExportTimeSeriesImages(int winId, string fileName, int suffix, string dirLocation, string format, bool bExportSlider, List<string> outputFiles);

        /// <summary>
        /// Gets the default background clause of adornments.
        /// </summary>
        string GetAdornmentDefaultBackgroundClause();

        /// <summary>
        /// Creates a smart text adornment.
        /// </summary>
        void CreateSmartTextAdornment(string smartText, int windowId, int relativePos, bool border, string fontClause);

        /// <summary>
        /// Sets the text of the smart text adornment.
        /// </summary>
        void SetSmartTextAdornmentText(int windowId, string smartText);

        /// <summary>
        /// Sets the position of the smart text adornment.
        /// </summary>
        void SetSmartTextAdornmentPosition(int windowID, int relativePos);

        /// <summary>
        /// Sets the border of the smart text adornment.
        /// </summary>
        void SetSmartTextAdornmentBorder(int windowID, bool border);

        /// <summary>
        /// Sets the font of the smart text adornment.
        /// </summary>
        void SetSmartTextAdornmentFont(int windowID, string fontClause);
    }

    /// <summary>
    /// Thematics interface
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IThematicController
    {
        /// <summary>
        /// Settable by callers, so one component can raise the flag while a batch of theme calls
        /// runs and others can read it.
        /// </summary>
        bool IsUpdating { get; set; }

        /// <summary>
        /// Validity comes back as the bool result. Layer type, theme type, theme-model presence and
        /// the view-layer handle all return through out parameters in one call.
        /// </summary>
        bool IsValidThematicLayer(Int32 mapWindowId, Int32 layerId, out LayerType layerType, out ThemeType themeType, out bool hasValidThemeModel, out System.UIntPtr hViewLayer);

        /// <summary>
        /// isRefetch defaults to false. Pass true when the caller wants the model fetched again
        /// rather than reused.
        /// </summary>
        ThemeModelBase GetThemeModel(Int32 mapWindowId, Int32 layerId, bool isRefetch = false);

        /// <summary>
        /// Nullable return, so a layer can report no theme type at all. Check HasValue before use.
        /// </summary>
        ThemeType? GetThemeType(Int32 mapWindowId, Int32 layerId);

        /// <summary>
        /// setField and echoMapBasic are separate switches. One controls whether the field is set,
        /// the other whether the command is echoed.
        /// </summary>
        bool ThemeExecuteMapBasicCommand(Int32 mapWindowId, Int32 layerId, bool setField, bool echoMapBasic);

        void ThemeSetMultiVarThemeScaleInfo(Int32 mapWindowId, Int32 layerId);

        /// <summary>
        /// Method and vary-by are passed together, so a graduation change sets both at once.
        /// </summary>
        bool ThemeSetGraduationMethod(Int32 mapWindowId, Int32 layerId, GraduatedMethod method, GraduatedMethodVaryBy methodVaryBy);

        /// <summary>
        /// The colour list and the style attributes are applied in one call to the range theme of
        /// the layer.
        /// </summary>
        bool ThemeRangeSetColors(Int32 mapWindowId, Int32 layerId, List<System.Windows.Media.Color> colors, StyleAttributes styleAttributes);

        bool ThemeRangeSetQuantileExpression(Int32 mapWindowId, Int32 layerId, String quantileExpr);

        /// <summary>
        /// expName is by ref. It carries the current expression in and the chosen one back out.
        /// </summary>
        bool ThemeShowExpressionDialog(Int32 mapWindowId, Int32 layerId, ref string expName);

        /// <summary>
        /// expName is by ref, as in ThemeShowExpressionDialog.
        /// </summary>
        bool ThemeShowJoinDialog(Int32 mapWindowId, Int32 layerId, ref string expName);

        /// <summary>
        /// numExprs defaults to 1 for single-expression themes. Multi-expression themes pass their
        /// count.
        /// </summary>
        bool ThemeSetField(Int32 mapWindowId, Int32 layerId, String expr, Int32 numExprs = 1);

        /// <summary>
        /// expression is by ref, so the call can return an expression alongside the field list.
        /// </summary>
        IEnumerable<String> ThemeGetFields(Int32 mapWindowId, Int32 layerId, ref string expression);

        bool ThemeRescanData(Int32 mapWindowId, Int32 layerId);

        bool ThemeShowStylesDialog(Int32 mapWindowId, Int32 layerId);

        bool ThemeCanStoreDefaultTheme(Int32 mapWindowId, Int32 layerId);

        void ThemeShowSaveAsTemplateDialog(Int32 mapWindowId, Int32 layerId);

        bool ThemeSaveDefaultTheme(Int32 mapWindowId, Int32 layerId, bool saveDefaultTheme);

        bool ThemeHasDefaultTheme(Int32 mapWindowId, Int32 layerId);

        /// <summary>
        /// The distribution method is set on its own, separately from the number of ranges and the
        /// rounding.
        /// </summary>
        bool ThemeRangeSetDistributionMethod(Int32 mapWindowId, Int32 layerId, RangeDistributionMethod method);

        /// <summary>
        /// currentIndex is an index into the returned sequence that marks the rounding already in
        /// use.
        /// </summary>
        IEnumerable<String> ThemeRangeGetRangeRoundByItems(Int32 mapWindowId, Int32 layerId, out Int32 currentIndex);

        /// <summary>
        /// roundBy is passed as a string, one of the items returned by
        /// ThemeRangeGetRangeRoundByItems.
        /// </summary>
        bool ThemeRangeSetRangeRoundBy(Int32 mapWindowId, Int32 layerId, String roundBy);

        /// <summary>
        /// The range count is an Int32 set on its own call.
        /// </summary>
        bool ThemeRangeSetNumberofRanges(Int32 mapWindowId, Int32 layerId, Int32 ranges);

        /// <summary>
        /// isPositiveSymbol chooses between the positive and the negative symbol. sizeInPixels sets
        /// the size of the image.
        /// </summary>
        BitmapSource ThemeGraduatedSymbolGetSymbolAsImage(Int32 mapWindowId, Int32 layerId, Int32 sizeInPixels, bool isPositiveSymbol);

        bool ThemeGraduatedSymbolGetShowNegativeValues(Int32 mapWindowId, Int32 layerId);

        bool ThemeGraduatedSymbolSetShowNegativeValues(Int32 mapWindowId, Int32 layerId, bool isShowNegativeValues);

        bool ThemeGraduatedSymbolSetPositiveSymbolValues(Int32 mapWindowId, Int32 layerId);

        bool ThemeGraduatedSymbolSetNegativeSymbolValues(Int32 mapWindowId, Int32 layerId);

        /// <summary>
        /// Takes no window or layer, so the size list does not depend on a particular theme.
        /// Entries are UInt16.
        /// </summary>
        List<UInt16> ThemeGraduatedSymbolGetSymbolSizeList();

        /// <summary>
        /// Returns the value at max size and, through selectedSize, an Int16 size. These are the
        /// same pair that ThemeGraduatedSymbolSetSizeandValueAtMaxSize takes.
        /// </summary>
        Double ThemeGraduatedSymbolGetSizeandValueAtMaxSize(Int32 mapWindowId, Int32 layerId, out Int16 selectedSize);

        /// <summary>
        /// symbolSize is Int16, matching the out size from the getter, so a read-then-write round
        /// trip needs no conversion.
        /// </summary>
        bool ThemeGraduatedSymbolSetSizeandValueAtMaxSize(Int32 mapWindowId, Int32 layerId, Int16 symbolSize, double valueAtMaxSize);

        /// <summary>
        /// symbolStyle is by ref and receives the style. bNegativeSymbol picks which of the two
        /// styles is read.
        /// </summary>
        void ThemeGraduatedSymbolGetSymbolStyle(Int32 mapWindowId, Int32 layerId, bool bNegativeSymbol, ref String symbolStyle);

        /// <summary>
        /// bNegativeSymbol picks which style is written, as in the getter.
        /// </summary>
        bool ThemeGraduatedSymbolSetSymbolStyle(Int32 mapWindowId, Int32 layerId, bool bNegativeSymbol, String symbolStyle);

        /// <summary>
        /// isHalfPie is an Int16 rather than a bool.
        /// </summary>
        bool ThemePieSetHalfPie(Int32 mapWindowId, Int32 layerId, Int16 isHalfPie);

        bool ThemePieSetStartAngle(Int32 mapWindowId, Int32 layerId, Int16 startAngle);

        /// <summary>
        /// maxSize and valueAtMaxSize are set together with unit, an Int16 unit code.
        /// </summary>
        bool ThemePieSetMaxSize(Int32 mapWindowId, Int32 layerId, Double maxSize, Double valueAtMaxSize, Int16 unit);

        bool ThemePieSetOrientation(Int32 mapWindowId, Int32 layerId, ThemeObjOrientation orientation);

        /// <summary>
        /// unit comes back as an int here, while the setter takes Int16. A round trip needs a cast.
        /// </summary>
        bool ThemePieGetDimensions(Int32 mapWindowId, Int32 layerId, out int unit, out Double maxSize);

        /// <summary>
        /// Returns void, so clockWise comes only through the out parameter and no success flag is
        /// reported.
        /// </summary>
        void ThemePieGetClockwise(Int32 mapWindowId, Int32 layerId, out bool clockWise);

        bool ThemePieSetClockwise(Int32 mapWindowId, Int32 layerId, bool clockWise);

        bool ThemePieSetBorderPen(Int32 mapWindowId, Int32 layerId, String borderPen);

        /// <summary>
        /// borderPen is by ref and receives the pen clause. Unlike the setter, this call returns no
        /// success flag.
        /// </summary>
        void ThemePieGetBorderPen(Int32 mapWindowId, Int32 layerId, ref String borderPen);

        /// <summary>
        /// exprIndex selects which theme expression receives brushClause.
        /// </summary>
        bool ThemePieSetExprBrush(Int32 mapWindowId, Int32 layerId, Int32 exprIndex, String brushClause);

        /// <summary>
        /// brushClause is by ref and receives the brush for the expression at exprIndex.
        /// </summary>
        void ThemePieGetExprBrush(Int32 mapWindowId, Int32 layerId, Int32 exprIndex, ref String brushClause);

        /// <summary>
        /// Takes no window or layer, so these defaults apply to bar themes in general.
        /// </summary>
        void ThemeBarGetDefaultHeightRange(out double minHeight, out double maxHeight);

        /// <summary>
        /// Takes no window or layer, like ThemeBarGetDefaultHeightRange.
        /// </summary>
        void ThemeBarGetDefaultWidthRange(out double minWidth, out double maxWidth);

        /// <summary>
        /// bStacked is set in the same call as method and vary-by.
        /// </summary>
        bool ThemeBarSetChartTypeAndMethod(Int32 mapWindowId, Int32 layerId, GraduatedMethod method, GraduatedMethodVaryBy methodVaryBy, bool bStacked);

        /// <summary>
        /// Height, width, the value they apply at, and an Int16 unit code are all set in one call.
        /// </summary>
        bool ThemeBarSetSize(Int32 mapWindowId, Int32 layerId, double height, double width, double atValue, Int16 unit);

        bool ThemeBarSetOrientation(Int32 mapWindowId, Int32 layerId, ThemeObjOrientation orientation);

        /// <summary>
        /// unit is Int32 here, while ThemeBarSetSize takes Int16.
        /// </summary>
        bool ThemeBarGetDimensions(Int32 mapWindowId, Int32 layerId, out Int32 unit, out Double width, out Double height);

        /// <summary>
        /// The max, min and value-at-max defaults come back through out parameters. The bool
        /// reports success.
        /// </summary>
        bool ThemeGetDefaultValueAtMaxSize(Int32 mapWindowId, Int32 layerId, out Double dMax, out Double dMin, out Double valueAtMax);

        bool ThemeBarSetBorderPen(Int32 mapWindowId, Int32 layerId, String borderPen);

        /// <summary>
        /// borderPen is by ref and receives the clause, as in ThemePieGetBorderPen.
        /// </summary>
        void ThemeBarGetBorderPen(Int32 mapWindowId, Int32 layerId, ref String borderPen);

        bool ThemeBarSetFrameBrush(Int32 mapWindowId, Int32 layerId, String brushClause);

        /// <summary>
        /// brushClause is by ref and receives the frame brush.
        /// </summary>
        void ThemeBarGetFrameBrush(Int32 mapWindowId, Int32 layerId, ref String brushClause);

        bool ThemeBarSetExprBrush(Int32 mapWindowId, Int32 layerId, Int32 exprIndex, String brushClause);

        /// <summary>
        /// exprIndex selects the expression whose brush is returned through brushClause.
        /// </summary>
        void ThemeBarGetExprBrush(Int32 mapWindowId, Int32 layerId, Int32 exprIndex, ref String brushClause);

        bool ThemeDotdensitySetColor(Int32 mapWindowId, Int32 layerId, System.Windows.Media.Color color);

        /// <summary>
        /// Here size is an Int32 and the value is given as units per dot.
        /// </summary>
        bool ThemeDotDensitySetSizeAndValueAtMaxSize(Int32 mapWindowId, Int32 layerId, Int32 size, Double unitsPerDot);

        /// <summary>
        /// isSquare selects between the two dot shapes.
        /// </summary>
        bool ThemeDotDensitySetChartTypeMethod(Int32 mapWindowId, Int32 layerId, bool isSquare);

        /// <summary>
        /// Same form as ThemeRangeSetColors, but for individual-value themes. Note that this group
        /// names the window parameter mapId.
        /// </summary>
        bool ThemeIndividualValueSetColors(Int32 mapId, Int32 layerId, List<System.Windows.Media.Color> colors, StyleAttributes styleAttributes);

        /// <summary>
        /// applyAttr is an int code. ThemeValueGetApplyAttribute returns the same code through its
        /// out parameter.
        /// </summary>
        bool ThemeValueSetApplyAttribute(Int32 mapId, Int32 layerId, Int32 applyAttr);

        void ThemeValueGetApplyAttribute(Int32 mapId, Int32 layerId, out int applyAttr);

        /// <summary>
        /// replaceStyle selects whether the layer style is replaced.
        /// </summary>
        bool ThemeValueSetReplaceLayerStyle(Int32 mapId, Int32 layerId, bool replaceStyle);
    }

    /// <summary>
    /// Modes for registring tools
    /// </summary>
    public enum RegToolMode
    {
        /// <summary>
        /// register a new tool
        /// </summary>
        Register,
        /// <summary>
        /// edit an existing registered tool
        /// </summary>
        Edit,
        /// <summary>
        /// unregister a tool
        /// </summary>
        Unregister
    }
}
