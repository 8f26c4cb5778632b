/*
 * Supplies the WPF view models for two seasonal adjustment analyses: a simple one that uses
 * additive or multiplicative adjustment, and an X13 one that uses X-11 or SEATS. Each analysis
 * view model stays unusable until the host calls Initialize with a document. That call builds a
 * fill-down handler and a helper, and the helper gets VisibleChannels plus a factory that makes
 * new channel view objects. Each channel class derives UI flags from Method and raises
 * notifications for them when Method changes. Each also forwards the IListChannel members to its
 * base. The X13 channel keeps a three-item output picker in step with its three Calculate flags in
 * both directions. The X13 analysis rebuilds its holiday choices from the latest calculation
 * result whenever its helper reports a channel change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Per-channel view object for the simple analysis, adding a description, an input-error flag,
    /// derived UI flags and list plumbing on top of the stored channel settings.
    /// </summary>
    public sealed class SeasonalAdjustmentChannelViewProperties : global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentChannelProperties, global::ZallaRen.WpfClient.ViewModels.IStandardChannelView, global::ZallaRen.WpfClient.ViewModels.IListChannel
    {
        /// <summary>
        /// Static, so every channel shares one array; it is exposed only through
        /// SeasonalAdjustmentMethods, which wraps it rather than handing out the array itself.
        /// </summary>
        private static readonly ValueDescription<SeasonalAdjustmentMethod>[] Methods = new ValueDescription<SeasonalAdjustmentMethod>[] { ValueDescription.Create(SeasonalAdjustmentMethod.None, "None", "Do not remove any seasonal component"), ValueDescription.Create(SeasonalAdjustmentMethod.Additive, "Additive", "Remove the seasonal component by subtracting the average deviation from the mean for the period"), ValueDescription.Create(SeasonalAdjustmentMethod.Multiplicative, "Multiplicative", "Remove the seasonal component by dividing by the average factor compared to the mean for the period") };
        private string m_description;
        private bool m_hasInputError;

        public SeasonalAdjustmentChannelViewProperties()
        {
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
        /// Has no backing field, so bindings only learn of a change through the notification that
        /// OnPropertyChanged raises when Method changes; it is false only when Method is None.
        /// </summary>
        public bool CanDoWeightSettings
        {
            get { return Method != SeasonalAdjustmentMethod.None; }
        }

        public static IEnumerable<ValueDescription<SeasonalAdjustmentMethod>> SeasonalAdjustmentMethods => Methods.Wrap();

        /// <summary>
        /// The base notification goes out first, then the derived one; the chained call re-enters
        /// this override with a name other than Method, so it does not recurse further.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.PropertyName == nameof(Method))
                this.OnPropertyChanged(nameof(CanDoWeightSettings));
        }

        #region Lists

        /// <summary>
        /// Explicit implementations keep these members off the class's public surface while
        /// forwarding every get and set straight to the base members of the same name, so the
        /// interface and the base share one state.
        /// </summary>
        bool global::ZallaRen.WpfClient.ViewModels.IListChannel.IsList
        {
            get
            {
                return base.IsList;
            }
            set
            {
                base.IsList = value;
            }
        }

        string global::ZallaRen.WpfClient.ViewModels.IListChannel.ListId
        {
            get
            {
                return base.ListId;
            }
            set
            {
                base.ListId = value;
            }
        }

        bool global::ZallaRen.WpfClient.ViewModels.IListChannel.IsExpanded
        {
            get
            {
                return base.IsExpanded;
            }
            set
            {
                base.IsExpanded = value;
            }
        }

        bool global::ZallaRen.WpfClient.ViewModels.IListChannel.IsCustom
        {
            get
            {
                return base.IsCustom;
            }
            set
            {
                base.IsCustom = value;
            }
        }

        /// <summary>
        /// Read-only through the interface: callers of IListChannel can read the base value but
        /// cannot change it here.
        /// </summary>
        bool global::ZallaRen.WpfClient.ViewModels.IListChannel.LoadPropertiesFromList
        {
            get
            {
                return base.LoadPropertiesFromList;
            }
        }

        string global::ZallaRen.WpfClient.ViewModels.IListChannel.SortString
        {
            get
            {
                return base.SortString;
            }
            set
            {
                base.SortString = value;
            }
        }

        /// <summary>
        /// Created empty per instance; nothing in this class adds to it.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = [];

        #endregion

    }

    /// <summary>
    /// Analysis-level view model for the simple adjustment; FillDownHandler and Helper stay null
    /// until Initialize runs.
    /// </summary>
    public sealed class SeasonalAdjustmentViewProperties : global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentProperties, global::ZallaRen.WpfClient.ViewModels.IAnalysisViewModel, global::ZallaRen.WpfClient.Utilities.ICommandTarget
    {
        private readonly IConverter m_converter;
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        private IManuscriptDataViewModel m_document;
        private bool m_isInitializedWithData;
        private Guid m_analysisId;

        /// <summary>
        /// The Help handler is registered once here; the lambda ignores its argument and always
        /// opens the same topic through the captured showHelp.
        /// </summary>
        public SeasonalAdjustmentViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state)
        {
            m_converter = converter;
            State = state;
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x =>
            {
                showHelp.Show("seasonaladjustmentanalysis");
            });
        }

        /// <summary>
        /// isBackgroundRender is not used. If document is null, m_analysisId is already assigned
        /// when the exception is thrown, but FillDownHandler, Helper and IsInitializedWithData stay
        /// unchanged.
        /// </summary>
        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            m_document = document ?? throw new ArgumentNullException(nameof(document));
            FillDownHandler = new FillDownHandler<SeasonalAdjustmentChannelViewProperties>(m_document);
            // The factory lambda returns a fresh channel object on each call, so no two channels
            // share settings objects.
            Helper = new AnalysisViewHelperInstance<SeasonalAdjustmentChannelViewProperties>(m_document, m_converter, VisibleChannels, m_analysisId, () => new SeasonalAdjustmentChannelViewProperties());
            // Set last, so anything reacting to this flag finds Helper and FillDownHandler already
            // assigned.
            IsInitializedWithData = true;
        }

        public FillDownHandler<SeasonalAdjustmentChannelViewProperties> FillDownHandler { get; private set; }

        public IViewPropertiesState State { get; }

        public ObservableCollection<SeasonalAdjustmentChannelViewProperties> VisibleChannels { get; } = [];

        /// <summary>
        /// Constant false: this view model never reports itself busy while a calculation runs.
        /// </summary>
        public bool IsBusyDuringCalculate { get { return false; } }

        public bool IsInitializedWithData
        {
            get { return m_isInitializedWithData; }
            private set { UpdateProperty(ref m_isInitializedWithData, value); }
        }

        /// <summary>
        /// Advertises no optional capabilities to the host.
        /// </summary>
        public AnalysisViewModelCapabilities Capabilities
        {
            get { return AnalysisViewModelCapabilities.None; }
        }

        public AnalysisViewHelperInstance<SeasonalAdjustmentChannelViewProperties> Helper { get; private set; }

        #region Commands

        /// <summary>
        /// All three routed-command entry points delegate to m_routedCommandHelper, where Help is
        /// the only command registered.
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

        #endregion
    }

    /// <summary>
    /// Per-channel view object for the X13 analysis; on top of the simple channel's members it maps
    /// the output picker to the Calculate flags and relabels the Auto choices from the defaults.
    /// </summary>
    public sealed class SeasonalAdjustmentX13ChannelViewProperties : global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13.SeasonalAdjustmentX13ChannelProperties, global::ZallaRen.WpfClient.ViewModels.IStandardChannelView, global::ZallaRen.WpfClient.ViewModels.IListChannel
    {
        private string m_description;
        private bool m_hasInputError;
        /// <summary>
        /// These indices must match the order of the items built in the constructor: Trend 0,
        /// Seasonal 1, Irregular 2. Reordering either side breaks both sync directions.
        /// </summary>
        private const int TrendIndex = 0;
        private const int SeasonalComponentIndex = 1;
        private const int IrregularComponentIndex = 2;
        /// <summary>
        /// Default is left out here; the instance list appends it as an Auto entry whose label can
        /// change per channel.
        /// </summary>
        private static readonly ValueDescription<SeasonalAdjustmentX13Method>[] Methods = new ValueDescription<SeasonalAdjustmentX13Method>[] { new(SeasonalAdjustmentX13Method.None, "None", "Do not remove any seasonal component"), new(SeasonalAdjustmentX13Method.X11, "X-11", "Remove the seasonality by using the X-11 method"), new(SeasonalAdjustmentX13Method.SEATS, "SEATS", "Remove the seasonality by using the SEATS method") };
        /// <summary>
        /// Unspecified is left out here; the instance list puts it first as an Auto entry.
        /// </summary>
        private static readonly ValueDescription<SeasonalAdjustmentSeriesType>[] Types = new ValueDescription<SeasonalAdjustmentSeriesType>[] { new(SeasonalAdjustmentSeriesType.Flow, "Flow", "The series is a flow series"), new(SeasonalAdjustmentSeriesType.Stock, "Stock", "The series measures the level of stock at the end of each period") };

        public SeasonalAdjustmentX13ChannelViewProperties()
        {
            OutputOptions = new(
                [
                    new("Trend", "Trend"),
                    new("Seasonal", "Seasonal component"),
                    new("Irregular", "Irregular component")
                ],
                v => v);
            // The handler is attached to this instance's own picker, so both live and die
            // together.
            OutputOptions.PropertyChanged += OnOutputOptionsChanged;
        }

        /// <summary>
        /// Picker-to-flags direction: only a SelectedItems change counts, and every flag is then
        /// recopied from its item's IsIncluded. For example, ticking only Seasonal gives
        /// CalculateTrend false, CalculateSeasonalComponent true and CalculateIrregularComponent
        /// false.
        /// </summary>
        private void OnOutputOptionsChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(MultipleSelectionComboBoxItemsProvider<string>.SelectedItems))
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
        /// False only when Method is None; it is refreshed together with the other Method-derived
        /// flags.
        /// </summary>
        public bool CanDoRegressors
        {
            get { return Method != SeasonalAdjustmentX13Method.None; }
        }

        /// <summary>
        /// CanSetARIMA is true only for X11, while ShowARIMA is true for all methods except SEATS.
        /// For None or Default the ARIMA section is therefore shown but cannot be set.
        /// </summary>
        public bool CanSetARIMA
        {
            get { return Method is SeasonalAdjustmentX13Method.X11; }
        }

        public bool ShowARIMA
        {
            get { return Method is not SeasonalAdjustmentX13Method.SEATS; }
        }

        /// <summary>
        /// Only X11 and SEATS pass, because both None and Default are excluded.
        /// </summary>
        public bool CanBeConfigured
        {
            get { return Method is not SeasonalAdjustmentX13Method.None and not SeasonalAdjustmentX13Method.Default; }

        }

        /// <summary>
        /// Starts with a plain "Auto" label that names no method; the DefaultMethod case replaces
        /// the whole sequence.
        /// </summary>
        public IEnumerable<ValueDescription<SeasonalAdjustmentX13Method>> SeasonalAdjustmentMethods { get; private set; } = Methods.ToList().Append(ValueDescription.Create(SeasonalAdjustmentX13Method.Default, "Auto", "Use the default settings for seasonal adjustment"));

        /// <summary>
        /// The Auto entry is prepended here, so it comes first, unlike the method list, where it is
        /// appended last. The initial "Auto (Flow)" label matches what the IsStockSeriesByDefault
        /// case produces for false.
        /// </summary>
        public IEnumerable<ValueDescription<SeasonalAdjustmentSeriesType>> SeriesTypes { get; private set; } = Types.ToList().Prepend(ValueDescription.Create(SeasonalAdjustmentSeriesType.Unspecified, "Auto (Flow)", "Automatically determine the type from the series properties"));

        /// <summary>
        /// All derived values are refreshed here after the base notification, so this is the one
        /// place that keeps them consistent with the stored settings.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            switch (e.PropertyName)
            {
                case nameof(Method):
                    this.OnPropertyChanged(nameof(CanDoRegressors));
                    this.OnPropertyChanged(nameof(CanSetARIMA));
                    this.OnPropertyChanged(nameof(ShowARIMA));
                    this.OnPropertyChanged(nameof(CanBeConfigured));
                    break;

                // For example, X11 gives the label "Auto (X-11)" and SEATS gives "Auto (SEATS)".
                // Any other value leaves method null, which interpolates as empty and gives "Auto
                // ()".
                case nameof(DefaultMethod):
                    string method = null;
                    if (DefaultMethod is SeasonalAdjustmentX13Method.X11)
                        method = "X-11";
                    else if (DefaultMethod is SeasonalAdjustmentX13Method.SEATS)
                        method = "SEATS";

                    // A new sequence is built each time from the static array, and the
                    // notification is raised by hand because the private setter raises none.
                    SeasonalAdjustmentMethods = Methods.ToList().Append(ValueDescription.Create(SeasonalAdjustmentX13Method.Default, $"Auto ({method})", "Use the default settings for seasonal adjustment"));
                    this.OnPropertyChanged(nameof(SeasonalAdjustmentMethods));
                    break;

                // true gives "Auto (Stock)" and false gives "Auto (Flow)"; the list is rebuilt and
                // announced the same way as the method list.
                case nameof(IsStockSeriesByDefault):
                    string type;
                    if (IsStockSeriesByDefault)
                        type = "Stock";
                    else
                        type = "Flow";
                    SeriesTypes = Types.ToList().Prepend(ValueDescription.Create(SeasonalAdjustmentSeriesType.Unspecified, $"Auto ({type})", "Automatically determine the type from the series properties"));
                    this.OnPropertyChanged(nameof(SeriesTypes));
                    break;

                // Flags-to-picker direction, the mirror of OnOutputOptionsChanged: each Calculate
                // flag change is written to the item at its matching index.
                case nameof(CalculateTrend):
                    OutputOptions.Items[TrendIndex].IsIncluded = CalculateTrend;
                    break;

                case nameof(CalculateSeasonalComponent):
                    OutputOptions.Items[SeasonalComponentIndex].IsIncluded = CalculateSeasonalComponent;
                    break;

                case nameof(CalculateIrregularComponent):
                    OutputOptions.Items[IrregularComponentIndex].IsIncluded = CalculateIrregularComponent;
                    break;
            }
        }

        /// <summary>
        /// Assigned once in the constructor, so the PropertyChanged subscription made there covers
        /// its whole lifetime.
        /// </summary>
        public MultipleSelectionComboBoxItemsProvider<string> OutputOptions { get; }

        #region Lists

        bool global::ZallaRen.WpfClient.ViewModels.IListChannel.IsList
        {
            get
            {
                return base.IsList;
            }
            set
            {
                base.IsList = value;
            }
        }

        string global::ZallaRen.WpfClient.ViewModels.IListChannel.ListId
        {
            get
            {
                return base.ListId;
            }
            set
            {
                base.ListId = value;
            }
        }

        bool global::ZallaRen.WpfClient.ViewModels.IListChannel.IsExpanded
        {
            get
            {
                return base.IsExpanded;
            }
            set
            {
                base.IsExpanded = value;
            }
        }

        bool global::ZallaRen.WpfClient.ViewModels.IListChannel.IsCustom
        {
            get
            {
                return base.IsCustom;
            }
            set
            {
                base.IsCustom = value;
            }
        }

        bool global::ZallaRen.WpfClient.ViewModels.IListChannel.LoadPropertiesFromList
        {
            get
            {
                return base.LoadPropertiesFromList;
            }
        }

        string global::ZallaRen.WpfClient.ViewModels.IListChannel.SortString
        {
            get
            {
                return base.SortString;
            }
            set
            {
                base.SortString = value;
            }
        }

        public ObservableCollection<IListChannel> ListChannels { get; } = [];

        #endregion
    }

    public sealed partial class SeasonalAdjustmentX13ViewProperties : global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13.SeasonalAdjustmentX13Properties, global::ZallaRen.WpfClient.ViewModels.IAnalysisViewModel, global::ZallaRen.WpfClient.Utilities.ICommandTarget
    {
        /// <summary>
        /// The converter and record factory are held only so Initialize can pass them to the
        /// helper.
        /// </summary>
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        private IManuscriptDataViewModel m_document;
        private bool m_isInitializedWithData;
        private Guid m_analysisId;
        /// <summary>
        /// The CommunityToolkit source generator turns this field into an observable Holidays
        /// property, which is why the class is partial; only OnChannelsChanged assigns it.
        /// </summary>
        [ObservableProperty]
        private IEnumerable<ValueDescription<string>> holidays;

        /// <summary>
        /// Like the simple analysis, except that a record factory is also taken and later passed to
        /// the helper.
        /// </summary>
        public SeasonalAdjustmentX13ViewProperties(IConverter converter, IShowHelpTopic showHelp, IRecordFactory recordFactory, IViewPropertiesState state)
        {
            m_converter = converter;
            m_recordFactory = recordFactory;
            State = state;
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x =>
            {
                showHelp.Show("seasonaladjustmentx13analysis");
            });
        }

        /// <summary>
        /// Same order and null handling as the simple analysis. In addition, OnChannelsChanged is
        /// handed to the helper, which decides when to call it.
        /// </summary>
        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            m_document = document ?? throw new ArgumentNullException(nameof(document));
            FillDownHandler = new FillDownHandler<SeasonalAdjustmentX13ChannelViewProperties>(m_document);
            // OnChannelsChanged reads m_document, so it relies on m_document being assigned on the
            // line above before the helper can call it.
            Helper = new AnalysisViewHelperInstance<SeasonalAdjustmentX13ChannelViewProperties>(m_document, m_converter, m_recordFactory, VisibleChannels, m_analysisId, () => new SeasonalAdjustmentX13ChannelViewProperties(), OnChannelsChanged);
            IsInitializedWithData = true;
        }

        public FillDownHandler<SeasonalAdjustmentX13ChannelViewProperties> FillDownHandler { get; private set; }

        public IViewPropertiesState State { get; }

        public ObservableCollection<SeasonalAdjustmentX13ChannelViewProperties> VisibleChannels { get; } = [];

        public bool IsBusyDuringCalculate { get { return false; } }

        /// <summary>
        /// Returns early when there is no calculation result yet, leaving Holidays at its previous
        /// value, which is null before the first successful call.
        /// </summary>
        private void OnChannelsChanged()
        {
            var calculationResult = m_document.GetCalculationResult(m_analysisId);
            if (calculationResult is null)
                return;

            // The internal settings are cast to the X13 common data, and each holiday becomes an
            // id and name pair behind a leading "None" entry with an empty id. For example, two
            // holidays give three entries, with None first. ToArray fixes the list at this moment.
            Holidays = ((global::ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13.IX13CommonData)calculationResult.InternalSettings).Holidays.Select(v => ValueDescription.Create(v.Id, v.Name)).Prepend(ValueDescription.Create(string.Empty, "None")).ToArray();
        }

        public bool IsInitializedWithData
        {
            get { return m_isInitializedWithData; }
            private set { UpdateProperty(ref m_isInitializedWithData, value); }
        }

        public AnalysisViewModelCapabilities Capabilities
        {
            get { return AnalysisViewModelCapabilities.None; }
        }

        public AnalysisViewHelperInstance<SeasonalAdjustmentX13ChannelViewProperties> Helper { get; private set; }

        #region Commands

        /// <summary>
        /// Routed commands are delegated exactly as in the simple analysis; Help, opening the X13
        /// topic, is the only command registered.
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

        #endregion
    }
}
