// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served: maps the behaviors
// XML namespace onto this assembly so XAML keeps xmlns:b="http://schemas.microsoft.com/xaml/behaviors".
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
