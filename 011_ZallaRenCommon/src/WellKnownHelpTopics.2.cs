/*
 * Defines one lowercase string key per help topic, covering activities, dialogs, analyses and a
 * few keys without a kind suffix; every value is distinct. As consts, the values are compiled into
 * the code that reads them, so changing one means rebuilding the callers. Most keys are the
 * constant name lowercased, but several differ, so search by the string value when tracing where a
 * key is used.
 */
using JetBrains.Annotations;

namespace ZallaRen.Common
{
	public static class WellKnownHelpTopics
	{
		/// <summary>
		/// This and the next two keys carry no activity, dialog or analysis suffix.
		/// </summary>
		public const string Content = "content";

		public const string GettingStarted = "gettingstarted";

		public const string Shortcuts = "shortcuts";

		public const string AnalyticsActivity = "analyticsactivity";

		public const string BrowseActivity = "browseactivity";

		public const string MySeriesActivity = "myseriesactivity";

		public const string StyleSheetActivity = "stylesheetactivity";

		/// <summary>
		/// The key reverses the name's word order and adds "activity", giving "webpublishactivity".
		/// </summary>
		public const string PublishWeb = "webpublishactivity";

		public const string PrintChartDialog = "printchartdialog";

		public const string ExportChartDialog = "exportchartdialog";

		/// <summary>
		/// The key inserts "presentation" between export and images.
		/// </summary>
		public const string ExportImagesDialog = "exportpresentationimagesdialog";

		/// <summary>
		/// The key is prefixed with "document".
		/// </summary>
		public const string SubscriptionDialog = "documentsubscriptiondialog";

		public const string GraphTemplateEditorDialog = "graphtemplateeditordialog";

		public const string SelectStyleSheetDialog = "selectstylesheetdialog";

		public const string SearchActivity = "searchactivity";

		public const string StartPageActivity = "startpageactivity";

		public const string ReleasesActivity = "releasesactivity";

		public const string TimeChartAnalysis = "timechartanalysis";

		public const string CategoryChartAnalysis = "categorychartanalysis";

		public const string ScatterChartAnalysis = "scatterchartanalysis";

		/// <summary>
		/// This is its own key, not a combination of the category and scatter keys above.
		/// </summary>
		public const string CategoryScatterChartAnalysis = "categoryscatterchartanalysis";

		public const string BarChartAnalysis = "barchartanalysis";

		public const string PieChartAnalysis = "piechartanalysis";

		public const string AggregateAnalysis = "aggregateanalysis";

		public const string ArithmeticAnalysis = "arithmeticanalysis";

		public const string LagAnalysis = "laganalysis";

		public const string RateOfChangeAnalysis = "rateofchangeanalysis";

		public const string RebaseAnalysis = "rebaseanalysis";

		public const string RegressionAnalysis = "regressionanalysis";

		public const string ReportAnalysis = "reportanalysis";

		public const string SeasonalAdjustmentAnalysis = "seasonaladjustmentanalysis";

		public const string SeasonalAdjustmentX13Analysis = "seasonaladjustmentx13analysis";

		public const string SeriesListAnalysis = "serieslistanalysis";

		public const string SeriesReportGeneratorAnalysis = "seriesreportgeneratoranalysis";

		public const string SmoothingAnalysis = "smoothinganalysis";

		public const string StatisticsAnalysis = "statisticsanalysis";

		/// <summary>
		/// The key is "newstatisticsanalysis", not "statistics2analysis", while Scalar2Analysis
		/// keeps its digit.
		/// </summary>
		public const string Statistics2Analysis = "newstatisticsanalysis";

		public const string TableAnalysis = "tableanalysis";

		public const string PerformanceAnalysis = "performanceanalysis";

		public const string CorrelationAnalysis = "correlationanalysis";

		public const string SliceAnalysis = "sliceanalysis";

		public const string ScalarAnalysis = "scalaranalysis";

		public const string Scalar2Analysis = "scalar2analysis";

		public const string CovariationAnalysis = "covariationanalysis";

		public const string CrossSectionAnalysis = "crosssectionanalysis";

		public const string ForecastAnalysis = "forecastanalysis";

		public const string FrequencyConversionAnalysis = "frequencyconversionanalysis";

		public const string YieldCurveAnalysis = "yieldcurveanalysis";

		/// <summary>
		/// The key spells out "zerocoupon" where the name says only Zero.
		/// </summary>
		public const string ZeroRateAnalysis = "zerocouponrateanalysis";

		public const string MySeriesAnalysis = "myseriesanalysis";

		public const string CrossVarianceAnalysis = "crossvarianceanalysis";

		public const string MatrixAnalysis = "matrixanalysis";

		public const string SortAnalysis = "sortanalysis";

		public const string HistogramAnalysis = "histogramanalysis";

		public const string RollingRegressionAnalysis = "rollingregressionanalysis";

