/*
 * Display modes for the comments field: automatic, always shown, or hidden.
 */
namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public enum CommentsFieldMode
    {
        Automatic,
        AlwaysShow,
        Hide
    }
}
