// Stand-in for Actipro Editors for WPF: the schema URI of its XAML elements, and a namespace that the
// program's files import without using a type of it (it holds only this internal marker).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/editors", "ActiproSoftware.Windows.Controls.Editors")]
[assembly: XmlnsPrefix("http://schemas.actiprosoftware.com/winfx/xaml/editors", "editors")]

namespace ActiproSoftware.Windows.Controls.Editors.Primitives { internal static class NamespaceMarker { } }
