using System.Resources;
using System.Windows;

// Control default styles (DeviceHeader, FeatureColorTab, TitleBar) come from Themes/Generic.xaml
// of this assembly; there are no theme-specific dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

// The built-in strings are English, so English counts as a supported culture.
[assembly: NeutralResourcesLanguage("en")]
