/*
 * Modal dialog controller contract for opening several database tables at once. The dialog lists
 * owners and their tables and builds table definitions. It lets the user filter rows, set options
 * and styles, build aggregation queries and pick folders, then opens each definition with a
 * preferred view. It also resets, lists and creates connections and exposes a window handle.
 */
namespace TeltaTro.MelsaNex.Controllers
{
  using System.Collections.Generic;
  using Data;
  using Dialogs;

  public interface IDBMSOpenMultipleTablesController : IModalDialogController
	{
    void ShowHelp();

    void ResetFilterToDefaults();

    bool FilterTablesDialog();

    string GetDefaultTabFileFolder();

    string GetDefaultSchema();

    IEnumerable<string> GetOwners();

    void ClearLastOwner();

    IEnumerable<DBMSOpenMultipleTablesDialog.ListItem> GetTables(string owner);

    string GetTableKeyColumn(string owner, string table);

    DBMSOpenMultipleTablesDialog.DBMSTableDef GetTableDef(string owner, string table);

    bool ShowRowFilterDialog(DBMSOpenMultipleTablesDialog.DBMSTableDef tableDef);

    bool IsFileOpen(string file);

    bool OpenTable(DBMSOpenMultipleTablesDialog.DBMSTableDef tableDef, int preferredView);

    bool isLastActiveWindowisMapper();

    bool isSelection();

    int GetLastActiveWindowMapper();

    void RunMapBasicCommand(string command);

    string BrowseForFolder(string folder);

    string StylePicker(string style, int GeometryTypes);

    bool TableOptionsDialog(DBMSOpenMultipleTablesDialog.DBMSTableDef tableDef);

    /// <summary>
    /// When a caller omits the aggregation flag, it defaults to true.
    /// </summary>
    bool BuildAggregationQueryDialog(DBMSOpenMultipleTablesDialog.DBMSTableDef tableDef, bool aggregation = true);
    bool IsOracleConnection();

    bool IsSnowflakeConnection();

    string ResetConnection(string ConnectionName);

    IEnumerable<string> GetConnectionList();

    string NewDBMSConnection();

    System.UIntPtr Handle();
	}
}
