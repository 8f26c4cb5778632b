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
			return documentContainer.Resolve<T>();
		}

		protected virtual void DoRegistration(IUnityContainer documentContainer)
		{
			documentContainer.RegisterType<T>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<IDocument, T>();
		}
	}
}
