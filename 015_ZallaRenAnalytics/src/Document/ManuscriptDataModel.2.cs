/*
 * Holds one analysis document in three layers: a tree of analysis property records kept in the
 * inherited settings tree, an analysis tree resolved from those records, and a calculation tree
 * whose results arrive through events from the calculation controller. Loading has two steps:
 * ManuscriptLoadData parses the XML, then LoadFromData upgrades and stores each record and
 * rebuilds the analysis tree. Saving writes a header, root-level metadata gathered by the last
 * announce, and the property tree. Edits set two separate flags, manuscript dirty for unsaved
 * changes and calculation dirty for stale results, and every structural change rebuilds the
 * analysis tree. Calculations start on the foreground scheduler and share one running task, which
 * is restarted when a request needs fresher cache data or a wider scope; templates add channels
 * for a named entity by rewriting property records.
 */
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Linq;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using Unity;

namespace ZallaRen.Analytics.Document;

public sealed class ManuscriptDataModel : DataModel
{
	/// <summary>
	/// Template block read from a document: the templates, plus the parameter's name, description
	/// and whether more than one entity may be added. LoadFromData copies these values into the
	/// model.
	/// </summary>
	public sealed record TemplateData(
		List<ManuscriptTemplate> Templates,
		string Name,
		string Description,
		bool Multiple);

	/// <summary>
	/// Parses a saved document into plain values without touching any model, so Validate can reject
	/// it before LoadFromData applies it. It is read-only, and its SaveToXml throws.
	/// </summary>
	public class ManuscriptLoadData : IXmlLoadSave
	{
		private readonly IApplicationInformation m_applicationInformation;
		private readonly IAccountRoleSource m_accountRoleSource;

		/// <summary>
		/// Null when the document has no Templates element, in which case LoadFromData leaves the
		/// model's template settings untouched.
		/// </summary>
		public TemplateData? Template { get; private set; }

		/// <summary>
		/// Guid.Empty when the file has no PrimaryAnalysis element; the model treats the empty id
		/// as no selection.
		/// </summary>
		public Guid PrimaryAnalysis { get; private set; }

		public Guid PresentationAnalysis { get; private set; }

		/// <summary>
		/// Null when the document has no RegionChangeSettings element, and a list, possibly empty,
		/// when the element is present.
		/// </summary>
		public List<(string PrimaryName, string RegionKey)>? RegionChange { get; private set; }

		public bool EmbedInHouseSeriesSnapshot { get; private set; }

		public AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot? Snapshot { get; private set; }

		/// <summary>
		/// Format version stored in the file, 0 when absent. LoadFromData passes it to the upgrade
		/// step so that older records are brought forward.
		/// </summary>
		public int Version { get; private set; }

		/// <summary>
		/// Filled from the document during LoadFromXml and later used by LoadFromData to turn
		/// stored string references back into property values.
		/// </summary>
		public IDocumentStringStore StringStore { get; }

		/// <summary>
		/// Null until LoadFromXml has run. After that it is a list, empty when the file lists no
		/// features.
		/// </summary>
		public List<string>? RequiredFeatures { get; private set; }

		/// <summary>
		/// Stays null when the element is missing or its text doesn't parse as a version.
		/// </summary>
		public Version? RequiredVersion { get; private set; }

		public ManuscriptLoadData(
			IApplicationInformation applicationInformation,
			IAccountRoleSource accountRoleSource,
			IDocumentStringStore documentStringStore)
		{
			m_applicationInformation = applicationInformation;
			m_accountRoleSource = accountRoleSource;
			StringStore = documentStringStore;
		}

		/// <summary>
		/// Must run after LoadFromXml, which fills RequiredFeatures. Every listed feature must be
		/// granted by the account role source; the first missing one aborts with a user error that
		/// names it.
		/// </summary>
		public async Task Validate()
		{
			foreach (string feature in RequiredFeatures!)
			{
				if (!m_accountRoleSource.HasAccess(feature))
				{
					throw new UserErrorException(
						FormattableString.Invariant(
							$"Document uses features not available to your Quanovel license ({feature})."));
				}
			}

			// Development builds skip the version check. When no required version was read,
			// comparing with null yields false, so nothing is thrown.
			if (!m_applicationInformation.IsDevelopmentBuild && m_applicationInformation.ClientApplicationVersion < RequiredVersion)
			{
				throw new UserErrorException(
					FormattableString.Invariant(
						$"Document uses features that require Quanovel {RequiredVersion!.Description()} to open."));
			}
		}

		public virtual void LoadFromXml(XElement document)
		{
			// Accepts either the document root or an element that wraps it: a CalculiDocument
			// child is used when present, otherwise the given element is taken as the document
			// itself.
			document = document.Element(DocumentXmlNamespace + "CalculiDocument") ?? document;

			// Templates are read before the mandatory Analyses element. A Templates element
			// without the template definition's parameter block makes ElementOrThrow fail here.
			TemplateData? template = ReadTemplates(document);
			// The Analyses element is required; a missing one makes ElementOrThrow fail.
			XElement analysis = document.ElementOrThrow(DocumentXmlNamespace + "Analyses");

			if (System.Version.TryParse((string?)analysis.Element(DocumentXmlNamespace + "RequiredVersion"), out Version? requiredVersion))
			{
				RequiredVersion = requiredVersion;
			}

			// Each RequiredFeature element contributes its text, so no such elements gives an
			// empty list rather than null.
			RequiredFeatures = analysis.Elements(DocumentXmlNamespace + "RequiredFeature").Select(e => (string)e!).ToList();

			// The string store is filled before the property snapshot is built, so the references
			// inside the records can be resolved later.
			StringStore!.PopulateStoreFromDocument(analysis);
			Template = template;

			PrimaryAnalysis = (Guid?)analysis.Element(DocumentXmlNamespace + "PrimaryAnalysis") ?? Guid.Empty;
			PresentationAnalysis = (Guid?)analysis.Element(DocumentXmlNamespace + "PresentationAnalysis") ?? Guid.Empty;
			RegionChange = LoadKeyMetaChange(analysis, "Region");
			// A missing flag reads as false, matching WriteToXml, which writes the element only
			// when it is true.
			EmbedInHouseSeriesSnapshot = (bool?)analysis.Element(DocumentXmlNamespace + "EmbedInHouseSeriesSnapshot") ?? false;
			// The whole property tree is parsed from the Analyses element; records are only
			// upgraded later, in LoadFromData.
			Snapshot = new AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot(analysis);
			Version = (int?)analysis.Element(DocumentXmlNamespace + "Version") ?? 0;
		}

		public void SaveToXml(XElement document)
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Detached copy of the document state for auto-save. GenerateSnapshot fills it with a clone of
	/// the settings tree, so later edits to the model don't change what gets written.
	/// </summary>
	private sealed class ManuscriptDataModelSnapshot : IAutoSaveSnapshot
	{
		public required ManuscriptDataModel Parent { get; init; }
		public Guid PrimaryAnalysisId { get; set; }
		public Guid PresentationAnalysisId { get; set; }
		public int Version { get; set; }
		public bool EmbedInHouseSeriesSnapshot { get; set; }
		public IReadOnlyList<(string PrimaryName, string RegionKey)>? RegionChangeSettings { get; set; }
		public required AnalysisPropertiesTree Settings { get; init; }

		/// <summary>
		/// Writes the same header as a regular save but never embeds in-house series, then runs the
		/// legacy adjustment over every record of the cloned tree and writes the tree. Unlike
		/// SaveToXml it adds no string store, app version, used functions, embedded series or
		/// embedded lists.
		/// </summary>
		public void WriteAutoSaveXml(XElement element)
		{
			XElement analysis = new XElement(DocumentXmlNamespace + "Analyses");
			WriteToXml(analysis, this, false);

			// Adjustments accumulate into this local version, starting from an empty Version,
			// rather than into the model's required version.
			Version requiredVersion = new Version();
			AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot snapshot = Settings.GetAnalysisPropertiesTreeSnapshot();
			foreach (AnalysisProperties analysisProperties in snapshot.Roots
				.SelectRecursive(m => m.Children)
				.Select(m => snapshot.GetAnalysisProperties(m.Value)!))
			{
				// Each adjusted record is stored back into the clone before serialising, so the
				// written XML holds the adjusted form.
				Parent.m_upgrade.AdjustForLegacy(analysisProperties, ref requiredVersion);
				Settings.StoreAnalysisProperties(analysisProperties);
			}

			Settings.GetAnalysisPropertiesTreeSnapshot().SaveToXml(analysis, Parent.m_converter);

			element.Add(analysis);
		}
	}

	/// <summary>
	/// Format version written into every save and auto-save. On load, the stored number is handed
	/// to the upgrade step.
	/// </summary>
	public const int DocumentVersion = 18;

	/// <summary>
	/// Namespace qualifying every element of the document format; both the writer and the reader
	/// build element names with it.
	/// </summary>
	public static readonly XNamespace DocumentXmlNamespace = (XNamespace)"http://schemas.garderen.eu/2009/calculidocument";

	/// <summary>
	/// Used only by ReadTemplates, for the TemplateDefinition block.
	/// </summary>
	private static readonly XNamespace TemplateDefinitionXmlNamespace = (XNamespace)"http://schemas.garderen.eu/2009/templatedefinition";

	public static readonly object[] RevisionWarningValues = ["norev", "previntage"];

	private readonly CalculationController m_calculationController;
	private readonly IPerDocumentResolver m_resolver;
	private readonly IConverter m_converter;
	private readonly ILogger m_logger;
	private readonly IDocumentUpgrade m_upgrade;
	private readonly Func<IDocumentStringStore> m_stringStoreFactory;
	/// <summary>
	/// Shared by every calculation node this model builds. CreateTreeNode reuses an earlier result
	/// only when it belongs to this same instance, and a copy gets its own state with some fields
	/// copied over.
	/// </summary>
	private readonly GlobalCalculationState m_globalCalculationState = new GlobalCalculationState();
	private readonly ISeriesSerializer m_seriesSerializer;
	private readonly IForeground m_foreground;

	/// <summary>
	/// Calculation tree handed to the controller. It is rebuilt lazily from the analysis tree when
	/// m_isCalculationTreeDirty is set, and may keep results from the previous tree.
	/// </summary>
	private CalculationTreeNode? m_calculationRoot;
	private bool m_isCalculationTreeDirty;
	private Guid m_presentationAnalysisId;
	private bool m_isManuscriptDirty;
	private CachePreference? m_cachePreference;
	private int m_nextChannelOrdinal;
	private List<ManuscriptTemplate>? m_templates;
	private string? m_templateParameterName;
	private bool m_isClosed;
	/// <summary>
	/// This field and the two below are metadata filled by LoadMetadataFromAnnounce and reset by
	/// ClearMetadata whenever calculations turn dirty; null means not yet known.
	/// </summary>
	private List<(ParsedFunction Function, bool IsDirectlyUsedInDocument)>? m_usedFunctions;
	private List<EntityReference>? m_usedInHouseSeries;
	private List<MyListPropertiesBase>? m_usedInHouseLists;
	private bool m_embedInHouseSeriesSnapshot;
	private bool m_lastSavedEmbedInHouseSeriesSnapshot;
	private string? m_documentName;
	/// <summary>
	/// Baseline of the last saved or loaded state, together with the embed flag above.
	/// RestoreAnalysisPropertiesTreeSnapshot compares against it to decide whether the document is
	/// dirty.
	/// </summary>
	private AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot? m_lastSavedSnapshot;
	/// <summary>
	/// Shared by all pending AnnounceAsync callers. It is completed when the calculation reports
	/// everything announced or when the run ends, then set to null so the next announce creates a
	/// new one.
	/// </summary>
	private TaskCompletionSource<bool>? m_announceCompletionSource;
	private Version? m_requiredVersion;
	/// <summary>
	/// Results per analysis id, filled node by node from NodeCalculated and cleared when a full
	/// calculation starts.
	/// </summary>
	private Dictionary<Guid, FullReadOnlyCalculationResult> m_calculationResults = new Dictionary<Guid, FullReadOnlyCalculationResult>();
	private Guid m_primaryAnalysisId = Guid.Empty;

	[OptionalDependency]
	public IForeground? ForegroundTaskScheduler { get; set; }

