using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;

using ZallaRen.Logging;
using ZallaRen.Utilities;


namespace ZallaRen.Communication.Entity {
	/// <summary>
	/// XML fragment used to convey meta attributes.
	/// </summary>
	/// <remarks>
	/// The XML elements looks like this:
	/// <code>
	/// <![CDATA[
	/// <meta>
	///     <attr name="attribute">value</attr>
	///     <attr name="attribute">value</attr>
	///     <attr name="attribute">
	///         <value>value</value>
	///         <value>value</value>
	///         <value>value</value>
	///     </attr>
	///     <attr name="attribute">null</attr>>
	///     <attr name="attribute">
	///         <value>null</value>
	///         <value>null</value>
	///         <value>null</value>
	///     </attr>
	///     <attr name="attribute">value;value;value</attr>
	/// </meta>
	/// ]]>
	/// </code>
	/// <para>
	/// Implementation notes: since the <see cref="MetaAttributeCollection"/> class is claimed to
	/// be thread safe, be very carefull about locking and the use of partial evaluated results!
	/// </para>
	/// </remarks>
	public sealed class MetaAttributeCollection : IEnumerable<KeyValuePair<string, List<object>>>, ICloneable {
		private readonly MetaAttributeCollection? m_parent;
		private readonly Dictionary<string, List<object>?> m_values;
		private bool m_isReadOnly;
		private bool m_isCalculatedReadOnly;

		/// <summary>
		/// Lazy so that the shared empty instance is created once, already read-only, so callers
		/// cannot add to it.
		/// </summary>
		private static Lazy<MetaAttributeCollection> EmptyInstance { get; } =
			new(() => {
				MetaAttributeCollection result = new MetaAttributeCollection();

				result.MakeReadOnly();

				return result;
			});

		/// <summary>
		/// An empty, read-only instance
		/// </summary>
		public static MetaAttributeCollection Empty => EmptyInstance.Value;

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaAttributeCollection"/> class.
		/// </summary>
		public MetaAttributeCollection() {
			m_values = new Dictionary<string, List<object>?>();
			// Without a parent and with calculated attributes read-only, reads never lock.
			m_isCalculatedReadOnly = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaAttributeCollection"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="allowCalculatedAttributes">Whether calculated attributes may be set.</param>
		public MetaAttributeCollection(MetaAttributeCollection parent, bool allowCalculatedAttributes = false) {
			m_values = new Dictionary<string, List<object>?>();
			m_parent = parent;
			m_isCalculatedReadOnly = !allowCalculatedAttributes;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaAttributeCollection"/> class.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="allowCalculatedAttributes">Whether calculated attributes may be set.</param>
		private MetaAttributeCollection(Dictionary<string, List<object>?> values, bool allowCalculatedAttributes = false) {
			m_values = values;
			m_isCalculatedReadOnly = !allowCalculatedAttributes;
		}

		public MetaAttributeCollection(bool allowCalculatedAttributes) {
			m_values = new Dictionary<string, List<object>?>();
			m_isCalculatedReadOnly = !allowCalculatedAttributes;
		}

		/// <summary>
		/// Gets the values for an attribute.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		public IList<object> GetValues(string attribute) {
			ArgumentExceptionEx.ThrowIfNullOrEmpty(attribute, nameof(attribute));

			// Reads take the lock only while calculated attributes can still be written, because
			// SetCalculated is the only writer that locks. Once calculated attributes are
			// read-only, the other writers are blocked too once the collection is made read-only,
			// so lock-free reads are expected.
			bool doLock = !m_isCalculatedReadOnly;
			try {
				if (doLock)
					Monitor.Enter(m_values);

				if (m_values.TryGetValue(attribute, out List<object>? list)) {
					// A null entry means the attribute was hidden with Hide. It counts as absent
					// and the parent is not consulted.
					if (list == null)
						throw new ArgumentOutOfRangeException(nameof(attribute), attribute);

					return new ReadOnlyCollection<object>(list);
				}
			} finally {
				if (doLock)
					Monitor.Exit(m_values);
			}

			if (m_parent == null)
				throw new ArgumentOutOfRangeException(nameof(attribute), attribute);

			return m_parent.GetValues(attribute);
		}

		///// <summary>
		///// Gets the values for an attribute.
		///// </summary>
		///// <param name="attribute">The attribute.</param>
		public bool TryGetValues(string attribute, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out List<object>? values) {
			ArgumentExceptionEx.ThrowIfNullOrEmpty(attribute, nameof(attribute));

			bool doLock = !m_isCalculatedReadOnly;
			try {
				if (doLock)
					Monitor.Enter(m_values);

				if (m_values.TryGetValue(attribute, out values))
					return values != null;
			} finally {
				if (doLock)
					Monitor.Exit(m_values);
			}

			if (m_parent != null)
				return m_parent.TryGetValues(attribute, out values);

			return false;
		}

		/// <summary>
		/// Gets the first value for an attribute, or throws an exception if it doesn't exist.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		public T GetFirstValue<T>(string attribute) {
			ArgumentExceptionEx.ThrowIfNullOrEmpty(attribute, nameof(attribute));

			List<object>? list;
			bool doLock = !m_isCalculatedReadOnly;
			try {
				if (doLock)
					Monitor.Enter(m_values);

				if (!m_values.TryGetValue(attribute, out list)) {
					if (m_parent == null)
						throw new ArgumentOutOfRangeException(nameof(attribute), attribute);
					else
						return m_parent.GetFirstValue<T>(attribute);
				}
			} finally {
				if (doLock)
					Monitor.Exit(m_values);
			}

			if (list == null)
				throw new ArgumentOutOfRangeException(nameof(attribute), attribute);

			return (T)list[0];
		}

