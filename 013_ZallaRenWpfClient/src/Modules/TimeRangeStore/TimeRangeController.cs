using System.Collections.Generic;
using System.Threading;
using Unity;
using ZallaRen.Analytics.TimeRange;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.TimeRangeStore.ViewModel;

namespace ZallaRen.WpfClient.Modules.TimeRangeStore
{
	/// <summary>
	/// Shows the load and save dialogs of time ranges (the range paint intervals of a time chart)
	/// and reads or writes the chosen file through the time range repository.
	/// </summary>
	public sealed class TimeRangeController : ITimeRangeController
	{
		private readonly IUnityContainer m_container;
		private readonly IModalDialogHost m_dialogHost;
		private readonly ITimeRangeRepository m_repository;
		private readonly IProgressTrackerController m_progressTracker;
		private readonly IErrorSink m_errorSink;

		public TimeRangeController(IUnityContainer container, IModalDialogHost dialogHost, ITimeRangeRepository repository,
			IProgressTrackerController progressTracker, IErrorSink errorSink)
		{
			m_container = container;
			m_dialogHost = dialogHost;
			m_repository = repository;
			m_progressTracker = progressTracker;
			m_errorSink = errorSink;
		}

		/// <summary>
		/// Returns the time ranges of the chosen file, or null when the dialog was cancelled.
		/// </summary>
		public TimeRangeCollection ShowImportDialog()
		{
			var viewModel = m_container.Resolve<ImportTimeRangeViewModel>();
			viewModel.Initialize().ReportError(m_errorSink, "The time range folders could not be listed.");

			if (m_dialogHost.ShowDialog(viewModel) != true || viewModel.SelectedFile == null)
				return null;

			var cancellationTokenSource = new CancellationTokenSource();
			return m_progressTracker.Await(
				m_repository.LoadTimeRange(viewModel.SelectedFile.FileReference.Path, cancellationTokenSource.Token),
				cancellationTokenSource, "Loading time ranges");
		}

		/// <summary>
		/// Saves the intervals (start and end of each) under the name entered in the dialog.
		/// </summary>
		public void ShowExportDialog(IEnumerable<RangePaintIntervalProperties> intervals)
		{
			var viewModel = m_container.Resolve<ExportTimeRangeViewModel>();
			viewModel.Initialize().ReportError(m_errorSink, "The time range folders could not be listed.");

			if (m_dialogHost.ShowDialog(viewModel) != true || viewModel.SelectedDirectory == null)
				return;

			var timeRange = new TimeRangeCollection { Name = viewModel.ExportName };
			foreach (var interval in intervals)
				timeRange.Add(new Pair<PointInTime, PointInTime>(interval.Start, interval.End));

			var cancellationTokenSource = new CancellationTokenSource();
			m_progressTracker.Await(
				m_repository.Save(viewModel.SelectedDirectory.Path.Combine(viewModel.FileName), timeRange, cancellationTokenSource.Token),
				cancellationTokenSource, "Saving time ranges");
		}
	}
}
