// Stand-in for Actipro Ribbon for WPF: the schema URI of its XAML elements, and the namespaces that the
// program's files import without using a type of them (each holds only this internal marker).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ActiproSoftware.Windows.Controls.Ribbon")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ActiproSoftware.Windows.Controls.Ribbon.Controls")]
[assembly: XmlnsPrefix("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ribbon")]

namespace ActiproSoftware.Ribbon { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Ribbon.Controls { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Ribbon.Wpf { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Galleries { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Windows.Controls.Ribbon.Input { internal static class NamespaceMarker { } }
