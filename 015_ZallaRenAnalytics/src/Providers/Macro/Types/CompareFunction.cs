using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ZallaRen.Analytics.Providers.Macro.Types
{
    /// <summary>
    /// Represents a function which compares to instances of the same underlying CLR type.
    /// </summary>
    /// <seealso cref="MacroMember" />
    public class CompareFunction : MacroMember
    {
        private readonly Func<int, bool> m_compare;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareFunction"/> class.
        /// </summary>
        /// <param name="name">The name of the function or operator being invoked.</param>
        /// <param name="parameterList">The list of parameters on the invoked function/operator.</param>
        /// <param name="compare">The method to execute to perform the actual comparison.</param>
        public CompareFunction(string name, IReadOnlyList<MacroType> parameterList, Func<int, bool> compare)
            : base(name, MacroType.Boolean, parameterList)
        {
            this.m_compare = compare;
        }

        ///<inheritdoc />
        protected override Task<MacroInstance> InvokeOverride(IMacroExecutionContext context, MacroInstance instance, IReadOnlyList<MacroInstance> arguments)
        {
            // Only the first argument is used, because the members are created for
            // single-parameter operators.
            var right = arguments[0];
            // The sign convention is that of MacroInstance.CompareTo: negative when the instance
            // sorts before the argument.
            var comparison = instance.CompareTo(right);
            return (this.m_compare(comparison)) ? MacroMember.TrueResult : MacroMember.FalseResult;
        }
    }
}
