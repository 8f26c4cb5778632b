/*
 * Holds the view-model state for an X-13 seasonal adjustment analysis and its channels. The
 * channel class keeps three output flags in step with a multiple-selection combo box in both
 * directions: combo box changes are copied into the flags, and flag changes are copied back onto
 * the combo box items. It also rebuilds its method and series-type option lists so that the "Auto"
 * entry names the current default, and it derives several enablement flags from Method. The
 * analysis class creates its fill-down handler and a helper that also receives a record factory
 * when IAnalysisViewModel.Initialize is called, and it routes the Help command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;
using ZallaRen.Common;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
	public sealed class SeasonalAdjustmentX13ChannelViewProperties : SeasonalAdjustmentX13ChannelProperties,
		IStandardChannelView,
		IListChannel
	{
		/// <summary>
		/// Only None, X-11 and SEATS are listed here; the Auto entry is added separately so its
		/// label can name the default method.
		/// </summary>
		private static readonly ValueDescription<SeasonalAdjustmentX13Method>[] Methods = { ValueDescription.Create(SeasonalAdjustmentX13Method.None, "None", "Do not remove any seasonal component"), ValueDescription.Create(SeasonalAdjustmentX13Method.X11, "X-11", "Remove the seasonality by using the X-11 method"), ValueDescription.Create(SeasonalAdjustmentX13Method.SEATS, "SEATS", "Remove the seasonality by using the SEATS method") };
		/// <summary>
		/// Flow and Stock only; the Auto entry is prepended separately with a label naming the
		/// default type.
		/// </summary>
		private static readonly ValueDescription<SeasonalAdjustmentSeriesType>[] Types = { ValueDescription.Create(SeasonalAdjustmentSeriesType.Flow, "Flow", "The series is a flow series"), ValueDescription.Create(SeasonalAdjustmentSeriesType.Stock, "Stock", "The series measures the level of stock at the end of each period") };
		private string m_description;
		private bool m_hasInputError;
		/// <summary>
		/// These positions must match the item order built in the constructor (Trend, Seasonal,
		/// Irregular); reordering those items without changing these constants would link the wrong
		/// flags.
		/// </summary>
		private const int TrendIndex = 0;
		private const int SeasonalComponentIndex = 1;
		private const int IrregularComponentIndex = 2;

		/// <summary>
		/// Starts as None, X-11, SEATS and then a plain "Auto". The DefaultMethod case replaces the
		/// whole sequence; the static array itself is never modified.
		/// </summary>
		public IEnumerable<ValueDescription<SeasonalAdjustmentX13Method>> SeasonalAdjustmentMethods { get; private set; } =
			Enumerable.ToList(Methods).Append(ValueDescription.Create(SeasonalAdjustmentX13Method.Auto, "Auto", "Use the default settings for seasonal adjustment"));

		/// <summary>
		/// Auto comes first here, with an initial label of "Auto (Flow)".
		/// </summary>
		public IEnumerable<ValueDescription<SeasonalAdjustmentSeriesType>> SeriesTypes { get; private set; } =
			Enumerable.ToList(Types).Prepend(ValueDescription.Create(SeasonalAdjustmentSeriesType.Auto, "Auto (Flow)", "Automatically determine the type from the series properties"));

		public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

		public SeasonalAdjustmentX13ChannelViewProperties()
		{
			// The order of the items fixes the Trend, Seasonal and Irregular indices; the key
			// selector returns each string key unchanged.
			OutputOptions = new MultipleSelectionComboBoxItemsProvider<string>(
				new[]
				{
					new SelectableItemViewModel<string>("Trend", "Trend", null),
					new SelectableItemViewModel<string>("Seasonal", "Seasonal component", null), 
					new SelectableItemViewModel<string>("Irregular", "Irregular component", null)
				},
				v => v);
			OutputOptions.PropertyChanged += OnOutputOptionsChanged;
		}

		/// <summary>
		/// Only the combo box's "SelectedItems" change is acted on. Each item's IsIncluded is then
		/// copied into its flag. Setting a flag reaches the OnPropertyChanged cases below, which
		/// write that same value back to the item.
		/// </summary>
		private void OnOutputOptionsChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "SelectedItems")
				return;

			CalculateTrend = OutputOptions.Items[TrendIndex].IsIncluded;
			CalculateIrregularComponent = OutputOptions.Items[IrregularComponentIndex].IsIncluded;
			CalculateSeasonalComponent = OutputOptions.Items[SeasonalComponentIndex].IsIncluded;

		}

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
		/// Worked example: None gives false for CanDoRegressors, CanSetARIMA and CanBeConfigured,
		/// and true for ShowARIMA. SEATS gives false for CanSetARIMA and ShowARIMA. Auto allows
		/// regressors but gives false for CanSetARIMA and CanBeConfigured. X-11 gives true for all
		/// four.
		/// </summary>
		public bool CanDoRegressors => Method != SeasonalAdjustmentX13Method.None;

		public bool CanSetARIMA => Method == SeasonalAdjustmentX13Method.X11;

		public bool ShowARIMA => Method != SeasonalAdjustmentX13Method.SEATS;

		public bool CanBeConfigured => Method != SeasonalAdjustmentX13Method.None && Method != SeasonalAdjustmentX13Method.Auto;

		public MultipleSelectionComboBoxItemsProvider<string> OutputOptions { get; }

		/// <summary>
		/// Each holiday becomes an entry with its Id and Name, and a "None" entry with an
		/// empty-string id goes in front. Two holidays therefore give three entries, while null
		/// Holidays gives an empty sequence with no "None" entry.
		/// </summary>
		public IEnumerable<ValueDescription<string>> HolidayRegressors => Holidays?.Select(v => ValueDescription.Create(v.Id, v.Name, (string)null)).Prepend(ValueDescription.Create(string.Empty, "None", (string)null)).ToArray() ?? Enumerable.Empty<ValueDescription<string>>();

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			// The base call runs first, so the original property's notification precedes any
			// dependent notifications raised in these cases.
			switch (e.PropertyName)
			{
				case nameof(Method):
					OnPropertyChanged(nameof(CanDoRegressors));
					OnPropertyChanged(nameof(CanSetARIMA));
					OnPropertyChanged(nameof(ShowARIMA));
					OnPropertyChanged(nameof(CanBeConfigured));
					break;
				// Only X-11 and SEATS defaults put a method name into the Auto label.
				case nameof(DefaultMethod):
					string methodName = null;
					if (DefaultMethod == SeasonalAdjustmentX13Method.X11)
						methodName = "X-11";
					else if (DefaultMethod == SeasonalAdjustmentX13Method.SEATS)
						methodName = "SEATS";
					// The property has a private setter and no backing notification, so replacing
					// the list must be followed by an explicit change notification.
					SeasonalAdjustmentMethods = Enumerable.ToList(Methods).Append(ValueDescription.Create(SeasonalAdjustmentX13Method.Auto, $"Auto ({methodName})", "Use the default settings for seasonal adjustment"));
					OnPropertyChanged(nameof(SeasonalAdjustmentMethods));
					break;
				case nameof(IsStockSeriesByDefault):
					// True gives the label "Auto (Stock)"; false gives "Auto (Flow)".
					string seriesTypeName = IsStockSeriesByDefault ? "Stock" : "Flow";
					SeriesTypes = Enumerable.ToList(Types).Prepend(ValueDescription.Create(SeasonalAdjustmentSeriesType.Auto, $"Auto ({seriesTypeName})", "Automatically determine the type from the series properties"));
					OnPropertyChanged(nameof(SeriesTypes));
					break;
				// This is the reverse direction of the sync in OnOutputOptionsChanged: a flag set
				// in code updates its matching combo box item.
				case nameof(CalculateTrend):
					OutputOptions.Items[TrendIndex].IsIncluded = CalculateTrend;
					break;
				case nameof(CalculateSeasonalComponent):
					OutputOptions.Items[SeasonalComponentIndex].IsIncluded = CalculateSeasonalComponent;
					break;
				case nameof(CalculateIrregularComponent):
					OutputOptions.Items[IrregularComponentIndex].IsIncluded = CalculateIrregularComponent;
					break;
				// HolidayRegressors is computed from Holidays on every read, so it is announced
				// whenever Holidays changes.
				case nameof(Holidays):
					OnPropertyChanged(nameof(HolidayRegressors));
					break;
			}
		}

		/// <summary>
		/// The explicit IListChannel members forward to the inherited properties, so interface
		/// users and class users share one state.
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

		bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;

		string IListChannel.SortString
		{
			get { return SortString; }
			set { SortString = value; }
		}
	}

	public sealed class SeasonalAdjustmentX13ViewProperties : SeasonalAdjustmentX13Properties, IAnalysisViewModel, ICommandTarget
	{
		private readonly IConverter m_converter;
		public ObservableCollection<SeasonalAdjustmentX13ChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<SeasonalAdjustmentX13ChannelViewProperties>();

		private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
		private IManuscriptDataViewModel m_document;
		private bool m_isInitializedWithData;
		private readonly IRecordFactory m_recordFactory;

		/// <summary>
		/// The record factory is only stored here and is passed to the helper during Initialize;
		/// the Help handler opens the "seasonaladjustmentx13analysis" topic.
		/// </summary>
		public SeasonalAdjustmentX13ViewProperties(IConverter converter, IShowHelpTopic showHelp, IRecordFactory recordFactory, IViewPropertiesState state)
		{
			m_converter = converter;
			m_recordFactory = recordFactory;
			State = state;
			m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => { showHelp.Show("seasonaladjustmentx13analysis"); });
		}

		public FillDownHandler<SeasonalAdjustmentX13ChannelViewProperties> FillDownHandler { get; private set; }
		public IViewPropertiesState State { get; }
		private Guid m_analysisId;

		/// <summary>
		/// The id is stored before the null check, so a null document throws with FillDownHandler
		/// and Helper still unset. IsInitializedWithData becomes true only after both have been
		/// created.
		/// </summary>
		void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
		{
			m_analysisId = analysisId;
				m_document = document ?? throw new ArgumentNullException(nameof(document));
			FillDownHandler = new FillDownHandler<SeasonalAdjustmentX13ChannelViewProperties>(m_document);
			Helper = new AnalysisViewHelperInstance<SeasonalAdjustmentX13ChannelViewProperties>(m_document, m_converter, m_recordFactory, VisibleChannels, m_analysisId, () => new SeasonalAdjustmentX13ChannelViewProperties());
			IsInitializedWithData = true;
		}

		public bool IsBusyDuringCalculate => false;

		public bool IsInitializedWithData
		{
			get { return m_isInitializedWithData; }
			private set { UpdateProperty(ref m_isInitializedWithData, value); }
		}

		public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

		public AnalysisViewHelperInstance<SeasonalAdjustmentX13ChannelViewProperties> Helper { get; private set; }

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
