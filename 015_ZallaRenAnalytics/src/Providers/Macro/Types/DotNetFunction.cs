/*
 * Hands the raw execution context, receiver instance and argument list to a delegate without
 * unwrapping anything. The delegate must interpret the MacroInstance values itself and return the
 * result instance, including its type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class DotNetFunction : MacroMember
    {
        public DotNetFunction(
            string name,
            MacroType returnType,
            IReadOnlyList<MacroType> parameterList,
            Func<IMacroExecutionContext, MacroInstance, IReadOnlyList<MacroInstance>, Task<MacroInstance>> implementation)
            : base(name, returnType, parameterList)
        {
            Implementation = implementation;
        }

        private Func<IMacroExecutionContext, MacroInstance, IReadOnlyList<MacroInstance>, Task<MacroInstance>> Implementation { get; }

        protected override Task<MacroInstance> InvokeOverride(
            IMacroExecutionContext context,
            MacroInstance instance,
            IReadOnlyList<MacroInstance> arguments)
        {
            // The method is not async and returns the delegate's task directly, so an exception
            // the delegate throws before returning a task reaches the caller at once instead of
            // inside a task.
            return Implementation(context, instance, arguments);
        }
    }
}
