/*
 * Maps objects ("records") to and from an immutable string-keyed search tree by reflecting over
 * their properties and reading manuscript attributes, which decide whether each property is stored
 * as a scalar, as a nested tree, as a channel list, or as style. Storing walks a record's
 * attributed properties, drops values equal to their default and writes the rest with
 * StoreProperty. It recurses into nested records as child trees and stores list items under
 * "#ch"-prefixed keys. Loading runs the reverse, creating missing objects through an
 * IRecordFactory and converting values with an IConverter. Every write replaces
 * ManuscriptPropertyStore with a new tree, so change detection compares tree references taken
 * before and after. Reflection lookups are kept in static concurrent caches that all instances
 * share.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;

using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Collections;
using ZallaRen.Utilities;
using ZallaRen.Common;
using ZallaRen.Common.Collections;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Base class for document manuscript properties storage.
    /// </summary>
    public abstract class ManuscriptPropertiesBase
    {
        /// <summary>
        /// The property identifier prefix for channel id's.
        /// </summary>
        public const string ChannelPropertyPrefix = "#ch";

        /// <summary>
        /// The default record factory.
        /// </summary>
        private static readonly IRecordFactory DefaultRecordFactory = new DefaultFactory();

        /// <summary>
        /// Cache of all <see cref="ManuscriptChannelIdPropertyAttribute"/> on types.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, PropertyInfo?> ManuscriptChannelIdPropertyCache =
            new ConcurrentDictionary<Type, PropertyInfo?>();

        /// <summary>
        /// Cache of all <see cref="Attribute"/> on <see cref="PropertyInfo"/>.
        /// </summary>
        private static readonly ConcurrentDictionary<(PropertyInfo propertyInfo, Type type), Attribute> ManuscriptAttributeCache =
            new ConcurrentDictionary<(PropertyInfo, Type), Attribute>();

        /// <summary>
        /// Cache of all generic item type <see cref="Type"/> on <see cref="PropertyInfo"/>.
        /// </summary>
        private static readonly ConcurrentDictionary<PropertyInfo, Type> ChannelItemTypeCache =
            new ConcurrentDictionary<PropertyInfo, Type>();

        /// <summary>
        /// The identifier counter.
        /// </summary>
        private static int IdCounter;

        /// <summary>
        /// Initializes a new instance of the ManuscriptPropertiesBase class.
        /// </summary>
        /// <param name="documentPropertyStore">The document property store.</param>
        protected ManuscriptPropertiesBase(ImmutableSearchTree<string, object> documentPropertyStore)
        {
            // Every other member reads or replaces this tree, so it is required from the start.
            ManuscriptPropertyStore = documentPropertyStore ?? throw new ArgumentNullException(nameof(documentPropertyStore));
        }

        /// <summary>
        /// Store a document property value.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="value">Property value.</param>
        public void StoreProperty(string name, object? value)
        {
            // A null value removes the key rather than storing null, so an absent key is how a
            // default value is represented. Both calls return a tree that is then assigned back,
            // and callers detect changes by comparing the tree reference before and after.
            if (value == null)
                ManuscriptPropertyStore = ManuscriptPropertyStore.RemoveIfExists(name);
            else
                ManuscriptPropertyStore = ManuscriptPropertyStore.AddOrReplace(name, value);
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="converter">The converter.</param>
        /// <returns>Converted stored value.</returns>
        [return: MaybeNull]
        public T GetProperty<T>(string name, IConverter? converter)
        {
            // A missing key yields default(T) instead of throwing. Keys are removed on null by
            // StoreProperty, so a found value is not expected to be null.
            if (!ManuscriptPropertyStore.TryGetValue(name, out var value))
                return default(T)!;

            var typeofT = typeof(T);
            // Conversion runs only when a converter is given and the stored object is not already
            // a T. Without a converter, a stored value of another type reaches the cast below,
            // which then throws InvalidCastException.
            if (converter != null && !typeofT.IsInstanceOfType(value))
                value = converter.ChangeType(typeofT, value);

            return (T)value!;
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="converter">The converter.</param>
        /// <returns>Converted stored value.</returns>
        public T GetProperty<T>(string name, T defaultValue, IConverter? converter)
        {
            // This is the same lookup as the overload above, but a missing key returns the
            // caller's default instead of default(T). That default is returned as given and is not
            // converted.
            if (!ManuscriptPropertyStore.TryGetValue(name, out var value))
                return defaultValue;

            var typeofT = typeof(T);
            if (converter != null && !typeofT.IsInstanceOfType(value))
                value = converter.ChangeType(typeofT, value);

            return (T)value!;
        }

        /// <summary>
        /// Try getting a typed value for the name but don't throw is not found.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="converter">The converter.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the named property was found.</returns>
        public bool TryGetProperty<T>(string name, IConverter? converter, [NotNullWhen(true)] out T value)
        {
            if (!ManuscriptPropertyStore.TryGetValue(name, out var objValue))
            {
                value = default(T)!;
                return false;
            }

            var typeofT = typeof(T);
            // Unlike GetProperty, a type mismatch never throws here. A value that is not a T goes
            // through TryChangeType. A null converter or a failed conversion reports false,
            // exactly as if the key were missing.
            if (!typeofT.IsInstanceOfType(objValue))
            {
                if (converter == null || !converter.TryChangeType(typeofT, objValue, out var convertedValue))
                {
                    value = default(T)!;
                    return false;
                }

                value = (T)convertedValue!;
                return true;
            }

            // The value is already of type T, so a direct cast is enough.
            value = (T)objValue;
            return true;
        }

        /// <summary>
        /// Gets the nested analysis properties mapped with <see cref="ImmutableSearchTree{TKey,TValue}" /> with the key <paramref name="name" />
        /// or if that doesn't exist returns an empty <see cref="AnalysisProperties" />.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>A <see cref="AnalysisProperties" />, never <c>null</c>.</returns>
        public ManuscriptPropertiesBase GetOrCreateNestedProperty(string name)
        {
            // A missing or non-tree entry yields a new AnalysisProperties over an empty tree. That
            // object is detached, so its changes reach this store only if the caller writes its
            // tree back with StoreProperty, as ApplyVariables does after filling it.
            if (TryGetNestedProperty(name, out var properties))
                return properties;
            else
                return new AnalysisProperties(Guid.Empty, ImmutableSearchTree<string, object>.Empty);
        }

        /// <summary>
        /// Tries the get the nested analysis properties. It uses the dictionary to do this.
        /// </summary>
        /// <param name="name">The name to use key in <see cref="ManuscriptPropertyStore" />.</param>
        /// <param name="properties">The properties.</param>
        /// <returns>True if the properties were found in the manuscript property store.</returns>
        public bool TryGetNestedProperty(string name, [NotNullWhen(true)] out ManuscriptPropertiesBase? properties)
        {
            // Passing a null converter means only a value already stored as an ImmutableSearchTree
            // counts; any other stored type makes this return false. The wrapper starts from the
            // stored tree, but its later writes produce new trees that only the wrapper holds.
            if (TryGetProperty(name, null, out ImmutableSearchTree<string, object> dictionary))
            {
                properties = new AnalysisProperties(Guid.Empty, dictionary);
                return true;
            }
            else
            {
                properties = null;
                return false;
            }
        }

        /// <summary>
        /// Gets the property description.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Description.</returns>
        public static string GetPropertyDescription(object record, string propertyName)
        {
            ArgumentNullExceptionEx.ThrowIfNull(record, nameof(record));
            ArgumentNullExceptionEx.ThrowIfNull(propertyName, nameof(propertyName));

            // Only public instance properties are searched here, while StoreRecordProperty also
            // searches non-public ones. A name that is not found throws rather than returning
            // null.
            var property = record.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public) ??
                throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "The property does not exist.");

            // A ManuscriptPropertyAttribute supplies the Description. Channel-list and nested
            // properties have no description, so their property name is returned in its place. Any
            // other property is rejected.
            var attribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(property);
            if (attribute == null)
            {
                if (GetManuscriptAttribute<ManuscriptChannelsPropertyAttribute>(property) != null ||
                    GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(property) != null)
                {
                    return propertyName;
                }

                throw new ArgumentOutOfRangeException(
                    nameof(propertyName),
                    propertyName,
                    "The property must be attributed with ManuscriptPropertyAttribute, ManuscriptChannelsPropertyAttribute or ManuscriptNestedPropertyAttribute.");
            }

            return attribute.Description;
        }

        /// <summary>
        /// Stores the named property of the record.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="converter">The converter.</param>
        /// <param name="variables">The variables.</param>
        /// <returns>The description of the property or <c>null</c> if not stored.</returns>
        public string? StoreRecordProperty(object record, string propertyName, IConverter converter, IReadOnlyDictionary<string, DocumentVariable>? variables = null)
        {
            // Unlike GetPropertyDescription, an unknown name returns null instead of throwing, and
            // non-public properties are found as well.
            var propertyInfo = record.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (propertyInfo == null)
                return null;

            var attribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(propertyInfo);
            if (attribute == null)
            {
                // Channel-list and nested properties are not written on their own. The whole
                // record is stored through StoreNestedRecord, and the name is returned only when
                // that reports a change.
                if (GetManuscriptAttribute<ManuscriptChannelsPropertyAttribute>(propertyInfo) != null ||
                    GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(propertyInfo) != null)
                {
                    if (StoreNestedRecord(record, converter, variables))
                        return propertyName;
                }

                return null;
            }

            // Read-only manuscript properties are never written back to the store.
            if (attribute.ReadOnly)
                return null;

            // Single-value path: some property of the record is marked
            // PersistOnlyWhenOtherChanges, this property does not direct others, and the record
            // does not report unsaved properties. In that case only this one value is written, so
            // the held-back properties stay out of the store. In every other case the full record
            // is stored so that dependent values are saved together.
            if (record.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                            .Select(p => GetManuscriptAttribute<ManuscriptPropertyAttribute>(p))
                            .Any(a => a != null && a.PersistOnlyWhenOtherChanges) &&
                !attribute.DirectsOtherProperties &&
                !(record is IManuscriptPropertiesState propertiesState && propertiesState.HasUnsavedProperties))
            {
                // Variable targets written here are not tracked in a set, because none is passed.
                return StoreAPropertyValue(propertyInfo, record, attribute, record as IPropertyDefault, converter, null, variables);
            }

            // Full-record path: the description is returned only when StoreNestedRecord reports a
            // change.
            if (!StoreNestedRecord(record, converter, variables))
                return null;

            return attribute.Description;
        }

        /// <summary>
        /// Store the non-channel properties.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="converter">The converter.</param>
        /// <param name="variables">The variables.</param>
        public bool StoreRecord(object record, IConverter converter, IReadOnlyDictionary<string, DocumentVariable>? variables = null)
        {
            // A fresh set collects the names of properties that a document variable already wrote
            // during this pass, so that later properties in the same pass do not overwrite them.
            return StoreRecordCore(record, converter, new HashSet<string>(), variables);
        }

        /// <summary>
        /// Store the non-channel properties.
        /// </summary>
        private bool StoreRecordCore(object record, IConverter converter, HashSet<string> updatedVariableTargets, IReadOnlyDictionary<string, DocumentVariable>? variables)
        {
            // This snapshot of the tree is kept so that keys existing before or after the writes
            // can be checked below.
            var initialProperties = ManuscriptPropertyStore;
            var properties = record.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var changed = false;
            // Properties are visited in reflection order. StoreAPropertyValue ignores properties
            // with no ManuscriptPropertyAttribute or marked read-only, and it returns null when
            // the tree did not change.
            foreach (var propertyInfo in properties)
            {
                var propertyAttribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(propertyInfo);
                if (StoreAPropertyValue(propertyInfo, record, propertyAttribute, record as IPropertyDefault, converter, updatedVariableTargets, variables) != null)
                    changed = true;
            }
            // A record can also write keys that no reflected property backs.
            // WriteAllDynamicProperties returning true counts as a change.
            if (record is IManuscriptPropertyExchange exchange && exchange.WriteAllDynamicProperties(this))
                changed = true;
            // The record's unsaved flag is cleared whether or not anything changed.
            // StoreRecordProperty checks this flag when it chooses its single-value path.
            if (record is IManuscriptPropertiesState state)
                state.HasUnsavedProperties = false;
            // The result is true only if something changed and at least one key, present before or
            // after, is not a PersistOnlyWhenOtherChanges property. Example: if the only key ever
            // present is "Zoom" and Zoom is persist-only, Except leaves nothing and the result is
            // false even though Zoom changed. The non-short-circuit & evaluates both sides.
            return ManuscriptPropertyStore
                .Keys
                .Union(initialProperties.Keys)
                .Except(
                    properties
                        .Where(x =>
                        {
                            var attribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(x);
                            return attribute is { PersistOnlyWhenOtherChanges: true };
                        })
                        .Select(x => x.Name)
                )
                .Any() & changed;
        }

        /// <summary>
        /// Store the nested non-channel properties.
        /// </summary>
        public bool StoreNestedRecord(object record, IConverter converter, IReadOnlyDictionary<string, DocumentVariable>? variables = null)
        {
            // This method layers nested objects and channel lists on top of StoreRecordCore. The
            // result of StoreRecordCore is not used; the change is judged at the end against this
            // snapshot, which therefore covers every write made here.
            var initialProperties = ManuscriptPropertyStore;
            // This set is shared with StoreRecordCore, so nested properties that a document
            // variable already wrote in this pass are skipped below.
            var updatedVariableTargets = new HashSet<string>();
            StoreRecordCore(record, converter, updatedVariableTargets, variables);
            var properties = record.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (var (propertyInfo, attribute) in properties
                .Select(x => (propertyInfo: x, attribute: GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(x)))
                .Where(x => x.attribute != null))
            {
                if (updatedVariableTargets.Contains(propertyInfo.Name))
                    continue;

                // A nested value equal to its converted default is treated as absent, so defaults
                // are not persisted. The comparison uses the nested type's own Equals.
                var value = propertyInfo.GetValue(record);
                var defaultValue = ConvertDefaultValue(propertyInfo, attribute.Default, record as IPropertyDefault, converter, propertyInfo.Name);
                if (Equals(value, defaultValue))
                    value = null;

                // Handle source/destination
                ApplyMirror(record, converter, propertyInfo, value, defaultValue);

                // When the value is absent, both the nested tree and its companion "<Name>Source"
                // key are removed.
                if (value == null)
                {
                    StoreProperty(propertyInfo.Name, null);
                    StoreProperty(propertyInfo.Name + "Source", null);
                }
                else
                {
                    // The existing child tree is the starting point, so unchanged keys survive.
                    // The child is wrapped in channel properties named after the property and
                    // stored recursively with StoreNestedRecord, which builds nested levels the
                    // same way.
                    var init = GetPropertyObject(propertyInfo.Name) as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty;
                    var childProperties = new AnalysisChannelProperties(propertyInfo.Name, init);
                    childProperties.StoreNestedRecord(value, converter, variables);
                    // The child is written back only when it produced a new tree. An empty child
                    // tree removes the key, and the companion "<Name>Source" key is removed either
                    // way.
                    if (!ReferenceEquals(init, childProperties.ManuscriptPropertyStore))
                    {
                        StoreProperty(propertyInfo.Name, childProperties.ManuscriptPropertyStore.IsEmpty ? null : childProperties.ManuscriptPropertyStore);
                        StoreProperty(propertyInfo.Name + "Source", null);
                    }
                }
            }

            // Only the first property carrying ManuscriptChannelsPropertyAttribute is treated as
            // the channel list. Both branches end in the same reference comparison against the
            // snapshot, so scalar, nested and channel writes all count as changes.
            var channelsProperty = properties.FirstOrDefault(x => GetManuscriptAttribute<ManuscriptChannelsPropertyAttribute>(x) != null);
            var changed = channelsProperty != default
                ? StoreChannelChanges(initialProperties, channelsProperty, record, converter, variables)
                : !ReferenceEquals(initialProperties, ManuscriptPropertyStore);
            // This applies the same persist-only key filter as StoreRecordCore.
            return ManuscriptPropertyStore
                .Keys
                .Union(initialProperties.Keys)
                .Except(
                    properties
                        .Where(x =>
                        {
                            var attribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(x);
                            return attribute is { PersistOnlyWhenOtherChanges: true };
                        })
                        .Select(x => x.Name)
                )
                .Any() & changed;
        }

        /// <summary>
        /// Stores properties to a mirror locations using the names and settings in the
        /// <see cref="ManuscriptPropertyMirrorAttribute" />.
        /// </summary>
        /// <param name="record">The instance containing the source property.</param>
        /// <param name="converter">The converter.</param>
        /// <param name="nestedProperty">The property of the nested object.</param>
        /// <param name="value">The value of the nested property.</param>
        /// <param name="defaultValue">The default value for the nested property.</param>
        private void ApplyMirror(
            object record,
            IConverter converter,
            PropertyInfo nestedProperty,
            object? value,
            object? defaultValue)
        {
            // This overload takes the declaring type from the record and uses the record as its
            // IPropertyDefault provider when it implements that interface.
            ApplyMirror(record.GetType(), converter, nestedProperty, value, defaultValue, record as IPropertyDefault);
        }

        /// <summary>
        /// Copies one property of a nested object (mirror.Source) into a read-only scalar property
        /// of the outer type (mirror.Target). The target must exist, must carry a read-only
        /// ManuscriptPropertyAttribute, and must have the same property type as the source; each
        /// violation throws InvalidOperationException.
        /// </summary>
        private void ApplyMirror(Type type, IConverter converter, PropertyInfo nestedProperty, object? value, object? defaultValue, IPropertyDefault? propertyDefault)
        {
            var mirror = GetManuscriptAttribute<ManuscriptPropertyMirrorAttribute>(nestedProperty);
            if (mirror != null)
            {
                var targetProperty = type.GetProperty(mirror.Target);
                if (targetProperty == null)
                    throw new InvalidOperationException(FormattableString.Invariant($"No property with name {mirror.Target} exists in {type}"));

                var targetManuscriptAttribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(targetProperty)
                    ?? throw new InvalidOperationException(FormattableString.Invariant($"No attribute with name {nameof(ManuscriptPropertyAttribute)} exists in {targetProperty}"));
                if (!targetManuscriptAttribute.ReadOnly)
                    throw new InvalidOperationException($"Attribute {nameof(ManuscriptPropertyAttribute)} must be readonly");

                // When the nested value was dropped for equalling its default, the mirrored value
                // is read from the default object instead, so the target is still computed.
                var sourceObject = value ?? defaultValue;
                var targetValue = sourceObject.GetType().GetProperty(mirror.Source) ?? throw new InvalidOperationException(FormattableString.Invariant($"No property with name {mirror.Source} exists in {sourceObject}"));
                if (targetProperty.PropertyType != targetValue.PropertyType)
                    throw new InvalidOperationException(FormattableString.Invariant($"Source and target should be same type! Source was {targetValue.GetType()}, target was {targetProperty.GetType()}"));

                var targetObject = targetValue.GetValue(sourceObject);
                // The mirrored value goes through default filtering like any scalar, so it is
                // removed from the store when it equals the target's default.
                targetObject = CheckIfDefault(targetProperty, targetManuscriptAttribute.Default, propertyDefault, converter, mirror.Target, targetObject);
                StoreProperty(mirror.Target, targetObject);
            }
        }

        /// <summary>
        /// Store the identifiable items.
        /// </summary>
        private bool StoreChannelChanges(ImmutableSearchTree<string, object> originalStore, PropertyInfo channelsProperty, object record, IConverter converter, IReadOnlyDictionary<string, DocumentVariable>? variables = null)
        {
            // Reconciles the stored channel trees with the record's list. Items are matched by
            // their channel-id property, and matched or new items are stored when their nested
            // record changed. Any stored channel whose id no longer appears is removed. A property
            // value that is not an IList leaves the store untouched.
            if (channelsProperty.GetValue(record) is System.Collections.IList list)
            {
                // Ids come from distinct "#ch" keys in the tree, so this dictionary has no
                // duplicate keys.
                var exists = Channels.ToDictionary(x => x.Id);

                foreach (var item in list)
                {
                    // Get the identifier from the object.
                    var id = FindManuscriptChannelIdProperty(item.GetType())?.GetValue(item) as string;
                    // Items without an id are skipped. They are not stored, and they do not keep
                    // any existing channel from being removed below.
                    if (String.IsNullOrEmpty(id))
                        continue;

                    // Get or create...
                    if (!exists.TryGetValue(id!, out var channelProperties))
                        channelProperties = CreateChannelProperties(id!);

                    // A new channel starts from an empty tree. Its wrapper holds the result, which
                    // is written under "#ch"+id only when StoreNestedRecord reports a change.
                    if (channelProperties.StoreNestedRecord(item, converter, variables))
                        StoreChannelProperties(channelProperties);

                    // Channel handled so we remove it
                    exists.Remove(id!);
                }

                // The remaining channels are deleted. Clean up
                foreach (var orphan in exists.Values)
                    RemoveChannelSettings(orphan);
            }

            // The result is a reference comparison against the snapshot taken by the caller, so
            // earlier writes in the same StoreNestedRecord call count as changes too.
            return !ReferenceEquals(originalStore, ManuscriptPropertyStore);
        }

        /// <summary>
        /// Gets the manuscript property store.
        /// </summary>
        public ImmutableSearchTree<string, object> ManuscriptPropertyStore { get; protected set; }

        /// <summary>
        /// GetsAn <see cref="AnalysisChannelProperties" /> by concatenating the <see cref="ChannelPropertyPrefix" />
        /// with identifier <paramref name="id" /> and looking for a <see cref="ImmutableSearchTree{TKey,TValue}" />
        /// on with that name.
        /// </summary>
        /// <param name="id">The identifier for the channel properties to get.</param>
        /// <returns>An <see cref="AnalysisChannelProperties" /> or <c>null</c> if the channel properties couldn't be found.</returns>
        public AnalysisChannelProperties? GetChannelProperties(string id)
        {
            // Example: id "a1" is looked up under the key "#cha1". A missing key, or a value there
            // that is not a tree, yields null.
            var name = ChannelPropertyPrefix + id;
            if (!ManuscriptPropertyStore.TryGetValue(name, out var value))
                return null;

            if (value is ImmutableSearchTree<string, object> properties)
                return new AnalysisChannelProperties(id, properties);

            return null;
        }

        /// <summary>
        /// Gets an <see cref="AnalysisChannelProperties" /> by concatenating the <see cref="ChannelPropertyPrefix" />
        /// with identifier <paramref name="id" /> and looking for a <see cref="ImmutableSearchTree{TKey,TValue}" />
        /// on with that name or if that doesn't exist returns an empty <see cref="AnalysisChannelProperties" />.
        /// </summary>
        /// <param name="id">The identifier for the channel properties to get.</param>
        /// <returns>An <see cref="AnalysisChannelProperties" />, never <c>null</c>.</returns>
        public AnalysisChannelProperties GetOrCreateChannelProperties(string id)
        {
            // A newly created object is not added to the store; StoreChannelProperties must be
            // called to persist it.
            return GetChannelProperties(id) ?? CreateChannelProperties(id);
        }

        /// <summary>
        /// Creates the channel properties identifier string.
        /// </summary>
        /// <returns>A string made up of hexadecimal characters.</returns>
        public static string CreateChannelPropertiesId()
        {
            // The id is built from three hex parts. The first is whole seconds since the Unix
            // epoch, where FILETIME counts 100 ns ticks from an earlier epoch, so the constant
            // offset is subtracted and the rest divided by ten million. The second is a
            // process-wide counter, and the third is a random GUID.
            var fileTimeUtc = DateTime.UtcNow.ToFileTimeUtc();
            var seconds = (fileTimeUtc - 116444736000000000L) / 10000000L; // Number of seconds since January 1st 1970
            var secondIdSegment = seconds.ToString("x8", CultureInfo.InvariantCulture); // 8 chars of hex
            var counter = Interlocked.Increment(ref IdCounter); // We need to make sure that id's are always unique, this is done with a counter
            var counterIdSegment = counter.ToString("x4", CultureInfo.InvariantCulture); // 4 chars of hex
            var guidIdSegment = Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture); // The remainder of the id is made up from a random UUID encoded as a hexadecimal string
            // Example length: 8 + 4 + 32 = 44 characters, as long as the seconds fit in eight hex
            // digits and the counter in four; the formats only pad, so larger values give longer
            // ids.
            var id = secondIdSegment + counterIdSegment + guidIdSegment; // At least 44 hex characters total
            return id;
        }

        /// <summary>
        /// Creates new instance of the <see cref="AnalysisChannelProperties" /> class using the method
        /// <see cref="CreateChannelPropertiesId()" /> to create an identifier.
        /// </summary>
        /// <returns>A <see cref="AnalysisChannelProperties" />.</returns>
        public static AnalysisChannelProperties CreateChannelProperties()
        {
            // This creates detached channel properties with a newly generated id and an empty
            // tree; nothing is stored until StoreChannelProperties is called.
            return new AnalysisChannelProperties(CreateChannelPropertiesId(), ImmutableSearchTree<string, object>.Empty);
        }

        /// <summary>
        /// Creates new instance of the <see cref="AnalysisChannelProperties" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>A <see cref="AnalysisChannelProperties" />.</returns>
        public static AnalysisChannelProperties CreateChannelProperties(string id)
        {
            return new AnalysisChannelProperties(id, ImmutableSearchTree<string, object>.Empty);
        }

        /// <summary>
        /// Stores the channel properties.
        /// </summary>
        /// <param name="channelProperties">The channel properties.</param>
        public void StoreChannelProperties(AnalysisChannelProperties channelProperties)
        {
            // Adds or replaces the channel's tree under "#ch"+id. An empty channel tree is still
            // stored as a key holding that empty tree; it does not remove the key.
            var name = ChannelPropertyPrefix + channelProperties.Id;
            ManuscriptPropertyStore = ManuscriptPropertyStore.AddOrReplace(name, channelProperties.ManuscriptPropertyStore);
        }

        /// <summary>
        /// Removes the channel properties.
        /// </summary>
        /// <param name="channelProperties">The channel properties.</param>
        public void RemoveChannelSettings(AnalysisChannelProperties channelProperties)
        {
            // Only the "#ch"+id key is removed; the wrapper object itself is left unchanged.
            var name = ChannelPropertyPrefix + channelProperties.Id;
            ManuscriptPropertyStore = ManuscriptPropertyStore.RemoveIfExists(name);
        }

        /// <summary>
        /// Gets the channel properties stored when calling
        /// <see cref="StoreChannelProperties(AnalysisChannelProperties)" />.
        /// </summary>
        /// <value>The channels.</value>
        public IEnumerable<AnalysisChannelProperties> Channels
        {
            get
            {
                // Every tree-valued entry whose key starts with "#ch" is yielded as a channel,
                // with the rest of the key as its id; a non-tree value under such a key is
                // skipped. The store reference is read once when iteration begins, so reassigning
                // ManuscriptPropertyStore inside the loop, as ApplyVariables does, does not switch
                // the enumeration to the new tree.
                foreach (var pair in ManuscriptPropertyStore.Pairs)
                {
                    if (pair.Value is ImmutableSearchTree<string, object> dictionary && pair.Key.StartsWith(ChannelPropertyPrefix, StringComparison.Ordinal))
                        yield return new AnalysisChannelProperties(pair.Key[ChannelPropertyPrefix.Length..], dictionary);
                }
            }
        }

        /// <summary>
        /// Creates the name of the channel property.
        /// </summary>
        /// <param name="channelId">The channel identifier.</param>
        /// <returns>The name of the property.</returns>
        public static string CreateChannelPropertyName(string channelId)
        {
            // This follows the same naming rule as the channel lookups: the prefix followed by the
            // channel id.
            return ChannelPropertyPrefix + channelId;
        }

        /// <summary>
        /// Loads record properties.
        /// </summary>
        /// <typeparam name="T">The type of the record.</typeparam>
        /// <param name="converter">The converter.</param>
        /// <param name="factory">The record factory.</param>
        /// <returns>A record.</returns>
        public T LoadRecord<T>(IConverter converter, IRecordFactory? factory = null) where T : new()
        {
            // T needs a parameterless constructor. When no factory is given, the default factory
            // is used, which builds nested objects through their public parameterless
            // constructors.
            var record = new T();
            LoadRecord(record, converter, factory ?? DefaultRecordFactory);
            return record;
        }

        /// <summary>
        /// Loads record properties.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="converter">The converter.</param>
        public void LoadRecord(object record, IConverter converter)
        {
            // Loading without a factory uses the same default factory as the generic overload.
            LoadRecord(record, converter, DefaultRecordFactory);
        }

        /// <summary>
        /// Loads record properties.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="converter">The converter.</param>
        /// <param name="factory">The record factory.</param>
        public void LoadRecord(object record, IConverter converter, IRecordFactory factory)
        {
            // Reverse of storing. Each property with ManuscriptPropertyAttribute is set from the
            // store, and every other property goes to LoadNestedProperty. That method handles
            // nested and channel-list properties and ignores everything else.
            var properties = record.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (var propertyInfo in properties)
            {
                var attribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(propertyInfo);
                if (attribute == null)
                    LoadNestedProperty(record, propertyInfo, converter, factory);
                else
                {
                    // For explicit interface implementations the reflected name is qualified with
                    // the interface. Only the part after the last dot is used as the key, which
                    // matches how StoreAPropertyValue writes it.
                    var lastIndex = propertyInfo.Name.LastIndexOf('.');
                    var name = lastIndex < 0
                        ? propertyInfo.Name
                        : propertyInfo.Name[(lastIndex + 1)..];

                    var value = GetPropertyObject(name);
                    // Properties without a setter are not loaded.
                    if (propertyInfo.CanWrite)
                    {
                        if (value != null)
                        {
                            // A stored value is converted when it is not already of the property's
                            // type.
                            if (!propertyInfo.PropertyType.IsInstanceOfType(value))
                                value = converter.ChangeType(propertyInfo.PropertyType, value);
                            propertyInfo.SetValue(record, value);
                        }
                        else
                        {
                            // Absent keys are filled with the default, matching the store side,
                            // which removes values equal to their default. The record's
                            // IPropertyDefault wins over the attribute's Default, and value types
                            // fall back to their zero value. Example: an int property with no
                            // stored key and no declared default is set to 0.
                            var defaultValue = (record as IPropertyDefault) is { } p && p.HasDefaultValue(name)
                                ? p.GetDefaultValue(name)
                                : attribute.Default;
                            if (defaultValue == null && propertyInfo.PropertyType.IsValueType)
                                defaultValue = Activator.CreateInstance(propertyInfo.PropertyType);
                            if (defaultValue != null && !propertyInfo.PropertyType.IsInstanceOfType(defaultValue))
                                defaultValue = converter.ChangeType(propertyInfo.PropertyType, defaultValue);
                            propertyInfo.SetValue(record, defaultValue);
                        }
                    }
                }
            }
            (record as IManuscriptPropertyExchange)?.ReadAllDynamicProperties(this, converter);
            (record as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// Load all nested properties.
        /// </summary>
        private void LoadNestedProperty(object record, PropertyInfo propertyInfo, IConverter converter, IRecordFactory factory)
        {
            // Properties without a nested attribute are passed on to the channel-list loader.
            var nested = GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(propertyInfo);
            if (nested == null)
            {
                LoadChannelsProperty(record, propertyInfo, converter, factory);
                return;
            }

            var lastIndex = propertyInfo.Name.LastIndexOf('.');
            var name = lastIndex < 0
                ? propertyInfo.Name
                : propertyInfo.Name[(lastIndex + 1)..];

            // A stored value that is not a tree is treated as missing.
            var dictionary = GetPropertyObject(name) as ImmutableSearchTree<string, object>;
            // TreatAsValueType nested properties are always rebuilt and reassigned, ignoring any
            // current instance. Other nested properties are loaded into the existing instance, and
            // only a null property gets a new object.
            var nestedRecord = nested.TreatAsValueType ? null : propertyInfo.GetValue(record);
            if (nestedRecord == null)
            {
                // A value-type nested property with no stored tree takes the converted default
                // object directly and is not loaded from the store.
                if (dictionary is null && nested.TreatAsValueType && nested.Default != null)
                {
                    nestedRecord = ConvertDefaultValue(propertyInfo, nested.Default, record as IPropertyDefault, converter, propertyInfo.Name);
                }
                else
                {
                    // New nested objects come from the factory. A null from the factory leaves the
                    // property unchanged and skips the mirror step.
                    var channelProperties = new AnalysisChannelProperties(name, dictionary ?? ImmutableSearchTree<string, object>.Empty);
                    nestedRecord = factory.Create(propertyInfo.PropertyType, name, channelProperties);
                    if (nestedRecord == null)
                        return;

                    channelProperties.LoadRecord(nestedRecord, converter, factory);
                }

                // When a mirror declares TransferBack, the outer target's stored value, or its
                // default, is passed with the nested object to a public static method on the
                // nested type. That method's return value replaces the nested object. This is the
                // load-side counterpart of ApplyMirror.
                var mirror = GetManuscriptAttribute<ManuscriptPropertyMirrorAttribute>(propertyInfo);
                if (mirror != null)
                {
                    if (!string.IsNullOrEmpty(mirror.TransferBack))
                    {
                        var sourceProperty = nestedRecord.GetType().GetProperty(mirror.Source)
                        ?? throw new InvalidOperationException(FormattableString.Invariant($"No property with name {mirror.Source} exists in {nestedRecord}"));

                        var targetProperty = record.GetType().GetProperty(mirror.Target)
                            ?? throw new InvalidOperationException(FormattableString.Invariant($"No property with name {mirror.Target} exists in {record}"));

                        var targetManuscriptAttribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(targetProperty)
                            ?? throw new InvalidOperationException(FormattableString.Invariant($"No attribute with name {nameof(ManuscriptPropertyAttribute)} exists in {targetProperty}"));
                        if (!targetManuscriptAttribute.ReadOnly)
                            throw new InvalidOperationException($"Attribute {nameof(ManuscriptPropertyAttribute)} must be readonly");

                        if (targetProperty.PropertyType != sourceProperty.PropertyType)
                            throw new InvalidOperationException(FormattableString.Invariant($"Source and target should be same type! Source was {sourceProperty.GetType()}, target was {targetProperty.GetType()}"));

                        // The target value is resolved the same way LoadRecord resolves a scalar:
                        // stored value, then IPropertyDefault, then the attribute default, then
                        // the zero value for value types, converted to the target type.
                        var targetObject = GetPropertyObject(mirror.Target);
                        if (targetObject == null)
                        {
                            if ((record as IPropertyDefault) is { } propertyDefault && propertyDefault.HasDefaultValue(mirror.Target))
                                targetObject = propertyDefault.GetDefaultValue(mirror.Target);
                            else
                                targetObject = targetManuscriptAttribute.Default;
                        }

                        if (targetObject == null && targetProperty.PropertyType.IsValueType)
                            targetObject = Activator.CreateInstance(targetProperty.PropertyType);
                        if (targetObject != null && !targetProperty.PropertyType.IsInstanceOfType(targetObject))
                            targetObject = converter.ChangeType(targetProperty.PropertyType, targetObject);
                        // If no target value can be resolved, meaning a reference type with no
                        // stored value and no default, the method returns without assigning the
                        // nested object at all.
                        if (targetObject is { })
                        {
                            var recordType = nestedRecord.GetType();
                            var transferMethod = recordType.GetMethod(mirror.TransferBack, BindingFlags.Public | BindingFlags.Static)
                               ?? throw new InvalidOperationException(FormattableString.Invariant($"No public static method {mirror.TransferBack} could be found in {nestedRecord}"));

                            nestedRecord = transferMethod.Invoke(null, new[] { targetObject, nestedRecord });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // The new or rebuilt nested object is assigned here. The branch below needs no
                // assignment because it fills the existing instance in place.
                propertyInfo.SetValue(record, nestedRecord);
            }
            else
            {
                var channelProperties = new AnalysisChannelProperties(name, dictionary ?? ImmutableSearchTree<string, object>.Empty);
                channelProperties.LoadRecord(nestedRecord, converter, factory);
            }
        }

        /// <summary>
        /// Load all items with identifiers.
        /// </summary>
        private void LoadChannelsProperty(object record, PropertyInfo propertyInfo, IConverter converter, IRecordFactory factory)
        {
            // Properties with neither a nested nor a channel-list attribute are ignored.
            var channels = GetManuscriptAttribute<ManuscriptChannelsPropertyAttribute>(propertyInfo);
            if (channels == null)
                return;

            var genericParameter = GetChannelItemType(propertyInfo);
            // The list instance must already exist, because it is updated in place rather than
            // replaced.
            var list = (System.Collections.IList?)propertyInfo.GetValue(record) ??
                       throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Channels property '{0}.{1}' must not be null", record.GetType(), propertyInfo.Name), nameof(record));
            var channelIdProperty = FindManuscriptChannelIdProperty(genericParameter);
            // Existing items are indexed by their channel id. A null id throws ArgumentException,
            // and two items with the same id make ToDictionary throw.
            var existing = list.Cast<object>()
                .ToDictionary(o => (string?)channelIdProperty.GetValue(o) ?? throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Channel property '{0}.{1}' must not be null", genericParameter.Name, channelIdProperty.Name), nameof(record)));
            // Ordered insertion and the final sort apply only when the list itself implements
            // IReadOnlyCollection<IOrderedChannelProperties>.
            if (list is not IReadOnlyCollection<IOrderedChannelProperties> orderedList)
                orderedList = null;

            // Each stored channel either reloads the existing item with the same id, or makes a
            // new item through the factory, loads it, sets its id and adds it when
            // factory.ShouldAdd allows.
            foreach (var channelProperty in Channels)
            {
                var id = channelProperty.Id;
                if (existing.TryGetValue(id, out var channel))
                {
                    channelProperty.LoadRecord(channel, converter, factory);
                    // Matched items are removed from the map, so whatever remains afterwards has
                    // no stored channel.
                    existing.Remove(id);
                }
                else
                {
                    channel = factory.Create(genericParameter, id, channelProperty);
                    if (channel != null)
                    {
                        channelProperty.LoadRecord(channel, converter, factory);
                        // The id is assigned after loading, so the item carries the channel key's
                        // id whatever loading set.
                        channelIdProperty.SetValue(channel, id);
                        if (factory.ShouldAdd == null || factory.ShouldAdd(id, channel))
                        {
                            if (orderedList != null && channel is IOrderedChannelProperties ordered)
                            {
                                // Inserts the item before the first one with a larger Index, with
                                // ties broken by ordinal id comparison. Example: with Index values
                                // [0, 2, 5], a new item with Index 3 goes to position 2; when no
                                // item is larger, the new one is appended.
                                var idx = orderedList.IndexOf(i => i.Index > ordered.Index ||
                                    (i.Index == ordered.Index && string.CompareOrdinal(i.AnalysisChannelId, ordered.AnalysisChannelId) > 0));
                                if (idx < 0)
                                    list.Add(channel);
                                else
                                    list.Insert(idx, channel);
                                continue;
                            }

                            list.Add(channel);
                        }
                    }
                }
            }

            // Items without a stored channel are removed unless ShouldDelete returns false. The
            // default factory sets no ShouldDelete, so with it every such item is removed.
            foreach (var orphan in existing.Values)
            {
                if (factory.ShouldDelete == null || factory.ShouldDelete(orphan))
                    list.Remove(orphan);
            }

            // A final sort by Index, then AnalysisChannelId, also repositions reloaded items whose
            // Index may have changed during loading.
            if (orderedList != null)
            {
                Sorter
                    .Create(genericParameter, orderedList)
                    .Sort();
            }
        }

        /// <summary>
        /// Store style part of records.
        /// </summary>
        public void StoreStyle(object record)
        {
            // Writes only properties flagged IsStyle. Scalar style values are stored as they are,
            // with no default filtering or conversion, and a null value removes the key.
            // Style-flagged nested objects are written recursively into a child tree. No variable
            // handling takes place.
            var properties = record.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (var propertyInfo in properties)
            {
                var attribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(propertyInfo);
                if (attribute == null)
                {
                    var nested = GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(propertyInfo);
                    if (nested != null && nested.IsStyle)
                    {
                        var nestedRecord = propertyInfo.GetValue(record);
                        if (nestedRecord != null)
                        {
                            // The nested style tree starts from empty rather than from the stored
                            // child, so when it is written it replaces that child tree wholesale.
                            // If the child tree reference stays the same, the existing entry is
                            // left alone.
                            var init = ImmutableSearchTree<string, object>.Empty;
                            var lastIndex = propertyInfo.Name.LastIndexOf('.');
                            var name = lastIndex < 0
                                ? propertyInfo.Name
                                : propertyInfo.Name[(lastIndex + 1)..];
                            var channelProperties = new AnalysisChannelProperties(name, init);
                            channelProperties.StoreStyle(nestedRecord);
                            if (!ReferenceEquals(init, channelProperties.ManuscriptPropertyStore))
                                StoreProperty(name, channelProperties.ManuscriptPropertyStore.IsEmpty ? null : channelProperties.ManuscriptPropertyStore);
                        }
                    }
                }
                else
                {
                    if (attribute.IsStyle)
                    {
                        var lastIndex = propertyInfo.Name.LastIndexOf('.');
                        var name = lastIndex < 0
                            ? propertyInfo.Name
                            : propertyInfo.Name[(lastIndex + 1)..];

                        var value = propertyInfo.GetValue(record);
                        StoreProperty(name, value);
                    }
                }
            }
        }

        /// <summary>
        /// Load style part of records.
        /// </summary>
        public void LoadStyle(object record, IConverter converter, IRecordFactory factory)
        {
            // Style counterpart of LoadRecord. Only IsStyle properties are read, and a missing key
            // leaves the current value untouched with no default applied. Style nested objects are
            // created through the factory when they are null or flagged TreatAsValueType.
            var properties = record.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (var propertyInfo in properties)
            {
                var attribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(propertyInfo);
                if (attribute == null)
                {
                    var nested = GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(propertyInfo);
                    if (nested != null && nested.IsStyle)
                    {
                        var lastIndex = propertyInfo.Name.LastIndexOf('.');
                        var name = lastIndex < 0
                            ? propertyInfo.Name
                            : propertyInfo.Name[(lastIndex + 1)..];

                        var dictionary = GetPropertyObject(name) as ImmutableSearchTree<string, object>;
                        var nestedRecord = nested.TreatAsValueType ? null : propertyInfo.GetValue(record);
                        if (nestedRecord == null)
                        {
                            var channelProperties = new AnalysisChannelProperties(name, dictionary ?? ImmutableSearchTree<string, object>.Empty);
                            nestedRecord = factory.Create(propertyInfo.PropertyType, name, channelProperties);
                            // A null from the factory leaves the property unassigned.
                            if (nestedRecord != null)
                            {
                                channelProperties.LoadStyle(nestedRecord, converter, factory);
                                propertyInfo.SetValue(record, nestedRecord);
                            }
                        }
                        else
                        {
                            var channelProperties = new AnalysisChannelProperties(name, dictionary ?? ImmutableSearchTree<string, object>.Empty);
                            channelProperties.LoadStyle(nestedRecord, converter, factory);
                        }
                    }
                }
                else
                {
                    if (attribute.IsStyle)
                    {
                        var lastIndex = propertyInfo.Name.LastIndexOf('.');
                        var name = lastIndex < 0
                            ? propertyInfo.Name
                            : propertyInfo.Name[(lastIndex + 1)..];

                        var value = GetPropertyObject(name);
                        if (value != null)
                        {
                            if (!propertyInfo.PropertyType.IsInstanceOfType(value))
                                value = converter.ChangeType(propertyInfo.PropertyType, value);

                            propertyInfo.SetValue(record, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the property with <see cref="ManuscriptChannelIdPropertyAttribute" />.
        /// </summary>
        /// <param name="type">The item type in the list.</param>
        private static PropertyInfo FindManuscriptChannelIdProperty(Type type)
        {
            // Finds and caches, per item type, the first public instance property marked with
            // ManuscriptChannelIdPropertyAttribute, inherited attributes included; it must be a
            // string. A type without one caches null, and every call for that type then throws
            // ArgumentException.
            return ManuscriptChannelIdPropertyCache.GetOrAdd(type, t =>
            {
                foreach (var propertyInfo in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    var attr = (ManuscriptChannelIdPropertyAttribute)propertyInfo.GetCustomAttributes(
                        typeof(ManuscriptChannelIdPropertyAttribute), true).FirstOrDefault();
                    if (attr != null)
                    {
                        if (propertyInfo.PropertyType != typeof(string))
                            throw new ArgumentException("The property marked with ManuscriptChannelIdAttribute must be of type string.", nameof(type));
                        return propertyInfo;
                    }
                }

                return null;
            }) ?? throw new ArgumentException("Items in the collection attributed with ManuscriptChannelsAttribute must have a property with ManuscriptChannelIdAttribute.", nameof(type));
        }

        /// <summary>
        /// Apply variables to manuscript.
        /// </summary>
        public void ApplyVariables(Type type, IReadOnlyDictionary<string, DocumentVariable>? variables, IConverter converter)
        {
            // Re-resolves variable-linked values already in the store against a set of document
            // variables. It recurses into channel trees and reference-type nested trees and writes
            // each rebuilt tree back. For a source property whose stored string starts with
            // "Variable\\", each of its VariableTargets is recomputed from that variable.
            var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (var propertyInfo in properties)
            {
                var attribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(propertyInfo);
                if (attribute == null)
                {
                    var nestedProperty = GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(propertyInfo);
                    if (nestedProperty == null)
                    {
                        if (GetManuscriptAttribute<ManuscriptChannelsPropertyAttribute>(propertyInfo) != null)
                        {
                            // The channel item type is taken as the first generic argument of the
                            // property type.
                            var valueType = propertyInfo.PropertyType.GetGenericArguments()[0];
                            foreach (var nestedChannel in Channels)
                            {
                                nestedChannel.ApplyVariables(valueType, variables, converter);
                                StoreChannelProperties(nestedChannel);
                            }
                        }

                        continue;
                    }

                    // Reference-type nested trees are processed recursively. TreatAsValueType
                    // nested properties fall through to the check below with no attribute, so
                    // nothing is done for them.
                    if (!nestedProperty.TreatAsValueType)
                    {
                        if (!TryGetNestedProperty(propertyInfo.Name, out var nestedRecord))
                            continue;

                        nestedRecord.ApplyVariables(propertyInfo.PropertyType, variables, converter);
                        StoreProperty(propertyInfo.Name, nestedRecord.ManuscriptPropertyStore);
                        continue;
                    }
                }

                if (attribute?.IsSource == true)
                {
                    var currentValue = GetProperty<string?>(propertyInfo.Name, null);
                    if (currentValue is { } && currentValue.StartsWithOrdinal("Variable\\"))
                    {
                        // variables is used without a null check here, so it must be supplied
                        // whenever a stored value starts with "Variable\\". An unknown variable
                        // clears the source key and leaves its targets as they are.
                        if (!variables!.TryGetValue(currentValue, out var variable))
                        {
                            StoreProperty(propertyInfo.Name, null);
                            continue;
                        }

                        foreach (var target in attribute.VariableTargets)
                        {
                            var targetProp = type.GetPropertyOrThrow(target);
                            var targetAttribute = GetManuscriptAttribute<ManuscriptVariableAttribute>(targetProp);
                            // ValueFromField takes the variable's value for the target type and
                            // the optional Field. An optional ValueConverter names a public static
                            // one-argument method found along the type hierarchy and applied
                            // before conversion; if no such method exists, the value passes
                            // through unchanged.
                            var value = variable.ValueFromField(targetProp.PropertyType, targetAttribute?.Field);
                            if (value is { } && targetAttribute?.ValueConverter is { } methodName)
                            {
                                var method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                                if (method is { }) value = method.Invoke(null, new[] { value });
                            }
                            if (value is { })
                            {
                                if (!targetProp.PropertyType.IsInstanceOfType(value))
                                    value = converter.ChangeType(targetProp.PropertyType, value);
                                // Value-type nested targets are mirrored first. They are then
                                // written into the existing nested tree, and that tree is what
                                // gets stored.
                                if (GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(targetProp)?.TreatAsValueType == true)
                                {
                                    ApplyMirror(type, converter, targetProp, value, value, null);
                                    var child = GetOrCreateNestedProperty(targetProp.Name);
                                    child.StoreRecord(value, converter, null);
                                    value = child.ManuscriptPropertyStore;
                                }
                                // A null value from the variable leaves the target's stored value
                                // untouched.
                                StoreProperty(targetProp.Name, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the property object.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <returns>The object on <paramref name="name" /> or <c>null</c> if not found.</returns>
        public object? GetPropertyObject(string name)
        {
            // Returns the raw stored object with no conversion. Null means the key is absent,
            // because null values are never stored.
            if (!ManuscriptPropertyStore.TryGetValue(name, out var value))
                return null;

            return value;
        }

        /// <summary>
        /// Check property has to save, process default values to keep record varibales 
        /// and document variable source and targets and save it to <see cref="ManuscriptPropertyStore" />.
        /// </summary>
        /// <param name="propertyInfo">The property info.</param>
        /// <param name="record">The record.</param>
        /// <param name="propertyAttribute">The property attribute.</param>
        /// <param name="converter">The converter.</param>
        /// <param name="variables">The variables.</param>
        private string? StoreAPropertyValue(PropertyInfo propertyInfo, object record, ManuscriptPropertyAttribute? propertyAttribute, IPropertyDefault? propertyDefaultProvider, IConverter converter, HashSet<string>? updatedVariableTargets, IReadOnlyDictionary<string, DocumentVariable>? variables)
        {
            // Stores one attributed property and keeps its variable link in step with it. Returns
            // the description when the tree changed, and null otherwise.
            if (propertyAttribute == null || propertyAttribute.ReadOnly)
                return null;

            var lastIndex = propertyInfo.Name.LastIndexOf('.');
            var name = lastIndex < 0
                ? propertyInfo.Name
                : propertyInfo.Name[(lastIndex + 1)..];

            // Skips a property that a document variable already wrote earlier in this pass.
            if (updatedVariableTargets?.Contains(name) == true)
                return null;

            var value = propertyInfo.GetValue(record);
            // A value equal to its default becomes null, so the key is removed instead of the
            // default being stored.
            value = CheckIfDefault(propertyInfo, propertyAttribute.Default, propertyDefaultProvider, converter, name, value);
            var initValue = GetPropertyObject(name);

            var initProperties = ManuscriptPropertyStore;

            StoreProperty(name, value);

            // An unchanged tree reference means nothing was written, and null is returned.
            if (ReferenceEquals(initProperties, ManuscriptPropertyStore))
                return null;

            // When the old and new values have different types, the old value is converted to the
            // new value's type before comparing. Example: a stored long 5 and a new int 5 compare
            // as equal if the converter handles the conversion.
            if (value != null && initValue != null)
            {
                if (!value.GetType().Equals(initValue.GetType()) &&
                    converter.TryChangeType(value.GetType(), initValue, out var tempInit))
                {
                    initValue = tempInit;
                }
            }

            // A real change is needed: the values must differ, and either the new value is
            // non-null or the old value was not itself a default. Example: old 0 and new null,
            // where the new value was the default 0, means the old value also resolves as default,
            // so no variable handling runs.
            if (!Equals(initValue, value) && (value != null || CheckIfDefault(propertyInfo, propertyAttribute.Default, propertyDefaultProvider, converter, name, initValue) != null))
            {
                // A changed source property pushes the named variable's values into each
                // VariableTargets property and records those names. StoreRecordCore and
                // StoreNestedRecord then skip those properties for the rest of the pass.
                if (propertyAttribute.IsSource)
                {
                    if (variables != null && value is string currentValue && variables.TryGetValue(currentValue, out var variable))
                    {
                        foreach (var target in propertyAttribute.VariableTargets)
                        {
                            var recordType = record.GetType();
                            var targetProp = recordType.GetPropertyOrThrow(target);
                            var nestedAttribute = GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(targetProp);
                            var targetAttribute = GetManuscriptAttribute<ManuscriptVariableAttribute>(targetProp);

                            var targetValue = variable.ValueFromField(targetProp.PropertyType, targetAttribute?.Field);
                            if (targetValue is { } && targetAttribute?.ValueConverter is { } methodName)
                            {
                                var method = recordType.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                                if (method is { }) targetValue = method.Invoke(null, new[] { targetValue });
                            }
                            // Value-type nested targets are mirrored and then written into a fresh
                            // child tree before storing.
                            if (targetValue != null && nestedAttribute?.TreatAsValueType == true)
                            {
                                object? targetDefaultValue = ConvertDefaultValue(targetProp, nestedAttribute.Default, record as IPropertyDefault, converter, targetProp.Name);
                                ApplyMirror(record, converter, targetProp, targetValue, targetDefaultValue);
                                var child = new AnalysisProperties(Guid.Empty, ImmutableSearchTree<string, object>.Empty);
                                child.StoreRecordCore(targetValue, converter, new HashSet<string>(), variables);
                                targetValue = child.ManuscriptPropertyStore;
                            }
                            // The target is stored under its configured name, not the trimmed
                            // name, and without default filtering.
                            StoreProperty(target, targetValue);
                            updatedVariableTargets?.Add(target);
                        }
                    }
                }
                else
                {
                    // A changed non-source property counts as a direct edit. Its variable source
                    // key, VariableSource or "<name>Source" by default, is cleared and recorded as
                    // updated, so the source is not re-applied later in the pass. Example: editing
                    // "Color" removes "ColorSource".
                    StoreProperty(propertyAttribute.VariableSource ?? name + "Source", null);
                    updatedVariableTargets?.Add(propertyAttribute.VariableSource ?? name + "Source");
                }
            }
            // The description is returned for every stored change, including changes that do not
            // reach the variable branches.
            return propertyAttribute.Description;
        }

        /// <summary>
        /// Returns null when the value equals its effective default, and the value otherwise. The
        /// default is taken from IPropertyDefault for this name, else the given default, else an
        /// empty string for string properties or the zero value for value types. It is converted to
        /// the value's runtime type before Equals. Example: int 0 with no declared default returns
        /// null.
        /// </summary>
        private static object CheckIfDefault(PropertyInfo propertyInfo, object defaultValue, IPropertyDefault? propertyDefaultProvider, IConverter converter, string name, object value)
        {
            if (value != null)
            {
                if (propertyDefaultProvider is { } && propertyDefaultProvider.HasDefaultValue(name))
                    defaultValue = propertyDefaultProvider.GetDefaultValue(name);
                if (defaultValue == null && propertyInfo.PropertyType == typeof(string))
                    defaultValue = string.Empty;
                if (defaultValue == null && propertyInfo.PropertyType.IsValueType)
                    defaultValue = Activator.CreateInstance(propertyInfo.PropertyType);
                if (defaultValue != null)
                {
                    if (!value.GetType().Equals(defaultValue.GetType()))
                    {
                        if (converter.TryChangeType(value.GetType(), defaultValue, out var tempDefault))
                            defaultValue = tempDefault;
                    }
                    if (value.Equals(defaultValue))
                        value = null!;
                }
            }

            return value;
        }

        /// <summary>
        /// Resolves the default in the same order as CheckIfDefault but returns it, converted to
        /// the property type when the converter allows. A failed conversion keeps the unconverted
        /// default.
        /// </summary>
        [return: NotNullIfNotNull("defaultValue")]
        private static object? ConvertDefaultValue(PropertyInfo propertyInfo, object? defaultValue, IPropertyDefault? propertyDefaultProvider, IConverter converter, string name)
        {
            if (propertyDefaultProvider is { } && propertyDefaultProvider.HasDefaultValue(name))
                defaultValue = propertyDefaultProvider.GetDefaultValue(name);
            if (defaultValue == null && propertyInfo.PropertyType == typeof(string))
                defaultValue = string.Empty;
            if (defaultValue == null && propertyInfo.PropertyType.IsValueType)
                defaultValue = Activator.CreateInstance(propertyInfo.PropertyType);
            if (defaultValue != null && !propertyInfo.PropertyType.Equals(defaultValue.GetType()) &&
                converter.TryChangeType(propertyInfo.PropertyType, defaultValue, out var tempDefault))
            {
                defaultValue = tempDefault;
            }

            return defaultValue;
        }

        /// <inheritdoc />
        public override bool Equals(object? obj)
        {
            // Equality and hash code delegate to the stored tree, so two instances of different
            // derived types with equal trees compare equal. The hash follows the current tree, so
            // it changes whenever the store is reassigned.
            return obj is ManuscriptPropertiesBase p && ManuscriptPropertyStore.Equals(p.ManuscriptPropertyStore);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return ManuscriptPropertyStore.GetHashCode();
        }

        /// <summary>
        /// Gets the manuscript attribute.
        /// </summary>
        /// <typeparam name="T">Type of the attribute.</typeparam>
        /// <param name="propertyInfo">The property information.</param>
        /// <returns>The attribute or <c>null</c> if not found.</returns>
        private static T? GetManuscriptAttribute<T>(PropertyInfo propertyInfo) where T : Attribute
        {
            // Results are cached per property and attribute type, inherited attributes included,
            // and a null result is cached as well. Attribute.GetCustomAttribute throws
            // AmbiguousMatchException when several matching attributes exist.
            return
                (T?)ManuscriptAttributeCache.GetOrAdd(
                    (propertyInfo, typeof(T)),
                    tuple => Attribute.GetCustomAttribute(tuple.propertyInfo, tuple.type, true));
        }

        /// <summary>
        /// Gets the channel item type.
        /// </summary>
        /// <param name="propertyInfo">The property information.</param>
        /// <returns>The item type of the channel list.</returns>
        private static Type GetChannelItemType(PropertyInfo propertyInfo)
        {
            return
                ChannelItemTypeCache.GetOrAdd(
                    propertyInfo,
                    p =>
                    {
                        // The property type itself is used when it is IList<T>; otherwise its
                        // first implemented IList<T> interface is used. First throws
                        // InvalidOperationException when there is none. Example:
                        // ObservableCollection<Foo> yields Foo.
                        var channelItemType = p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(IList<>)
                            ? p.PropertyType
                            : p.PropertyType.GetInterfaces().Where(type => type.IsGenericType).First(
                                type => type.GetGenericTypeDefinition() == typeof(IList<>));
                        return channelItemType.GetGenericArguments()[0];
                    });
        }

        /// <summary>
        /// Fallback factory used when callers pass none. Create invokes the target type's public
        /// parameterless constructor, ignoring the name and source, and throws
        /// InvalidOperationException if there is none. ShouldAdd and ShouldDelete are null, so
        /// LoadChannelsProperty adds every created item and removes every orphan.
        /// </summary>
        private sealed class DefaultFactory : IRecordFactory
        {
            public object Create(Type targetType, string propertyName, object source)
            {
                var ctor = targetType.GetConstructor(Type.EmptyTypes) ??
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Could not find default constructor for {0}",
                        targetType));
                return ctor.Invoke(null);
            }

            public IRecordFactory RegisterType<TType>(Func<string, TType> factory)
                where TType : class
            {
                throw new NotImplementedException();
            }

            public IRecordFactory RegisterType<TFrom, TTo>(Func<string, TFrom, TTo> factory)
                where TFrom : class
                where TTo : class, TFrom
            {
                throw new NotImplementedException();
            }

            public IRecordFactory RegisterType<TType>(Func<string, ManuscriptPropertiesBase, TType> factory)
                where TType : class
            {
                throw new NotImplementedException();
            }

            public IRecordFactory RegisterType<TFrom, TTo>()
                where TTo : TFrom
            {
                throw new NotImplementedException();
            }

            public void RegisterCreatedCallback<T>(Action<T> callback)
            {
                throw new NotImplementedException();
            }

            public Func<object, bool>? ShouldDelete => null;

            public IDisposable UseShouldDeleteCallback(Func<object, bool>? callback)
            {
                throw new NotImplementedException();
            }

            public Func<string, object, bool>? ShouldAdd => null;

            public Func<object, bool>? BlockChannelReuse { get; set; }

            public IDisposable UseShouldAddCallback(Func<string, object, bool>? callback)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Bridges from a runtime Type to a generic sorter. Create closes the private generic
        /// Create&lt;T&gt; over the item type through reflection and invokes it. That method picks
        /// a Move-based sorter for ObservableCollection&lt;T&gt;, so change notifications report
        /// moves, and a remove-and-insert sorter for any other IList&lt;T&gt;.
        /// </summary>
        private abstract class Sorter
        {
            /// <summary>
            /// The generic method is found once, lazily, and then reused.
            /// </summary>
            private static readonly Lazy<System.Reflection.MethodInfo> CreateMethod = new Lazy<System.Reflection.MethodInfo>(FindMethod);

            public static Sorter Create(Type type, IEnumerable<IOrderedChannelProperties> target)
            {
                var typedMethod = CreateMethod.Value.MakeGenericMethod(type);
                return (Sorter)typedMethod.Invoke(null, new object[] { target });
            }

            private static Sorter Create<T>(IEnumerable<T> target) where T : IOrderedChannelProperties
            {
                if (target is ObservableCollection<T> observable)
                    return new ObservableSorter<T>(observable);
                return new ListSorter<T>((IList<T>)target);
            }

            private static System.Reflection.MethodInfo FindMethod()
            {
                // Only non-public static methods are searched, so the public Create overload is
                // excluded and the name lookup finds the generic one.
                return typeof(Sorter).GetMethod(nameof(Create), BindingFlags.NonPublic | BindingFlags.Static);
            }

            public abstract void Sort();
        }

        private sealed class ObservableSorter<T> : Sorter
            where T : IOrderedChannelProperties
        {
            private readonly ObservableCollection<T> m_target;

            public ObservableSorter(ObservableCollection<T> target)
            {
                m_target = target;
            }

            /// <summary>
            /// Computes the target order by Index, then AnalysisChannelId, as a snapshot list. It
            /// then walks that list, moving each item from its current index to target slot i.
            /// Example: [B(2), A(1), C(3)] gives the order [A, B, C]; A moves from 1 to 0, after
            /// which B and C are already in place.
            /// </summary>
            public override void Sort()
            {
                m_target
                    .OrderBy(r => r.Index)
                    .ThenBy(r => r.AnalysisChannelId)
                    .ToList()
                    .ForEachWithIndex((r, i) =>
                    {
                        var index = m_target.IndexOf(r);
                        if (index != i)
                            m_target.Move(index, i);
                    });
            }
        }

        private sealed class ListSorter<T> : Sorter
            where T : IOrderedChannelProperties
        {
            private readonly IList<T> m_target;

            public ListSorter(IList<T> target)
            {
                m_target = target;
            }

            /// <summary>
            /// Same walk as the observable sorter, but using RemoveAt and Insert. When the item is
            /// found before slot i, the slot is decremented because removing the item shifts the
            /// later items one place left.
            /// </summary>
            public override void Sort()
            {
                m_target
                    .OrderBy(r => r.Index)
                    .ThenBy(r => r.AnalysisChannelId)
                    .ToList()
                    .ForEachWithIndex((r, i) =>
                    {
                        var index = m_target.IndexOf(r);
                        if (index != i)
                        {
                            m_target.RemoveAt(index);
                            if (index < i)
                                i--;

                            m_target.Insert(i, r);
                        }
                    });
            }
        }
    }
}
