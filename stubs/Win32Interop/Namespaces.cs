// Stand-in for Win32Interop: the callers import Win32Interop.Methods and Win32Interop.Structs
// but call nothing from them; these markers only make the two namespaces exist.
namespace Win32Interop.Methods
{
    internal static class NamespaceMarker { }
}

namespace Win32Interop.Structs
{
    internal static class NamespaceMarker { }
}
