namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that a type has been synthesized.
    /// </summary>
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}
