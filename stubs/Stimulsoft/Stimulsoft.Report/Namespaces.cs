// Stand-in for Stimulsoft Reports' report engine: namespaces that the program's files import without using
// a type of them (each holds only this internal marker).
namespace Stimulsoft.Report.Components.Table { internal static class NamespaceMarker { } }
namespace Stimulsoft.Report.CrossTab { internal static class NamespaceMarker { } }
namespace Stimulsoft.Report.Design { internal static class NamespaceMarker { } }
namespace Stimulsoft.Report.Print { internal static class NamespaceMarker { } }
