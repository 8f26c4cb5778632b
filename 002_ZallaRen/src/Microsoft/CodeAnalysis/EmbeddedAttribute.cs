/*
 * This is an empty attribute type that declares no members and sets no usage restrictions.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
