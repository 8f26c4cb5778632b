using ZallaRen.Utilities;
using System;
using System.Threading.Tasks;

namespace ZallaRen;

/// <summary>
///     Framework reset management (notifications).
/// </summary>
public interface IResetManager
{
    /// <summary>
    ///     Has the application completed its initialization?
    /// </summary>
    bool IsInitializationCompleted { get; }

    /// <summary>
    ///     Task that can be awaited for application initialization to complete.
    /// </summary>
    Task InitializationAwaitable { get; }

    /// <summary>
    ///     Has the application completed its important initialization?
    /// </summary>
    bool IsImportantInitializationCompleted { get; }

    /// <summary>
    ///     Has the application been brought into interactive mode?
    /// </summary>
    bool IsApplicationInInteractiveMode { get; }

    /// <summary>
    ///     Application has completed initialization (triggered once at startup).
    /// </summary>
    event EventHandler<EventArgs> InitializationCompleted;

    /// <summary>
    ///     Application has completed important initialization (triggered once at startup).
    /// </summary>
    event EventHandler<EventArgs> ImportantInitializationCompleted;

    /// <summary>
    ///     Application is in interactive mode, i.e., at the end of a macro.
    /// </summary>
    event EventHandler<EventArgs> ApplicationInInteractiveMode;

    /// <summary>
    ///     Clear cache request.
    /// </summary>
    event EventHandler<DataEventArgs<ClearCacheReason>> ClearCachedData;

    /// <summary>
    ///     Configuration should be reloaded (from back-button and redo).
    /// </summary>
    event EventHandler<EventArgs> ReloadConfiguration;

    /// <summary>
    ///     Formula functions changed, do a recalc in Excel.
    /// </summary>
    event EventHandler<EventArgs> FormulaFunctionsChanged;

    /// <summary>
    ///     Server side session no longer exist, client side must cleanup.
    /// </summary>
    event EventHandler<EventArgs> ResetServerSession;

    /// <summary>
    ///     Notify whole application of initialization completion (for UI when ready).
    /// </summary>
    void NotifyInitializationCompleted();

    /// <summary>
    ///     Notify whole application that major initialization has completed (for UI when ready).
    /// </summary>
    void NotifyImportantInitializationCompleted();

    /// <summary>
    ///     Clear data caches. Triggers a client side and webserver side cache "reset".
    /// </summary>
    /// <param name="clearCache">Clear caches.</param>
    /// <param name="clearSession">Clear webserver auth session and client side token storage.</param>
    /// <param name="typeToExclude">Type "container" to exclude from reset.</param>
    void Reset(bool clearCache = true, bool clearSession = true, Type? typeToExclude = null);

    /// <summary>
    ///     Clear cache, without triggering webserver side management.
    /// </summary>
    /// <param name="reason">Reason.</param>
    void Clear(ClearCacheReason reason);

    /// <summary>
    ///     Notify whole application of webserver session no longer existing. All client side state must also be reset.
    /// </summary>
    void NotifyResetServerSession();

    /// <summary>
    ///     Formula functions changed, do a recalc in Excel.
    /// </summary>
    void TriggerFormulaFunctionsChanged();

    /// <summary>
    ///     The application is now in view.
    /// </summary>
    void ApplicationIsVisible();

    /// <summary>
    ///     The application is now out of view.
    /// </summary>
    void ApplicationIsHidden();
}
