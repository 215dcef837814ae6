/*
 * Shows a modal WPF dialog that lists the tables of a database connection, lets the user pick and
 * customize them, and opens each picked table through the controller as a .tab file. Init fills
 * the connection, schema and table lists from the controller and restores options kept in static
 * properties, so they survive from one dialog instance to the next. Switching connection or schema
 * first calls processSelectedTables, which may open the picked tables, and then reruns Init or
 * reloads the list. Per-table overrides live in customizedTables, keyed by table name, and are
 * built by the Style, Options, Aggregate and Locations buttons. btnOk_Click only validates, stores
 * the options and sets DialogResult; the public OpenSelectedTables does the opening and fills any
 * unset field of each definition from the current controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TeltaTro.MelsaNex.Base;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using Properties = landetia.Properties;
using TeltaTro.MelsaNex.Controllers;
using System.ComponentModel;
using TeltaTro.MelsaNex.Controls;
using System.Windows.Media;
using System.Configuration;
using TeltaTro.MiSense.Wpf;

namespace TeltaTro.MelsaNex.Dialogs
{
    public partial class DBMSOpenMultipleTablesDialog : WpfModalDialog
    {
        /// <summary>
        /// Static option values outlive any single dialog. btnOk_Click and the connection-switch
        /// handlers write them from the controls, and Init copies them back into the controls.
        /// LimitToSelection and LimitToMap are applied only when true, so a stored false leaves the
        /// control's initial state alone.
        /// </summary>
        public static bool LimitToSelection { get; set; }
        public static bool LimitToMap { get; set; }
        /// <summary>
        /// Row limit text exactly as typed. It is kept as a string and copied to
        /// DBMSTableDef.LimitVal; the static constructor starts it as empty.
        /// </summary>
        public static string LimitVal { get; set; }

        /// <summary>
        /// Stored state of the row limit checkbox, written back to chkBoxLimit by Init.
        /// </summary>
        public static bool Limit { get; set; }

        /// <summary>
        /// True makes Init select the Linked radio button and false the Live one, through their
        /// click handlers so the cache checkbox state follows.
        /// </summary>
        public static bool Linked { get; set; }
        public static bool Cache { get; set; }
        public static bool ReadOnly { get; set; }
        /// <summary>
        /// Folder last used for new .tab files. Init replaces it with the controller's default when
        /// it is empty or still equals an outdated default.
        /// </summary>
        public static string TabFileFolder { get; set; }
        /// <summary>
        /// Controller default folder as of the last time it was adopted. Init compares it with the
        /// current default to tell whether that default has changed since.
        /// </summary>
        public static string LastDefaultTabFileFolder { get; set; }
        /// <summary>
        /// Schema last in use. Init restores it when the connect string is unchanged, and
        /// cbOwners_SelectionChanged reverts the combo to it when the user cancels.
        /// </summary>
        public static string LastSchema { get; set; }
        /// <summary>
        /// Connect string of the previous Init. Init compares it with the new one to decide between
        /// restoring LastSchema and choosing a schema afresh.
        /// </summary>
        public static string LastConnectString { get; set; }
        /// <summary>
        /// Folder for this instance. Every new definition builds its path as
        /// Path.Combine(FolderName, tableName + ".tab").
        /// </summary>
        public string FolderName { get; set; }
        public string ConnectString { get; set; }
        /// <summary>
        /// Connection name in use. It is the key into ConnsAndSchemaList and the value
        /// cbConnections reverts to when a switch is cancelled.
        /// </summary>
        public static string LastDatabaseName { get; set; }
        public string Schema { get; set; }
        /// <summary>
        /// View code passed to the controller's OpenTable. It maps to a cmbView index through
        /// PreferredViewToIndex and back through IndexToPreferredView.
        /// </summary>
        public int PreferredView { get; set; }
        /// <summary>
        /// When true, the aggregate button is disabled and collapsed. The constructor runs Init
        /// before any setter can be called, so a value set after construction takes effect at
        /// window_Loaded and in later selection changes.
        /// </summary>
        public bool disableAggregateDialog = false;

        public void setDisableAggregateDialog(bool val)
        {
            disableAggregateDialog = val;
        }

        /// <summary>
        /// Counterpart of disableAggregateDialog for the Locations button. It is read in Init, in
        /// lvTables_SelectionChanged and in window_Loaded.
        /// </summary>
        public bool disableSelectByLocationDialog = false;


        public void setDisableSelectByLocationDialog(bool val)
        {
            disableSelectByLocationDialog = val;
        }

        /// <summary>
        /// The static constructor runs after this initializer and sets 50000, which is the real
        /// default unless configuration overrides it.
        /// </summary>
        public static int RowCountWarnLimit { get; set; } = 10000;
        /// <summary>
        /// Initial state of the large-table warning checkbox. The static constructor makes it false
        /// when the configured limit is zero or negative.
        /// </summary>
        public static bool LargeTableWarning { get; set; } = true;
        /// <summary>
        /// Window bounds saved by window_Closing and applied by Init. A value of -1 means nothing
        /// has been saved yet in this process.
        /// </summary>
        static double _t = -1, _l = -1, _w = -1, _h = -1;
        /// <summary>
        /// Set by window_Closing when the window closed maximized. window_Loaded maximizes again
        /// and Init applies the saved restore bounds.
        /// </summary>
        static bool _maximized = false;

        private readonly IDBMSOpenMultipleTablesController _controller;
        /// <summary>
        /// Per-table definitions keyed by table name. They are built by the Style, Options,
        /// Aggregate and Locations handlers and used by OpenSelectedTables. Entries are only added
        /// or replaced, so they remain after a schema reload.
        /// </summary>
        Dictionary<string, DBMSTableDef> customizedTables = new Dictionary<string, DBMSTableDef>();
        /// <summary>
        /// Connection name mapped to the schema last chosen for it, so returning to a connection
        /// reselects its schema.
        /// </summary>
        Dictionary<string, string> ConnsAndSchemaList = new Dictionary<string, string>();

        /// <summary>
        /// Re-entrancy guard for handleCheckboxStateChange. Only the outermost call applies the new
        /// checkbox state to the whole selection.
        /// </summary>
        private bool _checkboxHandlerFirstPass = true;
        /// <summary>
        /// Set while code changes the connection or schema combos, so their SelectionChanged
        /// handlers neither prompt nor reload.
        /// </summary>
        bool initializingFlag = false;
        /// <summary>
        /// Set while Init picks a schema itself. cbOwners_SelectionChanged then reloads the table
        /// list without asking about picked tables.
        /// </summary>
        bool noSchemaFlag = false;

        /// <summary>
        /// Sets the static option defaults once per process, before any dialog exists.
        /// </summary>
        static DBMSOpenMultipleTablesDialog()
        {
            //set initial values
            Linked = false;
            Cache = true;
            ReadOnly = false; 
            Limit = false;
            LimitVal = "";
            LimitToMap = false;
            RowCountWarnLimit = 50000;
            int configLimit;
            // An integer in the RowCountWarnLimit app setting overrides the limit. For example "0"
            // gives limit 0 and turns the warning off, while a missing or non-numeric value keeps
            // 50000 with the warning on.
            if (Int32.TryParse(ConfigurationManager.AppSettings["RowCountWarnLimit"], out configLimit))
            {
                RowCountWarnLimit = configLimit;
                LargeTableWarning = (RowCountWarnLimit > 0);
            }
        }

        /// <summary>
        /// The base dialog receives the controller as well, and InitializeComponent must run before
        /// Init because Init fills the XAML controls.
        /// </summary>
        public DBMSOpenMultipleTablesDialog(IDBMSOpenMultipleTablesController controller, string databaseName, string connectString, int preferredView) : base(controller)
        {
            _controller = controller;
            // wpf initialize controls
            InitializeComponent();
            // Runs as a first open (resetConnectionFlag false): the filter may be reset and saved
            // window placement is restored.
            Init(databaseName, connectString, preferredView, false);
        }

        /// <summary>
        /// Fills every control for one connection. It is called by the constructor with
        /// resetConnectionFlag false, and by the connection handlers with true, which skips the
        /// filter reset and the window placement and clears the schema selection. Steps that change
        /// combo selections are wrapped in initializingFlag or noSchemaFlag so the SelectionChanged
        /// handlers react in the intended way.
        /// </summary>
        private void Init(string databaseName, string connectString, int preferredView, bool resetConnectionFlag)
        {
            ConnectString = connectString;
            LastDatabaseName = databaseName;

            cbConnections.ItemsSource = _controller.GetConnectionList();
            initializingFlag = true;

            // The name is matched in the list first; if it is not found, SelectedValue is tried as
            // a fallback.
            int i = cbConnections.Items.IndexOf((databaseName));
            if (i != -1)
            {
                cbConnections.SelectedIndex = i;
            }
            else
            {
                cbConnections.SelectedValue = databaseName;
            }
            
            initializingFlag = false;

            // Schema choice: the same connect string keeps LastSchema; otherwise the schema
            // remembered for this connection name is used, or else the controller's default.
            if (LastConnectString == ConnectString)
            {
                Schema = LastSchema;
            }
            else
            {
                if (ConnsAndSchemaList.ContainsKey(databaseName))
                {
                    Schema = ConnsAndSchemaList[databaseName];
                }
                else
                {
                    Schema = _controller.GetDefaultSchema();
                }

                LastSchema = Schema;

                // The controller filter is reset only on a first open to a different connection
                // string; a connection switch keeps the filter.
                if (!resetConnectionFlag)
                {
                    _controller.ResetFilterToDefaults();
                }
            }

            LastConnectString = ConnectString;
            PreferredView = preferredView;

            initializingFlag=true;
            // Load schemas combo box
            cbOwners.ItemsSource = _controller.GetOwners();
            initializingFlag = false;

            if (resetConnectionFlag)
            {
                initializingFlag = true;
                // Clearing the selection makes the selection made below register as a change, so
                // the owner handler loads that schema's tables.
                cbOwners.SelectedIndex = -1;
                initializingFlag = false;
            }

            // No schemas means tables sit at a single level, so the list is loaded directly with
            // an empty schema. In the other branches the list is loaded by
            // cbOwners_SelectionChanged, which the selection change triggers with noSchemaFlag
            // set.
            if (cbOwners.Items.Count == 0)
            {
                // tables in single-level
                dpSchema.Visibility = Visibility.Collapsed;
                Schema = "";
                UpdateTableListView(Schema);
            }
            else if (cbOwners.Items.Count == 1)
            {
                // only option for schema, so select
                dpSchema.Visibility = Visibility.Visible;
                cbOwners.IsEnabled = false;
                noSchemaFlag = true;
                cbOwners.SelectedIndex = 0;
                noSchemaFlag = false;
            }
            else
            {
                // if the previously set schema exists for this connection set it as current; otherwise use 1st one
                dpSchema.Visibility = Visibility.Visible;
                // Reselects the previous schema when this connection has it. For example, Schema
                // "B" with items ["A", "B"] selects "B"; with no match, or an empty Schema, the
                // first item is selected.
                foreach (string o in cbOwners.Items)
                {
                    if (!String.IsNullOrEmpty(Schema) && o == Schema)
                    {
                        noSchemaFlag = true;
                        cbOwners.SelectedItem = o;
                        noSchemaFlag = false;
                        break;
                    }
                }
                if (cbOwners.SelectedIndex == -1)
                {
                    noSchemaFlag = true;
                    cbOwners.SelectedIndex = 0;
                    noSchemaFlag = false;
                }
            }

            // Schema is read back from the combo so it matches what the owner handler loaded, or
            // is empty when nothing is selected.
            if (cbOwners.SelectedItem != null)
            {
                Schema = cbOwners.SelectedItem.ToString();
            }
            else
            {
                Schema = "";
            }

            LastSchema = Schema;

            // Remembers this connection's schema for a later return to it.
            if (ConnsAndSchemaList.ContainsKey(databaseName))
            {
                ConnsAndSchemaList[databaseName] = Schema;
            }
            else
            {
                ConnsAndSchemaList.Add(databaseName, Schema);
            }

            if (LimitToMap)
            {
                chkBoxLimitUsingCurrentMap.IsChecked = LimitToMap;
            }

            if (LimitToSelection)
            {
                    chkBoxLimitToSelection.IsChecked = LimitToSelection;
            }

            // Retain Table Open Options
            if (Linked)
            {
                // The click handlers are called directly so the cache checkbox is enabled or
                // disabled together with the radio state.
                rbLinked_Click(this, null);
            }
            else
            {
                rbLive_Click(this, null);
            }
            cbCache.IsChecked = Cache;
            cbReadOnly.IsChecked = ReadOnly;
            chkBoxLimit.IsChecked = Limit;
            TxtLimt.Text = LimitVal;
            chkBoxWarning.IsChecked = LargeTableWarning;

            // sets location of tab file created
            bool savedFolderRetained = false;
            bool usingSameFolder = false;
            if ((!String.IsNullOrEmpty(LastDefaultTabFileFolder)) && (!LastDefaultTabFileFolder.Equals(_controller.GetDefaultTabFileFolder())))
            {
                savedFolderRetained = true;
            }
            if ((!String.IsNullOrEmpty(TabFileFolder)) && (TabFileFolder.Equals(LastDefaultTabFileFolder)))
            {
                usingSameFolder = true;
            }

            if (String.IsNullOrEmpty(TabFileFolder) || (savedFolderRetained && usingSameFolder))
            {
                LastDefaultTabFileFolder = _controller.GetDefaultTabFileFolder();
                TabFileFolder = LastDefaultTabFileFolder;
            }

            FolderName = TabFileFolder;
            SetFolderStatus();

            // Handlers are called with null arguments to set button states, customized count and
            // checked count for the new list.
            lvTables_SelectionChanged(this, null);
            Customize_Changed();
            Check_Changed();

            txtDatabaseLabel.ToolTip = ConnectString;
            cbConnections.ToolTip = ConnectString;
            // A view code PreferredViewToIndex does not know gives -1, which leaves the combo with
            // no selection.
            cmbView.SelectedIndex = PreferredViewToIndex(PreferredView);

            // custom placement of dialog
            if (_t != -1 & !resetConnectionFlag)
            {
                Top = _t;
                Left = _l;
                Width = _w;
                Height = _h;
                WindowStartupLocation = WindowStartupLocation.Manual;
            }

            // Limit-to-map needs the controller to report a mapper as the last active window;
            // limit-to-selection needs a selection, and loses its check mark when there is none.
            chkBoxLimitUsingCurrentMap.IsEnabled = _controller.isLastActiveWindowisMapper();
            chkBoxLimitToSelection.IsEnabled = _controller.isSelection();
            if (!_controller.isSelection())
            {
                chkBoxLimitToSelection.IsChecked = false;
            }

            // Clears any search filter and sorts the rows by TableName.
            lvTables.Items.Filter = null;
            lvTables.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("TableName", ListSortDirection.Ascending));
            lvTables.Items.Refresh();

            buttonAggregate.IsEnabled = !disableAggregateDialog;
            buttonLocations.IsEnabled = !disableSelectByLocationDialog;

            // Both buttons share one visibility here, derived from disableAggregateDialog and
            // IsSnowflakeConnection; window_Loaded later hides Locations by its own flag.
            Visibility aggControlVis = Visibility.Visible;
            if (disableAggregateDialog || !_controller.IsSnowflakeConnection())
            {
                aggControlVis = Visibility.Collapsed;
            }

            buttonAggregate.Visibility = aggControlVis;
            buttonLocations.Visibility = aggControlVis;
        }

        /// <summary>
        /// Replaces the rows with the controller's list for the schema. Picks and customized flags
        /// are not carried over, so callers that need them restore them by table name afterwards.
        /// The count label uses the singular resource for exactly one row.
        /// </summary>
        private void UpdateTableListView(string schema)
        {
            lvTables.ItemsSource = _controller.GetTables(schema);
            if (lvTables.Items.Count == 1)
            {
                tbTablesCount.Text = String.Format(Properties.Resources.DBMS_OpenMultiple_Table_Listed_Label, lvTables.Items.Count.ToString());
            }
            else
            {
                tbTablesCount.Text = String.Format(Properties.Resources.DBMS_OpenMultiple_Tables_Listed_Label, lvTables.Items.Count.ToString());
            }
        }

        /// <summary>
        /// Inverse of IndexToPreferredView. For example view 16 (large) gives index 2 and view 0
        /// (small) gives index 4; any other code gives -1.
        /// </summary>
        private int PreferredViewToIndex(int view)
        {
            int retval = -1;
            switch (view)
            {
                case 1: retval = 1;
                    break;
                case 16: retval = 2;
                    break;
                case 2:
                    retval = 3;
                    break;
                case 0:
                    retval = 4;
                    break;
                case 32:
                    retval = 0;
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Maps the make-mappable combo index to the stored option: 0 gives 1, 1 gives 2, and 2, -1
        /// or anything else gives 0.
        /// </summary>
        private int IndexToMappableOption(int index)
        {
            switch (index)
            {
                case 0: return 1;
                case 1: return 2;
                case 2: return 0;
                default: return 0;
            }
        }

        /// <summary>
        /// Maps a cmbView index to a view code. No selection (-1) or any out-of-range index falls
        /// back to 32.
        /// </summary>
        private int IndexToPreferredView(int index)
        {
            int retval = 32;   // extra large
            switch (index)
            {
                case 0: retval = 32;   // extra large
                    break;
                case 1: 
                    retval = 1;     // maximized
                    break;
                case 2: retval = 16;    // large
                    break;
                case 3: retval = 2;     // normal
                    break;
                case 4: retval = 0;     // small
                    break;
            }
            return retval;
        }

        /// <summary>
        /// UpdateLayout makes the default text update at once. During OpenSelectedTables a
        /// per-table message replaces it, and a call without a message afterwards restores the
        /// folder text.
        /// </summary>
        private void SetFolderStatus(string msg = null)
        {
            //this sets the Folder Status message on the Dialog
            //if no message is given, it appends the static Folder text with
            //the FolderName string. Primarily, this is used to update the message to indicate progress for layers
            //when there is a lot waiting to open.
            if (String.IsNullOrEmpty(msg))
            {
                string msgTxt = Properties.Resources.DBMS_OpenMultiple_Folder;
                tbFolder.Text = String.Format(msgTxt, FolderName);
                tbFolder.UpdateLayout();
            }
            else
            {
                tbFolder.Text = msg;
            }
        }

        /// <summary>
        /// Counts over SourceCollection rather than the filtered view, so rows hidden by the name
        /// search still count.
        /// </summary>
        private int CheckedCount()
        {
            // Return total number of checked tables
            int available = 0;
            foreach (ListItem item in lvTables.Items.SourceCollection)
            {
                if (item.IsPicked)
                    available++;
            }
            return available;
        }

        /// <summary>
        /// Like CheckedCount, this counts hidden rows too.
        /// </summary>
        private int CustomizedCount()
        {
            // Return total number of customized tables
            int available = 0;
            foreach (ListItem item in lvTables.Items.SourceCollection)
            {
                if (item.IsCustomized)
                    available++;
            }
            return available;
        }

        /// <summary>
        /// Validates and accepts the dialog. One pass over all rows collects the picked state,
        /// large tables, existing target files and customized rows left unpicked. The checks then
        /// run in this order: nothing picked, files already open, customized but unpicked, large
        /// tables, overwrite. Any refusal returns focus to the list without closing. On success the
        /// options are stored in the static properties, and tables are opened later by
        /// OpenSelectedTables.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            bool checkedCount = false;
            // Display warning if any selected tables have TAB file of same naming
            string overwriteTablesList = "";

            string customizedNotCheckedTablesList = "";
            string alreadyOpenTablesList = "";

            int overwriteTablesCount = 0;
            
            bool warnLargeTable = chkBoxWarning.IsChecked.HasValue && chkBoxWarning.IsChecked.Value;
            bool hasLargeTable = false;
            
            foreach (ListItem item in lvTables.Items.SourceCollection)
            {
                if (item.IsPicked)
                {
                    checkedCount = true;
                }

                // Rows whose Options dialog was used are skipped for both the large-table and the
                // overwrite checks.
                if (item.IsPicked && !item.OptionsDialogUsed)
                {
                    // Only non-customized rows count as large. For example, limit 50000 and
                    // RowCount 60000 is large, while an unknown count (-1) never is.
                    if (!item.IsCustomized && RowCountWarnLimit > 0 && item.RowCount >= RowCountWarnLimit)
                    {
                        hasLargeTable = true;
                    }
                    // A customized row is checked against the .tab path of its definition instead
                    // of the default folder path.
                    string dest = Path.Combine(FolderName, item.TableName + ".tab");
                    //if customized, get TAB file name and setting
                    if (item.IsCustomized)
                    {
                        DBMSTableDef table = customizedTables[item.TableName];

                        if (table != null)
                        {
                            dest = table.TabFile;
                        }
                    }
                    
                    // The overwrite list is capped: paths 1 to 25 are listed, the 26th adds "...",
                    // and later ones are only counted. For example, 30 existing files show 25
                    // paths, "..." and a count of 30.
                    if (File.Exists(dest))
                    {
                        overwriteTablesCount = overwriteTablesCount + 1;
                        if (overwriteTablesCount < 26)
                        {
                            overwriteTablesList = overwriteTablesList + dest + "\n";
                        }
                        else
                        {
                            if (overwriteTablesCount == 26)
                            {
                                overwriteTablesList = overwriteTablesList + "...\n";
                            }
                        }
                        // Only files that already exist are asked about being open.
                        if (_controller.IsFileOpen(dest))
                        {
                            alreadyOpenTablesList = alreadyOpenTablesList + dest + "\n";
                        }
                    }
                }

                // Builds a comma-separated list, for example "A, B", of customized tables that are
                // not picked.
                if (item.IsCustomized && !item.IsPicked)
                {
                    if (!string.IsNullOrEmpty(customizedNotCheckedTablesList))
                        customizedNotCheckedTablesList += ", ";
                    customizedNotCheckedTablesList += item.TableName;
                }

            }

            if (!checkedCount)
            {
                lvTables.Focus();
                return;
            }

            // An already open target file blocks acceptance; this message offers no way to
            // continue.
            if (!string.IsNullOrEmpty(alreadyOpenTablesList))
            {
                MessageBox.Show(string.Format(Properties.Resources.DBMS_OpenMultiple_TabFilesAlreadyOpen, alreadyOpenTablesList), Properties.Resources.DBMS_OpenMultiple_AlreadyOpen_Label, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                lvTables.Focus();
                return;
            }

            if (!string.IsNullOrEmpty(customizedNotCheckedTablesList))
            {
                if (MessageBox.Show(string.Format(Properties.Resources.DBMS_OpenMultiple_Customized_Label, customizedNotCheckedTablesList), Properties.Resources.DBMS_OpenMultiple_Customized_Msg, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                {
                    lvTables.Focus();
                    return;
                }
            }
            
            // The large-table dialog appears only when the warning is on and no limit is active. A
            // disabled map or selection checkbox counts as no limit, and a null row-limit check
            // state skips the dialog entirely.
            if (hasLargeTable && warnLargeTable)
            {
                if (chkBoxLimit.IsChecked.HasValue)
                {
                    if (!chkBoxLimit.IsChecked.Value)
                    {
                        if (!chkBoxLimitUsingCurrentMap.IsEnabled || (chkBoxLimitUsingCurrentMap.IsChecked.HasValue && !chkBoxLimitUsingCurrentMap.IsChecked.Value))
                        {
                            if (!chkBoxLimitToSelection.IsEnabled || (chkBoxLimitToSelection.IsChecked.HasValue && !chkBoxLimitToSelection.IsChecked.Value))
                            {
                                var lastMapperWindowId = _controller.GetLastActiveWindowMapper();

                                var dialog = new LargeTableMessageDialog(chkBoxLimitUsingCurrentMap.IsEnabled, lastMapperWindowId, _controller);
                                
                                dialog.RowWarnLimit = RowCountWarnLimit;
                                // The limit that "Limit rows" applies: the typed one, or 1000 as below.
                                dialog.RowLimit = Int32.TryParse(TxtLimt.Text, out var rowLimit) ? rowLimit : 1000;
                                // The window handle makes this dialog the owner of the modal
                                // large-table dialog.
                                var wih = new WindowInteropHelper(this);
                                IntPtr hWnd = wih.Handle;
                                bool? result = dialog.ShowModalDialog(hWnd, true);
                                // Map and selection availability is queried again once the modal
                                // dialog returns, before its choices are applied.
                                chkBoxLimitUsingCurrentMap.IsEnabled = _controller.isLastActiveWindowisMapper();
                                chkBoxLimitToSelection.IsEnabled = _controller.isSelection();
                                if (!chkBoxLimitToSelection.IsEnabled)
                                {
                                    chkBoxLimitToSelection.IsChecked = false;
                                }
                                // Only an explicit false cancels; true or null continues with
                                // whatever the dialog chose.
                                if (result.HasValue && !result.Value)
                                {
                                    lvTables.Focus();
                                    return;
                                }

                                // Choosing a row limit checks the limit box and fills 1000 when
                                // the text is blank, the same fallback given to the dialog above.
                                if (dialog.LimitRows)
                                {
                                    if (String.IsNullOrWhiteSpace(TxtLimt.Text))
                                    {
                                        TxtLimt.Text = "1000";
                                    }
                                    chkBoxLimit.IsChecked = true;
                                }

                                if (dialog.LimitBounds)
                                {
                                    chkBoxLimitUsingCurrentMap.IsChecked = true;
                                }
                            }
                        }
                    }

                }
            }
            
            // The overwrite confirmation comes last, after any limit changes made through the
            // large-table dialog.
            if (overwriteTablesCount > 0)
            {
                if (MessageBox.Show(string.Format(Properties.Resources.DBMS_OpenMultiple_Overwrite_Label, overwriteTablesCount, overwriteTablesList), Properties.Resources.DBMS_OpenMultiple_OverwriteTabFiles, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                {
                    lvTables.Focus();
                    return;
                }
            }

            // Stores the accepted options for the next dialog and connection switch, including the
            // view code chosen in cmbView.
            Linked = rbLinked.IsChecked.Value;
            Cache = cbCache.IsChecked.Value;
            TabFileFolder = FolderName;
            ReadOnly = cbReadOnly.IsChecked.Value;
            Limit = chkBoxLimit.IsChecked.Value;
            LimitVal = TxtLimt.Text;
            LimitToMap = chkBoxLimitUsingCurrentMap.IsChecked.Value;
            LimitToSelection = chkBoxLimitToSelection.IsChecked.Value;
            LargeTableWarning = chkBoxWarning.IsChecked.Value;
            PreferredView = IndexToPreferredView(cmbView.SelectedIndex);

            // Setting DialogResult closes the modal dialog with a true result; no table has been
            // opened yet.
            DialogResult = true;
        }

        /// <summary>
        /// Opens every picked row, one OpenTable call each, and returns true if at least one call
        /// succeeded; it returns false when nothing is picked or every call fails. Each handled row
        /// is unpicked, so a second call opens nothing. processSelectedTables calls it before a
        /// connection or schema switch.
        /// </summary>
        public bool OpenSelectedTables()
        {
            bool result = false;

            using (new WaitCursor())
            {
                // Hidden rows are opened too, in the list's TableName order.
                foreach (ListItem item in lvTables.Items.SourceCollection.Cast<ListItem>().OrderBy(listItem => listItem.TableName))
                {
                    DBMSTableDef def = null;
                    if (item.IsPicked)
                    {
                        // A customized definition keeps whatever it already holds; only fields
                        // still null, or a Limit still false, are filled from the dialog controls.
                        if (customizedTables.ContainsKey(item.TableName))
                        {
                            // customized
                            def = customizedTables[item.TableName];
                            if (!def.Linked.HasValue)
                            {
                                def.Linked = rbLinked.IsChecked;
                            }
                            if (!def.Cache.HasValue)
                            {
                                def.Cache = cbCache.IsChecked;
                            }
                            if (!def.ReadOnly.HasValue)
                            {
                                def.ReadOnly = cbReadOnly.IsChecked;
                            }
                            // Geometry types 0 to 4 get CacheBehavior 1, and then
                            // CacheThemeRefresh 1. For example, type 2 with nothing set gets 1 and
                            // 1; type 7 leaves both null.
                            if (!def.CacheBehavior.HasValue)
                            {
                                if (item.GeometryTypes <= 4 && item.GeometryTypes >= 0)
                                {
                                    //  Cache Everything
                                    def.CacheBehavior = 1;
                                }
                            }
                            if (!def.CacheThemeRefresh.HasValue)
                            {
                                if (def.CacheBehavior == 1)
                                    def.CacheThemeRefresh = 1;
                            }
                            // A definition with its own row limit keeps it. Otherwise both the
                            // limit text and its flag come from the general controls.
                            if (!def.Limit)
                            {
                                def.LimitVal = TxtLimt.Text.Trim();
                                def.Limit = chkBoxLimit.IsChecked.HasValue ? chkBoxLimit.IsChecked.Value : false;
                            }
                            if (!def.MappableOption.HasValue)
                            {
                                def.MappableOption = IndexToMappableOption(cmbMakeMappableOption.SelectedIndex);
                            }
                        }
                        else
                        {
                            // create new
                            def = new DBMSTableDef();
                            // A new definition takes every option from the controls and its
                            // metadata from the row.
                            def.Limit = chkBoxLimit.IsChecked.HasValue ? chkBoxLimit.IsChecked.Value : false;
                            // update general row limit
                            def.LimitVal = TxtLimt.Text.Trim();
                            def.Linked = rbLinked.IsChecked;
                            def.LimitToMapper = (chkBoxLimitUsingCurrentMap.IsChecked.GetValueOrDefault(false)) && (chkBoxLimitUsingCurrentMap.IsEnabled);
                            def.LimitToSelection = (chkBoxLimitToSelection.IsChecked.GetValueOrDefault(false)) && (chkBoxLimitToSelection.IsEnabled);
                            def.RowCount = item.RowCount;
                            def.InMapCatalog = item.IsInMapCatalog;
                            def.IsGeography = item.IsGeography;
                            def.SpatialType = item.SpatialType;
                            def.Srid = item.Srid;
                            def.CoordSysName = item.CoordSysName;
                            def.XColumnName = item.XColumnName;
                            def.YColumnName = item.YColumnName;
                            def.Cache = cbCache.IsChecked;
                            // Outside geometry types 0 to 4 the refresh setting becomes 0 and the
                            // behavior 0; inside, the behavior becomes 1 and the refresh stays
                            // null.
                            if (!def.CacheThemeRefresh.HasValue)
                            {
                                if (item.GeometryTypes > 4 || item.GeometryTypes < 0)
                                {
                                    def.CacheThemeRefresh = 0;
                                }
                            }
                            if (!def.CacheBehavior.HasValue)
                            {
                                if (item.GeometryTypes > 4 || item.GeometryTypes < 0)
                                {
                                    //  Cache Nothing
                                    def.CacheBehavior = 0;
                                }
                                else
                                {
                                    //Cache Everything
                                    def.CacheBehavior = 1;
                                }
                            }
                            def.ReadOnly = cbReadOnly.IsChecked;
                            def.TabFile = Path.Combine(FolderName, item.TableName + ".tab");
                            def.TableName = item.TableName;
                            def.OwnerName = Schema;
                            def.MappableOption = IndexToMappableOption(cmbMakeMappableOption.SelectedIndex);
                            def.GeometryTypes = item.GeometryTypes;
                            // Connections for which IsOracleConnection returns true get AutoKey
                            // set.
                            if (_controller.IsOracleConnection())
                            {
                                def.AutoKey = true;
                            }
                        }
                        // The status line shows the .tab path being opened while the wait cursor
                        // is up.
                        string msg = String.Format(Properties.Resources.DBMS_OpenMultiple_Open_Table, def.TabFile);
                        SetFolderStatus(msg);
                        if (_controller.OpenTable(def, PreferredView))
                        {
                            result = true;
                        }
                        if (lvTables.SelectedItems.Count > 1)
                        {
                            lvTables.UnselectAll();
                        }
                        // Unpicking the row marks it done, so a later pass over the list does not
                        // open it again.
                        item.IsPicked = false;
                    }
                }
                SetFolderStatus();
            }
            return result;
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            _controller.ShowHelp();
        }

        /// <summary>
        /// Runs the controller's filter dialog. Picked table names are saved first because
        /// UpdateTableListView replaces the rows; after the filter is accepted they and the
        /// customized flags are restored by name. The OK button state is recalculated whether or
        /// not the filter was accepted.
        /// </summary>
        private void FilterTables_Click(object sender, RoutedEventArgs e)
        {
            
            using (new WaitCursor())
            {
                List<String> pickedTable = new List<String>();

                foreach (ListItem item in lvTables.Items.SourceCollection)
                {
                    if (item.IsPicked)
                    {
                        pickedTable.Add(item.TableName);
                    }
                }

                if (_controller.FilterTablesDialog())
                {

                    if(cbOwners.SelectedItem !=null)
                    {
                        Schema = cbOwners.SelectedItem.ToString();
                    }
                    else
                    {
                        Schema = "";
                    }

                    // The last owner is cleared before the reload, as ButtonRefresh_OnClick also
                    // does.
                    _controller.ClearLastOwner();

                    // refresh listview
                    UpdateTableListView(Schema);

                    // pick across sessions + update tooltip, customized
                    foreach (ListItem item in lvTables.Items.SourceCollection)
                    {
                        if (pickedTable.Contains(item.TableName))
                        {
                            item.IsPicked = true;
                            item.SetToolTip();
                        }
                        // Customized rows get back their flag and a tooltip built from the stored
                        // definition.
                        if (customizedTables.ContainsKey(item.TableName))
                        {
                            item.IsCustomized = true;
                            item.SetToolTip(customizedTables.ContainsKey(item.TableName) ? customizedTables[item.TableName] : null);
                        }
                    }

                    // When the filter leaves exactly one table and at most one schema, that table
                    // is picked.
                    CheckOffSingleTableInDB();

                    Customize_Changed();
                    Check_Changed();
                }
                btnOk.IsEnabled = (CheckedCount() > 0);
                lvTables.Focus();
            }
        }

        /// <summary>
        /// Double-clicking a row opens the per-table Options dialog for the selected row.
        /// </summary>
        private void lvTables_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            buttonOptions_Click(sender, e);
        }

        /// <summary>
        /// The chosen folder applies to definitions created after this; customized definitions keep
        /// the TabFile they already hold.
        /// </summary>
        private void TableFolder_Click(object sender, RoutedEventArgs e)
        {
            FolderName = _controller.BrowseForFolder(FolderName);
            SetFolderStatus();
        }

        /// <summary>
        /// Sets button availability from the current selection. Init also calls it with null
        /// arguments. Style needs at least one selected row, Options and Aggregate need exactly
        /// one, and Locations needs exactly one that passes the geometry check.
        /// </summary>
        private void lvTables_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedCount = lvTables.SelectedItems.Count;

            //checks to see if the table selected is Raster, which we don't allow styles.
            //do this check only if there is one item selected
            bool isNonRasterTable = true;
            // The geometry check runs only for a single selection: a GeometryTypes value outside 0
            // to 4 disables Style and Locations. A multiple selection is never checked.
            if (selectedCount == 1)
            {
                ListItem li = lvTables.SelectedItem as ListItem;
                if (li != null)
                {
                    if (li.GeometryTypes > 4 || li.GeometryTypes < 0)
                    {
                        isNonRasterTable = false;
                    }
                }
            }

            // enable buttons based on items checked
            buttonStyle.IsEnabled = ((selectedCount > 0) && isNonRasterTable);
            buttonOptions.IsEnabled = selectedCount == 1;
            buttonAggregate.IsEnabled =  selectedCount == 1 && !disableAggregateDialog;
            buttonLocations.IsEnabled = (selectedCount == 1) && isNonRasterTable && !disableSelectByLocationDialog;

            // Items.Count counts only rows visible through the search filter, so selecting every
            // visible row switches the label to unselect-all.
            if (selectedCount == lvTables.Items.Count)
            {
                labelSelectAll.Content = Properties.Resources.DBMS_OpenMultiple_UnSelectAll_Button_Label;
            }
            else
            {
                labelSelectAll.Content = Properties.Resources.DBMS_OpenMultiple_SelectAll_Button_Label;
            }

        }

        /// <summary>
        /// Refreshes the checked count text and enables OK only when at least one table is picked.
        /// The customized label turns red while any customized table is unpicked, since
        /// OpenSelectedTables opens picked rows only.
        /// </summary>
        private void Check_Changed()
        {
            // update num tables checked display
            int num = CheckedCount();
            string msg = Properties.Resources.DBMS_OpenMultiple_Tables_Checked_Label;
            if (num == 1)
            {
                msg = Properties.Resources.DBMS_OpenMultiple_Table_Checked_Label;
            }
            tbTablesSelected.Text = String.Format(msg, num);
            btnOk.IsEnabled = num > 0;

            //set red font if customized but not checked
            bool notChecked = false;
            foreach (ListItem item in lvTables.Items.SourceCollection)
            {
                if (item.IsCustomized && !item.IsPicked)
                    notChecked = true;
            }
            if (notChecked)
            {
                tbTablesCustomized.Foreground = Brushes.Red;
            }
            else
            {
                tbTablesCustomized.Foreground = Brushes.Black;
            }
            
        }

        /// <summary>
        /// Refreshes the customized count text, using the singular resource for exactly one table.
        /// </summary>
        private void Customize_Changed()
        {
            // Update count of tables selected
            int number = CustomizedCount();
            string format = Properties.Resources.DBMS_OpenMultiple_Tables_Customized_Label;
            if (number == 1)
            {
                format = Properties.Resources.DBMS_OpenMultiple_Table_Customized_Label;
            }
            tbTablesCustomized.Text = String.Format(format, number);
        }

        /// <summary>
        /// Picks one style for all selected rows. Rows are split by GeometryTypes 4 versus any
        /// other value. gType takes the first other row's type (-1 becomes 3) and becomes 3 when
        /// types differ; for example types 1 and 2 give 3, and types 2 and 2 give 2. The picker
        /// starts from the style of the first customized row of each group that has one.
        /// </summary>
        private void buttonStyle_Click(object sender, RoutedEventArgs e)
        {
            if (lvTables.SelectedItems != null)
            {
                string _selectedStyleStr = "";   //style chosen already when this dialog launched
                string _selectedImageStr = "";
                string _newStyle = "";           //new style after picking
                string _newImage = "";
                DBMSTableDef table = null;
                int gType = -1;

                IList<ListItem> geoList = new List<ListItem>();
                IList<ListItem> rasterList = new List<ListItem>();

                foreach (ListItem item in lvTables.SelectedItems)
                {
                    if (item.GeometryTypes != 4)
                    {
                        geoList.Add(item);
                        if (gType == -1)
                        {
                            gType = item.GeometryTypes;
                            if (gType == -1)
                                gType = 3;
                        }
                        else if (item.GeometryTypes != gType)
                        {
                            gType = 3;
                        }

                        if (customizedTables.ContainsKey(item.TableName) && String.IsNullOrEmpty(_selectedStyleStr))
                        {
                            table = customizedTables[item.TableName];
                            _selectedStyleStr = table.Style;
                        }
                    }
                    else
                    {
                        rasterList.Add(item);
                        if (customizedTables.ContainsKey(item.TableName) && String.IsNullOrEmpty(_selectedImageStr))
                        {
                            table = customizedTables[item.TableName];
                            _selectedImageStr = table.Style;
                        }
                    }
                }

                // A mixed selection shows a notice and then opens the picker twice, once for each
                // group.
                if (rasterList.Count > 0 && geoList.Count > 0)
                {
                    MessageBox.Show(Properties.Resources.DBMS_OpenMultiple_DistinctTables_Msg, Properties.Resources.DBMS_OpenMultiple_DistinctTables_Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                    _newStyle = _controller.StylePicker(_selectedStyleStr, gType);
                    _newImage = _controller.StylePicker(_selectedImageStr, 4);
                }
                else if(geoList.Count>0)
                {
                    _newStyle = _controller.StylePicker(_selectedStyleStr, gType);
                }
                else
                {
                    _newImage = _controller.StylePicker(_selectedImageStr, 4);
                }

                // When both pickers return empty, nothing changes. Otherwise each row gets the
                // style of its group, and rows with GeometryTypes 99 are left out.
                foreach (ListItem item in lvTables.SelectedItems)
                {
                    if (_newStyle == "" && _newImage == "")
                    {
                        return;
                    }
                    else if (item.GeometryTypes != 4 && _newStyle != "" && item.GeometryTypes != 99)
                    {
                        addCustomStyleToTable(item, table, _newStyle);
                    }
                    else if (item.GeometryTypes == 4 && _newImage != "" && item.GeometryTypes != 99)
                    {
                        addCustomStyleToTable(item, table, _newImage);
                    }
                }
            }

            
        }

        /// <summary>
        /// Styling a table also picks it. A new definition here holds the file, name, owner, style,
        /// table metadata and map/selection limits, and other unset fields are filled in at open time.
        /// </summary>
        private void addCustomStyleToTable(ListItem item, DBMSTableDef table, String style)
        {
            // Picking here does not refresh the checked count text; that happens at the next
            // Check_Changed.
            if (!item.IsPicked)
            {
                item.IsPicked = true;
            }

            // update custom list
            if (customizedTables.ContainsKey(item.TableName))
            {
                // customized, update style
                table = customizedTables[item.TableName];
                table.Style = style;
            }
            else
            {
                // create new customized and add style
                table = new DBMSTableDef();
                table.TabFile = Path.Combine(FolderName, item.TableName + ".tab");
                table.TableName = item.TableName;
                table.OwnerName = Schema;
                table.Style = style;
                // The map and selection limits apply only while their checkboxes are both checked
                // and enabled.
                table.LimitToMapper = (chkBoxLimitUsingCurrentMap.IsChecked.GetValueOrDefault(false)) && (chkBoxLimitUsingCurrentMap.IsEnabled);
                table.LimitToSelection = (chkBoxLimitToSelection.IsChecked.GetValueOrDefault(false)) && (chkBoxLimitToSelection.IsEnabled);
                table.RowCount = item.RowCount;
                table.InMapCatalog = item.IsInMapCatalog;
                table.IsGeography = item.IsGeography;
                table.SpatialType = item.SpatialType;
                table.Srid = item.Srid;
                table.CoordSysName = item.CoordSysName;
                table.XColumnName = item.XColumnName;
                table.YColumnName = item.YColumnName;
                table.GeometryTypes = item.GeometryTypes;
                
                // Adding under the table name means a later Options, Aggregate or Locations edit
                // picks up this same definition.
                customizedTables.Add(table.TableName, table);
                                    
                item.IsCustomized = true;
                Customize_Changed();
            }
        }

        /// <summary>
        /// Edits one table's settings. An existing definition is passed as is; otherwise a new one
        /// is seeded from the current controls. The result is stored and the row marked picked and
        /// customized only when TableOptionsDialog returns true. OptionsDialogUsed then excludes
        /// the row from btnOk_Click's large-table and overwrite checks.
        /// </summary>
        private void buttonOptions_Click(object sender, RoutedEventArgs e)
        {
            if (lvTables.SelectedItem != null)
            {
                DBMSTableDef table = null;

                ListItem li = lvTables.SelectedItem as ListItem;

                if (li == null)
                {
                    return;
                }

                string table_name = li.TableName;

                // editing customized table settings
                if (customizedTables.ContainsKey(table_name))
                {
                    // customized, populate fields
                    table = customizedTables[table_name];
                }
                else
                {
                    // not customized, initialize new one
                    table = new DBMSTableDef();
                    // The seed copies the general options so the Options dialog opens showing the
                    // dialog-wide choices.
                    table.Limit = chkBoxLimit.IsChecked.HasValue ? chkBoxLimit.IsChecked.Value : false;
                    table.LimitVal = TxtLimt.Text;
                    table.Linked = rbLinked.IsChecked;
                    table.LimitToMapper = (chkBoxLimitUsingCurrentMap.IsChecked.GetValueOrDefault(false)) && (chkBoxLimitUsingCurrentMap.IsEnabled);
                    table.LimitToSelection = chkBoxLimitToSelection.IsChecked;
                    table.Cache = cbCache.IsChecked;
                    table.TabFile = Path.Combine(FolderName, table_name + ".tab");
                    table.TableName = table_name;
                    table.OwnerName = Schema;
                    if (_controller.IsOracleConnection())
                    {
                        table.AutoKey = true;
                    }
                }
                if (_controller.TableOptionsDialog(table))
                {
                    // put into customizedTables
                    customizedTables[table_name] = table;

                    // mark table as selected and customized, update tooltip

                    li.IsPicked = true;
                    li.IsCustomized = true;

                    li.OptionsDialogUsed = true;

                    li.SetToolTip(table);

                    // update custom count msg
                    Customize_Changed();

                    // update checked count msg
                    Check_Changed();
                }
            }
        }

        /// <summary>
        /// Space toggles the picks of the selected rows: if every selected row is picked, all
        /// become unpicked; otherwise all become picked. For example, with 3 selected and 1 picked,
        /// all 3 become picked. Key repeats are ignored, and marking the event handled keeps the
        /// ListView from acting on the key itself.
        /// </summary>
        private void lvTables_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.IsRepeat)
            {
                return;
            }
            if (e.Key == Key.Space)
            {
                // if even one item is checked, uncheck all; otherwise check all
                int num_checked = 0;
                foreach (ListItem item in lvTables.SelectedItems)
                {
                    if (item.IsPicked)
                        num_checked++;
                }
                foreach (ListItem item in lvTables.SelectedItems)
                {
                    item.IsPicked = (num_checked != lvTables.SelectedItems.Count);
                    item.SetToolTip(customizedTables.ContainsKey(item.TableName) ? customizedTables[item.TableName] : null);
                }
                e.Handled = true;
                Check_Changed();
            }
        }

        /// <summary>
        /// Checked and Unchecked share one handler; the routed event name tells them apart.
        /// </summary>
        private void checkbox_Checked(object sender, RoutedEventArgs e)
        {
            handleCheckboxStateChange(sender, e);
        }

        private void checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            handleCheckboxStateChange(sender, e);
        }

        private void handleCheckboxStateChange(object sender, RoutedEventArgs e)
        {
            //checkbox states can be changed directly using mouse click on the checkbox
            //or using the keyboard. this method is called by both the Checked and Unchecked events
            //from  mouse or keyboard events.

            CheckBox checkBox = sender as CheckBox;

            if (checkBox == null)
            {
                return;
            }

            // The checkbox's DataContext is the row's ListItem.
            ListItem changeditem = (ListItem)checkBox.DataContext;

            //if someone clicks on the checkbox but not in the row first,
            //we want to mark the row as selected as well as the checkbox.
            //add it to the ListView's current selection list.
            if (changeditem != null && (!(lvTables.SelectedItems.Contains(changeditem))))
            {
                lvTables.SelectedItem = changeditem;
            }

            //don't always want to set all the selected rows. only if the checkbox was clicked directly.
            if (_checkboxHandlerFirstPass)
            {
                _checkboxHandlerFirstPass = false;

                foreach (ListItem item in lvTables.SelectedItems)
                {
                    // Every selected row takes the new state and gets a tooltip rebuilt from its
                    // definition, if any.
                    item.IsPicked = e.RoutedEvent.Name.CompareTo("Checked") == 0;
                    item.SetToolTip(customizedTables.ContainsKey(item.TableName) ? customizedTables[item.TableName] : null);
                }

                _checkboxHandlerFirstPass = true;
            }

            Check_Changed();
        }

        /// <summary>
        /// Runs once the window has been shown: maximizes it when it closed maximized, selects and
        /// focuses the first row, and sets the row count text. The Locations button is hidden here
        /// by disableSelectByLocationDialog instead of by disableAggregateDialog.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            if (_maximized)
            {
                WindowState = WindowState.Maximized;
            }

            // Set focus to table list
            lvTables.Focus();

            if (lvTables.Items.Count > 0)
            {
                lvTables.SelectedIndex = 0;
            }

            if(lvTables.Items.Count==1)
            {
                tbTablesCount.Text = String.Format(Properties.Resources.DBMS_OpenMultiple_Table_Listed_Label, lvTables.Items.Count.ToString());
            }
            else
            {
                tbTablesCount.Text = String.Format(Properties.Resources.DBMS_OpenMultiple_Tables_Listed_Label, lvTables.Items.Count.ToString());
            }

            buttonAggregate.IsEnabled = !disableAggregateDialog;
            buttonLocations.IsEnabled = !disableSelectByLocationDialog;

            if (disableAggregateDialog || !_controller.IsSnowflakeConnection())
            {
                buttonAggregate.Visibility = Visibility.Collapsed;
            }

            if (disableSelectByLocationDialog || !_controller.IsSnowflakeConnection())
            {
                    buttonLocations.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Loads the tables of a newly chosen schema. Programmatic changes under initializingFlag
        /// are ignored. Under noSchemaFlag the prompt is skipped. Otherwise processSelectedTables
        /// may open picked tables, and a cancel puts LastSchema back and reloads nothing.
        /// ButtonRefresh_OnClick calls this with null arguments to reload the current schema.
        /// </summary>
        private void cbOwners_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!initializingFlag)
            {
                bool cont = true;
                if (!noSchemaFlag)
                {
                    // prompt to open/customize tables 
                    cont = processSelectedTables();
                    if (!cont)
                    {
                        initializingFlag = true;
                        // The revert runs under initializingFlag so that it does not re-enter this
                        // handler.
                        cbOwners.SelectedValue = LastSchema;
                        initializingFlag = false;
                    }
                }


                if (cont)
                {
                    if (cbOwners.SelectedItem != null)
                    {
                        Schema = cbOwners.SelectedItem.ToString();
                        LastSchema = Schema;
                    }
                    else
                    {
                        Schema = "";
                    }
                    // The schema is recorded for this connection so a later Init on the same
                    // connection reselects it.
                    if (ConnsAndSchemaList.ContainsKey(LastDatabaseName))
                    {
                        ConnsAndSchemaList[LastDatabaseName] = Schema;
                    }
                    else
                    {
                        ConnsAndSchemaList.Add(LastDatabaseName, Schema);
                    }

                    using (new WaitCursor())
                    {
                        // fill in listbox with tables for this user
                        UpdateTableListView(Schema);

                        // reset counts
                        Customize_Changed();
                        Check_Changed();
                    }
                }
            }
        }

        /// <summary>
        /// Toggles between selecting and unselecting all rows currently visible through the filter.
        /// </summary>
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (lvTables.SelectedItems.Count == lvTables.Items.Count)
            {
                lvTables.UnselectAll();
            }
            else
            {
                lvTables.SelectAll();
            }
        }

        /// <summary>
        /// Linked mode disables the cache checkbox, but its value is still stored and copied into
        /// new definitions.
        /// </summary>
        private void rbLinked_Click(object sender, RoutedEventArgs e)
        {
            //radio button
            rbLinked.IsChecked = true;
            rbLive.IsChecked = false;

            //disable and gray out cache checkbox
            cbCache.IsEnabled = false;
            cbCache.Opacity = 50;
        }

        private void rbLive_Click(object sender, RoutedEventArgs e)
        {
            //radio button
            rbLive.IsChecked = true;
            rbLinked.IsChecked = false;

            //enable and make cache normal again.
            cbCache.IsEnabled = true;
            cbCache.Opacity = 100;
        }

        /// <summary>
        /// A maximized window saves its RestoreBounds so the next dialog reopens at the normal size
        /// and window_Loaded maximizes it again.
        /// </summary>
        private void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                _t = RestoreBounds.Top;
                _l = RestoreBounds.Left;
                _w= RestoreBounds.Width;
                _h = RestoreBounds.Height;
                _maximized = true;
            }
            else
            {
                _t = Top;
                _l = Left;
                _w = Width;
                _h = Height;
                _maximized = false;
            }
        }

        /// <summary>
        /// Runs when the list is loaded, so a connection with a single table opens with that table
        /// already picked.
        /// </summary>
        private void lvTables_Loaded(object sender, RoutedEventArgs e)
        {
            CheckOffSingleTableInDB();
        }

        /// <summary>
        /// Picks the only row when there is at most one schema and exactly one table. The checked
        /// count text is not refreshed here.
        /// </summary>
        private void CheckOffSingleTableInDB()
        {
            if (cbOwners.Items.Count <= 1 && lvTables.Items.Count == 1)
            {
                ListItem item = lvTables.Items[0] as ListItem;
                if (item != null)
                {
                    item.IsPicked = true;
                }
            }
        }

        /// <summary>
        /// Switches to another saved connection. After processSelectedTables, a cancel reverts the
        /// combo to LastDatabaseName under initializingFlag. Otherwise ResetConnection returns the
        /// new connect string, an empty one leaves the dialog unchanged, and on success the control
        /// values are stored and Init reruns with resetConnectionFlag true.
        /// </summary>
        private void cbConnections_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!initializingFlag)
            {
                // check if any selected can be opened or customized before switching (prompt in same manner as ok)
                bool cont = processSelectedTables();
                if (!cont)
                {
                    initializingFlag = true;
                    cbConnections.SelectedValue = LastDatabaseName;
                    initializingFlag = false;
                }

                if (cbConnections.SelectedItem != null && cont)
                {
                    using (new WaitCursor())
                    {
                        string connString = _controller.ResetConnection(cbConnections.SelectedItem.ToString());
                        if (connString != "")
                        {
                            // retain settings
                            Limit = chkBoxLimit.IsChecked.Value;
                            LimitVal = TxtLimt.Text.Trim();
                            Linked = rbLinked.IsChecked.Value;
                            LimitToMap = chkBoxLimitUsingCurrentMap.IsChecked.Value;
                            LimitToSelection = chkBoxLimitToSelection.IsChecked.Value;
                            Cache = cbCache.IsChecked.Value;
                            TabFileFolder = FolderName;
                            ReadOnly = cbReadOnly.IsChecked.Value;
                            PreferredView = IndexToPreferredView(cmbView.SelectedIndex);
                            Init(cbConnections.SelectedItem.ToString(), connString, PreferredView, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a connection through the controller and switches to it, after the same prompt as
        /// a connection change. Limit and LimitVal are not stored here, so Init restores the values
        /// last stored in them.
        /// </summary>
        private void btnNewConn_Click(object sender, RoutedEventArgs e)
        {
            // check if any selected can be opened or customized before switching (prompt in same manner as ok)
            if (processSelectedTables())
            {
                string selectValue = "";
                selectValue = _controller.NewDBMSConnection();
                if (selectValue != "")
                {
                    using (new WaitCursor())
                    {
                        string connString = _controller.ResetConnection(selectValue);
                        if (connString != "")
                        {
                            // retain settings
                            Linked = rbLinked.IsChecked.Value;
                            LimitToMap = chkBoxLimitUsingCurrentMap.IsChecked.Value;
                            LimitToSelection = chkBoxLimitToSelection.IsChecked.Value;
                            Cache = cbCache.IsChecked.Value;
                            TabFileFolder = FolderName;
                            ReadOnly = cbReadOnly.IsChecked.Value;
                            PreferredView = IndexToPreferredView(cmbView.SelectedIndex);
                            Init(selectValue, connString, PreferredView, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans all rows the way btnOk_Click does, but only picked non-customized rows are checked
        /// for existing and open files, and large tables are not considered. Results accumulate
        /// into the caller's ref arguments, and the return value tells whether anything is picked.
        /// </summary>
        private bool hasCheckedTables(ref string overwriteTablesList, ref string customizedNotCheckedTablesList, ref string alreadyOpenTablesList, ref int overwriteTablesCount)
        {
            bool checkedCount = false;

            foreach (ListItem item in lvTables.Items.SourceCollection)
            {
                if (item.IsPicked)
                {
                    checkedCount = true;
                }

                if (item.IsPicked && !item.IsCustomized)
                {
                    string dest = Path.Combine(FolderName, item.TableName + ".tab");

                    if (File.Exists(dest))
                    {
                        overwriteTablesCount = overwriteTablesCount + 1;
                        if (overwriteTablesCount < 26)
                        {
                            overwriteTablesList = overwriteTablesList + dest + "\n";
                        }
                        else
                        {
                            if (overwriteTablesCount == 26)
                            {
                                overwriteTablesList = overwriteTablesList + "...\n";
                            }
                        }
                        if (_controller.IsFileOpen(dest))
                        {
                            alreadyOpenTablesList = alreadyOpenTablesList + dest + "\n";
                        }
                    }
                }

                if (item.IsCustomized && !item.IsPicked)
                {
                    if (!string.IsNullOrEmpty(customizedNotCheckedTablesList))
                        customizedNotCheckedTablesList += ", ";
                    customizedNotCheckedTablesList += item.TableName;
                }
            }
            return checkedCount;
        }

        /// <summary>
        /// Asks what to do with picked tables before a switch. With nothing picked it returns true
        /// without asking. Cancel returns false so the caller stays; No returns true and switches
        /// without opening. Yes runs the open, customized and overwrite checks; any refusal returns
        /// false, otherwise OpenSelectedTables runs and true is returned whatever it reports.
        /// </summary>
        private bool processSelectedTables()
        {
            bool cont = true;
            MessageBoxResult result = MessageBoxResult.None;

            string overwriteTablesList = "";
            string customizedNotCheckedTablesList = "";
            string alreadyOpenTablesList = "";

            int overwriteTablesCount = 0;

            if (hasCheckedTables(ref overwriteTablesList, ref customizedNotCheckedTablesList, ref alreadyOpenTablesList, ref overwriteTablesCount))
            {
                string str = Properties.Resources.DBMS_OpenMultiple_View_OpenSelectedTables;
                string strTitle = Properties.Resources.DBMS_OpenMultiple_View_OpenSelectedTablesLable;
                // DefaultDesktopOnly shows the box on the default desktop, with Cancel as the
                // default button.
                result = MessageBox.Show(str, strTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel, MessageBoxOptions.DefaultDesktopOnly);

                if (result == MessageBoxResult.Cancel)
                {
                    cont = false;
                }
                else if (result == MessageBoxResult.No)
                {
                    cont = true;
                }
                else if (result == MessageBoxResult.Yes)
                {
                    bool doOpen = true;
                    if (!string.IsNullOrEmpty(alreadyOpenTablesList))
                    {
                        MessageBox.Show(string.Format(Properties.Resources.DBMS_OpenMultiple_TabFilesAlreadyOpen, alreadyOpenTablesList), Properties.Resources.DBMS_OpenMultiple_AlreadyOpen_Label, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        doOpen = false;
                        cont = false;
                    }

                    if (!string.IsNullOrEmpty(customizedNotCheckedTablesList) && doOpen)
                    {
                        if (MessageBox.Show(string.Format(Properties.Resources.DBMS_OpenMultiple_Customized_Label, customizedNotCheckedTablesList), Properties.Resources.DBMS_OpenMultiple_Customized_Msg, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                        {
                            doOpen = false;
                            cont = false;
                        }
                    }

                    if (overwriteTablesCount > 0 && doOpen)
                    {
                        if (MessageBox.Show(string.Format(Properties.Resources.DBMS_OpenMultiple_Overwrite_Label, overwriteTablesCount, overwriteTablesList), Properties.Resources.DBMS_OpenMultiple_OverwriteTabFiles, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                        {
                            doOpen = false;
                            cont = false;
                        }
                    }

                    if (doOpen)
                    {
                        OpenSelectedTables();
                    }
                }
            }
            return cont;
        }

        /// <summary>
        /// F1 opens the same help as the Help button.
        /// </summary>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                _controller.ShowHelp();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rejects any typed input that is not all digits, so signs and separators never reach the
        /// limit box.
        /// </summary>
        private void NumberTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// Clamps the limit to Int32.MaxValue. For example "3000000000" becomes "2147483647" with
        /// the caret moved to the end. Text too long to parse as Int64 is left unchanged.
        /// </summary>
        private void NumberTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // check if value is too large

            long checkTxtLimt;
            if (Int64.TryParse(TxtLimt.Text, out checkTxtLimt))
            {
                if (checkTxtLimt > Int32.MaxValue )
                {
                    TxtLimt.Text = Int32.MaxValue.ToString();
                    TxtLimt.CaretIndex = TxtLimt.Text.Length;
                }
            }
            

        }

        /// <summary>
        /// Accepts one or more ASCII digits; an empty string is rejected.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("^[0-9]+$");
            return regex.IsMatch(text);
        }

        private void ChkBoxLimit_Click(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// Filters on the Search event only when the box has text. The match is a case-insensitive
        /// substring test on TableName, so "ord" shows "ORDERS". Hidden rows stay in
        /// SourceCollection and still count toward picks.
        /// </summary>
        private void SearchByNameTxt_Search(object sender, RoutedEventArgs e)
        {
            var searchBox = sender as TeltaTro.MelsaNex.Controls.SearchBoxUserControl;
            if (searchBox != null)
            {
                if (searchBox.SearchTermsBox.HasText)
                {
                    var searchitem = searchBox.SearchTermsBox.Text;
                   
                    this.lvTables.Items.Filter = obj =>
                    {
                        ListItem item = (ListItem)obj;
                        if (item == null)
                        {
                            return false;
                        }
                        string itemname = item.TableName.ToUpper();
                        if (String.IsNullOrEmpty(itemname))
                        {
                            return false;
                        }
                        return (itemname.ToUpper().IndexOf(searchitem.ToUpper(), StringComparison.OrdinalIgnoreCase) > -1);
                    };
                }
            }
        }

        /// <summary>
        /// Emptying the search box removes the filter and shows every row again.
        /// </summary>
        private void SearchByNameTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            var searchBox = sender as TeltaTro.MelsaNex.Controls.SearchBoxUserControl;
            if (searchBox != null)
            {
                if (searchBox.SearchTermsBox.Text.Length == 0 )
                {
                    this.lvTables.Items.Filter = null;
                    this.lvTables.Items.Refresh();
                }

            }
        }

        private void ChkBoxLimitUsingCurrentMap_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ChkBoxWarning_OnClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Same flow as buttonOptions_Click, but through BuildAggregationQueryDialog with true, and
        /// a new definition also copies the row metadata and its tooltip. Clearing
        /// OptionsDialogUsed brings the table back under btnOk_Click's overwrite check; being
        /// customized, it is never treated as large.
        /// </summary>
        private void ButtonAggregate_OnClick(object sender, RoutedEventArgs e)
        {
            if (lvTables.SelectedItem != null)
            {
                DBMSTableDef table = null;

                ListItem li = lvTables.SelectedItem as ListItem;

                if (li == null)
                {
                    return;
                }

                string tableName = li.TableName;

                // editing customized table settings
                if (customizedTables.ContainsKey(tableName))
                {
                    // customized, populate fields
                    table = customizedTables[tableName];
                }
                else
                {
                    // not customized, initialize new one
                    table = new DBMSTableDef();
                    table.Limit = chkBoxLimit.IsChecked.HasValue ? chkBoxLimit.IsChecked.Value : false;
                    table.LimitVal = TxtLimt.Text;
                    table.Linked = rbLinked.IsChecked;
                    table.RowCount = li.RowCount;
                    table.LimitToMapper = chkBoxLimitUsingCurrentMap.IsChecked;
                    table.LimitToSelection = chkBoxLimitToSelection.IsChecked;
                    table.InMapCatalog = li.IsInMapCatalog;
                    table.Cache = cbCache.IsChecked;
                    table.TabFile = Path.Combine(FolderName, tableName + ".tab");
                    table.TableName = tableName;
                    table.OwnerName = Schema;
                    table.MappableOption = IndexToMappableOption(cmbMakeMappableOption.SelectedIndex);
                    table.GeometryTypes = li.GeometryTypes;
                    table.IsGeography = li.IsGeography;
                    table.SpatialType = li.SpatialType;
                    table.Srid = li.Srid;
                    table.CoordSysName = li.CoordSysName;
                    table.XColumnName = li.XColumnName;
                    table.YColumnName = li.YColumnName;
                    li.SetToolTip(table);
                    table.ToolTip = li.ToolTip;
                    if (_controller.IsOracleConnection())
                    {
                        table.AutoKey = true;
                    }
                }
                if (_controller.BuildAggregationQueryDialog(table, true))
                {
                    // put into customizedTables
                    customizedTables[tableName] = table;

                    // mark table as selected and customized, update tooltip

                    li.IsPicked = true;
                    li.IsCustomized = true;
                    
                    li.OptionsDialogUsed = false;
                    li.SetToolTip(table);

                    // update custom count msg
                    Customize_Changed();

                    // update checked count msg
                    Check_Changed();
                }
            }

        }

        /// <summary>
        /// Clears the controller's last owner and reruns the schema handler, which may prompt about
        /// picked tables before reloading.
        /// </summary>
        private void ButtonRefresh_OnClick(object sender, RoutedEventArgs e)
        {
            _controller.ClearLastOwner();
            cbOwners_SelectionChanged(sender, null);
        }

        /// <summary>
        /// Sends a fixed command string to the controller; the dialog's own state is not changed.
        /// </summary>
        private void ButtonCloseTables_OnClick(object sender, RoutedEventArgs e)
        {
            _controller.RunMapBasicCommand("run menu command 103");
        }

        /// <summary>
        /// Same flow as ButtonAggregate_OnClick, but BuildAggregationQueryDialog gets false and
        /// OptionsDialogUsed is left as it was.
        /// </summary>
        private void ButtonLocations_OnClick(object sender, RoutedEventArgs e)
        {
            if (lvTables.SelectedItem != null)
            {
                DBMSTableDef table = null;

                ListItem li = lvTables.SelectedItem as ListItem;

                if (li == null)
                {
                    return;
                }

                string tableName = li.TableName;

                // editing customized table settings
                if (customizedTables.ContainsKey(tableName))
                {
                    // customized, populate fields
                    table = customizedTables[tableName];
                }
                else
                {
                    // not customized, initialize new one
                    table = new DBMSTableDef();
                    table.Limit = chkBoxLimit.IsChecked.HasValue ? chkBoxLimit.IsChecked.Value : false;
                    table.LimitVal = TxtLimt.Text;
                    table.Linked = rbLinked.IsChecked;
                    table.RowCount = li.RowCount;
                    table.LimitToMapper = chkBoxLimitUsingCurrentMap.IsChecked;
                    table.Cache = cbCache.IsChecked;
                    table.TabFile = Path.Combine(FolderName, tableName + ".tab");
                    table.TableName = tableName;
                    table.OwnerName = Schema;
                    table.MappableOption = IndexToMappableOption(cmbMakeMappableOption.SelectedIndex);
                    table.GeometryTypes = li.GeometryTypes;
                    table.IsGeography = li.IsGeography;
                    table.Srid = li.Srid;
                    table.CoordSysName = li.CoordSysName;
                    table.XColumnName = li.XColumnName;
                    table.YColumnName = li.YColumnName;
                    li.SetToolTip(table);
                    table.ToolTip = li.ToolTip;
                    if (_controller.IsOracleConnection())
                    {
                        table.AutoKey = true;
                    }
                }
                if (_controller.BuildAggregationQueryDialog(table, false))
                {
                    // put into customizedTables
                    customizedTables[tableName] = table;

                    // mark table as selected and customized, update tooltip

                    li.IsPicked = true;
                    li.IsCustomized = true;

                    li.SetToolTip(table);

                    // update custom count msg
                    Customize_Changed();

                    // update checked count msg
                    Check_Changed();
                }
            }
        }

        private void ChkBoxLimitToSelection_Click(object sender, RoutedEventArgs e)
        {
        }

        #region Class for Unsupported Types

        /// <summary>
        /// Bindable name and type pair. Name raises PropertyChanged only when the value changes;
        /// Type raises it on every set.
        /// </summary>
        public class DBMSColumn : INotifyPropertyChanged
        {
            private string _name;
            private uint _allTypeType;

            public string Name
            {
                get { return _name; }
                set
                {
                    if (value != _name)
                    {
                        _name = value;
                        NotifyPropertyChanged("Name");
                    }
                }
            }

            public UInt32 Type
            {
                get { return _allTypeType; }
                set
                {
                    _allTypeType = value;
                    NotifyPropertyChanged("Type");

                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void NotifyPropertyChanged(String propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        #endregion

        #region ListItem Class

        // class to hold table name and checkbox status
        public class ListItem : INotifyPropertyChanged
        {
            /// <summary>
            /// Row model bound to the table list. GeometryTypes and RowCount start at -1, which
            /// SetToolTip shows as an unknown row count and the geometry checks treat as outside 0
            /// to 4.
            /// </summary>
            private string _tableName;
            private bool _isPicked;
            private bool _isCustomized;
            private bool _optionsDialogUsed;
            private int geometryTypes = -1;
            private int _rowCount = -1;
            private bool _isInMapCatalog;
            private bool _isGeography;
            private string _toolTip;
            private double _spatialType;
            private int _srid;
            private string _coordSysName;
            private string _xColumnName;
            private string _yColumnName;

            public string TableName
            {
                get { return _tableName; }
                set
                {
                    if (value != _tableName)
                    {
                        _tableName = value;
                        NotifyPropertyChanged("TableName");
                    }
                }
            }

            /// <summary>
            /// A customized table shows a trailing "*". The setter ignores its value and only
            /// raises a change notification; IsCustomized raises the same notification.
            /// </summary>
            public string DisplayName
            {
                get
                {
                    if (_isCustomized)
                        return _tableName + "*";
                    else
                        return _tableName;
                }
                set
                {
                    NotifyPropertyChanged("DisplayName");
                }
            }

            /// <summary>
            /// Setting RowCount rebuilds the tooltip without a definition, so a customized tooltip
            /// is replaced by the plain one.
            /// </summary>
            public int RowCount
            {
                get { return _rowCount; }
                set {
                    _rowCount = value;
                    NotifyPropertyChanged("RowCount");
                    SetToolTip();
                }
            }

            public int GeometryTypes
            {
                get { return geometryTypes; }
                set
                {
                    geometryTypes = value;
                    NotifyPropertyChanged("GeometryTypes");
                }
            }

            /// <summary>
            /// Raises a change notification only when the text differs from the current tooltip.
            /// </summary>
            public string ToolTip
            {
                get { return _toolTip; }
                set
                {
                    if (value.CompareTo(_toolTip) != 0)
                    {
                        _toolTip = value;
                        NotifyPropertyChanged("ToolTip");
                    }
                }
            }

            public bool IsPicked
            {
                get { return _isPicked; }
                set
                {
                    if (value != _isPicked)
                    {
                        _isPicked = value;
                        NotifyPropertyChanged("IsPicked");
                    }
                }
            }

            /// <summary>
            /// Raises DisplayName and ToolTip notifications too, so the "*" marker and tooltip
            /// binding refresh.
            /// </summary>
            public bool IsCustomized
            {
                get { return _isCustomized; }
                set
                {
                    if (value != _isCustomized)
                    {
                        _isCustomized = value;
                        NotifyPropertyChanged("IsCustomized");
                        NotifyPropertyChanged("DisplayName");
                        NotifyPropertyChanged("ToolTip");
                    }
                }
            }

            public bool OptionsDialogUsed
            {
                get { return _optionsDialogUsed; }
                set
                {
                    if (value != _optionsDialogUsed)
                    {
                        _optionsDialogUsed = value;
                        NotifyPropertyChanged("OptionsDialogUsed");
                        
                    }
                }
            }

            public bool IsInMapCatalog
            {
                get { return _isInMapCatalog; }
                set
                {
                    if (value != _isInMapCatalog)
                    {
                        _isInMapCatalog = value;
                        NotifyPropertyChanged("IsInMapCatalog");

                    }
                }
            }

            public bool IsGeography
            {
                get { return _isGeography; }
                set
                {
                    if (value != _isGeography)
                    {
                        _isGeography = value;
                        NotifyPropertyChanged("IsGeography");

                    }
                }
            }

            public double SpatialType
            {
                get { return _spatialType; }
                set
                {
                    _spatialType = value;
                    NotifyPropertyChanged("SpatialType");
                }
            }

            public int Srid
            {
                get { return _srid; }
                set
                {
                    _srid = value;
                    NotifyPropertyChanged("Srid");
                }
            }

            public string CoordSysName
            {
                get { return _coordSysName; }
                set
                {
                    _coordSysName = value;
                    NotifyPropertyChanged("CoordSysName");
                }
            }

            public string XColumnName
            {
                get { return _xColumnName; }
                set
                {
                    _xColumnName = value;
                    NotifyPropertyChanged("XColumnName");
                }
            }

            public string YColumnName
            {
                get { return _yColumnName; }
                set
                {
                    _yColumnName = value;
                    NotifyPropertyChanged("YColumnName");
                }
            }

            
            /// <summary>
            /// A new row starts unpicked and uncustomized, with a tooltip for unknown rows.
            /// </summary>
            public ListItem()
            {
                TableName = null;
                IsPicked = false;
                IsCustomized = false;
                SetToolTip();
            }

            /// <summary>
            /// Builds the tooltip as lines: row count ("N0" adds group separators, 1234567 shows as
            /// "1,234,567" in an English culture), then geography or an SRID greater than 0, then
            /// map catalog membership, then a state line. An unpicked row says not checked, and a
            /// picked row without a definition says not customized. With a definition it shows the
            /// .tab path, link mode, read-only and any query.
            /// </summary>
            public void SetToolTip(DBMSTableDef table = null)
            {
                // set tooltip
                string row_str = "";
                string limit_str = "";
                string in_mapcat_str = "";
                string srid = "";
                if (IsGeography)
                {
                    srid = Properties.Resources.DBMS_OpenMultiple_Geography + "\n";
                }
                else if (Srid > 0)
                {
                    srid = String.Format(Properties.Resources.DBMS_OpenMultiple_Srid, Srid) + "\n";
                }
                
                if (RowCount < 0)
                {
                    row_str = Properties.Resources.DBMS_OpenMultiple_RowsUnknown + "\n";
                }
                else
                {
                    row_str = String.Format(Properties.Resources.DBMS_OpenMultiple_Rows, RowCount.ToString("N0")) + "\n";
                }
                
                if (IsInMapCatalog)
                {
                    in_mapcat_str = Properties.Resources.DBMS_OpenMultiple_InMapCatalog + "\n";
                }

                if (!IsPicked)
                {
                    ToolTip = row_str + srid + in_mapcat_str + Properties.Resources.DBMS_OpenMultiple_Not_Checked;
                }
                else if (table == null)
                {
                    ToolTip = row_str + srid + in_mapcat_str + Properties.Resources.DBMS_OpenMultiple_Not_Customized;
                }
                else
                {
                    string link = Properties.Resources.DBMS_OpenMultiple_Customized_Link;
                    // Linked false with Cache true gives the live-cache text; Linked false with
                    // Cache null or false gives live without cache. Linked true or null keeps the
                    // link text.
                    if (table.Linked == false && table.Cache == true)
                    {
                        link = Properties.Resources.DBMS_OpenMultiple_Customized_LiveCache;
                    }
                    else if (table.Linked == false && (table.Cache == null || table.Cache == false))
                    {
                        link = Properties.Resources.DBMS_OpenMultiple_Customized_LiveNoCache;
                    }
                    
                    string rw = (table.ReadOnly==null || table.ReadOnly==false) ? "" : Properties.Resources.DBMS_OpenMultiple_Customized_ReadOnly;
                    
                    string query = String.Format(Properties.Resources.DBMS_OpenMultiple_Customized_Options_Msg, table.TabFile, link, rw);

                    if (!String.IsNullOrEmpty(table.Query))
                    {
                        query = query + "\n" + table.Query;
                    }

                    int limitValue;
                    // The limit line appears only when Limit is set and LimitVal parses to an int
                    // above 0; "0" or "" is left out.
                    if (table.Limit && int.TryParse(table.LimitVal, out limitValue) && limitValue > 0)
                    {
                        limit_str = "\n" + String.Format(Properties.Resources.DBMS_OpenTable_Limit_Value_Msg, table.LimitVal);
                        ToolTip = row_str + srid + in_mapcat_str + query + limit_str;
                    }
                    else
                    {
                        ToolTip = row_str + srid + in_mapcat_str + query;
                    }
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void NotifyPropertyChanged(String propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

        }

        #endregion


        #region DBMS Classes

        /// <summary>
        /// Definition of one table to open. Its nullable members mean "not set", so
        /// OpenSelectedTables fills them from the dialog controls while set ones keep their
        /// per-table values.
        /// </summary>
        public class DBMSTableDef
        {
            public bool AutoKey { get; set; }
            public bool Expert { get; set; }
            public List<int> SelectedColumns { get; set; }
            public IntPtr RowFilter { get; set; }
            public string RowFilterString { get; set; }
            public string Query { get; set; }
            public int RowCount { get; set; }
            public int GeometryTypes { get; set; }
            public bool InMapCatalog { get; set; }
            public bool IsGeography { get; set; }
            public double SpatialType { get; set; }
            public int Srid { get; set; }
            public string CoordSysName { get; set; }
            public string XColumnName { get; set; }
            public string YColumnName { get; set; }

            public string WorkSpaceVersionName { get; set; }
            public string ParentWorkSpaceName { get; set; }
            public string Variables { get; set; }

            //standard props
            public int? OverrideSpatialObjectType { get; set; }
            public string FriendlyName { get; set; }
            public Boolean? LimitToSelection { get; set; }
            public int? MappableOption { get; set; }
            public Boolean? LimitToMapper { get; set; }
            public bool Limit { get; set; }
            public string LimitVal { get; set; }
            public Boolean? Linked { get; set; }
            public Boolean? Cache { get; set; }
            public int? CacheBehavior { get; set; } // 1 - cache everything; 0 - cache nothing
            public int? CacheThemeRefresh { get; set; }
            public string CacheExpression { get; set; }
            public Boolean? ReadOnly { get; set; }
            public string TabFile { get; set; }
            public int? TabFileFormat { get; set; }
            public int? CharsetNative { get; set; }
            public int? CharsetNativeX { get; set; }
            public string Style { get; set; }
            public string QualName { get; set; }
            public string OwnerName { get; set; }
            public string QuoteChar { get; set; }
            public string TableName { get; set; }
            public string ToolTip { get; set; }

            /// <summary>
            /// Starts with AutoKey and Expert false, an empty column list and a zero RowFilter
            /// handle.
            /// </summary>
            public DBMSTableDef()
            {
                AutoKey = false;
                Expert = false;
                SelectedColumns = new List<int>();
                RowFilter = IntPtr.Zero;
                
            }
        }


        #endregion DBMS Classes
    }
}
