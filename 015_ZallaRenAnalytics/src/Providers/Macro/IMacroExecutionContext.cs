/*
 * Carries what a running macro needs: resolver, calculation context, type loader, cache
 * preference, optional version start, attributes and entity definitions, plus PushCall and PopCall
 * for tracking member calls.
 */
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Providers.Macro
{
	public interface IMacroExecutionContext
	{
		IResolver Resolver { get; }
		CalculationContext CalculationContext { get; }
		IMacroTypeLoader TypeLoader { get; }
		CachePreference CachePreference { get; }
		int? VersionStart { get; }
		void PushCall(MacroMember member);
		void PopCall();
		IDictionaryAttributeCollection Attributes { get; }
		EntityDefinitionCollection Entities { get; }
	}
}
