/*
 * Backs a dialog that runs a caller-supplied refresh action and, if that action yields a URI, lets
 * the user open it in the default browser. The constructor copies its settings from CtorParams and
 * binds itself as the view's model. Refresh has to run first: it stores the returned URI in
 * BrowseToUri, and that is what enables Open. Open then browses to that URI and closes the dialog
 * with a true result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Exceptions;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
	/// <summary>
	///     Dialog window view model for refreshing a chart resource.
	/// </summary>
	public partial class ChartResourceRefreshDialogViewModel :
		WindowViewModelBase<IDialogView<ChartResourceRefreshDialogViewModel>>
	{
		[ObservableProperty] private double m_progressValue;

		[ObservableProperty] private string? m_refreshStatusMessage;

		/// <summary>
		/// This is the CanExecute condition of the generated refresh command. Refresh clears it,
		/// and nothing in this class sets it back to true, so refresh is not offered again even
		/// after a failure.
		/// </summary>
		[ObservableProperty] private bool m_refreshEnabled = true;

		[ObservableProperty] private bool m_isRefreshing;

		[ObservableProperty] private string? m_progressMessage = "Refreshing chart...";

		/// <summary>
		///     Creates a new chart resource refresh dialog window view model.
		/// </summary>
		public ChartResourceRefreshDialogViewModel(IDialogView<ChartResourceRefreshDialogViewModel> view,
			CtorParams parameters, IDefaultBrowser browser)
			: base(view, nameof(ChartResourceRefreshDialogViewModel))
		{
			this.RefreshAction = parameters.RefreshAction;
			this.Title = parameters.Title;
			this.IsProgressIndeterminate = parameters.IsProgressIndeterminate;
			this.RefreshStatusMessage = parameters.InitialRefreshStatusMessage;
			this.FinalRefreshStatusMessage = parameters.FinalRefreshStatusMessage;
			this.Thumbnail = parameters.Thumbnail;

			((IView<ChartResourceRefreshDialogViewModel>) view).Model = this;
			this.Browser = browser;
		}

		private string? FinalRefreshStatusMessage { get; }

		/// <summary>
		/// This is not an observable property, so setting it does not by itself update OpenEnabled;
		/// Refresh calls OpenCommand.NotifyCanExecuteChanged right after assigning it.
		/// </summary>
		private Uri? BrowseToUri { get; set; }

		public string Title { get; }

		public object? Thumbnail { get; }

		public IDefaultBrowser Browser { get; }

		public Func<Task<Uri?>> RefreshAction { get; }

		public bool IsProgressIndeterminate { get; }

		/// <summary>
		///     Refreshes the chart.
		/// </summary>
		[RelayCommand(CanExecute = nameof(RefreshEnabled))]
		public async Task Refresh()
		{
			// Requires the UI thread, and together with ConfigureAwait(true) below this keeps
			// every property change in this method on that thread.
			TaskUtilities.VerifyAccess();
			this.RefreshEnabled = false;
			this.IsRefreshing = true;
			try
			{
				// A null result leaves Open disabled, but the final status message is still shown.
				this.BrowseToUri = await this.RefreshAction.Invoke().ConfigureAwait(true);
				this.OpenCommand.NotifyCanExecuteChanged();
				this.RefreshStatusMessage = this.FinalRefreshStatusMessage;
			}
			catch
			{
				// Any exception from the action ends up in this message, and BrowseToUri keeps its
				// previous value.
				this.RefreshStatusMessage = "Refresh failed.";
			}
			finally
			{
				// Runs on success and on failure, so the busy state is always cleared.
				this.IsRefreshing = false;
			}
		}

		/// <summary>
		///     Opens the chart.
		/// </summary>
		[RelayCommand(CanExecute = nameof(OpenEnabled))]
		public async Task Open()
		{
			// Guards against calls that bypass CanExecute, and also lets the compiler treat
			// BrowseToUri as non-null below.
			if (this.BrowseToUri == null)
			{
				throw new UnreachableException("Should be unreachable due to CanExecute condition.");
			}

			TaskUtilities.VerifyAccess();
			this.Browser.BrowseTo(this.BrowseToUri);
			// The dialog closes with a true result only after the browser has been asked to open
			// the URI.
			this.View.Close(true);
		}

		/// <summary>
		/// Tells the compiler that BrowseToUri is non-null whenever this property returns true.
		/// </summary>
		[MemberNotNullWhen(true, nameof(BrowseToUri))]
		public bool OpenEnabled => this.BrowseToUri != null;

		/// <summary>
		///     A data structure containing the parameters for the <see cref="ChartResourceRefreshDialogViewModel" /> constructor.
		/// </summary>
		public record struct CtorParams
		(
			Func<Task<Uri?>> RefreshAction,
			string Title,
			bool IsProgressIndeterminate,
			string? InitialRefreshStatusMessage,
			string? FinalRefreshStatusMessage,
			byte[]? Thumbnail
		);
	}
}
