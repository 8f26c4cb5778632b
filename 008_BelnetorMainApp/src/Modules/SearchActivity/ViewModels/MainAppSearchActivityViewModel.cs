/*
 * Adds a handler for the code-sample command to the generic search view model; the handler is
 * registered with a routed-command helper, and the three ICommandTarget members forward to that
 * helper. The handler resolves a new code-sample view model, starts its initialization from the
 * current filters and suggestion, and hands the task to the progress tracker with a cancellable
 * token source. It then shows the dialog modally. Failures are reported unless the wait was
 * cancelled.
 */
using System;
using System.Threading;
using System.Windows.Input;

using ZallaRen;
using ZallaRen.Common;
using ZallaRen.EntityList;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.SearchActivity.ViewModels
{
	/// <summary>
	/// The main application's search view: the framework's search, and the dialog with code samples
	/// of the current search (the GenerateSearchCodeSample command).
	/// </summary>
	public sealed class MainAppSearchActivityViewModel : GenericSearchActivityViewModel, ICommandTarget
	{
		private readonly IResolver m_resolver;
		private readonly IModalDialogHost m_dialogHost;
		private readonly IProgressTrackerController m_progressTracker;
		private readonly IErrorSink m_errorSink;
		private readonly RoutedCommandHelper m_commandHelper = new();

		public MainAppSearchActivityViewModel(SearchFiltersViewModel filtering, SearchSuggestionViewModel searchSuggestion,
			IEntityListManager entityListManager, ISearchResultProcessor processor, ISearchActivityViewState state,
			IResolver resolver, IErrorSink errorSink, IModalDialogHost dialogHost, IProgressTrackerController progressTracker)
			: base(filtering, searchSuggestion, entityListManager, processor, state, resolver, errorSink)
		{
			m_resolver = resolver;
			m_dialogHost = dialogHost;
			m_progressTracker = progressTracker;
			m_errorSink = errorSink;
			// Because the handler is registered in the constructor, the helper can route the
			// command before any PreviewExecute or Execute call arrives.
			m_commandHelper.AddHandler(CommonCommands.GenerateSearchCodeSample, HandleGenerateCodeSample);
		}

		public override void HandleGenerateCodeSample(object arg)
		{
			TaskUtilities.VerifyAccess();

			// The token source exists only for this call; the catch checks it to tell a cancelled
			// wait from a real failure.
			using var cancellationTokenSource = new CancellationTokenSource();
			try
			{
				var vm = m_resolver.Resolve<SearchCodeSampleViewModel>();
				var loadingTask = vm.Initialize(Filtering, SearchSuggestion);
				// ShowDialog is reached only if this call returns without throwing.
				m_progressTracker.Await(loadingTask, cancellationTokenSource, "Initializing code sample dialog...");

				m_dialogHost.ShowDialog(vm);
			}
			catch (Exception ex)
			{
				// A cancelled wait is no error: the dialog is not shown.
				if (cancellationTokenSource.IsCancellationRequested)
					return;

				m_errorSink.ReportError(ex);
			}
		}

		void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_commandHelper.PreviewExecute(e);

		void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_commandHelper.Execute(e);

		void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_commandHelper.CanExecute(e);
	}
}
