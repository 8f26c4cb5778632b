#nullable enable
using System;
using System.Threading.Tasks;
using ZallaRen.Utilities;

namespace ZallaRen;

/// <summary>
/// The program's one <see cref="IResetManager"/>: it records the start-up steps (each completes
/// once) and raises the events that tell the caches, the session and the configuration holders to
/// clear, reset or reload.
/// </summary>
public sealed class ResetManager : IResetManager
{
	private readonly TaskCompletionSource<bool> m_initialization = new(TaskCreationOptions.RunContinuationsAsynchronously);

	public bool IsInitializationCompleted { get; private set; }

	public Task InitializationAwaitable => m_initialization.Task;

	public bool IsImportantInitializationCompleted { get; private set; }

	public bool IsApplicationInInteractiveMode { get; private set; }

	public event EventHandler<EventArgs>? InitializationCompleted;
	public event EventHandler<EventArgs>? ImportantInitializationCompleted;
	public event EventHandler<EventArgs>? ApplicationInInteractiveMode;
	public event EventHandler<DataEventArgs<ClearCacheReason>>? ClearCachedData;
	public event EventHandler<EventArgs>? ReloadConfiguration;
	public event EventHandler<EventArgs>? FormulaFunctionsChanged;
	public event EventHandler<EventArgs>? ResetServerSession;

	public void NotifyInitializationCompleted()
	{
		if (IsInitializationCompleted)
			return;

		// Important initialization is part of the whole.
		NotifyImportantInitializationCompleted();
		IsInitializationCompleted = true;
		InitializationCompleted?.Invoke(this, EventArgs.Empty);
		m_initialization.TrySetResult(true);
	}

	public void NotifyImportantInitializationCompleted()
	{
		if (IsImportantInitializationCompleted)
			return;

		IsImportantInitializationCompleted = true;
		ImportantInitializationCompleted?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// Clears the caches and the session as asked, then has the configuration reloaded. A
	/// subscriber that is an instance of <paramref name="typeToExclude"/> is left out of the
	/// clearing (it keeps its data, as the dictionary database does when only the caches are
	/// cleared).
	/// </summary>
	public void Reset(bool clearCache = true, bool clearSession = true, Type? typeToExclude = null)
	{
		if (clearCache)
			Raise(ClearCachedData, new DataEventArgs<ClearCacheReason>(ClearCacheReason.Full), typeToExclude);

		if (clearSession)
			Raise(ResetServerSession, EventArgs.Empty, typeToExclude);

		ReloadConfiguration?.Invoke(this, EventArgs.Empty);
	}

	public void Clear(ClearCacheReason reason) => ClearCachedData?.Invoke(this, new DataEventArgs<ClearCacheReason>(reason));

	public void NotifyResetServerSession() => ResetServerSession?.Invoke(this, EventArgs.Empty);

	public void TriggerFormulaFunctionsChanged() => FormulaFunctionsChanged?.Invoke(this, EventArgs.Empty);

	public void ApplicationIsVisible()
	{
		if (IsApplicationInInteractiveMode)
			return;

		IsApplicationInInteractiveMode = true;
		ApplicationInInteractiveMode?.Invoke(this, EventArgs.Empty);
	}

	public void ApplicationIsHidden() => IsApplicationInInteractiveMode = false;

	private void Raise<T>(EventHandler<T>? handlers, T args, Type? typeToExclude)
	{
		if (handlers == null)
			return;

		foreach (EventHandler<T> handler in handlers.GetInvocationList())
		{
			if (typeToExclude != null && typeToExclude.IsInstanceOfType(handler.Target))
				continue;

			handler(this, args);
		}
	}
}
