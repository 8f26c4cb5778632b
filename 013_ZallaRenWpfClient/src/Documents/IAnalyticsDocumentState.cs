/*
 * Per-document layout state: tree width and comments height as settable doubles.
 */
namespace ZallaRen.WpfClient.Documents
{
	public interface IAnalyticsDocumentState
	{
		double TreeWidth { get; set; }
		double CommentsHeight { get; set; }
	}
}
