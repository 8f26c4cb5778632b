/*
 * Wraps a delegate that takes the execution context and an unwrapped receiver, with no arguments,
 * so it can be called as a macro member. The synchronous constructor is reduced to the same
 * task-returning form. The receiver is unwrapped on each call and the delegate's result is wrapped
 * with the declared return type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class DotNetFunction<TInstance, TResult> : MacroMember
    {
        public DotNetFunction(
            string name,
            MacroType returnType,
            IReadOnlyList<MacroType> parameterList,
            Func<IMacroExecutionContext, TInstance, Task<TResult>> implementation)
            : base(name, returnType, parameterList)
        {
            Implementation = implementation;
        }

        public DotNetFunction(
            string name,
            MacroType returnType,
            IReadOnlyList<MacroType> parameterList,
            Func<IMacroExecutionContext, TInstance, TResult> implementation)
            : base(name, returnType, parameterList)
        {
            // The synchronous call happens when the lambda runs, and its value is put into an
            // already completed task.
            Implementation = (c, i) => Task.FromResult(implementation(c, i));
        }

        private Func<IMacroExecutionContext, TInstance, Task<TResult>> Implementation { get; }

        protected override async Task<MacroInstance> InvokeOverride(
            IMacroExecutionContext context,
            MacroInstance instance,
            IReadOnlyList<MacroInstance> arguments)
        {
            var i = instance.Unwrap<TInstance>();
            // The argument list is ignored, and a null result is wrapped as a value with the
            // two-argument constructor; there is no empty-instance option here.
            return new DotNetInstance<TResult>(ReturnType, await Implementation(context, i).ConfigureAwait(false));
        }
    }
}
