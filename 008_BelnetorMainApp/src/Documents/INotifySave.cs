namespace Belnetor.MainApp.Documents;

/// <summary>
/// Broadcasts the fact that an analysis is about to be saved.
/// </summary>
public interface INotifySave
{
    /// <summary>
    /// Notifies that the analysis is about to be created.
    /// </summary>
    void BeforeSave();
}
