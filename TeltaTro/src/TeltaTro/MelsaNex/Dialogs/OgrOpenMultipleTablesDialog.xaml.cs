/*
 * Lists the tables the controller exposes, lets the user pick and customize them, then opens each
 * picked table through the controller with a derived .tab file path. Per-table customizations
 * (style, options, coordinate system) are kept in a dictionary keyed by table name, and list items
 * are flagged IsPicked/IsCustomized so the count labels and the OK checks can read them. Static
 * properties and fields hold the option checkboxes, the target folder, and the window bounds, so
 * these carry over to the next dialog instance in the same process. btnOk_Click validates the
 * selection and stores those choices; OpenSelectedTables then does the actual opening.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Dialogs
{
    public partial class OgrOpenMultipleTablesDialog : Base.WpfModalDialog
    {
        /// <summary>
        /// Maps between view flag values and positions in the CmbView combo box, so the order of
        /// the combo entries must match these switch arms.
        /// </summary>
        internal class View
        {
            private const int _noView     = 0;
            private const int _openBrowser= 1;
            private const int _openMapper = 2;
            private const int _addToMapper= 16;
            private const int _autoLoadBestFit = 32;
            private const int _noOpen = -1;

            /// <summary>
            /// Returns the combo index for a view flag. For example, _addToMapper (16) gives 2. An
            /// unlisted value gives -1, which leaves the combo box with no selection.
            /// </summary>
            public static int ToIndex(int view)
            {
                return view switch {
                    _openBrowser => 1,
                    _addToMapper => 2,
                    _openMapper => 3,
                    _noView => 4,
                    _autoLoadBestFit => 0,
                    _noOpen => 5,
                    _ => -1
                };
            }

            /// <summary>
            /// Inverse of ToIndex, so index 2 gives back _addToMapper (16). Any index outside 0–5,
            /// including -1 for no selection, falls back to _autoLoadBestFit.
            /// </summary>
            public static int FromIndex(int index)
            {
                return index switch {
                    0 => _autoLoadBestFit,
                    1 => _openBrowser,
                    2 => _addToMapper,
                    3 => _openMapper,
                    4 => _noView,
                    5 => _noOpen,
                    _ => _autoLoadBestFit
                };
            }
        }

        /// <summary>
        /// Geometry codes compared against EllisTableListItem.GeometryTypes when choosing which
        /// style picker to open.
        /// </summary>
        private const int _mixedGeometry   = 3;
        private const int _textGeometry    = 4;
        private const int _unknownGeometry = 99;

        /* To restore connection screen size and position... */
        private static bool   _maximized;
        /// <summary>
        /// Last window bounds, written in window_Closing. A Top of -1 means no dialog has closed
        /// yet, and Init then keeps the default startup location.
        /// </summary>
        private static double _t = -1;
        private static double _l = -1;
        private static double _w = -1;
        private static double _h = -1;
        /// <summary>
        /// These static option values seed the checkboxes in Init and are written back only when OK
        /// is accepted, so a cancelled dialog leaves them unchanged.
        /// </summary>
        public static bool ReadOnly { get; set; }
        public static bool Cache { get; set; } = true;
        public static string TabFileFolder { get; set; }
        public static string LastDefaultTabFileFolder { get; set; }
        public static bool SaveAsMITAB { get; set; }
        public string FolderName { get; set; }
        public int PreferredView { get; set; }
        /// <summary>
        /// Customized definitions keyed by TableName; list items with the same table name would
        /// share one entry. OpenSelectedTables uses an entry here in place of building a fresh
        /// definition.
        /// </summary>
        private readonly Dictionary<string, OgrTableDef> _customizedTables = new();

        /// <summary>
        /// Re-entry guard for HandleCheckboxStateChange while it sets IsPicked on every selected
        /// row.
        /// </summary>
        private bool _checkboxHandlerFirstPass = true;

        private readonly IEllisOpenMultipleTablesController _controller;

        public OgrOpenMultipleTablesDialog(IEllisOpenMultipleTablesController controller, int preferredView)
             : base(controller)
        {
            _controller = controller;
            InitializeComponent();
            Init(preferredView, false);
        }

        /// <summary>
        /// Seeds the controls from the static state, picks the target folder, refreshes the labels
        /// and button states, and restores the saved bounds unless resetConnectionFlag is set.
        /// </summary>
        private void Init(int preferredView, bool resetConnectionFlag)
        {
            PreferredView = preferredView;
            UpdateTableListView();
            CbReadOnly.IsChecked  = ReadOnly;
            CbCache.IsChecked     = Cache;
            CbSaveAs.IsChecked    = SaveAsMITAB;
            var folderChanged     = false;
            var fileFolderChanged = false;

            // The controller's default folder differs from the one remembered last time.
            if (!string.IsNullOrEmpty(LastDefaultTabFileFolder) && !LastDefaultTabFileFolder.Equals(_controller.GetDefaultTabFileFolder()))
            {
                folderChanged = true;
            }

            // The current folder is still the old default, meaning the user had not moved away
            // from it.
            if (!string.IsNullOrEmpty(TabFileFolder) && TabFileFolder.Equals(LastDefaultTabFileFolder))
            {
                fileFolderChanged = true;
            }

            // Follow the default when no folder is set, or when the default moved and the user was
            // still on the old one. A folder the user chose elsewhere is kept.
            if (string.IsNullOrEmpty(TabFileFolder) || (folderChanged && fileFolderChanged))
            {
                LastDefaultTabFileFolder = _controller.GetDefaultTabFileFolder();
                TabFileFolder            = LastDefaultTabFileFolder;
            }
            FolderName = TabFileFolder;
            SetFolderStatus();
            // Called with null args only to set the initial enabled state of the
            // selection-dependent buttons and the select-all label.
            lvTables_SelectionChanged(this, null);
            Customize_Changed();
            Check_Changed();
            CmbView.SelectedIndex = View.ToIndex(PreferredView);
            // Convert.ToInt32 rounds the stored double, so only the -1 sentinel skips the restore.
            if ((Convert.ToInt32(_t) == -1) || resetConnectionFlag)
            {
                return;
            }
            Top                   = _t;
            Left                  = _l;
            Width                 = _w;
            Height                = _h;
            WindowStartupLocation = WindowStartupLocation.Manual;
        }

        private void UpdateTableListView()
        {
            // Items are grouped by their DriverName property through the default collection view,
            // so the list shows one group per driver.
            LvTables.ItemsSource = _controller.GetTables();
            if (CollectionViewSource.GetDefaultView(LvTables.ItemsSource) is CollectionView collectionView)
            {
                var GroupByDriverName = new PropertyGroupDescription("DriverName");
                collectionView.GroupDescriptions.Add(GroupByDriverName);
            }
            TbTablesCount.Text = string.Format(LvTables.Items.Count == 1
                                                       ? landetia.Properties.Resources.DBMS_OpenMultiple_Table_Listed_Label
                                                       : landetia.Properties.Resources.DBMS_OpenMultiple_Tables_Listed_Label, LvTables.Items.Count);
        }

        /// <summary>
        /// With no message, shows the formatted folder line; otherwise shows the message as is,
        /// which OpenSelectedTables uses for per-table progress.
        /// </summary>
        private void SetFolderStatus(string msg = null)
        {
            if (string.IsNullOrEmpty(msg))
            {
                string sFormatTxt = landetia.Properties.Resources.DBMS_OpenMultiple_Folder;
                TbFolder.Text = string.Format(sFormatTxt, FolderName);
                TbFolder.UpdateLayout();
                return;
            }
            TbFolder.Text = msg;
        }

        private int CheckedCount()
        {
            return (from EllisTableListItem item in LvTables.Items where item.IsPicked select item).Count();
        }

        private int CustomizedCount()
        {
            return (from EllisTableListItem item in LvTables.Items where item.IsCustomized select item).Count();
        }

        /// <summary>
        /// Checks run in this order: nothing picked, any target file already open, customized but
        /// unpicked tables, then files to overwrite. Each failed or cancelled check returns focus
        /// to the list and leaves the dialog open.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            var anyChecked = false;
            var overwriteFiles = "";
            var customizedTables = "";
            var alreadyOpenFiles = "";
            var driverName = "";
            var overwriteCount = 0;

            foreach (EllisTableListItem item in LvTables.Items)
            {
                if (item.IsPicked)
                {
                    anyChecked = true;
                }

                if (item.IsPicked && !item.IsCustomized)
                {
                    // Target name: table name with leading and trailing slashes trimmed and inner
                    // slashes turned into underscores, so "/a/b/" becomes a_b.tab in FolderName.
                    var fileName         = Path.Combine(FolderName, item.TableName.Trim('/').Replace('/', '_') + ".tab");
                    if (File.Exists(fileName))
                    {
                        overwriteCount++;
                        // Only the first 25 existing files are listed; the 26th adds "..." and
                        // later ones only raise the count. With 30 files the message shows 25
                        // names, "..." and the count 30.
                        if (overwriteCount < 26)
                        {
                            overwriteFiles += fileName + "\n";
                        }
                        else if (overwriteCount == 26)
                        {
                            overwriteFiles += "...\n";
                        }
                        // The already-open check only runs for target files that exist and for
                        // picked, uncustomized items.
                        if (_controller.IsFileOpen(fileName))
                        {
                            alreadyOpenFiles += fileName + "\n";
                        }
                    }
                }
                // Collects customized tables the user then unchecked, because their customization
                // would not be applied.
                if (item.IsCustomized && !item.IsPicked)
                {
                    if (!string.IsNullOrEmpty(customizedTables))
                    {
                        customizedTables += ", ";
                    }
                    customizedTables += item.TableName;
                }

                // Overwritten on every pass, so after the loop it holds the driver of the last
                // listed item, picked or not.
                driverName = (item as OGRTableListItem)?.DriverName;
            }

            if (!anyChecked)
            {
                LvTables.Focus();
                return;
            }

            if (!string.IsNullOrEmpty(alreadyOpenFiles))
            {
                MessageBox.Show(string.Format(landetia.Properties.Resources.DBMS_OpenMultiple_TabFilesAlreadyOpen, alreadyOpenFiles), 
                                landetia.Properties.Resources.DBMS_OpenMultiple_AlreadyOpen_Label, 
                                MessageBoxButton.OK, 
                                MessageBoxImage.Warning);
                LvTables.Focus();
                return;
            }

            if (!string.IsNullOrEmpty(customizedTables) && (MessageBox.Show(string.Format(landetia.Properties.Resources.DBMS_OpenMultiple_Customized_Label, customizedTables), landetia.Properties.Resources.DBMS_OpenMultiple_Customized_Msg, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel))
            {
                LvTables.Focus();
                return;
            }

            if (overwriteCount > 0 && (MessageBox.Show(string.Format(landetia.Properties.Resources.DBMS_OpenMultiple_Overwrite_Label, overwriteCount, overwriteFiles), 
                                                       landetia.Properties.Resources.DBMS_OpenMultiple_OverwriteTabFiles, 
                                                       MessageBoxButton.OKCancel, 
                                                       MessageBoxImage.Warning) == MessageBoxResult.Cancel))
            {
                LvTables.Focus();
                return;
            }
            // Stored only after every check passed; setting DialogResult closes the modal dialog
            // with a true result.
            TabFileFolder = FolderName;
            ReadOnly      = CbReadOnly.IsChecked ?? default;
            PreferredView = View.FromIndex(CmbView.SelectedIndex);
            Cache         = CbCache.IsChecked ?? default;
            SaveAsMITAB   = CbSaveAs.IsChecked ?? default;
            DialogResult  = true;
            // Logs a usage event tagged with the driver name found in the loop above.
            MiSense.UsageLogger.LogGenericEvent("VECTOR_FILE(OGR)_OPEN_MULTIPLE_DLG", new Dictionary<string, string>() { { "TYPE", "OGR" }, { "Driver", driverName.ToString() } });
        }

        /// <summary>
        /// Opens each picked table under a wait cursor, showing its .tab path in the status line.
        /// Returns true if the controller reported at least one successful open.
        /// </summary>
        public bool OpenSelectedTables()
        {
            var anyOpened = false;
            using (new WaitCursor())
            {
                foreach (OGRTableListItem item in LvTables.Items)
                {
                    if (!item.IsPicked) continue;
                    OgrTableDef tableDef;
                    string openingMsg;

                    // A customized definition keeps its own option values; only options it left
                    // unset (null) take the current checkbox state.
                    if (_customizedTables.ContainsKey(item.TableName))
                    {
                        tableDef             = _customizedTables[item.TableName];
                        if (!tableDef.ReadOnly.HasValue)
                            tableDef.ReadOnly = CbReadOnly.IsChecked;
                        if (!tableDef.Cache.HasValue)
                            tableDef.Cache    = CbCache.IsChecked;
                        if (!tableDef.SaveCopyAsTeltaTroTable.HasValue)
                            tableDef.SaveCopyAsTeltaTroTable = CbSaveAs.IsChecked;
                    }
                    else
                    {
                        // An uncustomized table gets a definition built from the list item and the
                        // current checkboxes, using the same .tab naming as btnOk_Click.
                        tableDef = new OgrTableDef(item.DatasetPath) {
                            ReadOnly                 = CbReadOnly.IsChecked,
                            Cache                    = CbCache.IsChecked,
                            SaveCopyAsTeltaTroTable   = CbSaveAs.IsChecked,
                            TabFile                  = Path.Combine(FolderName, item.TableName.Trim('/').Replace('/', '_') + ".tab"),
                            TableName                = item.TableName,
                            TableCsys                = item.TableCsys,
                            DriverName               = item.DriverName,
                            DriverOpenOptions        = item.DriverOpenOptions,
                            WebTable                 = item.WebTable
                        };
                    }
                    openingMsg = string.Format(landetia.Properties.Resources.DBMS_OpenMultiple_Open_Table, tableDef.TabFile);
                    SetFolderStatus(openingMsg);
                    if (_controller.OpenTable(tableDef, PreferredView))
                    {
                        anyOpened = true;
                    }
                    // A multi-row selection is cleared during the loop.
                    if (LvTables.SelectedItems.Count > 1)
                    {
                        LvTables.UnselectAll();
                    }
                    // Unpicked after each attempt whether or not the open succeeded.
                    item.IsPicked = false;
                }

                // Restores the folder line once all tables have been tried.
                SetFolderStatus();
            }
            return anyOpened;
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            _controller.ShowDialogHelp();
        }

        private void lvTables_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            buttonOptions_Click(sender, e);
        }

        private void TableFolder_Click(object sender, RoutedEventArgs e)
        {
            FolderName = _controller.BrowseForFolder(FolderName);
            SetFolderStatus();
        }

        /// <summary>
        /// The Style, Options and Coordinate System buttons need a selection. The select-all label
        /// switches to unselect-all when every row is selected.
        /// </summary>
        private void lvTables_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectionCount = LvTables.SelectedItems.Count;
            ButtonStyle.IsEnabled = selectionCount != 0;
            ButtonOptions.IsEnabled = selectionCount != 0;
            ButtonCoordSys.IsEnabled = selectionCount != 0;
            LabelSelectAll.Content  = selectionCount == LvTables.Items.Count ? landetia.Properties.Resources.DBMS_OpenMultiple_UnSelectAll_Button_Label
                                                                                : landetia.Properties.Resources.DBMS_OpenMultiple_SelectAll_Button_Label;
        }

        /// <summary>
        /// Refreshes the picked count. OK is enabled only when at least one table is picked.
        /// </summary>
        private void Check_Changed()
        {
            var nSelected = CheckedCount();
            var tableStr = landetia.Properties.Resources.DBMS_OpenMultiple_Tables_Checked_Label;
            if (nSelected == 1)
            {
                tableStr = landetia.Properties.Resources.DBMS_OpenMultiple_Table_Checked_Label;
            }

            TbTablesSelected.Text = string.Format(tableStr, nSelected);
            BtnOk.IsEnabled       = nSelected > 0;

            // True when any customized table is unpicked. The customized count is then shown in
            // red, matching the warning in btnOk_Click.
            var orphanedCustomization = false;

            foreach (var unused in from EllisTableListItem item in LvTables.Items where item.IsCustomized && !item.IsPicked select item)
            {
                orphanedCustomization = true;
            }

            TbTablesCustomized.Foreground = orphanedCustomization switch {
                true => System.Windows.Media.Brushes.Red,
                false => System.Windows.Media.Brushes.Black
            };
        }

        /// <summary>
        /// Refreshes the customized-count label, using the singular text for exactly one table.
        /// </summary>
        private void Customize_Changed()
        {
            var nSelected = CustomizedCount();
            var tableStr = landetia.Properties.Resources.DBMS_OpenMultiple_Tables_Customized_Label;
            if (nSelected == 1)
            {
                tableStr = landetia.Properties.Resources.DBMS_OpenMultiple_Table_Customized_Label;
            }
            TbTablesCustomized.Text = string.Format(tableStr, nSelected);
        }

        /// <summary>
        /// Splits the selection into text and non-text tables, opens a style picker for each group
        /// present, and applies any non-empty result to the tables of that group.
        /// </summary>
        private void buttonStyle_Click(object sender, RoutedEventArgs e)
        {
            var curGeometryStyle               = "";
            var curTextStyle                   = "";
            var newGeometryStyle               = "";
            var newTextStyle                   = "";
            var appliedGeometryType            = -1;
            var curGeometrySelectedTables      = new List<EllisTableListItem>();
            var curTextSelectedTables          = new List<EllisTableListItem>();
            // The seed style for each group is the style of the first customized table in that
            // group.
            foreach (EllisTableListItem item in LvTables.SelectedItems)
            {
                if (item.GeometryTypes != _textGeometry)
                {
                    curGeometrySelectedTables.Add(item);
                    // The applied type is the first non-text table's type, with -1 or unknown
                    // treated as mixed. Any later difference also makes it mixed, so types 1, 1, 2
                    // give _mixedGeometry.
                    if (appliedGeometryType == -1)
                    {
                        appliedGeometryType = item.GeometryTypes;
                        if (appliedGeometryType is -1 or _unknownGeometry)
                        {
                            appliedGeometryType = _mixedGeometry;
                        }
                    }
                    else if (item.GeometryTypes != appliedGeometryType)
                    {
                        appliedGeometryType = _mixedGeometry;
                    }
                    if (_customizedTables.ContainsKey(item.TableName) && string.IsNullOrEmpty(curGeometryStyle))
                    {
                        curGeometryStyle = _customizedTables[item.TableName].Style;
                    }
                }
                else
                {
                    curTextSelectedTables.Add(item);
                    if (_customizedTables.ContainsKey(item.TableName) && string.IsNullOrEmpty(curTextStyle))
                    {
                        curTextStyle = _customizedTables[item.TableName].Style;
                    }
                }
            }
            // When the selection mixes text and non-text tables, the user is warned and then both
            // pickers open, one after the other.
            if (curTextSelectedTables.Count > 0 && curGeometrySelectedTables.Count > 0)
            {
                MessageBox.Show(landetia.Properties.Resources.DBMS_OpenMultiple_DistinctTables_Msg, 
                                landetia.Properties.Resources.DBMS_OpenMultiple_DistinctTables_Title, 
                                MessageBoxButton.OK, 
                                MessageBoxImage.Warning);
                newGeometryStyle         = _controller.StylePicker(curGeometryStyle, appliedGeometryType);
                newTextStyle             = _controller.StylePicker(curTextStyle, _textGeometry);
            }
            else if (curGeometrySelectedTables.Count > 0)
            {
                newGeometryStyle         = _controller.StylePicker(curGeometryStyle, appliedGeometryType);
            }
            else
            {
                newTextStyle             = _controller.StylePicker(curTextStyle, _textGeometry);
            }
            // The TakeWhile condition does not depend on the item, so either every selected row is
            // visited or none is, when both picker results are empty.
            foreach (var item in LvTables.SelectedItems.Cast<OGRTableListItem>().TakeWhile(_ => newGeometryStyle != "" || newTextStyle != ""))
            {
                if ((item.GeometryTypes != _textGeometry) && (newGeometryStyle != ""))
                {
                    AddCustomStyleToTable(item, newGeometryStyle);
                }
                else if ((item.GeometryTypes == _textGeometry) && (newTextStyle != ""))
                {
                    AddCustomStyleToTable(item, newTextStyle);
                }
            }
        }

        /// <summary>
        /// Picks the table and records its style. A new definition copies all three checkbox states
        /// as they are, including null.
        /// </summary>
        private void AddCustomStyleToTable(OGRTableListItem item, string style)
        {
            if (!item.IsPicked)
            {
                item.IsPicked     = true;
            }

            // An existing customization only gets its style replaced; its other settings are kept.
            if (_customizedTables.ContainsKey(item.TableName))
            {
                _customizedTables[item.TableName].Style = style;
                return;
            }

            // Built with the same .tab naming as elsewhere.
            var tableDef = new OgrTableDef(item.DatasetPath) {
                TabFile = Path.Combine(FolderName, item.TableName.Trim('/').Replace('/', '_') + ".tab"),
                TableName = item.TableName,
                Style = style,
                TableCsys = item.TableCsys,
                DriverName = item.DriverName,
                ReadOnly = CbReadOnly.IsChecked,
                Cache = CbCache.IsChecked,
                SaveCopyAsTeltaTroTable = CbSaveAs.IsChecked,
                DriverOpenOptions = item.DriverOpenOptions,
                WebTable = item.WebTable
            };

            _customizedTables.Add(tableDef.TableName, tableDef);
            item.IsCustomized = true;
            Customize_Changed();
        }

        /// <summary>
        /// Builds a definition per selected row, hands them all to the controller's options dialog,
        /// and stores them as customizations when it returns true.
        /// </summary>
        private void buttonOptions_Click(object sender, RoutedEventArgs e)
        {
            var selectedDefs = new List<EllisTableDef>();

            foreach (OGRTableListItem item in LvTables.SelectedItems)
            {
                OgrTableDef tableDef;
                var         tableName = item.TableName;

                if (_customizedTables.ContainsKey(tableName))
                {
                    tableDef = _customizedTables[tableName];
                    if (!tableDef.ReadOnly.HasValue)
                        tableDef.ReadOnly = CbReadOnly.IsChecked;
                    if (!tableDef.Cache.HasValue)
                        tableDef.Cache = CbCache.IsChecked;
                    if (!tableDef.SaveCopyAsTeltaTroTable.HasValue)
                        tableDef.SaveCopyAsTeltaTroTable = CbSaveAs.IsChecked;
                }
                else
                {
                    // Options are copied only from checked boxes. Unchecked ones stay null, and
                    // OpenSelectedTables fills them from the checkboxes at open time.
                    tableDef = new OgrTableDef(item.DatasetPath)
                    {
                        TabFile = Path.Combine(FolderName, tableName.Trim('/').Replace('/', '_') + ".tab"),
                        TableName = tableName,
                        DriverName = item.DriverName,
                        DriverOpenOptions = item.DriverOpenOptions,
                        TableCsys = item.TableCsys,
                        WebTable = item.WebTable
                    };
                    if (CbReadOnly.IsChecked.GetValueOrDefault())
                        tableDef.ReadOnly = CbReadOnly.IsChecked;
                    if (CbCache.IsChecked.GetValueOrDefault())
                        tableDef.Cache = CbCache.IsChecked;
                    if (CbSaveAs.IsChecked.GetValueOrDefault())
                        tableDef.SaveCopyAsTeltaTroTable = CbSaveAs.IsChecked;
                }

                selectedDefs.Add(tableDef);
            }
            // Results are matched back to rows by index, which relies on selectedDefs having been
            // built in SelectedItems order.
            if (LvTables.SelectedItems.Count == selectedDefs.Count && _controller.TableOptionsDialog(selectedDefs))
            {
                for (var i = 0; i < selectedDefs.Count; i++)
                {
                    if (!_customizedTables.ContainsKey(selectedDefs[i].TableName))
                    {
                        _customizedTables.Add(selectedDefs[i].TableName, selectedDefs[i] as OgrTableDef);
                    }
                    else
                    {
                        _customizedTables[selectedDefs[i].TableName] = selectedDefs[i] as OgrTableDef;
                    }
                    // Each accepted row is picked, flagged customized, and shown its definition as
                    // a tooltip.
                    if (LvTables.SelectedItems[i] is OGRTableListItem li)
                    {
                        li.IsPicked = true;
                        li.IsCustomized = true;
                        li.SetToolTip(selectedDefs[i]);
                    }
                }
                Customize_Changed();
                Check_Changed();
            }
        }

        /// <summary>
        /// Space toggles the picked state of all selected rows, and key repeats are ignored. With 3
        /// selected and 2 picked, 2 ≠ 3, so all become picked; only when all are picked are all
        /// cleared.
        /// </summary>
        private void lvTables_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.IsRepeat || e.Key != Key.Space)
            {
                return;
            }

            var checkedCount = LvTables.SelectedItems.Cast<EllisTableListItem>().Count(t => t.IsPicked);

            foreach (EllisTableListItem item in LvTables.SelectedItems)
            {
                item.IsPicked = checkedCount != LvTables.SelectedItems.Count;
                item.SetToolTip(_customizedTables.ContainsKey(item.TableName) ? _customizedTables[item.TableName] : null);
            }
            e.Handled = true;
            Check_Changed();
        }

        private void checkbox_Checked(object sender, RoutedEventArgs e)
        {
            HandleCheckboxStateChange(sender, e);
        }

        private void checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            HandleCheckboxStateChange(sender, e);
        }

        /// <summary>
        /// Clicking a checkbox on an unselected row first makes that row the sole selection. The
        /// new state then goes to every selected row, so a checkbox in a multi-row selection sets
        /// them all.
        /// </summary>
        private void HandleCheckboxStateChange(object sender, RoutedEventArgs e)
        {
            if (sender is not FrameworkElement cbElem)
                return;
            var pickedTable = (EllisTableListItem)cbElem.DataContext;
            if (pickedTable != null && !LvTables.SelectedItems.Contains(pickedTable))
            {
                LvTables.SelectedItem = pickedTable;
            }
            // While the loop sets IsPicked, any nested call to this handler skips the loop and
            // only refreshes the counts.
            if (_checkboxHandlerFirstPass)
            {
                _checkboxHandlerFirstPass = false;
                foreach (EllisTableListItem sel in LvTables.SelectedItems)
                {
                    // The state comes from the routed event name: "Checked" picks the rows, and
                    // anything else unpicks them.
                    sel.IsPicked = string.Compare(e.RoutedEvent.Name, "Checked", StringComparison.Ordinal) == 0;
                    sel.SetToolTip(_customizedTables.ContainsKey(sel.TableName) ? _customizedTables[sel.TableName] : null);
                }
                _checkboxHandlerFirstPass = true;
            }

            Check_Changed();
        }

        /// <summary>
        /// Re-applies a saved maximized state, focuses the list, selects its first row if any, and
        /// refreshes the listed-table count.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            if (_maximized)
            {
                WindowState = WindowState.Maximized;
            }

            LvTables.Focus();
            if (LvTables.Items.Count > 0)
            {
                LvTables.SelectedIndex = 0;
            }
            TbTablesCount.Text = string.Format(LvTables.Items.Count == 1
                                                       ? landetia.Properties.Resources.DBMS_OpenMultiple_Table_Listed_Label
                                                       : landetia.Properties.Resources.DBMS_OpenMultiple_Tables_Listed_Label, LvTables.Items.Count);
        }

        /// <summary>
        /// Toggles between selecting all rows and none, matching the label set in
        /// lvTables_SelectionChanged.
        /// </summary>
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (LvTables.SelectedItems.Count == LvTables.Items.Count)
            {
                LvTables.UnselectAll();
            }
            else
            {
                LvTables.SelectAll();
            }
        }

        /// <summary>
        /// When maximized, RestoreBounds is saved so the next dialog restores to the normal-size
        /// bounds rather than the maximized ones.
        /// </summary>
        private void window_Closing(object sender, CancelEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                _t         = RestoreBounds.Top;
                _l         = RestoreBounds.Left;
                _w         = RestoreBounds.Width;
                _h         = RestoreBounds.Height;
                _maximized = true;
            }
            else
            {
                _t         = Top;
                _l         = Left;
                _w         = Width;
                _h         = Height;
                _maximized = false;
            }
        }

        private void lvTables_Loaded(object sender, RoutedEventArgs e)
        {
            CheckOffSingleTableInDb();
        }

        /// <summary>
        /// When the list holds exactly one table, it is picked automatically.
        /// </summary>
        private void CheckOffSingleTableInDb()
        {
            if (LvTables.Items.Count == 1)
            {
                if (LvTables.Items[0] is EllisTableListItem item)
                {
                    item.IsPicked = true;
                }
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.F1) return;
            _controller.ShowDialogHelp();
            e.Handled = true;
        }

        /// <summary>
        /// With one row selected, the picker is seeded with that table's coordinate system, with
        /// double quotes doubled; otherwise it starts empty. The result is then applied to each
        /// selected table whose system differs, ignoring case.
        /// </summary>
        private void ButtonCoordSys_Click(object sender, RoutedEventArgs e)
        {
            string newTableCsys = null;
            if (LvTables.SelectedItems.Count == 1)
            {
                if (LvTables.SelectedItem is OGRTableListItem item)
                {
                    newTableCsys = _controller.CoordSysPicker(System.Text.RegularExpressions.Regex.Replace(item.TableCsys, "\"", "\"\""));
                    // A null result from the seeded picker opens the picker again with an empty
                    // seed.
                    if (newTableCsys == null)
                    {
                        newTableCsys = _controller.CoordSysPicker("");
                    }
                }
            }
            else
            {
                newTableCsys = _controller.CoordSysPicker("");
            }
            foreach (var selItem in LvTables.SelectedItems)
            {
                // Blank results and unchanged systems are skipped.
                if (selItem is OGRTableListItem item && !string.IsNullOrWhiteSpace(newTableCsys) && !newTableCsys.Equals(item.TableCsys, StringComparison.OrdinalIgnoreCase))
                {
                    // For a NonEarth system, the text from "Bounds" onward is cut. Because
                    // newTableCsys itself is changed, later rows receive the trimmed text.
                    if (newTableCsys.IndexOf("NonEarth", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        // remove any bounds from a NonEarth coordinate system
                        var bIndex = newTableCsys.IndexOf("Bounds", StringComparison.OrdinalIgnoreCase);
                        if (bIndex > 0)
                        {
                            newTableCsys = newTableCsys.Substring(0, bIndex);
                        }
                    }
                    // Changing the coordinate system also picks the table.
                    if (!item.IsPicked)
                    {
                        item.IsPicked     = true;
                    }
                    item.TableCsys = newTableCsys;
                    if (_customizedTables.ContainsKey(item.TableName))
                    {
                        var tableDef         = _customizedTables[item.TableName];
                        tableDef.TableCsys   = newTableCsys;
                        item.SetToolTip(tableDef);
                    }
                    else
                    {
                        var tableDef = new OgrTableDef(item.DatasetPath) {
                                TabFile         = Path.Combine(FolderName, item.TableName.Trim('/').Replace('/', '_') + ".tab"),
                                TableName       = item.TableName,
                                DriverName      = item.DriverName,
                                TableCsys       = newTableCsys,
                                DriverOpenOptions = item.DriverOpenOptions,
                                WebTable          = item.WebTable
                            };

                        // As in buttonOptions_Click, unchecked options stay null until
                        // OpenSelectedTables fills them.
                        if (CbReadOnly.IsChecked.GetValueOrDefault())
                            tableDef.ReadOnly = CbReadOnly.IsChecked;
                        if (CbCache.IsChecked.GetValueOrDefault())
                            tableDef.Cache = CbCache.IsChecked;
                        if (CbSaveAs.IsChecked.GetValueOrDefault())
                            tableDef.SaveCopyAsTeltaTroTable = CbSaveAs.IsChecked;

                        _customizedTables.Add(tableDef.TableName, tableDef);

                        item.IsCustomized   = true;
                        item.SetToolTip(tableDef);
                        Customize_Changed();
                    }
                }
            }
        }
    }
}
