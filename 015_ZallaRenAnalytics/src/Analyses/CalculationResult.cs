/*
 * Holds one analysis's calculated output: time-series and ordinal channel groups, lists, report
 * grid, matrix and HTML report, plus bookkeeping on the functions, series, lists, features and
 * version the calculation used. Most mutators pass two gates: the object must be made writable
 * with MakeReadWrite, and the state must be Unannounced (report and matrix only reject Ready, and
 * the version only rejects Announced). InitiateForNewData must run before a calculation records
 * anything, because it creates the tracking collections and draws a fresh tag. A single lock
 * guards the channel-settings dictionary, report data, matrix, used functions and version.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Utilities;
using DocumentVariable = ZallaRen.AnalyticsProperties.Analyses.DocumentVariable;

namespace ZallaRen.Analytics.Analyses {
/// <summary>
/// Sealed, so the nested collection wrapper and the comparer below are the only helpers that reach
/// its private state.
/// </summary>
public sealed class CalculationResult {
	/// <summary>
	/// Keyed by each settings object's Id, as StoreInternalChannelSettings writes it, and looked up
	/// by channel id in FindInternalChannelSettings.
	/// </summary>
	private readonly Dictionary<string, InternalChannelSettings> m_internalSettingsByAnalysisId =
		new Dictionary<string, InternalChannelSettings>();

	private readonly object m_lock = new object();
	private object m_internalSettings;
	/// <summary>
	/// Starts read-only, so every guarded setter throws until MakeReadWrite is called.
	/// </summary>
	private bool m_isReadOnly = true;
	/// <summary>
	/// Null until InitiateForNewData; the flag is true once a function has been used directly
	/// rather than only through another function.
	/// </summary>
	private List<(ParsedFunction ParsedFunction, bool IsUsed)> m_usedFunctions;

	private CalculationResultCollection<(string FullSchemeCode, string FullSchemeDescription)>
		m_discontinuedSeries;

	private CalculationResultCollection<string> m_suppressedDiscontinuedSeries;
	private bool m_usesEmbeddedSeries;
	private HashSet<SeriesList.EntityReference> m_usedInHouseSeries;
	private HashSet<string> m_usedSeries;
	private long m_calculationTag;
	private ReportGridData m_reportGridData;
	private MatrixResult m_matrixResult;
	/// <summary>
	/// Process-wide counter shared by all instances and advanced only through GetNewCalculationTag.
	/// </summary>
	private static long CalculationTagCounter;

	/// <summary>
	/// A fresh result starts Unannounced with its own tag, and its channel groups start empty.
	/// </summary>
	public CalculationResult(Guid analysisId, GlobalCalculationState globalState)
		: this(globalState) {
		CalculationResultState = CalculationResultState.Unannounced;
		m_calculationTag = GetNewCalculationTag();
		AnalysisId = analysisId;
	}

	/// <summary>
	/// Carries state, tag, writability, variables, settings and report across to a new global
	/// state, but the channel groups start empty and the tracking collections other than used
	/// functions stay null.
	/// </summary>
	public CalculationResult(CalculationResult calculationResult, GlobalCalculationState globalState)
		: this(globalState) {
		CalculationResultState = calculationResult.CalculationResultState;
		m_calculationTag = calculationResult.CalculationTag;
		AnalysisId = calculationResult.AnalysisId;
		m_isReadOnly = calculationResult.IsReadOnly;
		VariableLookup = calculationResult.VariableLookup;
		m_internalSettings = calculationResult.InternalSettings;

		if (calculationResult.m_usedFunctions != null) {
			// A new list is built so that functions added to the copy do not appear in the
			// source's list.
			m_usedFunctions = new List<(ParsedFunction ParsedFunction, bool IsUsed)>(
				calculationResult.m_usedFunctions.Count);

			m_usedFunctions.AddRange(calculationResult.m_usedFunctions);
		}

		IsUsingMissingFunctions = calculationResult.IsUsingMissingFunctions;

		// Entries are copied one by one, so later stores or removals on either dictionary do not
		// affect the other.
		foreach (var item in calculationResult.m_internalSettingsByAnalysisId) {
			m_internalSettingsByAnalysisId.Add(item.Key, item.Value);
		}

		m_reportGridData = calculationResult.ReportGridData;
		HtmlReport = calculationResult.HtmlReport;
	}

	/// <summary>
	/// Each group and the list result receive this instance as their owner.
	/// </summary>
	private CalculationResult(GlobalCalculationState globalState) {
		TimeSeries = new CalculationResultGroup(this);
		OrdinalSeries = new CalculationResultGroup(this);
		Lists = new ListCalculationResult(this);
		GlobalState = globalState;
		VariableLookup = new Dictionary<string, DocumentVariable>();
	}

	/// <summary>
	/// Takes only the analysis id and variables from the read-only result, then starts Unannounced
	/// with a new tag and empty groups.
	/// </summary>
	public CalculationResult(
		ReadOnlyCalculationResult readOnlyCalculationResult,
		GlobalCalculationState globalState)
		: this(readOnlyCalculationResult.AnalysisId, globalState) {
		TimeSeries = new CalculationResultGroup(this);
		OrdinalSeries = new CalculationResultGroup(this);
		Lists = new ListCalculationResult(this);
		GlobalState = globalState;
		VariableLookup = readOnlyCalculationResult.VariableLookup;
	}

	public GlobalCalculationState GlobalState { get; }

	public bool IsReadOnly => m_isReadOnly;

	public CalculationResultGroup TimeSeries { get; }

	public CalculationResultGroup OrdinalSeries { get; }

	public IReadOnlyDictionary<string, DocumentVariable> VariableLookup { get; private set; }

	public ListCalculationResult Lists { get; }

	/// <summary>
	/// Each list that passes the filter is rebuilt as a new list result and stored in the target;
	/// the channel groups are not touched.
	/// </summary>
	public void CopyLists(
		CalculationResult target,
		Func<ListChannelCalculationResult, bool> filter) {
		foreach (var list in Lists.ListChannelCalculationResults.Where(filter)) {
			target.Lists.StoreListChannelCalculationResult(
				new ListChannelCalculationResult(list, list.IsOrdinal, null));
		}
	}

	/// <summary>
	/// Channels without a list are skipped, and the rest are grouped by list id. For example, A and
	/// B in L1 and C in no list give one group, L1 with A and B, so the target receives L1 cut down
	/// to those two channels.
	/// </summary>
	public void CopyPassThroughLists(CalculationResult target, IEnumerable<ChannelCalculationResult> passThroughChannels) {
		var passThroughLists = passThroughChannels
			.Where(c => c.ListId != null)
			.GroupBy(c => c.ListId);

		foreach (var group in passThroughLists) {
			var list = Lists.ListFromListId(group.Key);

			target.StoreList(list, group);
		}
	}

	public void CopyVariables(CalculationResult target) {
		target.VariableLookup = VariableLookup;
	}

	/// <summary>
	/// Stores a copy of the list that keeps only the given items, ordered by their position in the
	/// source list, each with its matching metadata. For example, ChannelIds [x, y, z] with items z
	/// and x give indices 2 and 0, which stores x then z with Items[0] and Items[2].
	/// </summary>
	public void StoreList(
		ListChannelCalculationResult list,
		IEnumerable<ChannelCalculationResult> listItems) {
		var reorderedChannelIds = new List<string>();
		var reorderedChannelMeta = new List<ListChannelMetadata>();

		var reorderedItems = listItems
			.Select(c => (c, Index: ReadOnlyListExtensions.IndexOf(list.ChannelIds, c.Id)))
			.Select(t => (t.Item1, t.Index, list.ListMeta.Items[t.Index]))
			.OrderBy(t => t.Index);

		foreach (var (channel, index, meta) in reorderedItems) {
			reorderedChannelIds.Add(channel.Id);
			reorderedChannelMeta.Add(meta);
		}

		Lists.StoreListChannelCalculationResult(
			new ListChannelCalculationResult(list, reorderedChannelIds,
				new ListMetadata(list.ListMeta, reorderedChannelMeta, null)));
	}

	/// <summary>
	/// Time-series channels come first, then ordinal ones.
	/// </summary>
	public IEnumerable<ChannelCalculationResult> AllChannelCalculationResults =>
		TimeSeries.ChannelCalculationResults.Concat(OrdinalSeries.ChannelCalculationResults);

	/// <summary>
	/// If both groups hold the id, the time-series channel wins.
	/// </summary>
	public ChannelCalculationResult FindChannelCalculationResult(string channelId) {
		return TimeSeries.FindChannelCalculationResult(channelId) ??
			   OrdinalSeries.FindChannelCalculationResult(channelId);
	}

	/// <summary>
	/// A listed channel yields "channel, list", for example "GDP, Europe". An unlisted channel
	/// yields its own description. An id that matches no channel falls back to the description of a
	/// list with that id, and a null id returns null.
	/// </summary>
	public string FindRelativeChannelDescription(string channelId) {
		if (channelId == null) return null;

		var channel = FindChannelCalculationResult(channelId);

		if (channel?.ListId != null) {
			var list = Lists.ListFromListId(channel.ListId);

			return channel.Description + ", " + list.Description;
		}

		return channel?.Description ??
			   Lists.ListFromListId(channelId)?.Description;
	}

	/// <summary>
	/// Returns null when no settings are stored under the id, because TryGetValue leaves the out
	/// value at its default.
	/// </summary>
	[return: MaybeNull]
	public InternalChannelSettings FindInternalChannelSettings(string channelId) {
		lock (m_lock) {
			m_internalSettingsByAnalysisId.TryGetValue(channelId, out var internalSettings);

			return internalSettings;
		}
	}

	/// <summary>
	/// Storing settings with an Id that already exists replaces the earlier entry.
	/// </summary>
	public void StoreInternalChannelSettings(InternalChannelSettings settings) {
		ArgumentNullExceptionEx.ThrowIfNull(settings, nameof(settings));

		lock (m_lock) {
			if (CalculationResultState != CalculationResultState.Unannounced) {
				throw new InvalidOperationException(
					"Channel settings cannot be modified after the data is announced.");
			}

			if (IsReadOnly) {
				throw new InvalidOperationException(
					"Channel settings can only be modified in the owning analysis announce or calculate.");
			}

			m_internalSettingsByAnalysisId[settings.Id] = settings;
		}
	}

	/// <summary>
	/// Removal goes by the settings' Id; an absent Id changes nothing.
	/// </summary>
	public void RemoveInternalChannelSettings(InternalChannelSettings settings) {
		ArgumentNullExceptionEx.ThrowIfNull(settings, nameof(settings));

		lock (m_lock) {
			if (CalculationResultState != CalculationResultState.Unannounced) {
				throw new InvalidOperationException(
					"Channel settings cannot be modified after the data is announced.");
			}

			if (IsReadOnly) {
				throw new InvalidOperationException(
					"Channel settings can only be modified in the owning analysis announce or calculate.");
			}

			m_internalSettingsByAnalysisId.Remove(settings.Id);
		}
	}

	public void ClearInternalChannelSettings() {
		lock (m_lock) {
			if (CalculationResultState != CalculationResultState.Unannounced) {
				throw new InvalidOperationException(
					"Channel settings cannot be modified after the data is announced.");
			}

			if (IsReadOnly) {
				throw new InvalidOperationException(
					"Channel settings can only be modified in the owning analysis announce or calculate.");
			}

			m_internalSettingsByAnalysisId.Clear();
		}
	}

	/// <summary>
	/// A live view of the dictionary's values, read without taking the lock.
	/// </summary>
	public IEnumerable<InternalChannelSettings> InternalChannelSettings =>
		m_internalSettingsByAnalysisId.Values;

	/// <summary>
	/// Succeeds only while the result is writable and Unannounced, since InternalSettings demands
	/// writability and the final ClearInternalChannelSettings demands both.
	/// </summary>
	public void ClearAll() {
		TimeSeries?.ClearCalculationResult();
		OrdinalSeries?.ClearCalculationResult();
		Lists?.ClearCalculationResult();
		MatrixResult = null;
		ReportGridData = null;
		AnalysisProperties = null;
		InternalSettings = null;
		ClearInternalChannelSettings();
	}

	/// <summary>
	/// Drops only the analysis properties; channel results and settings stay.
	/// </summary>
	public void ClearAllCalculationState() {
		AnalysisProperties = null;
	}

	/// <summary>
	/// Guarded only by writability, not by the calculation state.
	/// </summary>
	public object InternalSettings {
		get => m_internalSettings;
		set {
			if (IsReadOnly) {
				throw new InvalidOperationException(
					"Internal settings can only be modified in the owning analysis announce or calculate.");
			}

			m_internalSettings = value;
		}
	}

	/// <summary>
	/// Plain cast. A mismatched type throws InvalidCastException, and a null value cast to a value
	/// type throws NullReferenceException.
	/// </summary>
	public T CastInternalSettings<T>() {
		return (T)m_internalSettings;
	}

	/// <summary>
	/// The gates are checked before the lock; the recursive walk then runs under it, with every
	/// top-level function counted as directly used.
	/// </summary>
	public void AddUsedFunctions(IEnumerable<ParsedFunction> functions) {
		if (m_usedFunctions == null) {
			throw new InvalidOperationException("The calculation result must have been initialized.");
		}

		if (CalculationResultState != CalculationResultState.Unannounced) {
			throw new InvalidOperationException(
				"Used functions cannot be modified after the data is announced.");
		}

		if (IsReadOnly) {
			throw new InvalidOperationException(
				"Used functions can only be modified in the owning analysis announce.");
		}

		lock (m_lock) {
			AddUsedFunctions(functions, true);
		}
	}

	/// <summary>
	/// Functions with a SourceId are recorded, and their nested functions are walked as indirect
	/// uses. Functions without a SourceId are not recorded, but their nested functions count as
	/// direct uses. Known functions are not walked again. For example, a direct F that uses G
	/// records (F, true) and (G, false); a later direct use of G turns it into (G, true), and a
	/// true flag never goes back to false.
	/// </summary>
	private void AddUsedFunctions(IEnumerable<ParsedFunction> functionLookupResults,
		bool isDirectlyUsed) {
		foreach (var result in functionLookupResults) {
			var lookupIndex =
				m_usedFunctions.FindIndex(t => Equals(t.ParsedFunction, result));
			if (lookupIndex < 0) {
				if (result.SourceId != null) {
					m_usedFunctions.Add((result, isDirectlyUsed));
				}

				AddUsedFunctions(result.UsedFunctions, result.SourceId == null);
			}

			if (result.SourceId != null) {
				if (lookupIndex >= 0 && isDirectlyUsed) {
					m_usedFunctions[lookupIndex] = (m_usedFunctions[lookupIndex].ParsedFunction, true);
				}
			}
		}
	}

	/// <summary>
	/// Null until InitiateForNewData has run.
	/// </summary>
	public IReadOnlyCollection<(ParsedFunction ParsedFunction, bool IsUsed)>
		UsedFunctions => m_usedFunctions;

	public ICollection<(string FullSchemeCode, string FullSchemeDescription)>
		DiscontinuedSeries => m_discontinuedSeries;

	public ICollection<string> SuppressedDiscontinuedSeries => m_suppressedDiscontinuedSeries;

	/// <summary>
	/// Same two gates as the other announce-time flags.
	/// </summary>
	public bool UsesEmbeddedSeries {
		get => m_usesEmbeddedSeries;
		set {
			if (CalculationResultState != CalculationResultState.Unannounced) {
				throw new InvalidOperationException(
					"Missing functions cannot be modified after the data is announced.");
			}

			if (IsReadOnly) {
				throw new InvalidOperationException(
					"Missing functions can only be modified in the owning analysis announce.");
			}

			m_usesEmbeddedSeries = value;
		}
	}

	public bool HasRevisionWarning {
		get => m_hasRevisionWarning;
		set {
			if (CalculationResultState != CalculationResultState.Unannounced) {
				throw new InvalidOperationException(
					"Revision warning cannot be modified after the data is announced.");
			}

			if (IsReadOnly) {
				throw new InvalidOperationException(
					"Revision warning can only be modified in the owning analysis announce.");
			}

			m_hasRevisionWarning = value;
		}
	}

	/// <summary>
	/// A plain HashSet with no wrapper, so additions skip the state checks and duplicates are
	/// ignored.
	/// </summary>
	public ICollection<string> UsedSeries => m_usedSeries;

	/// <summary>
	/// Entries count as equal only when their ContextIdentifier is the same instance, as the
	/// comparer below defines.
	/// </summary>
	public ICollection<SeriesList.EntityReference> UsedInHouseSeries => m_usedInHouseSeries;

	public ICollection<MyListPropertiesBase> UsedInHouseLists { get; private set; }

	public ICollection<MyListProperties> UsedEmbeddedLists { get; private set; }

	public ICollection<string> RequiredFeatures { get; private set; }

	/// <summary>
	/// Changes on each InitiateForNewData; copies keep the source's tag.
	/// </summary>
	public long CalculationTag => m_calculationTag;

	public Guid AnalysisId { get; }

	public DateTime TimestampLastProcessingStart { get; set; }

	/// <summary>
	/// The checks run in order: state, then null properties, then id match, then writability. It
	/// replaces every tracking collection with an empty one and resets the version and report.
	/// </summary>
	public void InitiateForNewData(
		AnalysisProperties analysisProperties,
		IReadOnlyDictionary<string, DocumentVariable> variableLookup) {
		if (CalculationResultState != CalculationResultState.Unannounced) {
			throw new InvalidOperationException(
				"Channel results cannot be modified after the data is announced.");
		}

		ArgumentNullExceptionEx.ThrowIfNull(analysisProperties, nameof(analysisProperties));

		if (analysisProperties.Id != AnalysisId) {
			throw new ArgumentException("The analysis Id must match.", nameof(analysisProperties));
		}

		if (IsReadOnly) {
			throw new InvalidOperationException(
				"Calculation results can only be initialized for new data in the owning analysis announce or calculate.");
		}

		m_usedFunctions = new List<(ParsedFunction, bool)>();
		m_discontinuedSeries =
			new CalculationResultCollection<(string, string)>(this,
				new List<(string, string)>(), "Discontinued series");
		m_suppressedDiscontinuedSeries =
			new CalculationResultCollection<string>(this, new List<string>(),
				"Suppressed discontinued series");
		m_usedInHouseSeries =
			new HashSet<SeriesList.EntityReference>(
				new UsedInHouseSeriesEqualityComparer());
		m_usedSeries = new HashSet<string>();
		UsedInHouseLists = new CalculationResultCollection<MyListPropertiesBase>(this,
			new List<MyListPropertiesBase>(), "Used in-house lists.");
		UsedEmbeddedLists = new CalculationResultCollection<MyListProperties>(this,
			new List<MyListProperties>(), "Used embedded lists.");
		RequiredFeatures = new CalculationResultCollection<string>(this,
			new List<string>(), "Required features");
		m_requiredVersion = null;
		// This goes through the guarded setter, which takes the lock and passes because the state
		// is Unannounced.
		ReportGridData = null;
		HtmlReport = (null, null);
		VariableLookup = variableLookup;
		AnalysisProperties = analysisProperties;
		// A new tag marks the start of a fresh data set.
		m_calculationTag = GetNewCalculationTag();
	}

	public AnalysisProperties AnalysisProperties { get; private set; }

	/// <summary>
	/// Writable in any state except Ready, so the report can still be set after announcement,
	/// during calculation.
	/// </summary>
	public ReportGridData ReportGridData {
		[return: MaybeNull]
		get => m_reportGridData;
		[param: AllowNull]
		set {
			lock (m_lock) {
				if (CalculationResultState == CalculationResultState.Ready) {
					throw new InvalidOperationException(
						"Report data cannot be modified once calculations are done.");
				}

				if (IsReadOnly) {
					throw new InvalidOperationException(
						"Report data can only be modified in the owning analysis announce or calculate.");
				}

				m_reportGridData = value;
			}
		}
	}

	/// <summary>
	/// Not guarded by state or writability.
	/// </summary>
	public (Lazy<Task<string>> HtmlTask, IDisposable Cleanup) HtmlReport { get; set; }

	/// <summary>
	/// Same rule as the report data: writable until Ready, and only while read-write.
	/// </summary>
	public MatrixResult MatrixResult {
		[return: MaybeNull]
		get => m_matrixResult;
		[param: AllowNull]
		set {
			lock (m_lock) {
				if (CalculationResultState == CalculationResultState.Ready) {
					throw new InvalidOperationException(
						"Matrix cannot be modified once calculations are done.");
				}

				if (IsReadOnly) {
					throw new InvalidOperationException(
						"Matrix can only be modified in the owning analysis announce or calculate.");
				}

				m_matrixResult = value;
			}
		}
	}

	/// <summary>
	/// Opens the guarded setters; pairs with MakeReadOnly once the owning analysis finishes.
	/// </summary>
	public void MakeReadWrite() {
		m_isReadOnly = false;
	}

	public void MakeReadOnly() {
		m_isReadOnly = true;
	}

	/// <summary>
	/// Interlocked.Increment gives concurrent callers distinct tags. The value -1 is reached only
	/// after the long counter wraps, and the retry then yields 0.
	/// </summary>
	private static long GetNewCalculationTag() {
		var newTag = Interlocked.Increment(ref CalculationTagCounter);

		// -1 is never handed out as a tag.
		if (newTag == -1) {
			return GetNewCalculationTag();
		}

		return newTag;
	}

	/// <summary>
	/// Unguarded; the checks elsewhere read this value but never set it.
	/// </summary>
	public CalculationResultState CalculationResultState { get; set; }

	private Version m_requiredVersion;
	private bool m_hasRevisionWarning;

	/// <summary>
	/// Only blocks writes while Announced, so a Ready result can still raise its version.
	/// </summary>
	public Version RequiredVersion {
		get => m_requiredVersion;
		set {
			if (CalculationResultState == CalculationResultState.Announced) {
				throw new InvalidOperationException(
					"Required version cannot be modified after the data is announced.");
			}

			if (IsReadOnly) {
				throw new InvalidOperationException(
					"Required version can only be modified in the owning analysis announce.");
			}

			lock (m_lock) {
				// Keeps the higher of the current and new version, so the value can only rise; for
				// example, 2.1 followed by 1.5 stays 2.1.
				m_requiredVersion = m_requiredVersion.Highest(value);
			}
		}
	}

	public bool IsUsingMissingFunctions { get; internal set; }

	/// <summary>
	/// Channels of one list sort together under the list id, in list order, while unlisted channels
	/// sort by their own id. Ordinal comparison puts uppercase before lowercase, so a in no list
	/// and b and c in L at positions 1 and 0 give c, b, a.
	/// </summary>
	public IEnumerable<ChannelCalculationResult> Sort(
		IEnumerable<ChannelCalculationResult> channels) {
		return channels
			.Select(c =>
				(SortId: c.ListId ?? c.Id,
					ListIndex: c.ListId != null ? ReadOnlyListExtensions.IndexOf(Lists.ListFromListId(c.ListId).ChannelIds, c.Id) : (int?)null,
					Channel: c))
			.OrderBy(t => t.SortId, StringComparer.Ordinal)
			.ThenBy(t => t.ListIndex)
			.Select(t => t.Channel);
	}

	/// <summary>
	/// Same ordering as the overload above, with the ids read through accessors; listId is called
	/// twice per item.
	/// </summary>
	public IEnumerable<T> Sort<T>(IEnumerable<T> channels, Func<T, string> channelId,
		Func<T, string> listId) {
		return channels
			.Select(c =>
				(SortId: listId(c) ?? channelId(c),
					ListIndex: listId(c) is string id ? ReadOnlyListExtensions.IndexOf(Lists.ListFromListId(id).ChannelIds, channelId(c)) : (int?)null,
					Channel: c))
			.OrderBy(t => t.SortId, StringComparer.Ordinal)
			.ThenBy(t => t.ListIndex)
			.Select(t => t.Channel);
	}

	/// <summary>
	/// Wraps a collection so that reads pass straight through while Add, Clear and Remove enforce
	/// the parent's gates.
	/// </summary>
	private sealed class CalculationResultCollection<T> : ICollection<T>,
		IReadOnlyCollection<T> {
		private readonly CalculationResult m_parent;
		private readonly ICollection<T> m_innerCollection;
		private readonly string m_readOnlyMessageDataName;

		public CalculationResultCollection(CalculationResult parent,
			ICollection<T> innerCollection, string readOnlyMessageDataName) {
			m_parent = parent;
			m_innerCollection = innerCollection;
			m_readOnlyMessageDataName = readOnlyMessageDataName;
		}

		public IEnumerator<T> GetEnumerator() {
			return m_innerCollection.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public void Add(T item) {
			CheckParentState();
			m_innerCollection.Add(item);
		}

		public void Clear() {
			CheckParentState();
			m_innerCollection.Clear();
		}

		public bool Contains(T item) {
			return m_innerCollection.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex) {
			m_innerCollection.CopyTo(array, arrayIndex);
		}

		public bool Remove(T item) {
			CheckParentState();
			return m_innerCollection.Remove(item);
		}

		/// <summary>
		/// Mirrors the parent's checks: Unannounced first, then writability.
		/// </summary>
		private void CheckParentState() {
			if (m_parent.CalculationResultState != CalculationResultState.Unannounced) {
				throw new InvalidOperationException(m_readOnlyMessageDataName +
													" cannot be modified after the data is announced.");
			}

			if (m_parent.IsReadOnly) {
				throw new InvalidOperationException(m_readOnlyMessageDataName +
													"can only be modified in the owning analysis announce.");
			}
		}

		public int Count => m_innerCollection.Count;

		/// <summary>
		/// Reports the same condition that CheckParentState enforces, so callers can test before
		/// mutating.
		/// </summary>
		public bool IsReadOnly => m_parent.CalculationResultState != CalculationResultState.Unannounced ||
								  m_parent.IsReadOnly;
	}

	/// <summary>
	/// Treats references as equal only when they share the identical ContextIdentifier instance, so
	/// equal-valued identifiers held in different objects stay distinct.
	/// </summary>
	private sealed class UsedInHouseSeriesEqualityComparer : IEqualityComparer<SeriesList.EntityReference> {
		public bool Equals(SeriesList.EntityReference x, SeriesList.EntityReference y) {
			return ReferenceEquals(x.ContextIdentifier, y.ContextIdentifier);
		}

		public int GetHashCode(SeriesList.EntityReference obj) {
			return obj.ContextIdentifier.GetHashCode();
		}
	}
}
}
