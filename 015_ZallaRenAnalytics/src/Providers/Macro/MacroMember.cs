/*
 * Base for a callable macro member with a name, return type and parameter types. Invoke records
 * the call on the execution context's call stack around the subclass's InvokeOverride, and the
 * finally block pops it even when the override throws, keeping pushes and pops paired.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro {
	public abstract class MacroMember {
		/// <summary>
		/// Completed tasks shared by all members, so boolean results can be returned without
		/// creating a new task on each call.
		/// </summary>
		public static readonly Task<MacroInstance> TrueResult = Task.FromResult((MacroInstance)new DotNetInstance<bool>(MacroType.Boolean, true));

		public static readonly Task<MacroInstance> FalseResult = Task.FromResult((MacroInstance)new DotNetInstance<bool>(MacroType.Boolean, false));

		protected MacroMember(string name, MacroType returnType, IReadOnlyList<MacroType> parameterList) {
			Name = name;
			ReturnType = returnType;
			ParameterList = parameterList;
		}

		public string Name { get; }
		public MacroType ReturnType { get; }
		public IReadOnlyList<MacroType> ParameterList { get; }

		public async Task<MacroInstance> Invoke(IMacroExecutionContext context, MacroInstance instance, params IReadOnlyList<MacroInstance> arguments) {
			context.PushCall(this);
			try {
				return await InvokeOverride(context, instance, arguments).ConfigureAwait(false);
			} finally {
				context.PopCall();
			}
		}

		protected abstract Task<MacroInstance> InvokeOverride(IMacroExecutionContext context, MacroInstance instance, IReadOnlyList<MacroInstance> arguments);
	}
}
