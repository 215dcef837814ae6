using System.Windows;

// Themes/Generic.xaml holds the default templates of this assembly's custom controls (DesignerItem).
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
