// Stand-in for the Prism library: the parts import these namespaces but use none of their types.
namespace Prism.Mvvm
{
    internal static class NamespaceMarker { }
}

namespace Prism.Interactivity.InteractionRequest
{
    internal static class NamespaceMarker { }
}
