/*
 * Backs the property panel of a yield-curve analysis. It extends the stored YieldCurveProperties
 * with the channel lists, the selected curve model and date, and the commands that add, paste and
 * delete curves and dates. After IAnalysisViewModel.Initialize supplies the document, the property
 * listener forwards each user edit to the document as a property change. Calculation results are
 * written back into the same objects while m_isDoingInternalUpdates is claimed, so those writes
 * are not echoed back as edits. Channel IsIncluded checkboxes mirror the series definitions of the
 * selected curve model in both directions. Most members read m_document or Helper, which stay null
 * until Initialize has run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics.Analyses.YieldCurve;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Documents
{
    public sealed class YieldCurveViewProperties : YieldCurveProperties, IAnalysisViewModel, ICommandTarget
    {
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        /// <summary>
        /// Claimed while this object writes values itself, such as when it applies a calculation
        /// result or syncs inclusion flags. Both the property listener and
        /// HandleChannelPropertiesChanged return early while it is claimed, so those writes never
        /// become document changes or undo steps.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
        private readonly IClipboardAccessor m_clipboardAccessor;
        private readonly IConverter m_converter;
        private readonly IErrorSink m_errorSink;
        private readonly IRecordFactory m_recordFactory;

        private bool m_isInitializedWithData;
        private IManuscriptDataViewModel m_document;
        private Guid m_analysisId;
        private YieldCurveModelSetting m_selectedModel;
        private YieldCurveDateDefinition m_selectedDate;

        public YieldCurveViewProperties(
            IErrorSink errorSink,
            IConverter converter,
            IShowHelpTopic showHelp,
            IViewPropertiesState state,
            IClipboardAccessor clipboardAccessor, IRecordFactory recordFactory)
        {
            m_converter = converter;
            m_errorSink = errorSink;
            m_clipboardAccessor = clipboardAccessor;

            // F1 reaches this handler through the ICommandTarget methods below, which forward
            // every routed command to m_routedCommandHelper.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("yieldcurveanalysis"));

            // Subscribed before Helper can fill Channels, so every added channel gets Initialize
            // and the property handler.
            Channels.CollectionChanged += HandleChannelsChanged;

            State = state;              
            AddCurveCommand = new DelegateCommand<object>(AddCurveModel);
            DeleteCurveCommand = new DelegateCommand<object>(ExecuteDeleteCurve);    
            // Only this command has a CanExecute check; its enabled state is refreshed only where
            // RaiseCanExecuteChanged is called, after adding or deleting a date.
            AddDateCommand = new DelegateCommand<string>(ExecuteAddDate, CanExecuteAddDate);                           
            PasteDatesCommand = new DelegateCommand<object>(ExecutePasteDates);
            DeleteDateCommand = new DelegateCommand<object>(ExecuteDeleteDate);
            m_recordFactory = recordFactory;
        }

        private ReadOnlyListCalculationResult GetListInfo()
        {
            // Returns null while m_document is unset; HandleChannelPropertiesChanged uses the
            // result to expand a list channel into its members.
            return m_document?.GetInputListCalculationResult(m_analysisId);
        }

        public ObservableCollection<YieldCurveChannelViewProperties> Channels { get; } = new ObservableCollection<YieldCurveChannelViewProperties>();
        public ObservableCollection<YieldCurveChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<YieldCurveChannelViewProperties>();

        public ICommand PasteDatesCommand { get; }
        /// <summary>
        /// Reads clipboard rows and keeps only rows with exactly one non-empty cell. "Latest", in
        /// any letter case, becomes a latest-value entry; any other text is parsed as a date. All
        /// accepted dates are added in one undo transaction, so a single undo removes the whole
        /// paste. For example, the rows ["latest"], ["a","b"], [""] and ["Latest"] add just one
        /// latest entry, and only if none existed before.
        /// </summary>
        private void ExecutePasteDates(object obj)
        {
            IList<IList<string>> allValues = ClipboardHelper.ParseClipboardData(m_clipboardAccessor);
            if (allValues == null || !allValues.Any())
            {
                return;
            }
            var dates = new List<YieldCurveDateDefinition>();
            foreach (IList<string> values in allValues)
	        {
                if (values.Count != 1)
                {
                    continue;
                }
                string value = values[0];
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }
                if (value.Equals("Latest", StringComparison.OrdinalIgnoreCase))
                {
                    // Checks both the stored dates and the ones collected earlier in this paste,
                    // so at most one latest entry ever results.
                    if (!DateDefinitions.Dates.Any(a => a.RepresentsLatestValue) && !dates.Any(a => a.RepresentsLatestValue))
                    {
                        dates.Add(new YieldCurveDateDefinition { RepresentsLatestValue = true });
                    }
                    continue;
                }
                // A cell that fails to parse has already been reported by TryInterpretPointInTime
                // and is skipped; the other rows are still pasted.
                PointInTime parsedValue = TryInterpretPointInTime(values[0]);
                if (parsedValue != PointInTime.Empty)
                {
                    dates.Add(new YieldCurveDateDefinition { Date = parsedValue });
                }
	        }
            using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Pasting date definition"))
	        {
                foreach (var date in dates)
                {
                    DateDefinitions.Dates.Add(date);
                }
                transaction.Commit();
	        }
        }

        /// <summary>
        /// Returns PointInTime.Empty as the failure marker that ExecutePasteDates tests. Only
        /// FormatException and ArgumentException are caught and reported; any other exception
        /// propagates out of the paste.
        /// </summary>
        private PointInTime TryInterpretPointInTime(string pattern)
        {
            try
            {
                return new PointInTime(pattern, CultureInfo.CurrentCulture);
            }
            catch (Exception exception) when (exception is FormatException || exception is ArgumentException)
            {
                m_errorSink.ReportUserError(exception, "There is an error in the format of the pasted data, '{0}' could not be interpreted as a date", pattern);
                return PointInTime.Empty;
            }
        }

        public DelegateCommand<string> AddDateCommand { get; }
        public DelegateCommand<object> DeleteDateCommand { get; }
        
        /// <summary>
        /// Blocks only the exact, case-sensitive argument "Latest" while a latest entry exists. Any
        /// other argument, including null, is allowed.
        /// </summary>
        private bool CanExecuteAddDate(string arg)
        {
            if (arg == "Latest" && DateDefinitions.Dates.Any(a => a.RepresentsLatestValue))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any argument other than exactly "Latest" adds an entry with a default Date. The new
        /// entry is selected, and the command state is refreshed so the Latest option turns off
        /// once a latest entry exists.
        /// </summary>
        private void ExecuteAddDate(string obj)
        {
            var newDateDefinition = new YieldCurveDateDefinition
                {
                    RepresentsLatestValue = obj == "Latest",
                };
            DateDefinitions.Dates.Add(newDateDefinition);
            SelectedDate = newDateDefinition;
            AddDateCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// An argument that is not a YieldCurveDateDefinition removes nothing. If the list ends up
        /// empty, MaybeAddDefaultDate puts back a latest entry inside the same transaction, so a
        /// delete never leaves the list empty.
        /// </summary>
        private void ExecuteDeleteDate(object obj)
        {
            using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Delete date"))
            {
                var dateDefinition = obj as YieldCurveDateDefinition;
                if (dateDefinition != null)
                {
                    DateDefinitions.Dates.Remove(dateDefinition);
                }
                MaybeAddDefaultDate();

                transaction.Commit();
            }
            AddDateCommand.RaiseCanExecuteChanged();
        }

        public ICommand AddCurveCommand { get; }
        public DelegateCommand<object> DeleteCurveCommand { get; }

        public FillDownHandler<YieldCurveChannelViewProperties> FillDownHandler { get; private set; }

        public IViewPropertiesState State { get; }
        
        /// <summary>
        /// A null value is ignored, so a binding cannot clear the selection. Each accepted value,
        /// even an unchanged one, re-syncs every channel's IsIncluded from that model's series
        /// definitions.
        /// </summary>
        public YieldCurveModelSetting SelectedModel
        {
            get { return m_selectedModel; }
            set
            {
                if (value == null)
                {
                    return;
                }
                UpdateProperty(ref m_selectedModel, value);
                SetIncludedChannelsFromSelectedModel(m_selectedModel);
            }
        }

        public YieldCurveDateDefinition SelectedDate
        {
            get { return m_selectedDate; }
            set
            {
                if (value == null)
                {
                    return;
                }
                UpdateProperty(ref m_selectedDate, value);
            }
        }

        /// <summary>
        /// Copies the selected model and names the copy "Curve N" with the smallest N that no
        /// existing name uses, compared without case. For example, with "Curve 1" and "curve 2"
        /// present, the copy is named "Curve 3". The loop always ends because only a finite number
        /// of names can be taken.
        /// </summary>
        private void AddCurveModel(object obj)
        {
            string GetUniqueName()
            {
                int counter = 1;
                while (true)
                {
                    var name = "Curve " + (counter++);
                    if (!ModelSettings.Settings.Any(a => name.Equals(a.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        return name;
                    }
                }
            }

            var newModel = YieldCurveModelSetting.Copy(SelectedModel);
            newModel.Name = GetUniqueName();
            ModelSettings.Settings.Add(newModel);
            SelectedModel = newModel;
        }

        /// <summary>
        /// The selection is not changed here. UpdateChannelsFromResult later selects the first
        /// model when the selected one is no longer in the list. Removing the last model adds a
        /// default "Curve 1".
        /// </summary>
        private void ExecuteDeleteCurve(object obj)
        {
            var model = obj as YieldCurveModelSetting;
            if (model != null)
            {
                ModelSettings.Settings.Remove(model);
            }
            MaybeAddDefaultCurve();
        }

        /// <summary>
        /// Only Add and Remove are handled. The handler uses the weak PropertyChangedEventManager
        /// with an empty property name, so it receives every property change of each channel.
        /// </summary>
        private void HandleChannelsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var channel in e.NewItemsOrEmpty<YieldCurveChannelViewProperties>())
                {
                    channel.Initialize(m_document);
                    PropertyChangedEventManager.AddHandler(channel, HandleChannelPropertiesChanged, string.Empty);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var channel in e.OldItemsOrEmpty<YieldCurveChannelViewProperties>())
                {
                    PropertyChangedEventManager.RemoveHandler(channel, HandleChannelPropertiesChanged, string.Empty);
                }
            }
        }

        /// <summary>
        /// Stores the analysis id and document, installs the property listener, then creates
        /// FillDownHandler and Helper. Helper is given the channel collections, a factory for new
        /// channels and OnChannelsUpdated as its refresh callback. IsInitializedWithData is set
        /// last.
        /// </summary>
        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            m_document = document;

            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
                {
                    if (m_isDoingInternalUpdates.IsClaimed)
                    {
                        return;
                    }
                    // The transaction may be null, which is why both commits below use ?.
                    using (var transaction = m_document.MaybeClearSourcePropertyFor(m_analysisId, path, source, propertyName))
                    {
                        // The second item of the path is tested against the model and date
                        // collections, so only edits inside those collections can take the IsNew
                        // route.
                        var controlledObject = itemsInPath.Skip(1).FirstOrDefault() as YieldCurveModelSettings;
                        var dates = itemsInPath.Skip(1).FirstOrDefault() as YieldCurveDateDefinitions;
                        // While any entry in the edited collection still carries IsNew, such as
                        // one from MaybeAddDefaultCurve or MaybeAddDefaultDate, the edit reports
                        // the whole property object with a description. All IsNew flags are then
                        // cleared, so later edits take the path-based report below.
                        if ((controlledObject != null && controlledObject.Settings.Any(a => a.IsNew))
                            || (dates != null && dates.Dates.Any(a => a.IsNew)))
                        {
                            var description = ManuscriptPropertiesBase.GetPropertyDescription(source, propertyName);
                            ModelSettings.Settings.ForEach(p => p.IsNew = false);
                            DateDefinitions.Dates.ForEach(p => p.IsNew = false);
                            m_document.PropertiesChanged(m_analysisId, this, null, $"Change of {description}", Helper.VariableLookup);
                            transaction?.Commit();
                            return;
                        }
                        m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, Helper.VariableLookup);
                        transaction?.Commit();
                    }
                });

            FillDownHandler = new FillDownHandler<YieldCurveChannelViewProperties>(m_document);
            Helper = new AnalysisViewHelperInstance<YieldCurveChannelViewProperties>(
                m_document, m_converter, null, Channels, VisibleChannels, m_analysisId,
                () => new YieldCurveChannelViewProperties(), OnChannelsUpdated);

            IsInitializedWithData = true;
        }

        /// <summary>
        /// Runs as Helper's callback and returns without changes unless the calculation result has
        /// AnalysisProperties and InternalSettings that implement IYieldCurveOutputData.
        /// </summary>
        private void OnChannelsUpdated()
        {
            var calculationResult = m_document.GetCalculationResult(m_analysisId);
            if (calculationResult?.AnalysisProperties == null)
            {
                return;
            }
            var outputData = calculationResult?.InternalSettings as IYieldCurveOutputData;
            if (outputData == null)
            {
                return;
            }
            UpdateChannelsFromResult(calculationResult, outputData);
            GetCalculatedLatestDate(calculationResult);
        }

        /// <summary>
        /// Everything here runs under the claim, so the property listener ignores it. It copies the
        /// result properties onto this object and lets each channel evaluate automatic values from
        /// its metadata. It then repairs the selections. If the list is empty, FirstOrDefault gives
        /// null, which the setters ignore, so the old selection stays.
        /// </summary>
        private void UpdateChannelsFromResult(ReadOnlyCalculationResult calculationResult, IYieldCurveOutputData outputData)
        {
            using (m_isDoingInternalUpdates.Claim())
            {
                ManuscriptUtilities.ApplyProperties2<YieldCurveProperties>(outputData.Properties, this, m_recordFactory);
                foreach (var channel in Channels)
                {
                    var channelResult = calculationResult.FindInternalChannelSettings(channel.AnalysisChannelId);
                    if (channelResult?.MetaAttributes != null)
                    {
                        channel.EvaluateAutomaticValues(channelResult.MetaAttributes);
                    }
                }
                if (SelectedModel == null || !ModelSettings.Settings.Contains(SelectedModel))
                {
                    SelectedModel = ModelSettings.Settings.FirstOrDefault();
                }
                // Called even when the selection did not change, so the checkboxes match the
                // model's definitions as they are after the properties are applied.
                SetIncludedChannelsFromSelectedModel(SelectedModel);
                if (SelectedDate == null || !DateDefinitions.Dates.Contains(SelectedDate))
                {
                    SelectedDate = DateDefinitions.Dates.FirstOrDefault();
                }
            }
        }

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get { return m_isInitializedWithData; }
            private set { UpdateProperty(ref m_isInitializedWithData, value); }
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        /// <summary>
        /// Reacts only to user changes of IsCustom or IsIncluded. It claims the flag so its own
        /// writes, such as setting IsCustom or re-syncing checkboxes, do not re-enter. The changes
        /// are committed as one undo step, then reported to the document as a single change.
        /// </summary>
        private void HandleChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_isDoingInternalUpdates.IsClaimed)
            {
                return;
            }
            if (e.PropertyName != "IsCustom" && e.PropertyName != "IsIncluded")
            {
                return;
            }
            var channel = (YieldCurveChannelViewProperties) sender;
            using (m_isDoingInternalUpdates.Claim())
            using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Changing IsIncluded"))
            {
                if (e.PropertyName == "IsCustom")
                {
                    // Copies the inclusion of the list channel, whose AnalysisChannelId equals
                    // this channel's ListId, into this channel's definition. First requires that
                    // list channel to be present in Channels.
                    var isIncluded = Channels.First(c => c.AnalysisChannelId == channel.ListId).IsIncluded;
                    UpdateIncludeInSelectedModel(channel.AnalysisChannelId, isIncluded);
                }
                else if (e.PropertyName == "IsIncluded")
                {
                    UpdateIncludeInSelectedModel(channel.AnalysisChannelId, channel.IsIncluded);
                    if (channel.IsList)
                    {
                        // Toggling a list spreads its new state to every member not marked
                        // IsCustom. For example, if list L has members A and B and B is custom,
                        // unchecking L excludes L and A, while B keeps its own setting.
                        foreach (var id in GetListInfo().ListFromListId(channel.ListId).ChannelIds.Where(
                            id => !Channels.First(c => c.AnalysisChannelId == id).IsCustom))
                        {
                            UpdateIncludeInSelectedModel(id, channel.IsIncluded);
                        }
                    }
                    else if (channel.ListId != null)
                    {
                        // A member toggled on its own is marked custom, so later toggles of its
                        // list skip it.
                        channel.IsCustom = true;
                    }
                }
                transaction.Commit();
                m_document.PropertiesChanged(m_analysisId, this, null, "Change of IsIncluded", null);
                SetIncludedChannelsFromSelectedModel(SelectedModel);
            }
            // An existing definition is updated. A definition is created only when a channel is
            // being included, because a missing definition already reads as excluded in
            // SetIncludedChannelsFromSelectedModel.
            void UpdateIncludeInSelectedModel(string id, bool isIncluded)
            {
                var definition = SelectedModel.SeriesDefinitions.Definitions.FirstOrDefault(a => a.ChannelId == id);
                if (definition != null)
                {
                    definition.IsIncluded = isIncluded;
                }
                else if (isIncluded)
                {
                    SelectedModel.SeriesDefinitions.Definitions.Add(new YieldCurveSeriesDefinition { ChannelId = id, IsIncluded = true });
                }
            }
        }

        /// <summary>
        /// Pairs each calendar frequency with the plural label shown in the UI; CountUnits exposes
        /// these pairs through Wrap.
        /// </summary>
        internal static readonly IEnumerable<ValueDescription<SeriesCalendarFrequency>> AllCountUnits =
            new[]
            {
                ValueDescription.Create(SeriesCalendarFrequency.Daily, "Days"),
                ValueDescription.Create(SeriesCalendarFrequency.Weekly, "Weeks"),
                ValueDescription.Create(SeriesCalendarFrequency.Monthly, "Months"),
                ValueDescription.Create(SeriesCalendarFrequency.Quarterly, "Quarters"),
                ValueDescription.Create(SeriesCalendarFrequency.Year, "Years")
            };

        private string m_latestDateEvaluation;        
        /// <summary>
        /// A missing value leaves the previous text in place, and LatestText is announced only when
        /// the value actually differs.
        /// </summary>
        private void GetCalculatedLatestDate(ReadOnlyCalculationResult calculationResult)
        {
            var latest = (calculationResult?.InternalSettings as IYieldCurveOutputData)?.LatestDateEvaluation;
            if (latest != null)
            {
                if (m_latestDateEvaluation != latest)
                {
                    m_latestDateEvaluation = latest;
                    OnPropertyChanged(nameof(LatestText));
                }
            }
        }

        public static IEnumerable<ValueDescription<SeriesCalendarFrequency>> CountUnits => AllCountUnits.Wrap();

        /// <summary>
        /// With no evaluation this is "Latest"; with an evaluation value V it is "Latest (V)".
        /// </summary>
        public string LatestText
        {
            get
            {
                if (string.IsNullOrEmpty(m_latestDateEvaluation))
                {
                    return "Latest";
                }
                return "Latest (" + m_latestDateEvaluation + ")";
            }
        }

        public AnalysisViewHelperInstance<YieldCurveChannelViewProperties> Helper { get; private set; }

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

        /// <summary>
        /// A channel counts as included only when the model has a definition for its
        /// AnalysisChannelId with IsIncluded true. The method is called both while the flag is
        /// already claimed and from the SelectedModel setter when it is not.
        /// </summary>
        private void SetIncludedChannelsFromSelectedModel(YieldCurveModelSetting model)
        {
            using (m_isDoingInternalUpdates.TryClaim())
            {
                foreach (var channel in Channels)
                {
                    channel.IsIncluded =
                        model.SeriesDefinitions.Definitions.FirstOrDefault(d => d.ChannelId == channel.AnalysisChannelId)
                            ?.IsIncluded == true;
                }
            }
        }

        /// <summary>
        /// The default curve is marked IsNew, so the first edit to it is reported as a whole-object
        /// change by the property listener.
        /// </summary>
        private void MaybeAddDefaultCurve()
        {
            if (!ModelSettings.Settings.Any())
            {
                ModelSettings.Settings.Add(new YieldCurveModelSetting { IsNew = true, Name = "Curve 1" });
            }
        }

        /// <summary>
        /// The default date is a latest-value entry marked IsNew, and it is handled like the
        /// default curve on its first edit.
        /// </summary>
        private void MaybeAddDefaultDate()
        {
            if (!DateDefinitions.Dates.Any())
            {
                DateDefinitions.Dates.Add(new YieldCurveDateDefinition { IsNew = true, RepresentsLatestValue = true });
            }
        }

    }
}
