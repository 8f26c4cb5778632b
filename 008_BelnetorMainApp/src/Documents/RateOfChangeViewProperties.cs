/*
 * Top-level view model for a rate-of-change analysis panel. The constructor keeps the converter
 * and state and sends the Help command to the "rateofchangeanalysis" topic. The IAnalysisViewModel
 * Initialize call then builds the fill-down handler and the channel helper that fills
 * VisibleChannels. FillDownHandler and Helper stay null until Initialize runs. The ICommandTarget
 * members hand each routed command to the RoutedCommandHelper.
 */
#region

using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using System;
using System.Collections.ObjectModel;

#endregion

namespace Belnetor.MainApp.Documents
{
	public sealed class RateOfChangeViewProperties
		: RateOfChangeProperties,
			IAnalysisViewModel,
			ICommandTarget
	{
		private readonly IConverter m_converter;

		public ObservableCollection<RateOfChangeChannelViewProperties> VisibleChannels { get; } = new();

		private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

		public RateOfChangeViewProperties(
			IConverter converter,
			IShowHelpTopic showHelp,
			IViewPropertiesState state)
		{
			m_converter = converter;
			State = state;
            m_routedCommandHelper.AddHandler(System.Windows.Input.ApplicationCommands.Help, (x) => showHelp.Show("rateofchangeanalysis"));
		}

		public FillDownHandler<RateOfChangeChannelViewProperties> FillDownHandler { get; private set; }

		public IViewPropertiesState State { get; }

		private IManuscriptDataViewModel m_document;

		private Guid m_analysisId;

		void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel documentViewModel, bool isBackgroundRender)
		{
			m_analysisId = analysisId;
			// A null document throws before any helper is built, so a failed call leaves
			// FillDownHandler and Helper unset.
			m_document = documentViewModel ?? throw new ArgumentNullException("documentViewModel");

			this.FillDownHandler = new FillDownHandler<RateOfChangeChannelViewProperties>(m_document);
			// The factory gives every new channel this document, which the channel uses for its
			// undo transaction when the method changes on an ordinal series.
			Helper = new AnalysisViewHelperInstance<RateOfChangeChannelViewProperties>(
				m_document, m_converter,
				VisibleChannels,
				m_analysisId, () => new RateOfChangeChannelViewProperties(m_document));
			// Set last, so observers see the flag only after Helper exists.
			IsInitializedWithData = true;
		}

		public bool IsBusyDuringCalculate => false;

		private bool m_isInitializedWithData;
		public bool IsInitializedWithData { get => m_isInitializedWithData; private set => UpdateProperty(ref m_isInitializedWithData, value); }

		public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

		public AnalysisViewHelperInstance<RateOfChangeChannelViewProperties> Helper { get; private set; }

		void ICommandTarget.PreviewExecute(System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			m_routedCommandHelper.PreviewExecute(e);
		}

		void ICommandTarget.Execute(System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			m_routedCommandHelper.Execute(e);
		}

		void ICommandTarget.CanExecute(System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			m_routedCommandHelper.CanExecute(e);
		}
	}
}
