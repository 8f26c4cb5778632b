using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.ViewModels;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// Makes documents that hold a manuscript: each document container has its own data model,
	/// manuscript view model (under both its interfaces) and undo manager.
	/// </summary>
	public class ManuscriptDocumentFactory<T> : DocumentFactoryBase<T> where T : IDocument
	{
		public ManuscriptDocumentFactory(IUnityContainer container) : base(container)
		{
		}

		protected override void DoRegistration(IUnityContainer documentContainer)
		{
			base.DoRegistration(documentContainer);
			RegisterManuscript(documentContainer);
		}

		/// <summary>
		/// The manuscript of one document in its container, also for a manuscript that no document
		/// holds (the chart previews).
		/// </summary>
		internal static void RegisterManuscript(IUnityContainer documentContainer)
		{
			documentContainer.RegisterType<ManuscriptDataModel>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterInstance<IPerDocumentResolver>(new PerDocumentUnityContainerAdapter(documentContainer));
			documentContainer.RegisterType<IUndoManager, UndoManager>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<ManuscriptViewModel>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<IManuscriptViewModel, ManuscriptViewModel>();
			documentContainer.RegisterType<IManuscriptDataViewModel, ManuscriptViewModel>();
		}
	}
}
