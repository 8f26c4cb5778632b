/*
 * Defines the application's shared routed UI commands as static fields of one static class. Each
 * is created once with a display text, a name, this class as owner and, for some, default keyboard
 * gestures. The commands carry no logic of their own: views run them by adding CommandBinding
 * handlers. A command reports that it cannot execute wherever no binding on the route from the
 * focused element handles it. A key press reaches a command through its InputGestures only where
 * such a binding exists, so one gesture can serve different commands in different views.
 */
using System.Windows.Input;

namespace ZallaRen.WpfClient
{
	/// <summary>
	/// The fields are initialized in declaration order the first time any member of the class is
	/// touched. An exception from any initializer, such as a KeyGesture the constructor rejects,
	/// surfaces as a TypeInitializationException and makes every command here unusable.
	/// </summary>
	public static class CommonCommands
	{
		/// <summary>
		/// The RoutedUICommand arguments are, in order, the text that bound menu items show, the
		/// Name, the owner type and the default gestures. Escape is also the gesture of
		/// CloseDialog, so which one a press runs depends on which command's binding the key event
		/// meets first on its way up from the focused element.
		/// </summary>
		public static readonly RoutedCommand CancelModes = new RoutedUICommand(
			"Cancel modes",
			"CancelModes",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.Escape)
			});

		/// <summary>
		/// F2 is shared with EditFavorite, and the binding reached first from the focused element
		/// decides which command a press runs.
		/// </summary>
		public static readonly RoutedCommand Rename = new RoutedUICommand(
			"Rename",
			"Rename",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.F2)
			});

		/// <summary>
		/// Without gestures this command runs only from controls whose Command is set to it or from
		/// code calling Execute.
		/// </summary>
		public static readonly RoutedCommand SelectThisLevel = new RoutedUICommand(
			"Select this level",
			"SelectThisLevel",
			typeof(CommonCommands));

		/// <summary>
		/// KeyGesture matching compares the full modifier set, so Ctrl+Shift+C does not collide
		/// with plain Ctrl+C of ApplicationCommands.Copy or with Ctrl+Alt+C of CopyDataSet.
		/// </summary>
		public static readonly RoutedCommand CopySpecial = new RoutedUICommand(
			"Copy special...",
			"CopySpecial",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.C, ModifierKeys.Control | ModifierKeys.Shift)
			});

		/// <summary>
		/// Ctrl+B matches only when Ctrl is the sole modifier held.
		/// </summary>
		public static readonly RoutedCommand CopyImageWithLink = new RoutedUICommand(
			"Copy image with link",
			"CopyImageWithLink",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.B, ModifierKeys.Control),
			});

		/// <summary>
		/// An empty gesture collection behaves like passing none, and gestures can still be added
		/// later through the command's InputGestures.
		/// </summary>
		public static readonly RoutedCommand CopyText = new RoutedUICommand(
			"Copy text",
			"CopyText",
			typeof(CommonCommands),
			new InputGestureCollection {});

		/// <summary>
		/// The shown text is "Copy special favorite" while the Name keeps the field's wording.
		/// </summary>
		public static readonly RoutedCommand OpenCopySpecialFavorite = new RoutedUICommand(
			"Copy special favorite",
			"OpenCopySpecialFavorite",
			typeof(CommonCommands));

		public static readonly RoutedCommand OpenExportFavorite = new RoutedUICommand(
			"Open export favorite",
			"OpenExportFavorite",
			typeof(CommonCommands));

		/// <summary>
		/// Ctrl+Alt+C; the two Ctrl+C variants here are told apart only by whether Shift or Alt is
		/// held with Ctrl.
		/// </summary>
		public static readonly RoutedCommand CopyDataSet = new RoutedUICommand(
			"Copy as Excel Data set...",
			"CopyDataSet",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.C, ModifierKeys.Alt | ModifierKeys.Control)
			});

		/// <summary>
		/// Ctrl+Alt+L; the matching configuration command below has no gesture and must be reached
		/// through a bound control.
		/// </summary>
		public static readonly RoutedCommand CopyLinkedDataSet = new RoutedUICommand(
			"Copy as linked Excel Data set...",
			"CopyLinkedDataSet",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.L, ModifierKeys.Alt |ModifierKeys.Control)
			});

		public static readonly RoutedCommand ConfigureCopyLinkedDataSet = new RoutedUICommand(
			"Configure 'Copy as linked Excel Data set'",
			"ConfigureCopyLinkedDataSet",
			typeof(CommonCommands));

		/// <summary>
		/// Move commands carry no direction data or target, so each handler decides what list or
		/// item it moves.
		/// </summary>
		public static readonly RoutedCommand MoveUp = new RoutedUICommand(
			"Move up",
			"MoveUp",
			typeof(CommonCommands));

		public static readonly RoutedCommand MoveDown = new RoutedUICommand(
			"Move down",
			"MoveDown",
			typeof(CommonCommands));

		public static readonly RoutedCommand Duplicate = new RoutedUICommand(
			"Duplicate",
			"Duplicate",
			typeof(CommonCommands));

		public static readonly RoutedCommand FillDown = new RoutedUICommand(
			"Fill down",
			"FillDown",
			typeof(CommonCommands));

		public static readonly RoutedCommand Sort = new RoutedUICommand(
			"Sort",
			"Sort",
			typeof(CommonCommands));

		public static readonly RoutedCommand CloseDialog = new RoutedUICommand(
			"Close dialog",
			"CloseDialog",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.Escape)
			});

		/// <summary>
		/// Commands carry no payload, so anything a handler needs beyond the routed source has to
		/// arrive as the CommandParameter of the invoking control.
		/// </summary>
		public static readonly RoutedCommand BrowseToUri = new RoutedUICommand(
			"Browse to uri",
			"BrowseToUri",
			typeof(CommonCommands));

		public static readonly RoutedCommand SeriesInformation = new RoutedUICommand(
			"Series information",
			"SeriesInformation",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.I, ModifierKeys.Control)
			});

		public static readonly RoutedCommand SaveValuesAsInHouseSeries = new RoutedUICommand(
			"Save values as in-house series...",
			"SaveValuesAsInHouseSeries",
			typeof(CommonCommands));

		public static readonly RoutedCommand SaveCalculationAsInHouseSeries = new RoutedUICommand(
			"Save calculation as in-house series...",
			"SaveCalculationAsInHouseSeries",
			typeof(CommonCommands));

		/// <summary>
		/// F5 needs no modifier, which KeyGesture allows for function keys but not for letter or
		/// digit keys.
		/// </summary>
		public static readonly RoutedCommand Refresh = new RoutedUICommand(
			"Refresh",
			"Refresh",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.F5)
			});


		/// <summary>
		/// Text comes before Name, so here the shown text is "GenericDoubleClick" and the Name is
		/// "Double click", the reverse of most fields in this class. The two action history
		/// commands below follow the same order.
		/// </summary>
		public static readonly RoutedCommand GenericDoubleClick = new RoutedUICommand(
			"GenericDoubleClick",
			"Double click",
			typeof(CommonCommands));

		/// <summary>
		///     This routed command attempts to move action history back
		/// </summary>
		public static readonly RoutedCommand ActionHistoryMoveBack = new RoutedUICommand(
			"ActionHistoryMoveBack",
			"Moves action history back",
			typeof(CommonCommands));

		/// <summary>
		///     This routed command attempts to move action history forward
		/// </summary>
		public static readonly RoutedCommand ActionHistoryMoveForward = new RoutedUICommand(
			"ActionHistoryMoveForward",
			"Moves action history forward",
			typeof(CommonCommands));

		/// <summary>
		/// Text and Name are the same string, so bound menu items show "EnterInput" as written.
		/// </summary>
		public static readonly RoutedCommand EnterInput = new RoutedUICommand(
			"EnterInput",
			"EnterInput",
			typeof(CommonCommands));

		/// <summary>
		/// Ctrl+E differs from Export's Ctrl+Shift+E only by Shift, and the exact modifier match
		/// keeps them apart.
		/// </summary>
		public static readonly RoutedCommand EditExpression = new RoutedUICommand(
			"Edit expression",
			"EditExpression",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.E, ModifierKeys.Control)
			});

		public static readonly RoutedCommand MoveOrCopyInHouseSeries = new RoutedUICommand(
			"Move or copy in-house series",
			"MoveOrCopyInHouseSeries",
			typeof(CommonCommands));

		public static readonly RoutedCommand ShowTimeSeriesInformation = new RoutedUICommand(
			"Show Time series information",
			"ShowTimeSeriesInformation",
			typeof(CommonCommands));

		public static readonly RoutedCommand ReplaceSeries = new RoutedUICommand(
			"Replace series...",
			"ReplaceSeries",
			typeof(CommonCommands));

		public static readonly RoutedCommand ShowRevisions = new RoutedUICommand(
			"Show revision history",
			"ShowRevisions",
			typeof(CommonCommands));

		public static readonly RoutedCommand LocateSeriesInTree = new RoutedUICommand(
			"Locate the series in tree",
			"LocateSeriesInTree",
			typeof(CommonCommands));

		public static readonly RoutedCommand LocateDocumentInTree = new RoutedUICommand(
			"Locate the document in tree",
			"LocateDocumentInTree",
			typeof(CommonCommands));

		/// <summary>
		/// The Name "Open recent" contains a space and does not match the field name; any lookup by
		/// Name has to use this string.
		/// </summary>
		public static readonly RoutedCommand OpenDocument = new RoutedUICommand(
			"Open recent",
			"Open recent",
			typeof(CommonCommands));

		public static readonly RoutedCommand OpenPreview = new RoutedUICommand(
			"Open preview",
			"Open preview",
			typeof(CommonCommands));

		public static readonly RoutedCommand OpenTemplate = new RoutedUICommand(
			"Open template",
			"Open template",
			typeof(CommonCommands));

		public static readonly RoutedCommand AddFavorite = new RoutedUICommand(
			"Add favorite",
			"AddFavorite",
			typeof(CommonCommands));

		/// <summary>
		/// F2 is shared with Rename; in views where both are bound, the binding nearer the focused
		/// element wins.
		/// </summary>
		public static readonly RoutedCommand EditFavorite = new RoutedUICommand(
			"Edit favorite",
			"EditFavorite",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.F2)
			});

		/// <summary>
		/// Folder, filter and favorite commands do not say where they act; the handling view
		/// supplies that context.
		/// </summary>
		public static readonly RoutedCommand CreateNewFolder = new RoutedUICommand(
			"Create new folder",
			"CreateNewFolder",
			typeof(CommonCommands));

		public static readonly RoutedCommand OpenFilterCommand = new RoutedUICommand(
			"Open filter",
			"OpenFilterCommand",
			typeof(CommonCommands));

		public static readonly RoutedCommand NewFilterCommand = new RoutedUICommand(
			"Create new filter",
			"NewFilterCommand",
			typeof(CommonCommands));

		public static readonly RoutedCommand EditFilterCommand = new RoutedUICommand(
			"Edit filter",
			"EditFilterCommand",
			typeof(CommonCommands));

		public static readonly RoutedCommand AddObservationLabel = new RoutedUICommand(
			"Add observation label",
			"AddObservationLabel",
			typeof(CommonCommands));

		public static readonly RoutedCommand PasteStyle = new RoutedUICommand(
			"Paste style",
			"PasteStyle",
			typeof(CommonCommands));

		/// <summary>
		/// The Name is "SetDefaultFilter" and the text "Set default filter", while the field is
		/// ToggleDefaultFilter. Code that finds the command by Name must use the Name string.
		/// </summary>
		public static readonly RoutedCommand ToggleDefaultFilter = new RoutedUICommand(
			"Set default filter",
			"SetDefaultFilter",
			typeof(CommonCommands));

		/// <summary>
		/// Toggle commands hold no checked state; any checked look in a menu has to come from the
		/// view bound to it.
		/// </summary>
		public static readonly RoutedCommand ToggleMaximized = new RoutedUICommand(
			"Toggle maximized",
			"ToggleMaximized",
			typeof(CommonCommands));

		/// <summary>
		/// Ctrl+R, with Ctrl as the only modifier.
		/// </summary>
		public static readonly RoutedCommand Ruler = new RoutedUICommand(
			"Ruler",
			"Ruler",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.R, ModifierKeys.Control)
			});

		public static readonly RoutedCommand FixedChartSize = new RoutedUICommand(
			"FixedSize",
			"FixedChartSize",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.I, ModifierKeys.Control)
			});

		public static readonly RoutedCommand CloseDocument = new RoutedUICommand(
			"Close document",
			"CloseDocument",
			typeof(CommonCommands));

		public static readonly RoutedCommand CloseAllDocuments = new RoutedUICommand(
			"Close all documents",
			"CloseAllDocuments",
			typeof(CommonCommands));

		public static readonly RoutedCommand Subscription = new RoutedUICommand(
			"Subscription",
			"Subscription",
			typeof(CommonCommands));

		public static readonly RoutedCommand SendToLinkedIn = new RoutedUICommand(
			"Send to LinkedIn",
			"SendToLinkedIn",
			typeof(CommonCommands));

		public static readonly RoutedCommand SendToTwitter = new RoutedUICommand(
			"Send to Twitter",
			"SendToTwitter",
			typeof(CommonCommands));

		/// <summary>
		/// Ctrl+Shift+E; see EditExpression for the plain Ctrl+E gesture.
		/// </summary>
		public static readonly RoutedCommand Export = new RoutedUICommand(
			"Export",
			"Export",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.E, ModifierKeys.Control | ModifierKeys.Shift)
			});

		public static readonly RoutedCommand ApplyStyleSheet = new RoutedUICommand(
			"Apply style sheet",
			"ApplyStyleSheet",
			typeof(CommonCommands));

		public static readonly RoutedCommand SelectStyleSheet = new RoutedUICommand(
			"Select style sheet...",
			"SelectStyleSheet",
			typeof(CommonCommands));

		public static readonly RoutedCommand ReloadDocument = new RoutedUICommand(
			"Reload document",
			"ReloadDocument",
			typeof(CommonCommands));

		/// <summary>
		/// The text is just "Do" and the following command's is "Dismiss"; only the Name carries
		/// the document change context.
		/// </summary>
		public static readonly RoutedCommand DoDocumentChangeNotification = new RoutedUICommand(
			"Do",
			"DoDocumentChangeNotification",
			typeof(CommonCommands));

		public static readonly RoutedCommand DismissDocumentChangeNotification = new RoutedUICommand(
			"Dismiss",
			"DismissDocumentChangeNotification",
			typeof(CommonCommands));

		/// <summary>
		/// This group has no gestures and runs only from bound controls or code.
		/// </summary>
		public static readonly RoutedCommand CreateWatchlist = new RoutedUICommand(
			"Create watchlist for currently active document",
			"CreateWatchlist",
			typeof(CommonCommands));

		public static readonly RoutedCommand WatchlistPrimer = new RoutedUICommand(
			"Open watchlist primer",
			"WatchlistPrimer",
			typeof(CommonCommands));

		public static readonly RoutedCommand OpenWatchlistDocument = new RoutedUICommand(
			"Open watchlist document",
			"OpenWatchlistDocument",
			typeof(CommonCommands));

		public static readonly RoutedCommand OpenWatchlist = new RoutedUICommand(
			"Open watchlist ",
			"OpenWatchlist",
			typeof(CommonCommands));

		public static readonly RoutedCommand Settings = new RoutedUICommand(
			"Settings",
			"Settings",
			typeof(CommonCommands));

		public static readonly RoutedCommand OpenStyleSheet = new RoutedUICommand(
			"Open...",
			"OpenStyleSheet",
			typeof(CommonCommands));

		public static readonly RoutedCommand BrowseToHelpTopic = new RoutedUICommand(
			"Browse to help topic",
			"BrowseToHelpTopic",
			typeof(CommonCommands));

		public static readonly RoutedCommand BrowseToSupport = new RoutedUICommand(
			"Browse to Support",
			"BrowseToSupport",
			typeof(CommonCommands));

		public static readonly RoutedCommand BrowseToPolicyPage = new RoutedUICommand(
			"Browse to privacy policy",
			"BrowseToPolicyPage",
			typeof(CommonCommands));

		public static readonly RoutedCommand CheckUpdate = new RoutedUICommand(
			"Check update",
			"CheckUpdate",
			typeof(CommonCommands));

		public static readonly RoutedCommand About = new RoutedUICommand(
			"About",
			"About",
			typeof(CommonCommands));

		public static readonly RoutedCommand Feedback = new RoutedUICommand(
			"Feedback",
			"Feedback",
			typeof(CommonCommands));

		public static readonly RoutedCommand OpenAsStyleSheet = new RoutedUICommand(
			"Open in style sheet editor",
			"OpenAsStyleSheet",
			typeof(CommonCommands));

		/// <summary>
		/// Ctrl+H is distinct from Debug's Ctrl+Alt+H because the modifier sets must match exactly.
		/// </summary>
		public static readonly RoutedCommand Share = new RoutedUICommand(
			"Share",
			"Share",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.H, ModifierKeys.Control)
			});

		public static readonly RoutedCommand SendAsEmail = new RoutedUICommand(
			"Send as e-mail",
			"SendAsEmail",
			typeof(CommonCommands));

		public static readonly RoutedCommand CopyDocumentPath = new RoutedUICommand(
			"Copy path",
			"CopyDocumentPath",
			typeof(CommonCommands));

		public static readonly RoutedCommand OpenActivity = new RoutedUICommand(
			"Open activity",
			"OpenActivity",
			typeof(CommonCommands));

		/// <summary>
		/// Ctrl+Alt+H; letter keys need Ctrl, Alt or Windows as a modifier, since KeyGesture
		/// rejects them with no modifier or with Shift alone.
		/// </summary>
		public static readonly RoutedCommand Debug = new RoutedUICommand(
			"Debug",
			"Debug",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.H, ModifierKeys.Alt | ModifierKeys.Control)
			});

		public static readonly RoutedCommand SaveScreenshot = new RoutedUICommand(
			"Save screenshot",
			"SaveScreenshot",
			typeof(CommonCommands));

		public static readonly RoutedCommand AddToPresentation = new RoutedUICommand(
			"Add presentation to an existing presentation document or create a new document",
			"AddToPresentation",
			typeof(CommonCommands));

		public static readonly RoutedCommand CreatePublishedAsset = new RoutedUICommand(
			"Create published asset",
			"CreatePublishedAsset",
			typeof(CommonCommands));

		public static readonly RoutedCommand OpenCompletion = new RoutedUICommand(
			"Open completion",
			"OpenCompletion",
			typeof(CommonCommands));

		public static readonly RoutedCommand MakePrimaryPresentation = new RoutedUICommand(
			"Make document primary presentation",
			"MakePrimaryPresentation",
			typeof(CommonCommands));

		/// <summary>
		/// Shift+Delete leaves plain Delete free, which is the default gesture of
		/// ApplicationCommands.Delete.
		/// </summary>
		public static readonly RoutedCommand DeleteAnalysisWithChildren = new RoutedUICommand(
			"Delete an analysis with its children",
			"DeleteAnalysisWithChildren",
			typeof(CommonCommands),
			new InputGestureCollection
			{
				new KeyGesture(Key.Delete, ModifierKeys.Shift)
			});

		public static readonly RoutedCommand EditSvg = new RoutedUICommand(
			"Edit svg",
			"EditSvg",
			typeof(CommonCommands));

		public static readonly RoutedCommand DeleteDocumentMru = new RoutedUICommand(
			"Delete most recently used document",
			"DeleteDocumentMru",
			typeof(CommonCommands));

		/// <summary>
		/// The Name "CreateDocumentChildList" differs from the field name, which matters only to
		/// code that matches commands by Name.
		/// </summary>
		public static readonly RoutedCommand CreateChildList = new RoutedUICommand(
			"Create document child list",
			"CreateDocumentChildList",
			typeof(CommonCommands));

		public static readonly RoutedCommand EditBentoLayout = new RoutedUICommand(
			"Edit bento layout",
			"EditBentoLayout",
			typeof(CommonCommands));

		public static readonly RoutedCommand GenerateSearchCodeSample = new RoutedUICommand(
			"Generate search code sample...",
			"GenerateSearchCodeSample",
			typeof(CommonCommands));

		public static readonly RoutedCommand ContractAll = new RoutedUICommand(
			"Contract all",
			"ContractAll",
			typeof(CommonCommands));

		public static readonly RoutedCommand SaveToAmplify = new RoutedUICommand(
			"Save to Amplify",
			"SaveToAmplify",
			typeof(CommonCommands));

		/// <summary>
		/// The Name omits the word "Charts" that the field name and text have.
		/// </summary>
		public static readonly RoutedCommand UploadChartsToAmplify = new RoutedUICommand(
			"Upload charts to Amplify",
			"UploadToAmplify",
			typeof(CommonCommands));

		public static readonly RoutedCommand CreateNewVariable = new RoutedUICommand(
			"Create new variable",
			"CreateNewVariable",
			typeof(CommonCommands));

		/// <summary>
		/// Like the other toggles, this command stores no on or off value itself.
		/// </summary>
		public static readonly RoutedCommand ToggleAddNewSeriesAutomatically = new RoutedUICommand(
			"Toggle add new series automatically",
			"ToggleAddNewSeriesAutomatically",
			typeof(CommonCommands));

		public static readonly RoutedCommand LockAllCharts = new RoutedUICommand(
			"Lock all charts",
			"LockAllCharts",
			typeof(CommonCommands));

		public static readonly RoutedCommand ContactForUpgrade = new RoutedUICommand(
			"Contact for upgrade",
			"ContactForUpgrade",
			typeof(CommonCommands));

		public static readonly RoutedCommand ProfileSettings = new RoutedUICommand(
			"Profile settings",
			"ProfileSettings",
			typeof(CommonCommands));

		/// <summary>
		/// The last command; it has no gesture, and its owner type sits on the same line as its
		/// Name.
		/// </summary>
		public static readonly RoutedCommand CollapseCommandBar = new RoutedUICommand(
			"Collapse command bar",
			"CollapseCommandBar", typeof(CommonCommands));
	}
}
