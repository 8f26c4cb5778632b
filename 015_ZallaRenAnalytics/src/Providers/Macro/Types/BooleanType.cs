using ZallaRen.Analytics.Providers.Macro.Instances;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ZallaRen.Analytics.Providers.Macro.Types
{
    /// <summary>
    /// Provides a type representing the .NET Boolean (bool) type.
    /// </summary>
    /// <seealso cref="ComparableDotNetType{Boolean}" />
    public class BooleanType : ComparableDotNetType<bool>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanType" /> class.
        /// </summary>
        public BooleanType() : base("System", "Boolean")
        {
        }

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
            // first let our parent try getting methods since it knows what comparisons we support
            var theResult = await base.TryGetFunction(context, isStatic, name, parameterTypes).ConfigureAwait(false);
            // Comparison operators from the base take precedence over the logical operators below.
            if (theResult != null)
            {
                return theResult;
            }

            // we don't have any static methods beyond the parent
            if (isStatic)
            {
                return null;
            }

            // A name with no parameters is treated as a unary operator, and only "!" is
            // recognised.
            if (parameterTypes.Count == 0)
            {
                // ! (logical not)
                if (name == "!")
                {
                    theResult = new DotNetPropertyGetter<bool, bool>(name, MacroType.Boolean, (IMacroExecutionContext c, bool value) => !value);
                }
            }
            else if (parameterTypes.Count == 1 && object.Equals(parameterTypes[0], MacroType.Boolean))
            {
                switch (name)
                {
                    case "&&":
                        // Both operands reach the lambda as values that have already been
                        // evaluated, so this combines two known Booleans, for example true &&
                        // false gives false.
                        theResult = new DotNetBinaryOperation<bool, bool, bool>(name, MacroType.Boolean, parameterTypes, (IMacroExecutionContext c, bool left, bool right) => left & right);
                        break;

                    case "||":
                        theResult = new DotNetBinaryOperation<bool, bool, bool>(name, MacroType.Boolean, parameterTypes, (IMacroExecutionContext c, bool left, bool right) => left | right);
                        break;
                }
            }

            // Null when the name or arity matches none of the operators above, so the caller can
            // try other resolutions.
            return theResult;
        }
    }
}
