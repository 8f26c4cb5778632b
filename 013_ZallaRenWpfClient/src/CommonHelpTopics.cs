/*
 * Gathers the lowercase topic keys for the client's dialogs and windows in one place, so every
 * caller uses the same spelling through a named constant.
 */
namespace ZallaRen.WpfClient
{
	/// <summary>
	/// Contains a collection of string constants which represents help topics supported by
	/// the client framework.
	/// </summary>
	public static class CommonHelpTopics
	{
		/// <summary>
		/// These are const fields, so each value is copied into the calling assembly at compile
		/// time; a changed value only takes effect in assemblies that are rebuilt.
		/// </summary>
		public const string CopySpecialDialog = "copyspecialdialog";

		public const string TimeChartCopySpecialDialog = "timechartcopyspecialdialog";

		/// <summary>
		/// Most keys end in dialog. This key and the next, and BinderWindow's, do not, while
		/// SeriesTableLayout's value ends in dialog although its name does not.
		/// </summary>
		public const string ExportTimeRange = "exporttimerange";

		public const string ImportTimeRange = "importtimerange";

		public const string SeriesTableLayout = "seriestablelayoutdialog";

		public const string GraphLayoutDialog = "graphlayoutdialog";

		public const string SettingsDialog = "settingsdialog";

		public const string DiscontinuedEntityInformationDialog = "discontinuedentityinformationdialog";

		public const string DynamicTextDialog = "dynamictextdialog";

		public const string BarChartLayoutDialog = "barchartlayoutdialog";

		public const string PieChartLayoutDialog= "piechartlayoutdialog";

		public const string FileStoreDialog = "filestoredialog";

		public const string FunctionsDialog = "functionsdialog";

		public const string SaveAsStyleSheetDialog = "saveasstylesheetdialog";

		public const string OpenStyleSheetDialog = "openstylesheetdialog";

		public const string ColorPickerDialog = "colorpickerdialog";

		public const string FontPickerDialog = "fontpickerdialog";

		public const string RangePaintDialog = "rangepaintdialog";

		public const string MoveOrCopyInHouseSeriesDialog = "moveorcopyinhouseseriesdialog";

		public const string FeedbackDialog = "feedbackdialog";

		public const string BinderWindow = "binderwindow";

		public const string FileStoreConfirmDeleteDialog = "filestoreconfirmdeletedialog";

		public const string FileStoreReferenceAccessibilityDialog = "filestorereferenceaccessibilitydialog";

		public const string AddBookmarkDialog = "addbookmarkdialog";

		public const string EditBookmarkDialog = "editbookmarkdialog";

		public const string ClosingDialog = "closingdialog";

		public const string MacroSaveAsDialog = "macrosaveasdialog";

		public const string MacroOpenDialog = "macroopendialog";

		public const string FavoriteDialog = "favoritedialog";
	}
}
