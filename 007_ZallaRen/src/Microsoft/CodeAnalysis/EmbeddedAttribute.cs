/*
 * Defines an internal sealed attribute with only an empty parameterless constructor and no
 * members.
 */
namespace Microsoft.CodeAnalysis;

internal sealed class EmbeddedAttribute : global::System.Attribute
{
    public EmbeddedAttribute()
    {
    }
}
