namespace ZallaRen.Browse.Actions;

/// <summary>
///     Specifies actions data.
/// </summary>
public enum ActionTarget
{
    /// <summary>
    ///     Default target.
    /// </summary>
    Current = 0,

    /// <summary>
    ///     Create a new revision.
    /// </summary>
    CreateNew = 1,

    /// <summary>
    ///     Put the result into a new document rather than the active one.
    /// </summary>
    Create = 2,

    /// <summary>
    ///     The secondary form of the action (such as adding to a report by a chosen template).
    /// </summary>
    Secondary = 3,

    /// <summary>
    ///     Keep the entities already shown (a search started into the current tab).
    /// </summary>
    RetainEntities = 4,

    /// <summary>
    ///     Open the result in a new tab.
    /// </summary>
    NewTab = 5,
}

/// <summary>
///     Action command (i.e., "Run macro").
/// </summary>
public interface IActionCommand
{
    /// <summary>
    ///     Localized action text for this action, i.e., "Run macro...".
    /// </summary>
    string ActionText { get; }

    /// <summary>
    ///     Localized action description for this action, i.e., "Run a predefined macro on the selected series.".
    /// </summary>
    string ActionDescription { get; }

    /// <summary>
    ///     Group id (to sort actions into sub groups).
    /// </summary>
    string GroupId { get; }

    /// <summary>
    ///     Sort importance within group (higher is more important and will be first in group).
    /// </summary>
    int Importance { get; }

    /// <summary>
    ///     Is it possible to create and edit a new revision of a series?
    /// </summary>
    bool SupportCreateNew { get; }

    /// <summary>
    ///     Execute the action.
    /// </summary>
    /// <param name="target">The target specifications of this action (to avoid hard coupling to UI state).</param>
    void Execute(ActionTarget target);

    /// <summary>
    ///     Determine if an action can be executed (enabled) or not (disabled).
    /// </summary>
    /// <param name="target">The target specifications of this action (to avoid hard coupling to UI state).</param>
    /// <returns>True if action is valid.</returns>
    bool CanExecute(ActionTarget target);

    /// <summary>
    ///     Open a window etc with a data grid to guide the user.
    /// </summary>
    /// <param name="target">Target.</param>
    void BeginHighlight(ActionTarget target);

    /// <summary>
    ///     Close the window if opened.
    /// </summary>
    void EndHighlight();
}
