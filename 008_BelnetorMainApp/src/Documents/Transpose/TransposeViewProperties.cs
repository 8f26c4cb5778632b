/*
 * Drives a transpose analysis view. Initialize binds it to a document and builds the fill-down,
 * channel and output drag-drop handlers, then forwards property changes to the document. When
 * channels are updated, the calculated settings are copied back into this object under an
 * in-progress flag, so those copies are not reported back as edits, and the title components are
 * rebuilt. Toggling inclusion on a list channel sets it on every child in one undo step. Dragging
 * output labels renumbers their Index values and re-sorts them.
 */
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Transpose;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents.Transpose
{
    public sealed partial class TransposeViewProperties : TransposeProperties, IAnalysisViewModel, ICommandTarget
    {
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        /// <summary>
        /// Holds the routed command handlers; the constructor registers Help, and the
        /// ICommandTarget members pass every routed command through it.
        /// </summary>
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

        public ObservableCollection<TransposeChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<TransposeChannelViewProperties>();
        /// <summary>
        /// Getter-only and initialized to true, so it never changes.
        /// </summary>
        public bool IsBusyDuringCalculate { get; } = true;
        /// <summary>
        /// Rebuilt from TitleComponents by UpdateTitleComponents each time channels are updated.
        /// </summary>
        public MultipleSelectionComboBoxItemsProvider<TransposeTitleComponentViewProperties> VisibleTitleComponents { get; } = new MultipleSelectionComboBoxItemsProvider<TransposeTitleComponentViewProperties>();

        public TransposeViewProperties(IConverter converter, RecordFactory recordFactory, IShowHelpTopic showHelp)
        {
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => { showHelp.Show("transposeanalysis"); });

            m_converter = converter;
            m_recordFactory = recordFactory;
            // UpdateTitleComponents casts every title component to
            // TransposeTitleComponentViewProperties, so the factory is told to build that type for
            // TransposeTitleComponent.
            recordFactory.RegisterType<TransposeTitleComponent, TransposeTitleComponentViewProperties>();
        }

        private IManuscriptDataViewModel m_document;
        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value, nameof(IsInitializedWithData));
        }
        private bool m_isInitializedWithData;

        private Guid m_analysisId;

        public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            // The document has to be set before the handlers below, which all take it.
            m_document = document ?? throw new ArgumentNullException($"{nameof(document)}");
            OutputDragAndDropHandler = new OutputDragDropData(this, m_analysisId, m_document);

            FillDownHandler = new FillDownHandler<TransposeChannelViewProperties>(m_document);
            Helper = new AnalysisViewHelperInstance<TransposeChannelViewProperties>(m_document, m_converter, m_recordFactory, VisibleChannels, m_analysisId,
                () =>
                {
                    var newChannel = new TransposeChannelViewProperties();
                    // Only IsIncluded changes reach ChannelPropertiesChanged, through WPF's weak
                    // event manager, so this registration does not keep the channel alive.
                    PropertyChangedEventManager.AddHandler(newChannel, ChannelPropertiesChanged, nameof(StandardChannelProperties.IsIncluded));
                    return newChannel;
                },
                OnChannelsUpdated);

            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
            {
                // While calculated settings are being copied in, changes are not sent back to the
                // document as edits.
                if (m_isDoingInternalUpdates.IsClaimed)
                {
                    return;
                }

                m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName);
            });

            // Set last, so anything watching this flag sees true only once every handler exists.
            IsInitializedWithData = true;
        }

        private void OnChannelsUpdated()
        {
            // Channel updates arriving before Initialize, or with no calculated result of this
            // type, are ignored.
            if (m_document == null)
            {
                return;
            }

            var channels = m_document.GetCalculationResult(m_analysisId)?.InternalSettings as TransposeProperties;
            if (channels == null)
            {
                return;
            }

            using (m_isDoingInternalUpdates.Claim())
            {
                // Copies the calculated settings onto this object; the claim keeps the resulting
                // change events away from the document and from the inclusion cascade.
                ManuscriptUtilities.ApplyProperties2(channels, this, m_recordFactory);
                UpdateTitleComponents();
            }
        }

        private void UpdateTitleComponents()
        {
            // Each option is added if missing or has its description refreshed, so repeated
            // updates never add a second entry for an option that is already present.
            Setup(TitleOptions.Series, "Series name");
            Setup(TitleOptions.List, "List name");
            Setup(TitleOptions.AnalysisText, "Analysis text");

            // Sorted by option value, so the selectable list always appears in that order whatever
            // order the items were added in.
            TitleComponents.Items.Sort(t => t.Option);
            VisibleTitleComponents.UpdateItems(TitleComponents.Items.Cast<TransposeTitleComponentViewProperties>().Select(component =>
                    new SelectableItemViewModel<TransposeTitleComponentViewProperties>(component, component.Description)).ToList());

            void Setup(TitleOptions o, string description)
            {
                if (TitleComponents.Items.FirstOrDefault(t => t.Option == o) is TransposeTitleComponentViewProperties existing)
                {
                    existing.Description = description;
                }
                else
                {
                    TitleComponents.Items.Add(new TransposeTitleComponentViewProperties(o, description));
                }
            }
        }

        private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_isDoingInternalUpdates.IsClaimed || m_isCascadingInclusion.IsClaimed)
            {
                return;
            }

            var channel = (TransposeChannelViewProperties)sender;
            // Only list channels have children to update.
            if (!channel.IsList)
            {
                return;
            }

            // The claim stops child updates from re-entering this handler; the whole cascade is
            // committed as one undo step.
            using (m_isCascadingInclusion.Claim())
            using (var transaction = new ManuscriptViewModelUndoTransaction(m_document))
            {
                foreach (var child in channel.ListChannels.Cast<TransposeChannelViewProperties>())
                {
                    // For example, excluding a list with three children sets all three to
                    // excluded, and the claim stops each child's own change from restarting the
                    // cascade.
                    child.IsIncluded = channel.IsIncluded;
                }

                transaction.Commit();
            }
        }

        public AnalysisViewModelCapabilities Capabilities { get; }
        public FillDownHandler<TransposeChannelViewProperties> FillDownHandler { get; private set; }
        public AnalysisViewHelperInstance<TransposeChannelViewProperties> Helper { get; private set; }

        /// <summary>
        /// The toolkit generator turns this field into a public SelectedLabel property with change
        /// notification; CreateDataObject uses it as the drag payload.
        /// </summary>
        [ObservableProperty]
        private TextAndDefault m_selectedLabel;

        /// <summary>
        /// Generated as OutputDragAndDropHandler and replaced on every Initialize.
        /// </summary>
        [ObservableProperty]
        private object m_outputDragAndDropHandler;

        /// <summary>
        /// Claimed while calculated settings are being copied in, so both change handlers skip
        /// those changes.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
        /// <summary>
        /// Claimed while a list's inclusion is pushed to its children.
        /// </summary>
        private readonly InProgressFlag m_isCascadingInclusion = new InProgressFlag();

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
        /// Serves as both drag source and drop target for reordering output labels, working on the
        /// owning view model's OutputLabels.
        /// </summary>
        private sealed class OutputDragDropData : IDropTarget, IDropSource
        {
            private readonly TransposeViewProperties m_viewModel;
            private readonly IManuscriptDataViewModel m_document;
            private readonly Guid m_analysisId;

            public OutputDragDropData(TransposeViewProperties viewModel, Guid analysisId, IManuscriptDataViewModel document)
            {
                m_viewModel = viewModel;
                m_analysisId = analysisId;
                m_document = document;
            }

            /// <summary>
            /// Only drags that carry a TextAndDefault are accepted.
            /// </summary>
            public bool IsValid(IDataObject data, DropTargetData dropData)
            {
                return data.GetDataPresent(typeof(TextAndDefault));
            }

            public void DoDrop(IDataObject data, DropTargetData dropData)
            {
                object targetItem = dropData.TargetItem;
                if (targetItem is TextAndDefault targetOperation)
                {
                    var dragged = data.GetData<TextAndDefault>();
                    if (dragged != null)
                    {
                        var draggedIndex = m_viewModel.OutputLabels.Items.IndexOf(x => x.Id == dragged.Id);
                        var targetIndex = m_viewModel.OutputLabels.Items.IndexOf(x => x.Id == targetOperation.Id);
                        // Dropping a label onto its own position changes nothing and creates no
                        // undo step.
                        if (draggedIndex != targetIndex)
                        {
                            using (var transaction = new ManuscriptViewModelUndoTransaction(m_document))
                            {
                                // The target position is adjusted for the gap the dragged label
                                // leaves. For example, dragged 1 onto 4: Before gives 3 and After
                                // gives 4; dragged 4 onto 1: Before gives 1 and After gives 2.
                                int insertLocation = dropData.InsertLocation
                                == DropInsertLocation.Before
                                ? (targetIndex > draggedIndex)
                                    ? targetIndex - 1
                                    : targetIndex
                                : (targetIndex > draggedIndex)
                                    ? targetIndex
                                    : targetIndex + 1;

                                // Gap bubbling
                                if (draggedIndex < targetIndex)
                                {
                                    // Moving down: labels after the dragged one, up to the insert
                                    // point, move up one place. For example, dragging 1 to 3
                                    // renumbers items 2 and 3 to 1 and 2.
                                    for (int i = draggedIndex + 1; i <= insertLocation; i++)
                                    {
                                        m_viewModel.OutputLabels.Items[i].Index--;
                                    }
                                }                                
                                else
                                {
                                    // Moving up: labels from the insert point up to just before
                                    // the dragged one move down one place.
                                    for (int i = draggedIndex - 1; i >= insertLocation; i--)
                                    {
                                        m_viewModel.OutputLabels.Items[i].Index++;
                                    }
                                }

                                // The renumbering assumes each label's Index equals its position
                                // in Items; the sort then puts the list back into that order.
                                m_viewModel.OutputLabels.Items[draggedIndex].Index = insertLocation;
                                m_viewModel.OutputLabels.Items.Sort(l => l.Index);
                                transaction.Commit();
                                // The reorder is reported to the document as one OutputLabels
                                // change with its own description.
                                m_document.PropertiesChanged(m_analysisId, m_viewModel, nameof(StandardLabelsProperties.OutputLabels), "Move output labels");
                            }
                        }
                    }
                }
            }

            public IDataObject CreateDataObject(object draggedItem)
            {
                // The dragged item is ignored and the selected label is dragged instead; with no
                // selection there is nothing to drag.
                if (m_viewModel.SelectedLabel == null)
                {
                    return null;
                }

                return new DataObject(typeof(TextAndDefault), m_viewModel.SelectedLabel);
            }
        }
    }
}
