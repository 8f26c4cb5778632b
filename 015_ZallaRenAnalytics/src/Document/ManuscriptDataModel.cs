/*
 * Keeps a manuscript document's analysis settings tree and coordinates its calculation, dirty
 * tracking, templates and XML persistence. Loading is split in two: ManuscriptLoadData parses the
 * document XML into plain values, and LoadFromData applies them, upgrading each analysis and
 * rebuilding the AnalysisTreeNode tree through ResetAnalysisTree. Calculation requests from
 * CalculateAsync and AnnounceAsync are grouped into CalculationWave objects. One current wave runs
 * on the CalculationController; later requests either ride on it or merge into a single pending
 * wave that starts when it ends. Controller events fill m_calculationResults, and once all
 * analyses have announced, metadata such as used functions, embedded series and required version
 * is derived from those results and later written by SaveToXml alongside a cloned settings tree.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Linq;

using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using static ZallaRen.AnalyticsProperties.Manuscript;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.Common;
using ZallaRen.Common.Collections;

namespace ZallaRen.Analytics.Document;

public sealed class ManuscriptDataModel: DataModel
{
    /// <summary>
    /// Parses a saved document into plain values without touching any data model. LoadFromXml must
    /// run before Validate or before LoadFromData reads the properties. Writing is not supported;
    /// documents are written by the enclosing model's SaveToXml.
    /// </summary>
    public class ManuscriptLoadData : IXmlLoadSave
    {
        private readonly IApplicationInformation m_applicationInformation;
        private readonly ZallaRen.AccountSettings.IAccountRoleSource m_accountRoleSource;
        /// <summary>
        /// The string store passed in is filled from the document in LoadFromXml, and LoadFromData
        /// later uses the same instance to turn references back into strings.
        /// </summary>
        public ManuscriptLoadData(IApplicationInformation applicationInformation, ZallaRen.AccountSettings.IAccountRoleSource accountRoleSource, IDocumentStringStore documentStringStore)
        {
            this.m_applicationInformation = applicationInformation;
            this.m_accountRoleSource = accountRoleSource;
            StringStore = documentStringStore;
        }

        public TemplateData? Template { get; private set; }

        public Guid PrimaryAnalysis { get; private set; }

        public Guid PresentationAnalysis { get; private set; }

        /// <summary>
        /// Null when the document has no RegionChangeSettings element; an empty list when the
        /// element exists but holds no usable entries.
        /// </summary>
        public List<(string PrimaryName, string RegionKey)>? RegionChange { get; private set; }

        public bool EmbedInHouseSeriesSnapshot { get; private set; }

        public AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot Snapshot { get; private set; }

        /// <summary>
        /// The document version read from the file, or 0 when absent; LoadFromData hands it to the
        /// upgrade step for every analysis.
        /// </summary>
        public int Version { get; private set; }

        public IDocumentStringStore StringStore { get; }

        /// <summary>
        /// Assigned only by LoadFromXml, so Validate relies on a load having run first.
        /// </summary>
        public List<string> RequiredFeatures { get; private set; } = null!;

        public Version? RequiredVersion { get; private set; }

        /// <summary>
        /// Throws UserErrorException for the first required feature the account role source denies,
        /// then for a required version above the client version. Development builds skip the
        /// version check. When no RequiredVersion was read, comparing against null yields false, so
        /// only the features are checked.
        /// </summary>
        public async Task Validate() {
            foreach (string feature in RequiredFeatures) {
                if (!m_accountRoleSource.HasAccess(feature)) {
                    throw new UserErrorException(FormattableString.Invariant($"Document uses features not available to your Quanovel license ({feature})."));
                }
            }
            if (!m_applicationInformation.IsDevelopmentBuild && m_applicationInformation.ClientApplicationVersion < RequiredVersion)
            {
                throw new UserErrorException(FormattableString.Invariant($"Document uses features that require Quanovel {RequiredVersion.Description()} to open."));
            }
        }

        public virtual void LoadFromXml(XElement document) {
            // Accepts either a wrapper whose child is the CalculiDocument element or that element
            // itself; Element only searches children, so the fallback keeps the passed element.
            document = document.Element(DocumentXmlNamespace + "CalculiDocument") ?? document;
            // Templates are read from the document level, outside Analyses, and ReadTemplates
            // yields null when the document defines none.
            var templateData = ReadTemplates(document);
            // The Analyses element is required; every later value is read from it.
            XElement analysesRoot = document.ElementOrThrow(DocumentXmlNamespace + "Analyses");
            // A missing or unparsable RequiredVersion leaves the property unchanged, which is null
            // on a fresh instance.
            if (System.Version.TryParse((string?)analysesRoot.Element(DocumentXmlNamespace + "RequiredVersion"), out Version? requiredVersion)) {
                RequiredVersion = requiredVersion;
            }
            // One entry per RequiredFeature element in document order; duplicates are kept and
            // each one is checked by Validate.
            RequiredFeatures = analysesRoot.Elements(DocumentXmlNamespace + "RequiredFeature").Select((e) => (string)e).ToList();
            // The store is filled before the snapshot is built, so references in the analysis
            // properties can be converted back to strings during LoadFromData.
            StringStore.PopulateStoreFromDocument(analysesRoot);

            Template = templateData;
            // Missing PrimaryAnalysis or PresentationAnalysis elements map to Guid.Empty, which is
            // also what WriteToXml omits on save.
            PrimaryAnalysis = (Guid?)analysesRoot.Element(DocumentXmlNamespace + "PrimaryAnalysis") ?? Guid.Empty;
            PresentationAnalysis = (Guid?)analysesRoot.Element(DocumentXmlNamespace + "PresentationAnalysis") ?? Guid.Empty;

            // The "Region" prefix makes LoadKeyMetaChange look for RegionChangeSettings and
            // RegionChange, the names StoreKeyMetaChange writes.
            RegionChange = LoadKeyMetaChange(analysesRoot, "Region");
            // A missing element casts to null, and null == true is false, so the flag defaults to
            // off.
            EmbedInHouseSeriesSnapshot = (bool?)analysesRoot.Element(DocumentXmlNamespace + "EmbedInHouseSeriesSnapshot") == true;
            Snapshot = new AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot(analysesRoot);
            Version = (int?)analysesRoot.Element(DocumentXmlNamespace + "Version") ?? 0;
        }

        public void SaveToXml(XElement document) {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// Written as the Version of every save and autosave; on load the stored number is what gets
    /// passed to the upgrade step.
    /// </summary>
    public const int DocumentVersion = 19;
    /// <summary>
    /// Namespace of every element in the document format read and written here.
    /// </summary>
    public static readonly XNamespace DocumentXmlNamespace = "http://schemas.garderen.eu/2009/calculidocument";
    /// <summary>
    /// Used only when ReadTemplates parses the TemplateDefinition block.
    /// </summary>
    private static readonly XNamespace TemplateDefinitionXmlNamespace = "http://schemas.garderen.eu/2009/templatedefinition";
    public static readonly object[] RevisionWarningValues = { "norev", "previntage" };

    private readonly CalculationController m_calculationController;
    private readonly IPerDocumentResolver m_resolver;
    private readonly Common.IConverter m_converter;
    private readonly ILogger m_logger;
    private readonly IDocumentUpgrade m_upgrade;
    private readonly Func<IDocumentStringStore> m_stringStoreFactory;
    private readonly ISeriesSerializer m_seriesSerializer;
    private readonly IForeground m_foreground;

    /// <summary>
    /// Shared by every CalculationTreeNode this model creates. CreateTreeNode reuses an old node's
    /// result only when its GlobalState is this instance, so results built for another model are
    /// never reused directly.
    /// </summary>
    private readonly GlobalCalculationState m_globalCalculationState = new GlobalCalculationState();

    /// <summary>
    /// Results by analysis id, filled by NodeCalculatedNotification and cleared when a run starts
    /// unless it calculates only to a target. CopyToWithoutTemplate copies the dictionary, so the
    /// two models hold separate dictionaries that share the result objects.
    /// </summary>
    private Dictionary<Guid, FullReadOnlyCalculationResult> m_calculationResults = new Dictionary<Guid, FullReadOnlyCalculationResult>();
    /// <summary>
    /// Cached calculation tree, rebuilt lazily in EnsureCalculationRunning when
    /// m_isCalculationTreeDirty was set by ResetAnalysisTree.
    /// </summary>
    private CalculationTreeNode? m_calculationRoot;
    private bool m_isCalculationTreeDirty;

    private Guid m_primaryAnalysisId = Guid.Empty;
    private Guid m_presentationAnalysisId;

    /// <summary>
    /// Backing flag for IsManuscriptDirty; set to false directly only when copying.
    /// </summary>
    private bool m_isManuscriptDirty;

    /// <summary>
    /// Cache preference used by RefreshAll and when deciding whether old calculation nodes may be
    /// reused in EnsureCalculationRunning.
    /// </summary>
    private CachePreference? m_cachePreference;
    private int m_nextChannelOrdinal = 0;

    /// <summary>
    /// Null when the loaded document defined no templates; HasTemplate and the template entry
    /// points test this.
    /// </summary>
    private List<ManuscriptTemplate>? m_templates;
    private string m_templateParameterName = null!;
    /// <summary>
    /// Set by NotifyRemoved; calculation entry points then return Failed and controller
    /// notifications are ignored.
    /// </summary>
    private bool m_isClosed;

    public HashSet<Guid> DisproportionateBarCharts { get; private set; } = new HashSet<Guid>();

    /// <summary>
    /// Completed by the first ResetAnalysisTree or by a copy with results. CalculateTask and
    /// AnnounceTask await it, so requests made before the document is loaded wait instead of
    /// failing.
    /// </summary>
    private readonly TaskCompletionSource<bool> m_isLoadedTask = new TaskCompletionSource<bool>();
    /// <summary>
    /// LoadFromData drops the analysis with this fixed id instead of upgrading and storing it.
    /// </summary>
    private readonly Guid m_requiredVersionId = new Guid("863F9A85-2E11-45EC-AE29-C59AA0AAA81E");
    /// <summary>
    /// Metadata fields: null until LoadMetadataFromAnnounce fills them, and reset to null by
    /// ClearMetadata whenever calculations become dirty.
    /// </summary>
    private List<(ParsedFunction Function, bool IsDirectlyUsed)>? m_usedFunctions;
    private List<EntityReference>? m_usedInHouseSeries;
    private List<MyListPropertiesBase>? m_usedInHouseLists;
    private bool m_embedInHouseSeriesSnapshot;
    /// <summary>
    /// Together with m_lastSavedSnapshot, the state at the last save;
    /// RestoreAnalysisPropertiesTreeSnapshot compares against both to decide whether the document
    /// is dirty.
    /// </summary>
    private bool m_lastSavedEmbedInHouseSeriesSnapshot;
    private string m_documentName = null!;
    private AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot? m_lastSavedSnapshot;
    /// <summary>
    /// The wave running on the controller; cleared when its CompleteWave finishes or when
    /// WaitForWaveThenRun takes over.
    /// </summary>
    private CalculationWave? m_currentWave;
    /// <summary>
    /// At most one wave queued behind the current one, shared by every request that arrives while
    /// the current wave cannot serve it.
    /// </summary>
    private CalculationWave? m_pendingWave;
    /// <summary>
    /// The most recent wave that ended successfully; a later request with a cache cutoff may reuse
    /// it instead of starting a run.
    /// </summary>
    private CalculationWave? m_lastCompletedWave;
    /// <summary>
    /// Ensures metadata is derived only once per clean period; ClearMetadata resets it.
    /// </summary>
    private bool m_hasLoadedMetadataFromAnnounce;

    public ManuscriptDataModel(
        CalculationController calculationController,
        IPerDocumentResolver resolver,
        Common.IConverter converter,
        ILogger logger,
        IDocumentUpgrade upgrade,
        Func<IDocumentStringStore> stringStoreFactory,
        IResolveRelativeReferences relativeReferenceHelper,
        ISeriesSerializer seriesSerializer,
        IForeground foreground
    )
    {
        m_calculationController = calculationController;
        m_converter = converter;
        m_resolver = resolver;
        m_logger = logger;
        m_upgrade = upgrade;
        m_stringStoreFactory = stringStoreFactory;
        this.ResolveRelativeReferences = relativeReferenceHelper;
        m_seriesSerializer = seriesSerializer;
        m_foreground = foreground;
        // Controller events drive result collection and dirty tracking; each handler returns early
        // once m_isClosed is set.
        m_calculationController.CalculateCompleted += CalculationCompletedNotification;
        m_calculationController.CalculateProgressChanged += CalculateProgressChangedNotification;
        m_calculationController.NodeCalculated += NodeCalculatedNotification;
    }

    /// <summary>
    /// When set, the public calculation methods switch to this scheduler before touching the model,
    /// because the internal steps verify foreground access.
    /// </summary>
    [global::Unity.OptionalDependency]
    public IForeground? ForegroundTaskScheduler { get; set; }

    public ITemplateCurrentLanguageSetter? LanguageSetter { get; set; }

    public CachePreference? CachePreference
    {
        get => m_cachePreference;
        set => m_cachePreference = value;
    }

    public Common.IConverter Converter => m_converter;

    /// <summary>
    /// Cancellation is only requested from the controller; the running wave still ends through
    /// CompleteWave. The closed flag keeps later requests and notifications from changing state.
    /// </summary>
    public void NotifyRemoved()
    {
        CancelCalculation();
        m_isClosed = true;
    }

    public Task CopyToWithoutTemplate(
        ManuscriptDataModel dataModel,
        bool copyCalculationResult,
        bool clearDocumentName,
        string? newDocumentName,
        CalculationContext? calculationContext,
        CancellationToken cancellationToken
    ) => CopyToWithoutTemplate(dataModel, copyCalculationResult, clearDocumentName, newDocumentName, true, null, calculationContext, cancellationToken);

    /// <summary>
    /// Copies this model's settings, ids, shared calculation state and results into another model.
    /// The target's templates are left alone, which this method's name reflects. Analyses whose
    /// type cannot be resolved are removed, and so are macro outputs when pruneMacro is set.
    /// Non-fixed-size presentation analyses lose their stored size and unit, and series lists get
    /// the vintage and document name. Calculation results carry over only when requested and
    /// nothing was removed. Runs on the foreground scheduler; copying into itself throws
    /// ArgumentException.
    /// </summary>
    public async Task CopyToWithoutTemplate(
        ManuscriptDataModel dataModel,
        bool copyCalculationResult,
        bool clearDocumentName,
        string? newDocumentName,
        bool pruneMacro,
        DateTimeOffset? vintage,
        CalculationContext? calculationContext,
        CancellationToken cancellationToken
    )
    {
        await m_foreground.TaskScheduler;
        ArgumentNullExceptionEx.ThrowIfNull(dataModel, "dataModel");
        if (dataModel == this)
        { throw new ArgumentException("Cannot copy data model to itself. "); }
        // The scope stays open until the method ends, across the awaits below, so every property
        // change made on the target is kept from marking its calculations dirty.
        using var makeChangesWithoutCalculationsDirty = dataModel.StartMakingChangesWithoutMakingCalculationDirty();
        dataModel.SettingsTree = SettingsTree.Clone();
        dataModel.m_primaryAnalysisId = m_primaryAnalysisId;
        dataModel.m_globalCalculationState.DocumentName = m_globalCalculationState.DocumentName;
        dataModel.m_globalCalculationState.DocumentSourceEntityNames = m_globalCalculationState.DocumentSourceEntityNames;
        dataModel.m_globalCalculationState.Functions = m_globalCalculationState.Functions;
        // A new dictionary is built, so later results in one model do not show up in the other;
        // the result objects themselves are shared.
        dataModel.m_calculationResults = m_calculationResults.ToDictionary(kv => kv.Key, kv => kv.Value);
        dataModel.m_isManuscriptDirty = false;
        dataModel.m_cachePreference = m_cachePreference;
        dataModel.m_nextChannelOrdinal = m_nextChannelOrdinal;

        var roots = dataModel.GetAnalysisPropertiesTreeSnapshot().Roots;
        // The first root id, or Guid.Empty when the tree is empty; used below as the last fallback
        // for the primary analysis.
        var root = roots.Select(r => r.Value).FirstOrDefault();

        bool hasRemovedMacros = false;
        // Walks the snapshot taken before any removal, so removing analyses inside the loop does
        // not change the sequence being enumerated.
        foreach (var analysisId in roots.SelectRecursive(m => m.Children).Select(item => item.Value))
        {
            IAnalysisInformation? analysisInformation = dataModel.GetAnalysisInformation(analysisId);
            if (analysisInformation == null || (pruneMacro && analysisInformation.AnalysisName == "MacroOutputAnalysis"))
            {
                // Exceptions from removal are ignored; the flag is set either way, which disables
                // copying of calculation results below.
                try
                {
                    dataModel.RemoveAnalysis(analysisId);
                }
                catch { }
                hasRemovedMacros = true;
            }
            else
            {
                var analysisProperties = dataModel.GetAnalysisProperties(analysisId);
                // Only presentation-capable analyses that are not marked fixed size have their
                // stored size and unit cleared; fixed-size ones keep them.
                if (((int)analysisInformation.OutputCapabilities & (int)AnalysisDataCapabilities.Presentation) != 0 && !analysisProperties.GetProperty<bool>(PropertyItems.IsFixedSize, false, m_converter))
                {
                    analysisProperties.StoreProperty(PropertyItems.PresentationSizeInUnit, null);
                    analysisProperties.StoreProperty(SeriesListPropertyItems.Unit, null);
                }

                if (analysisInformation.AnalysisName == "SeriesList")
                {
                    if (vintage != null)
                    {
                        analysisProperties.StoreProperty(SeriesListPropertyItems.Vintage, vintage.Value);
                    }

                    // The name is replaced when clearing is requested or none is stored;
                    // newDocumentName may itself be null, which leaves the property empty.
                    if (clearDocumentName || analysisProperties.GetProperty<string?>(PropertyItems.DocumentName, m_converter) == null)
                    {
                        analysisProperties.StoreProperty(PropertyItems.DocumentName, newDocumentName);
                    }
                }

                dataModel.UpdateManuscriptProperties(analysisProperties);
            }
        }

        // Results are copied only when the tree is unchanged, because the copied calculation tree
        // and result dictionary are keyed by the source's analysis ids.
        if (copyCalculationResult && !hasRemovedMacros)
        {
            dataModel.HasPendingCalculationDirty = HasPendingCalculationDirty;
            dataModel.AnalysisTreeRoot = AnalysisTreeRoot;
            // Convert rebuilds each node with the target's resolver and global state, so
            // CreateTreeNode in the target accepts these results for reuse.
            dataModel.m_calculationRoot = m_calculationRoot == null ? null : Convert(m_calculationRoot);
            // Marks the target as loaded, since ResetAnalysisTree is not called on this path.
            dataModel.m_isLoadedTask.TrySetResult(true);
            // Derives the target's metadata from the copied results; throws
            // InvalidOperationException if they hold no result for the root.
            dataModel.LoadMetadataFromAnnounce(m_calculationResults);
        }
        else
        {
            dataModel.HasPendingCalculationDirty = false;
            // Rebuilds the target's tree from its settings, which also marks its calculation tree
            // for rebuild and completes its loaded task.
            dataModel.ResetAnalysisTree();
        }

        // If the source's primary analysis did not survive the copy, the best presentation
        // analysis is used instead, and the first root when none qualifies.
        if (dataModel.GetAnalysisInformation(m_primaryAnalysisId) == null)
        {
            if (!dataModel.TryFindBestPresentationAnalysisId(out var primaryAnalysisId, out _))
            {
                primaryAnalysisId = root;
            }
            dataModel.m_primaryAnalysisId = primaryAnalysisId;
        }
        AnalysisProperties? properties = dataModel.GetAnalysisProperties(dataModel.GetAnalysisTreeRootOrThrow().AnalysisId);
        // Relative references are resolved on the target's root properties; only a change triggers
        // a store, which also marks the target dirty.
        bool changed = await dataModel.ResolveRelativeReferences.ResolveRelativeReferences(properties, calculationContext, cancellationToken).ConfigureAwait(true);
        if (changed)
        {
            dataModel.UpdateAnalysisPropertiesCore(properties);
        }
        dataModel.m_embedInHouseSeriesSnapshot = m_embedInHouseSeriesSnapshot;
        // Gives the target the source's calculation dirty state, matching the results just copied.
        if (copyCalculationResult && !hasRemovedMacros)
        {
            dataModel.OnCalculationDirtyChanged(IsCalculationDirty);
        }

        // Recursive local copy of a calculation node and all its children, each bound to the
        // target model.
        CalculationTreeNode Convert(CalculationTreeNode c) => new CalculationTreeNode(dataModel.m_resolver.Resolve<IAnalysis>(c.Analysis.AnalysisInformation.AnalysisName), c.AnalysisId, new CalculationResult(c.CalculationResult, dataModel.m_globalCalculationState), c.Children.Select(Convert), dataModel.m_globalCalculationState);
    }

    /// <summary>
    /// Starts from the required version derived at the last announce, which may be null, and lets
    /// AdjustForLegacy raise it for each analysis in the tree.
    /// </summary>
    public Version EvaluateRequiredVersion() {
        AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot snapshot = GetAnalysisPropertiesTreeSnapshot();
        Version version = RequiredVersion;
        foreach (var analysisProperties in snapshot.Roots.SelectRecursive(m => m.Children).Select(m => snapshot.GetAnalysisProperties(m.Value)))
        {
            m_upgrade.AdjustForLegacy(analysisProperties, ref version);
        }
        return version;
    }

    public Task<IReadOnlyCollection<string>> GetUsedSeriesNames(CalculationContext? calculationContext, CancellationToken cancellationToken) => GetUsedEntityNames("TimeSeries", EntitySourceFilter.All, calculationContext, cancellationToken);

    public IReadOnlyCollection<string>? UsedSeriesNames { get; private set; }

    /// <summary>
    /// Results go into a HashSet with the default ordinal comparer, so duplicate names across
    /// analyses appear once. The await uses ConfigureAwait(false), so the method may return off the
    /// foreground thread.
    /// </summary>
    public async Task<IReadOnlyCollection<string>> GetUsedEntityNames([AllowNull] string entityType, EntitySourceFilter filter, CalculationContext? calculationContext, CancellationToken cancellationToken) {
        HashSet<string> usedSeries = new HashSet<string>();

        AnalysisProperties? properties = GetAnalysisProperties(GetAnalysisTreeRootOrThrow().AnalysisId);

        foreach (string item in await ResolveRelativeReferences.GetAllResolvedEntityNames(properties, entityType, calculationContext, filter, cancellationToken).ConfigureAwait(false))
        {
            usedSeries.Add(item);
        }
        return usedSeries;
    }

    /// <summary>
    /// Returns null when the properties name no analysis type or the resolver has no registration
    /// for that name.
    /// </summary>
    public IAnalysisInformation? GetAnalysisInformation(ManuscriptPropertiesBase analysisProperties)
    {
        string? analysis = analysisProperties.GetProperty<string>(PropertyItems.Analysis, null);
        if (string.IsNullOrEmpty(analysis))
        {
            return null;
        }
        m_resolver.TryResolve(analysis!, out IAnalysisInformation? analysisInformation);
        return analysisInformation;
    }

    [return: MaybeNull]
    public IAnalysisInformation? GetAnalysisInformation(Guid analysisId)
    {
        if (!TryGetAnalysisProperties(analysisId, out AnalysisProperties? analysisProperties))
        {
            return null;
        }
        return GetAnalysisInformation(analysisProperties);
    }
    /// <summary>
    /// Structural changes rebuild the analysis tree (which also marks calculations dirty) and mark
    /// the document as changed.
    /// </summary>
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
    /// Clears the primary id when its analysis is gone, and the presentation id only when the
    /// removed id is that analysis itself.
    /// </summary>
    protected override void AfterRemoveAnalysis(Guid targetId, bool onlyChildren)
    {
        base.AfterRemoveAnalysis(targetId, onlyChildren);
        if (m_primaryAnalysisId != Guid.Empty)
        {
            AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot snapshot = this.SettingsTree.GetAnalysisPropertiesTreeSnapshot();
            if (snapshot.GetAnalysisProperties(m_primaryAnalysisId) == null)
            {
                m_primaryAnalysisId = Guid.Empty;
            }
        }
        if (this.m_presentationAnalysisId == targetId)
        {
            this.m_presentationAnalysisId = Guid.Empty;
        }
        ResetAnalysisTree();
        IsManuscriptDirty = true;
    }

    public IReadOnlyList<(string PrimaryName, string RegionKey)>? RegionChangeSettings { get; private set; }

    /// <summary>
    /// Always stores the new settings, but compares them only when the document is still clean. The
    /// comparison ignores order but not multiplicity: old [(A,x),(B,y)] and new [(B,y),(A,x)] have
    /// equal counts, removing each new entry leaves nothing, so nothing changed. A tuple removed
    /// once per match means [(A,x),(A,x)] versus [(A,x),(B,y)] leaves one entry, which counts as
    /// changed.
    /// </summary>
    public void StoreKeyMetaChangeSettings(IList<(string PrimaryName, string RegionKey)> currentState)
    {
        ArgumentNullExceptionEx.ThrowIfNull(currentState, "currentState");
        var oldState = this.RegionChangeSettings?.ToList();
        this.RegionChangeSettings = currentState.AsReadOnlyList();
        if (IsManuscriptDirty)
        { return; }
        bool changed = oldState == null || (oldState.Count != currentState.Count);
        if (!changed)
        {
            foreach (var keymeta in currentState)
            {
                oldState.Remove(keymeta);
            }
            changed = oldState.Count > 0;
        }
        IsManuscriptDirty = changed;
    }

    /// <summary>
    /// Moves the branch in the settings tree, then finds the branch's parent in the analysis tree
    /// that has not yet been rebuilt and handles the move as an insert below it. First throws when
    /// the id is not in the tree, and when the branch has no parent nothing is rebuilt.
    /// </summary>
    public void MoveAnalysisBranchUp(Guid targetId)
    {
        SettingsTree.MoveAnalysisUp(targetId);

        var rootNode = GetAnalysisTreeRootOrThrow();
        var calcuParent = FindCalculationParentNode(EnumerateCalculationTreeNodes(rootNode.Yield()).First(n => n.AnalysisId == targetId),
            rootNode, null);
        if (calcuParent != null)
        {
            AfterInsertAnalysis(calcuParent.AnalysisId, false);
        }
    }

    public void Move(Guid target, Guid source, bool before) {
        SettingsTree.Move(target, source, before);
        ResetAnalysisTree();
        IsManuscriptDirty = true;
    }

    public void DuplicateAnalysisBranch(Guid targetId)
    {
        // Because every value ANDed with None is zero, the call below removes only analyses whose
        // type cannot be resolved.
        var newId = SettingsTree.DuplicateAnalyses(targetId);
        // The copy loses analyses whose type cannot be resolved; no capability marks results that
        // are not persisted.
        RemoveAnalysesWithCapabilities(SettingsTree, newId, AnalysisDataCapabilities.None);
        ResetAnalysisTree();
        IsManuscriptDirty = true;
    }

    /// <summary>
    /// Throws InvalidOperationException when the branch is not found. Removes each analysis in the
    /// branch that has no resolvable type or whose output capabilities overlap the given flags.
    /// </summary>
    private void RemoveAnalysesWithCapabilities(AnalysisPropertiesTree settingsTree, Guid newId, AnalysisDataCapabilities capabilities)
    {
        var branch = settingsTree.GetAnalysisPropertiesTreeSnapshot().FindAnalysisBranch(newId)
            ?? throw new InvalidOperationException("branch == null");
        foreach (var analysisId in branch.Values)
        {
            IAnalysisInformation? analysisProperties = GetAnalysisInformation(analysisId);
            if (analysisProperties == null || (analysisProperties.OutputCapabilities & capabilities) != 0)
            {
                settingsTree.RemoveAnalysis(analysisId);
            }
        }
    }

    /// <summary>
    /// Returns Guid.Empty for a root analysis or an unknown id.
    /// </summary>
    public Guid FindParentAnalysisId(Guid targetId)
    {
        return SettingsTree.GetAnalysisPropertiesTreeSnapshot().FindParentAnalysisBranch(targetId)?.Value ?? Guid.Empty;
    }

    public IResolveRelativeReferences ResolveRelativeReferences { get; }

    public AnalysisTreeNode? AnalysisTreeRoot { get; private set; }

    public AnalysisTreeNode GetAnalysisTreeRootOrThrow() => AnalysisTreeRoot ?? throw new InvalidOperationException("No root node or not loaded");

    /// <summary>
    /// Only raises ManuscriptDataChanged; the document is not marked dirty, unlike
    /// PresentationAnalysisId.
    /// </summary>
    public Guid PrimaryAnalysisId
    {
        get => m_primaryAnalysisId;

        set
        {
            if (value != m_primaryAnalysisId)
            {
                m_primaryAnalysisId = value;
                OnManuscriptDataChanged();
            }
        }
    }

    public Guid PresentationAnalysisId
    {
        get => m_presentationAnalysisId;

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

    public bool IsError { get; set; }

    public bool TryFindBestPresentationAnalysisId(out Guid analysisId, [NotNullWhen(true)] out IAnalysisInformation? analysisInformation)
        => TryFindBestPresentationAnalysisId(AnalysisDataCapabilities.Presentation, out analysisId, out analysisInformation);

    /// <summary>
    /// Tries, in order: the presentation analysis if capable, then the primary if it is a different
    /// id and capable. Next comes a walk upward from the presentation analysis, searching each
    /// ancestor's subtree for the best capable node while skipping the child already searched, and
    /// finally the whole tree. Fails with Guid.Empty when the analysis tree is not built or nothing
    /// qualifies.
    /// </summary>
    public bool TryFindBestPresentationAnalysisId(AnalysisDataCapabilities capabilities, out Guid analysisId, [NotNullWhen(true)] out IAnalysisInformation? analysisInformation)
    {
        analysisId = PresentationAnalysisId;
        if (analysisId != Guid.Empty)
        {
            analysisInformation = GetAnalysisInformation(analysisId);
            if (analysisInformation != null && (analysisInformation.OutputCapabilities & capabilities) != 0)
            {
                return true;
            }
        }

        if (analysisId != PrimaryAnalysisId)
        {
            analysisInformation = GetAnalysisInformation(PrimaryAnalysisId);
            if (analysisInformation != null && (analysisInformation.OutputCapabilities & capabilities) != 0)
            {
                analysisId = PrimaryAnalysisId;
                return true;
            }
        }
        // Both ids failed; without a built tree no structural search is possible.
        if (AnalysisTreeRoot == null)
        {
            analysisId = Guid.Empty;
            analysisInformation = null;
            return false;
        }

        AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot snapshot = SettingsTree.GetAnalysisPropertiesTreeSnapshot();

        // Id of the child subtree already searched at the previous level, so it is not searched
        // again from its parent.
        var exceptId = Guid.Empty;
        // Recursively try parents
        if (analysisId != Guid.Empty)
        {
            var currentId = analysisId;
            do
            {
                // Each step looks the current id up in the analysis tree; an id missing from the
                // tree ends the upward walk.
                var node = EnumerateCalculationTreeNodes([AnalysisTreeRoot]).FirstOrDefault(x => x.AnalysisId == currentId);
                if (node == null)
                {
                    break;
                }
                var nr = FindLastPresentationAnalysis(capabilities, node, exceptId);
                if (nr != null)
                {
                    analysisId = nr.Node.AnalysisId;
                    analysisInformation = nr.Node.AnalysisInformation;
                    return true;
                }
                // Example: presentation P under Q; P's subtree has no capable node, so Q's subtree
                // is searched next with P skipped.
                exceptId = currentId;
                var current = snapshot.FindParentAnalysisBranch(currentId);
                if (current == null)
                { break; }
                currentId = current.Value;
            }
            while (currentId != Guid.Empty);
        }

        {
            // Last resort: the best capable node anywhere, starting from the root.
            var nr = FindLastPresentationAnalysis(capabilities, AnalysisTreeRoot, Guid.Empty);
            if (nr != null)
            {
                analysisId = nr.Node.AnalysisId;
                analysisInformation = nr.Node.AnalysisInformation;
                return true;
            }
        }

        analysisId = Guid.Empty;
        analysisInformation = null;
        return false;
    }

    /// <summary>
    /// Prefers the deepest capable node: each level up adds 1 to a descendant's rank, and a node
    /// returns itself at rank 0 only when no descendant qualifies. Example: capable R with capable
    /// child A with capable child B gives B rank 0, A passes B at rank 1, and R returns B at rank
    /// 2. On equal ranks the stable sort keeps the earlier child. The excluded id is skipped at
    /// every depth.
    /// </summary>
    private static NodeRank? FindLastPresentationAnalysis(AnalysisDataCapabilities capabilities, AnalysisTreeNode analysisBranch, Guid exceptId)
    {
        NodeRank? nr = analysisBranch.Children.Where(x => x.AnalysisId != exceptId)
            .Select((x) => FindLastPresentationAnalysis(capabilities, x, exceptId))
            .WhereNotNull()
            .OrderByDescending(x => x.Rank).FirstOrDefault();

        if (nr != null)
        {
            return nr with { Rank = nr.Rank + 1 };
        }

        if ((analysisBranch.AnalysisInformation.OutputCapabilities & capabilities) != 0)
        {
            return new NodeRank(analysisBranch, 0);
        }
        return null;
    }

    private sealed record NodeRank(AnalysisTreeNode Node, int Rank);

    /// <summary>
    /// Stores through the base class and then raises AnalysisPropertiesChanged for that analysis
    /// id.
    /// </summary>
    public override void UpdateManuscriptProperties(AnalysisProperties manuscriptProperties)
    {
        base.UpdateManuscriptProperties(manuscriptProperties);
        OnUpdateAnalysisProperties(new AnalysisPropertiesChangedEventArgs(manuscriptProperties.Id));
    }

    public IReadOnlyCollection<(ParsedFunction Function, bool IsDirectlyUsed)>? UsedFunctions => m_usedFunctions;

    private void OnUpdateAnalysisProperties(AnalysisPropertiesChangedEventArgs e) => AnalysisPropertiesChanged?.Invoke(this, e);

    /// <summary>
    /// Every property store through this path marks both calculations and the document as dirty.
    /// </summary>
    protected override void UpdateAnalysisPropertiesCore(AnalysisProperties properties)
    {
        base.UpdateAnalysisPropertiesCore(properties);
        NotifyCalculationsDirty();
        IsManuscriptDirty = true;
    }

    /// <summary>
    /// Stores properties and raises AnalysisTreeChanged, marking the document dirty without marking
    /// calculations dirty.
    /// </summary>
    public void UpdateAnalysisTreeProperties(AnalysisProperties properties)
    {
        SettingsTree.StoreAnalysisProperties(properties);
        OnAnalysisTreeChanged();
        IsManuscriptDirty = true;
    }

    public bool TryGetAnalysisProperties(Guid analysisId, [NotNullWhen(true)] out AnalysisProperties? analysisProperties)
    {
        return SettingsTree.GetAnalysisPropertiesTreeSnapshot().TryGetAnalysisProperties(analysisId, out analysisProperties);
    }

    /// <summary>
    /// Null when no result has arrived for that id in the current or last run.
    /// </summary>
    public FullReadOnlyCalculationResult? GetCalculationResult(Guid analysisId)
    {
        m_calculationResults.TryGetValue(analysisId, out var result);
        return result;
    }

    public bool IsUsingMissingFunctions { get; private set; }

    /// <summary>
    /// Starts dirty, so the first request always calculates.
    /// </summary>
    public bool IsCalculationDirty { get; private set; } = true;

    public bool UsesEmbeddedSeries { get; private set; }

    public bool UsesEmbeddedLists { get; private set; }

    public bool BarChartHint { get; set; }

    public bool UsesDiscontinuedSeries => UnsuppressedDiscontinuedSeries?.Any() == true;

    public bool UsesAlternativeSeries => UnsuppressedAlternativeSeries?.Any() == true;

    public bool HasRevisionWarning { get; private set; }

    private enum UnsuppressedSeriesType { Discontinued, AlternativeSeries };

    public IEnumerable<string>? UnsuppressedDiscontinuedSeries { get; private set; }

    public IEnumerable<string>? UnsuppressedAlternativeSeries { get; private set; }

    public bool HasDiscontinuedSeries { get; private set; }

    public bool HasAlternativeSeries { get; private set; }

    public bool IsMacroDocument { get; private set; }

    public IReadOnlyList<MyListPropertiesBase>? UsedInHouseLists => m_usedInHouseLists;

    /// <summary>
    /// An analysis whose type cannot be resolved is treated as having no capabilities.
    /// </summary>
    private bool HasCapability(ReadOnlyCalculationResult result, AnalysisDataCapabilities capability)
    {
        IAnalysisInformation? analysisInformation = GetAnalysisInformation(result.AnalysisId);
        if (analysisInformation == null)
        {
            return false;
        }
        return (analysisInformation.OutputCapabilities & capability) != 0;
    }

    /// <summary>
    /// Returns the wave that will serve the request, or null when it cannot start. A running wave
    /// is reused unless it was retired while calculations are dirty, the request needs more, or the
    /// controller was cancelled; otherwise the request joins the pending wave. With no running
    /// wave, a clean model may reuse the last completed wave for a cutoff request. An idle
    /// controller starts a new run, and null is returned when it is busy with no wave recorded
    /// here.
    /// </summary>
    private CalculationWave? EnsureCalculationRunning(CalculationContext? calculationContext, CalculationWave? carryOverWave = null)
    {
        TaskUtilities.VerifyAccess();
        m_logger.LogDebug($"StartCalculation CalculateIsBusy={m_calculationController.CalculateIsBusy}, IsCalculationDirty={IsCalculationDirty}");
        // A single unknown target makes the whole request fail; callers turn null into a Failed
        // snapshot.
        if (calculationContext?.TargetAnalyses is HashSet<Guid> targetAnalyses)
        {
            foreach (Guid targetAnalysis in targetAnalyses)
            {
                if (!Exists(targetAnalysis))
                {
                    m_logger.LogWarning($"StartCalculation with unknown analysis id: {targetAnalysis}");
                    return null;
                }
            }
        }

        if (m_currentWave?.Calculation != null)
        {
            if ((!(m_currentWave.IsRetired && IsCalculationDirty)) && !NeedsRecalculation(calculationContext) && !m_calculationController.IsCancelled)
            {
                m_logger.LogDebug("StartCalculation Returning existing task");
                return m_currentWave;
            }

            return QueueCalculationCoalesced(calculationContext);
        }

        // Only direct requests with a cutoff may reuse the last successful wave; a carried-over
        // pending wave always starts a run.
        if (carryOverWave == null && calculationContext?.CachePreference?.Cutoff is DateTime requestedCutoff && !IsCalculationDirty)
        {
            CalculationWave? reuse = m_lastCompletedWave;
            if (reuse != null && !NeedsRecalculationRelativeTo(reuse, calculationContext))
            {
                m_logger.LogDebug("StartCalculation Returning last completed wave (still within requested CachePreference)");
                return reuse;
            }
        }

        if (!m_calculationController.CalculateIsBusy)
        {
            // The global state picks up the current document name at each run start, which is why
            // setting DocumentName marks calculations dirty.
            m_globalCalculationState.DocumentName = DocumentName;
            OnCalculationsStarted();
            if (m_isCalculationTreeDirty)
            {
                // Old calculation nodes are offered for reuse when no cache preference is set, or
                // when its cutoff is not later than the wave's. A null cutoff on either side makes
                // the lifted comparison false, and the tree is then built without old results.
                m_calculationRoot = CreateTreeNode(GetAnalysisTreeRootOrThrow(), ((m_cachePreference == null || m_cachePreference?.Cutoff <= m_currentWave?.CachePreference?.Cutoff) ? m_calculationRoot : null));
                m_isCalculationTreeDirty = false;
            }
            // A target-only run keeps earlier results so untouched analyses still have them.
            if (calculationContext?.OnlyToTarget != true)
            {
                m_calculationResults.Clear();
            }
            var sharedTask = m_calculationController.CalculateAsync(
                    SettingsTree.GetAnalysisPropertiesTreeSnapshot(),
                    m_calculationRoot,
                    calculationContext
                );
            // A carried-over pending wave becomes the current wave itself, so callers already
            // holding it keep seeing the same object.
            var wave = carryOverWave ?? new CalculationWave();
            // CompleteWave is created before m_currentWave is set; its initial Task.Yield keeps
            // its cleanup from running before that assignment.
            wave.Calculation = CompleteWave(sharedTask, wave);
            wave.CachePreference = calculationContext?.CachePreference;
            wave.CalculationType = calculationContext?.CalculationType ?? CalculationKind.CalculateAll;
            wave.TargetAnalyses = calculationContext?.TargetAnalyses;
            m_currentWave = wave;
            return wave;
        }
        else
        {
            m_logger.LogDebug("StartCalculation finished");
        }
        return null;
    }

    /// <summary>
    /// Counts who waits on a wave so cancellation happens only when nobody needs the result. A
    /// finished task is returned untouched. A token that cannot be cancelled registers a permanent
    /// attachment that blocks cancelling, and a cancellable token becomes a rider.
    /// </summary>
    private Task<CalculationResultSnapshot> TrackRider(CalculationWave wave, Task<CalculationResultSnapshot> sharedTask, CancellationToken cancellationToken)
    {
        if (sharedTask.IsCompleted)
        {
            return sharedTask;
        }

        if (!cancellationToken.CanBeCanceled)
        {
            wave.NonCancelableAttachedCount++;
            return sharedTask;
        }

        wave.RiderCount++;
        return WaitAsRider(wave, sharedTask, cancellationToken);
    }

    /// <summary>
    /// Races the shared calculation against the caller's token. On cancellation the rider count
    /// drops, and the controller is cancelled only when no riders or non-cancellable waiters
    /// remain, the wave is still current and not finished. The caller then receives a cancelled
    /// task, so awaiting it throws OperationCanceledException.
    /// </summary>
    private async Task<CalculationResultSnapshot> WaitAsRider(CalculationWave wave, Task<CalculationResultSnapshot> sharedTask, CancellationToken cancellationToken)
    {
        TaskUtilities.VerifyAccess();
        var cancelSource = new TaskCompletionSource<CalculationResultSnapshot>();
        using (cancellationToken.Register(() => cancelSource.TrySetCanceled(cancellationToken)))
        {
            var first = await Task.WhenAny(sharedTask, cancelSource.Task).ConfigureAwait(true);
            wave.RiderCount--;
            if (first == cancelSource.Task)
            {
                if (wave.RiderCount <= 0
                    && wave.NonCancelableAttachedCount <= 0
                    && wave == m_currentWave
                    && !sharedTask.IsCompleted)
                {
                    m_calculationController.CalculateCancelAsync();
                }
                return await cancelSource.Task.ConfigureAwait(true);
            }
            return await sharedTask.ConfigureAwait(true);
        }
    }

    /// <summary>
    /// Every request arriving while the current wave cannot serve it merges into one pending wave,
    /// and only the first creates the task that waits for the current wave. The caller guarantees a
    /// current wave with a calculation at this point.
    /// </summary>
    private CalculationWave QueueCalculationCoalesced(CalculationContext? calculationContext)
    {
        TaskUtilities.VerifyAccess();
        var wave = m_pendingWave ??= new CalculationWave();
        MergeIntoPending(wave, calculationContext);
        if (wave.Calculation == null)
        {
            var current = m_currentWave;
            var waitFor = current.Calculation;
            wave.Calculation = WaitForWaveThenRun(current, waitFor, wave);
        }
        return wave;
    }

    /// <summary>
    /// The first merge sets an empty target set and the requested kind. Later requests with a
    /// different kind widen it to CalculateAll, targets are unioned, and the more demanding cache
    /// preference is kept. A first request without targets leaves the set empty, which
    /// BuildPendingContext treats as no target.
    /// </summary>
    private static void MergeIntoPending(CalculationWave wave, CalculationContext? calculationContext)
    {
        if (wave.TargetAnalyses == null)
        {
            wave.TargetAnalyses = [];
            wave.CalculationType = calculationContext?.CalculationType ?? CalculationKind.CalculateAll;
        }
        else
        {
            CalculationKind neededKind = calculationContext?.CalculationType ?? CalculationKind.CalculateAll;
            if (wave.CalculationType != neededKind)
            {
                wave.CalculationType = CalculationKind.CalculateAll;
            }
        }
        if (calculationContext?.TargetAnalyses is HashSet<Guid> newTargets)
        {
            wave.TargetAnalyses.UnionWith(newTargets);
        }
        wave.CachePreference = ChooseMoreDemandingCachePreference(wave.CachePreference, calculationContext?.CachePreference);
    }

    /// <summary>
    /// An empty target set leaves TargetAnalyses unset, so the pending run is not restricted to
    /// targets.
    /// </summary>
    private static CalculationContext BuildPendingContext(CalculationWave wave)
    {
        var pendingCalculationContext = new CalculationContext(wave.CachePreference, null)
        {
            CalculationType = wave.CalculationType,
        };
        if (wave.TargetAnalyses is { Count: > 0 } targets)
        {
            pendingCalculationContext.TargetAnalyses = new HashSet<Guid>(targets);
        }
        return pendingCalculationContext;
    }

    /// <summary>
    /// A missing preference loses to any value, AvoidCache beats everything, and of two cutoffs the
    /// later wins. A value with a cutoff beats one without, and otherwise the first is kept.
    /// Example: cutoffs at 10:00 and 11:00 yield the 11:00 one.
    /// </summary>
    private static CachePreference? ChooseMoreDemandingCachePreference(CachePreference? a, CachePreference? b)
    {
        if (!a.HasValue)
        {
            return b;
        }
        if (!b.HasValue)
        {
            return a;
        }

        if (a.Value == ZallaRen.Communication.CachePreference.AvoidCache || b.Value == ZallaRen.Communication.CachePreference.AvoidCache)
        {
            return ZallaRen.Communication.CachePreference.AvoidCache;
        }

        if (a.Value.Cutoff is DateTime at && b.Value.Cutoff is DateTime bt)
        {
            return at >= bt ? a : b;
        }

        if (a.Value.Cutoff != null)
        {
            return a;
        }

        if (b.Value.Cutoff != null)
        {
            return b;
        }

        return a;
    }

    /// <summary>
    /// Lets callers wait for the running wave, or complete at once when none is running.
    /// </summary>
    public Task GetCurrentCalculation() => m_currentWave?.Calculation ?? Task.CompletedTask;

    /// <summary>
    /// Switches to the foreground scheduler when one is set and not current, because CalculateTask
    /// verifies foreground access.
    /// </summary>
    public async Task<CalculationResultSnapshot> CalculateAsync(CalculationContext? calculationContext, CancellationToken cancellationToken)
    {
        if (ForegroundTaskScheduler != null && !ForegroundTaskScheduler.CheckAccess())
        {
            await ForegroundTaskScheduler.TaskScheduler;
        }
        return await CalculateTask(calculationContext, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Repeats calculations while the model is dirty again after a pass, for instance when results
    /// changed properties. The counter starts at 1 and is increased after each pass, so at most
    /// five calculations run before the last snapshot is returned. A closed model stops after the
    /// current pass.
    /// </summary>
    public async Task<CalculationResultSnapshot> CalculateUntilSettledAsync(CalculationContext? calculationContext, CancellationToken cancellationToken)
    {
        CalculationResultSnapshot last;
        int passes = 1;
        while (true)
        {
            last = await CalculateAsync(calculationContext, cancellationToken).ConfigureAwait(false);
            if (ForegroundTaskScheduler != null && !ForegroundTaskScheduler.CheckAccess())
            {
                await ForegroundTaskScheduler.TaskScheduler;
            }
            if (m_isClosed || ++passes > 5 || !IsCalculationDirty)
            {
                break;
            }
        }
        return last;
    }

    /// <summary>
    /// Like CalculateAsync, but completes as soon as all analyses have announced rather than when
    /// the full run ends.
    /// </summary>
    public async Task<CalculationResultSnapshot> AnnounceAsync(CalculationContext? calculationContext, CancellationToken cancellationToken)
    {
        if (ForegroundTaskScheduler != null && !ForegroundTaskScheduler.CheckAccess())
        {
            await ForegroundTaskScheduler.TaskScheduler;
        }
        return await AnnounceTask(calculationContext, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Only asks the controller to cancel; waves are settled by CompleteWave and the completion
    /// notification.
    /// </summary>
    public void CancelCalculation()
    {
        m_logger.LogDebug("CancelCalculation");
        m_calculationController.CalculateCancelAsync();
    }

    /// <summary>
    /// One calculation run shared by all callers it serves, together with what it was asked to
    /// compute.
    /// </summary>
    private sealed class CalculationWave
    {
        /// <summary>
        /// RiderCount counts cancellable waiters; NonCancelableAttachedCount counts waiters with
        /// tokens that cannot be cancelled, which always block cancellation.
        /// </summary>
        public int RiderCount;
        public int NonCancelableAttachedCount;
        public Task<CalculationResultSnapshot>? Calculation;
        /// <summary>
        /// Set when the controller reports completion; a retired wave is not reused once
        /// calculations are dirty again.
        /// </summary>
        public bool IsRetired;
        /// <summary>
        /// Shared by AnnounceTask callers; resolved at AllAnnounced or, at the latest, when the
        /// wave ends.
        /// </summary>
        public TaskCompletionSource<CalculationResultSnapshot>? AnnounceCompletionSource;
        public CalculationKind CalculationType = CalculationKind.CalculateAll;
        public HashSet<Guid>? TargetAnalyses;
        /// <summary>
        /// The preference the wave was started or merged with; NeedsRecalculationRelativeTo
        /// compares new requests against it.
        /// </summary>
        public CachePreference? CachePreference;

        /// <summary>
        /// Announce-all and announce-to-target runs only announce and give no full results.
        /// </summary>
        public bool OnlyAnnounce => CalculationType is CalculationKind.AnnounceAll or CalculationKind.AnnounceToTarget;
    }

    /// <summary>
    /// Turns the controller task into the wave's result and always cleans up, even on exceptions.
    /// Task.Yield returns control before the first await, so the caller can assign the wave and
    /// make it current before the finally block checks m_currentWave. An unsuccessful snapshot sets
    /// IsError, which makes RefreshAll ignore later refreshes, and clears the dirty flag. Announce
    /// waiters receive the snapshot, which is Failed if the task threw, and only a successful wave
    /// becomes reusable.
    /// </summary>
    private async Task<CalculationResultSnapshot> CompleteWave(Task<CalculationResultSnapshot> calcTask, CalculationWave passWave)
    {
        TaskUtilities.VerifyAccess();
        CalculationResultSnapshot snapshot = CalculationResultSnapshot.Failed;
        await Task.Yield();
        try
        {
            snapshot = await calcTask.ConfigureAwait(true);
            if (!snapshot.Success)
            {
                IsError = true;
                OnCalculationDirtyChanged(false);
            }
        }
        finally
        {
            passWave.AnnounceCompletionSource?.TrySetResult(snapshot);
            passWave.AnnounceCompletionSource = null;
            if (m_currentWave == passWave)
            {
                m_currentWave = null;
            }
            m_lastCompletedWave = snapshot.Success ? passWave : null;
        }
        return snapshot;
    }

    /// <summary>
    /// Waits for the current wave, ignoring its exceptions, and clears it only if it was not
    /// replaced meanwhile. Clearing m_pendingWave before starting means new requests build a fresh
    /// pending wave. Passing the pending wave as carry-over makes it the new current wave, whose
    /// Calculation is then reassigned to the CompleteWave task awaited here. When the controller is
    /// still busy, every caller of this pending wave receives Failed.
    /// </summary>
    private async Task<CalculationResultSnapshot> WaitForWaveThenRun(CalculationWave currentWave, Task<CalculationResultSnapshot> waitFor, CalculationWave pendingWave)
    {
        TaskUtilities.VerifyAccess();
        await Task.WhenAny(waitFor.IgnoreExceptions()).ConfigureAwait(true);
        if (m_currentWave == currentWave && currentWave.Calculation == waitFor)
        {
            m_currentWave = null;
        }
        CalculationContext pendingCalculationContext = BuildPendingContext(pendingWave);
        m_pendingWave = null;
        var carry = EnsureCalculationRunning(pendingCalculationContext, pendingWave);
        if (carry?.Calculation is not { } task)
        {
            return CalculationResultSnapshot.Failed;
        }
        return await task.ConfigureAwait(true);
    }

    public event EventHandler<EventArgs>? CalculationStarted;

    public event EventHandler<AsyncCompletedEventArgs>? CalculationsCompleted;

    public event EventHandler<CalculateProgressChangedEventArgs>? CalculationsProgressChanged;

    public event EventHandler<PartialCalculationResult>? NodeCalculated;

    /// <summary>
    /// Raised only when the dirty flag actually flips; ManuscriptDataChanged is raised on every
    /// assignment.
    /// </summary>
    public event EventHandler<EventArgs>? IsManuscriptDirtyChanged;

    public event EventHandler<EventArgs>? CalculationDirtyChanged;

    public event EventHandler<EventArgs>? PendingCalculationDirtyChanged;

    public event EventHandler<EventArgs>? AnalysisTreeChanged;

    public event EventHandler<EventArgs>? AnalysisTreeDescriptionChanged;

    public event EventHandler<AnalysisPropertiesChangedEventArgs>? AnalysisPropertiesChanged;

    public event EventHandler<EventArgs>? ManuscriptDataChanged;

    /// <summary>
    /// Clearing the flag records the current tree and embed setting as the saved baseline that
    /// RestoreAnalysisPropertiesTreeSnapshot compares against. Every assignment raises
    /// ManuscriptDataChanged, even when the value is unchanged.
    /// </summary>
    public bool IsManuscriptDirty
    {
        get => m_isManuscriptDirty;

        set
        {
            if (m_isManuscriptDirty != value)
            {
                m_isManuscriptDirty = value;
                if (!value)
                {
                    m_lastSavedSnapshot = SettingsTree.GetAnalysisPropertiesTreeSnapshot();
                    m_lastSavedEmbedInHouseSeriesSnapshot = m_embedInHouseSeriesSnapshot;
                }
                OnIsManuscriptDirtyChanged(EventArgs.Empty);
            }
            OnManuscriptDataChanged();
        }
    }

    private void OnIsManuscriptDirtyChanged(EventArgs e) => IsManuscriptDirtyChanged?.Invoke(this, e);

    /// <summary>
    /// Records changes made while the controller is busy; the completion notification turns it into
    /// the dirty flag.
    /// </summary>
    public bool HasPendingCalculationDirty { get; private set; }

    public bool IsCalculating => m_calculationController.CalculateIsBusy;

    /// <summary>
    /// Nothing happens for the snapshot already in place. A structural change rebuilds the tree;
    /// otherwise only descriptions changed. The primary id is cleared when it no longer names an
    /// analysis. Dirty is recomputed against the saved baseline, so restoring the saved state, such
    /// as undoing back to it, makes the document clean again.
    /// </summary>
    public void RestoreAnalysisPropertiesTreeSnapshot(AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot snapshot)
    {
        if (snapshot == SettingsTree.GetAnalysisPropertiesTreeSnapshot())
        { return; }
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
            if (!TryGetAnalysisProperties(m_primaryAnalysisId, out var analysisProperties)
                || string.IsNullOrEmpty(analysisProperties.GetProperty<string>(PropertyItems.Analysis, null)))
            {
                m_primaryAnalysisId = Guid.Empty;
            }
        }
        NotifyCalculationsDirty();
        IsManuscriptDirty = !object.Equals(m_lastSavedSnapshot, snapshot)
            || m_lastSavedEmbedInHouseSeriesSnapshot != m_embedInHouseSeriesSnapshot;
    }

    public bool HasTemplate => m_templates != null;

    /// <summary>
    /// The condition passed to ProcessTemplates depends on whether the root analysis already has
    /// channels: FirstAdd without them, SubsequentAdds with them. A second entity is rejected
    /// unless the template definition allows multiple.
    /// </summary>
    public void AddTemplateEntity(string name) {
        if (m_templates == null)
        {
            throw new InvalidOperationException("There are no templates defined.");
        }
        bool hasChannels = AreThereAnyChannels();
        if (!CanAddMultipleTemplateEntities && hasChannels)
        {
            throw new InvalidOperationException("The templates do not accept more entities.");
        }
        ProcessTemplates(m_templates, hasChannels ? DocumentTemplateCondition.SubsequentAdds : DocumentTemplateCondition.FirstAdd, name);
    }

    public void ChangePrimaryTemplateEntity(string name) {
        if (m_templates == null)
        {
            throw new InvalidOperationException("There are no templates defined.");
        }
        ProcessTemplates(m_templates, DocumentTemplateCondition.PrimaryChanged, name);
    }

    public string TemplateParameterDescription { get; private set; } = null!;

    public bool CanAddMultipleTemplateEntities { get; private set; }

    /// <summary>
    /// The name is copied into the global calculation state at each run start, so a change marks
    /// calculations dirty.
    /// </summary>
    public string DocumentName { get => m_documentName; set { if (m_documentName != value) { m_documentName = value; NotifyCalculationsDirty(); } } }
    public bool EmbedInHouseSeriesSnapshot
    {
        get => m_embedInHouseSeriesSnapshot;
        set { if (m_embedInHouseSeriesSnapshot != value) { m_embedInHouseSeriesSnapshot = value; IsManuscriptDirty = true; } }
    }

    /// <summary>
    /// Element names are built from the prefix, for example "Region" gives RegionChangeSettings
    /// containing RegionChange entries. Entries with an empty primary name are skipped, and the
    /// region key may be null even though the tuple type does not say so.
    /// </summary>
    private static List<(string PrimaryName, string RegionKey)>? LoadKeyMetaChange(XElement document, string prefix) {
        string changeSettingsElement = prefix + "ChangeSettings";
        string changeElement = prefix + "Change";
        XElement? keymetaChanges = document.Element(DocumentXmlNamespace + changeSettingsElement);

        if (keymetaChanges != null)
        {
            var keymetaChange = new List<(string PrimaryName, string RegionKey)>();

            foreach (XElement element in keymetaChanges.Elements(DocumentXmlNamespace + changeElement))
            {
                string? primaryName = (string?)element.Element(DocumentXmlNamespace + "PrimaryName");
                string? regionKey = (string?)element.Element(DocumentXmlNamespace + "RegionKey");
                if (!primaryName.IsNullOrEmpty())
                {
                    keymetaChange.Add((primaryName!, regionKey!));
                }
            }

            return keymetaChange;
        }
        return null;
    }

    /// <summary>
    /// Nothing is written for null or empty settings, so reloading such a document yields null
    /// rather than an empty list.
    /// </summary>
    private static void StoreKeyMetaChange(XElement document, IReadOnlyList<(string PrimaryName, string RegionKey)>? changes)
    {
        if (changes != null && changes.Count > 0)
        {
            XElement regionChanges = new XElement(DocumentXmlNamespace + "RegionChangeSettings");
            foreach (var change in changes)
            {
                string primaryName = change.PrimaryName;
                string regionKey = change.RegionKey;

                XElement regionChange = new XElement(DocumentXmlNamespace + "RegionChange");
                regionChange.Add(new XElement(DocumentXmlNamespace + "PrimaryName", primaryName));
                regionChange.Add(new XElement(DocumentXmlNamespace + "RegionKey", regionKey));
                regionChanges.Add(regionChange);
            }

            document.Add(regionChanges);
        }
    }

    /// <summary>
    /// Saves a template form of the document: AddExpressionsToTemplate runs on the live tree with
    /// an empty list and ReplaceAll, the result is saved without embedded series, and the tree
    /// snapshot taken first is restored. That restore recomputes the dirty flag against the last
    /// save.
    /// </summary>
    public XElement SaveAsTemplate() {
        XElement document = new XElement(DocumentXmlNamespace + "CalculiDocument");
        document.Add(new XAttribute(XNamespace.Xmlns + "doc", DocumentXmlNamespace.NamespaceName));

        // save the tree and restore it afterwards
        AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot savedTree = SettingsTree.GetAnalysisPropertiesTreeSnapshot();
        this.AddExpressionsToTemplate([], AddOption.ReplaceAll);
        SaveToXml(document, false);
        RestoreAnalysisPropertiesTreeSnapshot(savedTree);

        document.RemoveRedundantNamespaces();
        return document;
    }

    public void SaveToXml(XElement document) {
        SaveToXml(document, m_embedInHouseSeriesSnapshot);
    }

    /// <summary>
    /// Writes the Analyses element in this order: document metadata, application version, string
    /// store, required version, required features, then the tree. All changes go to a clone, so the
    /// live settings tree stays untouched. Used functions, embedded series and lists come from the
    /// last announce; after ClearMetadata they are null and the root stores null for them.
    /// </summary>
    public void SaveToXml(XElement document, bool embedInHouseSeries) {
        XElement analysesRoot = new XElement(DocumentXmlNamespace + "Analyses");
        WriteToXml(analysesRoot, (ManuscriptDataModelSnapshot)GenerateSnapshot(), embedInHouseSeries);

        IApplicationInformation applicationInformation = m_resolver.Resolve<IApplicationInformation>();
        analysesRoot.Add(new XElement(DocumentXmlNamespace + "AppVersion", applicationInformation.ClientApplicationVersion.ToString()));

        var savedAnalysisTree = SettingsTree.Clone();
        var analysisPropertiesTreeSnapshot = savedAnalysisTree.GetAnalysisPropertiesTreeSnapshot();
        // The tree must have at least one root; First throws otherwise.
        Guid rootAnalysisId = analysisPropertiesTreeSnapshot.Roots.First().Value;
        AnalysisProperties rootProperties = analysisPropertiesTreeSnapshot.GetAnalysisProperties(rootAnalysisId);

        if (m_usedFunctions != null)
        {
            var usedFunctions = new SeriesListFunctionProperties();
            int index = 0;
            // Each used function is saved as a channel with a fresh channel id, and SortOrder
            // keeps its position in the list.
            foreach ((ParsedFunction function, bool isDirectlyUsed) in m_usedFunctions)
            {
                var item = new SeriesListFunctionChannelProperties
                {
                    ChannelId = Manuscript.CreateChannelId(),

                    Name = function.UpperName,
                    ParameterCount = function.ParameterCount,
                    Description = function.Definition.Description,
                    Expression = function.Definition.Expression,
                    SourceId = function.SourceId,
                    IsDirectlyUsedInDocument = isDirectlyUsed,
                    SortOrder = index++,
                };
                usedFunctions.Channels.Add(item);
            }
            // An empty-id wrapper serves only to turn the nested record into a property store; an
            // empty store is saved as null.
            var wrapper = new AnalysisProperties(Guid.Empty);
            wrapper.StoreNestedRecord(usedFunctions, m_converter);
            rootProperties.StoreProperty(PropertyItems.UsedFunctionProperties, wrapper.ManuscriptPropertyStore.IsEmpty ? null : wrapper.ManuscriptPropertyStore);
        }
        else
        {
            rootProperties.StoreProperty(PropertyItems.UsedFunctionProperties, null);
        }

        // Embedded series are written only when embedding is requested and the last announce
        // reported in-house series.
        if (embedInHouseSeries && m_usedInHouseSeries is { } usedInHouseSeries)
        {
            var embeddedSeries = CreateEmbeddedSeriesProperties(usedInHouseSeries);
            var wrapper = new AnalysisProperties(Guid.Empty);
            wrapper.StoreNestedRecord(embeddedSeries, m_converter);
            rootProperties.StoreProperty(PropertyItems.EmbeddedSeriesProperties, wrapper.ManuscriptPropertyStore.IsEmpty ? null : wrapper.ManuscriptPropertyStore);
        }
        else
        {
            rootProperties.StoreProperty(PropertyItems.EmbeddedSeriesProperties, null);
        }

        if (m_usedInHouseLists?.Count > 0)
        {
            var embeddedLists = new NestedItems<MyListPropertiesBase>();
            embeddedLists.Items.AddRange(m_usedInHouseLists);
            var wrapper = new AnalysisProperties(Guid.Empty);
            wrapper.StoreNestedRecord(embeddedLists, this.m_converter);
            rootProperties.StoreProperty(PropertyItems.EmbeddedLists, wrapper.ManuscriptPropertyStore.IsEmpty ? null : wrapper.ManuscriptPropertyStore);
        }
        else
        {
            rootProperties.StoreProperty(PropertyItems.EmbeddedLists, null);
        }

        savedAnalysisTree.StoreAnalysisProperties(rootProperties);

        // A fresh string store per save; ConvertPropertiesToReferences moves strings into it, and
        // only changed properties are stored back into the clone.
        var documentStringStore = m_stringStoreFactory();
        analysisPropertiesTreeSnapshot = savedAnalysisTree.GetAnalysisPropertiesTreeSnapshot();
        foreach (var properties in analysisPropertiesTreeSnapshot.Roots.SelectRecursive(m => m.Children).Select(m => analysisPropertiesTreeSnapshot.GetAnalysisProperties(m.Value)))
        {
            // AdjustForLegacy can raise the required version through the ref, so the
            // RequiredVersion written below includes these adjustments.
            bool changed = m_upgrade.AdjustForLegacy(properties, ref m_requiredVersion);
            if (documentStringStore.ConvertPropertiesToReferences(properties) || changed)
            {
                savedAnalysisTree.StoreAnalysisProperties(properties);
            }
        }
        analysesRoot.Add(documentStringStore.CreateStoreElement());

        if (RequiredVersion != null)
        {
            analysesRoot.Add(new XElement(DocumentXmlNamespace + "RequiredVersion", RequiredVersion));
        }
        // Null after ClearMetadata, in which case no features are written.
        if (RequiredFeatures != null)
        {
            foreach (string feature in RequiredFeatures)
            {
                analysesRoot.Add(new XElement(DocumentXmlNamespace + "RequiredFeature", feature));
            }
        }

        savedAnalysisTree.GetAnalysisPropertiesTreeSnapshot().SaveToXml(analysesRoot, m_converter);
        document.Add(analysesRoot);
    }

    /// <summary>
    /// References without series data or context identifier are skipped. Each kept series becomes a
    /// channel with a fresh id, its data serialized to an XML string, and its macro arguments
    /// copied.
    /// </summary>
    private SeriesListEmbeddedSeriesProperties CreateEmbeddedSeriesProperties(IEnumerable<EntityReference> usedInHouseSeries)
    {
        SeriesListEmbeddedSeriesProperties embeddedSeries = new SeriesListEmbeddedSeriesProperties();
        embeddedSeries.Channels.AddRange(usedInHouseSeries.Select((EntityReference seriesData) =>
        {
            if (seriesData.Series == null || seriesData.ContextIdentifier == null)
            {
                return null;
            }
            SeriesListEmbeddedSeriesChannelProperties embeddedSeriesItem = new SeriesListEmbeddedSeriesChannelProperties
            {
                ChannelId = Manuscript.CreateChannelId(),

                SourceId = seriesData.SourceId,
                PrimaryName = seriesData.ContextIdentifier.Name,
                Revision = seriesData.ContextIdentifier.Revision,
                SeriesData = m_seriesSerializer.SaveToXml(seriesData.Series, false, false, false, true).ToString()
            };
            embeddedSeriesItem.MacroArguments.Items.AddRange(seriesData.MacroArguments.Select(e => new SeriesListEmbeddedMacroArgument(e.SourceId, e.Identifier.Name)));
            return embeddedSeriesItem;
        }).WhereNotNull());
        return embeddedSeries;
    }

    /// <summary>
    /// A null argument falls back to the document's own EmbedInHouseSeriesSnapshot setting.
    /// </summary>
    public XDocument SaveToXmlDocument(bool? embedInHouseSeries)
    {
        XElement document = new XElement(DocumentXmlNamespace + "CalculiDocument");
        document.Add(new XAttribute(XNamespace.Xmlns + "doc", DocumentXmlNamespace.NamespaceName));
        SaveToXml(document, embedInHouseSeries ?? m_embedInHouseSeriesSnapshot);
        document.RemoveRedundantNamespaces(); // the save method export namespaces
        return new XDocument(document);
    }

    /// <summary>
    /// Adds a file dependency element for each embedded list that has a source, and only when the
    /// last announce found in-house lists.
    /// </summary>
    public void SaveListDependencies(XDocument document)
    {
        if (m_usedInHouseLists?.Count > 0)
        {
            document.Root!.Add(FileDependencies.ToXml(m_usedInHouseLists.Select((MyListPropertiesBase l) => l.Source).WhereNotNull()));
        }
    }

    public XElement SaveToXmlElement()
    {
        XElement document = new XElement(DocumentXmlNamespace + "CalculiDocument");
        document.Add(new XAttribute(XNamespace.Xmlns + "doc", DocumentXmlNamespace.NamespaceName));
        SaveToXml(document);
        return document;
    }

    /// <summary>
    /// Ignored after close or after a failed calculation set IsError. A null preference keeps the
    /// previous one. Rebuilding the tree marks calculations dirty and forces the calculation tree
    /// to be rebuilt on the next run.
    /// </summary>
    public void RefreshAll(CachePreference? cachePreference)
    {
        if (m_isClosed)
        { return; }
        if (IsError)
        { return; }
        m_logger.LogDebug($"RefreshAll: {cachePreference}");
        if (cachePreference.HasValue)
        {
            m_cachePreference = cachePreference;
        }
        ResetAnalysisTree();
    }

    public Guid FindFirstCapableAnalysis(AnalysisDataCapabilities capabilities) => FindFirstCapableAnalysis(GetAnalysisTreeRootOrThrow(), capabilities);

    public IEnumerable<Guid> FindAllCapableAnalyses(AnalysisDataCapabilities capabilities) => FindAllCapableAnalyses(GetAnalysisTreeRootOrThrow(), capabilities);

    /// <summary>
    /// Applies loaded template data, ids and settings, then walks every analysis of the loaded
    /// snapshot. Debug analyses and the marker with m_requiredVersionId are removed, and every
    /// other analysis is upgraded from the stored version, has its language set and its strings
    /// restored before being stored. Finally the tree is rebuilt and the result recorded as the
    /// saved baseline, so a freshly loaded document starts clean.
    /// </summary>
    public void LoadFromData(ManuscriptLoadData data) {
        if (data.Template is { } template)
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

        AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot snapshot = data.Snapshot;
        int version = data.Version;
        IDocumentStringStore stringStore = data.StringStore;

        SettingsTree.RestoreAnalysisPropertiesTreeSnapshot(snapshot);

        // Iterates the snapshot as loaded, so removals from the settings tree inside the loop do
        // not affect the enumeration.
        foreach (Guid id in snapshot.Roots.SelectMany(root => root.Values))
        {
            AnalysisProperties properties = snapshot.GetAnalysisProperties(id);
            if (string.Equals(properties.GetProperty<string>(PropertyItems.Analysis, m_converter), "Debug", StringComparison.Ordinal))
            {
                SettingsTree.RemoveAnalysis(id);
            }
            else if (id == m_requiredVersionId)
            {
                SettingsTree.RemoveAnalysis(id);
            }
            else
            {
                m_upgrade.Upgrade(version, properties);
                LanguageSetter?.SetLanguage(properties);
                stringStore.ConvertPropertiesToString(properties);
                SettingsTree.StoreAnalysisProperties(properties);
            }
        }

        ResetAnalysisTree();
        m_lastSavedSnapshot = SettingsTree.GetAnalysisPropertiesTreeSnapshot();
        m_lastSavedEmbedInHouseSeriesSnapshot = m_embedInHouseSeriesSnapshot;
    }

    /// <summary>
    /// Captures ids and a clone of the settings tree for autosave; Version is always the current
    /// DocumentVersion, whatever version the document was loaded from.
    /// </summary>
    public IAutoSaveSnapshot GenerateSnapshot()
    {
        return new ManuscriptDataModelSnapshot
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
    /// Empty ids are omitted, matching the loader's Guid.Empty default. The embed element is
    /// written when either the snapshot or the caller asks for it.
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

    /// <summary>
    /// Flattens the given trees depth-first; null input yields an empty sequence.
    /// </summary>
    private static IEnumerable<AnalysisTreeNode> EnumerateCalculationTreeNodes(IEnumerable<AnalysisTreeNode>? nodes)
    {
        return nodes?.SelectRecursive(n => n.Children) ?? [];
    }

    /// <summary>
    /// Requires a result for every node of the analysis tree and throws for the first one missing,
    /// so it is meant for use after a full calculation.
    /// </summary>
    public IReadOnlyList<AnalysisTreeNode> GetAllChartTreeNodes() {
        List<AnalysisTreeNode> result = [];

        foreach (AnalysisTreeNode analysisTreeNode in EnumerateCalculationTreeNodes(GetAnalysisTreeRootOrThrow().Yield()))
        {
            FullReadOnlyCalculationResult? calculationResult = GetCalculationResult(analysisTreeNode.AnalysisId) ?? throw new InvalidOperationException(FormattableString.Invariant($"Calculation result for {analysisTreeNode.AnalysisId} not found."));
            if (HasCapability(calculationResult, AnalysisDataCapabilities.Presentation))
            {
                result.Add(analysisTreeNode);
            }
        }
        return result;
    }

    /// <summary>
    /// Depth-first search that returns the parent of the node with the same id, or null when it is
    /// the root or not found.
    /// </summary>
    private static AnalysisTreeNode? FindCalculationParentNode(AnalysisTreeNode node, AnalysisTreeNode current, AnalysisTreeNode? parent)
    {
        if (node.AnalysisId == current.AnalysisId)
        {
            return parent;
        }
        else
        {
            return current.Children.Select(child => FindCalculationParentNode(node, child, current)).FirstOrDefault(x => x != null);
        }
    }

    /// <summary>
    /// The order matters: the tree is rebuilt before listeners hear of the change, calculations are
    /// marked dirty, and the calculation tree is flagged for a lazy rebuild. The loaded task is
    /// completed last, so waiting calculations see the new tree.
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
    /// While dirtiness is blocked nothing happens, and metadata is kept. Otherwise metadata is
    /// cleared. During a run the change is recorded as pending, because the completion notification
    /// later sets IsCalculationDirty from that flag.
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
    /// Resolves every analysis type recursively; a missing registration raises InvalidDataException
    /// naming the document and the type. Only the first root becomes AnalysisTreeRoot.
    /// </summary>
    private void BuildAnalysisTree()
    {
        IEnumerable<AnalysisTreeNode> BuildAnalysisTree(IEnumerable<IMultiTree<Guid>> ids)
        {
            AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot snapshot = SettingsTree.GetAnalysisPropertiesTreeSnapshot();
            List<AnalysisTreeNode> list = new List<AnalysisTreeNode>();
            foreach (var n in ids)
            {
                AnalysisProperties? properties = snapshot.GetAnalysisProperties(n.Value);
                string analysis = properties.GetProperty<string>(PropertyItems.Analysis, null);

                try
                {
                    list.Add(new AnalysisTreeNode(n.Value, m_resolver.Resolve<IAnalysisInformation>(analysis), new List<AnalysisTreeNode>(BuildAnalysisTree(n.Children))));
                }
                catch (global::Unity.ResolutionFailedException rfe)
                {
                    if (analysis == "MyCalculatedSeries")
                    {
                        throw new System.IO.InvalidDataException(
                            "An unexpected analysis of type My calculated series was found. Most likely a message/error was sent from Quanovel while the active document was a calculated series document.",
                            rfe);
                    }
                    throw new System.IO.InvalidDataException(
                        string.Format(CultureInfo.CurrentCulture,
                            "{0}: An unknown type of analysis was found: '{1}'. This document is probably created for a newer version of the application."
                            , DocumentName, analysis), rfe);
                }
            }
            return list;
        }

        AnalysisTreeRoot = BuildAnalysisTree(SettingsTree.GetAnalysisPropertiesTreeSnapshot().Roots).FirstOrDefault();
    }

    private void OnCalculationsStarted()
    {
        CalculationStarted?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Blocking only prevents becoming dirty; clearing the flag is always applied.
    /// </summary>
    private void OnCalculationDirtyChanged(bool isDirty)
    {
        m_logger.LogDebug($"OnCalculationDirtyChanged NewValue: {isDirty}, OldValue: {IsCalculationDirty}, Blocked: {IsCalculationDirtyBlocked}");
        if (isDirty && IsCalculationDirtyBlocked)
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

    private void OnAnalysisTreeChanged()
    {
        AnalysisTreeChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnAnalysisTreeDescriptionChanged()
    {
        AnalysisTreeDescriptionChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnManuscriptDataChanged()
    {
        ManuscriptDataChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Retires the current wave so it is not reused for later dirty requests. After a finished run,
    /// calculations stay dirty only if a change arrived during the run. A cancelled run leaves the
    /// dirty flag as it was, and the pending flag is always reset.
    /// </summary>
    private void CalculationCompletedNotification(object sender, CalculationCompletedState e)
    {
        if (m_isClosed)
        { return; }
        RetireCurrentWave();
        if (!e.Cancelled)
        {
            OnCalculationDirtyChanged(HasPendingCalculationDirty);
        }
        OnPendingCalculationDirtyChanged(false);
        CalculationsCompleted?.Invoke(this, e);
    }

    /// <summary>
    /// Does nothing when there is no current wave.
    /// </summary>
    private void RetireCurrentWave() => m_currentWave?.IsRetired = true;

    /// <summary>
    /// When every analysis has announced, metadata is derived unless a change arrived during the
    /// run. Announce waiters then get a copy of the results so far and the source is dropped, so
    /// the wave's end does not resolve it again.
    /// </summary>
    private void CalculateProgressChangedNotification(object sender, CalculateProgressChangedEventArgs e)
    {
        if (m_isClosed)
        { return; }
        if (e.AllAnnounced)
        {
            if (!HasPendingCalculationDirty)
            {
                LoadMetadataFromAnnounce(m_calculationResults);
            }
            if (m_currentWave != null)
            {
                m_currentWave.AnnounceCompletionSource?.TrySetResult(new CalculationResultSnapshot(true, new Dictionary<Guid, FullReadOnlyCalculationResult>(m_calculationResults)));
                m_currentWave.AnnounceCompletionSource = null;
            }
        }
        CalculationsProgressChanged?.Invoke(this, e);
    }

    private void NodeCalculatedNotification(object sender, PartialCalculationResult e)
    {
        if (m_isClosed)
        { return; }
        // Later results for the same analysis replace earlier ones.
        m_calculationResults[e.Result.AnalysisId] = e.Result;
        NodeCalculated?.Invoke(this, e);
    }

    /// <summary>
    /// Resets every value derived from announced results, so stale metadata is never saved after a
    /// change.
    /// </summary>
    private void ClearMetadata() {
        m_hasLoadedMetadataFromAnnounce = false;
        UnsuppressedDiscontinuedSeries = null;
        UnsuppressedAlternativeSeries = null;
        m_usedFunctions = null;
        m_usedInHouseSeries = null;
        m_usedInHouseLists = null;
        RequiredVersion = null;
        RequiredFeatures = null;
    }

    /// <summary>
    /// Derives the document metadata from the results once per clean period. Throws
    /// InvalidOperationException when the root has no result, before setting the flag, so a later
    /// call can try again. Features are unioned across all results, and the required version is the
    /// highest non-null one: [null, 2.0, 1.5] gives 2.0.
    /// </summary>
    private void LoadMetadataFromAnnounce(Dictionary<Guid, FullReadOnlyCalculationResult> results) {
        if (m_hasLoadedMetadataFromAnnounce)
        { return; }

        AnalysisTreeNode root = GetAnalysisTreeRootOrThrow();
        FullReadOnlyCalculationResult calcResult = results.GetValueOrDefault(root.AnalysisId) ?? throw new InvalidOperationException("Root calculation result not found");

        m_hasLoadedMetadataFromAnnounce = true;

        UnsuppressedDiscontinuedSeries = GetUnsuppressed(out bool hasDiscontinuedSeries, UnsuppressedSeriesType.Discontinued);
        UnsuppressedAlternativeSeries = GetUnsuppressed(out bool hasAlternativeSeries, UnsuppressedSeriesType.AlternativeSeries);
        HasDiscontinuedSeries = hasDiscontinuedSeries;
        HasAlternativeSeries = hasAlternativeSeries;

        IsUsingMissingFunctions = UsesMissingFunctions();
        m_usedFunctions = GetUsedFunctions();

        UsesEmbeddedSeries = calcResult.UsesEmbeddedSeries;
        UsesEmbeddedLists = calcResult.UsedEmbeddedLists?.Count > 0;

        m_usedInHouseSeries = calcResult.UsedInHouseSeries?.ToList();
        // DistinctBy keeps the first list for each source.
        m_usedInHouseLists = calcResult.UsedInHouseLists?.DistinctBy(l => l.Source).ToList();

        UsedSeriesNames = calcResult.UsedSeries;
        // A document counts as a macro document when any analysis in its tree is a
        // MacroOutputAnalysis.
        IsMacroDocument = EnumerateCalculationTreeNodes(root.Yield()).Any(n => n.AnalysisInformation.AnalysisName == "MacroOutputAnalysis");
        HashSet<string> usedFeatures = new HashSet<string>();
        foreach (var r in results.Values.Cast<FullReadOnlyCalculationResult>())
        {
            usedFeatures.AddRange(r.RequiredFeatures);
        }
        RequiredFeatures = usedFeatures;
        HasRevisionWarning = calcResult.HasRevisionWarning;

        Version? version = null;
        foreach (FullReadOnlyCalculationResult r in results.Values.Cast<FullReadOnlyCalculationResult>())
        {
            if (version == null)
            {
                version = r.RequiredVersion;
            }
            else if (version < r.RequiredVersion)
            {
                version = r.RequiredVersion;
            }
        }
        RequiredVersion = version;

        return;

        // Collects only functions whose name starts with '.' from analyses declaring the
        // UsedFunctions capability, and throws when an analysis type cannot be resolved.
        // Duplicates are merged by Equals, and a direct use anywhere marks the merged entry as
        // directly used.
        List<(ParsedFunction Function, bool IsDirectlyUsed)> GetUsedFunctions()
        {
            var functions = new List<(ParsedFunction Function, bool IsDirectlyUsed)>();
            foreach (FullReadOnlyCalculationResult r in results.Values)
            {
                IAnalysisInformation analysisInformation = GetAnalysisInformation(r.AnalysisId) ?? throw new InvalidOperationException("Could not find analysis information");
                if ((analysisInformation.OutputCapabilities & AnalysisDataCapabilities.UsedFunctions) == 0)
                {
                    continue;
                }
                foreach ((ParsedFunction function, bool isDirectlyUsed) in r.UsedFunctions.Where(f => f.Item1.Name.StartsWith('.')))
                {
                    int index = functions.FindIndex(p => object.Equals(p.Function, function));
                    if (index < 0)
                    {
                        functions.Add((function, isDirectlyUsed));
                    }
                    else if (isDirectlyUsed)
                    {
                        functions[index] = (function, true);
                    }
                }
            }
            return functions;
        }

        bool UsesMissingFunctions() => results.Values.Any(r => r.IsUsingMissingFunctions);

        // Per result, discontinued series names minus those the result suppresses; hasAnyToCheck
        // is true when any name remains.
        IEnumerable<string>? GetUnsuppressed(out bool hasAnyToCheck, UnsuppressedSeriesType seriesType)
        {
            var result = new List<string>();
            foreach (FullReadOnlyCalculationResult r in results.Values.Cast<FullReadOnlyCalculationResult>())
            {
                IReadOnlyCollection<(string Name, string ProviderName)> ss;
                if (seriesType == UnsuppressedSeriesType.Discontinued)
                {
                    if (!HasCapability(r, AnalysisDataCapabilities.DiscontinuedSeries))
                    {
                        continue;
                    }

                    ss = r.DiscontinuedSeries;
                }
                else
                {
                    // No calculation result carries alternative series.
                    continue;
                }
                result.AddRange(ss.Select(d => d.Name).Except(r.SuppressedDiscontinuedSeries));
            }
            hasAnyToCheck = result.Count != 0;
            return result;
        }
    }

    /// <summary>
    /// Declared non-nullable, but the backing field holds null after ClearMetadata or when no
    /// result reports a version.
    /// </summary>
    private Version RequiredVersion { get => m_requiredVersion; set => m_requiredVersion = value; }
    private Version? m_requiredVersion;
    private HashSet<string> RequiredFeatures { get; set; } = null!;

    /// <summary>
    /// Matches each analysis node to an old calculation node with the same id, so CreateTreeNode
    /// can keep its result; without old nodes every node is built fresh.
    /// </summary>
    public IReadOnlyList<CalculationTreeNode> BuildCalculationTree(IReadOnlyList<AnalysisTreeNode> roots, [MaybeNull] IReadOnlyCollection<CalculationTreeNode>? calculationNodes = null)
    {
        List<CalculationTreeNode> nodes = new List<CalculationTreeNode>(roots.Count);
        if (calculationNodes is not null)
        {
            foreach (var node in roots)
            {
                CalculationTreeNode? calcNode = calculationNodes.FirstOrDefault(x => x.AnalysisId == node.AnalysisId);
                nodes.Add(CreateTreeNode(node, calcNode));
            }
        }
        else
        {
            foreach (var node in roots)
            {
                nodes.Add(CreateTreeNode(node, null));
            }
        }
        return nodes;
    }

    /// <summary>
    /// An old result is kept only when the ids match and it belongs to this model's global state;
    /// otherwise the node is created without a result.
    /// </summary>
    private CalculationTreeNode CreateTreeNode(AnalysisTreeNode analysisNode, CalculationTreeNode? calculationNode)
    {
        if (calculationNode != null && calculationNode.AnalysisId == analysisNode.AnalysisId && calculationNode.CalculationResult.GlobalState == m_globalCalculationState)
        {
            return new CalculationTreeNode(m_resolver.Resolve<IAnalysis>(analysisNode.AnalysisInformation.AnalysisName), analysisNode.AnalysisId, calculationNode.CalculationResult, BuildCalculationTree(analysisNode.Children, calculationNode.Children), m_globalCalculationState);
        }
        return new CalculationTreeNode(m_resolver.Resolve<IAnalysis>(analysisNode.AnalysisInformation.AnalysisName), analysisNode.AnalysisId, BuildCalculationTree(analysisNode.Children, null), m_globalCalculationState);
    }

    /// <summary>
    /// Returns null when the document has no Templates element. Otherwise each Template is loaded
    /// in order, and the TemplateDefinition with its parameter's name, description and multiple
    /// flag is required.
    /// </summary>
    private static TemplateData? ReadTemplates(XContainer document) {
        var templatesData = document.Element(DocumentXmlNamespace + "Templates");
        if (templatesData == null)
        {
            return null;
        }

        var templates = new List<ManuscriptTemplate>();
        foreach (XElement node in templatesData.Elements(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Template"))
        {
            var aT = new ManuscriptTemplate();
            aT.LoadFromXml(node);
            templates.Add(aT);
        }

        var templateDefinition = document.ElementOrThrow(TemplateDefinitionXmlNamespace + "TemplateDefinition");
        var formalParameter = templateDefinition.ElementOrThrow(TemplateDefinitionXmlNamespace + "Parameter");

        return new TemplateData(templates, (string)formalParameter.ElementOrThrow(TemplateDefinitionXmlNamespace + "Name"), (string)formalParameter.ElementOrThrow(TemplateDefinitionXmlNamespace + "Description"), (bool)formalParameter.ElementOrThrow(TemplateDefinitionXmlNamespace + "Multiple"));
    }

    public sealed record TemplateData(List<ManuscriptTemplate> Templates, string Name, string Description, bool Multiple);

    /// <summary>
    /// Applies, in list order, every template marked Always or matching the condition.
    /// </summary>
    private void ProcessTemplates(List<ManuscriptTemplate> templates, DocumentTemplateCondition condition, string name) {
        foreach (ManuscriptTemplate documentTemplate in templates)
        {
            if (documentTemplate.When == DocumentTemplateCondition.Always || documentTemplate.When == condition)
            {
                ProcessTemplate(documentTemplate, name);
            }
        }
    }

    private void ProcessTemplate(ManuscriptTemplate documentTemplate, string name) {
        var namedIds = new Dictionary<string, string>();
        // save the tree and restore it afterwards
        var snapshot = SettingsTree.GetAnalysisPropertiesTreeSnapshot();
        foreach (AnalysisTemplate analysisTemplate in documentTemplate.AnalysisTemplates)
        {
            var analysisProperties = snapshot.GetAnalysisProperties(analysisTemplate.AnalysisId);
            var props = ProcessAnalysisTemplateProperties(analysisProperties.ManuscriptPropertyStore, analysisTemplate.PropertyTemplates, name, namedIds);
            SettingsTree.StoreAnalysisProperties(new AnalysisProperties(analysisProperties.Id, props));
        }
        NotifyCalculationsDirty();
        IsManuscriptDirty = true;
    }

    /// <summary>
    /// Applies the property templates in order to an immutable property tree and returns the new
    /// tree; nested property templates recurse with the same name map.
    /// </summary>
    private ImmutableSearchTree<string, object?> ProcessAnalysisTemplateProperties(ImmutableSearchTree<string, object?> properties, IEnumerable<IPropertyTemplate> templates, string entityName, IDictionary<string, string> namedIds) {
        foreach (IPropertyTemplate propertyTemplate in templates)
        {
            if (propertyTemplate is PropertiesTemplate subProperties)
            {
                switch (subProperties.Action)
                {
                    // Descends into the named nested tree, creating an empty one when missing.
                    case PropertiesTemplateAction.Named:
                        {
                            properties.TryGetValue(subProperties.Name, out object? val);
                            var props2 = (val as ImmutableSearchTree<string, object?>) ?? ImmutableSearchTree<string, object?>.Empty;
                            properties = properties.AddOrReplace(subProperties.Name, ProcessAnalysisTemplateProperties(props2, subProperties.PropertyTemplates, entityName, namedIds));
                            break;
                        }
                    // Creates a channel with a fresh id and registers it under the template name
                    // (a duplicate name throws) plus optional aliases with and without the "#ch"
                    // prefix. The channel takes the next ordinal and is stored under "#ch" plus
                    // its id.
                    case PropertiesTemplateAction.NewChannel:
                        {
                            string id = Manuscript.CreateChannelId();
                            namedIds.Add(subProperties.Name, id);
                            if (!string.IsNullOrEmpty(subProperties.ChannelIdWithoutPrefix))
                            {
                                namedIds[subProperties.ChannelIdWithoutPrefix] = id;
                            }
                            if (!string.IsNullOrEmpty(subProperties.ChannelIdWithPrefix))
                            {
                                namedIds[subProperties.ChannelIdWithPrefix] = "#ch" + id;
                            }
                            int ordinal = m_nextChannelOrdinal;
                            m_nextChannelOrdinal++;
                            var props2 = ProcessAnalysisTemplateProperties(ImmutableSearchTree<string, object?>.Empty, subProperties.PropertyTemplates, entityName, namedIds);
                            props2 = props2.AddOrReplace(ManuscriptPropertyItems.ChannelOrdinal, ordinal);
                            properties = properties.AddOrReplace("#ch" + id, props2);
                            break;
                        }
                    // Refers to a channel created earlier by NewChannel in the same template; an
                    // unknown name throws KeyNotFoundException.
                    case PropertiesTemplateAction.NamedChannel:
                        {
                            string id = namedIds[subProperties.Name];
                            properties.TryGetValue("#ch" + id, out object? val);
                            var props2 = (val as ImmutableSearchTree<string, object?>) ?? ImmutableSearchTree<string, object?>.Empty;
                            properties = properties.AddOrReplace("#ch" + id, ProcessAnalysisTemplateProperties(props2, subProperties.PropertyTemplates, entityName, namedIds));
                            break;
                        }
                    // Requires exactly one list, since Single throws otherwise. Removes the first
                    // channel and appends one for the quoted entity name with Index 0: channels
                    // [a, b] become [b, new].
                    case PropertiesTemplateAction.ReplaceFirstListChannel:
                        {
                            AnalysisProperties analysisProperties = properties.AsAnalysisProperties();
                            var listProps = analysisProperties.LoadRecord<SeriesListProperties>(Converter);
                            var channels = listProps.Lists.Lists.Single().Channels;
                            if (channels.Count != 0)
                            {
                                channels.RemoveAt(0);
                            }
                            channels.Add(new ListChannelProperties
                            {
                                AnalysisChannelId = Manuscript.CreateChannelId(),
                                Expression = Identifier.Quote(entityName),
                                Index = 0,
                                Key = Guid.NewGuid().ToString()
                            });
                            analysisProperties.StoreNestedRecord(listProps, Converter);
                            properties = analysisProperties.ManuscriptPropertyStore;
                            break;
                        }
                    // Counts entries in the first list that have an expression and uses that count
                    // as the new channel's index: two existing channels give Index 2. Unlike
                    // ReplaceFirstListChannel, the entity name is stored unquoted.
                    case PropertiesTemplateAction.ListChannel:
                        {
                            properties.TryGetValue(SeriesListPropertyItems.Lists, out object? lists);
                            var list = (lists as ImmutableSearchTree<string, object?>) ?? ImmutableSearchTree<string, object?>.Empty;
                            var listInfo = (list.Values.FirstOrDefault() as ImmutableSearchTree<string, object?>) ?? ImmutableSearchTree<string, object?>.Empty;
                            int count = 0;
                            foreach (object? value in listInfo.Values)
                            {
                                if (value is ImmutableSearchTree<string, object?> channelInfo && channelInfo.ContainsKey(SeriesPropertyItems.Expression))
                                {
                                    count++;
                                }
                            }
                            var listItemValue = ImmutableSearchTree<string, object?>.Empty
                                .Add(SeriesPropertyItems.Expression, entityName)
                                .Add("Index", count)
                                .Add("Key", Guid.NewGuid().ToString("N"));
                            string id = "#ch" + Guid.NewGuid().ToString("N");
                            listInfo = listInfo.AddOrReplace(id, listItemValue);
                            list = list.AddOrReplace(list.Key, listInfo);
                            properties = properties.AddOrReplace(SeriesListPropertyItems.Lists, list);
                            break;
                        }
                    default:
                        throw new InvalidOperationException("Unknown properties template action: " + subProperties.Action);
                }
            }
            else if (propertyTemplate is ValuePropertyTemplate valueTemplate)
            {
                object? value = valueTemplate.Value;
                // "@count" becomes the ordinal of the last created channel: after a NewChannel
                // took ordinal 3 the counter is 4, so the value is 3. "@" followed by a registered
                // name becomes that id, and any other value is stored as it is.
                if ("@count".Equals(value))
                {
                    value = m_nextChannelOrdinal - 1;
                }
                else if (value is string strValue && strValue.Length > 0 && strValue[0] == '@' && namedIds.TryGetValue(strValue.Substring(1), out string? nameId))
                {
                    value = nameId;
                }
                properties = properties.AddOrReplace(valueTemplate.Name, value);
            }
            else if (propertyTemplate is ParameterPropertyTemplate parameterTemplate)
            {
                // The quoted placeholder is replaced first so the already quoted entity name is
                // not wrapped in extra quotes. With parameter name P, "\"@P\"" and a bare @P both
                // become the quoted entity. A non-string value removes the property.
                string oldValue = '@' + m_templateParameterName;
                string newValue = Identifier.Quote(entityName);
                properties = parameterTemplate.Value is string strValue
                    ? properties.AddOrReplace(parameterTemplate.Name, strValue.Replace('"' + oldValue + '"', newValue).Replace(oldValue, newValue))
                    : properties.RemoveIfExists(parameterTemplate.Name);
            }
            else if (propertyTemplate is NamedIdPropertyTemplate namedIdTemplate)
            {
                // The value must name an id registered earlier in the same template; otherwise the
                // lookup throws.
                string newValue = namedIds[(string)namedIdTemplate.Value];
                properties = properties.AddOrReplace(namedIdTemplate.Name, newValue);
            }
            else
            {
                throw new InvalidOperationException("Unknown property template type: " + propertyTemplate.GetType());
            }
        }
        return properties;
    }

    /// <summary>
    /// Throws when no analysis tree is built; otherwise checks the root analysis's stored channels.
    /// </summary>
    private bool AreThereAnyChannels()
    {
        var rootAnalysisId = GetAnalysisTreeRootOrThrow().AnalysisId;
        var rootAnalysis = GetAnalysisPropertiesTreeSnapshot().GetAnalysisProperties(rootAnalysisId);
        return rootAnalysis.Channels.Any();
    }

    /// <summary>
    /// Pre-order search: a capable node wins over its descendants, earlier children over later
    /// ones; Guid.Empty when none qualifies.
    /// </summary>
    private static Guid FindFirstCapableAnalysis(AnalysisTreeNode analysisBranch, AnalysisDataCapabilities capabilities)
    {
        if ((analysisBranch.AnalysisInformation.OutputCapabilities & capabilities) != 0)
        {
            return analysisBranch.AnalysisId;
        }
        return analysisBranch.Children.Select(x => FindFirstCapableAnalysis(x, capabilities)).FirstOrDefault(x => x != Guid.Empty);
    }

    /// <summary>
    /// Capable descendants come first, then the node itself; Union drops duplicates.
    /// </summary>
    private static IEnumerable<Guid> FindAllCapableAnalyses(AnalysisTreeNode analysisBranch, AnalysisDataCapabilities capabilities)
    {
#pragma warning disable CA2000
        IEnumerable<Guid> children = analysisBranch.Children.SelectMany(x => FindAllCapableAnalyses(x, capabilities));
        if ((analysisBranch.AnalysisInformation.OutputCapabilities & capabilities) != 0)
        {
            return children.Union(analysisBranch.AnalysisId.Yield());
        }
        return children;
#pragma warning restore CA2000
    }

    /// <summary>
    /// Searches the built analysis tree, not the settings tree, and throws when no tree is built.
    /// </summary>
    public bool Exists(Guid analysisId)
    {
        return EnumerateCalculationTreeNodes(GetAnalysisTreeRootOrThrow().Yield()).Any(n => n.AnalysisId == analysisId);
    }

    public bool NeedsRecalculation(CalculationContext? calculationContext)
    {
        return NeedsRecalculationRelativeTo(m_currentWave, calculationContext);
    }

    /// <summary>
    /// Decides whether a wave cannot serve a request. The cache check comes first: AvoidCache, a
    /// cutoff where the wave had none, or a later cutoff all need a run, and a missing preference
    /// counts as DownloadIfExpired. Past that, a full wave or no wave serves anything, a null
    /// context needs a run, and an announce-only wave cannot serve a full request. A target-free
    /// wave serves it, and otherwise every requested target must be covered by a current one.
    /// </summary>
    private bool NeedsRecalculationRelativeTo(CalculationWave? wave, CalculationContext? calculationContext)
    {
        TaskUtilities.VerifyAccess();

        CachePreference cachePreference = wave?.CachePreference ?? ZallaRen.Communication.CachePreference.DownloadIfExpired;
        CachePreference newCachePreference = calculationContext?.CachePreference ?? ZallaRen.Communication.CachePreference.DownloadIfExpired;
        // Example: wave cutoff 10:00, request cutoff 11:00 gives true; the reverse falls through
        // to the target checks.
        if (newCachePreference == ZallaRen.Communication.CachePreference.AvoidCache || (cachePreference.Cutoff == null && newCachePreference.Cutoff != null) || cachePreference.Cutoff < newCachePreference.Cutoff)
        {
            m_logger.LogDebug($"NeedsRecalculation true; CachePrefernce {cachePreference} - {newCachePreference}");
            return true;
        }

        if (wave == null || (wave is { CalculationType: CalculationKind.CalculateAll}))
        {
            m_logger.LogDebug("NeedsRecalculation false; current calculation calculates all");
            return false;
        }

        if (calculationContext == null)
        {
            return true;
        }

        if (wave.OnlyAnnounce && !calculationContext.OnlyAnnounce)
        {
            return true;
        }

        HashSet<Guid> currentTargets = wave.TargetAnalyses ?? [];

        if (currentTargets.Count == 0)
        {
            m_logger.LogDebug($"NeedsRecalculation false; current calculation {(wave.OnlyAnnounce ? "announces" : "calculates")} target");
            return false;
        }

        HashSet<Guid> requestedTargets = calculationContext.TargetAnalyses ?? [];

        // An empty request against a targeted wave is not covered, so it falls through to true.
        if (requestedTargets.Count > 0 && requestedTargets.All(requested => currentTargets.Any(current => IsAncestorOrSelf(current, requested))))
        {
            m_logger.LogDebug($"NeedsRecalculation false; current calculation {(wave.OnlyAnnounce ? "announces" : "calculates")} target");
            return false;
        }

        m_logger.LogDebug($"NeedsRecalculation true; current calculation targets [{string.Join(",", currentTargets)}] and requested targets [{string.Join(",",requestedTargets)}]");
        return true;

        // Looks the requested node up in the analysis tree; an id that is not found counts as not
        // covered.
        bool IsAncestorOrSelf(Guid source, Guid target)
        {
            var n = EnumerateCalculationTreeNodes(GetAnalysisTreeRootOrThrow().Yield()).FirstOrDefault(n => n.AnalysisId == target);
            return n?.IsParentOfOrSame(source) == true;
        }
    }

    /// <summary>
    /// An already cancelled token throws before anything starts; a closed model returns Failed.
    /// Waits until the document is loaded, then attaches the caller to whichever wave serves the
    /// request.
    /// </summary>
    private async Task<CalculationResultSnapshot> CalculateTask(CalculationContext? calculationContext, CancellationToken cancellationToken)
    {
        TaskUtilities.VerifyAccess();
        cancellationToken.ThrowIfCancellationRequested();
        if (m_isClosed)
        {
            return CalculationResultSnapshot.Failed;
        }
        await m_isLoadedTask.Task.ConfigureAwait(true);
        var task = EnsureCalculationRunning(calculationContext, null);

        if (task?.Calculation == null)
        {
            return CalculationResultSnapshot.Failed;
        }

        return await TrackRider(task, task.Calculation, cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// A finished wave returns its full result. Otherwise all announce callers share one completion
    /// source, resolved when everything has announced or when the wave ends.
    /// </summary>
    private async Task<CalculationResultSnapshot> AnnounceTask(CalculationContext? calculationContext, CancellationToken cancellationToken)
    {
        TaskUtilities.VerifyAccess();
        if (m_isClosed)
        {
            return CalculationResultSnapshot.Failed;
        }
        await m_isLoadedTask.Task.ConfigureAwait(true);
        var wave = EnsureCalculationRunning(calculationContext, null);
        if (wave == null)
        {
            return CalculationResultSnapshot.Failed;
        }
        if (wave.Calculation.IsCompleted)
        {
            return await TrackRider(wave, wave.Calculation, cancellationToken).ConfigureAwait(true);
        }

        wave.AnnounceCompletionSource ??= new TaskCompletionSource<CalculationResultSnapshot>();
        return await TrackRider(wave, wave.AnnounceCompletionSource.Task, cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Autosave state captured by GenerateSnapshot; it owns a clone of the settings tree, so
    /// writing it later does not touch the live document.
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
        /// Writes metadata without forcing the embed flag, then runs the legacy adjustment on each
        /// analysis of the clone and stores it back before saving the tree. Unlike SaveToXml, no
        /// string store, application version, required version or features are written, and the
        /// version computed here is discarded.
        /// </summary>
        public void WriteAutoSaveXml(XElement element)
        {
            XElement analysesRoot = new XElement(DocumentXmlNamespace + "Analyses");
            WriteToXml(analysesRoot, this, false);

            Version version = new Version();
            var analysisPropertiesTreeSnapshot = Settings.GetAnalysisPropertiesTreeSnapshot();
            foreach (var properties in analysisPropertiesTreeSnapshot.Roots.SelectRecursive(m => m.Children).Select(m => analysisPropertiesTreeSnapshot.GetAnalysisProperties(m.Value)))
            {
                Parent.m_upgrade.AdjustForLegacy(properties, ref version);
                Settings.StoreAnalysisProperties(properties);
            }
            Settings.GetAnalysisPropertiesTreeSnapshot().SaveToXml(analysesRoot, Parent.m_converter);
            element.Add(analysesRoot);
        }
    }
}
