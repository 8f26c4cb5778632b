using ZallaRen.Analytics.Document;
using Unity;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// The document registrations of a WPF client on top of DefaultDocumentRegistration: documents
	/// keep their strings through WpfDocumentStringStore, which also converts the charts' copyright
	/// images.
	/// </summary>
	public static class DefaultWpfDocumentRegistration
	{
		public static void Register(IUnityContainer container)
		{
			container.RegisterType<IDocumentStringStore, WpfDocumentStringStore>();
		}
	}
}