	public ITemplateCurrentLanguageSetter? LanguageSetter { get; set; }

	/// <summary>
	/// A record with this id is dropped on load and never reaches the settings tree.
	/// </summary>
	private readonly Guid m_requiredVersionId = new Guid("863f9a85-2e11-45ec-ae29-c59aa0aaa81e");
	/// <summary>
	/// Completed by the first analysis tree reset, or by a copy that takes over results.
	/// StartCalculation waits on it so that no calculation runs before a tree exists.
	/// </summary>
	private readonly TaskCompletionSource<bool> m_isLoadedTask = new TaskCompletionSource<bool>();

	/// <summary>
	/// Subscribes to the controller's completion, progress and per-node events. Every handler
	/// returns early once NotifyRemoved has marked the model closed.
	/// </summary>
	public ManuscriptDataModel(
		CalculationController calculationController,
		IPerDocumentResolver resolver,
		IConverter converter,
		ILogger logger,
		IDocumentUpgrade upgrade,
		Func<IDocumentStringStore> stringStoreFactory,
		IResolveRelativeReferences relativeReferenceHelper,
		ISeriesSerializer seriesSerializer,
		IForeground foreground)
	{
		m_calculationController = calculationController;
		m_converter = converter;
		m_resolver = resolver;
		m_logger = logger;
		m_upgrade = upgrade;
		m_stringStoreFactory = stringStoreFactory;

		ResolveRelativeReferences = relativeReferenceHelper;
		m_seriesSerializer = seriesSerializer;
		m_foreground = foreground;

		m_calculationController.CalculateCompleted += CalculationCompletedNotification;
		m_calculationController.CalculateProgressChanged += CalculateProgressChangedNotification;
		m_calculationController.NodeCalculated += NodeCalculatedNotification;
	}

	/// <summary>
	/// Sets the closed flag checked by the event handlers, RefreshAll and the calculation entry
	/// points. It doesn't cancel a calculation that is already running.
	/// </summary>
	public void NotifyRemoved()
	{
		m_isClosed = true;
	}

	/// <summary>
	/// Same as the full overload, with macro output analyses pruned and no vintage applied.
	/// </summary>
	public Task CopyToWithoutTemplate(
		ManuscriptDataModel dataModel,
		bool copyCalculationResult,
		bool clearDocumentName,
		string? newDocumentName,
		CalculationContext? calculationContext,
		CancellationToken cancellationToken)
	{
		return CopyToWithoutTemplate(dataModel, copyCalculationResult, clearDocumentName, newDocumentName, true, null, calculationContext, cancellationToken);
	}

	/// <summary>
	/// Copies the property tree and settings into another model, leaving templates behind, then
	/// cleans up the copied records. Calculation results are carried over only when requested and
	/// when nothing was removed, because otherwise the copied calculation tree would hold nodes the
	/// new property tree no longer has.
	/// </summary>
	public async Task CopyToWithoutTemplate(
		ManuscriptDataModel dataModel,
		bool copyCalculationResult,
		bool clearDocumentName,
		string? newDocumentName,
		bool pruneMacro,
		DateTimeOffset? vintage,
		CalculationContext? calculationContext,
		CancellationToken cancellationToken)
	{
		// Switches to the foreground scheduler first, so the rest of the method runs there.
		await m_foreground.TaskScheduler;

		ArgumentNullExceptionEx.ThrowIfNull(dataModel, nameof(dataModel));

		// Copying onto itself is refused, since the target's state is overwritten while the source
		// is still being read.
		if (dataModel == this)
		{
			throw new ArgumentException("Cannot copy data model to itself. ");
		}

		using var _ = dataModel.StartMakingChangesWithoutMakingCalculationDirty();

		dataModel.SettingsTree = SettingsTree.Clone();
		dataModel.m_primaryAnalysisId = m_primaryAnalysisId;
		dataModel.m_globalCalculationState.DocumentName = m_globalCalculationState.DocumentName;
		dataModel.m_globalCalculationState.DocumentSourceEntityNames = m_globalCalculationState.DocumentSourceEntityNames;
		dataModel.m_globalCalculationState.Functions = m_globalCalculationState.Functions;
		// Results start empty and are only filled again below if the calculation state is copied.
		dataModel.m_calculationResults = new Dictionary<Guid, FullReadOnlyCalculationResult>();
		dataModel.m_isManuscriptDirty = false;
		dataModel.m_cachePreference = m_cachePreference;
		dataModel.m_nextChannelOrdinal = m_nextChannelOrdinal;

		var analysisTree = dataModel.GetAnalysisPropertiesTreeSnapshot().Roots;
		// The first root id is captured before pruning, as the last-resort primary analysis.
		var oldPrimary = analysisTree.Select(r => r.Value).FirstOrDefault();

		bool prunedAnything = false;
		foreach (var analysis in analysisTree
			.SelectRecursive(m => m.Children)
			.Select(item => item.Value))
		{
			var information = dataModel.GetAnalysisInformation(analysis);
			// Records whose analysis name can't be resolved are dropped, and so are macro output
			// analyses when pruneMacro is set. A failed removal is ignored but still counts as
			// pruning.
			if (information == null || (pruneMacro && information.AnalysisName == "MacroOutputAnalysis"))
			{
				try
				{
					dataModel.RemoveAnalysis(analysis);
				}
				catch
				{
				}

				prunedAnything = true;
				continue;
			}

			var analysisProperties = dataModel.GetAnalysisProperties(analysis);
			// Image outputs that aren't fixed size lose their stored presentation size and unit,
			// so the copy starts with no stored size.
			if (information.OutputCapabilities.HasFlag(AnalysisDataCapabilities.Image))
			{
				if (!analysisProperties.GetProperty<bool>("IsFixedSize", false, m_converter))
				{
					analysisProperties.StoreProperty("PresentationSizeInUnit", null);
					analysisProperties.StoreProperty("Unit", null);
				}
			}

			// Series list analyses take the requested vintage, and take the new document name when
			// clearing was requested or when they had no name.
			if (information.AnalysisName == "SeriesList")
			{
				if (vintage.HasValue)
				{
					analysisProperties.StoreProperty("Vintage", vintage.Value);
				}

				if (clearDocumentName || analysisProperties.GetProperty<string?>("DocumentName", m_converter) == null)
				{
					analysisProperties.StoreProperty("DocumentName", newDocumentName);
				}
			}

			dataModel.UpdateManuscriptProperties(analysisProperties);
		}

		if (copyCalculationResult && !prunedAnything)
		{
			// Sharing AnalysisTreeRoot and cloning the calculation tree into the target's global
			// state lets the copy show results without recalculating. The loaded task is completed
			// here because this path performs no tree reset.
			dataModel.HasPendingCalculationDirty = HasPendingCalculationDirty;
			dataModel.AnalysisTreeRoot = AnalysisTreeRoot;
			dataModel.m_calculationRoot = m_calculationRoot == null
				? null
				: CloneWithState(m_calculationRoot);
			dataModel.m_isLoadedTask.TrySetResult(true);
			// A new dictionary holding the same result objects, so results added later to either
			// model don't appear in the other.
			dataModel.m_calculationResults = m_calculationResults.ToDictionary(static kv => kv.Key, static kv => kv.Value);
			dataModel.LoadMetadataFromAnnounce(m_calculationResults);
		}
		else
		{
			dataModel.HasPendingCalculationDirty = false;
			// Otherwise the copy builds its own analysis tree, and its calculation tree starts
			// without results.
			dataModel.ResetAnalysisTree();
		}

		// If the source's primary id no longer resolves in the copy, the best chart-capable
		// analysis is chosen, falling back to the first root id captured before pruning.
		if (dataModel.GetAnalysisInformation(m_primaryAnalysisId) == null)
		{
			if (!dataModel.TryFindBestPresentationAnalysisId(out var primaryAnalysisId, out var _))
			{
				primaryAnalysisId = oldPrimary;
			}

			dataModel.m_primaryAnalysisId = primaryAnalysisId;
		}

		var root = dataModel.GetAnalysisProperties(dataModel.GetAnalysisTreeRootOrThrow().AnalysisId);

		// Relative references on the root are resolved for the given context. When the resolver
		// reports a change, the root is stored through the path that also marks the copy dirty.
		if (await dataModel.ResolveRelativeReferences.ResolveRelativeReferences(root, calculationContext, cancellationToken).ConfigureAwait(true))
		{
			dataModel.UpdateAnalysisPropertiesCore(root);
		}

		dataModel.m_embedInHouseSeriesSnapshot = m_embedInHouseSeriesSnapshot;

		// Only when results were copied does the copy take over this model's calculation-dirty
		// state; otherwise it keeps its own.
		if (copyCalculationResult && !prunedAnything)
		{
			dataModel.OnCalculationDirtyChanged(IsCalculationDirty);
		}

		// Rebuilds each calculation node, recursively for all children, with a freshly resolved
		// analysis instance and a result wrapped in the target's global state.
		CalculationTreeNode CloneWithState(CalculationTreeNode c) => new(
			dataModel.m_resolver.Resolve<IAnalysis>(c.Analysis.AnalysisInformation.AnalysisName),
			c.AnalysisId,
			new CalculationResult(c.CalculationResult, dataModel.m_globalCalculationState),
			c.Children.Select(CloneWithState),
			dataModel.m_globalCalculationState);
	}

	/// <summary>
	/// Starts from the version gathered by the last announce and lets the legacy adjustment raise
	/// it record by record, without storing the adjusted records back.
	/// </summary>
	public Version EvaluateRequiredVersion()
	{
		AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot snapshot = GetAnalysisPropertiesTreeSnapshot();

		Version requiredVersion = RequiredVersion;
		foreach (AnalysisProperties analysisProperties in snapshot.Roots
			.SelectRecursive(m => m.Children)
			.Select(m => snapshot.GetAnalysisProperties(m.Value)!))
		{
			m_upgrade.AdjustForLegacy(analysisProperties, ref requiredVersion);
		}

		return requiredVersion;
	}

	public Task<IReadOnlyCollection<string>> GetUsedSeriesNames(CancellationToken cancellationToken)
	{
		return GetUsedEntityNames("TimeSeries", EntitySourceFilter.All, cancellationToken);
	}

	public IReadOnlyCollection<string>? UsedSeriesNames { get; private set; }

	/// <summary>
	/// Collects every entity name of the given type that the root record references, resolved
	/// through ResolveRelativeReferences; the set removes duplicates. It needs a built analysis
	/// tree, otherwise GetAnalysisTreeRootOrThrow throws.
	/// </summary>
	public async Task<IReadOnlyCollection<string>> GetUsedEntityNames(
		[AllowNull]string entityType,
		EntitySourceFilter filter,
		CancellationToken cancellationToken)
	{
		var usedSeries = new HashSet<string>();
		var analysisProperties = GetAnalysisProperties(GetAnalysisTreeRootOrThrow().AnalysisId);
		foreach (string name in await ResolveRelativeReferences.GetAllResolvedEntityNames(analysisProperties, entityType, null, filter, cancellationToken).ConfigureAwait(false))
		{
			usedSeries.Add(name);
		}

		return usedSeries;

	}

	/// <summary>
	/// Returns null when the record has no Analysis name or when the resolver has nothing
	/// registered under that name.
	/// </summary>
	public IAnalysisInformation? GetAnalysisInformation(ManuscriptPropertiesBase analysisProperties)
	{
		string? analysisName = analysisProperties.GetProperty<string>("Analysis", null);
		if (analysisName.IsNullOrEmpty())
		{
			return null;
		}

		m_resolver.TryResolve<IAnalysisInformation>(analysisName, out IAnalysisInformation? information);
		return information;
	}

	/// <summary>
	/// Null when the id has no record in the current property tree.
	/// </summary>
	public IAnalysisInformation? GetAnalysisInformation(Guid analysisId)
	{
		if (!TryGetAnalysisProperties(analysisId, out AnalysisProperties? analysisProperties))
		{
			return null;
		}

		return GetAnalysisInformation(analysisProperties);
	}

	public IReadOnlyCollection<(ParsedFunction Function, bool IsDirectlyUsedInDocument)>? UsedFunctions
	{
		get
		{
			return m_usedFunctions;
		}
	}

