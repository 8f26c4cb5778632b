/*
 * Backs the forecast analysis view with two channel collections, all channels and the visible
 * ones, and binds the grid to one or the other depending on sort state. Initialize must run first:
 * it links the view to a document and builds the grid helper, whose update callback attaches each
 * channel's series and list description from the latest calculation result. The edit command opens
 * a forecast editor dialog and, when the dialog is accepted, writes its rows back into the
 * channel's forecast settings and tells the document. Routed commands go through a helper whose
 * only registered handler is Help.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Forecast;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace Belnetor.MainApp.Documents
{
    public sealed class ForecastViewProperties : ForecastProperties, IAnalysisViewModel, ICommandTarget
    {
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private readonly IModalDialogHost m_dialogHost;
        private readonly Func<ForecastEditorViewModel> m_editorFactory;
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        private IManuscriptDataViewModel m_document;
        private bool m_isInitializedWithData;
        /// <summary>
        /// Set by Initialize; identifies this analysis when reading the document's calculation
        /// results.
        /// </summary>
        private Guid m_analysisId;
        private bool m_isSorted;
        /// <summary>
        /// First child table definition of the grid, stashed when sorting removes nested rows and
        /// put back when sorting ends.
        /// </summary>
        private TableDefinition m_definition;

        public ObservableCollection<ForecastChannelViewProperties> Channels { get; } = new ObservableCollection<ForecastChannelViewProperties>();
        public ObservableCollection<ForecastChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<ForecastChannelViewProperties>();

        public ForecastViewProperties(IConverter converter, IRecordFactory recordFactory, IShowHelpTopic showHelp, 
            IViewPropertiesState state, IModalDialogHost dialogHost, Func<ForecastEditorViewModel> editorFactory)
        {
            this.m_converter = converter;            
            this.m_recordFactory = recordFactory;
            m_dialogHost = dialogHost;
            m_editorFactory = editorFactory;
            ForecastEditCommand = new DelegateCommand<ForecastChannelViewProperties>(ShowEditor);
            SortCommand = new DelegateCommand<GridViewSortingEventArgs>(SortItems);

            this.m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x =>
            {
                showHelp.Show("forecastanalysis");
            });

            this.State = state;
        }

        /// <summary>
        /// Gets the edit forecast command.
        /// </summary>
        public ICommand ForecastEditCommand { get; }
        public ICommand SortCommand { get; }

        private void SortItems(GridViewSortingEventArgs e)
        {
            this.IsSorted = e.NewSortingState != SortingState.None;
            // Filters are cleared on every sorting change, so the list-row filter exists only
            // while sorted and the grid shows a flat list.
            e.DataControl.FilterDescriptors.Clear();
            if (this.IsSorted)
            {
                e.DataControl.FilterDescriptors.Add(new FilterDescriptor("IsList", FilterOperator.IsEqualTo, false));
                if (this.m_definition == null)
                {
                    // Captured only once, before the first clearing, so later sorts do not
                    // overwrite it with nothing.
                    this.m_definition = e.DataControl.ChildTableDefinitions.FirstOrDefault();
                }

                e.DataControl.ChildTableDefinitions.Clear();
            }
            else
            {
                if (!e.DataControl.ChildTableDefinitions.Any())
                {
                    // Restored only when the grid has no child tables, which avoids adding the
                    // definition twice.
                    e.DataControl.ChildTableDefinitions.Add(m_definition);
                }
            }

            // Rebinds the grid: sorted state shows all Channels, otherwise VisibleChannels.
            OnPropertyChanged(nameof(this.BoundChannels));
        }
        public SortDescriptorCollection SortDescriptors
        {
            set
            {
                // A null collection, no descriptor, or sorting by the SortString member all count
                // as unsorted.
                this.IsSorted = value?.FirstOrDefault() is SortDescriptor sortDescriptor && sortDescriptor.Member != "SortString";
                OnPropertyChanged(nameof(this.BoundChannels));
            }
        }

        public bool IsSorted
        {
            get => this.m_isSorted;
            set => UpdateProperty(ref this.m_isSorted, value);
        }

        public IViewPropertiesState State { get; }

        private ReadOnlyListCalculationResult GetListInfo()
        {
            return this.m_document?.GetInputListCalculationResult(this.m_analysisId);
        }

        public FillDownHandler<ForecastChannelViewProperties> FillDownHandler { get; private set; }
        public ObservableCollection<ForecastChannelViewProperties> BoundChannels => IsSorted 
            ? Channels 
            : VisibleChannels;

        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel manuscriptViewModel, 
            bool isBackgroundRender)
        {
            this.m_analysisId = analysisId;
            // A null document throws before anything is built.
            this.m_document = manuscriptViewModel ?? throw new ArgumentNullException("manuscriptViewModel");

            this.FillDownHandler = new ForecastFillDownHandler(this.m_document);
            // The helper receives both collections, a factory for new rows, OnChannelsUpdated as
            // its callback, and ShouldSetCustom as a predicate.
            this.Helper = new AnalysisViewHelperInstance<ForecastChannelViewProperties>(this.m_document, this.m_converter, this.m_recordFactory, this.Channels,
                this.VisibleChannels ,this.m_analysisId, () => new ForecastChannelViewProperties(), OnChannelsUpdated)
            {
                ShouldSetCustom = ShouldSetCustom
            };

            this.IsInitializedWithData = true;
        }

        public static bool ShouldSetCustom(ForecastChannelViewProperties c, string propertyName)
        {
            // List rows, channels outside a list, already-custom channels and edits of IsCustom
            // itself never qualify; for a list member, only MissingValueMethod or PreferForecasts
            // changes return true.
            if (c.IsList || c.ListId == null || c.IsCustom || propertyName is nameof(ForecastChannelViewProperties.IsCustom))
            {
                return false;
            }
            return propertyName == nameof(ForecastChannelViewProperties.MissingValueMethod) ||
                   propertyName == nameof(ForecastChannelViewProperties.PreferForecasts);
        }

        private sealed class ForecastFillDownHandler : FillDownHandler<ForecastChannelViewProperties>
        {
            public ForecastFillDownHandler(IUndoTransactionTarget transactionTarget)
                : base(transactionTarget)
            {
            }

            protected override void FillDown(DataGridHeaderContainer header, ForecastChannelViewProperties source,
                IEnumerable<ForecastChannelViewProperties> targets)
            {
                // Targets are narrowed to channels outside a list, list rows, or custom channels;
                // list members without the custom flag are skipped.
                base.FillDown(header, source, targets.Where(t => t.ListId == null || t.IsList || t.IsCustom));
            }
        }

        private void OnChannelsUpdated()
        {
            // A null result passes the cast and reaches the early return, as does a result without
            // analysis properties.
            var calculationResult = (FullReadOnlyCalculationResult) this.m_document.GetCalculationResult(this.m_analysisId);

            if( calculationResult?.AnalysisProperties is null )
            {
                return;
            }

            var inputList = this.GetListInfo();
            // Maps each list id to its description for the suffix below.
            var listInfo = inputList.ListChannelCalculationResults.ToDictionary(l => l.Id, l => l.Description);
            foreach (ForecastChannelViewProperties c in this.Channels.Where(c => !c.IsList))
            {
                // Series becomes null when the result has no settings for the channel.
                c.Series = calculationResult.FindInternalChannelSettings(c.AnalysisChannelId)?.Series;
                c.UpdateLastForecast();
                if (c.ListId != null)
                {
                    // E.g. description Sales in list Regions becomes "Sales    [Regions]".
                    c.DescriptionWithListInfo = c.Description + "    [" + listInfo[c.ListId] + "]";
                }
            }
        }

        private void ShowEditor(ForecastChannelViewProperties channelProperties)
        {
            if (channelProperties == null)
            {
                return;
            }
            // A new editor is made for each call and loaded from the channel's description, series
            // and current forecast.
            var vm = m_editorFactory();
            vm.Initialize(channelProperties.Description, channelProperties.Series, channelProperties.Forecast);
            var result = m_dialogHost.ShowDialog(vm);

            // Only an explicit true result applies changes; a false or null result leaves the
            // channel untouched.
            if (result != null && result.Value)
            {
                channelProperties.Forecast.ValueMethod = vm.ValueMethod;
                channelProperties.Forecast.DateMethod = vm.DateMethod;
                channelProperties.Forecast.Forecasts.Clear();
                // Existing forecasts were replaced, each new row getting a fresh id; dates are
                // written in invariant form, the absolute date for PointInTime and otherwise the
                // offset, e.g. -3 as "-3".
                var forecasts = vm.GetForecasts().Select(x => new ForecastObservation
                {
                    ObservationDate = vm.DateMethod == ForecastDateMethod.PointInTime ? x.AbsoluteObservationDate.ToInvariantString() : x.RelativeObservationDate.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Value = x.ForecastValue,
                    ChangeSinceDate = x.ValueRelativeDate,
                    Id = Manuscript.CreateChannelId()
                });
                channelProperties.Forecast.Forecasts.AddRange(forecasts);
                // Notifies the document that this channel's Forecast property changed.
                this.m_document.ChannelPropertiesChanged(this.m_analysisId, this, channelProperties, "Forecast");
            }
        }

        /// <summary>
        /// Gets a value indicating whether is busy during calculate.
        /// </summary>
        public bool IsBusyDuringCalculate => false;

        /// <summary>
        /// Gets a value indicating whether is initialized with document.
        /// </summary>
        public bool IsInitializedWithData
        {
            get => this.m_isInitializedWithData;
            // Set only by Initialize.
            private set => UpdateProperty(ref this.m_isInitializedWithData, value, "IsInitializedWithData");
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        /// <summary>
        /// Gets the channel data grid.
        /// </summary>
        public AnalysisViewHelperInstance<ForecastChannelViewProperties> Helper { get; private set; }

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
        {
            // All three command members delegate to the routed command helper.
            this.m_routedCommandHelper.PreviewExecute(e);
        }

        void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
        {
            this.m_routedCommandHelper.Execute(e);
        }

        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
        {
            this.m_routedCommandHelper.CanExecute(e);
        }
    }
}
