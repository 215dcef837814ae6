/*
 * Holds the settings a dialog list shows for one table opened through an OGR driver: the driver
 * name, the driver open options, a coordinate system string and a web flag. Each string setter
 * returns early when the value is unchanged, so change notifications fire only on a real change.
 * SetToolTip picks a message from the pick state and the given table definition, then prefixes the
 * coordinate system and the dataset path when they are present.
 */
namespace TeltaTro.MelsaNex.Dialogs
{
    public class OGRTableListItem : EllisTableListItem
    {
        private string _csysString;
        private string _driverName;
        private string _driverOpenOptions;

        public bool WebTable { get; set; }

        public string DriverOpenOptions
        {
            get { return _driverOpenOptions; }
            set
            {
                // Returning on an equal value keeps bound views from refreshing when nothing
                // changed.
                if (value == _driverOpenOptions)
                {
                    return;
                }

                _driverOpenOptions = value;
                NotifyPropertyChanged("DriverOpenOptions");
            }
        }

        public string TableCsys
        {
            get { return _csysString; }
            set
            {
                if (value == _csysString)
                {
                    return;
                }

                _csysString = value;
                NotifyPropertyChanged("TableCsys");
            }
        }

        public string DriverName
        {
            get { return _driverName; }
            set
            {
                if (value == _driverName)
                {
                    return;
                }

                _driverName = value;
                NotifyPropertyChanged("DriverName");
            }
        }

        public override void SetToolTip(EllisTableDef table = null)
        {
            try
            {
                if (!IsPicked)
                {
                    ToolTip = landetia.Properties.Resources.GPKG_OpenMultiple_Not_Checked;
                }
                else if (table == null)
                {
                    ToolTip = landetia.Properties.Resources.GPKG_OpenMultiple_Not_Customized;
                }
                else
                {
                    var readOnlyFlag = "";

                    // A null ReadOnly counts as not read-only, so the flag stays empty in the
                    // formatted message.
                    if (table.ReadOnly != null && table.ReadOnly.Value)
                    {
                        readOnlyFlag = landetia.Properties.Resources.GPKG_OpenMultiple_Customized_ReadOnly;
                    }

                    ToolTip = string.Format(landetia.Properties.Resources.GPKG_OpenMultiple_Customized_Options_Msg, table.TabFile, readOnlyFlag);
                }
                //Add csys tip
                if (!string.IsNullOrWhiteSpace(TableCsys))
                {
                    // The coordinate system is prepended first and the dataset path after it, so
                    // the path ends up on top; e.g. path "a.gpkg", csys "X" and message "M" give
                    // "a.gpkg\nX\n\nM".
                    ToolTip = TableCsys + "\n\n" + ToolTip;
                }
                //Adding Dataset path before the string formatted by template to display in 2 lines.
                if (!string.IsNullOrWhiteSpace(DatasetPath))
                {
                    ToolTip = DatasetPath + "\n" + ToolTip;
                }
            }
            catch { }
        }
    }
}
