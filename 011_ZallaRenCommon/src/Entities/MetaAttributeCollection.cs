/*
 * Stores named metadata attributes, each holding one value, a list of values, or null, and lets a
 * collection fall back to a parent collection for any key it lacks locally. A local null hides the
 * key: lookups stop there and report it as absent instead of consulting the parent. Reads go
 * through TryGetValueCore or EnumerateRaw, which walk the parent chain and, unless the collection
 * is read-only for calculated attributes, hold a Monitor lock on the local dictionary, the same
 * lock SetCalculated writes under. Add, SetValue, Remove and Hide change only the local dictionary
 * and are refused after MakeReadOnly. Collections can be loaded from XML, flattened, compared, and
 * cloned into a parentless copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Translations;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// Each key maps to a single object, a List&lt;object&gt;, or null; public readers present
    /// every entry as a list, wrapping single values into one-element lists.
    /// </summary>
    public sealed class MetaAttributeCollection : IEnumerable<KeyValuePair<string, List<object>>>, ICloneable
    {
        /// <summary>
        /// Starts empty, with no parent and with calculated attributes refused, so reads take no
        /// lock.
        /// </summary>
        public MetaAttributeCollection()
            : this(new Dictionary<string, object>(), false)
        {
        }

        /// <summary>
        /// The new collection starts empty, so every read falls through to parent until a key is
        /// set or hidden locally.
        /// </summary>
        public MetaAttributeCollection(MetaAttributeCollection parent, bool allowCalculatedAttributes = false)
            : this(new Dictionary<string, object>(), allowCalculatedAttributes)
        {
            m_parent = parent;
        }

        public MetaAttributeCollection(bool allowCalculatedAttributes)
            : this(new Dictionary<string, object>(), allowCalculatedAttributes)
        {
        }

        /// <summary>
        /// The given dictionary becomes the local store itself rather than a copy, so later changes
        /// the caller makes to it show up here. Allowing calculated attributes also turns on
        /// locking for reads.
        /// </summary>
        public MetaAttributeCollection(Dictionary<string, object> values, bool allowCalculatedAttributes = false)
        {
            m_values = values;
            m_isCalculatedReadOnly = !allowCalculatedAttributes;
        }

        /// <summary>
        /// Throws for an absent or hidden attribute; a single value comes back as a one-element
        /// list. The read-only wrapper is over the stored list, so it still reflects later changes
        /// to that list.
        /// </summary>
        public IList<object> GetValues(string attribute)
        {
            ArgumentExceptionEx.ThrowIfNullOrEmpty(attribute, nameof(attribute));
            if (!TryGetValueCore(attribute, out var value))
                throw new ArgumentOutOfRangeException(nameof(attribute), attribute);

            // Stored lists are returned as they are; only a single value gets a fresh one-element
            // list.
            var asList = value as List<object>;
            if (asList == null)
            {
                asList = new List<object>(1);
                asList.Add(value);
            }

            return new ReadOnlyCollection<object>(asList);
        }

        /// <summary>
        /// Unlike GetValues, this hands out the stored list itself when the value is a list, so
        /// changes made to it by the caller change the collection.
        /// </summary>
        public bool TryGetValues(string attribute, [NotNullWhen(true)] out List<object>? values)
        {
            ArgumentExceptionEx.ThrowIfNullOrEmpty(attribute, nameof(attribute));
            if (TryGetValueCore(attribute, out var value))
            {
                var asList = value as List<object>;
                if (asList == null)
                {
                    asList = new List<object>(1);
                    asList.Add(value);
                }

                values = asList;
                return true;
            }

            values = null;
            return false;
        }

        public bool TryGetValuesRaw(string attribute, [NotNullWhen(true)] out object value)
        {
            ArgumentExceptionEx.ThrowIfNullOrEmpty(attribute, nameof(attribute));
            return TryGetValueCore(attribute, out value);
        }

        /// <summary>
        /// Resolves a key through the parent chain: a local non-null value wins, a local null stops
        /// the search and reports absent, and only a missing key moves on to the parent. Example:
        /// the parent holds "A"=1 and the child holds "A"=null, so the child reports false and the
        /// 1 is never reached.
        /// </summary>
        private bool TryGetValueCore(string attribute, [NotNullWhen(true)] out object value)
        {
            object valueAsObject;
            // Locking is tied to calculated attributes being allowed, because SetCalculated is the
            // writer that takes this lock.
            var lockAcquired = !m_isCalculatedReadOnly;
            try
            {
                if (lockAcquired)
                    Monitor.Enter(m_values);

                if (!m_values.TryGetValue(attribute, out valueAsObject))
                {
                    if (m_parent == null)
                    {
                        value = null;
                        return false;
                    }

                    // The parent lookup runs inside the try, so this collection's lock stays held
                    // while the parent takes its own.
                    return m_parent.TryGetValueCore(attribute, out value);
                }
            }
            finally
            {
                if (lockAcquired)
                    Monitor.Exit(m_values);
            }

            if (valueAsObject == null)
            {
                value = null;
                return false;
            }

            value = valueAsObject;
            return true;
        }

        public T GetFirstValue<T>(string attribute)
        {
            if (!TryGetFirstValue<T>(attribute, out var value))
                throw new ArgumentOutOfRangeException(nameof(attribute), attribute);

            return value;
        }

        /// <summary>
        /// Takes the first element of a list, or the single value, then bridges the string-like
        /// types: StringWithTranslation or TitleWithMetadata asked for as string, or a string asked
        /// for as either of them. Any other pairing is a plain cast, which throws
        /// InvalidCastException when the stored type does not match T; for example, a boxed int
        /// asked for as long throws.
        /// </summary>
        public bool TryGetFirstValue<T>(string attribute, [NotNullWhen(true)] out T value)
        {
            ArgumentExceptionEx.ThrowIfNullOrEmpty(attribute, nameof(attribute));
            if (!TryGetValueCore(attribute, out var list))
            {
                value = default(T);
                return false;
            }

            List<object> valueList = list as List<object>;
            object valueAsObject = valueList is null ? list : valueList[0];

            // A title is not turned into a StringWithTranslation, so the method reports the
            // attribute as missing instead.
            if (valueAsObject is TitleWithMetadata && typeof(T) == typeof(StringWithTranslation))
            {
                value = default(T);
                return false;
            }

            switch (valueAsObject)
            {
                case StringWithTranslation swt when typeof(T) == typeof(string):
                    value = (T)(object)swt.English;
                    break;

                case TitleWithMetadata twm when typeof(T) == typeof(string):
                    value = (T)(object)AssertAndReturnDefault(twm);
                    break;

                case string str when typeof(T) == typeof(StringWithTranslation):
                    value = (T)(object)new StringWithTranslation(str, null);
                    break;

                case string str when typeof(T) == typeof(TitleWithMetadata):
                    value = (T)(object)new TitleWithMetadata(str);
                    break;

                default:
                    value = (T)valueAsObject;
                    break;
            }
            return true;
        }

        /// <summary>
        /// With T as object no conversion happens, and the string is picked by the stored type.
        /// Example: a StringWithTranslation yields its translation for language, while a stored int
        /// yields null and false.
        /// </summary>
        public bool TryGetFirstString(string attribute, Language language, [NotNullWhen(true)] out string? value)
        {
            object? tempValue = TryGetFirstValue<object>(attribute, out var dValue) ? dValue : null;
            value = tempValue switch
            {
                string str => str,
                StringWithTranslation swt => swt.GetTranslation(language),
                TitleWithMetadata twm => twm.DefaultTitle,
                null or _ => null
            };
            return value is not null;
        }

        /// <summary>
        /// Same as the language overload, except a StringWithTranslation yields its Default text.
        /// </summary>
        public bool TryGetFirstString(string attribute, [NotNullWhen(true)] out string? value)
        {
            object? tempValue = TryGetFirstValue<object>(attribute, out var dValue) ? dValue : null;
            value = tempValue switch
            {
                string str => str,
                StringWithTranslation swt => swt.Default,
                TitleWithMetadata twm => twm.DefaultTitle,
                null or _ => null
            };
            return value is not null;
        }

        private static string AssertAndReturnDefault(TitleWithMetadata twm) => twm.DefaultTitle;

        /// <summary>
        /// Lazily yields every visible non-null entry, with the parent's entries first. The lock is
        /// taken on the first MoveNext and held until enumeration ends or the enumerator is
        /// disposed, so callers should finish or dispose it promptly.
        /// </summary>
        public IEnumerable<(string, object)> EnumerateRaw()
        {
            var doLock = false;
            try
            {
                doLock = !m_isCalculatedReadOnly;
                if (doLock)
                    Monitor.Enter(m_values);

                if (m_parent != null)
                {
                    foreach (var (key, value) in m_parent.EnumerateRaw())
                    {
                        // A local key suppresses the parent's entry even when the local value is
                        // null. That is how Hide removes an inherited attribute from enumeration:
                        // the parent value is skipped here and the local null is skipped below.
                        if (!m_values.ContainsKey(key))
                            yield return (key, value);
                    }
                }

                foreach (var (key, value) in m_values)
                {
                    if (value == null)
                        continue;

                    yield return (key, value);
                }
            }
            finally
            {
                if (doLock)
                    Monitor.Exit(m_values);
            }
        }

        /// <summary>
        /// Two collections match when they expose the same set of keys and each pair of values
        /// matches. A single value equals a one-element list holding it, and lists are compared
        /// without regard to order. Sorting uses the default comparer, so list elements must be
        /// comparable with each other.
        /// </summary>
        public bool AreEquivalent(MetaAttributeCollection other)
        {
            if (this == other)
                return true;
            if (other is null)
                return false;

            var foundKeys = 0;
            // The other collection is copied out first, so its lock is released before this
            // collection's lock is taken below.
            foreach (var (key, currentValue) in other.EnumerateRaw().ToList())
            {
                // Here currentValue comes from other and otherValue from this collection, despite
                // the names.
                if (!TryGetValueCore(key, out var otherValue))
                    return false;

                switch (currentValue, otherValue)
                {
                    case (List<object> currentList, List<object> otherList):
                        if (currentList.Count != otherList.Count)
                            return false;
                        if (!currentList.OrderBy(o => o).SequenceEqual(otherList.OrderBy(o => o)))
                            return false;
                        break;
                    case (List<object> currentList, _):
                        if (currentList.Count == 1 && Equals(currentList[0], otherValue))
                            break;
                        return false;
                    case (_, List<object> otherList):
                        if (otherList.Count == 1 && Equals(currentValue, otherList[0]))
                            break;
                        return false;
                    case (_, _):
                        if (Equals(currentValue, otherValue))
                            break;
                        return false;
                }
                foundKeys += 1;
            }
            // Every key of other was found here, so equal counts mean neither side has extra keys.
            // Example: other {a:1} against this {a:[1], b:2} gives foundKeys 1 against a count of
            // 2, so the result is false.
            return foundKeys == EnumerateRaw().Count();
        }

        /// <summary>
        /// The lists it yields are the stored ones where the value is a list, and fresh one-element
        /// lists otherwise.
        /// </summary>
        public IEnumerator<KeyValuePair<string, List<object>>> GetEnumerator()
        {
            foreach (var (key, value) in EnumerateRaw())
            {
                var lOrO = value as List<object>;
                var list = lOrO ?? new List<object>(1) { value };
                yield return new(key, list);
            }
        }

        /// <summary>
        /// Flattens the meta attribute collection, taking parent chain into account.
        /// </summary>
        public HashSet<TitleValue> Flatten(Func<string, bool> predicate, IEqualityComparer<TitleValue>? comparer = null)
        {
            // Finds the largest local dictionary in the chain, used only as the starting capacity
            // of the title set.
            int MaxCount(MetaAttributeCollection meta)
            {
                int @do = 0;
                for (var dt = meta; dt != null; dt = dt.m_parent)
                    @do = Math.Max(@do, dt.m_values.Count);

                return @do;
            }

            // Duplicate (title, value) pairs collapse in the set, using comparer when one is
            // given.
            var retVal = new HashSet<TitleValue>(m_values.Count, comparer);
            if (m_parent == null)
            {
                var lockAcquired = false;
                try
                {
                    lockAcquired = !m_isCalculatedReadOnly;
                    if (lockAcquired)
                        Monitor.Enter(m_values);

                    foreach (var (title, valueAsObject) in m_values)
                    {
                        if (!predicate(title))
                            continue;
                        if (valueAsObject is List<object> vaoAsList)
                        {
                            foreach (var item in vaoAsList)
                                retVal.Add(new(title, item));
                            continue;
                        }
                        if (valueAsObject is not null)
                            retVal.Add(new(title, valueAsObject));
                    }
                }
                finally
                {
                    if (lockAcquired)
                        Monitor.Exit(m_values);
                }
            }
            else
            {
                // Walks from this collection up to the root, nearest first, and locks one level at
                // a time. A title claimed at a nearer level blocks the same title further up, even
                // when the nearer value is null or fails predicate.
                var titles = new HashSet<string>(MaxCount(this));
                for (var dt = this; dt != null; dt = dt.m_parent)
                {
                    var lockAcquired = false;
                    try
                    {
                        lockAcquired = !dt.m_isCalculatedReadOnly;
                        if (lockAcquired)
                            Monitor.Enter(dt.m_values);
                        foreach (var (title, valueAsObject) in dt.m_values)
                        {
                            // The title is recorded before predicate runs, so a filtered-out title
                            // still shadows the parent's value for that title.
                            if (!titles.Add(title))
                                continue;
                            if (!predicate(title))
                                continue;
                            if (valueAsObject is List<object> vaoAsList)
                            {
                                foreach (var item in vaoAsList)
                                    retVal.Add(new(title, item));
                                continue;
                            }
                            if (valueAsObject is not null)
                                retVal.Add(new(title, valueAsObject));
                        }
                    }
                    finally
                    {
                        if (lockAcquired)
                            Monitor.Exit(dt.m_values);
                    }
                }
            }
            return retVal;
        }

        public IEnumerable<string> Keys => EnumerateRaw().Select(t => t.Item1);

        /// <summary>
        /// Set only by the constructor; lookups, enumeration, Flatten, Clone and MakeImmutable
        /// follow this chain upward.
        /// </summary>
        private readonly MetaAttributeCollection? m_parent;
        private readonly Dictionary<string, object> m_values;
        /// <summary>
        /// Set by MakeReadOnly and never cleared; it blocks Add, TryAdd, SetValue, Remove, Hide and
        /// Clear, but not SetCalculated.
        /// </summary>
        private bool m_isReadOnly;
        /// <summary>
        /// Both refuses SetCalculated and switches off locking for reads, since no locked writer
        /// remains once it is true.
        /// </summary>
        private bool m_isCalculatedReadOnly;

        /// <summary>
        /// The only attribute names SetCalculated accepts.
        /// </summary>
        private static readonly string[] CalculatedAttributesValue = new[] { "OriginalStartDate", "OriginalEndDate", "ObservationDate" };
        public static IReadOnlyList<string> CalculatedAttributes => CalculatedAttributesValue;

        /// <summary>
        /// A shared instance that refuses all writes: it is read-only, and calculated attributes
        /// were never allowed.
        /// </summary>
        public static MetaAttributeCollection Empty { get; } = new MetaAttributeCollection().MakeReadOnly();

        /// <summary>
        /// Dictionary.Add throws when the key already exists locally, including a hidden key. A
        /// parent's value for the same key is not checked and becomes shadowed.
        /// </summary>
        public void Add(string attribute, List<object> values)
        {
            if (m_isReadOnly)
                throw new NotSupportedException("The MetaAttributeCollection is read only");

            if (values.Count < 1)
                throw new ArgumentException("The list of values must contain at least one element", nameof(values));

            m_values.Add(attribute, values);
        }

        public void Add(string attribute, object value)
        {
            if (m_isReadOnly)
                throw new NotSupportedException("The MetaAttributeCollection is read only");

            m_values.Add(attribute, value);
        }

        /// <summary>
        /// This does not lock. It refuses any key visible through the parent, but it still writes
        /// over a hidden (null) key, since a hidden key reads as absent.
        /// </summary>
        public bool TryAdd(string attribute, object value)
        {
            if (m_isReadOnly)
                throw new NotSupportedException("The MetaAttributeCollection is read only");

            if (TryGetValueCore(attribute, out _)) //if there is any version of this attribute, do not add/override it
                return false;
            // The value is stored as given; a null stored here acts like Hide.
            m_values[attribute] = value!;
            return true;
        }

        /// <summary>
        /// Overwrites any local entry and shadows a parent's value for the same key.
        /// </summary>
        public void SetValue(string attribute, List<object> values)
        {
            if (m_isReadOnly)
                throw new NotSupportedException("The MetaAttributeCollection is read only");

            if (values.Count < 1)
                throw new ArgumentException("The list of values must contain at least one element", nameof(values));

            m_values[attribute] = values;
        }

        public void SetValue(string attribute, object value)
        {
            if (m_isReadOnly)
                throw new NotSupportedException("The MetaAttributeCollection is read only");

            // Storing null here hides the attribute, just as Hide does.
            m_values[attribute] = value!;
        }

        /// <summary>
        /// The checks run in order: calculated attributes allowed, non-empty list, then a known
        /// calculated name. Only after all three pass is the value written, under the same lock
        /// readers take.
        /// </summary>
        public void SetCalculated(string attribute, List<object> values)
        {
            if (m_isCalculatedReadOnly)
                throw new NotSupportedException("The MetaAttributeCollection is read-only for calculated attributes.");

            if (values.Count < 1)
                throw new ArgumentException("The list of values must contain at least one element.", nameof(values));

            if (!CalculatedAttributes.Contains(attribute))
                throw new ArgumentOutOfRangeException(nameof(attribute), attribute, "The specified attribute is not one of the special calculated attributes.");

            lock (m_values)
            {
                m_values[attribute] = values;
            }
        }

        /// <summary>
        /// Removes only the local entry, so a parent's value for the key becomes visible again.
        /// Removing a hidden key un-hides it.
        /// </summary>
        public bool Remove(string attribute)
        {
            if (m_isReadOnly)
                throw new NotSupportedException("The MetaAttributeCollection is read only");

            return m_values.Remove(attribute);
        }

        public bool Remove(string attribute, out List<object>? values)
        {
            if (m_isReadOnly)
                throw new NotSupportedException("The MetaAttributeCollection is read only");

            if (m_values.Remove(attribute, out var value))
            {
                // Returns true with values null when the removed entry was a hidden key.
                values = value == null
                    ? null
                    : value is List<object> list
                        ? list
                        : new List<object>(1) { value };
                return true;
            }

            values = null;
            return false;
        }

        /// <summary>
        /// The null entry makes lookups report absent without asking the parent. Dictionary.Add
        /// throws if the key already has a local entry.
        /// </summary>
        public void Hide(string attribute)
        {
            if (m_isReadOnly)
                throw new NotSupportedException("The MetaAttributeCollection is read only");

            m_values.Add(attribute, null!);
        }

        /// <summary>
        /// Adds the attributes of the attr elements of document (namespace @namespace), each read
        /// as its dictionary definition's type: its text, its value elements, or its text split at
        /// the definition's list separator. Attributes that the dictionary lacks are skipped, and
        /// logged when logUnknownAttributes is set; values that do not convert are logged and skipped.
        /// </summary>
        public void LoadFromXml(XElement document, IDictionaryAttributeCollection attributeCollection, bool logUnknownAttributes, IConverter converter, ILogger logger, XNamespace @namespace)
        {
            foreach (var element in document.Elements(@namespace + "attr"))
            {
                var id = (string?)element.Attribute("name");
                if (string.IsNullOrEmpty(id))
                {
                    if (logger.IsWarningEnabled)
                        logger.LogWarning($"Missing attribute 'name' for element '{element}'");
                    continue;
                }

                if (!attributeCollection.TryGetValue(id, out var definition))
                {
                    if (logUnknownAttributes && logger.IsWarningEnabled)
                        logger.LogWarning($"Attribute '{id}' not found in dictionary");
                    continue;
                }

                // Value elements and separator splits can yield several texts, while the plain
                // form always yields exactly one.
                var texts = definition.UsesValueList
                    ? element.Elements(@namespace + "value").Select(v => v.Value).ToList()
                    : definition.ListSeparator is { } separator
                        ? element.Value.Split(separator).ToList()
                        : new List<string> { element.Value };

                var values = new List<object>(texts.Count);
                foreach (var text in texts)
                {
                    try
                    {
                        // Conversion errors other than the three caught types propagate and end
                        // the load part-way.
                        values.Add(definition.ConvertValueFromInvariantString(text));
                    }
                    catch (Exception x) when (x is FormatException or InvalidCastException or OverflowException)
                    {
                        if (logger.IsErrorEnabled)
                            logger.LogError(x, $"Value '{text}' for attribute '{id}' could not be converted");
                    }
                }

                // An attribute whose values all failed conversion is dropped rather than stored as
                // an empty list.
                if (values.Count == 0)
                    continue;

                // The dictionary's own id, so the attribute is stored under its canonical spelling.
                if (definition.UsesValueList || definition.ListSeparator != null)
                    Add(definition.Id, values);
                else
                    Add(definition.Id, values[0]);
            }
        }

        /// <summary>
        /// Appends to AnalysesDescription the text that names the release the series stands for,
        /// read from RevisionSeriesType (and RevisionTimeStamp or RevisionSeriesNth).
        /// </summary>
        public void SetupRevisionAnalysisText(IClock clock)
        {
            // The text is written to AnalysesDescription on this collection, even if the existing
            // description was inherited, and SetValue throws if the collection is read-only.
            if (!TryGetValues("RevisionSeriesType", out List<object>? types))
                return;

            TryGetFirstValue("AnalysesDescription", out string? analysesDescription);

            // Several revision types cannot be summarised one by one; the presence of "mixrev"
            // picks which summary text is used.
            if (types.Count > 1)
            {
                SetValue("AnalysesDescription", analysesDescription.JoinNotEmptyWithComma(types.Contains("mixrev") ? "some series without revision history" : "mix of revision types"));
                return;
            }

            // The cast throws InvalidCastException if the stored type is not a string.
            var type = (string)types[0];
            string text;

            if (type == "vintage")
                text = TryGetFirstValue("RevisionTimeStamp", out DateTime timeStamp) ? "vintage " + clock.ToLocalTime(timeStamp).ToString("g", CultureInfo.CurrentCulture) : "mix of vintages";
            else if (type == "previntage")
                text = "data before recorded revisions";
            else if (type == "nth")
                // Revision 0 is the initial release.
                text = TryGetFirstValue("RevisionSeriesNth", out int nth) ? (nth == 0 ? "initial release" : FormattableStringEx.CurrentCulture($"revision {nth}")) : "mix of releases";
            else if (type == "norev")
                text = "no revising history available";
            else
                text = "unknown release series type " + type;

            SetValue("AnalysesDescription", analysesDescription.JoinNotEmptyWithComma(text));
        }

        public bool IsReadOnly => m_isReadOnly;

        /// <summary>
        /// True only when this collection and every ancestor refuse writes, so no visible value can
        /// change through these methods.
        /// </summary>
        public bool IsImmutable => m_isReadOnly && (m_parent == null || m_parent.IsImmutable);

        public bool IsCalculatedReadOnly => m_isCalculatedReadOnly;

        public void Clear()
        {
            if (m_isReadOnly)
                throw new NotSupportedException("The MetaAttributeCollection is read only");

            m_values.Clear();
        }

        /// <summary>
        /// No null or empty check here, so a null attribute reaches Dictionary.TryGetValue, which
        /// throws.
        /// </summary>
        public bool HasAttribute(string attribute)
            => TryGetValueCore(attribute, out _);

        /// <summary>
        /// With no values given, the presence of the attribute alone returns true; otherwise any
        /// shared element counts, using default equality.
        /// </summary>
        public bool ContainsAny(string attribute, params object[] values)
        { return TryGetValues(attribute, out var v) ? values.Length == 0 || values.Intersect(v).Any() : false; }

        public bool ContainsAny(string attribute, object value)
        { return TryGetValues(attribute, out var v) ? v?.Contains(value) ?? false : false; }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// One-way and local: ancestors stay writable, and calculated attributes are unaffected.
        /// Returns this, so it can be chained after construction.
        /// </summary>
        public MetaAttributeCollection MakeReadOnly()
        {
            m_isReadOnly = true;
            return this;
        }

        /// <summary>
        /// Marks every level of the chain read-only, which makes IsImmutable true. Calculated
        /// attributes are left as they were.
        /// </summary>
        public MetaAttributeCollection MakeImmutable()
        {
            for (var mac = this; mac != null; mac = mac.m_parent)
                mac.MakeReadOnly();
            return this;
        }

        public MetaAttributeCollection MakeCalculatedReadOnly()
        {
            m_isCalculatedReadOnly = true;
            return this;
        }

        public MetaAttributeCollection Clone() => Clone(false);

        /// <summary>
        /// Produces a parentless collection, not read-only, whose dictionary merges the chain.
        /// Stored lists and other values are shared by reference with the source.
        /// </summary>
        public MetaAttributeCollection Clone(bool allowCalculatedAttributes)
        {
            var values = new Dictionary<string, object>(m_values.Count);
            CloneValues(this);
            return new MetaAttributeCollection(values, allowCalculatedAttributes);

            void CloneValues(MetaAttributeCollection current)
            {
                // Ancestors are copied first so that nearer levels overwrite them. Hidden nulls
                // are copied too, and they still read as absent in the clone.
                if (current.m_parent != null)
                    CloneValues(current.m_parent);
                foreach (var (key, value) in current.m_values)
                    values[key] = value;
            }
        }
        object ICloneable.Clone() => Clone();

        /// <summary>
        /// One line per visible attribute, with list elements joined by ", ".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Metadata:");
            foreach (var kvp in this)
                sb.Append(kvp.Key).Append('=').AppendJoin(", ", kvp.Value).AppendLine();

            return sb.ToString();
        }
    }
}