	public IReadOnlyList<MyListPropertiesBase>? UsedInHouseLists
	{
		get
		{
			return m_usedInHouseLists;
		}
	}

	/// <summary>
	/// True when the result's analysis resolves and its output capabilities share any flag with
	/// capability. An analysis that doesn't resolve counts as not capable.
	/// </summary>
	private bool HasCapability(ReadOnlyCalculationResult result, AnalysisDataCapabilities capability)
	{
		IAnalysisInformation? info = GetAnalysisInformation(result.AnalysisId);
		if (info == null)
		{
			return false;
		}

		return (info.OutputCapabilities & capability) != 0;
	}

	/// <summary>
	/// Reads the prefix + ChangeSettings container. A missing container gives null and an existing
	/// one gives a list, possibly empty. Entries with an empty PrimaryName are skipped, and a
	/// missing RegionKey is kept as null.
	/// </summary>
	private static List<(string PrimaryName, string RegionKey)>? LoadKeyMetaChange(XElement document, string prefix)
	{
		string containerName = prefix + "ChangeSettings";
		string entryName = prefix + "Change";
		XElement? settings = document.Element(DocumentXmlNamespace + containerName);
		if (settings != null)
		{
			var tuples = new List<(string PrimaryName, string RegionKey)>();
			foreach (XElement change in settings.Elements(DocumentXmlNamespace + entryName))
			{
				var entityName = (string?)change.Element(DocumentXmlNamespace + "PrimaryName");
				var regionKey = (string?)change.Element(DocumentXmlNamespace + "RegionKey");
				if (!entityName.IsNullOrEmpty())
				{
					tuples.Add((entityName, regionKey!));
				}
			}

			return tuples;
		}

		return null;
	}

	/// <summary>
	/// Writes nothing for null or empty input, so an empty list that is saved and loaded again
	/// comes back as null.
	/// </summary>
	private static void StoreKeyMetaChange(XElement document, IReadOnlyList<(string PrimaryName, string RegionKey)>? changes)
	{
		if (changes is not null && changes.Count > 0)
		{
			XElement regionChangeSettings = new XElement(DocumentXmlNamespace + "RegionChangeSettings");
			foreach ((string? primaryName, string? regionKey) in changes)
			{
				XElement change = new XElement(DocumentXmlNamespace + "RegionChange");
				change.Add(new XElement(DocumentXmlNamespace + "PrimaryName", primaryName));
				change.Add(new XElement(DocumentXmlNamespace + "RegionKey", regionKey));
				regionChangeSettings.Add(change);
			}

			document.Add(regionChangeSettings);
		}
	}

	/// <summary>
	/// Temporarily rewrites the live tree through AddExpressionsToTemplate, saves without embedded
	/// series, then restores the snapshot captured beforehand. The restore also recomputes the
	/// dirty flags against the last saved state.
	/// </summary>
	public XElement SaveAsTemplate()
	{
		XElement document = new XElement(DocumentXmlNamespace + "CalculiDocument");
		document.Add(new XAttribute(XNamespace.Xmlns + "doc", DocumentXmlNamespace));

		var current = SettingsTree.GetAnalysisPropertiesTreeSnapshot();

		this.AddExpressionsToTemplate(Array.Empty<string>(), AddOption.ReplaceAll);

		SaveToXml(document, false);

		RestoreAnalysisPropertiesTreeSnapshot(current);

		document.RemoveRedundantNamespaces();
		return document;
	}

	public void SaveToXml(XElement document)
	{
		SaveToXml(document, m_embedInHouseSeriesSnapshot);
	}

	/// <summary>
	/// Writes one Analyses element: the header from a fresh snapshot, the app version, then a
	/// cloned property tree whose root receives the used functions, embedded series and embedded
	/// lists gathered by the last announce. Every record is then adjusted for legacy readers and
	/// has its strings moved into a shared string store before the tree is written. Working on a
	/// clone keeps these save-only changes out of the live tree.
	/// </summary>
	public void SaveToXml(XElement document, bool embedInHouseSeries)
	{
		var analysis = new XElement(DocumentXmlNamespace + "Analyses");
		WriteToXml(analysis, (ManuscriptDataModelSnapshot)GenerateSnapshot(), embedInHouseSeries);

		var applicationInformation = m_resolver.Resolve<IApplicationInformation>();
		analysis.Add(new XElement(DocumentXmlNamespace + "AppVersion", applicationInformation.ClientApplicationVersion.ToString()));

		var analysisPropertiesTree = SettingsTree.Clone();
		var propertiesTreeSnapshot = analysisPropertiesTree.GetAnalysisPropertiesTreeSnapshot();

		// The first root carries the document-wide data; a tree without roots makes First throw.
		var rootId = propertiesTreeSnapshot.Roots.First().Value;
		var root = propertiesTreeSnapshot.GetAnalysisProperties(rootId)!;

		// Null means no announce has filled the metadata since the last change, so any stored
		// value is removed instead of being left stale.
		if (m_usedFunctions is not null)
		{
			SeriesListFunctionProperties functionProperties = new SeriesListFunctionProperties();

			// Sort order follows the order in which functions were gathered: 0, 1, 2 and so on.
			int sortOrder = 0;
			foreach ((var function, bool isDirectlyUsedInDocument) in m_usedFunctions)
			{
				var channelProperties = functionProperties.Channels;
				channelProperties.Add(new SeriesListFunctionChannelProperties()
				{
					ChannelId = Manuscript.CreateChannelId(),
					Name = function.UpperName,
					ParameterCount = function.ParameterCount,
					Description = function.Definition.Description,
					Expression = function.Definition.Expression,
					SourceId = function.SourceId,
					IsDirectlyUsedInDocument = isDirectlyUsedInDocument,
					SortOrder = sortOrder++
				});
			}

			var functionsAnalysis = new AnalysisProperties(Guid.Empty);
			functionsAnalysis.StoreNestedRecord(functionProperties, m_converter, null);
			// An empty store is written as null so that no empty property remains.
			root.StoreProperty("UsedFunctionProperties", functionsAnalysis.ManuscriptPropertyStore.IsEmpty ? null : functionsAnalysis.ManuscriptPropertyStore);
		}
		else
		{
			root.StoreProperty("UsedFunctionProperties", null);
		}

		IReadOnlyCollection<EntityReference>? usedInHouseSeries = m_usedInHouseSeries;

		// Series data is embedded only when requested and when the announce reported in-house
		// series.
		if (embedInHouseSeries && usedInHouseSeries is not null)
		{
			var seriesListEmbeddedSeriesProperties = CreateEmbeddedSeriesProperties(usedInHouseSeries);

			var embeddedSeries = new AnalysisProperties(Guid.Empty);
			embeddedSeries.StoreNestedRecord(seriesListEmbeddedSeriesProperties, m_converter, null);
			root.StoreProperty("EmbeddedSeriesProperties", embeddedSeries.ManuscriptPropertyStore.IsEmpty ? null : embeddedSeries.ManuscriptPropertyStore);
		}
		else
		{
			root.StoreProperty("EmbeddedSeriesProperties", null);
		}

		// Lists are embedded whenever the announce found any, independent of the series embed
		// flag.
		if (m_usedInHouseLists?.Count > 0)
		{
			var listList = new NestedItems<MyListPropertiesBase>();
			listList.Items.AddRange(m_usedInHouseLists);
			var listProperties = new AnalysisProperties(Guid.Empty);
			listProperties.StoreNestedRecord(listList, m_converter, null);
			root.StoreProperty("EmbeddedLists", listProperties.ManuscriptPropertyStore.IsEmpty ? null : listProperties.ManuscriptPropertyStore);
		}
		else
		{
			root.StoreProperty("EmbeddedLists", null);
		}


		analysisPropertiesTree.StoreAnalysisProperties(root);

		var propertyStrings = m_stringStoreFactory();
		propertiesTreeSnapshot = analysisPropertiesTree.GetAnalysisPropertiesTreeSnapshot();
		foreach (var properties in propertiesTreeSnapshot.Roots
			.SelectRecursive(m => m.Children)
			.Select(m => propertiesTreeSnapshot.GetAnalysisProperties(m.Value)!))
		{
			// Passing m_requiredVersion by ref lets the legacy adjustment raise the model's
			// required version, which is written just below.
			bool upgraded = m_upgrade.AdjustForLegacy(properties, ref m_requiredVersion);
			// A record is stored back only when its strings became references or it was adjusted,
			// so unchanged records are not rewritten.
			if (propertyStrings.ConvertPropertiesToReferences(properties) || upgraded)
			{
				analysisPropertiesTree.StoreAnalysisProperties(properties);
			}
		}

		analysis.Add(propertyStrings.CreateStoreElement());

		if (RequiredVersion != null)
		{
			analysis.Add(new XElement(DocumentXmlNamespace + "RequiredVersion", RequiredVersion));
		}

		if (RequiredFeatures != null && RequiredFeatures.Count > 0)
		{
			foreach (string feature in RequiredFeatures)
			{
				analysis.Add(new XElement(DocumentXmlNamespace + "RequiredFeature", feature));
			}
		}

		// The tree is serialised from a fresh snapshot that includes the records stored back
		// above.
		analysisPropertiesTree.GetAnalysisPropertiesTreeSnapshot().SaveToXml(analysis, m_converter);
		document.Add(analysis);
	}

	/// <summary>
	/// Builds one channel per in-house series that has both series data and a context identifier;
	/// other entries are left out. The series is serialised to an XML string, and its macro
	/// arguments are kept with it.
	/// </summary>
	private SeriesListEmbeddedSeriesProperties CreateEmbeddedSeriesProperties(IEnumerable<EntityReference>? usedInHouseSeries)
	{
		var seriesListEmbeddedSeriesProperties = new SeriesListEmbeddedSeriesProperties();
		seriesListEmbeddedSeriesProperties.Channels.AddRange(usedInHouseSeries!.Select(seriesData =>
		{
			if (seriesData.Series == null || seriesData.ContextIdentifier == null)
			{
				return null;
			}

			var embeddedSeries = new SeriesListEmbeddedSeriesChannelProperties()
			{
				ChannelId = Manuscript.CreateChannelId(),
				SourceId = seriesData.SourceId,
				PrimaryName = seriesData.ContextIdentifier.Name,
				Revision = seriesData.ContextIdentifier.Revision,
				SeriesData = m_seriesSerializer.SaveToXml(seriesData.Series, false, false, false, true).ToString()
			};

			embeddedSeries.MacroArguments.Items.AddRange(
				seriesData.MacroArguments.Select(e => new SeriesListEmbeddedMacroArgument(e.SourceId, e.Identifier.Name)));

			return embeddedSeries;
		}).WhereNotNull());
		return seriesListEmbeddedSeriesProperties;
	}

	/// <summary>
	/// A null flag falls back to the model's own embed setting.
	/// </summary>
	public XDocument SaveToXmlDocument(bool? embedInHouseSeries)
	{
		var document = new XElement(DocumentXmlNamespace + "CalculiDocument");
		document.Add(new XAttribute(XNamespace.Xmlns + "doc", DocumentXmlNamespace));

		SaveToXml(document, embedInHouseSeries ?? m_embedInHouseSeriesSnapshot);

		document.RemoveRedundantNamespaces();
		return new XDocument(document);
	}

	/// <summary>
	/// Adds file dependencies for embedded lists that have a source. The document must already have
	/// a root, such as one returned by SaveToXmlDocument.
	/// </summary>
	public void SaveListDependencies(XDocument document)
	{
		if (m_usedInHouseLists?.Count > 0)
		{
			document.Root!.Add(FileDependencies.ToXml(m_usedInHouseLists.Select(l => l.Source).WhereNotNull()));
		}
	}

	public XElement SaveToXmlElement()
	{
		XElement document = new XElement(DocumentXmlNamespace + "CalculiDocument");
		document.Add(new XAttribute(XNamespace.Xmlns + "doc", DocumentXmlNamespace));

		SaveToXml(document);
		return document;
	}

	/// <summary>
	/// Ignored once the model is closed or after a failed calculation has set IsError. A given
	/// cache preference replaces the stored one while null keeps it, and the tree reset marks
	/// calculations dirty so the next start recalculates.
	/// </summary>
	public void RefreshAll(CachePreference? cachePreference)
	{
		if (m_isClosed)
		{
			return;
		}

		if (IsError)
		{
			return;
		}

		m_logger.LogDebug($"RefreshAll: {cachePreference}");

		if (cachePreference.HasValue)
		{
			m_cachePreference = cachePreference.Value;
		}

		ResetAnalysisTree();
	}

