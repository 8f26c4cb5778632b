namespace Belnetor.MainApp.Modules.AnalyticsActivity;

/// <summary>
/// How to display the analysis comments field
/// </summary>
public enum CommentsFieldMode
{
    /// <summary>
    /// Automatically, according to the size of the comments text
    /// </summary>
    Automatic,
    /// <summary>
    /// Always show
    /// </summary>
    AlwaysShow,
    /// <summary>
    /// Hide until requested by the user
    /// </summary>
    Hide
}

/// <summary>
/// Stores the state of the analytics activity tab control
/// </summary>
public interface IActivityTabControlState
{
    /// <summary>
    /// The tab is stored as a position, so a saved value points to a different tab if tabs are
    /// reordered.
    /// </summary>
    int TabIndex { get; set; }
}
