using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ZallaRen.Analytics.Providers.Macro.Types
{
    /// <summary>
    /// Represents a function which compares to instances of the same underlying type.
    /// </summary>
    /// <seealso cref="MacroMember" />
    public class CompareFunction<TLeft, TRight> : MacroMember where TLeft : struct where TRight : struct
    {
        /// <summary>
        /// The delegate receives nullable values so that it can decide how an operand that cannot
        /// be unwrapped should compare.
        /// </summary>
        private readonly Func<TLeft?, TRight?, bool> m_compare;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareFunction{TLeft, TRight}"/> class.
        /// </summary>
        /// <param name="name">The name of the function or operator being invoked.</param>
        /// <param name="parameterList">The list of parameters on the invoked function/operator.</param>
        /// <param name="compare">The method to execute to perform the actual comparison.</param>
        public CompareFunction(string name, IReadOnlyList<MacroType> parameterList, Func<TLeft?, TRight?, bool> compare)
            : base(name, MacroType.Boolean, parameterList)
        {
            this.m_compare = compare;
        }

        ///<inheritdoc />
        protected override Task<MacroInstance> InvokeOverride(IMacroExecutionContext context, MacroInstance instance, IReadOnlyList<MacroInstance> arguments)
        {
            // A failed unwrap is passed on as null rather than throwing, so operands of another
            // kind or missing values still reach the comparison.
            var leftResult = instance.TryUnwrap<TLeft>(out var left);
            var rightResult = arguments[0].TryUnwrap<TRight>(out var right);
            return (this.m_compare(leftResult ? left : (TLeft?)null, rightResult ? right : (TRight?)null)) ? MacroMember.TrueResult : MacroMember.FalseResult;
        }
    }
}
