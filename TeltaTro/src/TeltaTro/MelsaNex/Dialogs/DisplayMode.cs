namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// How graph size is worked out; the values are stored as they are.
    /// </summary>
    public enum DisplayMode
    {
        /// <summary> Don't display a Graph </summary>
        DisplayOff = 0x00,        

        /// <summary> Use a normalized size based on a specified column </summary>        
        DisplayGraphic = 0x01,

        /// <summary> Use a sliding scale size based on the min and max values </summary>
        DisplayGlobal = 0x02,

        /// <summary> Use the value, in percent, for proporiate size of graph </summary>                
        DisplayValue = 0x03
    }    
}
