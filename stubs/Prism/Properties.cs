// Stand-in for the Prism library: the XAML namespace of Prism.Wpf.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsPrefix("http://prismlibrary.com/", "prism")]
