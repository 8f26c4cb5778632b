/*
 * Provides the editable properties of a regression analysis, with named models that each hold
 * series definitions. Stored analysis properties are copied into it by UpdateFromAnalysisData. The
 * record factory's registrations make that copy create RegressionModelViewModel and
 * RegressionSeriesDefinitionViewModel instances wired to the current document. After Initialize, a
 * property-change listener forwards each edit to the document and applies cascading rules inside
 * an undo transaction. Two InProgressFlag guards stop reloads and cascades from being forwarded
 * again or re-entering the listener.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.Regression;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism;
using Prism.Commands;
using static ZallaRen.AnalyticsProperties.ValueDescription;

namespace Belnetor.MainApp.Documents;

public sealed class RegressionViewProperties : RegressionProperties, IAnalysisViewModel, ICommandTarget, IActiveAware
{
    private readonly RecordFactory m_recordFactory;
    private IManuscriptDataViewModel? m_document;
    private bool m_isInitializedWithData;
    /// <summary>
    /// Claimed while stored data is applied or NeedsSaveAll flags are cleared, so the listener
    /// ignores the changes this causes.
    /// </summary>
    private readonly InProgressFlag m_isDoingInternalUpdates = new();
    /// <summary>
    /// Claimed while a cascade edits other channels, so those edits do not start another cascade.
    /// </summary>
    private readonly InProgressFlag m_isDoingCascadingUpdates = new();
    private Guid m_analysisId;
    private RegressionModelDefinition? m_selectedModel;
    /// <summary>
    /// Holds the last non-null selection, so IsActive can restore it by ChannelId after the
    /// collection has been rebuilt.
    /// </summary>
    private RegressionModelDefinition? m_realSelectedModel;
    private bool m_isActive;
    private bool m_hasLists;
    private readonly RoutedCommandHelper m_routedCommandHelper = new();

    public RegressionViewProperties(IShowHelpTopic showHelp, IViewPropertiesState state, RecordFactory recordFactory)
    {
        m_recordFactory = recordFactory;
        State = state;
        m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("regressionanalysis"));
        AddModelCommand = new DelegateCommand(ExecuteAddModel);
        DeleteModelCommand = new DelegateCommand<object>(ExecuteDeleteModel);
        recordFactory.RegisterType<RegressionSeriesDefinition, RegressionSeriesDefinitionViewModel>();
        // The callback reads m_document when the record is created, so records created before
        // Initialize get null.
        recordFactory.RegisterCreatedCallback<RegressionSeriesDefinitionViewModel>(p => p.Document = m_document);
        recordFactory.RegisterType<RegressionModelDefinition, RegressionModelViewModel>();
        recordFactory.RegisterCreatedCallback<RegressionModelViewModel>(p =>
        {
            p.Document = m_document;
            p.GetListInfo = GetListInfo;
        });
    }

    public bool HasLists
    {
        get => m_hasLists;
        private set => UpdateProperty(ref m_hasLists, value);
    }

    public FillDownHandler<RegressionSeriesDefinitionViewModel>? FillDownHandler { get; private set; }

    public DelegateCommand AddModelCommand { get; }

    public ReadOnlyListCalculationResult? GetListInfo() => m_document?.GetInputListCalculationResult(m_analysisId);

    private void ExecuteAddModel()
    {
        // Copies the selected model or starts empty, and marks it NeedsSaveAll so the next change
        // the listener sees saves the whole analysis.
        var model = ((RegressionModelViewModel?)SelectedModel)?.CreateCopy() ?? new RegressionModelViewModel();
        model.ModelName = RegressionViewHelper.GetUniqueModelName(Models.RegressionModels);
        model.NeedsSaveAll = true;
        Models.RegressionModels.Add(model);
        SelectedModel = model;
    }

    public DelegateCommand<object> DeleteModelCommand { get; }

    private void ExecuteDeleteModel(object obj)
    {
        if (obj is not RegressionModelViewModel model)
            return;
        // Matched by ChannelId, not by reference, so a rebuilt instance with the same channel is
        // still removed.
        Models.RegressionModels.Remove(Models.RegressionModels.First(m => m.ChannelId == model.ChannelId));
        // Keeps at least one model. The replacement is built with new, so Document and GetListInfo
        // are set here directly.
        if (!Models.RegressionModels.Any())
            Models.RegressionModels.Add(new RegressionModelViewModel {ModelName = @"Model 1", NeedsSaveAll = true, Document = m_document, GetListInfo = GetListInfo});
    }

    public ObservableCollection<RegressionModelDefinition> ViewModels => Models.RegressionModels;

    public RegressionModelDefinition? SelectedModel
    {
        get => m_selectedModel;
        set
        {
            // Setting null clears the visible selection but keeps m_realSelectedModel.
            UpdateProperty(ref m_selectedModel, value);
            if (m_selectedModel != null)
                m_realSelectedModel = m_selectedModel;
        }
    }

    public IViewPropertiesState State { get; }

    void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel? document, bool isBackgroundRender)
    {
        m_analysisId = analysisId;
        m_document = document ?? throw new ArgumentNullException(nameof(document));
        // Every nested property change of this object arrives here with the chain of objects on
        // its path and the changed property name.
        PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
        {
            if (m_isDoingInternalUpdates.IsClaimed)
                return;

            // Models added by ExecuteAddModel or ExecuteDeleteModel carry NeedsSaveAll. The flag
            // is cleared under the internal guard, then a null property name asks the document to
            // save everything.
            var modelsWithDefaultGenerated = Models.RegressionModels.Where(m => m.NeedsSaveAll).ToList();
            if (modelsWithDefaultGenerated.Any())
            {
                using (m_isDoingInternalUpdates.Claim())
                {
                    foreach (var model in modelsWithDefaultGenerated)
                        model.NeedsSaveAll = false;
                    m_document.PropertiesChanged(m_analysisId, this, propertyName: null, "Analysis had default generated models, save everything.");
                }
            }

            if (!m_isDoingCascadingUpdates.IsClaimed)
            {
                // The fifth object on the path is treated as a changed series and the fourth as
                // its containing RegressionSeriesDefinitions.
                if (itemsInPath.Skip(4).FirstOrDefault() is RegressionSeriesDefinition changedChannel)
                {
                    using (m_isDoingCascadingUpdates.Claim())
                    using (var undoTransaction = new ManuscriptViewModelUndoTransaction(m_document, "List channel changed"))
                    {
                        var mustCommit = false;
                        // Only one series may be dependent. Marking one clears the flag on every
                        // sibling in the same collection.
                        if (propertyName == nameof(RegressionSeriesDefinition.IsDependentSeries) && changedChannel.IsDependentSeries)
                        {
                            foreach (var otherChannel in ((RegressionSeriesDefinitions)itemsInPath.Skip(3).First()).Definitions.Where(def => !ReferenceEquals(def, changedChannel)))
                                otherChannel.IsDependentSeries = false;
                            mustCommit = true;
                        }
                        // A series that references a list but is not the list itself becomes
                        // custom on any edit other than IsCustom or IsDependentSeries. For
                        // example, renaming such a series sets IsCustom to true.
                        if (changedChannel.ListId != null && !changedChannel.IsList && !changedChannel.IsCustom &&
                            propertyName != nameof(ListChannelBase.IsCustom) && propertyName != nameof(RegressionSeriesDefinition.IsDependentSeries))
                        {
                            changedChannel.IsCustom = true;
                            mustCommit = true;
                        }
                        // After a cascade or an IsCustom change, the whole item is reported with
                        // no property name, and the method returns so the report below is not
                        // repeated.
                        if (propertyName == nameof(ListChannelBase.IsCustom) || mustCommit)
                        {
                            m_document.PropertiesChanged(analysisId, path, itemsInPath, source, null);
                            undoTransaction.Commit();
                            return;
                        }
                        undoTransaction.Commit();
                    }
                }
            }

            // Plain edits, and edits made while a cascade is running, are reported with their own
            // property name.
            m_document.PropertiesChanged(analysisId, path, itemsInPath, source, propertyName);
        });
        FillDownHandler = new FillDownHandler<RegressionSeriesDefinitionViewModel>(m_document);
        ManuscriptDataChangedEventManager.AddHandler(document, ManuscriptChanged);
        // Data is loaded before IsInitializedWithData is set, so OnPropertyChanged does not
        // forward the properties set during this first load.
        UpdateFromAnalysisData();
        IsInitializedWithData = true;
    }

    private void ManuscriptChanged(object? sender, PartialCalculationResult e)
    {
        // Recalculations of other analyses in the manuscript are ignored.
        if (e.IsFor(m_analysisId))
            UpdateFromAnalysisData();
    }

    public bool IsBusyDuringCalculate => false;

    public bool IsInitializedWithData
    {
        get => m_isInitializedWithData;
        private set => UpdateProperty(ref m_isInitializedWithData, value);
    }

    public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

    public bool IsActive
    {
        get => m_isActive;
        set
        {
            m_isActive = value;
            if (m_isActive)
                SelectedModel = ViewModels.FirstOrDefault(vm => vm.ChannelId == m_realSelectedModel?.ChannelId) ?? ViewModels.LastOrDefault();
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public event EventHandler? IsActiveChanged;

    protected override void OnPropertyChanged(PropertyChangedEventArgs args)
    {
        base.OnPropertyChanged(args);
        // Forwards changes to this object's own properties, using this object as the source, only
        // after Initialize has finished.
        if (m_isInitializedWithData)
            m_document?.PropertiesChanged(m_analysisId, this, args.PropertyName);
    }

    private void UpdateFromAnalysisData()
    {
        // Needs Initialize to have set m_document. Without a calculation result or its properties,
        // nothing is changed.
        var analysis = m_document!.GetCalculationResult(m_analysisId);
        if (analysis?.AnalysisProperties == null)
            return;
        using (m_isDoingInternalUpdates.Claim())
        {
            // Overwrites this object's RegressionProperties from the stored state. Nested records
            // come from m_recordFactory, which is why the casts below to the view-model types
            // hold.
            ManuscriptUtilities.ApplyProperties2(typeof(RegressionProperties), ((RegressionAnalysisState)analysis.InternalSettings).Properties, this, m_recordFactory);
            if (SelectedModel == null)
                SelectedModel = Models.RegressionModels.LastOrDefault();

            var analysisTexts = AnalysisViewHelper.FindAnalysisTexts(analysis.InternalChannelSettings);
            foreach (RegressionModelViewModel model in Models.RegressionModels)
            {
                AnalysisViewHelper.NestedChannels(model.SeriesDefinitions.Definitions.Cast<RegressionSeriesDefinitionViewModel>(), model.VisibleChannels, GetListInfo());
                foreach (var series in model.SeriesDefinitions.Definitions)
                {
                    var channel = analysis.FindInternalChannelSettings(series.ChannelId);
                    // Each series description gets the analysis text found for its internal
                    // channel settings.
                    series.Description = AnalysisViewHelper.AppendAnalysisText(analysisTexts, channel, series.Description);
                }
            }
            // Only the first model is checked, and HasLists is false when there are no models.
            HasLists = Models.RegressionModels.FirstOrDefault()?.SeriesDefinitions.Definitions.Any(c => c.IsList) == true;
        }
    }

    /// <summary>
    /// Routed commands go to the helper, which has a handler only for Help, registered in the
    /// constructor.
    /// </summary>
    void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);
    void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);
    void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);

    /// <summary>
    /// Each entry pairs a diff calculation method with a short label and a description. DiffMethods
    /// exposes the entries in this order.
    /// </summary>
    private static readonly ImmutableValueDescription<RegressionDiffCalculationMethod>[] Methods =
    [
        CreateImmutable(RegressionDiffCalculationMethod.None,   @"None",        @"Perform no differential calculation"),
        CreateImmutable(RegressionDiffCalculationMethod.Legacy, @"Diff→legacy", @"Calculatate the predicted series by adding diffs to the dependent series"),
        CreateImmutable(RegressionDiffCalculationMethod.Aggregated,    @"Diff→agg",    @"Calculatate the predicted series by aggregating the predicted differentials")
    ];

    public static IEnumerable<ImmutableValueDescription<RegressionDiffCalculationMethod>> DiffMethods => Methods.Wrap();
}
