using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.StyleSheet
{
	/// <summary>
	/// The style sheets of the documents: made from the charts' analysis properties, saved and loaded
	/// through the style sheet repository, picked and named in the file store's dialogs, and applied
	/// to the selected chart or to every chart of a document. Each style sheet applied or saved
	/// becomes the most recently used one.
	/// </summary>
	public sealed class StyleSheetController : IStyleSheetController
	{
		private static readonly HashSet<string> SupportedAnalyses = new(StringComparer.Ordinal)
		{
			"TimeChart", "CategoryChart", "ScatterChart", "OrdinalScatterChart", "OrdinalBarChart", "OrdinalPieChart", "Binder"
		};

		private readonly IStyleSheetRepository m_repository;
		private readonly IMostRecentlyUsedStyleSheetService m_mostRecentlyUsed;
		private readonly IResolver m_resolver;
		private readonly IConverter m_converter;
		private readonly IDocumentUpgrade m_upgrade;
		private readonly IApplicationInformation m_applicationInformation;
		private readonly Func<IDocumentStringStore> m_stringStoreFactory;

		public StyleSheetController(IStyleSheetRepository repository, IMostRecentlyUsedStyleSheetService mostRecentlyUsed, IResolver resolver,
			IConverter converter, IDocumentUpgrade upgrade, IApplicationInformation applicationInformation, Func<IDocumentStringStore> stringStoreFactory)
		{
			m_repository = repository;
			m_mostRecentlyUsed = mostRecentlyUsed;
			m_resolver = resolver;
			m_converter = converter;
			m_upgrade = upgrade;
			m_applicationInformation = applicationInformation;
			m_stringStoreFactory = stringStoreFactory;
		}

		private static DialogFilter[] Filters => new[] { new DialogFilter("Style sheets", WellKnownFileExtensions.StyleSheet) };

		/// <summary>
		/// A new style sheet document, its charts styled by the default style sheet.
		/// </summary>
		public async Task<StyleSheetDocument> CreateNewDefaultDocument()
		{
			var document = m_resolver.Resolve<IDocumentFactory>().Create<StyleSheetDocument>();
			var styleSheet = await LoadDefaultStyleSheet(CancellationToken.None).ConfigureAwait(true);
			if (styleSheet != null)
				document.ManuscriptView.ApplyAnalysisStyleSheetToAllChartsInDocument(styleSheet, true, false);
			return document;
		}

		public Mri ShowSaveAsDialog(bool allowUseAsDefaultSelection, IEnumerable<AnalysisProperties> styleSheetProperties, string suggestedName)
		{
			var path = m_resolver.Resolve<IFileStoreController>().ShowSaveDialog(WellKnownFileExtensions.StyleSheet, Filters, null,
				new DocumentSaveData(suggestedName + WellKnownFileExtensions.StyleSheet, null))?.Path;
			if (path != null && allowUseAsDefaultSelection && AskYesNo("Do you want to use this style sheet as the default for new charts?") == MessageBoxResult.Yes)
				m_repository.DefaultStyleSheet = path;
			return path!;
		}

		/// <summary>
		/// Applies the style sheet picked to the selected chart of the target, or, when the user wants
		/// it, to all its charts.
		/// </summary>
		public void ShowSelectDialog(IStyleSheetTarget target, bool showApplyToAllCharts = true)
		{
			var file = ShowSelectDialog();
			if (file == null)
				return;

			var allCharts = showApplyToAllCharts && AskYesNo("Do you want to apply the style sheet to all charts in the document?") == MessageBoxResult.Yes;
			var cancellation = new CancellationTokenSource();
			m_resolver.Resolve<IProgressTrackerController>().Await(Apply(target, file.Path, allCharts, cancellation.Token), cancellation, "Applying style sheet");
		}

		public IStyleSheetFile ShowSelectDialog()
		{
			var path = m_resolver.Resolve<IFileStoreController>().ShowOpenSingleFileDialog(WellKnownFileExtensions.StyleSheet, Filters, false, "Select");
			return path == null ? null! : new SelectedStyleSheetFile(path);
		}

		public Task<AnalysisStyleSheet> LoadDefaultStyleSheet(CancellationToken cancellationToken) => m_repository.LoadDefaultStyleSheet(cancellationToken);

		public Task<AnalysisStyleSheet> LoadStyleSheet(Mri path, CancellationToken cancellationToken) => m_repository.LoadStyleSheet(path, cancellationToken);

		public async Task SaveStyleSheet(Mri path, IEnumerable<AnalysisProperties> styleSheetProperties, CancellationToken cancellationToken)
		{
			await m_repository.Save(path, CreateStyleSheet(styleSheetProperties), cancellationToken).ConfigureAwait(true);
			m_mostRecentlyUsed.SetUsed(path);
		}

		public void SaveStyleSheet(Stream stream, IEnumerable<AnalysisProperties> styleSheetProperties) => m_repository.Save(stream, CreateStyleSheet(styleSheetProperties));

		public Task ApplyStyleSheetFromUri(IStyleSheetTarget target, Mri path, CancellationToken cancellationToken) => Apply(target, path, false, cancellationToken);

		public bool SupportsStyleSheet(string analysisName) => analysisName != null && SupportedAnalyses.Contains(analysisName);

		private async Task Apply(IStyleSheetTarget target, Mri path, bool allCharts, CancellationToken cancellationToken)
		{
			var styleSheet = await LoadStyleSheet(path, cancellationToken).ConfigureAwait(true);
			cancellationToken.ThrowIfCancellationRequested();
			using (var transaction = target.BeginUndoTransaction("Apply style sheet"))
			{
				if (allCharts)
					target.ApplyAnalysisStyleSheetToAllChartsInDocument(styleSheet, true, false);
				else
					target.ApplyAnalysisStyleSheet(styleSheet, true, false);
				transaction.Commit();
			}

			m_mostRecentlyUsed.SetUsed(path);
		}

		private AnalysisStyleSheet CreateStyleSheet(IEnumerable<AnalysisProperties> styleSheetProperties) =>
			new(styleSheetProperties, m_converter, m_upgrade, m_applicationInformation, m_stringStoreFactory);

		private MessageBoxResult AskYesNo(string question) =>
			m_resolver.Resolve<IMessageBoxFacade>().ShowDialog(question, "Quanovel", MessageBoxButton.YesNo, MessageBoxImage.Question);

		/// <summary>
		/// A style sheet picked in the file store's dialog.
		/// </summary>
		private sealed class SelectedStyleSheetFile : IStyleSheetFile
		{
			public SelectedStyleSheetFile(Mri path)
			{
				Path = path;
				NumericallyOrderableTitle = new NumericallyOrderedString(Title);
			}

			public string Name => Path.FileNameWithoutExtension;

			public NumericallyOrderedString NumericallyOrderableTitle { get; }

			public string Title => Path.FileNameWithoutExtension;

			public Mri Path { get; }

			public bool CanHaveHistoricalVersion => false;

			public Task<IReadOnlyList<IFileItem>> GetHistoricalVersions(CancellationToken cancellationToken) => Task.FromResult<IReadOnlyList<IFileItem>>(Array.Empty<IFileItem>());
		}
	}
}
