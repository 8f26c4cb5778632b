/*
 * Defines an attribute placed only on a module, at most once, that records an integer version.
 */
namespace System.Runtime.CompilerServices
{
    #pragma warning disable 0436 // Suppress types conflicting with those embedded from another assembly
    [AttributeUsage(
        AttributeTargets.Module,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// The version is stored as given; no range is checked.
        /// </summary>
        public RefSafetyRulesAttribute(int version)
        {
            this.Version = version;
        }
    }
}
