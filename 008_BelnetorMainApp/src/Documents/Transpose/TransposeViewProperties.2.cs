/*
 * View model of the Transpose analysis. The constructor wires the Help command and registers the
 * title component view type. Initialize must then be called with a non-null document before
 * channels are updated, because it creates the fill-down handler and the channel helper and starts
 * forwarding property changes to the document. When the helper reports updated channels, the last
 * calculation's settings are copied into this object and the title components are refreshed.
 * m_isDoingInternalUpdates is claimed during that copy, so those writes are not reported back as
 * edits. Toggling IsIncluded on a list channel copies the value to its child channels.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Scalar2;
using ZallaRen.AnalyticsProperties.Analyses.Transpose;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ZallaRen.Common;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Document;
using ZallaRen;
using System;
using Prism.Commands;
using ZallaRen.WpfClient.Infrastructure;
using System.Windows.Input;
using System.ComponentModel;

namespace Belnetor.MainApp.Documents.Transpose
{
	public sealed class TransposeViewProperties : TransposeProperties, IAnalysisViewModel, ICommandTarget
	{
		public ObservableCollection<TransposeChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<TransposeChannelViewProperties>();
		public bool IsBusyDuringCalculate { get; } = true;
		public MultipleSelectionComboBoxItemsProvider<TransposeTitleComponentViewProperties> VisibleTitleComponents { get; } = new MultipleSelectionComboBoxItemsProvider<TransposeTitleComponentViewProperties>();

		private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

		private readonly ZallaRen.Common.IConverter m_converter;
		private readonly IRecordFactory m_recordFactory;
		/// <summary>
		/// While this flag is claimed, both the property-change forwarding set up in Initialize and
		/// ChannelPropertiesChanged return early.
		/// </summary>
		private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
		private IManuscriptDataViewModel m_document;

		public TransposeViewProperties(IConverter converter, RecordFactory recordFactory, IShowHelpTopic showHelp)
		{

			m_routedCommandHelper.AddHandler(System.Windows.Input.ApplicationCommands.Help, x => showHelp.Show("transposeanalysis"));

			m_converter = converter;
			m_recordFactory = recordFactory;
			// Makes the record factory build title components as the view type; the Cast in
			// UpdateTitleComponents throws if any item is not one.
			recordFactory.RegisterType<TransposeTitleComponent, TransposeTitleComponentViewProperties>();
		}

		private bool m_isInitializedWithData;
		public bool IsInitializedWithData
		{
			get => m_isInitializedWithData;
			private set => UpdateProperty(ref m_isInitializedWithData, value);
		}

		public AnalysisViewModelCapabilities Capabilities { get; }

		private Guid m_analysisId;
		public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
		{
			m_analysisId = analysisId;
			// Throws ArgumentNullException for a null document, before any field other than the
			// analysis id is set.
			m_document = document ?? throw new ArgumentNullException(nameof(document));

			FillDownHandler = new FillDownHandler<TransposeChannelViewProperties>(m_document);
			// Every channel the helper creates is subscribed to its own IsIncluded changes through
			// ChannelPropertiesChanged.
			Helper = new AnalysisViewHelperInstance<TransposeChannelViewProperties>(m_document, m_converter, m_recordFactory,
				VisibleChannels, m_analysisId,
				() => { var c = new TransposeChannelViewProperties(); PropertyChangedEventManager.AddHandler(c, ChannelPropertiesChanged, nameof(TransposeChannelViewProperties.IsIncluded)); return c; }, OnChannelsUpdated);
			PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
			{
				if (m_isDoingInternalUpdates.IsClaimed)
					return;

				m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName);
			});
			IsInitializedWithData = true;
		}

		public FillDownHandler<TransposeChannelViewProperties> FillDownHandler { get; private set; }
		private void OnChannelsUpdated()
		{
			var lastResult = m_document.GetCalculationResult(m_analysisId)?.InternalSettings as TransposeProperties;
			// Nothing is applied when there is no calculation result or when its settings are not
			// TransposeProperties.
			if (lastResult == null)
				return;

			using (m_isDoingInternalUpdates.Claim())
			{
				ManuscriptUtilities.ApplyProperties2(lastResult, this, m_recordFactory);
				UpdateTitleComponents();
			}
		}

		private void UpdateTitleComponents()
		{
			// Updates the description of an existing component for the option, or adds a new one,
			// so a repeated refresh does not add a second component for the same option.
			void Setup(TitleOptions o, string description)
			{
				var property = TitleComponents.Items.FirstOrDefault(t => t.Option == o) as TransposeTitleComponentViewProperties;
				if (property != null)
					property.Description = description;
				else
					TitleComponents.Items.Add(new TransposeTitleComponentViewProperties(o, description));
			}

			Setup(TitleOptions.SeriesName, "Series name");
			Setup(TitleOptions.ListName, "List name");
			Setup(TitleOptions.AnalysisText, "Analysis text");

			// The components are sorted by option before the selectable list is rebuilt from all
			// of them, so that list follows option order.
			TitleComponents.Items.Sort(t => t.Option);
			VisibleTitleComponents.UpdateItems(TitleComponents.Items.Cast<TransposeTitleComponentViewProperties>().Select(component => new SelectableItemViewModel<TransposeTitleComponentViewProperties>(component, component.Description)).ToList());
		}

		private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
		{
			if (m_isDoingInternalUpdates.IsClaimed)
				return;

			var c = (TransposeChannelViewProperties)sender;
			if (!c.IsList)
				return;

			// The claim keeps each child's IsIncluded change from re-entering this handler and
			// from being forwarded to the document. If a setter throws, Commit is skipped.
			using (m_isDoingInternalUpdates.Claim())
			using (var transaction = new ManuscriptViewModelUndoTransaction(m_document))
			{
				// Every entry of ListChannels is cast to TransposeChannelViewProperties, so any
				// other IListChannel type in the collection throws.
				foreach (TransposeChannelViewProperties item in c.ListChannels)
				{
					item.IsIncluded = c.IsIncluded;
				}
				transaction.Commit();
			}
		}

		public AnalysisViewHelperInstance<TransposeChannelViewProperties> Helper { get; private set; }
		void ICommandTarget.PreviewExecute(System.Windows.Input.ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);
		void ICommandTarget.Execute(System.Windows.Input.ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);
		void ICommandTarget.CanExecute(System.Windows.Input.CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);
	}
}
