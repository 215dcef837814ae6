using TeltaTro.MelsaNex.Dialogs;
using System.Collections.Generic;

namespace TeltaTro.MelsaNex.Controllers
{
    /// <summary>
    /// Opens an instance of the GeoPackageOpenMultipleTablesDialog.
    /// Here a user can set options per table for opening GeoPackage tables.
    /// </summary>
    public interface IGPKGOpenMultipleTablesController : IModalDialogController
	{
		/// <summary>
		/// Shows the main dialog help.
		/// </summary>
		void ShowHelp();

		/// <summary>
		/// Shows the options window help.
		/// </summary>
		void ShowOptionsHelp();

		/// <summary>
		/// Get the default folder to save the new workspace tab file to.
		/// </summary>
		string GetDefaultTabFileFolder();

		/// <summary>
		/// Returns a collection of GeoPackageOpenMultipleTablesDialog.ListItems which represent a GeoPackage layers watable to open.
		/// Each item of the list consists of a GPKG layer name and a GeoPackageTableDef item which contains a view of UI properties
		/// related to each watable.
		/// </summary>
		IEnumerable<GeoPackageOpenMultipleTablesDialog.ListItem> GetTables();

		/// <summary>
		/// Returns whether the given file is open.
		/// </summary>
		bool IsFileOpen(string file);

		/// <summary>
		/// Opens a table.
		/// </summary>
		/// <param name="tableDef"></param>
		/// <param name="preferredView">See WorkspaceTableLoader LayerOptions</param>
		bool OpenTable(GeoPackageOpenMultipleTablesDialog.GeoPackageTableDef tableDef, int preferredView);

		/// <summary>
		/// Brings up the style picker dialog.
		/// </summary>
		string StylePicker(string style, int geometryTypes);

		/// <summary>
		/// Brings up the options dialog.
		/// </summary>
		bool TableOptionsDialog(GeoPackageOpenMultipleTablesDialog.GeoPackageTableDef tableDef);

		/// <summary>
		/// Brings up a browse for folder dialog.
		/// </summary>
		string BrowseForFolder(string folder);

		/// <summary>
		/// Brings up a browse for TAB file dialog.
		/// </summary>
		string BrowseForTabFilePath(string filepath);

		/// <summary>
		/// Does the entered TAB file name have a valid format
		/// </summary>
		bool ValidateTabFilename(string filename);
	}
}
