// Stand-in for Stimulsoft Reports' base library: namespaces that the program's files import without using
// a type of them (each holds only this internal marker).
namespace Stimulsoft.Base.Json { internal static class NamespaceMarker { } }
namespace Stimulsoft.Base.Localization { internal static class NamespaceMarker { } }
