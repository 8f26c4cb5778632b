/*
 * Holds the view-model state for a seasonal adjustment analysis and its channels. The channel
 * class adds a description, an input-error flag and the choice of adjustment method to the
 * inherited channel settings, and exposes list-related members through IListChannel. The analysis
 * class owns the collection of visible channels and answers routed commands. It only gets its
 * fill-down handler and helper once IAnalysisViewModel.Initialize runs with a document; before
 * that both are null and IsInitializedWithData is false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
	public sealed class SeasonalAdjustmentChannelViewProperties : SeasonalAdjustmentChannelProperties,
		IStandardChannelView,
		IListChannel
	{
		/// <summary>
		/// Three fixed choices (None, Additive, Multiplicative), each with a display name and a
		/// tooltip text; the static array is shared by every channel instance.
		/// </summary>
		private static readonly ValueDescription<SeasonalAdjustmentMethod>[] Methods = { ValueDescription.Create(SeasonalAdjustmentMethod.None, "None", "Do not remove any seasonal component"), ValueDescription.Create(SeasonalAdjustmentMethod.Additive, "Additive", "Remove the seasonal component by subtracting the average deviation from the mean for the period"), ValueDescription.Create(SeasonalAdjustmentMethod.Multiplicative, "Multiplicative", "Remove the seasonal component by dividing by the average factor compared to the mean for the period") };
		private string m_description;
		private bool m_hasInputError;

		public string AnalysisChannelId { get; set; }

		public string Description
		{
			get { return m_description; }
			set { UpdateProperty(ref m_description, value); }
		}

		public bool HasInputError
		{
			get { return m_hasInputError; }
			set { UpdateProperty(ref m_hasInputError, value); }
		}

		/// <summary>
		/// Derived from Method with no backing field, so the override below must announce it
		/// whenever Method changes; Additive or Multiplicative gives true, None gives false.
		/// </summary>
		public bool CanDoWeightSettings => Method != SeasonalAdjustmentMethod.None;

		public static IEnumerable<ValueDescription<SeasonalAdjustmentMethod>> SeasonalAdjustmentMethods => Methods.Wrap();

		/// <summary>
		/// The base call runs first, so the Method notification goes out before the dependent
		/// CanDoWeightSettings one.
		/// </summary>
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.PropertyName == nameof(Method))
				OnPropertyChanged(nameof(CanDoWeightSettings));
		}

		public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

		/// <summary>
		/// Each explicit IListChannel member reads and writes the inherited property of the same
		/// name, so code using the interface and code using the class see one shared state.
		/// </summary>
		bool IListChannel.IsList
		{
			get { return IsList; }
			set { IsList = value; }
		}

		string IListChannel.ListId
		{
			get { return ListId; }
			set { ListId = value; }
		}

		bool IListChannel.IsExpanded
		{
			get { return IsExpanded; }
			set { IsExpanded = value; }
		}

		bool IListChannel.IsCustom
		{
			get { return IsCustom; }
			set { IsCustom = value; }
		}

		/// <summary>
		/// Read-only through the interface, so IListChannel callers cannot change it.
		/// </summary>
		bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;

		string IListChannel.SortString
		{
			get { return SortString; }
			set { SortString = value; }
		}
	}

	public sealed class SeasonalAdjustmentViewProperties : SeasonalAdjustmentProperties, IAnalysisViewModel, ICommandTarget
	{
		private readonly IConverter m_converter;
		/// <summary>
		/// Created once and never replaced; Initialize hands this same instance to the helper.
		/// </summary>
		public ObservableCollection<SeasonalAdjustmentChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<SeasonalAdjustmentChannelViewProperties>();
		private IManuscriptDataViewModel m_document;
		private bool m_isInitializedWithData;
		private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
		private Guid m_analysisId;

		/// <summary>
		/// The help handler captures showHelp and opens the "seasonaladjustmentanalysis" topic when
		/// the Help command is executed.
		/// </summary>
		public SeasonalAdjustmentViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state)
		{
			m_converter = converter;
			State = state;
			m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => { showHelp.Show("seasonaladjustmentanalysis"); });
		}

		public FillDownHandler<SeasonalAdjustmentChannelViewProperties> FillDownHandler { get; private set; }
		public IViewPropertiesState State { get; }

		/// <summary>
		/// The analysis id is stored before the null check on document. A null document therefore
		/// throws ArgumentNullException with the id already set but FillDownHandler and Helper
		/// still unset.
		/// </summary>
		void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
		{
			m_analysisId = analysisId;
				m_document = document ?? throw new ArgumentNullException(nameof(document));
			FillDownHandler = new FillDownHandler<SeasonalAdjustmentChannelViewProperties>(m_document);
			// The factory lambda lets the helper create fresh, empty channel view properties
			// whenever it needs a new channel.
			Helper = new AnalysisViewHelperInstance<SeasonalAdjustmentChannelViewProperties>(m_document, m_converter, VisibleChannels, m_analysisId, () => new SeasonalAdjustmentChannelViewProperties());
			// Set last, so anything watching this flag sees it become true only after Helper and
			// FillDownHandler exist.
			IsInitializedWithData = true;
		}

		public bool IsBusyDuringCalculate => false;

		public bool IsInitializedWithData
		{
			get { return m_isInitializedWithData; }
			private set { UpdateProperty(ref m_isInitializedWithData, value); }
		}

		public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

		public AnalysisViewHelperInstance<SeasonalAdjustmentChannelViewProperties> Helper { get; private set; }

		/// <summary>
		/// All three command entry points delegate to the helper, whose only registered handler is
		/// Help.
		/// </summary>
		void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
		{
			m_routedCommandHelper.PreviewExecute(e);
		}

		void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
		{
			m_routedCommandHelper.Execute(e);
		}

		void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
		{
			m_routedCommandHelper.CanExecute(e);
		}
	}
}
