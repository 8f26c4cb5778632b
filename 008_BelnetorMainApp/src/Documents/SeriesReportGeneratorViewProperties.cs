/*
 * Backs the editing view of a series report generator analysis, layering commands, dialogs and
 * change notification over the generator's stored properties. IAnalysisViewModel.Initialize
 * connects it to its document: local property changes are forwarded to the document, and every
 * calculation result for this analysis refreshes the properties, the input series and the grid
 * parts. Report templates are loaded and saved through dialog factories. Preview stays disabled
 * until a template has been loaded. Help, Save and SaveAs arrive as routed commands through
 * ICommandTarget and are dispatched by a shared helper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.SeriesReportGenerator;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.AnalyticsProperties.Analyses.SeriesReportGenerator;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Modules.ReportTemplateEditor;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Belnetor.MainApp.Documents
{
	/// <summary>
	/// Grid part row in the editor; adds a label, a channel id and an input-error flag to the
	/// stored grid part properties.
	/// </summary>
	public sealed class SeriesReportGeneratorGridPartViewProperties : SeriesReportGeneratorGridPartProperties, IStandardChannelView
	{
		/// <summary>
		/// Declared as a manuscript property defaulting to 0; as a plain auto-property it raises no
		/// change notification, unlike Description and HasInputError.
		/// </summary>
		[ManuscriptProperty("The automatic channel ordinal", Default = 0)]
		public int ChannelOrdinal { get; set; }

		private string m_description;
		public string AnalysisChannelId { get; set; }
		public string Description { get => m_description; set => UpdateProperty(ref m_description, value); }

		private bool m_hasInputError;
		public bool HasInputError
		{
			get
			{
				return m_hasInputError;
			}
			set
			{
				UpdateProperty(ref m_hasInputError, value);
			}
		}
	}

	public sealed class SeriesReportGeneratorViewProperties : SeriesReportGeneratorProperties, IAnalysisViewModel, ICommandTarget
	{
		/// <summary>
		/// UpdateView clears and refills this on every result, so rows added or removed by the
		/// commands last only until the next calculation result arrives.
		/// </summary>
		public ObservableCollection<SeriesReportGeneratorGridPartViewProperties> GridParts { get; } = new ObservableCollection<SeriesReportGeneratorGridPartViewProperties>();
		private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
		/// <summary>
		/// These factories are invoked on each use, so every load gets a fresh template view model
		/// and every save or load gets a fresh dialog.
		/// </summary>
		private readonly Func<ReportTemplatesViewModel> m_template;
		private readonly Func<IOpenDialogFacade> m_openDialog;
		private readonly Func<ISaveDialogFacade> m_saveDialog;
		private readonly IConverter m_converter;
		private IManuscriptDataViewModel m_document;
		private Guid m_analysisId;

		public SeriesReportGeneratorViewProperties(IConverter converter, IShowHelpTopic showHelp, Func<ReportTemplatesViewModel> template, Func<IOpenDialogFacade> openDialog, Func<ISaveDialogFacade> saveDialog)
		{
			m_template = template;
			m_openDialog = openDialog;
			m_saveDialog = saveDialog;
			m_converter = converter;
			CreateGridPartCommand = new DelegateCommand<object>(ExecuteCreateGridPart);
			DeleteGridPartCommand = new DelegateCommand<SeriesReportGeneratorGridPartViewProperties>(ExecuteDeleteGridPart);
			LoadTemplateCommand = new DelegateCommand<object>(HandleLoadTemplate);
			SaveTemplateCommand = new DelegateCommand<object>(HandleSaveTemplate);

			// Help opens the topic keyed "seriesreportgeneratoranalysis".
			m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("seriesreportgeneratoranalysis"));
			// Save writes back to the loaded template's own file when it has one; SaveAs always
			// prompts.
			m_routedCommandHelper.AddHandler(ApplicationCommands.Save, a => HandleSave(false));
			m_routedCommandHelper.AddHandler(ApplicationCommands.SaveAs, a => HandleSave(true));

			// Can-execute reads HasLoadedTemplate, which only HandleLoadTemplate sets, so that
			// method must call RaiseCanExecuteChanged to enable the button.
			PreviewReportCommand = new DelegateCommand<object>(ExecutePreviewReport, a => HasLoadedTemplate);
		}

		/// <summary>
		/// The template command behaves like plain Save, not SaveAs.
		/// </summary>
		private void HandleSaveTemplate(object obj)
		{
			HandleSave(false);
		}

		public ICommand SaveTemplateCommand { get; }
		public DelegateCommand<object> PreviewReportCommand { get; }

		/// <summary>
		/// Runs on the UI thread as async void, so an exception from GeneratePreview is not
		/// returned to the command caller.
		/// </summary>
		private async void ExecutePreviewReport(object obj)
		{
			TaskUtilities.VerifyAccess();
			var inputs = InputSeries?.Select(a => a.Meta).ToList();
			// Returns without previewing when there are no input series, the list is empty, or no
			// template is loaded.
			if (inputs == null || inputs.None() || Templates == null)
			{
				return;
			}
			// ConfigureAwait(true) keeps the continuation on the UI context.
			await Templates.GeneratePreview(inputs).ConfigureAwait(true);
		}

		private bool m_hasLoadedTemplate;

		public bool HasLoadedTemplate
		{
			get
			{
				return m_hasLoadedTemplate;
			}
			private set
			{
				UpdateProperty(ref m_hasLoadedTemplate, value);
			}
		}

		void HandleSave(bool saveAs)
		{
			// With no template loaded there is nothing to save, and no dialog is shown.
			if (Templates == null)
			{
				return;
			}

			// A template's local path, when present, becomes the save target. For example, a
			// template loaded from disk is saved back to that file without a prompt.
			var file = Templates.SourceTemplate?.LocalPath;

			if (file == null || saveAs)
			{
				var openDialog = m_saveDialog();
				{
					openDialog.DefaultExtension = ".mb2";
					openDialog.Filter.Add(new DialogFilter("*.mb2", ".mb2"));
					openDialog.Filter.Add(new DialogFilter("*.xml", ".xml"));
					openDialog.OverwritePrompt = true;
				}
				// A cancelled dialog aborts the save, so no file is written.
				if (!openDialog.ShowDialog())
				{
					return;
				}

				file = openDialog.FileName;
			}

			// The template is serialized to XML under whichever path was chosen, even when the
			// .mb2 extension is picked.
			Templates.SaveToXml().Save(file);
		}

		public ICommand LoadTemplateCommand { get; }

		public ReportTemplatesViewModel Templates { get; private set; }

		private void HandleLoadTemplate(object obj)
		{
			// The dialog must be created and shown on the UI thread.
			TaskUtilities.VerifyAccess();
			var openDialog = m_openDialog();
			{
				openDialog.DefaultExtension = ".mb2";
				openDialog.Filter.Add(new DialogFilter("*.mb2", ".mb2"));
				openDialog.Filter.Add(new DialogFilter("*.xml", ".xml"));
			}
			if (openDialog.ShowDialog())
			{
				if (openDialog.FileName != null)
				{
					// The new template view model replaces Templates only after Initialize
					// returns, so a throwing Initialize leaves the previous template in place.
					var template = m_template();
					var mri = new Mri(openDialog.FileName);
					template.Initialize(mri);
					// Templates is assigned before HasLoadedTemplate and RaiseCanExecuteChanged,
					// so an enabled preview always finds a template.
					Templates = template;
					OnPropertyChanged(nameof(Templates));
					HasLoadedTemplate = true;
					PreviewReportCommand.RaiseCanExecuteChanged();
				}
			}
		}

		public ICommand CreateGridPartCommand { get; }
		public ICommand DeleteGridPartCommand { get; }

		private void ExecuteDeleteGridPart(SeriesReportGeneratorGridPartViewProperties commandParameter)
		{
			GridParts.Remove(commandParameter);
		}

		private void ExecuteCreateGridPart(object commandParameter)
		{
			// The label uses the count before the add: an empty list yields "Grid part 0". After
			// deletions, numbers can repeat.
			GridParts.Add(new SeriesReportGeneratorGridPartViewProperties
			{
				Description = "Grid part " + GridParts.Count.ToString(),
			});
		}

		public IEnumerable<ReportInputSeries> InputSeries { get; private set; }

		void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
		{
			// The id and document are stored first because the listener callback and
			// ManuscriptChanged both read them.
			m_analysisId = analysisId;
			m_document = document;
			PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
			{
				// Every property change on this object, nested paths included, is reported to the
				// document against this analysis id.
				m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, null);
			});
			ManuscriptDataChangedEventManager.AddHandler(m_document, ManuscriptChanged);
			// The current result is pulled immediately, so the view does not wait for the next
			// change event before showing data.
			UpdateView(m_document.GetCalculationResult(m_analysisId));
			IsInitializedWithData = true;
		}

		public bool IsBusyDuringCalculate => false;

		bool m_isInitializedWithData;
		public bool IsInitializedWithData
		{
			get
			{
				return m_isInitializedWithData;
			}
			private set
			{
				UpdateProperty(ref m_isInitializedWithData, value);
			}
		}

		public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

		void ManuscriptChanged(object sender, PartialCalculationResult e)
		{
			// Change events for other analyses in the same document are ignored.
			if (e.IsFor(m_analysisId))
			{
				UpdateView(e.Result);
			}
		}

		private void UpdateView(ReadOnlyCalculationResult calculationResult)
		{
			// A missing result leaves the current view state untouched.
			if (calculationResult == null)
			{
				return;
			}
			// The cast assumes InternalSettings holds an InternalReportGeneratorResult; any other
			// type throws InvalidCastException.
			var results = (InternalReportGeneratorResult)calculationResult.InternalSettings;
			ManuscriptUtilities.ApplyProperties2<SeriesReportGeneratorProperties>(results.Properties, this, ManuscriptPropertiesBase.DefaultRecordFactory, null);
			InputSeries = results.InputSeries;
			OnPropertyChanged(nameof(InputSeries));

			// Rows are rebuilt from the result's channels sorted by Id and relabelled by position.
			// For example, channels with Ids "b" and "a" become "Grid 0" for "a" and "Grid 1" for
			// "b".
			GridParts.Clear();
			foreach (var (channel, i) in results.AnalysisProperties.Channels.OrderBy(c => c.Id).WithIndex())
			{
				var t = channel.LoadRecord<SeriesReportGeneratorGridPartViewProperties>(m_converter, null);
				t.Description = "Grid " + i.ToString();
				GridParts.Add(t);
			}
		}

		/// <summary>
		/// Display name and enum value pairs that feed the cell style choices.
		/// </summary>
		private static readonly Pair<string, ReportCellStyle>[] AllAvailableCellStyles = new[]
		{
			new Pair<string,ReportCellStyle>("Normal", ReportCellStyle.Normal),
			new Pair<string,ReportCellStyle>("Heading 1", ReportCellStyle.Heading1),
			new Pair<string,ReportCellStyle>("Heading 2", ReportCellStyle.Heading2),
			new Pair<string,ReportCellStyle>("Mono", ReportCellStyle.Mono),
		};
		private static readonly Pair<string, ReportCellClass>[] AllAvailableCellClasses = new[]
		{
			new Pair<string, ReportCellClass>("Empty", ReportCellClass.Empty),
			new Pair<string, ReportCellClass>("Static text", ReportCellClass.StaticText),
			new Pair<string, ReportCellClass>("Last series value", ReportCellClass.LastSeriesValue),
			new Pair<string, ReportCellClass>("Calendar series value", ReportCellClass.CalendarSeriesValue),
			new Pair<string, ReportCellClass>("Calendar date", ReportCellClass.CalendarDate),
			new Pair<string, ReportCellClass>("Attribute value", ReportCellClass.AttributeValue),
			new Pair<string, ReportCellClass>("Attribute value description", ReportCellClass.AttributeValueDescription),
			new Pair<string, ReportCellClass>("Attribute description", ReportCellClass.AttributeDescription),
			new Pair<string, ReportCellClass>("Entity comment", ReportCellClass.EntityComment),
		};
		/// <summary>
		/// Both lists are exposed through Wrap, not as the arrays themselves.
		/// </summary>
		public static IEnumerable<Pair<string, ReportCellStyle>> AvailableCellStyles => AllAvailableCellStyles.Wrap();
		public static IEnumerable<Pair<string, ReportCellClass>> AvailableCellClasses => AllAvailableCellClasses.Wrap();

		/// <summary>
		/// All three routed command entry points delegate to the helper, which holds only the Help,
		/// Save and SaveAs handlers registered in the constructor.
		/// </summary>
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
	}
}
