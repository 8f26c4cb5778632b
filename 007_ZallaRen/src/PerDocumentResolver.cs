using Unity;
using ZallaRen.Unity;

namespace ZallaRen;

/// <summary>
/// Resolves from the container of one document, so that what a document's views ask for comes from
/// that document.
/// </summary>
public interface IPerDocumentResolver : IResolver
{
}

public sealed class PerDocumentUnityContainerAdapter : UnityContainerAdapter, IPerDocumentResolver
{
	public PerDocumentUnityContainerAdapter(IUnityContainer container) : base(container)
	{
	}
}
