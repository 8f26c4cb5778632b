// Stand-in for XamlToys: the parts import these namespaces but use none of their types.
namespace BCDev.XamlToys
{
    internal static class NamespaceMarker { }
}

namespace XamlToys
{
    internal static class NamespaceMarker { }
}

namespace XamlToys.Diagnostics
{
    internal static class NamespaceMarker { }
}
