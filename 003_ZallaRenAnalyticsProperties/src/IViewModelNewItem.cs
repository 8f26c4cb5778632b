/*
 * Declares a settable IsNewItem flag and a read-only IsBeingEdited flag.
 */
namespace ZallaRen.AnalyticsProperties
{
    public interface IViewModelNewItem
    {
        bool IsNewItem { get; set; }

        bool IsBeingEdited { get; }
    }
}
