using Unity;
using Unity.Lifetime;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// Makes documents of one type, each with its own child container of the activity's container:
	/// <see cref="DoRegistration"/> fills it (the document itself is one instance per container, so
	/// what the document container builds gets that document), then the document is built from it.
	/// </summary>
	public abstract class DocumentFactoryBase<T> where T : IDocument
	{
		private readonly IUnityContainer m_container;

		protected DocumentFactoryBase(IUnityContainer container)
		{
			m_container = container;
		}

		public T Create()
		{
			var documentContainer = m_container.CreateChildContainer();
			DoRegistration(documentContainer);
			var document = documentContainer.Resolve<T>();
			DoDocumentRegistration(documentContainer, document);
			return document;
		}

		protected virtual void DoRegistration(IUnityContainer documentContainer)
		{
			documentContainer.RegisterType<T>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<IDocument, T>();
		}

		/// <summary>
		/// Registers what belongs to the document once it is made (its view model, its view
		/// properties), in the document's own container.
		/// </summary>
		protected virtual void DoDocumentRegistration(IUnityContainer documentContainer, T document)
		{
		}
	}
}
