/*
 * Adapts the histogram analysis settings for the view: it owns the channel collections, a help
 * command and the switch between calculation kinds. Initialize wires it to a document, creates the
 * helper that fills Channels and VisibleChannels, forwards every property change to the document
 * and loads the current result. Each time the channels update, the stored record is loaded again,
 * every channel is initialized with the calculation kind, and automatic values from the histogram
 * output are pushed into channels that have no input error.
 */
using ZallaRen.Analytics.Analyses.Histogram;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Histogram;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents
{
	public sealed class HistogramViewProperties : HistogramProperties, IAnalysisViewModel, ICommandTarget
	{
		/// <summary>
		/// Used with the converter when the stored analysis record is loaded into this instance.
		/// </summary>
		private readonly IRecordFactory m_recordFactory;
		private readonly IConverter m_converter;

		/// <inheritdoc/>
		public ObservableCollection<HistogramChannelViewProperties> Channels { get; } = new ObservableCollection<HistogramChannelViewProperties>();

		/// <inheritdoc/>
		public ObservableCollection<HistogramChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<HistogramChannelViewProperties>();

		/// <summary>
		/// Routes Help and any other registered commands for the ICommandTarget members below.
		/// </summary>
		private readonly RoutedCommandHelper m_routedCommandHelper = new();

		/// <summary>
		/// Initializes a new instance of the <see cref="HistogramViewProperties"/>
		/// </summary>
		/// <param name="converter">A converte that convert between units.</param>
		/// <param name="showHelp">A service that shows help.</param>
		/// <param name="state">A value indicating whether the current analysis if the currently active analysis.</param>
		/// <param name="recordFactory">A factory used to load the analysis from a record.</param>
		public HistogramViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state, IRecordFactory recordFactory)
		{
			m_converter = converter;

			// Help opens the histogram analysis topic.
			m_routedCommandHelper.AddHandler<object?>(ApplicationCommands.Help, _ => { showHelp.Show("histogramanalysis"); });

			State = state;
			m_recordFactory = recordFactory;
		}

		/// <inheritdoc/>
		public IViewPropertiesState State { get; }

		/// <inheritdoc/>
		public HistogramCalculationMethod CurrentCalculationMethod
		{
			get => CalculationMethod;
			set
			{
				// Each channel adjusts its method before the analysis kind changes, all within one
				// undo step, so an undo restores channel methods and the calculation kind
				// together.
				if (value != CurrentCalculationMethod)
				{
					using var undoTransaction = new ManuscriptViewModelUndoTransaction(m_document, "Change of calculation method");
					// Channels that follow a list without being the list or custom are skipped
					// here.
					foreach (var chanel in Channels.Where(c => c.IsList || c.ListId == null || c.IsCustom))
					{
						chanel.ValidateMethod(value);
					}

					CalculationMethod = value;
					undoTransaction.Commit();
				}
			}
		}

		/// <inheritdoc/>
		public bool IsBusyDuringCalculate => false;

		/// <inheritdoc/>
		public FillDownHandler<HistogramChannelViewProperties> FillDownHandler { get; private set; }

		/// <summary>
		/// The fields below are set by Initialize; m_document is null until then.
		/// </summary>
		private Guid m_analysisId;
		private IManuscriptDataViewModel m_document;
		private bool m_isInitializedWithData;

		/// <inheritdoc/>
		public bool IsInitializedWithData
		{
			get => m_isInitializedWithData;
			private set => UpdateProperty(ref m_isInitializedWithData, value);

		}

		/// <inheritdoc/>
		void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
		{
			m_analysisId = analysisId;
			m_document = document ?? throw new ArgumentNullException(nameof(document));
			// The helper gets OnChannelsUpdated as its callback, so each channel update reloads
			// settings and automatic values.
			FillDownHandler = new FillDownHandler<HistogramChannelViewProperties>(m_document);
			Helper = new AnalysisViewHelperInstance<HistogramChannelViewProperties>(
				m_document,
				m_converter,
				null,
				Channels,
				VisibleChannels,
				m_analysisId,
				() => new HistogramChannelViewProperties(),
				OnChannelsUpdated);
			// Each property change on this object or its channels is reported to the document
			// under this analysis id.
			PropertyChangeListener.Listen(
				this,
				(path, itemsInPath, propertyName, source) => m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, null));
			IsInitializedWithData = true;
			// Runs once right away so a result that already exists fills the channels without
			// waiting for an update.
			OnChannelsUpdated();
		}

		/// <inheritdoc/>
		public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

		/// <inheritdoc/>
		public AnalysisViewHelperInstance<HistogramChannelViewProperties> Helper { get; private set; }

		private void OnChannelsUpdated()
		{
			// The result may be null or have no properties; in that case the record is not loaded
			// and the channels are not initialized again.
			var calulationResult = m_document.GetCalculationResult(m_analysisId);

			if (calulationResult?.AnalysisProperties != null)
			{
				calulationResult.AnalysisProperties.LoadRecord(this, m_converter, m_recordFactory);
				// Channels get the document and method list after the record load, which may
				// replace their settings.
				Channels.ForEach(a => a.Initialize(CalculationMethod, m_document));
			}

			SetCalculatedValuesToChannels(Channels, calulationResult);
		}

		private static void SetCalculatedValuesToChannels(ObservableCollection<HistogramChannelViewProperties> channels, ReadOnlyCalculationResult calculationResult)
		{
			// A channel with an input error or without output for its id keeps the automatic
			// values it had before.
			if (calculationResult?.InternalSettings is IHistogramAnalysisOutputData data)
			{
				foreach (var channel in channels)
				{
					if (!channel.HasInputError && data.TryGetOutputData(channel.AnalysisChannelId, out var outputData))
					{
						channel.SetAutomaticValues(outputData);
					}
				}
			}
		}

		/// <inheritdoc/>
		void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
		{
			m_routedCommandHelper.PreviewExecute(e);
		}

		/// <inheritdoc/>
		void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
		{
			m_routedCommandHelper.Execute(e);
		}
		/// <inheritdoc/>
		void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
		{
			m_routedCommandHelper.CanExecute(e);
		}

		/// <inheritdoc/>
		protected override void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			// Base notification comes first; a CalculationMethod change is then mirrored as
			// CurrentCalculationMethod for the view binding.
			base.OnPropertyChanged(args);
			if (args.PropertyName == nameof(CalculationMethod))
			{
				OnPropertyChanged(nameof(CurrentCalculationMethod));
			}
		}
	}
}
