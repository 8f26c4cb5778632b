using System;
using System.Threading.Tasks;
using ZallaRen.Utilities;

namespace ZallaRen;

/// <summary>
/// Tracks start-up progress and raises events that tell components to clear, reload or reset their
/// state.
/// </summary>
public interface IResetManager
{
	/// <summary>
	/// Is set to true after all initialization work is completed...
	/// </summary>
	bool IsInitializationCompleted { get; }

	/// <summary>
	/// Alternative way of waiting for completion of Initialization
	/// </summary>       
	Task InitializationAwaitable { get; }

	/// <summary>
	/// Is set to true after all important initialization work is completed...
	/// </summary>
	bool IsImportantInitializationCompleted { get; }

	/// <summary>
	/// Is set to true when the application has been shown.
	/// </summary>
	bool IsApplicationInInteractiveMode { get; }

	event EventHandler<EventArgs> InitializationCompleted;
	event EventHandler<EventArgs> ImportantInitializationCompleted;
	event EventHandler<EventArgs> ApplicationInInteractiveMode;
	/// <summary>
	/// Subscribers get the ClearCacheReason as event data, so each can decide how much to clear.
	/// </summary>
	event EventHandler<DataEventArgs<ClearCacheReason>> ClearCachedData;
	event EventHandler<EventArgs> ReloadConfiguration;
	event EventHandler<EventArgs> FormulaFunctionsChanged;
	event EventHandler<EventArgs> ResetServerSession;

	void NotifyInitializationCompleted();
	void NotifyImportantInitializationCompleted();
	/// <summary>
	/// A bare Reset() clears both cache and session; typeToExclude defaults to null.
	/// </summary>
	void Reset(bool clearCache = true, bool clearSession = true, Type typeToExclude = null);
	void Clear(ClearCacheReason reason);
	void NotifyResetServerSession();
	void TriggerFormulaFunctionsChanged();
	void ApplicationIsVisible();
	void ApplicationIsHidden();
}
