namespace TeltaTro.MelsaNex.Dialogs
{
    public class OgrTableDef : EllisTableDef
    {
        /// <summary>
        /// Defaults cover creating a table: Charset starts at 57 and Cache on, so a new table gets
        /// both unless the dialog overrides them.
        /// </summary>
        public OgrTableDef(string datasetPath)
        {
            DatasetPath = datasetPath;
            Charset = 57;
            Cache = true;

            // If Create a table button and ogr driver is web, we should use web table registration.
            WebTable = false;
        }
        public string DriverName { get; set; }     // To open or create a new table.
        public string TableCsys { get; set; }      // To open or create a new table.
        public bool? Cache { get; set; }                // To open or create a new table.
        public string DriverOpenOptions { get; set; }    // To open a new table. 
        public string LayerCreateOptions { get; set; }   // To create a new table.
        public int Charset { get; set; }                // To create a new table.
        public bool? SaveCopyAsTeltaTroTable { get; set; }
        public bool WebTable { get; set; }
    }
}
