/*
 * Backs the properties panel of a rolling regression analysis and keeps it in step with the
 * manuscript document. The constructor registers record types whose creation callbacks inject the
 * document. Initialize must run before anything talks to the document: it stores the analysis id
 * and document and listens to nested property changes, which it forwards to the document. It also
 * reloads properties whenever the calculation result for this analysis changes. Two
 * InProgressFlags stop changes the panel makes to itself from looping: one for reloads from the
 * document, one for series cascades.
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
using ZallaRen.AnalyticsProperties.Analyses.RollingRegression;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism;
using Prism.Commands;

namespace Belnetor.MainApp.Documents;

public sealed class RollingRegressionViewProperties : RollingRegressionProperties, IAnalysisViewModel, ICommandTarget, IActiveAware
{
    private readonly RecordFactory m_recordFactory;
    private IManuscriptDataViewModel? m_document;
    private bool m_isInitializedWithData;
    private Guid m_analysisId;
    private RegressionModelDefinition? m_selectedModel;
    /// <summary>
    /// Last non-null selection, kept so IsActive can restore it after SelectedModel was cleared.
    /// </summary>
    private RegressionModelDefinition? m_realSelectedModel;
    /// <summary>
    /// Claimed while data from the document is applied, or while new-model flags are cleared, so
    /// the listener ignores those changes.
    /// </summary>
    private readonly InProgressFlag m_isDoingInternalUpdates = new();
    /// <summary>
    /// Claimed while a series edit changes sibling series, so those nested notifications skip the
    /// cascade logic.
    /// </summary>
    private readonly InProgressFlag m_isDoingCascadingUpdates = new();
    private bool m_isActive;
    private readonly RoutedCommandHelper m_routedCommandHelper = new();
    private bool m_hasLists;

    public RollingRegressionViewProperties(IShowHelpTopic showHelp, IViewPropertiesState state, RecordFactory recordFactory)
    {
        m_recordFactory = recordFactory;
        State = state;
        m_routedCommandHelper.AddHandler(ApplicationCommands.Help, _ => showHelp.Show("rollingregressionanalysis"));
        AddModelCommand = new DelegateCommand(ExecuteAddModel);
        DeleteModelCommand = new DelegateCommand<object>(ExecuteDeleteModel);

        recordFactory.RegisterType<RegressionSeriesDefinition, RegressionSeriesDefinitionViewModel>();
        // The callbacks read m_document when a record is created, so records created before
        // Initialize get a null Document.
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

    /// <summary>
    /// Null until Initialize has set the document.
    /// </summary>
    public ReadOnlyListCalculationResult? GetListInfo() => m_document?.GetInputListCalculationResult(m_analysisId);

    public DelegateCommand AddModelCommand { get; }

    private void ExecuteAddModel()
    {
        var selected = (RegressionModelViewModel?)SelectedModel;
        // Copies the selected model, or builds a default rolling model when nothing is selected.
        // NeedsSaveAll makes the listener's next call save the whole analysis.
        var newModel = selected?.CreateCopy() ?? new RegressionModelViewModel().WithRollingProperties();
        newModel.ModelName = RegressionViewHelper.GetUniqueModelName(Models.RegressionModels);
        newModel.NeedsSaveAll = true;
        Models.RegressionModels.Add(newModel);
        SelectedModel = newModel;
    }

    public DelegateCommand<object> DeleteModelCommand { get; }

    private void ExecuteDeleteModel(object obj)
    {
        if (obj is not RegressionModelViewModel model)
        {
            return;
        }

        // The model is matched by ChannelId, not by reference. First throws if no model in the
        // collection has that ChannelId.
        Models.RegressionModels.Remove(Models.RegressionModels.First(m => m.ChannelId == model.ChannelId));

        if (!Models.RegressionModels.Any())
        {
            // there must always be at least 1 model
            Models.RegressionModels.Add(
                new RegressionModelViewModel { ModelName = "Model 1", NeedsSaveAll = true }
                    .WithRollingProperties());
        }
    }

    public ObservableCollection<RegressionModelDefinition> ViewModels
        => Models.RegressionModels;

    public RegressionModelDefinition? SelectedModel
    {
        get => m_selectedModel;
        set
        {
            UpdateProperty(ref m_selectedModel, value);
            if (m_selectedModel != null)
            {
                // Null assignments, such as a list clearing its selection, leave the remembered
                // model unchanged.
                m_realSelectedModel = m_selectedModel;
            }
        }
    }

    public IViewPropertiesState State { get; }

    private void ManuscriptChanged(object? sender, PartialCalculationResult e)
    {
        if (e.IsFor(m_analysisId))
        {
            UpdateFromAnalysisData();
        }
    }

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

            // this should happen before anything else
            var newModels = Models.RegressionModels.Where(m => m.NeedsSaveAll).ToList();
            // Flags are cleared under the internal flag so the clears themselves are not
            // forwarded. The null property name then reports the whole analysis as changed.
            if (newModels.Any())
            {
                using (m_isDoingInternalUpdates.Claim())
                {
                    foreach (var model in newModels)
                    {
                        model.NeedsSaveAll = false;
                    }

                    m_document.PropertiesChanged(m_analysisId, this, null, "Analysis had at least one new model, save everything.");
                }
            }

            if (!m_isDoingCascadingUpdates.IsClaimed)
            {
                // The fifth item in the change path is the edited series. The fourth is the
                // RegressionSeriesDefinitions that contains it.
                if (itemsInPath.Skip(4).FirstOrDefault() is RegressionSeriesDefinition series)
                {
                    using (m_isDoingCascadingUpdates.Claim())
                    using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "List channel changed"))
                    {
                        var modified = false;

                        // Only one series per definitions collection may be dependent: marking one
                        // clears the flag on all others.
                        if (propertyName == nameof(RegressionSeriesDefinition.IsDependentSeries) && series.IsDependentSeries)
                        {
                            foreach (var def in ((RegressionSeriesDefinitions)itemsInPath.Skip(3).First()).Definitions.Where(def => def != series))
                            {
                                def.IsDependentSeries = false;
                            }

                            modified = true;
                        }

                        // Editing a list member (ListId set, not itself a list) through any
                        // property other than IsCustom or IsDependentSeries detaches it as custom.
                        // For example, changing the description of a non-custom member sets
                        // IsCustom to true.
                        if (series.ListId != null && !series.IsList && !series.IsCustom && propertyName is not nameof(RegressionSeriesDefinition.IsCustom) and not nameof(RegressionSeriesDefinition.IsDependentSeries))
                        {
                            series.IsCustom = true;
                            modified = true;
                        }

                        // Cascaded or IsCustom changes are reported with a null property name and
                        // committed as one undo step, then return to skip the normal report below.
                        if (propertyName == nameof(RegressionSeriesDefinition.IsCustom) || modified)
                        {
                            m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, null);
                            transaction.Commit();
                            return;
                        }
                        transaction.Commit();
                    }
                }
            }
            // Every other change is forwarded with its property name.
            m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName);
        });

        FillDownHandler = new FillDownHandler<RegressionSeriesDefinitionViewModel>(m_document);
        ManuscriptDataChangedEventManager.AddHandler(m_document, ManuscriptChanged);
        // IsInitializedWithData is set after the first load, so OnPropertyChanged does not forward
        // that load to the document.
        UpdateFromAnalysisData();
        IsInitializedWithData = true;
    }

    public FillDownHandler<RegressionSeriesDefinitionViewModel>? FillDownHandler { get; private set; }

    public bool IsBusyDuringCalculate => false;

    public bool IsInitializedWithData
    {
        get => m_isInitializedWithData;
        private set => UpdateProperty(ref m_isInitializedWithData, value);
    }

    public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

    protected override void OnPropertyChanged(PropertyChangedEventArgs args)
    {
        base.OnPropertyChanged(args);
        // Own property changes reach the document only after initialization, when m_document is
        // set.
        if (m_isInitializedWithData)
        {
            m_document!.PropertiesChanged(m_analysisId, this, args.PropertyName);
        }
    }

    private void UpdateFromAnalysisData()
    {
        var newData = m_document!.GetCalculationResult(m_analysisId);
        // Nothing is applied while the analysis has no result or no properties.
        if (newData?.AnalysisProperties == null)
        {
            return;
        }

        using (m_isDoingInternalUpdates.Claim())
        {
            // Calculated properties are copied onto this instance under the internal flag, so the
            // listener does not echo them back as edits.
            ManuscriptUtilities.ApplyProperties2((RollingRegressionProperties)((RegressionAnalysisState)newData.InternalSettings).Properties, this, m_recordFactory);
            if (SelectedModel == null)
            {
                // An existing selection is kept; otherwise the last model becomes selected.
                SelectedModel = ViewModels.LastOrDefault();
            }
            var amendedDescriptions = AnalysisViewHelper.FindAnalysisTexts(newData.InternalChannelSettings);
            foreach (RegressionModelViewModel model in Models.RegressionModels)
            {
                AnalysisViewHelper.NestedChannels(model.SeriesDefinitions.Definitions.Cast<RegressionSeriesDefinitionViewModel>().ToList(), model.VisibleChannels,
                    GetListInfo());
                foreach (var series in model.SeriesDefinitions.Definitions)
                {
                    var internalSettings = newData.FindInternalChannelSettings(series.ChannelId);
                    // Each series description gets the analysis text found for its channel's
                    // internal settings appended.
                    series.Description = AnalysisViewHelper.AppendAnalysisText(amendedDescriptions, internalSettings, series.Description);
                }
            }

            // Only the first model's series decide HasLists.
            HasLists = Models.RegressionModels.FirstOrDefault()?.SeriesDefinitions.Definitions.Any(c => c.IsList) == true;
        }
    }

    void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);

    void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);

    void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);

    public event EventHandler? IsActiveChanged;

    public bool IsActive
    {
        get => m_isActive;
        set
        {
            m_isActive = value;

            if (m_isActive)
            {
                // On activation the remembered model is found again by ChannelId, falling back to
                // the last model. The event fires on every assignment, even when the value is
                // unchanged.
                SelectedModel = ViewModels.FirstOrDefault(vm => vm.ChannelId == m_realSelectedModel?.ChannelId) ??
                                ViewModels.LastOrDefault();
            }

            IsActiveChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