	private static IEnumerable<AnalysisTreeNode> EnumerateCalculationTreeNodes(IEnumerable<AnalysisTreeNode>? nodes)
	{
		return nodes?.SelectRecursive(n => n.Children) ?? [];
	}

	/// <summary>
	/// Walks the whole analysis tree and keeps the chart-capable nodes. Every node must already
	/// have a result, so this throws if no calculation has covered the full tree.
	/// </summary>
	public IReadOnlyList<AnalysisTreeNode> GetAllChartTreeNodes()
	{
		List<AnalysisTreeNode> chartNodes = [];
		foreach (AnalysisTreeNode node in EnumerateCalculationTreeNodes(GetAnalysisTreeRootOrThrow().Yield()))
		{
			FullReadOnlyCalculationResult? result = GetCalculationResult(node.AnalysisId);
			if (result == null)
			{
				throw new InvalidOperationException(FormattableString.Invariant($"Calculation result for {node.AnalysisId} not found."));
			}

			if (HasCapability(result, AnalysisDataCapabilities.Chart))
			{
				chartNodes.Add(node);
			}
		}

		return chartNodes;
	}

	/// <summary>
	/// Depth-first search for node by id that returns the node it was found under; null when node
	/// is the starting node itself or isn't in the tree.
	/// </summary>
	private static AnalysisTreeNode? FindCalculationParentNode(AnalysisTreeNode node, AnalysisTreeNode current, AnalysisTreeNode? parent)
	{
		if (node.AnalysisId == current.AnalysisId)
		{
			return parent;
		}

		return current.Children.Select(child => FindCalculationParentNode(node, child, current)).FirstOrDefault(n => n != null);
	}

	public Guid FindFirstCapableAnalysis(AnalysisDataCapabilities capabilities)
	{
		return FindFirstCapableAnalysis(GetAnalysisTreeRootOrThrow(), capabilities);
	}

	public IEnumerable<Guid> FindAllCapableAnalyses(AnalysisDataCapabilities capabilities)
	{
		return FindAllCapableAnalyses(GetAnalysisTreeRootOrThrow(), capabilities);
	}

	/// <summary>
	/// Pre-order search: a capable node wins over its descendants, and among children the first one
	/// with a match wins. Returns Guid.Empty when nothing matches.
	/// </summary>
	private static Guid FindFirstCapableAnalysis(AnalysisTreeNode analysisBranch, AnalysisDataCapabilities capabilities)
	{
		if ((analysisBranch.AnalysisInformation.OutputCapabilities & capabilities) != 0)
		{
			return analysisBranch.AnalysisId;
		}

		return analysisBranch.Children
			.Select(x => FindFirstCapableAnalysis(x, capabilities))
			.FirstOrDefault(x => x != Guid.Empty);
	}

	/// <summary>
	/// Children are collected before the node itself, and Union also drops duplicate ids.
	/// </summary>
	private static IEnumerable<Guid> FindAllCapableAnalyses(AnalysisTreeNode analysisBranch, AnalysisDataCapabilities capabilities)
	{
		IEnumerable<Guid> children = analysisBranch.Children
			.SelectMany(x => FindAllCapableAnalyses(x, capabilities));

		if ((analysisBranch.AnalysisInformation.OutputCapabilities & capabilities) != 0)
		{
			return children.Union(analysisBranch.AnalysisId.Yield());
		}

		return children;
	}

	/// <summary>
	/// Applies parsed data. Template settings are taken only if the file had templates, then ids
	/// and flags, then the property tree. Each record is upgraded from the file's version, given
	/// the template language, and has its string references replaced from the load's string store
	/// before it is stored.
	/// </summary>
	public void LoadFromData(ManuscriptLoadData data)
	{
		var template = data.Template;
		if (template is not null)
		{
			m_templateParameterName = template.Name;
			TemplateParameterDescription = template.Description;
			CanAddMultipleTemplateEntities = template.Multiple;
			m_templates = template.Templates;
		}

		m_primaryAnalysisId = data.PrimaryAnalysis;
		m_presentationAnalysisId = data.PresentationAnalysis;
		RegionChangeSettings = data.RegionChange;
		m_embedInHouseSeriesSnapshot = data.EmbedInHouseSeriesSnapshot;

		var snapshot = data.Snapshot!;
		int version = data.Version;
		var strings = data.StringStore;

		SettingsTree.RestoreAnalysisPropertiesTreeSnapshot(snapshot);

		// Iterates every id under each root of the snapshot taken before any removal, so removing
		// records inside the loop doesn't disturb it.
		foreach (Guid id in snapshot.Roots.SelectMany(root => root.Values))
		{
			var properties = snapshot.GetAnalysisProperties(id)!;
			// Debug analyses, and the record with m_requiredVersionId below, are dropped rather
			// than loaded.
			if (string.Equals(properties.GetProperty<string>("Analysis", m_converter), "Debug", StringComparison.Ordinal))
			{
				SettingsTree.RemoveAnalysis(id);
				continue;
			}

			if (id == m_requiredVersionId)
			{
				SettingsTree.RemoveAnalysis(id);
				continue;
			}

			m_upgrade.Upgrade(version, properties);
			LanguageSetter?.SetLanguage(properties);
			strings.ConvertPropertiesToString(properties);
			SettingsTree.StoreAnalysisProperties(properties);
		}

		ResetAnalysisTree();

		// Recorded after the upgrades, so the freshly loaded state counts as saved and a later
		// restore back to it clears the dirty flag.
		m_lastSavedSnapshot = SettingsTree.GetAnalysisPropertiesTreeSnapshot();
		m_lastSavedEmbedInHouseSeriesSnapshot = m_embedInHouseSeriesSnapshot;
	}

	/// <summary>
	/// Always stamps the current DocumentVersion, not the version the file was loaded with, and
	/// clones the settings tree so the snapshot stays fixed.
	/// </summary>
	public IAutoSaveSnapshot GenerateSnapshot()
	{
		return new ManuscriptDataModelSnapshot()
		{
			Parent = this,
			PrimaryAnalysisId = m_primaryAnalysisId,
			PresentationAnalysisId = m_presentationAnalysisId,
			Version = DocumentVersion,
			EmbedInHouseSeriesSnapshot = m_embedInHouseSeriesSnapshot,
			RegionChangeSettings = RegionChangeSettings,
			Settings = SettingsTree.Clone()
		};
	}

	/// <summary>
	/// Empty ids are omitted and the embed element is written only when true. The loader reads
	/// absent elements as Guid.Empty and false, so both values survive a round trip.
	/// </summary>
	private static void WriteToXml(XElement document, ManuscriptDataModelSnapshot snapshot, bool embedInHouseSeries = false)
	{
		if (snapshot.PrimaryAnalysisId != Guid.Empty)
		{
			document.Add(new XElement(DocumentXmlNamespace + "PrimaryAnalysis", snapshot.PrimaryAnalysisId));
		}

		if (snapshot.PresentationAnalysisId != Guid.Empty)
		{
			document.Add(new XElement(DocumentXmlNamespace + "PresentationAnalysis", snapshot.PresentationAnalysisId));
		}

		document.Add(new XElement(DocumentXmlNamespace + "Version", snapshot.Version));

		StoreKeyMetaChange(document, snapshot.RegionChangeSettings);

		if (snapshot.EmbedInHouseSeriesSnapshot || embedInHouseSeries)
		{
			document.Add(new XElement(DocumentXmlNamespace + "EmbedInHouseSeriesSnapshot", true));
		}
	}

	public AnalysisTreeNode GetAnalysisTreeRootOrThrow()
	{
		return AnalysisTreeRoot ?? throw new InvalidOperationException("No root node or not loaded");
	}

	/// <summary>
	/// Asks the controller to cancel without awaiting it. CalculationCompletedNotification then
	/// leaves the dirty flag as it was.
	/// </summary>
	public void CancelCalculation()
	{
		m_logger.LogDebug("CancelCalculation");
		m_calculationController.CalculateCancelAsync();
	}

	/// <summary>
	/// Searches the built analysis tree, not the property tree, so ids added since the last rebuild
	/// are not found.
	/// </summary>
	public bool Exists(Guid analysisId)
	{
		return EnumerateCalculationTreeNodes(GetAnalysisTreeRootOrThrow().Yield()).Any(n => n.AnalysisId == analysisId);
	}

	public bool IsUsingMissingFunctions { get; private set; }

	public bool UsesEmbeddedSeries { get; private set; }

	public bool UsesEmbeddedLists { get; private set; }

	public bool BarChartHint { get; set; }

	/// <summary>
	/// Changing it raises ManuscriptDataChanged but, unlike PresentationAnalysisId, doesn't mark
	/// the document as unsaved.
	/// </summary>
	public Guid PrimaryAnalysisId
	{
		get
		{
			return m_primaryAnalysisId;
		}

		set
		{
			if (value != m_primaryAnalysisId)
			{
				m_primaryAnalysisId = value;
				OnManuscriptDataChanged();
			}
		}
	}

	/// <summary>
	/// Changing it raises the tree-description event and marks the document as unsaved.
	/// </summary>
	public Guid PresentationAnalysisId
	{
		get
		{
			return m_presentationAnalysisId;
		}

		set
		{
			if (m_presentationAnalysisId != value)
			{
				m_presentationAnalysisId = value;
				OnAnalysisTreeDescriptionChanged();
				IsManuscriptDirty = true;
			}
		}
	}

	/// <summary>
	/// Set when a calculation reports failure; RefreshAll does nothing while it is true.
	/// </summary>
	public bool IsError
	{
		get;
		set;
	}

	public bool TryFindBestPresentationAnalysisId([NotNullWhen(true)]out Guid analysisId, [NotNullWhen(true)] out IAnalysisInformation? analysisInformation)
	{
		return TryFindBestPresentationAnalysisId(AnalysisDataCapabilities.Chart, out analysisId, out analysisInformation);
	}

	/// <summary>
	/// Search order: the presentation analysis, then the primary analysis, then the deepest capable
	/// analysis near the presentation analysis, widening one ancestor at a time, and finally the
	/// deepest capable analysis in the whole tree.
	/// </summary>
	public bool TryFindBestPresentationAnalysisId(AnalysisDataCapabilities capabilities, [NotNullWhen(true)]out Guid analysisId, [NotNullWhen(true)]out IAnalysisInformation? analysisInformation)
	{
		analysisId = PresentationAnalysisId;
		if (analysisId != Guid.Empty)
		{
			analysisInformation = GetAnalysisInformation(analysisId);
			if (analysisInformation != null
				&& (analysisInformation.OutputCapabilities & capabilities) != 0)
			{
				return true;
			}
		}

		// analysisId still holds the presentation id here, so the primary is tried only when it
		// differs from it.
		if (analysisId != PrimaryAnalysisId)
		{
			analysisInformation = GetAnalysisInformation(PrimaryAnalysisId);
			if (analysisInformation != null
				&& (analysisInformation.OutputCapabilities & capabilities) != 0)
			{
				analysisId = PrimaryAnalysisId;
				return true;
			}
		}

		if (AnalysisTreeRoot == null)
		{
			analysisId = Guid.Empty;
			analysisInformation = null;
			return false;
		}

		var tree = SettingsTree.GetAnalysisPropertiesTreeSnapshot();

		Guid last = Guid.Empty;
		// The walk starts at the presentation analysis, and at each ancestor it searches the
		// subtree except the child just searched, held in last. Example: with presentation P under
		// A under root R, it searches P's subtree, then A's without P, then R's without A.
		if (analysisId != Guid.Empty)
		{
			var currentId = analysisId;
			do
			{
				var parentNode = EnumerateCalculationTreeNodes(AnalysisTreeRoot.Yield()).FirstOrDefault(x => x.AnalysisId == currentId);
				if (parentNode == null)
				{
					break;
				}

				var rank = FindLastPresentationAnalysis(capabilities, parentNode, last);
				if (rank is not null)
				{
					analysisId = rank.Node.AnalysisId;
					analysisInformation = rank.Node.AnalysisInformation;
					return true;
				}

				last = currentId;
				// The parent comes from the property tree, while the node lookup uses the built
				// tree; an id missing from the built tree ends the walk.
				var parent = tree.FindParentAnalysisBranch(currentId);
				if (parent == null)
				{
					break;
				}

				currentId = parent.Value;
			}
			while (currentId != Guid.Empty);
		}

		var exact = FindLastPresentationAnalysis(capabilities, AnalysisTreeRoot, Guid.Empty);
		if (exact != null)
		{
			var (node, _) = exact;
			analysisId = node.AnalysisId;
			analysisInformation = node.AnalysisInformation;
			return true;
		}

		analysisId = Guid.Empty;
		analysisInformation = null;
		return false;
	}

