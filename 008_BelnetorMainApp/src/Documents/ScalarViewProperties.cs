using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Performance;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.Scalar;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents
{
	/// <summary>
	/// This class defines the view model for the scalar properties containing all the channels.
	/// </summary>
	public sealed class ScalarViewProperties : ScalarProperties, IAnalysisViewModel, ICommandTarget
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="resolver">Cached resolver to send objects to ScalarOperationsViewModel.</param>
		/// <param name="converter">Converter to send to the properties.</param>
		/// <param name="showHelp">Used to show help topics.</param>
		/// <param name="state">Used to store view specific states detached from the document properties.</param>
		/// <param name="recordFactory">Used when copying from an analysis.</param>
		/// <param name="modalDialogHost">Host of any modal dialogs.</param>
		public ScalarViewProperties(IResolver resolver, IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state, IRecordFactory recordFactory, IModalDialogHost modalDialogHost)
		{
			m_resolver = resolver;
			m_converter = converter;
			m_recordFactory = recordFactory;
			m_modalDialogHost = modalDialogHost;

			Channels = new ObservableCollection<ScalarChannelViewProperties>();
			ChannelsDropSourceHandler = new DragDropData(this);
			ChannelsDropTargetHandler = new DragDropData(this);
			Groups = new ObservableCollection<ScalarGroup>();
			Labels = new ObservableCollection<ScalarLabel>();

			m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("scalaranalysis"));
			State = state;
			SortInputSeriesCommand = new DelegateCommand<object>(DoSortInputSeries);

			// The weak event manager subscribes only to SelectedItems changes of the title
			// component provider.
			PropertyChangedEventManager.AddHandler(ScalarTitleComponents, (o, e) => HandleTitleUpdate(), nameof(ScalarTitleComponents.SelectedItems));
		}

		public static bool ShowOperationLabels => false;

		public ScalarChannelViewProperties CurrentChannel
		{
			get => m_currentChannel;
			set => UpdateProperty(ref m_currentChannel, value);
		}

		/// <summary>
		/// A lookup table of available variables. This will allow you to restore the data required by each variable based
		/// on its name. This can be accessed to use in Variable Assignment operation view models and other operations to
		/// use the variables already declared.
		/// </summary>
		public IReadOnlyDictionary<string, DocumentVariable> VariableLookup
		{
			get { return m_variableLookup; }
			private set
			{
				UpdateProperty(ref m_variableLookup, value);
			}
		}

		/// <summary>
		/// Boolean indicating if the analysis contains groups or not.
		/// </summary>
		public bool IsGrouped
		{
			get
			{
				if (UseGroups) return true;
				if ((ChannelGroupType == ScalarGroupOption.NewGroupAfterEvery) || (ChannelGroupType == ScalarGroupOption.Partition))
					return true;

				return false;
			}
		}

		/// <summary>
		/// Indicates if new series are included automatically.
		/// <para>Changing the value clears the "New" flag on each channel.</para>
		/// </summary>
		public bool ActualIncludeNewSeriesAutomatically
		{
			get => IncludeNewSeriesAutomatically;
			set
			{
				if (value != ActualIncludeNewSeriesAutomatically)
				{
					using var newUndo = new ManuscriptViewModelUndoTransaction(m_document, "Change of automatic series inclusion");
					// The flag keeps the listener from recording each IsNew change separately. The
					// single PropertiesChanged call below records the whole change in one undo
					// step.
					using (m_isDoingInternalUpdates.Claim())
					{
						Channels.ForEach(c => c.IsNew = false);
						IncludeNewSeriesAutomatically = value;

						m_document.PropertiesChanged(m_analysisId, this, null, string.Format(CultureInfo.CurrentCulture, "Changed include new series series automatically"), null);
						newUndo.Commit();
					}
				}
			}
		}

		/// <summary>
		/// The grouping type to use to generate channels.
		/// </summary>
		/// <remarks>
		/// When <see cref="UseGroups"/> is true this returns <see cref="ScalarGroupOption.NewGroupAfterEvery"/>.
		/// Setting the grouping type clears <see cref="UseGroups"/>.
		/// </remarks>
		public ScalarGroupOption CurrentGroupType
		{
			get
			{
				if (UseGroups)
					return ScalarGroupOption.NewGroupAfterEvery;
				return ChannelGroupType;
			}
			set
			{
				// Compared with the effective type, so selecting FixedSizeGroup while UseGroups is
				// set records no edit.
				if (value != CurrentGroupType)
				{
					using (var newUndo = new ManuscriptViewModelUndoTransaction(m_document, "Changed grouping"))
					{
						// UseGroups is cleared because CurrentGroupType reports FixedSizeGroup
						// whenever it is set, which would hide the chosen type.
						ChannelGroupType = value;
						UseGroups = false;
						newUndo.Commit();
					}
					OnPropertyChanged(nameof(DisplayTitleGenerationOptions));
				}
			}
		}

		/// <summary>
		/// The grouping options that can be selected.
		/// </summary>
		public IEnumerable<ValueDescription<ScalarGroupOption>> AvailableGroupOptions => AllGroupOptions.Wrap();

		/// <summary>
		/// Returns the available groups based on the type of grouping.
		/// </summary>
		public IEnumerable<object> AvailableGroups => ChannelGroupType == ScalarGroupOption.OneSeriesPerInput ? new[] { this } : (IEnumerable<object>)Groups;

		public MultipleSelectionComboBoxItemsProvider<TitleComponent> ScalarTitleComponents { get; } = new MultipleSelectionComboBoxItemsProvider<TitleComponent>();

		/// <summary>
		/// Handles filling down values across the scalar channels.
		/// </summary>
		public FillDownHandler<ScalarChannelViewProperties> FillDownHandler { get; private set; }

		/// <summary>
		/// Options for how to calculate the measured values.
		/// </summary>
		public static IEnumerable<ValueDescription<PerformanceMethod>> PerformanceMethods => Methods.Wrap();

		/// <summary>
		/// List of input channels.
		/// </summary>
		public ObservableCollection<ScalarChannelViewProperties> Channels { get; }

		/// <summary>
		/// List of groups of the output.
		/// </summary>
		[ManuscriptNestedProperty]
		public ObservableCollection<ScalarGroup> Groups { get; }

		/// <summary>
		/// List of labels of the output.
		/// </summary>
		[ManuscriptNestedProperty]
		public ObservableCollection<ScalarLabel> Labels { get; }

		/// <summary>
		/// View model of the operations run on the channels.
		/// </summary>
		public ScalarOperationsViewModel OperationsViewModel
		{
			get => m_operationsViewModel;
			set => UpdateProperty(ref m_operationsViewModel, value);
		}

		/// <summary>
		/// Collection of items that stores state between updates to the view model.
		/// </summary>
		public IViewPropertiesState State { get; }

		/// <summary>
		/// Delegate command to sort the order of the series.
		/// </summary>
		public ICommand SortInputSeriesCommand { get; }

		/// <summary>
		/// Indicates if the title generation options are shown.
		/// </summary>
		public bool DisplayTitleGenerationOptions => CurrentGroupType != ScalarGroupOption.OneSeriesPerInput;

		/// <summary>
		/// Indicates if the operation order can be changed.
		/// </summary>
		public bool CanChangeOperationOrder => CurrentGroupType == ScalarGroupOption.OneSeriesPerInput;

		/// <summary>
		/// Initializes this view model with it's analysis id and the document that contains the manuscript data property containers.
		/// </summary>
		/// <param name="analysisId">Id to keep track of for communication with the cache view model to the document.</param>
		/// <param name="document">Instance used to update, retrieve and run analysis commands.</param>
		/// <param name="isBackgroundRender">Indicates if the analysis is going to perform a background render.</param>
		public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
		{
			m_analysisId = analysisId;
			m_document = document;
			PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
			{
				// Changes made while internal updates are claimed come from the calculation
				// result, so they are not recorded. Groups and labels shown here are display
				// copies, so their edits are routed to the stored collections, operations or
				// channels instead.
				if (!m_isDoingInternalUpdates.IsClaimed)
				{
					using (var transaction = m_document.MaybeClearSourcePropertyFor(m_analysisId, path, source, propertyName))
					{
						if (source is ScalarLabel scalarLabel) StoreLabel(scalarLabel, path, itemsInPath, propertyName);
						else if (source is ScalarGroup scalarGroup) StoreGroup(scalarGroup, path, itemsInPath, propertyName);
						else m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, VariableLookup);
						// The transaction may be null, in which case there is nothing to commit.
						transaction?.Commit();
					}
				}
			});
			// Created here rather than in the constructor because its undo transactions need the
			// document. It must exist before UpdateResult, which reads its selection.
			FillDownHandler = new FillDownHandler<ScalarChannelViewProperties>(Channels, description => new ManuscriptViewModelUndoTransaction(m_document, description));
			ManuscriptDataChangedEventManager.AddHandler(m_document, ManuscriptChanged);
			UpdateResult();
			// Set only after the first UpdateResult, so channel changes made during that first
			// load are not forwarded to the document.
			IsInitializedWithData = true;
		}

		public bool IsBusyDuringCalculate => false;

		public bool IsInitializedWithData
		{
			get => m_isInitializedWithData;
			private set
			{
				UpdateProperty(ref m_isInitializedWithData, value);
			}
		}

		public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

		/// <summary>
		/// Routed command helper used to shell some of the command wiring.
		/// </summary>
		void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
		{
			m_routedCommandHelper.PreviewExecute(e);
		}

		/// <summary>
		/// Routed command helper used to shell some of the command wiring.
		/// </summary>
		void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
		{
			m_routedCommandHelper.Execute(e);
		}

		/// <summary>
		/// Routed command helper used to shell some of the command wiring.
		/// </summary>
		void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
		{
			m_routedCommandHelper.CanExecute(e);
		}

		/// <summary>
		/// Drag/Drop drop source for scalar channels.
		/// </summary>
		public IDropSource ChannelsDropSourceHandler { get; }

		/// <summary>
		/// Drag/Drop droptarget for scalar channels.
		/// </summary>
		public IDropTarget ChannelsDropTargetHandler { get; }

		/// <summary>
		/// Updates all the channel indices based on their positions.  
		/// </summary>
		public void UpdateChannelIndices()
		{
			using (var newUndo = new ManuscriptViewModelUndoTransaction(m_document))
			{
				// Index is made equal to position for every channel in one undo step.
				Channels.ForEachWithIndex((channel, i) => channel.Index = i);
				newUndo.Commit();
			}
		}

		/// <summary>
		/// Listens to changes in properties that the analyses is interested in.
		/// </summary>
		private void ManuscriptChanged(object sender, PartialCalculationResult e)
		{
			// Results for other analyses are ignored.
			if (e.IsFor(m_analysisId))
			{
				UpdateResult();
			}
		}


		/// <summary>
		/// Listens for changes in single channels.
		/// </summary>
		private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
		{
			// Ignored until the first result has loaded, so building the channels does not report
			// edits.
			if (m_isInitializedWithData && !m_isDoingInternalUpdates.IsClaimed)
			{
				m_document.ChannelPropertiesChanged(m_analysisId, this, (IStandardChannelView)sender, e.PropertyName, VariableLookup);
			}
		}

		private void UpdateResult()
		{
			// Capture the fill-down selection before the channel list is rebuilt. It is restored
			// below only if the update emptied it.
			var selectedItems = FillDownHandler?.SelectedItems;
			// The claim is held until the method returns. While it is held, loading the record and
			// refreshing channels, groups, labels and title components is not echoed back to the
			// document as user edits, and HandleTitleUpdate does nothing.
			using var isDoingInternalUpdatesClaim = m_isDoingInternalUpdates.Claim();
			var preparedResult = m_document.GetCalculationResult(m_analysisId);

			if (preparedResult?.AnalysisProperties != null)
			{
				preparedResult.AnalysisProperties.LoadRecord(this, m_converter);
				AnalysisViewHelper.UpdateChannelsFromPreparedResult(preparedResult, Channels, ChannelPropertiesChanged, m_converter, () => new ScalarChannelViewProperties(), m_recordFactory);
				VariableLookup = preparedResult.VariableLookup;

				foreach (var channel in Channels)
				{
					channel.Initialize(m_document);
					// A new channel that is included stays included only when new series are
					// included automatically. An excluded channel loses its New flag.
					if (channel.IsIncluded)
					{
						if (channel.IsNew)
							channel.IsIncluded = IncludeNewSeriesAutomatically;
					}
					else
						channel.IsNew = false;
				}

				var selected = new List<ScalarChannelViewProperties>();
				if (selectedItems != null && selectedItems.Count > 0)
				{
					foreach (var item in selectedItems)
					{
						// Reference equality keeps only selected items that are still in Channels
						// after the update.
						var channel = Channels.FirstOrDefault(a => a == item);
						if (channel != null)
						{
							selected.Add(channel);
						}
					}
				}

				var internalResult = (ScalarSettings)preparedResult.InternalSettings;

				AdjustChannelOrdering(internalResult.SortSpecification);

				// The operations view model is resolved once, on the first result. Later results
				// only refresh its collection.
				if (OperationsViewModel == null)
					OperationsViewModel = m_resolver.Resolve<ScalarOperationsViewModel>(this, m_document, m_analysisId, Operations);

				OperationsViewModel.UpdateOperationsCollection(Operations, CurrentGroupType == ScalarGroupOption.OneSeriesPerInput);

				ScalarViewHelpers.UpdateCommonTitleComponents(internalResult.CommonTitleComponents, TitleComponents, ScalarTitleComponents);

				UpdateVisualGroups(internalResult.GroupCollection.Groups);
				UpdateVisualLabels(internalResult.LabelCollection.Labels);

				if (selectedItems != null && selectedItems.Count == 0)
				{
					foreach (var item in selected)
					{
						selectedItems.Add(item);
					}
				}
			}
		}

		private void AdjustChannelOrdering(ScalarSortSpecification sortSpecification)
		{
			var sortedChannels = Channels.OrderBy(x => x, sortSpecification).ToList();
			// Sorting in place keeps the get-only Channels instance the view binds to. Each
			// channel's position is taken from the list ordered by the sort specification.
			Channels.Sort(c => sortedChannels.IndexOf(c));
			AssignGroupNumbers(CurrentGroupType);
		}

		private void AssignGroupNumbers(ScalarGroupOption groupType)
		{
			var grouped = IsGrouped;
			int groupNumber = 0;
			switch (groupType)
			{
				case ScalarGroupOption.OneSeries:
					foreach (var channel in Channels)
					{
						channel.GroupNumber = null;
					}

					break;

				case ScalarGroupOption.NewGroupAfterEvery:
					var count = 0;
					foreach (var channel in Channels)
					{
						if (grouped && channel.IsIncluded)
						{
							count++;
							channel.GroupNumber = groupNumber + 1;
						}
						else
							channel.GroupNumber = null;

						// Included channels fill consecutive blocks of ChannelsPerGroup. Example:
						// ChannelsPerGroup 3 and five included channels give 1, 1, 1, 2, 2.
						// Excluded channels get null and are not counted.
						if (count >= ChannelsPerGroup)
						{
							count = 0;
							groupNumber++;
						}
					}
					break;

				case ScalarGroupOption.Partition:
					foreach (var channel in Channels)
					{
						if (grouped && channel.IsIncluded)
							channel.GroupNumber = 1 + groupNumber++;
						else
							channel.GroupNumber = null;

						// Included channels are dealt out round robin, so group numbers cycle from
						// 1 to ChannelsPerGroup. Example: ChannelsPerGroup 3 and five included
						// channels give 1, 2, 3, 1, 2. An excluded channel gets null and leaves
						// the counter unchanged.
						if (groupNumber >= ChannelsPerGroup)
							groupNumber = 0;
					}
					break;

				case ScalarGroupOption.OneSeriesPerInput:
					foreach (var channel in Channels)
					{
						channel.GroupNumber = null;
					}

					break;
				default:
					// The message reports CurrentGroupType as the actual value.
					throw new ArgumentOutOfRangeException(nameof(groupType), CurrentGroupType, "Unknown group type");
			}
		}

		private void StoreGroup(ScalarGroup group, IEnumerable<string> path, IEnumerable<object> itemsInPath, string propertyName)
		{
			if (IsGrouped)
			{
				// A group not yet stored is added whole, and the collection itself is reported as
				// changed.
				if (GroupCollection.Groups.All(x => x.ChannelId != group.ChannelId))
				{
					GroupCollection.Groups.Add(group);
					m_document.PropertiesChanged(m_analysisId, this, nameof(GroupCollection), null, VariableLookup);
				}
				else
				{
					// Rewrite the root of the path so the edit targets the stored GroupCollection
					// rather than the view's Groups. The path must have at least one element.
					var newPath = path.ToList();
					newPath[0] = nameof(GroupCollection);

					var newItems = itemsInPath.ToList();
					newItems[0] = GroupCollection;
					m_document.PropertiesChanged(m_analysisId, newPath, newItems, group, propertyName, null, VariableLookup);
				}
			}
			else
			{
				// Without grouping, a group title is stored as the custom title of the operation
				// feeding it. OperationsViewModel is set by UpdateResult.
				var op = OperationsViewModel.OperationCollection.FirstOrDefault(x => x.ChannelId == group.ParentOperationId);
				if (op != null)
				{
					op.BaseOperation.CustomTitle = group.Title;
				}
				m_document.PropertiesChanged(m_analysisId, this, nameof(Operations), "Changed title", VariableLookup);
			}
		}

		private void UpdateVisualGroups(IEnumerable<ScalarGroup> groups)
		{
			// Snapshot of the current groups. Every group matched below is removed from it, so
			// what remains afterwards is no longer in the result.
			var currentIds = Groups.ToList();

			var insertionIndex = 0;
			foreach (var group in groups)
			{
				var groupId = group.ChannelId;

				var newIndex = Groups.IndexOf(x => x.ChannelId == groupId);
				if (newIndex < 0)
				{
					// A group not shown yet is inserted at its result position.
					Groups.Insert(insertionIndex, group);
				}
				else
				{
					if (newIndex != insertionIndex)
					{
						//we are moving, a move should be seamless in the list.
						Groups.Move(newIndex, insertionIndex);
					}
					var update = Groups[insertionIndex]; //this reference might have changed so we need to grab it again.
					update.Title = group.Title ?? group.DefaultTitle;
					update.GroupRelativeIndex = group.GroupRelativeIndex;
					update.DefaultTitle = group.DefaultTitle;
					update.HasErrorInputChannel = group.HasErrorInputChannel;

					//remove the newly updated item.
					var updateIndex = currentIds.IndexOf(x => x.ChannelId == groupId);
					currentIds.RemoveAt(updateIndex);
				}

				//this is done for all items since the operation description of the operation feeding the group may
				//have changed without impacting the groups themselves.
				Groups[insertionIndex].OperationDescription = group.Operation.DefaultOperationDescription;
				insertionIndex++;
			}

			//now we need to remove all old items.
			foreach (var removeId in currentIds)
			{
				var removalIndex = Groups.IndexOf(x => x.ChannelId == removeId.ChannelId);
				Groups.RemoveAt(removalIndex);
			}
		}

		private void StoreLabel(ScalarLabel label, IEnumerable<string> path, IEnumerable<object> itemsInPath, string propertyName)
		{
			if (IsGrouped)
			{
				if (LabelCollection.Labels.All(x => x.Id != label.Id))
				{
					LabelCollection.Labels.Add(label);
					m_document.PropertiesChanged(m_analysisId, this, nameof(LabelCollection), null, VariableLookup);
				}
				else
				{
					// Rewrite the root of the path so the edit targets the stored LabelCollection
					// rather than the view's Labels.
					var newPath = path.ToList();
					newPath[0] = nameof(LabelCollection);

					var newItems = itemsInPath.ToList();
					newItems[0] = LabelCollection;
					m_document.PropertiesChanged(m_analysisId, newPath, newItems, label, propertyName, null, VariableLookup);
				}
			}
			else if (ChannelGroupType == ScalarGroupOption.OneSeriesPerInput)
			{
				var op = Operations.Operations.FirstOrDefault(x => x.ChannelId == label.Id);
				if (op != null)
				{
					op.DefaultLabel = label.DefaultText;
					op.Label = label.Text;
				}
			}
			else
			{
				var channel = Channels.FirstOrDefault(x => x.AnalysisChannelId == label.Id);
				if (channel != null)
				{
					channel.DefaultLabel = label.DefaultText;
					channel.Label = label.Text;
				}
			}
		}

		private void UpdateVisualLabels(IList<ScalarLabel> labels)
		{
			// Labels are reconciled by position. Extra trailing items are dropped, existing items
			// are updated in place, and new ones are appended.
			while (Labels.Count > labels.Count)
			{
				Labels.RemoveAt(Labels.Count - 1);
			}

			for (int i = 0; i < labels.Count; i++)
			{
				var label = labels[i];
				if (i < Labels.Count)
				{
					var existing = Labels[i];
					existing.Id = label.Id;
					existing.DefaultText = label.DefaultText;
					// Only reused items get their position written here. Appended labels keep the
					// value they already carry.
					existing.OutputRelativeIndex = i;
					existing.Text = label.Text;
					existing.HasErrorInputChannel = label.HasErrorInputChannel;
				}
				else
				{
					Labels.Add(label);
				}
			}
		}

		private void DoSortInputSeries(object notUsed)
		{
			using (var newUndo = new ManuscriptViewModelUndoTransaction(m_document))
			{
				// Every channel gets the same index, -1, in one undo step.
				Channels.ForEach(channel => channel.Index = -1);
				newUndo.Commit();
			}
		}

		/// <summary>
		/// Synchronizes the title components with the selected title items.
		/// </summary>
		private void HandleTitleUpdate()
		{
			// Ignored while internal updates are claimed, because UpdateResult refreshes the
			// selection from the result. A component is added only if absent and removed only if
			// present, so repeated calls add no duplicates.
			if (m_isDoingInternalUpdates.IsClaimed) return;
			var titleComponents = TitleComponents.TitleComponents;
			foreach (var title in ScalarTitleComponents.Items)
			{
				var component = title.Value;
				var existingComponent = titleComponents.FirstOrDefault(a => a.Id == component.Id);
				if (title.IsIncluded)
				{
					if (existingComponent == null)
						titleComponents.Add(new ScalarTitleComponent { Id = component.Id });
				}
				else
				{
					if (existingComponent != null)
						titleComponents.Remove(existingComponent);
				}
			}
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			switch (e.PropertyName)
			{
				// These properties are computed from UseGroups and ChannelGroupType, so the view
				// is told they changed too.
				case nameof(UseGroups):
				case nameof(ChannelGroupType):
					OnPropertyChanged(nameof(IsGrouped));
					OnPropertyChanged(nameof(CurrentGroupType));
					OnPropertyChanged(nameof(AvailableGroups));
					OnPropertyChanged(nameof(CanChangeOperationOrder));
					OnPropertyChanged(nameof(DisplayTitleGenerationOptions));
					break;

				case nameof(IncludeNewSeriesAutomatically):
					OnPropertyChanged(nameof(ActualIncludeNewSeriesAutomatically));
					break;
			}
		}

		private readonly IResolver m_resolver;
		private readonly IConverter m_converter;
		private readonly IRecordFactory m_recordFactory;
		private readonly IModalDialogHost m_modalDialogHost;
		private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

		private IManuscriptDataViewModel m_document;
		private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
		private bool m_isInitializedWithData;
		private Guid m_analysisId;
		private ScalarChannelViewProperties m_currentChannel;
		private ScalarOperationsViewModel m_operationsViewModel;
		private IReadOnlyDictionary<string, DocumentVariable> m_variableLookup;

		private static readonly IEnumerable<ValueDescription<ScalarGroupOption>> AllGroupOptions = new[]
		{
			new ValueDescription<ScalarGroupOption>(ScalarGroupOption.OneSeries, "One series per calculation"),
			new ValueDescription<ScalarGroupOption>(ScalarGroupOption.NewGroupAfterEvery, "New group after every"),
			new ValueDescription<ScalarGroupOption>(ScalarGroupOption.Partition, "Partition into"),
			new ValueDescription<ScalarGroupOption>(ScalarGroupOption.OneSeriesPerInput, "One series per input"),
		};

		private static readonly ValueDescription<PerformanceMethod>[] Methods =
		{
			new ValueDescription<PerformanceMethod>(PerformanceMethod.Value, "Value"),
			new ValueDescription<PerformanceMethod>(PerformanceMethod.Percentage, "Percentage"),
			new ValueDescription<PerformanceMethod>(PerformanceMethod.Logarithmic, "Logarithmic"),
		};

		private sealed class DragDropData : IDropTarget, IDropSource
		{
			private readonly ScalarViewProperties m_viewModel;

			public DragDropData(ScalarViewProperties viewModel)
			{
				m_viewModel = viewModel;
			}

			public bool IsValid(IDataObject data, DropTargetData dropData)
			{
				// Only string payloads naming a channel in this list are accepted.
				if (data.GetDataPresent(typeof(string)))
				{
					var channelId = data.GetData<string>();
					return m_viewModel.Channels.IndexOf(x => x.AnalysisChannelId == channelId) > -1;
				}

				return false;
			}

			public void DoDrop(IDataObject data, DropTargetData dropData)
			{
				if (data.GetDataPresent(typeof(string)))
				{
					var target = dropData.TargetItem;
					if (target is ScalarChannelViewProperties targetChannel)
					{
						var channelId = data.GetData<string>();
						var draggedIndex = m_viewModel.Channels.IndexOf(x => x.AnalysisChannelId == channelId);
						if (draggedIndex < 0)
							return;

						var targetIndex = m_viewModel.Channels.IndexOf(x => x.AnalysisChannelId == targetChannel.AnalysisChannelId);
						if (draggedIndex != targetIndex)
						{
							if (dropData.InsertLocation == DropInsertLocation.Before)
							{
								// ObservableCollection.Move takes the item out before inserting
								// it, so items after the dragged one shift down by one. When
								// dropping before a later target, the insert index is one less.
								// Example: dragged at 1, target at 4, Before gives Move(1, 3),
								// which lands just before the target.
								var targetIndexAdjusted = targetIndex > draggedIndex ? targetIndex - 1 : targetIndex;
								m_viewModel.Channels.Move(draggedIndex, targetIndexAdjusted);
							}
							else
							{
								// When dropping after a later target, its index already points one
								// past the target once the dragged item is removed. When dropping
								// after an earlier target, add one. Example: dragged at 4, target
								// at 1, After gives Move(4, 2).
								var targetIndexAdjusted = targetIndex > draggedIndex ? targetIndex : targetIndex + 1;
								m_viewModel.Channels.Move(draggedIndex, targetIndexAdjusted);
							}

							m_viewModel.UpdateChannelIndices();
						}
					}
				}
			}

			public IDataObject CreateDataObject(object draggedItem)
			{
				// The drag payload is the current channel's id rather than the dragged item.
				// Nothing can be dragged while no channel is current.
				if (m_viewModel.CurrentChannel == null) return null;
				return new DataObject(typeof(string), m_viewModel.CurrentChannel.AnalysisChannelId);
			}
		}
	}
}
