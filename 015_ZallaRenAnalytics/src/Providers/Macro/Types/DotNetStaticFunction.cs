/*
 * Wraps a one-argument delegate as a static macro function; the receiver instance passed to
 * InvokeOverride is ignored. Like the property getter, it accepts async, synchronous, or
 * instance-building delegates and reduces them to one delegate that returns Task<MacroInstance>.
 * The first argument is unwrapped to TArgument before the call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class DotNetStaticFunction<TArgument, TResult> : MacroMember
    {
        public DotNetStaticFunction(
            string name,
            MacroType returnType,
            IReadOnlyList<MacroType> parameterList,
            Func<IMacroExecutionContext, TArgument, Task<TResult>> implementation)
            : base(name, returnType, parameterList)
        {
            // A null result from the awaited delegate becomes an instance built with only the
            // return type; any other value is wrapped with the return type.
            Implementation = async (c, i) =>
            {
                var result = await implementation(c, i).ConfigureAwait(false);
                if (result == null)
                {
                    return new DotNetInstance<TResult>(ReturnType);
                }
                else
                {
                    return new DotNetInstance<TResult>(ReturnType, result);
                }
            };
        }

        public DotNetStaticFunction(
            string name,
            MacroType returnType,
            IReadOnlyList<MacroType> parameterList,
            Func<IMacroExecutionContext, TArgument, TResult> implementation)
            : base(name, returnType, parameterList)
        {
            // This has the same null-to-empty rule as the async constructor, but the delegate runs
            // synchronously and its instance goes into a completed task.
            Implementation = (c, i) =>
            {
                var result = implementation(c, i);
                MacroInstance instance;
                if (result == null)
                {
                    instance = new DotNetInstance<TResult>(ReturnType);
                }
                else
                {
                    instance = new DotNetInstance<TResult>(ReturnType, result);
                }

                return Task.FromResult(instance);
            };
        }

        public DotNetStaticFunction(
            string name,
            MacroType returnType,
            IReadOnlyList<MacroType> parameterList,
            Func<IMacroExecutionContext, TArgument, MacroInstance> implementation)
            : base(name, returnType, parameterList)
        {
            // The delegate returns a finished MacroInstance, so neither the null handling nor
            // ReturnType is applied on this path.
            Implementation = (c, a) => Task.FromResult(implementation(c, a));
        }

        /// <summary>
        /// Every constructor stores its delegate here in this one shape, so InvokeOverride needs no
        /// per-constructor branching.
        /// </summary>
        private Func<IMacroExecutionContext, TArgument, Task<MacroInstance>> Implementation { get; }

        protected override async Task<MacroInstance> InvokeOverride(
            IMacroExecutionContext context,
            MacroInstance instance,
            IReadOnlyList<MacroInstance> arguments)
        {
            // Only arguments[0] is unwrapped and passed, so the list must hold at least one entry;
            // the instance parameter is never used.
            return await Implementation(context, arguments[0].Unwrap<TArgument>()).ConfigureAwait(false);
        }
    }
}
