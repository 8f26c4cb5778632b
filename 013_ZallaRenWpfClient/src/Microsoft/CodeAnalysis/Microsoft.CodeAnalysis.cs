/*
 * Declares an empty internal attribute that is applied to itself and to the attributes under
 * System.Runtime.CompilerServices here.
 */
namespace Microsoft.CodeAnalysis
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::Microsoft.CodeAnalysis.EmbeddedAttribute]
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {

        public EmbeddedAttribute()
        {
        }
    }
}
