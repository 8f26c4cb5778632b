/*
 * Serves as the view-model for a statistics analysis panel, built on Statistics2Properties. It
 * keeps a ChannelMethods collection of method rows in step with the document's calculation result
 * and reports the user's edits back to the document. Initialize supplies the analysis id and
 * document that the other members read, builds the fill-down handler, subscribes to document data
 * changes and attaches a property-change listener. UpdateChannels copies stored settings into this
 * object and reconciles the rows while the internal-update flag is claimed, so the listener and
 * OnPropertyChanged ignore those writes. The add and delete commands and the fill-down handler
 * change Methods.Properties directly.
 */
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using DocumentVariable = ZallaRen.AnalyticsProperties.Analyses.DocumentVariable;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Statistics2;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.Statistics2;
using ZallaRen.Analytics.Document;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents
{
    public sealed class Statistics2ViewProperties : Statistics2Properties, IAnalysisViewModel, ICommandTarget
    {
        /// <summary>
        /// Rows bound to the grid; UpdateChannels reconciles them against Methods.Properties and
        /// matches existing rows by ChannelId so that bound row objects are reused rather than
        /// replaced.
        /// </summary>
        public ObservableCollection<StatisticsMethodViewProperties> ChannelMethods { get; } = new ObservableCollection<StatisticsMethodViewProperties>();
        private readonly IRecordFactory m_recordFactory;
        private Guid m_analysisId;
        private IManuscriptDataViewModel m_document;
        /// <summary>
        /// Taken from the latest calculation result and passed along with every PropertiesChanged
        /// call made by the listener.
        /// </summary>
        private IReadOnlyDictionary<string, DocumentVariable>? m_variableLookup;
        private bool m_isInitializedWithData;
        /// <summary>
        /// Claimed while this class writes into itself, so the listener and OnPropertyChanged skip
        /// reporting those writes and nested changes are not reported again one by one.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

        public Statistics2ViewProperties(IShowHelpTopic showHelp, IViewPropertiesState state, RecordFactory recordFactory)
        {
            // Exposes ChannelMethods together with the list layout that GetListInfo reads from the
            // parent analysis result.
            VisibleChannels = new ListObservableCollectionWrapper<StatisticsMethodViewProperties>(ChannelMethods, () => GetListInfo());

            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("newstatisticsanalysis"));

            State = state;
            DeleteMethodCommand = new DelegateCommand<object>(ExecuteDeleteMethod);
            AddMethodCommand = new DelegateCommand<IList<object>>(ExecuteAddMethod);

            // Makes the factory create method records as the view type, and gives each new record
            // the document held at creation time; records created before Initialize get a null
            // document.
            recordFactory.RegisterType<StatisticsMethodProperties, StatisticsMethodViewProperties>();
            recordFactory.RegisterCreatedCallback<StatisticsMethodViewProperties>(method => method.Document = m_document);
            m_recordFactory = recordFactory;
        }

        /// <summary>
        /// Resolves the parent analysis and returns its list result; without a parent it looks up
        /// Guid.Empty, and it yields null when there is no document or no result.
        /// </summary>
        private ReadOnlyListCalculationResult? GetListInfo()
        {
            var analysisId = m_document?.FindParentAnalysisId(m_analysisId);
            return m_document?.GetCalculationResult(analysisId ?? Guid.Empty)?.Lists;
        }

        #region IAnalysisViewModel
        public IViewPropertiesState State { get; }
        public FillDownHandler<StatisticsMethodViewProperties> FillDownHandler { get; private set; }
        public ListObservableCollectionWrapper<StatisticsMethodViewProperties> VisibleChannels { get; }

        public IReadOnlyDictionary<string, DocumentVariable>? VariableLookup
        {
            get => m_variableLookup;
            private set => UpdateProperty(ref m_variableLookup, value);
        }

        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            m_document = document;

            FillDownHandler = new Statistics2FillDown(this);

            // Any document data change re-runs UpdateChannels; the direct call below fills the
            // rows immediately.
            ManuscriptDataChangedEventManager.AddHandler(m_document, (o, e) => UpdateChannels());
            UpdateChannels();

            // The callback receives the property path, the objects along that path, the changed
            // property name and the object that raised the change.
            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
            {
                if (m_isDoingInternalUpdates.IsClaimed)
                    return;

                // The flag stays claimed for the whole handler, so writes made here (copying to
                // list members, resetting values, creating ids) produce no further reports; the
                // transaction may be null.
                using (m_isDoingInternalUpdates.Claim())
                using (var transaction = m_document.MaybeClearSourcePropertyFor(m_analysisId, path, source, propertyName))
                {
                    // When a method row changed, the second item on the path is the methods
                    // collection; any other change goes to the generic report at the end.
                    var methodCollection = itemsInPath.Skip(1).FirstOrDefault() as StatisticsMethodPropertiesCollection;
                    if (methodCollection is not null)
                    {
                        if (source is StatisticsMethodViewProperties sender)
                        {
                            // If a list-based item was changed, we may need to change other copies of it.
                            if (sender.IsList)
                            {
                                // Copies the changed value by reflection from a list row to every
                                // row with the same Tag that is neither a list row nor custom. For
                                // example, setting Percentile to 90 on a list row sets 90 on its
                                // non-custom members, while custom members keep their own value.
                                var prop = sender.GetType().GetProperty(propertyName) ?? throw new ArgumentOutOfRangeException(nameof(propertyName));
                                var value = prop.GetValue(sender);
                                foreach (var method in methodCollection.Properties.Where(method => method.Tag == sender.Tag && !method.IsList && !method.IsCustom))
                                    prop.SetValue(method, value);
                            }
                            else
                            {
                                // Editing a setting on a member row marks it custom, which
                                // detaches it from list propagation; clearing IsCustom copies the
                                // settings back from the list row with the same Tag, and First
                                // throws if there is none.
                                if (AnalysisViewHelper.ShouldSetCustom(sender, propertyName))
                                    sender.IsCustom = true;
                                else if (propertyName == nameof(sender.IsCustom) && !sender.IsCustom)
                                {
                                    // Get the details from the list item.
                                    var listDetails = methodCollection.Properties.First(method => method.IsList && method.Tag == sender.Tag);
                                    sender.Method = listDetails.Method;
                                    sender.Percentile = listDetails.Percentile;
                                    sender.ExtrapolateValue = listDetails.ExtrapolateValue;
                                    sender.Start = listDetails.Start;
                                    sender.End = listDetails.End;
                                    sender.ConfidenceInterval = listDetails.ConfidenceInterval;
                                    sender.CalculateStdDev = listDetails.CalculateStdDev;
                                }
                            }

                            // When CalculateStdDev is set, update the supplied channel IDs so we keep generating new ones for each analysis.
                            if (propertyName is nameof(sender.CalculateStdDev) or nameof(sender.CalculateStdDevSource))
                            {
                                // List rows and standalone rows hold their own standard-deviation
                                // channel ids, while a member row makes sure its list row has
                                // them; ??= keeps ids that already exist.
                                if (sender.IsList || sender.ListId is null)
                                {
                                    sender.LowerStdDevChannelId ??= Manuscript.CreateChannelId();
                                    sender.UpperStdDevChannelId ??= Manuscript.CreateChannelId();
                                }
                                else
                                {
                                    var method = methodCollection.Properties.First(m => m.IsList && m.Tag == sender.Tag);
                                    method.LowerStdDevChannelId ??= Manuscript.CreateChannelId();
                                    method.UpperStdDevChannelId ??= Manuscript.CreateChannelId();
                                }
                            }

                            // Choosing None resets the other settings to the defaults of a freshly
                            // constructed StatisticsMethodProperties.
                            if (propertyName is nameof(sender.Method) && sender.Method == CalculationMethod.None)
                            {
                                var empty = new StatisticsMethodProperties();
                                sender.Percentile = empty.Percentile;
                                sender.ExtrapolateValue = empty.ExtrapolateValue;
                                sender.Start = empty.Start;
                                sender.End = empty.End;
                                sender.ConfidenceInterval = empty.ConfidenceInterval;
                                sender.CalculateStdDev = empty.CalculateStdDev;
                            }

                            // A method-row edit is reported once for the whole analysis, with no
                            // property name, and the generic report below is skipped by returning.
                            m_document.PropertiesChanged(m_analysisId, this, null, "Changed something on a list.", VariableLookup);

                            transaction?.Commit();
                            return;
                        }
                    }

                    // Any other change is reported with its full path and source.
                    m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, VariableLookup);

                    transaction?.Commit();
                }
            });

            // Set only after the listener is attached and the first UpdateChannels has run.
            IsInitializedWithData = true;
        }
        #endregion IAnalysisViewModel

        /// <summary>
        /// Outside internal updates, each change on this object is reported to the document by
        /// property name.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            if (!m_isDoingInternalUpdates.IsClaimed)
                m_document.PropertiesChanged(m_analysisId, this, args.PropertyName, null, null);
        }

        /// <summary>
        /// Does nothing when there is no result or its internal settings are of another type;
        /// otherwise it refreshes VariableLookup, applies the stored properties and reconciles the
        /// rows.
        /// </summary>
        private void UpdateChannels()
        {
            var result = m_document?.GetCalculationResult(m_analysisId);
            if (result?.AnalysisProperties is null) return;
            if (result.InternalSettings is not Statistics2InternalSettings internalSettings) return;

            VariableLookup = result.VariableLookup;

            using (m_isDoingInternalUpdates.Claim())
            {
                ManuscriptUtilities.ApplyProperties2<Statistics2Properties>(internalSettings.Properties, this, m_recordFactory);

                // The parent analysis result supplies list positions; if it is missing, the method
                // stops after the stored properties have been applied.
                var description = m_document.GetCalculationResult(m_document.FindParentAnalysisId(m_analysisId));
                if (description is null) return;

                // Lookup of analysis texts used below to build each row's description.
                var analysesByText = AnalysisViewHelper.FindAnalysisTexts(result.InternalChannelSettings);

                // Set only when a method's AnalysisChannelId is not yet present in any row, which
                // decides whether the view is reset at the end.
                var changed = false;
                // Starts as all current rows; each method in Methods.Properties is removed from it
                // by instance, and whatever is left is removed from ChannelMethods after the loop.
                var unfound = ChannelMethods.ToHashSet();
                foreach (var method in Methods.Properties.Cast<StatisticsMethodViewProperties>())
                {
                    unfound.Remove(method);

                    // A null setting gives a description built without a setting and no input
                    // error.
                    var setting = result.FindInternalChannelSettings(method.AnalysisChannelId);
                    method.Description = AnalysisViewHelper.AppendAnalysisText(analysesByText, setting, setting?.Description);
                    method.HasInputError = setting?.IsError == true;

                    SetOrder(description.Lists, method);

                    // Is this a completely new channel?
                    if (!ChannelMethods.Any(m => m.AnalysisChannelId == method.AnalysisChannelId))
                        changed = true;

                    // A row with the same ChannelId receives the method's values so that existing
                    // bindings stay on the same object; otherwise the method itself becomes a new
                    // row.
                    var found = ChannelMethods.FirstOrDefault(m => m.ChannelId == method.ChannelId);
                    if (found is not null)
                    {
                        // Transfer over developer stuff so the UI stays in sync when things are moved or the channel-id is changed.
                        ManuscriptUtilities.ApplyProperties2<StatisticsMethodProperties>(method, found, m_recordFactory);
                    }
                    else
                    {
                        ChannelMethods.Add(method);
                    }
                }

                foreach (var channel in unfound)
                    ChannelMethods.Remove(channel);

                // A list row shows an input error when any member row with its ListId has one.
                foreach (var list in ChannelMethods.Where(m => m.IsList))
                    list.HasInputError = ChannelMethods.Where(m => !m.IsList && m.ListId == list.ListId).Any(m => m.HasInputError);

                // Resets the view only when a new channel appeared, not on every update.
                if (changed)
                    VisibleChannels.TriggerReset();
            }
        }

        /// <summary>
        /// Gives list members a sort key that follows their position in the list, for example
        /// ListId "L1" at index 3 gives "L100000003"; list rows and standalone rows keep their
        /// Order.
        /// </summary>
        private static void SetOrder(ReadOnlyListCalculationResult lists, StatisticsMethodViewProperties method)
        {
            if (method.ListId is null || method.IsList) return;

            var list = lists.ListFromListId(method.ListId);
            // Leaves the order unchanged when the list id is not in the result.
            if (list is null) return;

            var index = ReadOnlyListExtensions.IndexOf(list.ChannelIds, method.AnalysisChannelId);
            // Padding to eight digits keeps string order equal to numeric order, so index 10 sorts
            // after index 9.
            method.Order = method.ListId + index.ToString("D8");
        }

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value);
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);

        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);

        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);

        // ICommand
        public ICommand AddMethodCommand { get; }

        /// <summary>
        /// Expects a two-item parameter: the analysis channel id string, then a CalculationMethod.
        /// The new row takes the ListId of the first row with that channel, and First throws if
        /// there is none.
        /// </summary>
        private void ExecuteAddMethod(IList<object> commandParameter)
        {
            var channelId = (string)commandParameter[0];
            var row = ChannelMethods.First(c => c.AnalysisChannelId == channelId);
            Methods.Properties.Add(new StatisticsMethodViewProperties(row.ListId)
            {
                Method = (CalculationMethod)commandParameter[1],
                AnalysisChannelId = channelId,
                Document = m_document
            });
        }

        // ICommand
        public ICommand DeleteMethodCommand { get; }

        /// <summary>
        /// Accepts either a list of rows or a CustomCopyEventArgs whose selection supplies the
        /// rows; any other parameter does nothing.
        /// </summary>
        private void ExecuteDeleteMethod(object commandParameter)
        {
            IList? selectedItems;
            switch (commandParameter)
            {
                case IList items:
                    selectedItems = items;
                    break;

                case CustomCopyEventArgs { } args:
                    // Cancels the event and removes the distinct selected items instead.
                    args.Cancel = true;
                    if (args.Selection.Count == 0)
                        return;

                    selectedItems = args.Selection.Select(a => a.Item).Distinct().ToArray();
                    break;

                default:
                    return;
            }

            if (selectedItems.Count == 0) return;

            // Groups all removals into one undo step.
            using var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Removed calculation method");

            // Iterates over a copy because the loop changes Methods.Properties; removing a list
            // row also removes every row that shares its Tag.
            foreach (var item in selectedItems.Cast<StatisticsMethodViewProperties>().ToList())
            {
                Methods.Properties.Remove(item);
                if (item.IsList)
                {
                    foreach (var method in Methods.Properties.Where(m => m.Tag == item.Tag).ToList())
                    {
                        Methods.Properties.Remove(method);
                    }
                }
            }

            transaction.Commit();
        }

        /// <summary>
        /// The method choices with their display labels, wrapped from a fixed static array.
        /// </summary>
        public static IEnumerable<ValueDescription<CalculationMethod>> AvailableMethods => AllMethods.Wrap();
        private static readonly ValueDescription<CalculationMethod>[] AllMethods =
            new[]
            {
                new ValueDescription<CalculationMethod>(CalculationMethod.None, "None", null),
                new ValueDescription<CalculationMethod>(CalculationMethod.Mean, "Mean", null),
                new ValueDescription<CalculationMethod>(CalculationMethod.Median, "Median", null),
                new ValueDescription<CalculationMethod>(CalculationMethod.Min, "Min", null),
                new ValueDescription<CalculationMethod>(CalculationMethod.Max, "Max", null),
                new ValueDescription<CalculationMethod>(CalculationMethod.Trend, "Trend", null),
                new ValueDescription<CalculationMethod>(CalculationMethod.ExponentialTrend, "Exponential trend", null),
                new ValueDescription<CalculationMethod>(CalculationMethod.Percentile, "Percentile", null),
                new ValueDescription<CalculationMethod>(CalculationMethod.Line, "Line", null),
                new ValueDescription<CalculationMethod>(CalculationMethod.Standardize, "Standardize", null),
                new ValueDescription<CalculationMethod>(CalculationMethod.PercentRank, "Percent rank", null),
            };

        /// <summary>
        /// Fills the Method column down with custom logic and hands every other column to the base
        /// handler.
        /// </summary>
        private sealed class Statistics2FillDown : FillDownHandler<StatisticsMethodViewProperties>
        {
            private readonly Statistics2ViewProperties m_viewProperties;

            public Statistics2FillDown(Statistics2ViewProperties viewProperties) : base(viewProperties.m_document)
            {
                m_viewProperties = viewProperties;
            }

            protected override void FillDown(DataGridHeaderContainer header, StatisticsMethodViewProperties source, IEnumerable<StatisticsMethodViewProperties> targets)
            {
                // The custom path runs only for the Method column with exactly one selected item.
                if (header.FillDownName == nameof(source.Method) && SelectedItems.Count == 1)
                {
                    using var transaction = new ManuscriptViewModelUndoTransaction(m_viewProperties.m_document, "Fill down of method");
                    // Skips the source's own channel and list members, and takes one target per
                    // channel.
                    foreach (var target in targets.Where(m => m.AnalysisChannelId != source.AnalysisChannelId)
                                .Where(m => m.IsList || m.ListId is null)
                                .DistinctBy(m => m.AnalysisChannelId))
                    {
                        // Reuses the target only when it is the sole visible row for its channel
                        // and has no method yet; otherwise a new row is added for that channel.
                        // For example, a channel that already has a Mean row gets a second row
                        // with the source's method.
                        var existing = m_viewProperties.VisibleChannels.Count(a => a.AnalysisChannelId == target.AnalysisChannelId) == 1
                            && target.Method == CalculationMethod.None;

                        var method = existing ? target : new StatisticsMethodViewProperties();

                        // The new row is given the document and AnalysisChannelId here because the
                        // object initializer is not used on this path.
                        method.Document = m_viewProperties.m_document;
                        method.Method = source.Method;
                        method.ConfidenceInterval = source.ConfidenceInterval;
                        method.End = source.End;
                        method.ExtrapolateValue = source.ExtrapolateValue;
                        method.Percentile = source.Percentile;
                        method.Start = source.Start;
                        method.AnalysisChannelId = target.AnalysisChannelId;
                        method.CalculateStdDev = source.CalculateStdDev;

                        if (!existing)
                            m_viewProperties.Methods.Properties.Add(method);
                    }

                    transaction.Commit();
                }
                else
                {
                    base.FillDown(header, source, targets);
                }
            }
        }
    }
}
