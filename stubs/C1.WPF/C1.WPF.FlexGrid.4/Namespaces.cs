// Stand-in for ComponentOne FlexGrid for WPF: maps the ComponentOne XAML schema to the grid's namespace, and
// holds the grid's sub-namespaces that the code imports but takes no type from (a namespace needs a type in
// it to be imported).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.componentone.com/winfx/2006/xaml", "C1.WPF.FlexGrid")]
[assembly: XmlnsPrefix("http://schemas.componentone.com/winfx/2006/xaml", "c1")]

namespace C1.WPF.FlexGrid.Cells { internal static class NamespaceMarker { } }
namespace C1.WPF.FlexGrid.CellFactories { internal static class NamespaceMarker { } }
namespace C1.WPF.FlexGrid.CellMargins { internal static class NamespaceMarker { } }
namespace C1.WPF.FlexGrid.Converters { internal static class NamespaceMarker { } }
namespace C1.WPF.FlexGrid.Util { internal static class NamespaceMarker { } }
namespace C1.WPF.FlexGrid.Summaries { internal static class NamespaceMarker { } }
namespace C1.WPF.FlexGrid.Editor { internal static class NamespaceMarker { } }
namespace C1.WPF.FlexGrid.ColumnFilter { internal static class NamespaceMarker { } }
