// Stand-in for SharpVectors: the parts import this namespace but use none of its types.
namespace SharpVectors.Converters
{
    internal static class NamespaceMarker { }
}
