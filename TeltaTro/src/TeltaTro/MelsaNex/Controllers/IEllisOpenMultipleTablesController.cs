/*
 * Modal dialog controller contract for opening several listed tables: it supplies entries, opens a
 * definition with a preferred view, and offers style, coordinate system, folder and file pickers
 * plus filename checks.
 */
namespace TeltaTro.MelsaNex.Controllers
{
  using System.Collections.Generic;
  using Dialogs;

  public interface IEllisOpenMultipleTablesController : IModalDialogController
	{
    string GetDefaultTabFileFolder();

    IEnumerable<EllisTableListItem> GetTables();

    bool IsFileOpen(string file);

    bool OpenTable(EllisTableDef tableDef, int preferredView);

    string StylePicker(string style, int geometryTypes);

    string CoordSysPicker(string csys);

    bool TableOptionsDialog(IEnumerable<EllisTableDef> tableDef);

    string BrowseForFolder(string folder);

    string BrowseForTabFilePath(string filepath);

    bool ValidateTabFilename(string filename);
  }
}
