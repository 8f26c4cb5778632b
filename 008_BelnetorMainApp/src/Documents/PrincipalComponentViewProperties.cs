/*
 * Backs the principal component analysis panel. It loads the analysis settings from the document's
 * calculation result and keeps a list of channel rows in step with the selected model's
 * per-channel include states. User edits are reported back to the document, mostly inside undo
 * transactions. Initialize must run first: it stores the analysis id and document, subscribes to
 * property and manuscript changes, and calls UpdateFromPreparedResult, which reloads the record,
 * rebuilds the channel rows, picks or creates a selected model and raises change notifications.
 * Changes made during a reload are muted by the m_isDoingInternalUpdates flag, so the document
 * does not receive them as user edits.
 */
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;
using System;
using ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.Analyses.PrincipalComponent;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.PrincipalComponent;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.PrincipalComponent;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Models and IncludeNewSeriesAutomatically, used throughout, come from the base properties
    /// class; this class adds the selected model, the channel rows and the commands around them.
    /// </summary>
    public sealed class PrincipalComponentViewProperties : PrincipalComponentProperties, IAnalysisViewModel, ICommandTarget
    {
        /// <summary>
        /// Rebuilt from the calculation result on each reload; each row's property changes are
        /// routed to ChannelPropertiesChanged.
        /// </summary>
        public ObservableCollection<PrincipalComponentChannelViewProperties> Channels { get; } = new ObservableCollection<PrincipalComponentChannelViewProperties>();

        /// <summary>
        /// Filled from Channels by AnalysisViewHelper.NestedChannels together with the list info of
        /// this analysis.
        /// </summary>
        public ObservableCollection<PrincipalComponentChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<PrincipalComponentChannelViewProperties>();

        private readonly ZallaRen.Common.IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private Guid m_analysisId;
        private IManuscriptDataViewModel m_document;
        /// <summary>
        /// Claimed while the view model updates itself, so the property listener in Initialize and
        /// ChannelPropertiesChanged skip reporting those changes to the document.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        /// <summary>
        /// Stays false until Initialize finishes its first load, so channel row events raised while
        /// the rows are first built are ignored.
        /// </summary>
        private bool m_isInitializedWithData;

        public PrincipalComponentViewProperties(
            ZallaRen.Common.IConverter converter,
            IShowHelpTopic showHelp, IViewPropertiesState state,
            IRecordFactory recordFactory)
        {
            m_converter = converter;
            m_recordFactory = recordFactory;
            State = state;
            // The Help routed command reaches this handler through the ICommandTarget members and
            // always opens the same topic.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("principalcomponentanalysis"));

            AddModelCommand = new DelegateCommand<object>(ExecuteAddModel);
            // Removal is allowed only while more than one model exists.
            RemoveModelCommand = new DelegateCommand<object>(ExecuteRemoveModel, a => CanDeleteModels);
            // Any add or remove can change CanDeleteModels, so both the command state and the
            // bound property are refreshed on every change.
            Models.Models.CollectionChanged += (sender, args) =>
            {
                RemoveModelCommand.RaiseCanExecuteChanged();
                OnPropertyChanged(nameof(CanDeleteModels));
            };
        }

        private bool m_hasLists;
        public bool HasLists
        {
            get => m_hasLists;
            private set => UpdateProperty(ref m_hasLists, value);
        }

        /// <summary>
        /// Returns null while m_document is unset, that is before Initialize.
        /// </summary>
        private ReadOnlyListCalculationResult GetListInfo() => m_document?.GetInputListCalculationResult(m_analysisId);

        private void ExecuteAddModel(object obj)
        {
            // When a model is selected, the new model copies its settings and per-channel include
            // states; otherwise it starts with defaults. Selecting it afterwards reattaches the
            // channel rows to it.
            var name = GetUniqueModelName();
            var newModel = new PrincipalComponentModel
            {
                IsNew = false,
                Name = name,
            };
            if (m_selectedModel != null)
            {
                newModel.ComponentDirection = m_selectedModel.ComponentDirection;
                newModel.ModelType = m_selectedModel.ModelType;
                newModel.NumberOfComponent = m_selectedModel.NumberOfComponent;
                newModel.OutputSeriesDescription = m_selectedModel.OutputSeriesDescription;
                newModel.UsingCorrelation = m_selectedModel.UsingCorrelation;

                // Each copy is a new definition object, so later edits to one model's include
                // states leave the other model's states unchanged.
                foreach (var c in m_selectedModel.Series.InputSeries)
                {
                    newModel.Series.InputSeries.Add(new PrincipalComponentInputSeriesDefinition
                    {
                        ChannelId = ((ChannelIdPropertiesBase)c).ChannelId,
                        IsIncluded = c.IsIncluded,
                    });
                }
            }
            Models.Models.Add(newModel);
            SelectedModel = newModel;
        }

        private string GetUniqueModelName()
        {
            // Tries "Model 1", "Model 2" and so on, returning the first name no model uses,
            // ignoring case; with "model 1" and "Model 3" present, "Model 1" matches and "Model 2"
            // is returned.
            var j = 1;
            string name;
            do
            {
                name = $"Model {j++}";
            } while (Models.Models.Any(a => !String.IsNullOrEmpty(a.Name) && a.Name.Equals(name, StringComparison.OrdinalIgnoreCase)));

            return name;
        }

        public ICommand AddModelCommand { get; }

        public DelegateCommand<object> RemoveModelCommand { get; }

        public bool CanDeleteModels => Models.Models.Count > 1;

        private void ExecuteRemoveModel(object commandParameter)
        {
            // The command parameter is expected to be the list of selected models; any other
            // parameter does nothing.
            if (CanDeleteModels && commandParameter is IList selectedModels)
            {
                using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Deleted model"))
                {
                    // The selection is copied before removing, so the loop does not enumerate a
                    // list that the removals may change.
                    foreach (var item in selectedModels.Cast<PrincipalComponentModel>().ToList())
                    {
                        Models.Models.Remove(item);
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Wraps the inherited IncludeNewSeriesAutomatically so that a change is reported to the
        /// document inside a transaction.
        /// </summary>
        public bool CurrentIncludeNewSeriesAutomatically
        {
            get => IncludeNewSeriesAutomatically;
            set
            {
                if (value == CurrentIncludeNewSeriesAutomatically)
                    return;

                using (var transaction =
                    new ManuscriptViewModelUndoTransaction(m_document, "Change of automatic series inclusion"))
                {
                    // Runs while the flag still has its old value, so every model gets an explicit
                    // definition for each channel that had none, set from the old value.
                    // AttachCurrentModelToChannels falls back to the flag only when no explicit
                    // state exists, so existing channels keep their inclusion and only channels
                    // added later follow the new value. Example: flag true, channel X has no
                    // definition; X gets Include, the flag then turns false, and X stays included.
                    UpdateMethodChannels(Channels);

                    m_document.PropertiesChanged(m_analysisId, this, null,
                        string.Format(CultureInfo.CurrentCulture, "Changed include new series series automatically"));

                    IncludeNewSeriesAutomatically = value;
                    transaction.Commit();
                }

                OnPropertyChanged(nameof(CurrentIncludeNewSeriesAutomatically));
            }
        }

        /// <summary>
        /// Only adds definitions for channels a model lacks; existing definitions, including
        /// Default ones, are left as they are.
        /// </summary>
        private void UpdateMethodChannels(ICollection<PrincipalComponentChannelViewProperties> channels)
        {
            foreach (var model in Models.Models)
            {
                var inputSeries = model.Series.InputSeries;
                foreach (var channel in channels)
                {
                    var inputDefinition = inputSeries
                        .FirstOrDefault(a => a.ChannelId == channel.AnalysisChannelId);
                    if (inputDefinition == null)
                    {
                        inputDefinition = new PrincipalComponentInputSeriesDefinition()
                        {
                            ChannelId = channel.AnalysisChannelId,
                            IsIncluded = IncludeNewSeriesAutomatically
                                ? IncludeState.Include
                                : IncludeState.Exclude,
                        };
                        inputSeries.Add(inputDefinition);
                    }
                }
            }
        }

        public FillDownHandler<PrincipalComponentChannelViewProperties> FillDownHandler { get; private set; }

        public IViewPropertiesState State { get; }

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);
        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);
        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);

        private void ManuscriptChanged(object sender, PartialCalculationResult e)
        {
            // A ready result only refreshes the channel titles; any other change for this analysis
            // triggers a full reload.
            if (e.IsReadyFor(m_analysisId))
            {
                AnalysisViewHelper.UpdateTitlesAfterCalculate(e.Result, Channels);
            }
            else if (e.IsFor(m_analysisId))
            {
                UpdateFromPreparedResult();
            }
        }

        public bool UsingCorrelation
        {
            // With no selected model this reads false and ignores writes.
            get => m_selectedModel?.UsingCorrelation ?? false;
            set
            {
                if (value != UsingCorrelation && m_selectedModel != null)
                {
                    m_selectedModel.UsingCorrelation = value;
                    OnPropertyChanged(nameof(UsingCorrelation));
                }
            }
        }

        private string m_defaultOutputDescription;
        public string DefaultOutputDescription
        {
            get => m_defaultOutputDescription;
            private set => UpdateProperty(ref m_defaultOutputDescription, value);
        }

        public bool CanSelectNumberOfComponents
        {
            get
            {
                if (m_selectedModel == null) return false;
                return m_selectedModel.ComponentDirection != ComponentDirection.All;
            }
        }

        public ComponentDirection CurrentDirection
        {
            // Reads Greatest when no model is selected.
            get => m_selectedModel?.ComponentDirection ?? ComponentDirection.Greatest;
            set
            {
                if (value != CurrentDirection)
                {
                    m_selectedModel.ComponentDirection = value;
                    OnPropertyChanged(nameof(CurrentDirection));
                    // Switching to or from All changes whether a component count can be chosen, so
                    // that flag is refreshed too.
                    OnPropertyChanged(nameof(CanSelectNumberOfComponents));
                }
            }
        }

        public string ModelOutputSeriesDescription
        {
            get
            {
                // A null or empty stored description shows the default title for the selected
                // model.
                if (String.IsNullOrEmpty(m_selectedModel?.OutputSeriesDescription))
                    return DefaultOutputDescription;

                return m_selectedModel.OutputSeriesDescription;
            }

            set
            {
                if (value != ModelOutputSeriesDescription)
                {
                    // Text equal to the default title is stored as null, so the model keeps
                    // following the default title if that title changes; typing the exact default
                    // text stores null, and the getter still returns the default.
                    m_selectedModel.OutputSeriesDescription = String.Equals(DefaultOutputDescription, value, StringComparison.Ordinal) ? null : value;
                    OnPropertyChanged(nameof(ModelOutputSeriesDescription));
                }
            }
        }

        private IPcaTitleResultInternalSettings m_pcaSettings;

        private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events are ignored before the first load and during internal updates, which covers
            // row changes made by reloads and by AttachCurrentModelToChannels.
            if (!m_isInitializedWithData)
                return;

            if (m_isDoingInternalUpdates.IsClaimed)
                return;

            PrincipalComponentChannelViewProperties channel = sender as PrincipalComponentChannelViewProperties;
            if (channel == null)
                return;

            // Edits other than IsIncluded are passed to the document without a transaction or any
            // change to the model.
            if (e.PropertyName != "IsIncluded")
            {
                m_document.ChannelPropertiesChanged(m_analysisId, this, channel, e.PropertyName);
                return;
            }
            
            using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "List include changed"))
            {
                // The inclusion is stored on the selected model only. A definition is created for
                // the channel if none exists, so the explicit state overrides the list and the
                // automatic-inclusion fallbacks.
                var inputDefinition = SelectedModel.Series.InputSeries
                    .FirstOrDefault(c => c.ChannelId == channel.AnalysisChannelId);
                if (inputDefinition == null)
                {
                    inputDefinition = new PrincipalComponentInputSeriesDefinition() { ChannelId = channel.AnalysisChannelId};
                    SelectedModel.Series.InputSeries.Add(inputDefinition);
                }

                inputDefinition.IsIncluded = channel.IsIncluded ? IncludeState.Include : IncludeState.Exclude;

                // A list row pushes its state down to the member rows that share its ListId and
                // are not lists themselves, and one general change is reported for the whole list.
                if (channel.IsList)
                {
                    foreach (var ch in Channels.Where(c => c.ListId == channel.ListId && !c.IsList))
                    {
                        ch.IsIncluded = channel.IsIncluded;
                    }
                    m_document.PropertiesChanged(m_analysisId, this, null, "Change of IsIncluded for list.");
                }
                else
                {
                    m_document.ChannelPropertiesChanged(m_analysisId, this, channel, e.PropertyName);
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Call once, before other use: it sets the analysis id and document that most members rely
        /// on, then performs the first load.
        /// </summary>
        public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            m_document = document;

            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
            {
                // Changes made during internal updates are not reported.
                if (m_isDoingInternalUpdates.IsClaimed)
                    return;

                using (m_isDoingInternalUpdates.Claim())
                {
                    // The second item in the change path is tested as the models container. When a
                    // change comes from under it while any model is still marked IsNew, every
                    // model loses the mark and one general change, named after the property, is
                    // reported instead of the path-based report.
                    var parentAsPrincipal = itemsInPath.Skip(1).FirstOrDefault() as PrincipalComponentModels;
                    if (parentAsPrincipal != null && parentAsPrincipal.Models.Any(a => a.IsNew))
                    {
                        var propertyDescription = ManuscriptPropertiesBase.GetPropertyDescription(source, propertyName);
                        parentAsPrincipal.Models.ForEach(a => a.IsNew = false);
                        m_document.PropertiesChanged(m_analysisId, this, null, $"Change of {propertyDescription}");
                        return;
                    }
                }

                // All other changes are forwarded with their full path, so the document can tell
                // which nested object changed.
                m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName);
            });

            FillDownHandler = new FillDownHandler<PrincipalComponentChannelViewProperties>(m_document);
            // Calculation and data updates for the document arrive in ManuscriptChanged.
            ManuscriptDataChangedEventManager.AddHandler(m_document, ManuscriptChanged);

            UpdateFromPreparedResult();
            // Set only after the first load has built the channel rows and chosen a model.
            IsInitializedWithData = true;
        }

        private void UpdateFromPreparedResult()
        {
            using (m_isDoingInternalUpdates.Claim())
            {
                var result = m_document.GetCalculationResult(m_analysisId);
                // Without analysis properties or internal settings, nothing is reloaded and the
                // current state is kept.
                if (result?.AnalysisProperties == null || result.InternalSettings == null)
                {
                    return;
                }

                m_pcaSettings = (IPcaTitleResultInternalSettings) result.InternalSettings;

                // Loading the record refreshes this object's own inherited properties, including
                // Models, from the result.
                result.AnalysisProperties.LoadRecord(this, m_converter, m_recordFactory);
                var models = Models.Models;
                result.UpdateChannelsFromPreparedResult(Channels, ChannelPropertiesChanged, m_converter);
                // An empty model list gets a default model marked IsNew and tied to the analysis
                // id through ChannelId. A missing selection, or one no longer in the list after
                // the record load, falls back to the first model.
                if (models.Count == 0)
                {
                    var model = new PrincipalComponentModel
                    {
                        ChannelId = result.AnalysisProperties.Id.ToString(),
                        IsNew = true,
                        ModelType = PrincipalComponentModelType.Default,
                    };
                    models.Add(model);
                    SelectedModel = model;
                }
                else if (SelectedModel == null || !models.Contains(SelectedModel))
                {
                    var model = models.First();
                    SelectedModel = model;
                }

                // Called even when the selection did not change, because the channel rows were
                // just rebuilt and need their include states again.
                AttachCurrentModelToChannels(SelectedModel);

                // The default description is the title that the settings give for the selected
                // model's ChannelId.
                DefaultOutputDescription = m_pcaSettings.GetModelTitle(SelectedModel.ChannelId);

                AnalysisViewHelper.NestedChannels(Channels, VisibleChannels, GetListInfo());
                OnPropertyChanged(nameof(ModelOutputSeriesDescription));
                OnPropertyChanged(nameof(CanSelectNumberOfComponents));
                OnPropertyChanged(nameof(CurrentDirection));
                OnPropertyChanged(nameof(UsingCorrelation));
                OnPropertyChanged(nameof(CurrentIncludeNewSeriesAutomatically));
                HasLists = Channels.Any(c => c.IsList);
            }
        }

        /// <summary>
        /// Always false for this analysis.
        /// </summary>
        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value);
        }

        private PrincipalComponentModel m_selectedModel;
        public PrincipalComponentModel SelectedModel
        {
            get { return m_selectedModel; }
            set
            {
                // Null is ignored, so once a model has been chosen the selection never becomes
                // empty through this setter.
                if (value == null)
                    return;

                if (value != m_selectedModel)
                {
                    m_selectedModel = value;
                    AttachCurrentModelToChannels(value);
                    // Before the first successful load m_pcaSettings is null, so the default
                    // description becomes null.
                    DefaultOutputDescription = m_pcaSettings?.GetModelTitle(value.ChannelId);
                    OnPropertyChanged(nameof(ModelOutputSeriesDescription));
                    OnPropertyChanged(nameof(CanSelectNumberOfComponents));
                    OnPropertyChanged(nameof(UsingCorrelation));
                    OnPropertyChanged(nameof(CurrentDirection));
                    OnPropertyChanged(nameof(SelectedModel));
                }
            }
        }

        /// <summary>
        /// Each row's inclusion is chosen in order from the channel's own explicit state, then its
        /// list's explicit state, then IncludeNewSeriesAutomatically. For example, a channel with a
        /// Default definition whose list has Exclude is shown as excluded, whatever the flag is.
        /// </summary>
        private void AttachCurrentModelToChannels(PrincipalComponentModel model)
        {
            foreach (var channel in Channels)
            {
                var inputSeries = model.Series.InputSeries
                    .FirstOrDefault(a => a.ChannelId == channel.AnalysisChannelId);
                if (inputSeries != null && inputSeries.IsIncluded != IncludeState.Default)
                {
                    channel.IsIncluded = inputSeries.IsIncluded == IncludeState.Include;
                }
                else
                {
                    var inputSeriesFromList = model.Series.InputSeries
                        .FirstOrDefault(a => a.ChannelId == channel.ListId);
                    if (inputSeriesFromList != null &&
                        inputSeriesFromList.IsIncluded != IncludeState.Default)
                    {
                        channel.IsIncluded = inputSeriesFromList.IsIncluded == IncludeState.Include;
                    }
                    else
                    {
                        channel.IsIncluded = IncludeNewSeriesAutomatically;
                    }
                }
            }
        }

        /// <summary>
        /// Order of the choices offered to the user; choosing All turns off
        /// CanSelectNumberOfComponents.
        /// </summary>
        private static readonly IEnumerable<ValueDescription<ComponentDirection>> AllDirections =
            new ValueDescription<ComponentDirection>[]
            {
                new ValueDescription<ComponentDirection>(ComponentDirection.Greatest, "Greatest"),
                new ValueDescription<ComponentDirection>(ComponentDirection.Smallest, "Smallest"),
                new ValueDescription<ComponentDirection>(ComponentDirection.All, "All"),
            };

        public IEnumerable<ValueDescription<ComponentDirection>> ComponentDirections => AllDirections.Wrap();

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;
    }
}
