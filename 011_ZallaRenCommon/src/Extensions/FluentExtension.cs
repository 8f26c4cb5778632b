namespace ZallaRen.Common.Extensions;

/// <summary>
/// A class of extensions to provide a simple fluent style method for executing side effects in various configuration contexts.
/// </summary>
public static class FluentExtension
{
	/// <summary>
	/// Using fluent style notation, allows a configuration action to only be executed when a condition is true
	/// </summary>
	/// <typeparam name="TConfig">The context to be configured</typeparam>
	/// <param name="this">The context to be configured</param>
	/// <param name="condition">The condition under which to invoke the configuration action.</param>
	/// <returns>An unwrapped version of the context and the condition</returns>
	public static (TConfig Context, bool Condition) If<TConfig>(this TConfig @this, bool condition)
		=> (@this, condition);

	/// <summary>
	/// Using fluent style notation, allows a configuration action to only be executed when a value is not null
	/// </summary>
	/// <typeparam name="TConfig">The context to be configured</typeparam>
	/// <typeparam name="TValue">The type value not to be null</typeparam>
	/// <param name="this">The context to be configured</param>
	/// <param name="value">The value which must not be null to invoke the configuration action</param>
	/// <returns>An unwrapped version of the context and the condition</returns>
	public static (TConfig Context, bool Condition) IfNotNull<TConfig, TValue>(this TConfig @this, TValue value)
		=> (@this, value != null);

	/// <summary>
	/// Using fluent style notation, executes a configuration action if the condition is true
	/// </summary>
	/// <typeparam name="TConfig">The context to be configured</typeparam>
	/// <param name="this">An unwrapped version of the context and the condition</param>
	/// <param name="func">The configuration action to be executed when the condition is true</param>
	/// <returns>The context, possibly updated</returns>
	public static TConfig Then<TConfig>(this (TConfig Context, bool Condition) @this, Func<TConfig, TConfig> func)
		=> @this.Condition ? func(@this.Context) : @this.Context;

	/// <summary>
	/// Using fluent style notation, executes a configuration action when the condition is true or another when the condition is false.
	/// </summary>
	/// <typeparam name="TConfig">The context to be configured</typeparam>
	/// <param name="this">An unwrapped version of the context and the condition</param>
	/// <param name="whenTrue">The configuration action to be executed when the condition is true</param>
	/// <param name="whenFalse">The configuration action to be executed when the condition is false</param>
	/// <returns>The context, possibly updated</returns>
	public static TConfig ThenElse<TConfig>(this (TConfig Context, bool Condition) @this, Func<TConfig, TConfig> whenTrue, Func<TConfig, TConfig> whenFalse)
		=> @this.Condition ? whenTrue(@this.Context) : whenFalse(@this.Context);
}