		/// <summary>
		/// Tries to get the first value for an attribute.
		/// </summary>
		/// <param name="attribute">The attribute</param>
		/// <param name="value">Holds the first value (if any)</param>
		/// <returns>true, if the attribute was present.</returns>
		public bool TryGetFirstValue<T>(string attribute, [NotNullWhen(true)] out T value) {
			ArgumentExceptionEx.ThrowIfNullOrEmpty(attribute, nameof(attribute));

			List<object>? list;
			bool doLock = !m_isCalculatedReadOnly;
			try {
				if (doLock)
					Monitor.Enter(m_values);

				if (!m_values.TryGetValue(attribute, out list)) {
					if (m_parent != null) {
						return m_parent.TryGetFirstValue(attribute, out value);
					} else {
						value = default(T)!;
						return false;
					}
				}
			} finally {
				if (doLock)
					Monitor.Exit(m_values);
			}

			// A hidden attribute reports false here even when the parent holds a value.
			if (list == null) {
				value = default(T)!;
				return false;
			}

			value = (T)list[0];
			return true;
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		public IEnumerator<KeyValuePair<string, List<object>>> GetEnumerator() {
			bool doLock = default;
			try {
				doLock = !m_isCalculatedReadOnly;

				if (doLock)
					Monitor.Enter(m_values);

				if (m_parent == null) {
					// The lock is held across every yield. It is released only when enumeration
					// finishes or the enumerator is disposed, so a caller that stops iterating
					// without disposing keeps the monitor.
					foreach (KeyValuePair<string, List<object>?> pair in m_values) {
						if (pair.Value == null)
							continue;

						yield return (KeyValuePair<string, List<object>>)(object)pair;
					}
				} else {
					// Parent entries are yielded first. Any local key, including a null entry from
					// Hide, shadows the parent's entry of the same name, so a hidden attribute
					// disappears from the whole chain.
					foreach (KeyValuePair<string, List<object>> pair in m_parent) {
						if (!m_values.TryGetValue(pair.Key, out _)) {
							yield return pair;
						}
					}

					foreach (KeyValuePair<string, List<object>> pair in m_values) {
						if (pair.Value == null)
							continue;

						yield return pair;
					}
				}
			} finally {
				if (doLock)
					Monitor.Exit(m_values);
			}
		}

		/// <summary>
		/// Adds the specified attribute with the specified value(s).
		/// </summary>
		/// <remarks>
		/// Please note that this is only valid for non-calculated attributes.
		/// </remarks>
		/// <param name="attribute">The attribute.</param>
		/// <param name="values">The values.</param>
		/// <exception cref="System.NotSupportedException">The attribute list has been made read only.</exception>
		/// <exception cref="System.ArgumentException">The list of values must contain at least one element. - values</exception>
		/// <exception cref="System.ArgumentException">An element with the same key already exists in the collection. - attribute</exception>
		public void Add(string attribute, List<object> values) {
			if (m_isReadOnly)
				throw new NotSupportedException("The MetaAttributeCollection is read only");

			if (values.Count < 1)
				throw new ArgumentException("The list of values must contain at least one element", nameof(values));

			m_values.Add(attribute, values);
		}

		/// <summary>
		/// Adds the specified attribute with the specified value.
		/// </summary>
		/// <remarks>
		/// Please note that this is only valid for non-calculated attributes.
		/// </remarks>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="System.NotSupportedException">The attribute list has been made read only.</exception>
		/// <exception cref="System.ArgumentException">An element with the same key already exists in the collection. - attribute</exception>
		public void Add(string attribute, object value) {
			if (m_isReadOnly)
				throw new NotSupportedException("The MetaAttributeCollection is read only");

			m_values.Add(attribute, new List<object>(1) { value });
		}

		/// <summary>
		/// Sets the specified attribute.
		/// </summary>
		/// <remarks>
		/// Please note that this is only valid for non-calculated attributes.
		/// </remarks>
		/// <param name="attribute">The attribute.</param>
		/// <param name="values">The new values.</param>
		/// <exception cref="System.NotSupportedException">The attribute list has been made read only.</exception>
		/// <exception cref="System.ArgumentException">The list of values must contain at least one element. - values</exception>
		public void SetValue(string attribute, List<object> values) {
			if (m_isReadOnly)
				throw new NotSupportedException("The MetaAttributeCollection is read only");

			if (values.Count < 1)
				throw new ArgumentException("The list of values must contain at least one element", nameof(values));

			m_values[attribute] = values;
		}

		/// <summary>
		/// Sets the specified attribute.
		/// </summary>
		/// <remarks>
		/// Please note that this is only valid for non-calculated attributes.
		/// </remarks>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The new value.</param>
		/// <exception cref="System.NotSupportedException">The attribute list has been made read only.</exception>
		public void SetValue(string attribute, object value) {
			if (m_isReadOnly)
				throw new NotSupportedException("The MetaAttributeCollection is read only");

			m_values[attribute] = new List<object>(1) { value };
		}

		/// <summary>
		/// Sets a calculated attribute.
		/// </summary>
		/// <remarks>
		/// This will only work if the collection instance was created with <em>allowCalculatedAttributes == true</em>!
		/// </remarks>
		public void SetCalculated(string attribute, List<object> values) {
			if (m_isCalculatedReadOnly)
				throw new NotSupportedException("The MetaAttributeCollection is read-only for calculated attributes.");

			if (values.Count < 1)
				throw new ArgumentException("The list of values must contain at least one element.", nameof(values));

			if (!CalculatedAttributes.Contains(attribute))
				throw new ArgumentOutOfRangeException(nameof(attribute), attribute, "The specified attribute is not one of the special calculated attributes.");

			// Only calculated attributes are written under the lock, because they can change while
			// readers are active.
			lock (m_values)
				m_values[attribute] = values;
		}

		/// <summary>
		/// Removes the specified attribute.
		/// </summary>
		/// <remarks>
		/// Please note that this is only valid for non-calculated attributes.
		/// </remarks>
		/// <param name="attribute">The attribute.</param>
		/// <exception cref="System.NotSupportedException">The attribute list has been made read only.</exception>
		public bool Remove(string attribute) {
			if (m_isReadOnly)
				throw new NotSupportedException("The MetaAttributeCollection is read only");

			return m_values.Remove(attribute);
		}

		/// <summary>
		/// Removes the specified attribute, like if it didn't exist on any "upper" level.
		/// </summary>
		/// <remarks>
		/// Please note that this is only valid for non-calculated attributes.
		/// </remarks>
		public void Hide(string attribute) {
			if (m_isReadOnly)
				throw new NotSupportedException("The MetaAttributeCollection is read only");


			// Stores a null marker instead of removing the entry, so lookups stop at this level
			// instead of falling through to the parent. Add throws if the attribute is already
			// present locally, including when it is already hidden.
			m_values.Add(attribute, null);
		}

		/// <summary>
		/// Gets a value indicating whether this instance is read only.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is read only; otherwise, <c>false</c>.
		/// </value>
		public bool IsReadOnly {
			get {
				return m_isReadOnly;
			}
		}

		public bool IsImmutable {
			get {
				// Immutable only when this collection and every ancestor are read-only.
				return m_isReadOnly && (m_parent == null || m_parent.IsImmutable);
			}
		}

		public bool IsCalculatedReadOnly {
			get {
				return m_isCalculatedReadOnly;
			}
		}

		/// <summary>
		/// Removes all attributes.
		/// </summary>
		/// <exception cref="System.NotSupportedException">The attribute list has been made read only.</exception>
		public void Clear() {
			if (m_isReadOnly)
				throw new NotSupportedException("The MetaAttributeCollection is read only");
			m_values.Clear();
		}

		/// <summary>
		/// Determines whether the specified attribute exists.
		/// </summary>
		public bool HasAttribute(string attribute) {
			return TryGetFirstValue(attribute, out object _);
		}

		/// <summary>
		/// Determines whether any one of the attributes values mentioned have one of the values mentioned.
		/// </summary>
		public bool ContainsAny(string attribute, params object[] values) {
			if (TryGetValues(attribute, out List<object>? vs)) {
				if (values.Length == 0)
					return true;

				return values.Intersect(vs).Any();
			}

			return false;
		}

		/// <summary>
		/// Determines whether any one of the attributes values mentioned are equal to the value
		/// mentioned.
		/// </summary>
		public bool ContainsAny(string attribute, object value) {
			if (TryGetValues(attribute, out List<object>? vs)) {
				return vs?.Contains(value) ?? false;
			}

			return false;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		#region Load / Save XML

		/// <summary>
		/// Loads the meta attributes from XML.
		/// </summary>
		/// <param name="document">The document holding the meta attributes.</param>
		/// <param name="dictionary">The meta attribute dictionary used for this collection.</param>
		/// <param name="makeReadOnly">Make this collection read-only after reading.</param>
		/// <param name="converter">The culture independent converter.</param>
		/// <param name="logger">Used to log problems during conversion.</param>
		public void LoadFromXml(
			XContainer document,
			IDictionaryAttributeCollection dictionary,
			bool makeReadOnly,
			IConverter converter,
			ILogger logger) {
			LoadFromXml(document, dictionary, makeReadOnly, converter, logger, XNamespace.None);
		}

		/// <summary>
		/// Loads the meta attributes from XML.
		/// </summary>
		/// <param name="document">The document holding the meta attributes.</param>
		/// <param name="dictionary">The meta attribute dictionary used for this collection.</param>
		/// <param name="makeReadOnly">Make this collection read-only after reading.</param>
		/// <param name="converter">The culture independent converter.</param>
		/// <param name="logger">Used to log problems during conversion.</param>
		/// <param name="xmlNamespace">The namespace to use when reading the XML; please note that a <see langword="null" /> value will not be treated as "no namespace"!</param>
		public void LoadFromXml(
			XContainer document,
			IDictionaryAttributeCollection dictionary,
			bool makeReadOnly,
			IConverter converter,
			ILogger logger,
			XNamespace xmlNamespace) {
			foreach (XElement element in document.Elements(xmlNamespace + "attr")) {
				var id = (string?)element.Attribute(xmlNamespace + "name");
				if (id.IsNullOrEmpty()) {
					if (logger.IsWarningEnabled)
						logger.LogWarningFormat("Missing attribute 'name' for element '{0}'", element);

					continue;
				}

				if (!dictionary.TryGetValue(id, out DictionaryAttributeDefinition? definition)) {
					if (logger.IsWarningEnabled)
						logger.LogWarningFormat("Attribute '{0}' not found in dictionary", id);
					continue;
				}

				// Stores values under the dictionary's own Id, so a name found through the
				// dictionary is saved under its canonical spelling.
				id = definition.Id;

				if (definition.UsesValueList) {
					List<object> values = new List<object>(1);

					foreach (XElement valueElement in element.Elements(xmlNamespace + "value")) {
						try {
							// Uses the first text node's raw text when there is one; otherwise
							// falls back to the element's concatenated Value.
							values.Add(definition.ConvertValueFromInvariantString(!(valueElement.FirstNode is XText t) ? valueElement.Value : t.Value, converter));
						} catch (InvalidCastException x) {
							if (logger.IsErrorEnabled)
								logger.LogErrorFormat(x, "Value '{1}' for attribute '{0}' could not be converted", id, valueElement.Value);
						} catch (FormatException x) {
							if (logger.IsErrorEnabled)
								logger.LogErrorFormat(x, "Value '{1}' for attribute '{0}' could not be converted", id, valueElement.Value);
						}
					}

					// A value list where every value failed to convert is skipped, because Add
					// rejects empty lists.
					if (values.Count < 1) {
						if (logger.IsWarningEnabled)
							logger.LogWarningFormat("Attribute '{0}' does not have any values", id);
						continue;
					}

					// Trims the spare capacity left by growing the list from an initial size of 1.
					values.Capacity = values.Count;
					Add(id, values);
				} else {
					string value = !(element.FirstNode is XText t) ? element.Value : t.Value;

					try {
						if (definition.ListSeparator != null) {
							string[]? parts = value.Split(definition.ListSeparator.Value);
							if (parts.Length == 0)
								continue;

							var values = new List<object>(parts.Length);

							values.AddRange(parts.Select((part, _) => definition.ConvertValueFromInvariantString(part, converter)));
							Add(id, values);
						} else {
							var v = definition.ConvertValueFromInvariantString(value, converter);

							// Add throws if the same attribute appears twice in the XML, and only
							// FormatException and InvalidCastException are caught.
							Add(id, v);
						}
					} catch (FormatException x) {
						if (logger.IsErrorEnabled)
							logger.LogErrorFormat(x, "Value '{1}' for attribute '{0}' could not be converted", id, value);
					} catch (InvalidCastException x) {
						if (logger.IsErrorEnabled)
							logger.LogErrorFormat(x, "Value '{1}' for attribute '{0}' could not be converted", id, value);
					}
				}
			}

			// This is set after all Add calls, because Add refuses to run on a read-only
			// collection. Passing false also clears an earlier read-only flag.
			m_isReadOnly = makeReadOnly;
		}

		/// <summary>
		/// Saves the meta attributes as XML.
		/// </summary>
		/// <param name="element">The container to add our element to.</param>
		/// <param name="dictionary">The meta attribute dictionary used for this collection.</param>
		/// <param name="converter">The culture independent converter.</param>
		/// <param name="xmlNamespace">The namespace to use when generating the XML. Use <see cref="XNamespace.None"/> to use no namespace.</param>
		/// <param name="storeClientSideAttributes">If <see langword="true" /> then attributes marked as client side are stored.</param>
		/// <param name="storeDatabase">If <see langword="true" /> the attribute "Database" is stored in any case.</param>
		/// <exception cref="System.ArgumentNullException"><c>dictionary</c> or <c>converter</c> or <c>xlmNamespace</c> is <see langword="null" />.</exception>
		/// <exception cref="System.InvalidOperationException">Thrown when attribute <b>has zero or multiple</b> values and no <see cref="DictionaryAttributeDefinition.ListSeparator" /> has been set.</exception>
		public void SaveToXml(XContainer element, IDictionaryAttributeCollection dictionary, IConverter converter, XNamespace xmlNamespace, bool storeClientSideAttributes = false, bool storeDatabase = false) {
			ArgumentNullExceptionEx.ThrowIfNull(dictionary, nameof(dictionary));
			ArgumentNullExceptionEx.ThrowIfNull(converter, nameof(converter));
			if (xmlNamespace == null) {
				throw new ArgumentNullException(nameof(xmlNamespace), "Use XNamespace.None instead.");
			}

			var meta = new XElement(xmlNamespace + "meta");

			// Sorted by key so that the same content always produces the same XML. Iteration
			// includes inherited attributes and leaves out hidden ones.
			foreach (KeyValuePair<string, List<object>> pair in this.OrderBy(p => p.Key)) {
				string attr = pair.Key;
				List<object> list = pair.Value;

				if (!dictionary.TryGetValue(attr, out DictionaryAttributeDefinition? definition))
					continue;

				if (list == null)
					continue;

				// "Database" is written when storeDatabase is set, even if it is marked client
				// side. All other client-side attributes need storeClientSideAttributes.
				if (!storeDatabase || definition.Id != "Database") {
					if (!storeClientSideAttributes && definition.IsClientSide)
						continue;
				}

				var e = new XElement(xmlNamespace + "attr");
				e.Add(new XAttribute(xmlNamespace + "name", attr));

				if (definition.UsesValueList) {
					foreach (object value in list) {
						var ve = new XElement(xmlNamespace + "value", DictionaryAttributeDefinition.ConvertValueToInvariantString(value, converter));
						e.Add(ve);
					}
				} else {
					// A single value is written as plain element text. Several values are joined
					// with the separator, for example [1,2] with ';' becomes "1;2".
					if (list.Count == 1) {
						e.Add(DictionaryAttributeDefinition.ConvertValueToInvariantString(list[0], converter));
					} else {
						if (definition.ListSeparator != null)
							e.Add(list.Select(v => DictionaryAttributeDefinition.ConvertValueToInvariantString(v, converter)).JoinStrings(definition.ListSeparator.Value.ToString(CultureInfo.InvariantCulture)));
						else
							throw new InvalidOperationException("Meta attribute " + attr + " has multiple values but no ListSeparator");
					}
				}

				meta.Add(e);
			}

			element.Add(meta);
		}

		#endregion // Load / Save XML

		public MetaAttributeCollection MakeReadOnly() {
			m_isReadOnly = true;
			return this;
		}

		public MetaAttributeCollection MakeImmutable() {
			MetaAttributeCollection? ma = this;

			// Marks every collection up the parent chain as read-only, so IsImmutable becomes true
			// for this instance.
			do {
				ma.MakeReadOnly();

				ma = ma.m_parent;
			} while (ma != null);

			return this;
		}

		/// <summary>
		/// Makes this read-only for calculated attributes.
		/// </summary>
		public MetaAttributeCollection MakeCalculatedReadOnly() {
			m_isCalculatedReadOnly = true;
			return this;
		}

		/// <summary>
		/// Makes a copy of this collection with parents squashed and calculated attributes removed.
		/// </summary>
		public MetaAttributeCollection Clone() {
			var values = new Dictionary<string, List<object>?>();
			ICollection<KeyValuePair<string, List<object>?>> collection = values;
			// Flattens the parent chain through the enumerator, so hidden attributes are dropped.
			// The value lists themselves are shared with the source, not copied.
			foreach (KeyValuePair<string, List<object>> pair in this)
				collection.Add(pair!);

			// The copy has no parent and starts writable for ordinary attributes.
			return new MetaAttributeCollection(values, allowCalculatedAttributes: false);
		}

		public MetaAttributeCollection Clone(bool allowCalculatedAttributes) {
			var values = new Dictionary<string, List<object>?>();
			ICollection<KeyValuePair<string, List<object>?>> collection = values;
			foreach (KeyValuePair<string, List<object>> pair in this)
				collection.Add(pair!);

			return new MetaAttributeCollection(values, allowCalculatedAttributes);
		}

		public static MetaAttributeCollection IntersectAttributesForCalculatedSeries(IEnumerable<MetaAttributeCollection> metaAttributeCollections, IEntityDefinitionCollectionSource entityDefinitionCollectionSource, IEnumerable<string>? extraAttributesToKeep) {
			// The result allows calculated attributes, so
			// PropagateCalculatedAttributesForCalculatedSeries can fill them in afterwards.
			MetaAttributeCollection result = new(allowCalculatedAttributes: true);

			MetaAttributeCollection? first = metaAttributeCollections.FirstOrDefault();

			if (first == null)
				return result;

			EntityDefinition definition = entityDefinitionCollectionSource.EntityDefinitionCollection["TimeSeries"];

			// Seeds the result from the first collection, leaving out the entity's calculation
			// attributes unless they are listed in extraAttributesToKeep.
			foreach (var pair in first.Where(pair => pair.Value != null && (!definition.CalculationAttributes.Contains(pair.Key) || (extraAttributesToKeep?.Contains(pair.Key) ?? false)))) {
				result.Add(pair.Key, pair.Value);
			}

			bool hasRevType = result.HasAttribute("RevisionSeriesType");

			foreach (MetaAttributeCollection collection in metaAttributeCollections.Skip(1)) {
				// Iterates over a snapshot because the loop removes and replaces entries in
				// result.
				foreach (var pair in result.ToArray()) {
					if (collection != null && collection.TryGetValues(pair.Key, out List<object>? vs)) {
						// The same list instance, for example one inherited from a shared parent,
						// needs no comparison.
						if (vs == pair.Value)
							continue;

						// RevisionSeriesType collects the union of all types; other attributes
						// keep only common values. Example: A=[1,2] and A=[2,3] leave A=[2]; types
						// ["vintage"] and ["nth"] give ["nth","vintage"].
						List<object> vs2 = pair.Key == "RevisionSeriesType" ? vs.Union(pair.Value).ToList() : vs.Intersect(pair.Value).ToList();
						if (vs2.Count != pair.Value.Count) {
							if (vs2.Count == 0) {
								result.Remove(pair.Key);
							} else {
								result.SetValue(pair.Key, vs2);
							}
						}
					} else if (pair.Key == "RevisionSeriesType") {
						if (!pair.Value.Contains("mixrev"))
							result.SetValue(pair.Key, new List<object>(pair.Value) { "mixrev" });
					} else {
						result.Remove(pair.Key);
					}
				}

				// When the first collection had no RevisionSeriesType but a later one does, that
				// type is added along with "mixrev". Series seen before it had none, so the result
				// is at least mixed.
				if (!hasRevType && collection != null && collection.TryGetValues("RevisionSeriesType", out List<object>? vs1)) {
					if (!vs1.Contains("mixrev"))
						vs1 = new List<object>(vs1) { "mixrev" };

					result.Add("RevisionSeriesType", vs1);
					hasRevType = true;
				}
			}

			return result;
		}

		public static void PropagateCalculatedAttributesForCalculatedSeries(MetaAttributeCollection metaAttributes, IEnumerable<MetaAttributeCollection> input) {
			// Calculated attributes must still be writable on the target.
			if (metaAttributes.IsCalculatedReadOnly)
				throw new ArgumentException("Must not be calculated read-only.", nameof(metaAttributes));

			foreach (string name in CalculatedAttributes) {
				if (!metaAttributes.HasAttribute(name)) {
					// Inputs without the attribute contribute null. The comparer never treats null
					// as equal, so a value is propagated only when the inputs agree on an equal
					// sequence.
					List<object?>? new_value = input.Select(m => {
						if (!m.TryGetValues(name, out List<object>? value))
							return null;

						return value;
					}).AllSameOrDefault(new DelegatedEqualityComparer<List<object>>((x, y) => x != null && y != null && x.SequenceEqual(y)));

					if (new_value != null)
						metaAttributes.SetCalculated(name, new_value!);
				}
			}

			// Afterwards reads no longer lock, and calculated attributes can no longer change.
			metaAttributes.MakeCalculatedReadOnly();
		}

		public static void SetupRevisionAnalysisText(MetaAttributeCollection meta, IClock clock) {
			if (!meta.TryGetValues("RevisionSeriesType", out List<object>? types))
				return;

			meta.TryGetFirstValue("AnalysesDescription", out string? analysesDescription);

			// Several revision types cannot be described as one release. "mixrev" means some
			// inputs had no revision history at all.
			if (types.Count > 1) {
				if (types.Contains("mixrev")) {
					meta.SetValue("AnalysesDescription", analysesDescription.AppendWithComma("some series without revision history"));
					return;
				}

				meta.SetValue("AnalysesDescription", analysesDescription.AppendWithComma("mix of revision types"));
				return;
			}

			var type = (string)types[0];
			string text;

			if (type == "vintage") {
				// A vintage series without a single time stamp, for example after intersecting
				// differing stamps, is described as a mix.
				if (meta.TryGetFirstValue("RevisionTimeStamp", out DateTime timeStamp)) {
					text = "vintage " + clock.ToLocalTime(timeStamp).ToString("g", CultureInfo.CurrentCulture);
				} else {
					text = "mix of vintages";
				}
			} else if (type == "previntage") {
				text = "data before recorded revisions";
			} else if (type == "nth") {
				if (meta.TryGetFirstValue("RevisionSeriesNth", out int nth)) {
					// Revision 0 is the initial release. For example, nth=3 gives "revision 3".
					text = nth == 0 ? "initial release" : FormattableStringEx.CurrentCulture($"revision {nth}");
				} else {
					text = "mix of releases";
				}
			} else if (type == "norev") {
				text = "no revising history available";
			} else {
				text = "unknown release series type " + type;
			}

			// Appends the text to any existing description instead of replacing it.
			meta.SetValue("AnalysesDescription", analysesDescription.AppendWithComma(text));
		}

		#region ICloneable-Members

		object ICloneable.Clone() {
			return Clone();
		}

		#endregion // ICloneable-Members

		/// <inheritdoc />
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Metadata:");

			foreach (KeyValuePair<string, List<object>> pair in this) {
				sb.Append(pair.Key).Append('=').AppendJoin(", ", pair.Value).AppendLine();
			}

			return sb.ToString();
		}

		/// <summary>
		/// Only these names are accepted by SetCalculated and filled in by
		/// PropagateCalculatedAttributesForCalculatedSeries.
		/// </summary>
		private static readonly string[] CalculatedAttributesValue = { "OriginalStartDate", "OriginalEndDate", "ObservationDate" };

		public static IReadOnlyList<string> CalculatedAttributes => CalculatedAttributesValue;
	}
}
