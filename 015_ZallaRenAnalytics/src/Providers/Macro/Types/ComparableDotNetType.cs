using System.Collections.Generic;
using System.Threading.Tasks;
namespace ZallaRen.Analytics.Providers.Macro.Types
{
    /// <summary>
    /// Provides a base type for .NET (CLR) types whose instances can be compared with each other.
    /// </summary>
    /// <seealso cref="DotNetModuleType{T}" />
    public abstract class ComparableDotNetType<T> : DotNetModuleType<T>
    {
        ///<inheritdoc />
        protected ComparableDotNetType(string store, string name) : base(store, name)
        {
        }

        ///<inheritdoc />
        public override bool IsComparable => true;

        /// <summary>
        /// Tries the get a function of the specified name and parameter list on an instance of this type.
        /// </summary>
        /// <param name="context">The execution context processing the request.</param>
        /// <param name="isStatic">if set to <c>true</c> the member must be static when retrieved.</param>
        /// <param name="name">The name of the function retrieve.</param>
        /// <param name="parameterTypes">The parameter types.</param>
        /// <returns>A macro member if it was able to be retrieved; otherwise <c>null</c>.</returns>
        public override async Task<MacroMember?> TryGetFunction(IMacroExecutionContext context, bool isStatic, string name, IReadOnlyList<MacroType> parameterTypes)
        {
            // The parent's functions are resolved first, so comparisons here never shadow them.
            var theResult = await base.TryGetFunction(context, isStatic, name, parameterTypes).ConfigureAwait(false);
            if (theResult != null)
            {
                return theResult;
            }

            // we don't have any static methods beyond the parent
            if (isStatic)
            {
                return null;
            }

            // Comparisons are offered only when the right operand is this same type; for example a
            // Date compared with a DateTime finds no operator. This relies on the type's equality.
            if (parameterTypes.Count == 1 && this.Equals(parameterTypes[0]))
            {
                switch (name)
                {
                    case "<":
                        // Each operator maps the sign of CompareTo to a result. For example, a
                        // comparison of -1 makes "<" and "<=" true and ">" and ">=" false.
                        theResult = new CompareFunction(name, parameterTypes, (int i) => i < 0);
                        break;

                    case "<=":
                        theResult = new CompareFunction(name, parameterTypes, (int i) => i <= 0);
                        break;

                    case ">":
                        theResult = new CompareFunction(name, parameterTypes, (int i) => i > 0);
                        break;

                    case ">=":
                        theResult = new CompareFunction(name, parameterTypes, (int i) => i >= 0);
                        break;
                }
            }

            // Equality operators are not handled here, so "==" and "!=" resolve only through the
            // base or not at all.
            return theResult;
        }
    }
}
