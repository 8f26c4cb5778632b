// Stand-in for XamlToys: the parts import these namespaces (Utility.cs holds the one type they use).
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
