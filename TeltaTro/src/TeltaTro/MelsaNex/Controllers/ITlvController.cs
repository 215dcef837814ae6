/*
 * Declares the controller behind a table list view, covering context menus, help, DPI factors and
 * table actions. Table-wide commands are sent as TableListCommandId values to
 * ExecuteTableListCommand.
 */
#region

using System.Windows;
using TeltaTro.MelsaNex.Dialogs;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    public interface ITlvController
    {
        void ShowContextMenus(Point clickPoint);
        void EnableMenuItems();
        void ShowHelp();
        void GetDpiScaleFactors(System.Windows.Media.Visual visual, ref double horizontalFactor, ref double verticalFactor);
        bool ExecuteTableListCommand(TableListCommandId id);
        void RefreshTable(TlvTableDefinition tableDef);
        void TableStructure(TlvTableDefinition tableDef);
        void ModifyTableProperties(TlvTableDefinition tableDef);
        void AddNewLayer();
        int GetNumberOfMappers();
        void SaveSortPreference();
        void SaveGroupPreference();
    }
    /// <summary>
    /// Each member has an explicit value from 2601 to 2617 and none uses 2614, so values stay fixed
    /// if members are reordered or added.
    /// </summary>
    public enum TableListCommandId
    {
        TlvSelectAllFromTable = 2601,
        TlvBrowseTable = 2602,
        TlvOpenNewMap = 2603,
        TlvExportTable = 2604,
        TlvRefreshTable = 2605,
        TlvTableStructure = 2606,
        TlvCreatePoints = 2607,
        TlvUpdateColumn = 2608,
        TlvCloseTable = 2609,
        TlvViewMetaData = 2610,
        TlvAddToLibrary = 2611,
        TlvCompareStructure = 2612,
        TlvRenameTable = 2613,
        TlvSaveCopyAs = 2615,
        TlvCopyPath = 2616,
        TlvOpenInFolder = 2617
    }
}
