// Stands in for the XAML namespace mapping of MaterialDesignThemes (the package is not served by the registry).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]
