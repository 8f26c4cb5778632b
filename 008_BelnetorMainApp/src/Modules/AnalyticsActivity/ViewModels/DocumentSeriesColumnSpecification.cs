/*
 * Wraps a grouped series view model that must not be null, so it can stand as a column entry whose
 * text form is the series' primary name.
 */
using System;
using ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels;
using JetBrains.Annotations;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
	public sealed class DocumentSeriesColumnSpecification
	{
		public GroupedSeriesViewModel ViewModel { get; }

		public DocumentSeriesColumnSpecification([NotNull] GroupedSeriesViewModel viewModel)
		{
			ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
		}

		public override string ToString()
		{
			return ViewModel.PrimaryName;
		}
	}
}
