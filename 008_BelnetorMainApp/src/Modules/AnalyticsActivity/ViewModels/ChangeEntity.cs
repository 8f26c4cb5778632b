namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

/// <summary>
/// A series that can be changed: the title that tells it apart from the others, and its primary
/// name.
/// </summary>
public sealed record ChangeEntity(string Title, string PrimaryName);
