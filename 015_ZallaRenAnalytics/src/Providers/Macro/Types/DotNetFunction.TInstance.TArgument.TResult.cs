/*
 * Wraps a delegate that takes the execution context, an unwrapped receiver and one unwrapped
 * argument so it can be called as a macro member. Both constructors reduce the delegate to a
 * single task-returning form. InvokeOverride unwraps the receiver and the first argument, awaits
 * the delegate, and wraps the result as a DotNetInstance of the declared return type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class DotNetFunction<TInstance, TArgument, TResult> : MacroMember
    {
        /// <summary>
        /// When true, a null result becomes an instance built with only the return type, instead of
        /// one wrapping a null value.
        /// </summary>
        private readonly bool m_nullAsEmpty;

        public DotNetFunction(
            string name,
            MacroType returnType,
            IReadOnlyList<MacroType> parameterList,
            Func<IMacroExecutionContext, TInstance, TArgument, Task<TResult>> implementation,
            bool nullAsEmpty = false)
            : base(name, returnType, parameterList)
        {
            Implementation = implementation;
            m_nullAsEmpty = nullAsEmpty;
        }

        public DotNetFunction(
            string name,
            MacroType returnType,
            IReadOnlyList<MacroType> parameterList,
            Func<IMacroExecutionContext, TInstance, TArgument, TResult> implementation)
            : base(name, returnType, parameterList)
        {
            // The synchronous delegate runs inside the lambda and its result is put into a
            // completed task; m_nullAsEmpty keeps its default of false on this path.
            Implementation = (c, i, a) => Task.FromResult(implementation(c, i, a));
        }

        private Func<IMacroExecutionContext, TInstance, TArgument, Task<TResult>> Implementation { get; }

        protected override async Task<MacroInstance> InvokeOverride(
            IMacroExecutionContext context,
            MacroInstance instance,
            IReadOnlyList<MacroInstance> arguments)
        {
            var i = instance.Unwrap<TInstance>();
            // Only arguments[0] is read, so the list must hold at least one entry, and any further
            // entries are ignored.
            var result = await Implementation(context, i, arguments[0].Unwrap<TArgument>()).ConfigureAwait(false);
            // When TResult is a non-nullable value type, result == null is never true, so the flag
            // only matters for reference or nullable result types.
            if ((result == null) && m_nullAsEmpty)
            {
                return new DotNetInstance<TResult>(ReturnType);
            }

            return new DotNetInstance<TResult>(ReturnType, result);
        }
    }
}