	/// <summary>
	/// Rank counts the levels between the match and the branch that returned it, so a higher rank
	/// means a deeper match.
	/// </summary>
	private sealed record NodeRank(AnalysisTreeNode Node, int Rank);

	/// <summary>
	/// Returns the deepest capable descendant, skipping any child whose id is exceptId; a node's
	/// own capability counts only when no descendant matches. Example: capable R over capable A
	/// over capable B gives B, with rank 0 at B, 1 at A and 2 at R. On equal ranks the stable sort
	/// keeps the earlier child.
	/// </summary>
	private static NodeRank? FindLastPresentationAnalysis(AnalysisDataCapabilities capabilities, AnalysisTreeNode analysisBranch, Guid exceptId)
	{
		var last = analysisBranch.Children
			.Where(x => x.AnalysisId != exceptId)
			.Select(x => FindLastPresentationAnalysis(capabilities, x, exceptId))
			.WhereNotNull()
			.OrderByDescending(x => x.Rank)
			.FirstOrDefault();
		if (last is not null)
		{
			return last with { Rank = last.Rank + 1 };
		}

		if ((analysisBranch.AnalysisInformation.OutputCapabilities & capabilities) != 0)
		{
			return new NodeRank(analysisBranch, 0);
		}

		return null;
	}

	/// <summary>
	/// Raises AnalysisPropertiesChanged for the record after the base class has handled it.
	/// </summary>
	public override void UpdateManuscriptProperties(AnalysisProperties manuscriptProperties)
	{
		base.UpdateManuscriptProperties(manuscriptProperties);

		OnUpdateAnalysisProperties(new AnalysisPropertiesChangedEventArgs(manuscriptProperties.Id));
	}

	private void OnUpdateAnalysisProperties(AnalysisPropertiesChangedEventArgs e)
	{
		AnalysisPropertiesChanged?.Invoke(this, e);
	}

	/// <summary>
	/// Any property change made through this path marks both the calculations and the document
	/// dirty.
	/// </summary>
	protected override void UpdateAnalysisPropertiesCore(AnalysisProperties properties)
	{
		base.UpdateAnalysisPropertiesCore(properties);

		NotifyCalculationsDirty();

		IsManuscriptDirty = true;
	}

	/// <summary>
	/// Stores the record and raises AnalysisTreeChanged without rebuilding the analysis tree or
	/// marking calculations dirty.
	/// </summary>
	public void UpdateAnalysisTreeProperties(AnalysisProperties properties)
	{
		SettingsTree.StoreAnalysisProperties(properties);
		OnAnalysisTreeChanged();
		IsManuscriptDirty = true;
	}

	public bool TryGetAnalysisProperties(Guid analysisId, [MaybeNullWhen(false)] out AnalysisProperties analysisProperties)
	{
		return SettingsTree.GetAnalysisPropertiesTreeSnapshot()
			.TryGetAnalysisProperties(analysisId, out analysisProperties);
	}

	/// <summary>
	/// Null when the analysis hasn't been calculated yet or the results were cleared by a full run.
	/// </summary>
	public FullReadOnlyCalculationResult? GetCalculationResult(Guid analysisId)
	{
		m_calculationResults.TryGetValue(analysisId, out FullReadOnlyCalculationResult? result);
		return result;
	}

	protected override void AfterAddAnalysis()
	{
		base.AfterAddAnalysis();

		ResetAnalysisTree();

		IsManuscriptDirty = true;
	}

	protected override void AfterInsertAnalysis(Guid targetId, bool onlyChildren)
	{
		base.AfterInsertAnalysis(targetId, onlyChildren);

		ResetAnalysisTree();

		IsManuscriptDirty = true;
	}

	/// <summary>
	/// The primary id is cleared whenever its record is gone, which also covers the removal of one
	/// of its ancestors; the presentation id is cleared only when it was the removed target itself.
	/// </summary>
	protected override void AfterRemoveAnalysis(Guid targetId, bool onlyChildren)
	{
		base.AfterRemoveAnalysis(targetId, onlyChildren);

		if (m_primaryAnalysisId != Guid.Empty && SettingsTree.GetAnalysisPropertiesTreeSnapshot().GetAnalysisProperties(m_primaryAnalysisId) == null)
		{
			m_primaryAnalysisId = Guid.Empty;
		}

		if (m_presentationAnalysisId == targetId)
		{
			m_presentationAnalysisId = Guid.Empty;
		}

		ResetAnalysisTree();

		IsManuscriptDirty = true;
	}

	public IReadOnlyList<(string PrimaryName, string RegionKey)>? RegionChangeSettings { get; private set; }

	/// <summary>
	/// Always stores the new list, then marks the document dirty only if the content changed,
	/// comparing the lists as multisets. Example: previous [(a,x),(b,y)] and current [(b,y),(a,x)]
	/// have equal counts, and removing each current pair empties previous, so nothing changed. A
	/// null previous or a different count always counts as a change.
	/// </summary>
	public void StoreKeyMetaChangeSettings(IList<(string PrimaryName, string RegionKey)> currentState)
	{
		ArgumentNullExceptionEx.ThrowIfNull(currentState, nameof(currentState));

		List<(string PrimaryName, string RegionKey)>? previous = RegionChangeSettings?.ToList();
		RegionChangeSettings = currentState.AsReadOnlyList();

		// Already dirty, so no comparison is needed.
		if (IsManuscriptDirty)
		{
			return;
		}

		bool needs = previous is null || !(previous.Count == currentState.Count);
		if (!needs)
		{
			foreach (var tuple in currentState)
			{
				previous?.Remove(tuple);
			}

			needs = previous?.Count > 0;
		}

		// Goes through the property setter even when needs is false, so ManuscriptDataChanged
		// still fires.
		IsManuscriptDirty |= needs;
	}

	/// <summary>
	/// The parent is looked up in the analysis tree built before the move, and its id is passed to
	/// AfterInsertAnalysis, which rebuilds the tree. When the moved node has no parent, no rebuild
	/// happens. First throws if targetId isn't in the built tree.
	/// </summary>
	public void MoveAnalysisBranchUp(Guid targetId)
	{
		SettingsTree.MoveAnalysisUp(targetId);

		var root = GetAnalysisTreeRootOrThrow();

		var source = EnumerateCalculationTreeNodes(root.Yield()).First(n => n.AnalysisId == targetId);
		var parent = FindCalculationParentNode(source, root, null);
		if (parent is not null)
		{
			AfterInsertAnalysis(parent.AnalysisId, false);
		}
	}

	public void Move(Guid target, Guid source, bool before)
	{
		SettingsTree.Move(target, source, before);
		ResetAnalysisTree();

		IsManuscriptDirty = true;
	}

	/// <summary>
	/// The duplicate loses every analysis that can't be resolved or that produces upper series
	/// output.
	/// </summary>
	public void DuplicateAnalysisBranch(Guid targetId)
	{
		Guid newId = SettingsTree.DuplicateAnalyses(targetId);

		RemoveAnalysesWithCapabilities(SettingsTree, newId, AnalysisDataCapabilities.UpperSeriesOutput);

		ResetAnalysisTree();

		IsManuscriptDirty = true;
	}

	private void RemoveAnalysesWithCapabilities(
		AnalysisPropertiesTree settingsTree,
		Guid newId,
		AnalysisDataCapabilities capabilities)
	{
		// Iterates the branch ids as they were before any removal.
		var branch = settingsTree.GetAnalysisPropertiesTreeSnapshot().FindAnalysisBranch(newId) ?? throw new InvalidOperationException("branch == null");

		foreach (var id in branch.Values)
		{
			var information = GetAnalysisInformation(id);
			if (information == null
				|| (information.OutputCapabilities & capabilities) != 0)
			{
				settingsTree.RemoveAnalysis(id);
			}
		}
	}

	/// <summary>
	/// Guid.Empty when the target is a root or isn't in the property tree.
	/// </summary>
	public Guid FindParentAnalysisId(Guid targetId)
	{
		return SettingsTree.GetAnalysisPropertiesTreeSnapshot().FindParentAnalysisBranch(targetId)?.Value ?? Guid.Empty;
	}

	public IResolveRelativeReferences ResolveRelativeReferences { get; }

	public AnalysisTreeNode? AnalysisTreeRoot { get; private set; }

	/// <summary>
	/// Rebuilds the analysis tree, notifies listeners, marks calculations stale and flags the
	/// calculation tree for a lazy rebuild at the next start. Completing the loaded task lets
	/// waiting calculations proceed.
	/// </summary>
	private void ResetAnalysisTree()
	{
		BuildAnalysisTree();
		OnAnalysisTreeChanged();
		NotifyCalculationsDirty();
		m_isCalculationTreeDirty = true;
		m_isLoadedTask.TrySetResult(true);
	}

	/// <summary>
	/// Builds the analysis tree based on Manuscript properties.
	/// </summary>
	private void BuildAnalysisTree()
	{
		IEnumerable<AnalysisTreeNode> BuildAnalysisTree(IEnumerable<IMultiTree<Guid>> ids)
		{
			var analysisTree = SettingsTree.GetAnalysisPropertiesTreeSnapshot();
			List<AnalysisTreeNode> nodes = new List<AnalysisTreeNode>();
			foreach (var child in ids)
			{
				var analysisName = analysisTree.GetAnalysisProperties(child.Value)!.GetProperty<string>("Analysis", null);
				try
				{
					nodes.Add(new AnalysisTreeNode(
						child.Value,
						m_resolver.Resolve<IAnalysisInformation>(analysisName),
						[.. BuildAnalysisTree(child.Children)]));
				}
				catch (ResolutionFailedException ex)
				{
					if (analysisName == "MyCalculatedSeries")
					{
						throw new InvalidDataException("An unexpected analysis of type My calculated series was found. Most likely a message/error was sent from Quanovel while the active document was a calculated series document.", ex);
					}
					else
					{
						throw new InvalidDataException(
							string.Format(CultureInfo.CurrentCulture, "{0}: An unknown type of analysis was found: '{1}'. This document is probably created for a newer version of the application.", DocumentName, analysisName),
							ex);
					}
				}
			}

			return nodes;
		}

		AnalysisTreeRoot = BuildAnalysisTree(SettingsTree.GetAnalysisPropertiesTreeSnapshot().Roots).FirstOrDefault();
	}

	/// <summary>
	/// Pairs each analysis node with the earlier calculation node of the same id, if any, so
	/// results of unchanged analyses can be kept.
	/// </summary>
	public IReadOnlyList<CalculationTreeNode> BuildCalculationTree(
		IReadOnlyList<AnalysisTreeNode> roots,
		IReadOnlyCollection<CalculationTreeNode>? calculationNodes = null)
	{
		var tree = new List<CalculationTreeNode>(roots.Count);
		if (calculationNodes != null)
		{
			foreach (var node in roots)
			{
				var calculationNode = calculationNodes.FirstOrDefault(x => x.AnalysisId == node.AnalysisId);
				tree.Add(CreateTreeNode(node, calculationNode));
			}
		}
		else
		{
			foreach (var node in roots)
			{
				tree.Add(CreateTreeNode(node, null));
			}
		}

		return tree;
	}

