#pragma warning disable

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// The C# compiler recognises this marker type by name on types it embeds into an assembly.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
