namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    /// <summary>
    /// Event raised to request activation of the analytics search.
    /// </summary>
    public record ActivateAnalyticsSearchEvent
    {
    }
}
