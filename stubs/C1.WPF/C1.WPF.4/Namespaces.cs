// Stand-in for ComponentOne's WPF controls: maps the ComponentOne XAML schema to the C1.WPF namespaces, and
// holds the namespaces that the code imports but takes no type from (a namespace needs a type in it to be
// imported): C1.WPF.PropertyGrid, and C1.Silverlight and C1.C1Excel, which one file each imports.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.componentone.com/winfx/2006/xaml", "C1.WPF")]
[assembly: XmlnsDefinition("http://schemas.componentone.com/winfx/2006/xaml", "C1.WPF.Extended")]
[assembly: XmlnsPrefix("http://schemas.componentone.com/winfx/2006/xaml", "c1")]

namespace C1.WPF.PropertyGrid { internal static class NamespaceMarker { } }
namespace C1.Silverlight { internal static class NamespaceMarker { } }
namespace C1.C1Excel { internal static class NamespaceMarker { } }
