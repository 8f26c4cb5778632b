/*
 * Adapts a .NET delegate into a macro member that takes one argument. On invocation it unwraps the
 * target instance and the first argument, calls the delegate synchronously, and wraps its result
 * under the declared return type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class DotNetBinaryOperation<TInstance, TArgument, TResult> : MacroMember
    {
        public DotNetBinaryOperation(string name, MacroType returnType, IReadOnlyList<MacroType> parameterList, System.Func<IMacroExecutionContext, TInstance, TArgument, TResult> implementation)
            : base(name, returnType, parameterList)
        {
            Implementation = implementation;
        }

        private System.Func<IMacroExecutionContext, TInstance, TArgument, TResult> Implementation { get; }

        protected override Task<MacroInstance> InvokeOverride(IMacroExecutionContext context, MacroInstance instance, IReadOnlyList<MacroInstance> arguments)
        {
            // The work runs synchronously and is returned as an already completed task.
            return Task.FromResult(ComputeResult());

            MacroInstance ComputeResult()
            {
                // The `||` short-circuits, so `arguments[0]` is read only if the instance unwraps.
                // Callers must then supply at least one argument.
                if (!instance.TryUnwrap(out TInstance i) ||
                    !arguments[0].TryUnwrap(out TArgument a))
                {
                    // If either unwrap fails, the delegate is skipped and the result is built from
                    // `ReturnType` alone.
                    return new DotNetInstance<TResult>(ReturnType);
                }

                return new DotNetInstance<TResult>(ReturnType, Implementation(context, i, a));
            }
        }
    }
}
