/*
 * Holds the view-side state of an index-builder analysis in a document: it extends
 * IndexBuilderProperties with channel collections, grid column groups for list channels, a
 * rebalancing frequency capped by the document's calculation frequency, and commands that paste,
 * import or delete custom weight rows. The constructor wires up commands and the record factory,
 * but Document, Helper and FillDownHandler exist only after Initialize, so data-dependent members
 * need that call first. Calculation results come back through UpdateFromCalulationResult, which
 * loads the stored analysis properties into this object, and through OnChannelsUpdated, which
 * re-links channels, refreshes the document frequency and rebuilds column groups. Weight edits run
 * inside document undo transactions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.IndexBuilder;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Telerik.Windows.Controls;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Acts as the analysis properties record, as the parent that channel view objects are
    /// initialized with, as an analysis view model, and as a target for routed commands.
    /// </summary>
    public sealed class IndexBuilderViewProperties : IndexBuilderProperties,
                                                     IIndexBuilderChannelProperties,
                                                     IAnalysisViewModel,
                                                     ICommandTarget
    {
        /// <summary>
        /// Only stores dependencies and builds commands here; no document is attached until
        /// Initialize runs.
        /// </summary>
        public IndexBuilderViewProperties(IConverter converter, 
                                          IErrorSink errorSink,
                                          ZallaRen.WpfClient.Utilities.IShowHelpTopic showHelp,
                                          IViewPropertiesState state,
                                          IUsageCounter usageCounter,
                                          IIndexBuilderImportFileHandler importFileHandler,
                                          ZallaRen.WpfClient.Utilities.IClipboardAccessor clipboardAccessor,
                                          RecordFactory recordFactory)
        {
            this.m_errorSink = errorSink;
            this.m_converter = converter;
            // The Help routed command is registered on the command helper, and it reaches that
            // handler through the three ICommandTarget methods further down.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => { showHelp.Show("indexbuilderanalysis"); });
            this.State = state;
            // The grid wrapper reads list information through GetListInfo, which yields null until
            // Initialize has set Document.
            this.VisibleChannelsForGrid = new ListObservableCollectionWrapper<IndexBuilderChannelViewProperties>(
                                           this.Channels, GetListInfo);
            this.m_usageCounter = usageCounter;
            this.m_importFileHandler = importFileHandler;
            this.m_clipboardAccessor = clipboardAccessor;
            this.m_recordFactory = recordFactory;

            // The channel helper gets this instance and the error sink, and both paste and import
            // hand their parsed rows to it.
            this.m_channelHelper = new IndexBuilderChannelHelper(this, this.m_errorSink);

            this.ImportCommand = new DelegateCommand<object>(this.ExecuteImport);
            this.PasteCommand = new DelegateCommand<CustomCopyEventArgs>(this.ExecutePaste);
            this.DeleteRowCommand = new DelegateCommand<CustomCopyEventArgs>(this.ExecuteDeleteRow);

            // When records are loaded through the factory, each CustomWeightDefinition is built as
            // a CustomWeightViewDefinition tied to this view, so loaded weight rows can call back
            // into it.
            m_recordFactory.RegisterType<CustomWeightDefinition>(_ => new CustomWeightViewDefinition(this));


            // ImportToolTip depends on Method, so each change of Method also raises a change
            // notification for the tooltip.
            this.Observe(nameof(IndexBuilderProperties.Method), () => this.OnPropertyChanged(nameof(this.ImportToolTip)));
        }

        public ObservableCollection<GridViewColumnGroup> ColumnGroups
        {
            get { return m_columnGroups; }
            // The previous collection is cleared before it is replaced, so whoever still holds it
            // loses its groups; the new collection is then reconciled with the current list
            // channels.
            set
            {
                m_columnGroups?.Clear();
                m_columnGroups = value;
                UpdateColumnGroups(value);
            }
        }

        /// <summary>
        /// The order of this table is the order in which the methods are listed, and each entry
        /// pairs a method with a short name and a longer description.
        /// </summary>
        private static readonly IEnumerable<ValueDescription<IndexBuilderMethod>> AvailableMethods =
            new ValueDescription<IndexBuilderMethod>[]
            {
                new ValueDescription<IndexBuilderMethod>(IndexBuilderMethod.None, "None", "None"),
                new ValueDescription<IndexBuilderMethod>(IndexBuilderMethod.IndexConstantWeights,
                                                         "Constant user weights",
                                                         "Calculate index with constant user weights. The input series are typically the value or price of some asset."),
                new ValueDescription<IndexBuilderMethod>(IndexBuilderMethod.IndexSeriesWeights,
                                                         "Weights from series",
                                                         "Calculate index where another series contains the weights. The primary input series are typically the value or price of some asset."),

                new ValueDescription<IndexBuilderMethod>(IndexBuilderMethod.IndexCustomWeights,
                                                         "Variable user weights",
                                                         "Calculate index with user weights that can vary over time. The input series are typically the value or price of some asset."),
                new ValueDescription<IndexBuilderMethod>(IndexBuilderMethod.IndexMarketCapWeights,
                                                         "Market cap weights",
                                                         "Calculate index where the relative market cap determines the weights. The input series are typically the market capitalization of some asset."),
                new ValueDescription<IndexBuilderMethod>(IndexBuilderMethod.IndexCustomUnits,
                                                         "Variable user units",
                                                         "Calculate the index based on the the number of securities that can vary over time. The input series are typically the value or price of some asset."),

                new ValueDescription<IndexBuilderMethod>(IndexBuilderMethod.AggregateSeriesWeights,
                                                         "Aggregate, weights from series",
                                                         "Calculate the aggregate where another series contains the weights. The primary input series are typically the level of some variable."),
                new ValueDescription<IndexBuilderMethod>(IndexBuilderMethod.AggregateCustomWeights,
                                                         "Aggregate, variable user weights",
                                                         "Calculate the aggregate with users weights that can vary over time. The input series are typically the level of some variable.")
            };

        public static IEnumerable<ValueDescription<IndexBuilderMethod>> AllAvailableMethods => AvailableMethods.Wrap();

        public SeriesCalendarFrequency ActualRebalanceFrequency
        {
            // Compares the two frequencies by their enum integer values and returns the smaller,
            // so a stored rebalancing frequency with a larger value than the document frequency is
            // reported as the document frequency.
            get
            { return (SeriesCalendarFrequency)Math.Min((int)m_documentFrequency, (int)this.RebalancingFrequency); }
            set
            {
                // The guard compares against the capped value rather than the stored
                // RebalancingFrequency, so assigning the value currently shown changes nothing,
                // even if the stored value differs.
                if (value == this.ActualRebalanceFrequency)
                {
                    return;
                }

                this.RebalancingFrequency = value;
                this.OnPropertyChanged(nameof(this.ActualRebalanceFrequency));
            }
        }

        /// <summary>
        /// Offers only frequencies whose integer value is at most the document frequency, the same
        /// bound the getter of ActualRebalanceFrequency applies.
        /// </summary>
        public IEnumerable<ValueDescription<SeriesCalendarFrequency>> AllAvailableRebalancingFrequencies => CommonValueDescriptions.SeriesCalendarFrequencies.Where( frequency => (int)frequency.Value <= (int)m_documentFrequency);
        

        /// <summary>
        /// Order matters here: Document must be set before the fill-down handler, Helper and the
        /// listener use it, and IsInitializedWithData is set only after the first load and the
        /// event subscription.
        /// </summary>
        public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            this.m_analysisId = analysisId;

            this.Document = document;

            this.FillDownHandler = new FillDownHandler<IndexBuilderChannelViewProperties>(this.Document);

            // Helper gets a factory for new channel view objects and OnChannelsUpdated as its
            // callback, so channel refreshes end in that method.
            Helper = new AnalysisViewHelperInstance<IndexBuilderChannelViewProperties>(Document, m_converter, m_recordFactory, Channels, VisibleChannels, m_analysisId, () => new IndexBuilderChannelViewProperties(), OnChannelsUpdated);

            // Every property change under this object is forwarded with its path and source to the
            // document, keyed by this analysis id.
            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) => Document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, null));
            UpdateFromCalulationResult();
            // Subscribes ManuscriptChanged to the document's data change events, so later results
            // reload this object.
            ManuscriptDataChangedEventManager.AddHandler(this.Document, ManuscriptChanged);
            this.IsInitializedWithData = true;
        }

        private void ManuscriptChanged(object sender, PartialCalculationResult e)
        {
            // Results for other analyses are ignored, and so are results that report IsCalculated;
            // only the remaining results trigger a reload.
            if (!e.IsFor(m_analysisId))
            {
                return;
            }

            if (e.Result.IsCalculated)
            {
                return;
            }

            UpdateFromCalulationResult();
        }

        private void UpdateFromCalulationResult()
        {
            // Reads the latest result for this analysis and loads its stored properties into this
            // object; a null result or null properties leave everything unchanged.
            FullReadOnlyCalculationResult result = this.Document.GetCalculationResult(m_analysisId);
            var analysisProperties = result?.AnalysisProperties;
            analysisProperties?.LoadRecord(this, m_converter, m_recordFactory);
        }

        private void OnChannelsUpdated()
        {
            FullReadOnlyCalculationResult result = this.Document.GetCalculationResult(m_analysisId);
            // With no analysis properties in the result there is nothing to link, so channels,
            // frequency and column groups stay as they were.
            if (result?.AnalysisProperties == null)
            {
                return;
            }

            foreach (IndexBuilderChannelViewProperties channel in this.Channels)
            {
                // Each channel is given this object as its parent so it can read Method and
                // CustomWeightProperties through IIndexBuilderChannelProperties.
                channel.Initialize(this);
            }

            var internalSettings = result.InternalSettings as IndexBuilderInternalCalculationState;
            if (internalSettings != null)
            {
                // Notifications fire only when the calculation frequency really changes, and both
                // the frequency list and the capped rebalancing frequency are raised because both
                // derive from it.
                if (m_documentFrequency != internalSettings.CalculationFrequency)
                {
                    m_documentFrequency = internalSettings.CalculationFrequency;
                    OnPropertyChanged(nameof(this.AllAvailableRebalancingFrequencies)); //the list of available frequencies is deduced from the doc frequency
                    OnPropertyChanged(nameof(this.ActualRebalanceFrequency));
                }

                RelativeChannelHelper.SetRelativeChannels(this.Document.GetInputListCalculationResult(m_analysisId),
                                                          Channels,
                                                          false); //don't inform the UI (we are changing it now any way)
            }

            // Runs even when the internal settings are missing, so column groups always follow the
            // latest channels once properties exist.
            UpdateColumnGroups(this.ColumnGroups);
        }


        /// <summary>
        /// Reconciles the groups with the visible list channels by name, keyed by
        /// AnalysisChannelId. Example: groups A and B with list channels B and C update B's header,
        /// add C and remove A.
        /// </summary>
        private void UpdateColumnGroups(ObservableCollection<GridViewColumnGroup> groups)
        {
            if (groups != null)
            {
                var listChannels = VisibleChannels
                                  .Where(c => c.IsList)
                                  .ToList();

                // Without any list channel no group is needed, so the collection is emptied.
                if (listChannels.Count == 0)
                {
                    //no lists in use - clear all groups
                    groups.Clear();
                    return;
                }

                // Existing groups are keyed by name; ToDictionary throws if two groups share a
                // name, and whatever is left in the dictionary after the loop is removed as
                // obsolete.
                var dictionary = groups.ToDictionary(g => g.Name);
                for (int i = 0; i < listChannels.Count; i++)
                {

                    IndexBuilderChannelViewProperties channelInfo = listChannels[i];

                    GridViewColumnGroup group;
                    bool groupExists = dictionary.TryGetValue(channelInfo.AnalysisChannelId, out group);
                    if (groupExists)
                    {
                        group.Header = channelInfo;
                        // Removing the matched entry keeps it from being deleted in the cleanup
                        // loop below.
                        dictionary.Remove(channelInfo.AnalysisChannelId);
                    }
                    else
                    {
                        groups.Add(new GridViewColumnGroup
                        {
                            Name = channelInfo.AnalysisChannelId,
                            Header = channelInfo
                        });
                    }
                }

                //remove obsolete channels
                foreach (GridViewColumnGroup group in dictionary.Values)
                {
                    groups.Remove(group);
                }
            }
        }

        /// <summary>
        /// For every dated custom weight row, the channel takes the weight stored under its list
        /// id, or 0 when that row has no weight for the list; the document is then notified once
        /// for the whole change.
        /// </summary>
        public void ResetCustomWeightsToListValue(IndexBuilderChannelViewProperties channel)
        {
            foreach (CustomWeightViewDefinition definition in this.CustomWeightProperties.CustomWeights)
            {
                CustomChannelWeight listWeight = definition.CustomWeights.FirstOrDefault(w => w.WeightChannelId == channel.ListId);
                if (listWeight != null)
                {
                    definition.SetWeight(channel, listWeight.Weight);
                }
                else
                {
                    definition.SetWeight(channel, 0d);
                }
            }

            this.Document.PropertiesChanged(m_analysisId, this, null, "Changed list channel to not custom.", null);
        }

        /// <summary>
        /// A single factory instance is shared by all views; it builds one weight column per
        /// channel.
        /// </summary>
        public static IColumnFactory ColumnFactory { get; } = new ChannelColumnFactory();

        private ObservableCollection<GridViewColumnGroup> m_columnGroups;

        public ObservableCollection<IndexBuilderChannelViewProperties> Channels { get; } = new ObservableCollection<IndexBuilderChannelViewProperties>();
        public ObservableCollection<IndexBuilderChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<IndexBuilderChannelViewProperties>();

        /// <summary>
        /// This view never reports being busy during calculation and declares no extra
        /// capabilities.
        /// </summary>
        public bool IsBusyDuringCalculate => false;
        public bool IsInitializedWithData { get; private set; }
        public IManuscriptDataViewModel Document { get; private set; }
        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;
        public AnalysisViewHelperInstance<IndexBuilderChannelViewProperties> Helper { get; private set; }

        /// <summary>
        /// Holds the routed command handlers registered in the constructor; the ICommandTarget
        /// methods only forward to it.
        /// </summary>
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

        void ICommandTarget.PreviewExecute(System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            this.m_routedCommandHelper.PreviewExecute(e);
        }

        void ICommandTarget.Execute(System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            this.m_routedCommandHelper.Execute(e);
        }

        void ICommandTarget.CanExecute(System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            this.m_routedCommandHelper.CanExecute(e);
        }

        /// <summary>
        /// Explicit implementations expose the inherited Method and CustomWeightProperties to
        /// channel objects through the interface.
        /// </summary>
        IndexBuilderMethod IIndexBuilderChannelProperties.Method => Method;

        CustomWeightsProperties IIndexBuilderChannelProperties.CustomWeightProperties => CustomWeightProperties;

        /// <summary>
        /// Spreads a weight typed for a list channel to every channel of the same list that is not
        /// marked custom; nothing happens when the id matches no channel or the channel is not a
        /// list.
        /// </summary>
        public void UpdateListChannelsCustomWeight(string channelId, CustomWeightViewDefinition definition, double value)
        {
            IndexBuilderChannelViewProperties selectedChannel =
                Channels.FirstOrDefault(c => c.AnalysisChannelId == channelId);

            if (selectedChannel == null || !selectedChannel.IsList) return;

            // The list members are resolved through the input list result; First throws if a
            // member id has no matching channel in Channels.
            IndexBuilderChannelViewProperties[] listChannels =
                GetListInfo().ListFromListId(selectedChannel.ListId)
                             .ChannelIds.Select(id => Channels.First(c => c.AnalysisChannelId == id))
                             .ToArray();

            foreach (IndexBuilderChannelViewProperties channel in listChannels)
            {
                if (!channel.IsCustom)
                    definition.SetWeight(channel, value);
            }
        }

        public ICommand PasteCommand { get; }

        /// <summary>
        /// Cancel is set before any other work, so it holds even when the clipboard is empty, and
        /// the usage counter is incremented before the clipboard is read.
        /// </summary>
        private void ExecutePaste(CustomCopyEventArgs obj)
        {
            obj.Cancel = true;

            this.m_usageCounter.Increment("MainApp.Document.IndexBuilder.PasteWeights");
            IList<IList<string>> clipboardData = ClipboardHelper.ParseClipboardData(this.m_clipboardAccessor);

            if (clipboardData == null || clipboardData.Count == 0)
            {
                return;
            }

            // The undo transaction is committed only when the channel helper reports a change, so
            // a paste that changes nothing leaves no committed undo step.
            using (var undoTransaction = new ManuscriptViewModelUndoTransaction(this.Document, "Pasted custom weights"))
            {
                BelnetorRadGridView gridControl = obj.GridControl as BelnetorRadGridView;

                if (gridControl == null)
                {
                    // The selection-based start date and column are read from BelnetorRadGridView
                    // members, so other grid types cannot be used.
                    throw new InvalidOperationException("Paste only works with BelnetorRadGridView");
                }

                //use the weight's date, if any are selected
                DateTime? startTime = default(DateTime?);
                // Only the first selected item counts, and the new-item placeholder row is
                // ignored, leaving the start time null.
                var selectedCustomWeightViewDefinition =
                    gridControl.SelectedItems.Cast<object>().FirstOrDefault() as CustomWeightViewDefinition;
                if (selectedCustomWeightViewDefinition != null && !selectedCustomWeightViewDefinition.IsNewItem)
                {
                    startTime = selectedCustomWeightViewDefinition.StartTime;
                }

                //use the column, if any are selected
                int? columnFirstSeriesIndex = null;
                GridViewCellInfo firstSelectedGridviewCell = gridControl.SelectedCells.FirstOrDefault();
                if (firstSelectedGridviewCell != null)
                {
                    // The display index of the first selected cell tells the helper which column
                    // receives the first pasted series; with no selected cell it stays null.
                    columnFirstSeriesIndex = firstSelectedGridviewCell.Column.DisplayIndex;
                }

                var hasChanged = m_channelHelper.AddCustomWeights(clipboardData.ToList(),
                                                                  startTime,
                                                                  columnFirstSeriesIndex);


                if (hasChanged)
                {
                    undoTransaction.Commit();
                }
            }
        }

        public ICommand DeleteRowCommand { get; }

        /// <summary>
        /// The selection is copied with ToList before removing, so the removals cannot disturb the
        /// enumeration; new-item placeholder rows are skipped, and the transaction is committed
        /// even when nothing was removed.
        /// </summary>
        private void ExecuteDeleteRow(CustomCopyEventArgs args)
        {
            using (var undoTransaction = new ManuscriptViewModelUndoTransaction(this.Document, "Delete dates"))
            {
                foreach (var newItem in args.Selection.Select(item => item.Item).OfType<CustomWeightViewDefinition>().Where(c => !c.IsNewItem).ToList())
                {
                    this.CustomWeightProperties.CustomWeights.Remove(newItem);
                }

                undoTransaction.Commit();
            }
        }

        public ICommand ImportCommand { get; }

        private void ExecuteImport(object obj)
        {
            // The import is counted before the file is read, so a cancelled or empty import is
            // counted too.
            this.m_usageCounter.Increment("MainApp.Document.IndexBuilder.ImportWeights");

            IndexBuilderCustomWeightImportDefinition weights = this.m_importFileHandler.ImportFile();

            // A null or empty import returns before any undo transaction is opened.
            if (weights == null || !weights.HasContent)
            {
                return;
            }

            using (var undoTransaction = new ManuscriptViewModelUndoTransaction(this.Document, "Import of custom weights"))
            {
                // No start time or column is passed, unlike paste, so the helper places the
                // imported rows without a grid selection.
                var hasChanged = m_channelHelper.AddCustomWeights(weights.Data,
                                                                  null,
                                                                  null);

                if (hasChanged)
                {
                    undoTransaction.Commit();
                }
            }
        }

        public string ImportToolTip
        {
            get
            {
                // The three methods with time-varying user values share the dated tooltip; every
                // other method, None included, gets an empty string.
                switch (Method)
                {
                    case IndexBuilderMethod.IndexConstantWeights:
                        return @"Import the weights from a file with rows of series names and weight value pairs separated by tab.

The series name column is optional, if the file only contains rows with single values
they are applied to all series in the order they appear in the grid below. 

The series name can only be used for series and is not available if expressions are used in 
the series list or after some analyses. 

Example:
sek 4
nok 7
dkk 7
";
                    case IndexBuilderMethod.IndexCustomUnits:
                    case IndexBuilderMethod.IndexCustomWeights:
                    case IndexBuilderMethod.AggregateCustomWeights:
                    {
                        var culture = CultureInfo.CurrentCulture;
                        // The sample dates are today, yesterday and the day before, written in the
                        // current culture's short date format, so the example matches what date
                        // parsing in that culture accepts.
                        return string.Format(culture, @"Import the weights from a file with rows of dates followed by weights separated by tab.

It can have an optional header row with series names separated by tab. If such a header exists the weights for that 
column is applied to first series with that name. If not, then the weights are applied to the series in the order
they appear in the grid below. 

The series name can only be used for series and is not available if expressions are used in 
the series list or after some analyses. 

Example:
    sek nok dkk
{0:d}   7   2   3
{1:d}   4   5   7
{2:d}   2   8   5", DateTime.Now.Date, DateTime.Now.Date.AddDays(-1), DateTime.Now.Date.AddDays(-2));
                    }
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Treats the first row as a header only when its first cell parses neither as a date nor
        /// as a number in the current culture. Example: a first cell "sek" returns the row, "4"
        /// returns null; empty content or an empty first row also returns null.
        /// </summary>
        public static IList<string> GetImportHeader(IList<IList<string>> importContent)
        {
            if (importContent.Count == 0)
            {
                return null;
            }

            IList<string> firstRow = importContent[0];

            if (firstRow.Count < 1)
            {
                return null;
            }

            DateTime d;
            if (DateTime.TryParse(firstRow[0], CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
            {
                return null;
            }

            double v;
            if (double.TryParse(firstRow[0], NumberStyles.Any, CultureInfo.CurrentCulture, out v))
            {
                return null;
            }

            return firstRow;
        }

        /// <summary>
        /// Returns the first channel whose PrimName equals the series name ignoring case; channels
        /// without a name are skipped, and a null or unmatched name gives null.
        /// </summary>
        public IndexBuilderChannelViewProperties GetChannelByName(string seriesName)
        {
            foreach (IndexBuilderChannelViewProperties channel in Channels)
            {
                string channelName = channel.PrimName;
                if (!string.IsNullOrEmpty(channelName) && channelName.Equals(seriesName, StringComparison.OrdinalIgnoreCase))
                {
                    return channel;
                }
            }

            return null;
        }

        /// <summary>
        /// A new map is built on every read, wrapping the stored custom weight definitions and
        /// creating CustomWeightViewDefinition objects bound to this view.
        /// </summary>
        public BelnetorCollectionViewMap<CustomWeightDefinition, CustomWeightViewDefinition> CustomWeights
        {
            get
            {
                return new BelnetorCollectionViewMap<CustomWeightDefinition, CustomWeightViewDefinition>(this.CustomWeightProperties.CustomWeights, () => new CustomWeightViewDefinition(this));
            }
        }

        /// <summary>
        /// Wraps Channels together with list information from GetListInfo for the grid.
        /// </summary>
        public ListObservableCollectionWrapper<IndexBuilderChannelViewProperties> VisibleChannelsForGrid { get; }

        private readonly IndexBuilderChannelHelper m_channelHelper;

        /// <summary>
        /// Set in Initialize, since it needs the document.
        /// </summary>
        public FillDownHandler<IndexBuilderChannelViewProperties> FillDownHandler { get; private set; }

        public IViewPropertiesState State { get; }

        private IConverter m_converter;

        private IUsageCounter m_usageCounter;
        private readonly IIndexBuilderImportFileHandler m_importFileHandler;
        private readonly ZallaRen.WpfClient.Utilities.IClipboardAccessor m_clipboardAccessor;
        private readonly RecordFactory m_recordFactory;
        private Guid m_analysisId;

        private IErrorSink m_errorSink;


        /// <summary>
        /// Stays None until OnChannelsUpdated reads the calculation frequency from the internal
        /// settings, and it bounds both the rebalancing getter and the list of offered frequencies.
        /// </summary>
        private SeriesCalendarFrequency m_documentFrequency = SeriesCalendarFrequency.None;



        /// <summary>
        /// Returns null while no document is attached.
        /// </summary>
        private ReadOnlyListCalculationResult GetListInfo()
        {
            return Document?.GetInputListCalculationResult(m_analysisId);
        }

        /// <summary>
        /// Used through the shared ColumnFactory to build weight columns from channel items; any
        /// other item yields no column.
        /// </summary>
        private sealed class ChannelColumnFactory : IColumnFactory
        {
            public GridViewColumn CreateColumn(object item)
            {
                var channel = item as IndexBuilderChannelViewProperties;
                if (channel == null)
                {
                    return null;
                }

                // The column, headed by the channel's description, binds through the indexer with
                // the channel id as key and is placed in the column group of the channel's list,
                // whose name is that ListId.
                return new BelnetorRadGridViewTextColumn
                {
                    Header = channel.Description,
                    DataMemberBinding = new Binding("[" + channel.AnalysisChannelId + "]"),
                    DataType = typeof(double),
                    Width = 100d,
                    ColumnGroupName = channel.ListId
                };
            }
        }
    }
}
