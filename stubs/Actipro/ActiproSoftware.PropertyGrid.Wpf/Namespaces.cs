// Stand-in for Actipro PropertyGrid for WPF: the schema URI of its XAML elements.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/propgrid", "ActiproSoftware.Windows.Controls.PropertyGrid")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/propgrid", "ActiproSoftware.Windows.Controls.PropertyGrid.Primitives")]
[assembly: XmlnsPrefix("http://schemas.actiprosoftware.com/winfx/xaml/propgrid", "propgrid")]
