/*
 * Exposes the two layout sizes, tree width and comments height, as read-write doubles.
 */
namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public interface IAnalyticsDocumentState
    {
        double TreeWidth
        {
            get;
            set;
        }

        double CommentsHeight
        {
            get;
            set;
        }
    }
}
