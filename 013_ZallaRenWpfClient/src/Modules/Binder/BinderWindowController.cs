/*
 * Opens each binder in a Unity child container of its own, so each binder has one undo manager,
 * data model, view model, view properties, selection and document manager, and still reaches the
 * parent's services. CreateNew builds the container and may seed it with one presentation. It then
 * tracks the binder in Binders and disposes the container when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Binder;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.Binder.Views;
using ZallaRen.WpfClient.ViewModels;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.WpfClient.Modules.Binder
{
	/// <summary>
	/// Opens binders in windows of their own, each binder in its own container with one data
	/// model, view model, view properties, selection and document manager.
	/// </summary>
	public sealed class BinderWindowController : IBinderWindowController
	{
		private readonly IUnityContainer m_container;
		private readonly ObservableCollection<BinderWindowViewModel> m_binders = new();
		/// <summary>
		/// Only increments, so names are not reused: after "Binder 1" closes, the next binder is
		/// still "Binder 2".
		/// </summary>
		private int m_count;

		public BinderWindowController(IUnityContainer container)
		{
			m_container = container;
		}

		public IReadOnlyCollection<BinderWindowViewModel> Binders => m_binders;

		public Task CreateNew(IFileDocument? document, Guid presentationId)
		{
			var binderContainer = m_container.CreateChildContainer();
			// Registration must come before any Resolve. Otherwise Unity builds the unregistered
			// concrete types as new instances each time, and the view model, properties and
			// selection would not share state.
			RegisterBinderTypes(binderContainer);
			var properties = binderContainer.Resolve<BinderViewProperties>();
			var binder = new BinderWindowViewModel(binderContainer.Resolve<BinderViewModel>(), properties, binderContainer.Resolve<BinderSelectionViewModel>(), "Binder " + ++m_count);

			if (document != null)
			{
				// The presentation is added inside one undo transaction, so the whole addition is
				// a single "Add presentation" step.
				using var transaction = properties.BeginUndoTransaction("Add presentation");
				var presentation = new PresentationViewProperties(properties)
				{
					AnalysisChannelId = Manuscript.CreateChannelId(),
					Name = document.Name,
					PresentationId = presentationId,
					ActualDocumentPath = document.Path!,
					DocumentBase = document as DocumentBase,
				};
				properties.Channels.Add(presentation);
				BinderViewProperties.UpdateIndexes(properties.Channels);
				transaction.Commit();
				// Selecting tells the document manager about the presentation. The manager skips
				// it because DocumentBase is already set, unless the document is not a
				// DocumentBase.
				binder.Selection.SelectedItem = presentation;
			}

			m_binders.Add(binder);
			var window = new BinderWindow { DataContext = binder };
			// Closing removes the binder from Binders. Disposing the container also disposes its
			// container-controlled singletons, such as the document manager that holds document
			// references.
			window.Closed += (s, e) =>
			{
				m_binders.Remove(binder);
				binderContainer.Dispose();
			};
			window.Show();
			// The window is shown non-modally, so the task is already complete.
			return Task.CompletedTask;
		}

		/// <summary>
		/// The per-binder services, registered in the binder's own container.
		/// </summary>
		public static void RegisterBinderTypes(IUnityContainer binderContainer)
		{
			binderContainer.RegisterInstance<IPerDocumentResolver>(new PerDocumentUnityContainerAdapter(binderContainer));
			// The concrete type is the singleton, and the interface maps onto it. Resolving
			// RecordFactory or IRecordFactory in one binder therefore gives the same instance. The
			// same holds for BinderDocumentManager below.
			binderContainer.RegisterType<RecordFactory>(new ContainerControlledLifetimeManager());
			binderContainer.RegisterType<IRecordFactory, RecordFactory>();
			binderContainer.RegisterType<IUndoManager, UndoManager>(new ContainerControlledLifetimeManager());
			binderContainer.RegisterType<BinderDataModel>(new ContainerControlledLifetimeManager());
			binderContainer.RegisterType<BinderViewModel>(new ContainerControlledLifetimeManager());
			binderContainer.RegisterType<BinderViewProperties>(new ContainerControlledLifetimeManager());
			binderContainer.RegisterType<BinderSelectionViewModel>(new ContainerControlledLifetimeManager());
			binderContainer.RegisterType<BinderDocumentManager>(new ContainerControlledLifetimeManager());
			binderContainer.RegisterType<IBinderDocumentManager, BinderDocumentManager>();
		}
	}
}
