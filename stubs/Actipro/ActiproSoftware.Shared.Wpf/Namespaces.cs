// Stand-in for ActiproSoftware Shared for WPF: the schema URI of its XAML elements, and the namespaces that
// the program's files import without using a type of them (each holds only this internal marker).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/shared", "ActiproSoftware.Windows")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/shared", "ActiproSoftware.Windows.Data")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/shared", "ActiproSoftware.Windows.DocumentManagement")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/shared", "ActiproSoftware.Windows.Input")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/shared", "ActiproSoftware.Windows.Media")]
[assembly: XmlnsPrefix("http://schemas.actiprosoftware.com/winfx/xaml/shared", "shared")]

namespace ActiproSoftware.Windows.Controls { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Windows.Input.Commands { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Windows.Internal.UI { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Windows.Shapes { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Windows.Shell { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Windows.Automation.Peers { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Win32 { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Windows.Controls.Navigation { internal static class NamespaceMarker { } }
namespace ActiproSoftware.SyntaxEditor { internal static class NamespaceMarker { } }
namespace ActiproSoftware.SyntaxEditor.Addons.DotNet { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Text { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Text.Implementation { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Text.Languages.DotNet { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Text.Languages.DotNet.Reflection { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Text.Ranges { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Text.Reflection { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Text.Tagging.Implementation { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Text.Utility { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Windows.Controls.SyntaxEditor { internal static class NamespaceMarker { } }
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation { internal static class NamespaceMarker { } }
