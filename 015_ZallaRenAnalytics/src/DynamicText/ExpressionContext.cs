/*
 * Holds the state that dynamic-text expressions read and record during evaluation, arranged as a
 * tree of contexts under one root. The root is built from read-only series and alias maps.
 * CreateChildContext makes children that share the root's referenced-property set, formatting
 * groups and used observation values, copy its other settings at creation time, and may add their
 * own document data, defaults, title data and overrides. Setters work only until Prepare is called
 * on the root with the formatted values. From then on every context in the tree rejects changes,
 * and FormattedObservationValues becomes readable.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Analytics.DynamicText {
    public class ExpressionContext : IExpressionContext, IExpressionContextData {

        /// <summary>
        /// Local to this context: a child starts with an empty map and does not see its parent's
        /// entries; keys compare case-insensitively.
        /// </summary>
        private readonly Dictionary<string, string> m_disabledProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Filled by CreateChildContext; nothing in this class removes entries.
        /// </summary>
        private readonly List<IExpressionContext> m_childContexts = new List<IExpressionContext>();
        /// <summary>
        /// Null only for the root; the inherited getters walk up through this reference.
        /// </summary>
        private readonly ExpressionContext m_parent;
        private readonly ConcurrentDictionary<string, bool> m_referencedDocumentData; // [Document Property Name]
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<ObservationValue, string>> m_observationValues; // [Formatting Group][Observation Value]
        /// <summary>
        /// Only the root's value is read; UseListDescription ignores the default false a child
        /// carries.
        /// </summary>
        private readonly bool m_useListDescription;

        /// <summary>
        /// In a child this and m_documentData stay null until the first SetDocumentData or
        /// UpdateDocumentData, so reads go to the parent until then.
        /// </summary>
        private IDictionary<string, DocumentPropertyMetadata> m_documentDataMetadata;
        private IDictionary<string, object> m_documentData;
        /// <summary>
        /// The root swaps this for a read-only wrapper in Prepare; a child keeps the reference it
        /// copied, but FormattingGroups never reads it.
        /// </summary>
        private IDictionary<string, int> m_formattingGroups;
        private IDictionary<string, IDictionary<ObservationValue, string>> m_formattedObservationValues;
        /// <summary>
        /// Set only in a context that has a title group name.
        /// </summary>
        private IDictionary<string, List<TitleValue>> m_titleAttributeSets;

        private bool m_preparedDone;
        private Dictionary<string, string> m_defaults;
        private bool m_hasLocalLegendText;
        private IReadOnlyCollection<string> m_legendText;
        private string m_titleGroupName;

        public ExpressionContext(IScaleMagnitudeNameProvider scaleMagnitudeNameProvider, IFrequencyLanguageProvider frequencyLanguageProvider,
            CultureInfo outputCulture, IDictionary<string, SeriesData> allSeries, IDictionary<string, string> aliasToId,
            SeriesCalendar calendar, Boolean useThousandSeparator, Boolean useListDescription, Language dataLanguage) {

            // Both maps are handed to every child by reference, so they must already be read-only;
            // a writable map throws ArgumentException before any field is set.
            if (!aliasToId.IsReadOnly) {
                throw new ArgumentException("Must be read-only.", nameof(aliasToId));
            }
            if (!allSeries.IsReadOnly) {
                throw new ArgumentException("Must be read-only.", nameof(allSeries));
            }

            this.MagnitudeNameProvider = scaleMagnitudeNameProvider;
            this.FrequencyLanguageProvider = frequencyLanguageProvider;
            this.OutputCulture = outputCulture;
            this.DataLanguage = dataLanguage;
            this.AllSeries = allSeries;
            this.AliasToId = aliasToId;
            this.Calendar = calendar;
            this.UseThousandSeparator = useThousandSeparator;
            m_useListDescription = useListDescription;

            // These concurrent maps are the ones children share by reference, so values recorded
            // through any context gather in one place.
            m_formattingGroups = new ConcurrentDictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            m_referencedDocumentData = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            m_observationValues = new ConcurrentDictionary<string, ConcurrentDictionary<ObservationValue, string>>(StringComparer.OrdinalIgnoreCase);
            this.TitleGeneratingSeries = new ConcurrentDictionary<string, MetaAttributeCollection>();
            m_documentData = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            m_documentDataMetadata = new Dictionary<string, DocumentPropertyMetadata>(StringComparer.OrdinalIgnoreCase);

            // Defaults for a root with no overrides: no series, an empty index, and the index
            // treated as the end of its interval.
            this.SeriesAndDefaultFormattingGroup = Array.Empty<(string Id, string DefaultFormattingGroup)>();
            this.Index = PointInTime.Empty;
            this.IndexIsEndOfInterval = true;
        }

        /// <summary>
        /// Copies the parent's settings as they are at this moment: a later OverrideParent on the
        /// parent does not reach children created earlier, only those created afterwards. Document
        /// data, defaults, disabled properties, legend text and the title group name are not copied
        /// and start unset.
        /// </summary>
        private ExpressionContext(ExpressionContext parent) {
            m_parent = parent;
            m_referencedDocumentData = parent.m_referencedDocumentData;
            m_formattingGroups = parent.m_formattingGroups;
            m_observationValues = parent.m_observationValues;
            this.MagnitudeNameProvider = parent.MagnitudeNameProvider;
            this.FrequencyLanguageProvider = parent.FrequencyLanguageProvider;
            this.OutputCulture = parent.OutputCulture;
            this.DataLanguage = parent.DataLanguage;
            this.AllSeries = parent.AllSeries;
            this.AliasToId = parent.AliasToId;
            this.TitleGeneratingSeries = parent.TitleGeneratingSeries;
            this.UseThousandSeparator = parent.UseThousandSeparator;
            this.SeriesAndDefaultFormattingGroup = parent.SeriesAndDefaultFormattingGroup;
            this.CustomValues = parent.CustomValues;
            this.DisplayRangeCalendar = parent.DisplayRangeCalendar;
            this.Index = parent.Index;
            this.IndexIsEndOfInterval = parent.IndexIsEndOfInterval;
            this.Calendar = parent.Calendar;
        }

        public IExpressionContext CreateChildContext() {
            this.CheckPrepared();
            var child = new ExpressionContext(this);
            m_childContexts.Add(child);
            return child;
        }

        /// <summary>
        /// Each read wraps the live list, so the result also shows children added after the read.
        /// </summary>
        public IReadOnlyCollection<IExpressionContext> ChildContexts => new ReadOnlyCollection<IExpressionContext>(m_childContexts);

        /// <summary>
        /// Only the root's flag counts, so preparing the root freezes every descendant at once.
        /// </summary>
        public Boolean PrepareDone => m_parent != null ? m_parent.PrepareDone : m_preparedDone;

        public bool CreateSample => true;

        public Boolean UseThousandSeparator { get; }

        public void Prepare(IDictionary<string, IDictionary<ObservationValue, string>> formattedValues) {
            // Prepare runs once and only on the root: a second call fails CheckPrepared, and a
            // call on a child throws.
            this.CheckPrepared();
            if (m_parent != null) {
                throw new InvalidOperationException("Must be called on the root context.");
            }
            m_formattedObservationValues = new ReadOnlyDictionary<string, IDictionary<ObservationValue, string>>(formattedValues);
            // Wraps the shared concurrent map so writes through FormattingGroups now throw;
            // children reach the wrapper because their getter defers to the root.
            m_formattingGroups = new ReadOnlyDictionary<string, int>(m_formattingGroups);
            m_preparedDone = true;
        }

        public IScaleMagnitudeNameProvider MagnitudeNameProvider { get; }

        public IFrequencyLanguageProvider FrequencyLanguageProvider { get; }

        public CultureInfo OutputCulture { get; }

        public Language DataLanguage { get; }

        public IDictionary<string, SeriesData> AllSeries { get; }

        public IDictionary<string, string> AliasToId { get; }

        public SeriesCalendar Calendar { get; }

        public void SetDocumentData(DocumentPropertyMetadata metadata, object value) {
            this.CheckPrepared();
            // A child's first write creates its own map built over the parent's DocumentData, so
            // the value lands in this context and the parent's map is not changed.
            if (m_documentData == null) {
                m_documentData = new NestedDictionary<string, object>(m_parent.DocumentData, StringComparer.OrdinalIgnoreCase);
            }
            var name = metadata.Name;
            m_documentData[name] = value;
            if (m_documentDataMetadata == null) {
                m_documentDataMetadata = new NestedDictionary<string, DocumentPropertyMetadata>(m_parent.DocumentDataMetadata, StringComparer.OrdinalIgnoreCase);
            }
            m_documentDataMetadata[name] = metadata;
        }

        /// <summary>
        /// Changes only the value; metadata recorded for the name by SetDocumentData is left as it
        /// was.
        /// </summary>
        public void UpdateDocumentData(string name, object value) {
            this.CheckPrepared();
            if (m_documentData == null) {
                m_documentData = new NestedDictionary<string, object>(m_parent.DocumentData, StringComparer.OrdinalIgnoreCase);
            }
            m_documentData[name] = value;
        }

        private void CheckPrepared() {
            if (this.PrepareDone) {
                throw new InvalidOperationException("Context is prepared (read-only).");
            }
        }

        private void RequirePrepared() {
            if (!this.PrepareDone) {
                throw new InvalidOperationException("Context hasn't been prepared.");
            }
        }

        /// <summary>
        /// Returns a read-only wrapper over the local map when one exists; the root always has one
        /// from the constructor, so the parent reference is only followed from children.
        /// </summary>
        public IDictionary<string, DocumentPropertyMetadata> DocumentDataMetadata => m_documentDataMetadata == null ? m_parent.DocumentDataMetadata : new ReadOnlyDictionary<string, DocumentPropertyMetadata>(m_documentDataMetadata);

        public IDictionary<string, object> DocumentData => m_documentData == null ? m_parent.DocumentData : new ReadOnlyDictionary<string, object>(m_documentData);

        public IDictionary<string, int> FormattingGroups => m_parent != null ? m_parent.FormattingGroups : m_formattingGroups;

        /// <summary>
        /// Writes into the set shared by the whole tree; naming the same property again just stores
        /// true again.
        /// </summary>
        public void ReferenceDocumentData(string name) {
            this.CheckPrepared();
            m_referencedDocumentData[name] = true;
        }

        public IReadOnlyDictionary<string, bool> ReferencedDocumentData => m_referencedDocumentData;

        // The document variables that variable expressions read; a child sees its parent's. No caller hands variables in yet, so the root has none.
        public IReadOnlyDictionary<string, AnalyticsProperties.Analyses.DocumentVariable> Variables => m_parent != null ? m_parent.Variables : NoVariables;
        private static readonly IReadOnlyDictionary<string, AnalyticsProperties.Analyses.DocumentVariable> NoVariables = new Dictionary<string, AnalyticsProperties.Analyses.DocumentVariable>();

        public void AddUsedValue(string formattingGroup, ObservationValue value) {
            // Not guarded by CheckPrepared, so values can still be recorded after Prepare. The
            // group's map is created on first use, a repeated value keeps its existing entry, and
            // the stored string stays null because formatted text is passed to Prepare separately.
            m_observationValues.GetOrAdd(formattingGroup, key => new ConcurrentDictionary<ObservationValue, string>()).TryAdd(value, null);
        }

        public IEnumerable<(string, IReadOnlyCollection<ObservationValue>)> ObservationValues {
            get {
                // Iterates lazily over the shared map, so groups added while iterating may or may
                // not appear; each group's values are a view of its keys.
                foreach (var item in m_observationValues) {
                    yield return (item.Key, item.Value.Keys.AsReadOnlyCollection());
                }
            }
        }

        public IDictionary<string, IDictionary<ObservationValue, string>> FormattedObservationValues {
            get {
                // Throws until the root is prepared; children then return the root's map.
                this.RequirePrepared();
                return m_parent != null ? m_parent.FormattedObservationValues : m_formattedObservationValues;
            }
        }

        public string TitleGroupName {
            get {
                return m_titleGroupName;
            }
            set {
                this.CheckPrepared();
                // A non-empty name gives this context a fresh TitleGeneratingSeries, so series
                // recorded under it stay out of the parent's map; null or empty keeps the
                // inherited one.
                if (!String.IsNullOrEmpty(value)) {
                    this.TitleGeneratingSeries = new ConcurrentDictionary<string, MetaAttributeCollection>();
                }
                m_titleGroupName = value;
            }
        }

        public IDictionary<string, MetaAttributeCollection> TitleGeneratingSeries { get; private set; }

        public IDictionary<string, List<TitleValue>> TitleAttributeSets {
            get {
                // Only a null group name falls back to the parent. Otherwise, with no sets
                // assigned, each read returns a new empty dictionary, so entries added to it are
                // lost.
                if (m_titleGroupName == null && m_parent != null) {
                    return m_parent.TitleAttributeSets;
                } else {
                    return m_titleAttributeSets ?? new Dictionary<string, List<TitleValue>>();
                }
            }
            set {
                this.CheckPrepared();
                // Sets belong to a title group, so a context without a group name cannot hold its
                // own.
                if (m_titleGroupName == null) {
                    throw new InvalidOperationException("Only supported by contexts that define a TitleGroup. ");
                }
                m_titleAttributeSets = new ReadOnlyDictionary<string, List<TitleValue>>(value);
            }
        }

        /// <summary>
        /// Stored only in this context; DefaultTexts searches this context first and then its
        /// ancestors.
        /// </summary>
        public void SetDefaultText(string name, string value) {
            this.CheckPrepared();
            if (m_defaults == null) {
                m_defaults = new Dictionary<string, string>();
            }
            m_defaults[name] = value;
        }
        /// <summary>
        /// Each OverrideParent overload changes this context only; children created afterwards copy
        /// the new value.
        /// </summary>
        public void OverrideParent(IReadOnlyList<(string, string)> seriesAndDefaultFormattingGroup) {
            this.CheckPrepared();
            this.SeriesAndDefaultFormattingGroup = seriesAndDefaultFormattingGroup;
        }

        public void OverrideParent(ICustomValueProvider customValues) {
            this.CheckPrepared();
            this.CustomValues = customValues;
        }

        public void OverrideParent(SeriesCalendar displayRangeCalendar) {
            this.CheckPrepared();
            this.DisplayRangeCalendar = displayRangeCalendar;
        }

        public void OverrideParent(PointInTime index, bool indexIsEndOfInterval) {
            this.CheckPrepared();
            this.Index = index;
            this.IndexIsEndOfInterval = indexIsEndOfInterval;
        }

        /// <summary>
        /// The flag, not the value, decides: after OverrideParentLegendText(null) a child returns
        /// null even when the root has legend text.
        /// </summary>
        public IReadOnlyCollection<string> LegendText
            => (m_parent == null || m_hasLocalLegendText) ? m_legendText : m_parent.LegendText;

        public void OverrideParentLegendText(IReadOnlyCollection<string> legendText) {
            this.CheckPrepared();
            m_hasLocalLegendText = true;
            m_legendText = legendText;
        }

        /// <summary>
        /// Exposes the live local map, so later additions show through an earlier read.
        /// </summary>
        public IReadOnlyDictionary<string, string> DisabledProperties => m_disabledProperties;

        public void AddDisabledProperty(string propertyName, string reason) {
            CheckPrepared();
            // Dictionary.Add throws ArgumentException if the name is already disabled in this
            // context, compared case-insensitively.
            m_disabledProperties.Add(propertyName, reason);
        }

        public IReadOnlyList<(string, string)> SeriesAndDefaultFormattingGroup { get; private set; }

        public ICustomValueProvider CustomValues { get; private set; }

        public SeriesCalendar DisplayRangeCalendar { get; private set; }

        public PointInTime Index { get; private set; }

        public Boolean IndexIsEndOfInterval { get; private set; }

        /// <summary>
        /// A new wrapper on each read, but its lookups always read the current defaults of the
        /// whole chain.
        /// </summary>
        public IDefaultTexts DefaultTexts => new InnerDefaultTexts(this);


        private sealed class InnerDefaultTexts : IDefaultTexts {

            private readonly ExpressionContext m_owner;

            public InnerDefaultTexts(ExpressionContext owner) {
                m_owner = owner;
            }

            public String this[String name] {
                get {
                    // The nearest context wins. Example: root sets "Unit" to "a" and a child sets
                    // "Unit" to "b"; reading through the child gives "b", through the root "a",
                    // and a name set nowhere gives String.Empty.
                    for (var current = m_owner; current != null; current = current.m_parent) {
                        if (current.m_defaults != null && current.m_defaults.TryGetValue(name, out var result)) {
                            return result;
                        }
                    }
                    return String.Empty;
                }
            }
        }


        /// <summary>
        /// Always the root's constructor value, whatever depth this context has.
        /// </summary>
        public Boolean UseListDescription => m_parent != null ? m_parent.UseListDescription : m_useListDescription;
    }
}
