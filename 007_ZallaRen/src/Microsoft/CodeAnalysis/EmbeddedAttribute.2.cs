#nullable enable

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// A compiler-emitted attribute which designates embedded types.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