	/// <summary>
	/// Keeps the old result only when the id matches and the result belongs to this model's global
	/// state; otherwise this node and all its children start without results. The analysis is
	/// resolved fresh in both cases.
	/// </summary>
	private CalculationTreeNode CreateTreeNode(AnalysisTreeNode analysisNode, CalculationTreeNode? calculationNode)
	{
		if (calculationNode != null
			&& calculationNode.AnalysisId == analysisNode.AnalysisId
			&& calculationNode.CalculationResult.GlobalState == m_globalCalculationState)
		{
			return new CalculationTreeNode(
				m_resolver.Resolve<IAnalysis>(analysisNode.AnalysisInformation.AnalysisName),
				analysisNode.AnalysisId,
				calculationNode.CalculationResult,
				BuildCalculationTree(analysisNode.Children, calculationNode.Children),
				m_globalCalculationState);
		}
		else
		{
			return new CalculationTreeNode(
				m_resolver.Resolve<IAnalysis>(analysisNode.AnalysisInformation.AnalysisName),
				analysisNode.AnalysisId,
				BuildCalculationTree(analysisNode.Children),
				m_globalCalculationState);
		}
	}

	/// <summary>
	/// Returns null when there is no Templates element. Otherwise each Template child is loaded,
	/// and the TemplateDefinition/Parameter block with Name, Description and Multiple is required;
	/// a missing element makes ElementOrThrow fail.
	/// </summary>
	private static TemplateData? ReadTemplates(XContainer document)
	{
		XElement? templateDefinition = document.Element(DocumentXmlNamespace + "Templates");

		if (templateDefinition is null)
		{
			return null;
		}

		var analysisTemplates = new List<ManuscriptTemplate>();
		foreach (XElement documentTemplate in templateDefinition.Elements(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Template"))
		{
			ManuscriptTemplate manuscriptTemplate = new ManuscriptTemplate();
			manuscriptTemplate.LoadFromXml(documentTemplate);
			analysisTemplates.Add(manuscriptTemplate);
		}

		var templateDescription = (XElement)document
			.ElementOrThrow(TemplateDefinitionXmlNamespace + "TemplateDefinition")
			.ElementOrThrow(TemplateDefinitionXmlNamespace + "Parameter");

		return new TemplateData(
			analysisTemplates,
			(string)templateDescription.ElementOrThrow(TemplateDefinitionXmlNamespace + "Name"),
			(string)templateDescription.ElementOrThrow(TemplateDefinitionXmlNamespace + "Description"),
			(bool)templateDescription.ElementOrThrow(TemplateDefinitionXmlNamespace + "Multiple"));
	}

	public bool HasTemplate => m_templates != null;

	/// <summary>
	/// The first entity, while the root has no channels, runs the Primary templates. Later entities
	/// run the Secondary templates and are refused unless multiple entities are allowed; Always
	/// templates run in both cases.
	/// </summary>
	public void AddTemplateEntity(string name)
	{
		if (m_templates == null)
		{
			throw new InvalidOperationException("There are no templates defined.");
		}

		bool hasChanenls = AreThereAnyChannels();

		if (!CanAddMultipleTemplateEntities && hasChanenls)
		{
			throw new InvalidOperationException("The templates do not accept more entities.");
		}

		ProcessTemplates(m_templates, hasChanenls ? DocumentTemplateCondition.Secondary : DocumentTemplateCondition.Primary, name);
	}

	/// <summary>
	/// Runs the PrimaryChanged and Always templates for the new name; it doesn't check how many
	/// entities exist.
	/// </summary>
	public void ChangePrimaryTemplateEntity(string name)
	{
		if (m_templates == null)
		{
			throw new InvalidOperationException("There are no templates defined.");
		}

		ProcessTemplates(m_templates, DocumentTemplateCondition.PrimaryChanged, name);
	}

	private void ProcessTemplates(List<ManuscriptTemplate> templates, DocumentTemplateCondition condition, string name)
	{
		foreach (ManuscriptTemplate template in templates)
		{
			if (template.When == DocumentTemplateCondition.Always || template.When == condition)
			{
				ProcessTemplate(template, name);
			}
		}
	}

	/// <summary>
	/// namedIds is shared by all analysis templates within one document template, so a channel
	/// created for one analysis can be referenced by name in a later one. Properties are read from
	/// a snapshot taken once, before the loop.
	/// </summary>
	private void ProcessTemplate(ManuscriptTemplate documentTemplate, string name)
	{
		var namedIds = new Dictionary<string, string>();
		var snapshot = SettingsTree.GetAnalysisPropertiesTreeSnapshot();
		foreach (AnalysisTemplate analysisTemplate in documentTemplate.AnalysisTemplates)
		{
			AnalysisProperties analysisProperties = snapshot.GetAnalysisProperties(analysisTemplate.AnalysisId)!;
			ImmutableSearchTree<string, object> properties = ProcessAnalysisTemplateProperties(
				analysisProperties.ManuscriptPropertyStore,
				analysisTemplate.PropertyTemplates,
				name,
				namedIds);
			SettingsTree.StoreAnalysisProperties(new AnalysisProperties(analysisProperties.Id, properties));
		}

		NotifyCalculationsDirty();
		IsManuscriptDirty = true;
	}

	/// <summary>
	/// Applies the property templates in order to an immutable property tree and returns the new
	/// tree; nested templates recurse into sub-trees. Channel entries are stored under '#ch'
	/// followed by the channel id.
	/// </summary>
	private ImmutableSearchTree<string, object> ProcessAnalysisTemplateProperties(
		ImmutableSearchTree<string, object> properties,
		IEnumerable<IPropertyTemplate> templates,
		string entityName,
		IDictionary<string, string> namedIds)
	{
		foreach (IPropertyTemplate template in templates)
		{
			if (template is PropertiesTemplate propertiesTemplate)
			{
				switch (propertiesTemplate.Action)
				{
					// Named edits the sub-tree stored under the given name, starting from an empty
					// tree if it is absent.
					case PropertiesTemplateAction.Named:
					{
						properties.TryGetValue(propertiesTemplate.Name, out object? value);
						var named = value as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty;
						properties = properties.AddOrReplace(
							propertiesTemplate.Name,
							ProcessAnalysisTemplateProperties(named, propertiesTemplate.PropertyTemplates, entityName, namedIds));
						break;
					}

					// NewChannel creates a channel id and registers it under the template name, so
					// Add throws if that name was already used in this run. Optional aliases map
					// to the raw id and to the '#ch'-prefixed key.
					case PropertiesTemplateAction.NewChannel:
					{
						string channelId = Manuscript.CreateChannelId();
						namedIds.Add(propertiesTemplate.Name, channelId);
						if (!string.IsNullOrEmpty(propertiesTemplate.ChannelIdWithoutPrefix))
						{
							namedIds[propertiesTemplate.ChannelIdWithoutPrefix] = channelId;
						}

						if (!string.IsNullOrEmpty(propertiesTemplate.ChannelIdWithPrefix))
						{
							namedIds[propertiesTemplate.ChannelIdWithPrefix] = "#ch" + channelId;
						}

						// Example: with the counter at 3, the channel gets ChannelOrdinal 3 and
						// the counter becomes 4.
						int ordinal = m_nextChannelOrdinal;
						m_nextChannelOrdinal++;
						var channel = ProcessAnalysisTemplateProperties(ImmutableSearchTree<string, object>.Empty, propertiesTemplate.PropertyTemplates, entityName, namedIds);
						channel = channel.AddOrReplace("ChannelOrdinal", ordinal);
						properties = properties.AddOrReplace("#ch" + channelId, channel);
						break;
					}

					// NamedChannel edits a channel created earlier in this run; an unknown name
					// makes the dictionary lookup throw KeyNotFoundException.
					case PropertiesTemplateAction.NamedChannel:
					{
						string channelId = namedIds[propertiesTemplate.Name];
						properties.TryGetValue("#ch" + channelId, out object? value);
						var channel = value as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty;
						properties = properties.AddOrReplace(
							"#ch" + channelId,
							ProcessAnalysisTemplateProperties(channel, propertiesTemplate.PropertyTemplates, entityName, namedIds));
						break;
					}

					// Replaces the first channel of the only list with one for the entity. Single
					// throws unless there is exactly one list, and an empty list simply gains the
					// channel.
					case PropertiesTemplateAction.ReplaceFirstListChannel:
					{
						AnalysisProperties analysisProperties = properties.AsAnalysisProperties();
						var seriesList = analysisProperties.LoadRecord<SeriesListProperties>(Converter, null);
						var channels = seriesList.Lists.Lists.Single().Channels;
						if (channels.Count != 0)
						{
							channels.RemoveAt(0);
						}

						channels.Add(new ListChannelProperties()
						{
							AnalysisChannelId = Manuscript.CreateChannelId(),
							Expression = Identifier.Quote(entityName),
							Index = 0,
							Key = Guid.NewGuid().ToString()
						});
						analysisProperties.StoreNestedRecord(seriesList, Converter, null);
						properties = analysisProperties.ManuscriptPropertyStore;
						break;
					}

					// Appends a raw channel to the first list, with an Index equal to the number
					// of existing entries that hold an Expression. Example: two channels with
					// expressions give the new channel Index 2.
					case PropertiesTemplateAction.ListChannel:
					{
						properties.TryGetValue("Lists", out object? listsValue);
						var lists = listsValue as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty;
						var list = lists.Values.FirstOrDefault() as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty;

						int index = 0;
						foreach (object item in list.Values)
						{
							if (item is ImmutableSearchTree<string, object> existingChannel && existingChannel.ContainsKey("Expression"))
							{
								index++;
							}
						}

						var channel = ImmutableSearchTree<string, object>.Empty
							.Add("Expression", entityName)
							.Add("Index", index)
							.Add("Key", Guid.NewGuid().ToString("N"));
						string channelKey = "#ch" + Guid.NewGuid().ToString("N");
						list = list.AddOrReplace(channelKey, channel);
						lists = lists.AddOrReplace(lists.Key, list);
						properties = properties.AddOrReplace("Lists", lists);
						break;
					}

					default:
						throw new InvalidOperationException($"Unknown properties template action: {propertiesTemplate.Action}");
				}
			}
			else if (template is ValuePropertyTemplate valueTemplate)
			{
				object value = valueTemplate.Value;
				// '@count' yields the ordinal of the most recently created channel, which is the
				// counter minus one.
				if ("@count".Equals(value))
				{
					value = m_nextChannelOrdinal - 1;
				}
				else if (value is string text && text.Length > 0 && text[0] == '@' && namedIds.TryGetValue(text.Substring(1), out string? namedId))
				{
					value = namedId;
				}

				properties = properties.AddOrReplace(valueTemplate.Name, value);
			}
			else if (template is ParameterPropertyTemplate parameterTemplate)
			{
				// Replaces the quoted placeholder first and the bare placeholder second, each with
				// the quoted entity name, so a placeholder that is already quoted isn't quoted
				// twice. A non-string value removes the property instead.
				string parameter = "@" + m_templateParameterName;
				string quotedName = Identifier.Quote(entityName);
				properties = parameterTemplate.Value is string text
					? properties.AddOrReplace(parameterTemplate.Name, text.Replace("\"" + parameter + "\"", quotedName).Replace(parameter, quotedName))
					: properties.RemoveIfExists(parameterTemplate.Name);
			}
			else if (template is NamedIdPropertyTemplate namedIdTemplate)
			{
				// Looks up a name registered earlier in this run; a missing name throws.
				string namedId = namedIds[(string)namedIdTemplate.Value];
				properties = properties.AddOrReplace(namedIdTemplate.Name, namedId);
			}
			else
			{
				throw new InvalidOperationException($"Unknown property template type: {template.GetType()}");
			}
		}

		return properties;
	}

	/// <summary>
	/// Needs a built analysis tree; checks only the root record's channels.
	/// </summary>
	private bool AreThereAnyChannels()
	{
		return GetAnalysisPropertiesTreeSnapshot()
			.GetAnalysisProperties(GetAnalysisTreeRootOrThrow().AnalysisId)!
			.Channels
			.Any();
	}

	public string? TemplateParameterDescription { get; private set; }
	public bool CanAddMultipleTemplateEntities { get; private set; }

	/// <summary>
	/// The name is copied into the global calculation state when a calculation starts, so a change
	/// marks calculations dirty but not the document.
	/// </summary>
	public string? DocumentName
	{
		get { return this.m_documentName; }
		set
		{
			if (this.m_documentName != value)
			{
				this.m_documentName = value;
				this.NotifyCalculationsDirty();
			}
		}
	}

	/// <summary>
	/// The embed choice is saved with the document, so changing it marks the document as unsaved.
	/// </summary>
	public bool EmbedInHouseSeriesSnapshot
	{
		get { return this.m_embedInHouseSeriesSnapshot; }
		set
		{
			if (this.m_embedInHouseSeriesSnapshot != value)
			{
				this.m_embedInHouseSeriesSnapshot = value;
				this.IsManuscriptDirty = true;
			}
		}
	}

	/// <summary>
	/// Starts true, so a new model needs a first calculation.
	/// </summary>
	public bool IsCalculationDirty { get; private set; } = true;

	/// <summary>
	/// Set when something turned stale while a calculation was running; on completion it becomes
	/// the new IsCalculationDirty.
	/// </summary>
	public bool HasPendingCalculationDirty { get; private set; }

	public bool IsCalculating => m_calculationController.CalculateIsBusy;

	/// <summary>
	/// Returns early when the snapshot is already the current one. When the restore reports true
	/// the analysis tree is rebuilt, otherwise only the description event fires. The primary id is
	/// cleared if its record is gone or has no Analysis name.
	/// </summary>
	public void RestoreAnalysisPropertiesTreeSnapshot(AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot snapshot)
	{
		if (snapshot == SettingsTree.GetAnalysisPropertiesTreeSnapshot())
		{
			return;
		}

		if (SettingsTree.RestoreAnalysisPropertiesTreeSnapshot(snapshot))
		{
			ResetAnalysisTree();
		}
		else
		{
			OnAnalysisTreeDescriptionChanged();
		}
		if (m_primaryAnalysisId != Guid.Empty)
		{
			if (!TryGetAnalysisProperties(m_primaryAnalysisId, out AnalysisProperties? ap) || string.IsNullOrEmpty(ap.GetProperty<string>("Analysis")))
			{
				m_primaryAnalysisId = Guid.Empty;
			}
		}

		NotifyCalculationsDirty();

		// Dirty exactly when the state differs from the last saved baseline, so restoring back to
		// that state clears the flag.
		IsManuscriptDirty = !Equals(m_lastSavedSnapshot, snapshot)
				|| m_lastSavedEmbedInHouseSeriesSnapshot != m_embedInHouseSeriesSnapshot;
	}

	/// <summary>
	/// Clears the announce metadata, then either marks calculations dirty or, while one is running,
	/// records a pending dirty that is applied when it completes. Does nothing while dirty marking
	/// is blocked.
	/// </summary>
	public void NotifyCalculationsDirty()
	{
		if (IsCalculationDirtyBlocked)
		{
			m_logger.LogDebug("NotifyCalculationsDirty blocked");
			return;
		}

		m_logger.LogDebug("NotifyCalculationsDirty");

		ClearMetadata();

		if (m_calculationController.CalculateIsBusy)
		{
			OnPendingCalculationDirtyChanged(true);
		}
		else
		{
			OnCalculationDirtyChanged(true);
		}
	}

	/// <summary>
	/// Also resets the once-per-cycle guard, so the next announce reloads the metadata.
	/// </summary>
	private void ClearMetadata()
	{
		m_hasLoadedMetadataFromAnnounce = false;
		UnsuppressedDiscontinuedSeries = null;
		m_usedFunctions = null;
		m_usedInHouseSeries = null;
		m_usedInHouseLists = null;
		RequiredVersion = null;
		RequiredFeatures = null;
	}

	private void OnCalculationsStarted()
	{
		CalculationStarted?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// While blocked, only a change to clean goes through, and the event fires only on an actual
	/// change.
	/// </summary>
	private void OnCalculationDirtyChanged(bool isDirty)
	{
		m_logger.LogDebug($"OnCalculationDirtyChanged NewValue: {isDirty}, OldValue: {IsCalculationDirty}, Blocked: {IsCalculationDirtyBlocked}");

		if(isDirty && IsCalculationDirtyBlocked)
		{
			return;
		}

		if (IsCalculationDirty != isDirty)
		{
			IsCalculationDirty = isDirty;
			CalculationDirtyChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	private void OnPendingCalculationDirtyChanged(bool isPendingCalculationDirty)
	{
		m_logger.LogDebug($"OnPendingCalculationDirtyChanged NewValue: {isPendingCalculationDirty}, OldValue: {HasPendingCalculationDirty}");
		if (isPendingCalculationDirty != HasPendingCalculationDirty)
		{
			HasPendingCalculationDirty = isPendingCalculationDirty;
			PendingCalculationDirtyChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	public event EventHandler<EventArgs>? CalculationStarted;

	public event EventHandler<AsyncCompletedEventArgs>? CalculationsCompleted;

	public event EventHandler<CalculateProgressChangedEventArgs>? CalculationsProgressChanged;

	public event EventHandler<PartialCalculationResult>? NodeCalculated;

	private void OnAnalysisTreeChanged()
	{
		AnalysisTreeChanged?.Invoke(this, EventArgs.Empty);
	}

	private void OnAnalysisTreeDescriptionChanged()
	{
		AnalysisTreeDescriptionChanged?.Invoke(this, EventArgs.Empty);
	}

	public event EventHandler<EventArgs>? IsManuscriptDirtyChanged;
	public event EventHandler<EventArgs>? CalculationDirtyChanged;
	public event EventHandler<EventArgs>? PendingCalculationDirtyChanged;
	public event EventHandler<EventArgs>? AnalysisTreeChanged;
	public event EventHandler<EventArgs>? AnalysisTreeDescriptionChanged;
	public event EventHandler<AnalysisPropertiesChangedEventArgs>? AnalysisPropertiesChanged;
	public event EventHandler<EventArgs>? ManuscriptDataChanged;

	/// <summary>
	/// Clearing the flag, for example after a save, records the current tree and embed setting as
	/// the new saved baseline. ManuscriptDataChanged fires on every set, even when the value
	/// doesn't change.
	/// </summary>
	public bool IsManuscriptDirty
	{
		get => m_isManuscriptDirty;
		set
		{
			if (m_isManuscriptDirty != value)
			{
				m_isManuscriptDirty = value;

				if (value == false)
				{
					m_lastSavedSnapshot = SettingsTree.GetAnalysisPropertiesTreeSnapshot();
					m_lastSavedEmbedInHouseSeriesSnapshot = m_embedInHouseSeriesSnapshot;
				}

				OnIsManuscriptDirtyChanged(EventArgs.Empty);
			}

			OnManuscriptDataChanged();
		}
	}

	private void OnIsManuscriptDirtyChanged(EventArgs e)
	{
		IsManuscriptDirtyChanged?.Invoke(this, e);
	}

	private void OnManuscriptDataChanged()
	{
		ManuscriptDataChanged?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// A run that wasn't cancelled becomes clean unless edits arrived while it ran; a cancelled run
	/// leaves the dirty flag alone. The pending flag is cleared in both cases.
	/// </summary>
	private void CalculationCompletedNotification(object? sender, CalculationCompletedState e)
	{
		if (m_isClosed)
		{
			return;
		}

		if (!e.Cancelled)
		{
			OnCalculationDirtyChanged(HasPendingCalculationDirty);
		}

		OnPendingCalculationDirtyChanged(false);

		CalculationsCompleted?.Invoke(this, e);
	}

	private void CalculateProgressChangedNotification(object? sender, CalculateProgressChangedEventArgs e)
	{
		if (m_isClosed)
		{
			return;
		}

		// Metadata is loaded only when all nodes are announced and no edit arrived during the run.
		// Waiting announce callers are released at the same point.
		if (e.AllAnnounced && !HasPendingCalculationDirty)
		{
			LoadMetadataFromAnnounce(m_calculationResults);
			m_announceCompletionSource?.TrySetResult(true);
			m_announceCompletionSource = null;
		}

		CalculationsProgressChanged?.Invoke(this, e);
	}

	/// <summary>
	/// Stores each result as it arrives, replacing any earlier result for the same id.
	/// </summary>
	private void NodeCalculatedNotification(object? sender, PartialCalculationResult e)
	{
		if (m_isClosed)
		{
			return;
		}

		m_calculationResults[e.Result.AnalysisId] = e.Result;
		NodeCalculated?.Invoke(this, e);
	}

	private bool m_hasLoadedMetadataFromAnnounce = false;
	/// <summary>
	/// Runs at most once between two dirty notifications. The root result is required;
	/// document-level facts come from it, while functions, features, discontinued series and the
	/// required version are gathered across all results.
	/// </summary>
	private void LoadMetadataFromAnnounce(IReadOnlyDictionary<Guid, FullReadOnlyCalculationResult> results)
	{
		if (m_hasLoadedMetadataFromAnnounce)
		{
			return;
		}

		var rootNode = GetAnalysisTreeRootOrThrow();
		var rootResult = results.GetValueOrDefault(rootNode.AnalysisId)
					  ?? throw new InvalidOperationException("Root calculation result not found");

		// Set only after the root check, so a call that fails for a missing root result can be
		// retried later.
		m_hasLoadedMetadataFromAnnounce = true;

		UnsuppressedDiscontinuedSeries = GetUnsuppressedDiscontinuedEntities(out bool hasAnyDiscontinued, results);
		HasDiscontinuedSeries = hasAnyDiscontinued;
		IsUsingMissingFunctions = IsAnyUsingMissingFunctions(results);
		m_usedFunctions = GetUsedFunctions(results);
		UsesEmbeddedSeries = rootResult.UsesEmbeddedSeries;
		UsesEmbeddedLists = rootResult.UsedEmbeddedLists?.Count > 0;
		m_usedInHouseSeries = rootResult.UsedInHouseSeries?.ToList();
		// Lists that share a source are kept only once.
		m_usedInHouseLists = rootResult.UsedInHouseLists?.DistinctBy(l => l.Source).ToList();

		UsedSeriesNames = rootResult.UsedSeries;
		IsMacroDocument = EnumerateCalculationTreeNodes(rootNode.Yield())
			.Any(n => n.AnalysisInformation.AnalysisName == "MacroOutputAnalysis");

		HashSet<string> requiredFeatures = new HashSet<string>();
		foreach (var result in results.Values.Cast<FullReadOnlyCalculationResult>())
		{
			requiredFeatures.AddRange(result.RequiredFeatures);
		}

		RequiredFeatures = requiredFeatures;

		HasRevisionWarning = rootResult.HasRevisionWarning;

		// Takes the highest required version across all results and stays null when there are
		// none. Example: results requiring 2.1 and 3.0 give 3.0.
		Version? requiredVersion = null;
		foreach (var result in results.Values.Cast<FullReadOnlyCalculationResult>())
		{
			if (requiredVersion == null)
			{
				requiredVersion = result.RequiredVersion;
			}
			else if (requiredVersion < result.RequiredVersion)
			{
				requiredVersion = result.RequiredVersion;
			}
		}

		RequiredVersion = requiredVersion;
	}

	/// <summary>
	/// Only series-output analyses contribute, and only functions whose names start with '.'. Each
	/// function is listed once, and its direct-use flag ends up true if any analysis uses it
	/// directly. Throws when a result's analysis can't be resolved.
	/// </summary>
	private List<(ParsedFunction Function, bool IsDirectlyUsedInDocument)> GetUsedFunctions(IReadOnlyDictionary<Guid, FullReadOnlyCalculationResult> results)
	{
		var list = new List<(ParsedFunction Function, bool IsDirectlyUsedInDocument)>();

		foreach (var item in results.Values)
		{
			IAnalysisInformation information = GetAnalysisInformation(item.AnalysisId)
				?? throw new InvalidOperationException("Could not find analysis information");
			if ((information.OutputCapabilities & AnalysisDataCapabilities.SeriesOutput) != 0)
			{
				foreach ((ParsedFunction function, bool directlyUsed) in item.UsedFunctions.Where(f => f.Item1.Name.StartsWith('.')))
				{
					int existing = list.FindIndex(p => Equals(p.Function, function));
					if (existing < 0)
					{
						list.Add((function, directlyUsed));
					}
					else if (directlyUsed)
					{
						list[existing] = (function, true);
					}
				}
			}
		}

		return list;
	}

	private bool IsAnyUsingMissingFunctions(IReadOnlyDictionary<Guid, FullReadOnlyCalculationResult> results)
	{
		return results.Values.Any(r => r.IsUsingMissingFunctions);
	}

	public bool UsesDiscontinuedSeries => UnsuppressedDiscontinuedSeries?.Any() ?? false;

	public bool HasRevisionWarning { get; private set; }

	///// <summary>
	///// A list of names of discontinued series which are not suppressed by the current expression.
	///// </summary>
	public IEnumerable<string>? UnsuppressedDiscontinuedSeries { get; private set; }

	public bool HasDiscontinuedSeries { get; private set; }

	public bool IsMacroDocument { get; private set; }

	/// <summary>
	/// Each entity-capable result contributes its discontinued names minus those it suppresses, and
	/// Except also drops duplicates within that result. hasAnyDiscontinued turns true once any
	/// result lists a discontinued series, suppressed or not.
	/// </summary>
	private IEnumerable<string> GetUnsuppressedDiscontinuedEntities(out bool hasAnyDiscontinued, IReadOnlyDictionary<Guid, FullReadOnlyCalculationResult> results)
	{
		hasAnyDiscontinued = false;
		var unsuppressed = new List<string>();

		foreach (var item in results.Values)
		{
			if (HasCapability(item, AnalysisDataCapabilities.Entities))
			{
				IReadOnlyCollection<(string Name, string Region)> discontinuedSeries = item.DiscontinuedSeries;

				if (!hasAnyDiscontinued)
				{
					hasAnyDiscontinued = discontinuedSeries.Count != 0;
				}

				unsuppressed
					.AddRange(discontinuedSeries.Select(d => d.Name)
					.Except(item.SuppressedDiscontinuedSeries));
			}
		}

		return unsuppressed;
	}

	/// <summary>
	/// Backed by m_requiredVersion so that SaveToXml can pass the field by ref.
	/// </summary>
	private Version? RequiredVersion
	{
		get
		{
			return m_requiredVersion;
		}
		set
		{
			m_requiredVersion = value;
		}
	}

	private HashSet<string> RequiredFeatures
	{
		get;
		set;
	} = null!;

	/// <summary>
	/// The running wrapped calculation, or null. A request that it already covers gets this task
	/// back.
	/// </summary>
	private Task m_currentCalculation = null!;
	/// <summary>
	/// Context of the last started calculation. It is kept after the run ends and used by
	/// NeedsRecalculation and by the cache check at the next start.
	/// </summary>
	private ActiveCalculationInfo? m_currentCalculationInfo;

	public Task GetCurrentCalculation()
	{
		return m_currentCalculation ?? Task.CompletedTask;
	}

	public Task CalculateAsync(CalculationContext? calculationContext, CancellationToken cancellationToken)
	{
		return CalculateTask(calculationContext, cancellationToken);
	}

	public Task AnnounceAsync(CalculationContext? calculationContext, CancellationToken cancellationToken)
	{
		// Runs the announce on the foreground thread, invoking directly when already there.
		return m_foreground.InvokeIfNeeded(() => AnnounceTask(calculationContext, cancellationToken));
	}

	/// <summary>
	/// Starts calculations on the foreground until the result is no longer dirty: the first start
	/// always runs and at most five more follow while edits keep it dirty, six in total.
	/// Cancellation is checked before each start, and a cancelled token cancels the controller
	/// while a start is awaited.
	/// </summary>
	private async Task CalculateTask(CalculationContext? calculationContext, CancellationToken cancellationToken)
	{
		await m_foreground.TaskScheduler;

		cancellationToken.ThrowIfCancellationRequested();

		if (m_isClosed)
		{
			return;
		}

		int count = 0;
		while (((count <= 5) && IsCalculationDirty) || count == 0)
		{
			count++;

			cancellationToken.ThrowIfCancellationRequested();

			if (m_isClosed)
			{
				return;
			}

			using CancellationTokenRegistration _ = cancellationToken.Register(CancelCalculation);

			await StartCalculation(calculationContext).ConfigureAwait(true);
		}
	}

	/// <summary>
	/// Callers share one completion source, released by progress once everything is announced or
	/// when the calculation ends, so the returned task doesn't carry calculation errors, which are
	/// logged. The cancellation registration is disposed when the shared task completes.
	/// </summary>
	private Task AnnounceTask(CalculationContext? calculationContext, CancellationToken cancellationToken)
	{
		TaskUtilities.VerifyAccess();

		if (m_isClosed)
		{
			return Task.CompletedTask;
		}

		CancellationTokenRegistration registration = cancellationToken.Register(CancelCalculation);

		m_announceCompletionSource ??= new TaskCompletionSource<bool>();
		Task announceTask = m_announceCompletionSource.Task;
		announceTask.ContinueWith(_ => registration.Dispose(), TaskScheduler.Default);
		StartCalculation(calculationContext).IgnoreExceptions(m_logger);
		return announceTask;
	}

	public CachePreference? CachePreference
	{
		get
		{
			return m_cachePreference;
		}

		set
		{
			m_cachePreference = value;
		}
	}

	public IConverter Converter => m_converter;

	/// <summary>
	/// Must run on the foreground; waits for the first tree build before going further.
	/// </summary>
	private async Task StartCalculation(CalculationContext? calculationContext)
	{
		TaskUtilities.VerifyAccess();

		if (!m_isLoadedTask.Task.IsCompleted)
		{
			// When a load is in progress we have to wait to so that we don't block macro loaded
			await m_isLoadedTask.Task.ConfigureAwait(true);
		}

		await InternalStartCalculation(calculationContext).ConfigureAwait(true);
	}

	/// <summary>
	/// Joins the running calculation when it already covers the request and wasn't cancelled;
	/// otherwise it waits for that run to finish and starts again. With no tracked task and the
	/// controller idle, it rebuilds the calculation tree if needed, clears results for full runs
	/// and starts the controller.
	/// </summary>
	private Task InternalStartCalculation(CalculationContext? calculationContext)
	{
		TaskUtilities.VerifyAccess();

		m_logger.LogDebug($"StartCalculation CalculateIsBusy={m_calculationController.CalculateIsBusy}, IsCalculationDirty={IsCalculationDirty}");

		if (calculationContext?.TargetAnalysis is Guid targetAnalysis)
		{
			// A target that isn't in the built tree yields a completed task and no calculation.
			if (!Exists(targetAnalysis))
			{
				m_logger.LogWarning($"StartCalculation with unknown analysis id: {targetAnalysis}");

				return Task.CompletedTask;
			}
		}

		if (m_currentCalculation != null)
		{
			if (!NeedsRecalculation(calculationContext) && !m_calculationController.IsCancelled)
			{
				m_logger.LogDebug("StartCalculation Returning existing task");
				return m_currentCalculation;
			}
			else
			{
				return RestartAfterCurrentCalculation();
			}
		}

		if (!m_calculationController.CalculateIsBusy)
		{
			m_globalCalculationState.DocumentName = DocumentName;

			OnCalculationsStarted();

			if (m_isCalculationTreeDirty)
			{
				// Old results are reused when no cache preference is stored, or when its cutoff is
				// no later than the one the last calculation ran with. If either cutoff is missing
				// or no calculation was recorded, the lifted comparison is false and the tree
				// starts without results.
				if (m_cachePreference is not CachePreference cache
					|| cache.Cutoff <= m_currentCalculationInfo?.CachePreference?.Cutoff)
				{
					m_calculationRoot = CreateTreeNode(GetAnalysisTreeRootOrThrow(), m_calculationRoot);
				}
				else
				{
					m_calculationRoot = CreateTreeNode(GetAnalysisTreeRootOrThrow(), null);
				}

				m_isCalculationTreeDirty = false;
			}

			// Results are kept when only the target is calculated, so results for other analyses
			// stay available.
			if (!calculationContext?.OnlyToTarget ?? true)
			{
				m_calculationResults.Clear();
			}

			var calculateTask = m_calculationController.CalculateAsync(SettingsTree.GetAnalysisPropertiesTreeSnapshot(), m_calculationRoot!, calculationContext);

			m_currentCalculation = CalculateWrapTask(calculateTask);
			m_currentCalculationInfo = calculationContext is null
				? (ActiveCalculationInfo?)null
				: new ActiveCalculationInfo(
					calculationContext.CachePreference,
					calculationContext.OnlyToTarget,
					calculationContext.OnlyAnnounce,
					calculationContext.TargetAnalysis);

			return m_currentCalculation;

			// A false result marks the model as being in error and clears the dirty flag, so
			// CalculateTask doesn't loop again. The finally block releases waiting announce
			// callers and clears the current task, even when an exception is thrown.
			async Task CalculateWrapTask(Task<bool> calcTask)
			{
				try
				{
					bool result = await Task
						.Run(() => calcTask)
						.ConfigureAwait(true);
					if (!result)
					{
						IsError = true;
						OnCalculationDirtyChanged(false);
					}
				}
				finally
				{
					m_announceCompletionSource?.TrySetResult(true);
					m_announceCompletionSource = null;

					m_currentCalculation = null!;
				}
			}
		}

		// Reached when the controller is busy with a run this model doesn't track; no new run is
		// started.
		m_logger.LogDebug("StartCalculation finished");
		return Task.CompletedTask;

		// Waits for the running calculation, ignoring its errors, then runs the whole decision
		// again for the same context.
		async Task RestartAfterCurrentCalculation()
		{
			TaskUtilities.VerifyAccess();

			await m_currentCalculation.IgnoreExceptions().ConfigureAwait(true);
			await InternalStartCalculation(calculationContext).ConfigureAwait(true);
		}
	}

	/// <summary>
	/// Remembers the parts of a calculation context that NeedsRecalculation compares against.
	/// </summary>
	private readonly record struct ActiveCalculationInfo(
		CachePreference? CachePreference,
		bool OnlyToTarget,
		bool OnlyAnnounce,
		Guid? TargetAnalysis);

	/// <summary>
	/// Decides whether a running calculation serves a new request. A fresher cache demand always
	/// needs a new run: AvoidCache, a cutoff where the active run has none, or a later cutoff.
	/// Beyond that, a full run serves everything, while a partial run needs a restart for a full
	/// request or for a calculation after an announce-only run.
	/// </summary>
	public bool NeedsRecalculation(CalculationContext? calculationContext)
	{
		TaskUtilities.VerifyAccess();

		// A missing preference on either side counts as DownloadIfExpired.
		var active = m_currentCalculationInfo?.CachePreference ?? ZallaRen.Communication.CachePreference.DownloadIfExpired;
		var requested = calculationContext?.CachePreference ?? ZallaRen.Communication.CachePreference.DownloadIfExpired;

		if (requested == ZallaRen.Communication.CachePreference.AvoidCache || active.Cutoff is null && requested.Cutoff != null || active.Cutoff < requested.Cutoff)
		{
			m_logger.LogDebug($"NeedsRecalculation true; CachePrefernce {active} - {requested}");
			return true;
		}

		// Also taken when no calculation has been recorded, which then returns false.
		if (m_currentCalculationInfo?.OnlyToTarget != true && m_currentCalculationInfo?.OnlyAnnounce != true)
		{
			m_logger.LogDebug("NeedsRecalculation false; current calculation calculates all");
			return false;
		}

		if (calculationContext is null)
		{
			return true;
		}

		var current = m_currentCalculationInfo.Value;

		if (current.OnlyAnnounce && !calculationContext.OnlyAnnounce)
		{
			return true;
		}

		// A running calculation without a target serves any request; a targeted one serves only a
		// requested target whose node reports IsParentOfOrSame for the running target.
		if (current.TargetAnalysis is not Guid source || (calculationContext.TargetAnalysis is { } target && IsParentOf(source, target)))
		{
			m_logger.LogDebug($"NeedsRecalculation false; current calculation {(current.OnlyAnnounce ? "announces" : "calculates")} target");
			return false;
		}

		m_logger.LogDebug($"NeedsRecalculation true; current calculation analysis {current.TargetAnalysis} and requested analysis {calculationContext.TargetAnalysis}");
		return true;
	}

	/// <summary>
	/// Finds the target's node in the built analysis tree and returns false when it isn't there.
	/// </summary>
	private bool IsParentOf(Guid source, Guid target)
	{
		var node = EnumerateCalculationTreeNodes(GetAnalysisTreeRootOrThrow().Yield()).FirstOrDefault(n => n.AnalysisId == target);
		return node?.IsParentOfOrSame(source) ?? false;
	}
}
