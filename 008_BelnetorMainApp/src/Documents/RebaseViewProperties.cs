/*
 * Top-level view model for a rebase analysis panel. The constructor sends the Help command to the
 * "rebaseanalysis" topic. The IAnalysisViewModel Initialize call stores the analysis id and
 * document and builds a channel helper over Channels and VisibleChannels, with OnChannelsUpdated
 * as its callback. It also starts reporting this object's property changes to the document. The
 * ICommandTarget members delegate routed commands to the RoutedCommandHelper.
 */
#region

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Rebase;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using System;
using System.Collections.ObjectModel;

#endregion

namespace Belnetor.MainApp.Documents
{
	public sealed class RebaseViewProperties : RebaseProperties, IAnalysisViewModel, ICommandTarget
	{
		private readonly IConverter m_converter;

		private readonly IRecordFactory m_recordFactory;

		public ObservableCollection<RebaseChannelViewProperties> Channels { get; } = new();

		public ObservableCollection<RebaseChannelViewProperties> VisibleChannels { get; } = new();

		private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

		public RebaseViewProperties(
			IConverter converter,
			IRecordFactory recordFactory,
			IShowHelpTopic showHelp,
			IViewPropertiesState state)
		{
			m_converter = converter;
			m_recordFactory = recordFactory;
			m_routedCommandHelper.AddHandler(System.Windows.Input.ApplicationCommands.Help, (x) => showHelp.Show("rebaseanalysis"));
			State = state;
		}

		public FillDownHandler<RebaseChannelViewProperties> FillDownHandler { get; private set; }

		public IViewPropertiesState State { get; }

		private IManuscriptDataViewModel m_document;

		private Guid m_analysisId;

		void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
		{
			m_analysisId = analysisId;
			m_document = document;

			this.FillDownHandler = new FillDownHandler<RebaseChannelViewProperties>(m_document);
			Helper = new AnalysisViewHelperInstance<RebaseChannelViewProperties>(
				m_document, m_converter, m_recordFactory,
				Channels, 
				VisibleChannels,
				m_analysisId, () => new RebaseChannelViewProperties(), OnChannelsUpdated);
			// Every property change under this object is reported to the document with this
			// analysis id, its path and its source. The last two arguments are always null.
			PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) => m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, null) );
			IsInitializedWithData = true;
		}

		/// <summary>
		/// Callback passed to the channel helper. It fills in the relative-channel choices before
		/// loading the stored analysis properties back into this object.
		/// </summary>
		private void OnChannelsUpdated()
		{
			// If AnalysisProperties is null, the cast yields null and the null-conditional call
			// skips loading the record.
			RelativeChannelHelper.SetRelativeChannels(m_document.GetInputListCalculationResult(m_analysisId), Channels, true);
            ((ManuscriptPropertiesBase)m_document.GetCalculationResult(m_analysisId).AnalysisProperties)
				?.LoadRecord<RebaseViewProperties>(this, m_converter);
		}

		public bool IsBusyDuringCalculate => false;
		private bool m_isInitializedWithData;
		public bool IsInitializedWithData { get => m_isInitializedWithData; private set => UpdateProperty(ref m_isInitializedWithData, value); }

		public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

		public AnalysisViewHelperInstance<RebaseChannelViewProperties> Helper { get; private set; }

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
