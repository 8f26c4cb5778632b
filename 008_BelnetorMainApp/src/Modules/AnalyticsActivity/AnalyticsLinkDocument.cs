using ZallaRen.WpfClient.Documents;
using Unity;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

/// <summary>
/// A link to an analytics document. Made in an analytics document's own container
/// (<see cref="AnalyticsDocumentFactory"/> registers it with true) it belongs to that document;
/// made by <see cref="AnalyticsLinkDocumentFactory"/> it stands alone.
/// </summary>
public sealed class AnalyticsLinkDocument : DocumentBase
{
	public const string DocumentTypeName = nameof(AnalyticsLinkDocument);

	public AnalyticsLinkDocument(IUnityContainer container, bool isInDocument) : base(container)
	{
		IsInDocument = isInDocument;
	}

	public override string DocumentType => DocumentTypeName;

	/// <summary>
	/// True when the link was made within an analytics document's container.
	/// </summary>
	public bool IsInDocument { get; }
}