		public const string IndexBuilderAnalysis = "indexbuilderanalysis";

		public const string PrincipalComponentAnalysis = "principalcomponentanalysis";

		public const string RollingPrincipalComponentAnalysis = "rollingprincipalcomponentanalysis";

		public const string ArimaAnalysis = "arimaanalysis";

		public const string VectorAutoregressionAnalysis = "vectorautoregressionanalysis";

		public const string FormulaAnalysis = "formulaanalysis";

		public const string MacroOutputAnalysis = "macrooutputanalysis";

		/// <summary>
		/// This and SendToLinkedIn add a "dialog" suffix that their names lack.
		/// </summary>
		public const string SendToTwitter = "sendtotwitterdialog";

		public const string SendToLinkedIn = "sendtolinkedindialog";

		public const string RenameBinderItemDialog = "renamebinderitemdialog";

		public const string BinderPrintDialog = "binderprintdialog";

		public const string BinderExportDialog = "binderexportdialog";

		public const string SearchFilterRepoDialog = "searchfilterrepodialog";

		public const string SeriesWithRevisionsDebugDialog = "serieswithrevisionsdebugdialog";

		/// <summary>
		/// The key adds an "analysis" suffix that the name lacks.
		/// </summary>
		public const string UnitRootTest = "unitroottestanalysis";

		public const string WatchlistActivity = "watchlistactivity";

		/// <summary>
		/// Like ExportTimeRange and ImportTimeRange, this key has no activity or dialog suffix.
		/// </summary>
		public const string WatchlistPrimer = "watchlistprimer";

		public const string WatchlistCreateDialog = "watchlistcreatedialog";

		public const string WatchlistEditDialog = "watchlisteditdialog";

		public const string LibraryActivity = "libraryactivity";

		/// <summary>
		/// The key names bar chart rules, which the constant name leaves out.
		/// </summary>
		public const string EditRules = "editbarchartrules";

		public const string MyListsActivity = "mylistsactivity";

		public const string MyListsCreateDialog = "mylistscreatedialog";

		public const string TransposeAnalysis = "transposeanalysis";

		public const string AdditionalMetadataDialog = "additionalmetadatadialog";

		public const string CopySpecialDialog = "copyspecialdialog";

		/// <summary>
		/// This shares the copy special stem with CopySpecialDialog but is a separate key, so each
		/// is matched on its own.
		/// </summary>
		public const string TimeChartCopySpecialDialog = "timechartcopyspecialdialog";

		public const string ExportTimeRange = "exporttimerange";

		public const string ImportTimeRange = "importtimerange";

		/// <summary>
		/// The key adds a "dialog" suffix.
		/// </summary>
		public const string SeriesTableLayout = "seriestablelayoutdialog";

		public const string GraphLayoutDialog = "graphlayoutdialog";

		public const string SettingsDialog = "settingsdialog";

		public const string DiscontinuedEntityInformationDialog = "discontinuedentityinformationdialog";

		public const string DynamicTextDialog = "dynamictextdialog";

		public const string BarChartLayoutDialog = "barchartlayoutdialog";

		public const string PieChartLayoutDialog = "piechartlayoutdialog";

		public const string FileStoreDialog = "filestoredialog";

		public const string FunctionsDialog = "functionsdialog";

		public const string SaveAsStyleSheetDialog = "saveasstylesheetdialog";

		public const string OpenStyleSheetDialog = "openstylesheetdialog";

		public const string ColorPickerDialog = "colorpickerdialog";

		public const string FontPickerDialog = "fontpickerdialog";

		public const string RangePaintDialog = "rangepaintdialog";

		public const string MoveOrCopyInHouseSeriesDialog = "moveorcopyinhouseseriesdialog";

		public const string FeedbackDialog = "feedbackdialog";

		/// <summary>
		/// This is the only key ending in "window".
		/// </summary>
		public const string BinderWindow = "binderwindow";

		public const string FileStoreConfirmDeleteDialog = "filestoreconfirmdeletedialog";

		public const string FileStoreReferenceAccessibilityDialog = "filestorereferenceaccessibilitydialog";

		public const string AddBookmarkDialog = "addbookmarkdialog";

		public const string EditBookmarkDialog = "editbookmarkdialog";

		public const string ClosingDialog = "closingdialog";

		public const string MacroSaveAsDialog = "macrosaveasdialog";

		public const string MacroOpenDialog = "macroopendialog";

		public const string FavoriteDialog = "favoritedialog";

		public const string ReplaceSeriesDialog = "replaceseriesdialog";

		public const string MyTemplatesActivity = "mytemplatesactivity";

		public const string ThirdPartyLogin = "thirdpartylogin";

		public const string CreatePublishedAssetDialog = "createpublishedassetdialog";

		/// <summary>
		/// Like most entries, this key is the constant name lowercased.
		/// </summary>
		public const string EditVariableDialog = "editvariabledialog";
	}
}
