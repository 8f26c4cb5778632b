/*
 * A property getter that depends only on the execution context. It ignores the receiver and the
 * arguments, awaits the delegate and wraps its value with the declared return type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class DotNetPropertyGetter<TResult> : MacroMember
    {
        public DotNetPropertyGetter(
            string name,
            MacroType returnType,
            Func<IMacroExecutionContext, Task<TResult>> implementation)
            : base(name, returnType, Array.Empty<MacroType>())
        {
            // The parameter list is always empty because the base constructor receives
            // Array.Empty.
            Implementation = implementation;
        }

        private Func<IMacroExecutionContext, Task<TResult>> Implementation { get; }

        protected override async Task<MacroInstance> InvokeOverride(
            IMacroExecutionContext context,
            MacroInstance instance,
            IReadOnlyList<MacroInstance> arguments)
        {
            var value = await Implementation(context).ConfigureAwait(false);
            // A null value is wrapped with the two-argument constructor; unlike the
            // two-type-parameter getter, it is not turned into an empty instance.
            return new DotNetInstance<TResult>(ReturnType, value);
        }
    }
}
