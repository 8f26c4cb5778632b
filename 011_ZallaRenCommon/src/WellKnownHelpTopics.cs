/*
 * Gives each help topic identifier string a named constant, so code that opens a help topic can
 * use the name instead of repeating the literal. Every value is a lowercase run of letters and
 * digits with no spaces or separators, and no two constants share a value. Because these are const
 * fields, the C# compiler copies each value into every assembly that reads it. A changed value
 * therefore only reaches a caller in another assembly once that caller is rebuilt.
 */
namespace ZallaRen.Common
{
    /// <summary>
    /// Well-known help topic identifiers.
    /// </summary>
    public static class WellKnownHelpTopics
    {
        /// <summary>
        /// Most values below end in "activity", "analysis" or "dialog". A few end in none of these:
        /// this one, gettingstarted, shortcuts, watchlistprimer, editbarchartrules,
        /// exporttimerange, importtimerange, binderwindow and thirdpartylogin.
        /// </summary>
        public const string Content = "content";
        public const string GettingStarted = "gettingstarted";
        public const string Shortcuts = "shortcuts";
        public const string AnalyticsActivity = "analyticsactivity";
        public const string BrowseActivity = "browseactivity";
        public const string MySeriesActivity = "myseriesactivity";
        public const string StyleSheetActivity = "stylesheetactivity";
        /// <summary>
        /// The value is not the lowercased constant name. PublishWeb maps to "webpublishactivity",
        /// with the words in the other order and an extra suffix. Any code that derives an
        /// identifier from a constant's name would get a different string here, so always read the
        /// value.
        /// </summary>
        public const string PublishWeb = "webpublishactivity";
        public const string PrintChartDialog = "printchartdialog";
        public const string ExportChartDialog = "exportchartdialog";
        /// <summary>
        /// ExportImagesDialog and SubscriptionDialog have extra words in their values,
        /// "presentation" and "document", that their names leave out. To find where one of these
        /// topics is used, search for the constant name rather than a guessed string.
        /// </summary>
        public const string ExportImagesDialog = "exportpresentationimagesdialog";
        public const string SubscriptionDialog = "documentsubscriptiondialog";
        public const string GraphTemplateEditorDialog = "graphtemplateeditordialog";
        public const string SelectStyleSheetDialog = "selectstylesheetdialog";
        public const string SearchActivity = "searchactivity";
        public const string StartPageActivity = "startpageactivity";
        public const string ReleasesActivity = "releasesactivity";
        /// <summary>
        /// The chart analysis topics, from here through piechartanalysis, follow one pattern: the
        /// constant name in lowercase, without separators.
        /// </summary>
        public const string TimeChartAnalysis = "timechartanalysis";
        public const string CategoryChartAnalysis = "categorychartanalysis";
        public const string ScatterChartAnalysis = "scatterchartanalysis";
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
        /// <summary>
        /// This value keeps the digits "x13" from the name in lowercase. Altering it would make it
        /// differ from seasonaladjustmentanalysis only by a suffix no other value uses.
        /// </summary>
        public const string SeasonalAdjustmentX13Analysis = "seasonaladjustmentx13analysis";
        public const string SeriesListAnalysis = "serieslistanalysis";
        public const string SeriesReportGeneratorAnalysis = "seriesreportgeneratoranalysis";
        public const string SmoothingAnalysis = "smoothinganalysis";
        public const string StatisticsAnalysis = "statisticsanalysis";
        /// <summary>
        /// Statistics2Analysis maps to "newstatisticsanalysis", not "statistics2analysis".
        /// Scalar2Analysis further down keeps its digit as "scalar2analysis", so the two numbered
        /// names follow different patterns.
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
        /// ZeroRateAnalysis maps to "zerocouponrateanalysis", a value longer than its name
        /// suggests.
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
        /// SendToTwitter and SendToLinkedIn carry a "dialog" suffix in their values that their
        /// names lack.
        /// </summary>
        public const string SendToTwitter = "sendtotwitterdialog";
        public const string SendToLinkedIn = "sendtolinkedindialog";
        public const string RenameBinderItemDialog = "renamebinderitemdialog";
        public const string BinderPrintDialog = "binderprintdialog";
        public const string BinderExportDialog = "binderexportdialog";
        public const string SearchFilterRepoDialog = "searchfilterrepodialog";
        public const string SeriesWithRevisionsDebugDialog = "serieswithrevisionsdebugdialog";
        /// <summary>
        /// UnitRootTest maps to "unitroottestanalysis", adding an "analysis" suffix the name does
        /// not carry.
        /// </summary>
        public const string UnitRootTest = "unitroottestanalysis";
        public const string WatchlistActivity = "watchlistactivity";
        public const string WatchlistPrimer = "watchlistprimer";
        public const string WatchlistCreateDialog = "watchlistcreatedialog";
        public const string WatchlistEditDialog = "watchlisteditdialog";
        public const string LibraryActivity = "libraryactivity";
        /// <summary>
        /// EditRules maps to "editbarchartrules", so the value names a chart kind that the constant
        /// name omits.
        /// </summary>
        public const string EditRules = "editbarchartrules";
        public const string MyListsActivity = "mylistsactivity";
        public const string MyListsCreateDialog = "mylistscreatedialog";
        public const string TransposeAnalysis = "transposeanalysis";
        public const string AdditionalMetadataDialog = "additionalmetadatadialog";
        public const string CopySpecialDialog = "copyspecialdialog";
        public const string TimeChartCopySpecialDialog = "timechartcopyspecialdialog";
        public const string ExportTimeRange = "exporttimerange";
        public const string ImportTimeRange = "importtimerange";
        /// <summary>
        /// SeriesTableLayout maps to "seriestablelayoutdialog", adding a "dialog" suffix that the
        /// neighbouring dialog constants already have in their names.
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
        /// BinderWindow is the only value ending in "window".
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
        public const string EditVariableDialog = "editvariabledialog";
        public const string CyveLiaAccessRequestDialog = "cyveliaaccessrequestdialog";
        public const string ConvertListDialog = "convertlistdialog";
        public const string UploadMultipleChartsDialog = "uploadmultiplechartsdialog";
        public const string UploadPresentationDialog = "uploadpresentationdialog";
        /// <summary>
        /// When adding a constant, check its value against every value above. At present each value
        /// is distinct, and a repeated value would make two names indistinguishable to any code
        /// that compares these strings.
        /// </summary>
        public const string ChartStoreDialog = "chartstoredialog";
    }
}
