/*
 * A property getter that reads its value from an unwrapped receiver of type TInstance. Its three
 * constructors accept an async delegate, a synchronous delegate, or a delegate that builds the
 * MacroInstance itself. All three are reduced to one delegate that returns Task<MacroInstance>.
 * InvokeOverride unwraps the receiver and calls that delegate, and returns an empty instance when
 * unwrapping fails.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class DotNetPropertyGetter<TInstance, TResult> : MacroMember
    {
        public DotNetPropertyGetter(
            string name,
            MacroType returnType,
            Func<IMacroExecutionContext, TInstance, Task<TResult>> implementation)
            : base(name, returnType, Array.Empty<MacroType>())
        {
            // After the await, a null result becomes an instance built with only the return type,
            // so callers receive an empty value instead of a wrapped null.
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

        public DotNetPropertyGetter(
            string name,
            MacroType returnType,
            Func<IMacroExecutionContext, TInstance, TResult> implementation)
            : base(name, returnType, Array.Empty<MacroType>())
        {
            // This has the same null handling as the async form, but the delegate runs
            // synchronously and the instance goes into a completed task.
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

        public DotNetPropertyGetter(
            string name,
            MacroType returnType,
            Func<IMacroExecutionContext, TInstance, MacroInstance> implementation)
            : base(name, returnType, Array.Empty<MacroType>())
        {
            // The delegate's instance is returned as it is, so ReturnType is not applied on this
            // path and the delegate decides the instance's type.
            Implementation = (c, i) => Task.FromResult(implementation(c, i));
        }

        private Func<IMacroExecutionContext, TInstance, Task<MacroInstance>> Implementation { get; }

        protected override Task<MacroInstance> InvokeOverride(
            IMacroExecutionContext context,
            MacroInstance instance,
            IReadOnlyList<MacroInstance> arguments)
        {
            // When the receiver cannot be unwrapped as TInstance, the delegate is never called and
            // the property reads as empty. For example, a null receiver yields an empty TResult
            // instance here instead of reaching the implementation.
            if (!instance.TryUnwrap<TInstance>(out var i))
            {
                // The cast is needed because Task.FromResult would otherwise infer
                // Task<DotNetInstance<TResult>>, and Task is not covariant, so that could not be
                // returned as Task<MacroInstance>.
                return Task.FromResult((MacroInstance)new DotNetInstance<TResult>(ReturnType));
            }

            return Implementation(context, i);
        }
    }
}
