// Namespaces that files of part 001 import but take no type from. Declaring them lets those using
// directives compile; nothing else lives here.
namespace ImageTypeView.Object { }
namespace MiObjectTypes.Types.Object { }
namespace TeltaTro.Engine { }
namespace TeltaTro.Imaging { }
namespace TeltaTro.Mapping { }
namespace TeltaTro.MelsaNex.ApplicationServices { }
namespace TeltaTro.MelsaNex.Client { }
namespace TeltaTro.MelsaNex.Data { }
namespace TeltaTro.MelsaNex.LayerControl.ControlView { }
namespace TeltaTro.MelsaNex.Literals { }
namespace TeltaTro.MelsaNex.Mapping { }
namespace TeltaTro.MelsaNex.Mvp { }
namespace TeltaTro.MelsaNex.Parsing { }
namespace TeltaTro.MelsaNex.Raster { }
namespace TeltaTro.MiSense.Wpf { }
namespace TeltaTro.Styles { }
namespace TeltaTro.Styles.MapBasic { }
namespace TeltaTro.Styles.Thematics { }
namespace TeltaTro.Styles.UI { }
namespace TeltaTro.Tools { }
namespace TeltaTro.Tools.Linq { }
namespace TeltaTro.Windows.Application { }
namespace TeltaTro.Windows.Controls.MapViewControl { }
namespace landetia.Controls { }
