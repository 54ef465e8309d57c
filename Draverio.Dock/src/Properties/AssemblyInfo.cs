using System.Windows;

// MDockAdorFloatWindow overrides its DefaultStyleKey, so its style is looked up in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
