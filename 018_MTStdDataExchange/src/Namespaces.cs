// The agent imports these two namespaces without using any of their members; a namespace exists
// in an assembly only through a type, so each holds one empty internal class.
namespace MTStdDataExchange.Util
{
    internal static class NamespaceMarker { }
}

namespace MTStdDataExchange.Utility
{
    internal static class NamespaceMarker { }
}
