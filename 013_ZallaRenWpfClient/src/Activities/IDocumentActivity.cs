using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.Activities
{
	/// <summary>
	/// An activity that shows documents; the active one is the document its commands act on.
	/// </summary>
	public interface IDocumentActivity : IActivity
	{
		IDocument ActiveDocument { get; }
	}
}
