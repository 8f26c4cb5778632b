using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Base class for objects that have a manuscript style.
    /// </summary>
    public abstract class ManuscriptPropertiesBase
    {
        /// <summary>
        /// Initializes a new instance of the ManuscriptPropertiesBase class.
        /// </summary>
        /// <param name="documentPropertyStore">The document property store.</param>
        /// <exception cref="ArgumentNullException"/>
        protected ManuscriptPropertiesBase(ImmutableSearchTree<string, object> documentPropertyStore)
        {
            ManuscriptPropertyStore = documentPropertyStore ?? throw new ArgumentNullException(nameof(documentPropertyStore));
        }

        /// <summary>
        /// Store a property in the manuscript properties.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="value">The value of the property.</param>
        public void StoreProperty(string name, object? value)
        {
            // Null is never stored. It deletes the key, so a missing key and a null value read the
            // same.
            if (value == null)
            {
                ManuscriptPropertyStore = ManuscriptPropertyStore.RemoveIfExists(name);
                return;
            }

            ManuscriptPropertyStore = ManuscriptPropertyStore.AddOrReplace(name, value);
        }

        /// <summary>
        /// Gets the property or the default if the property does not exist.
        /// </summary>
        /// <typeparam name="T">Expected type of the property.</typeparam>
        /// <param name="name">Name of the property.</param>
        /// <param name="converter">Converter to convert the object if it's needed. Can be <c>null</c>.</param>
        /// <returns>The property.</returns>
        public T GetProperty<T>(string name, IConverter? converter = null)
        {
            if (!ManuscriptPropertyStore.TryGetValue(name, out var result))
            {
                return default!;
            }

            var type = typeof(T);
            // A value that is not of type T and has no converter makes the cast below throw
            // InvalidCastException.
            if (converter != null && !type.IsInstanceOfType(result))
            {
                result = converter.ChangeType(type, result)!;
            }

            return (T)result;
        }

        /// <summary>
        /// Gets the property or the default value if the property does not exist.
        /// </summary>
        /// <typeparam name="T">Expected type of the property.</typeparam>
        /// <param name="name">Name of the property.</param>
        /// <param name="defaultValue">The default value to return if the property does not exist.</param>
        /// <param name="converter">Converter to convert the object if it's needed. Can be <c>null</c>.</param>
        /// <returns>The property or default.</returns>
        public T GetProperty<T>(string name, T defaultValue, IConverter? converter)
        {
            if (!ManuscriptPropertyStore.TryGetValue(name, out var result))
            {
                return defaultValue;
            }

            var type = typeof(T);
            if (converter != null && !type.IsInstanceOfType(result))
            {
                result = converter.ChangeType(type, result)!;
            }

            return (T)result;
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <typeparam name="T">Expected type of the property.</typeparam>
        /// <param name="name">Name of the property.</param>
        /// <param name="converter">Converter to convert the object if it's needed. Can be <c>null</c>.</param>
        /// <param name="value">The property, if found and not <c>null</c>, otherwise the default value for the type.</param>
        /// <returns><c>true</c> if successful.</returns>
        public bool TryGetProperty<T>(string name, IConverter? converter, [NotNullWhen(true)] out T value)
        {
            if (!ManuscriptPropertyStore.TryGetValue(name, out var result))
            {
                value = default!;
                return false;
            }

            // With no converter, a stored value of another type reads as absent rather than
            // throwing.
            if (!typeof(T).IsInstanceOfType(result))
            {
                if (converter == null)
                {
                    value = default!;
                    return false;
                }

                if (converter.TryChangeType<T>(result, out value))
                {
                    return true;
                }

                value = default!;
                return false;
            }

            value = (T)result;
            return true;
        }

        /// <summary>
        /// Creates a nested property.
        /// </summary>
        /// <param name="name">Name of the nested property.</param>
        /// <returns>The properties.</returns>
        public ManuscriptPropertiesBase GetOrCreateNestedProperty(string name)
        {
            if (TryGetNestedProperty(name, out var props))
            {
                return props;
            }

            // The new instance is not added to this store. Changes made to it are lost unless the
            // caller stores its tree under the name.
            return new AnalysisProperties(Guid.Empty, ImmutableSearchTree<string, object>.Empty);

        }

        /// <summary>
        /// Gets a nested property.
        /// </summary>
        /// <param name="name">Name of the nested property.</param>
        /// <param name="properties">If successful, the properties.</param>
        /// <returns><c>true</c> if found.</returns>
        public bool TryGetNestedProperty(string name, [NotNullWhen(true)] out ManuscriptPropertiesBase? properties)
        {
            // Only an ImmutableSearchTree value counts as nested, because the converter is null.
            // Other value types return false.
            if (TryGetProperty<ImmutableSearchTree<string, object>>(name, null, out var rec))
            {
                properties = new AnalysisProperties(Guid.Empty, rec);
                return true;
            }

            properties = null;
            return false;
        }

        /// <summary>
        /// Gets the description of a property in a record.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="propertyName">Name of the attributed property.</param>
        /// <returns>The description.</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentOutOfRangeException"/>
        public static string GetPropertyDescription(object record, string propertyName)
        {
            ArgumentNullExceptionEx.ThrowIfNull(record, nameof(record));
            ArgumentNullExceptionEx.ThrowIfNull(propertyName, nameof(propertyName));

            var pi = record.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance)
                       ?? throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "The property does not exist.");
            var attr = GetManuscriptAttribute<ManuscriptPropertyAttribute>(pi);
            if (attr == null)
            {
                if (GetManuscriptAttribute<ManuscriptChannelsPropertyAttribute>(pi) != null
                     || GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(pi) != null)
                {
                    // Channel and nested properties have no description, so their name stands in
                    // for it.
                    return propertyName;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "The property must be attributed with ManuscriptPropertyAttribute, ManuscriptChannelsPropertyAttribute or ManuscriptNestedPropertyAttribute.");
                }
            }

            return attr.Description;
        }

        /// <summary>
        /// Gets the name of a property in a record (to persist properties to).
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="propertyName">Name of the attributed property.</param>
        /// <returns>The name.</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentOutOfRangeException"/>
        public static string? GetSourcePropertyName(object record, string propertyName)
        {
            ArgumentNullExceptionEx.ThrowIfNull(record, nameof(record));
            ArgumentNullExceptionEx.ThrowIfNull(propertyName, nameof(propertyName));

            var pi = record.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance)
                       ?? throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "The property does not exist.");
            var attr = GetManuscriptAttribute<ManuscriptPropertyAttribute>(pi);
            string targetPropertyName;
            if (attr == null)
            {
                // assume nested property
                if (GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(pi) == null)
                {
                    return null;
                }

                // Nested properties have no attribute to name a source, so they use the "Source"
                // suffix convention.
                targetPropertyName = propertyName + "Source";
            }
            else
            {
                if (attr.IsSource)
                {
                    return null;
                }

                // A VariableSource on the attribute overrides the "Source" suffix convention.
                targetPropertyName = attr.VariableSource ?? propertyName + "Source";
            }

            var pii = record.GetType().GetProperty(targetPropertyName, BindingFlags.Public | BindingFlags.Instance);
            if (pii == null)
            {
                return null;
            }

            var sattr = GetManuscriptAttribute<ManuscriptPropertyAttribute>(pii);
            if (sattr == null)
            {
                return null;
            }

            // The target must itself be marked IsSource. Otherwise the property has no source.
            if (!sattr.IsSource)
            {
                return null;
            }

            return targetPropertyName;
        }

        /// <summary>
        /// Stores a property from the record.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="converter">Converter to convert the object if it's needed. Can be <c>null</c>.</param>
        /// <param name="variables">The variables. Can be <c>null</c>.</param>
        /// <returns>If changed, the description of the record property. Otherwise <c>null</c>.</returns>
        public string? StoreRecordProperty(object record, string propertyName, IConverter? converter, IReadOnlyDictionary<string, Analyses.DocumentVariable>? variables = null)
        {
            var propertyInfo = record.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
            if (propertyInfo == null)
            {
                return null;
            }

            var attr = GetManuscriptAttribute<ManuscriptPropertyAttribute>(propertyInfo);
            if (attr == null)
            {
                if (GetManuscriptAttribute<ManuscriptChannelsPropertyAttribute>(propertyInfo) != null
                     || GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(propertyInfo) != null)
                {
                    if (StoreNestedRecord(record, converter, variables))
                    {
                        // The whole record is stored, not only this property. Any change in it
                        // reports this property's name.
                        return propertyName;
                    }
                }
                return null;
            }

            if (attr.ReadOnly)
            {
                return null;
            }

            // If any property of the record is marked PersistOnlyWhenOtherChanges, this property
            // is stored alone, unless it directs other properties or the record reports unsaved
            // properties. This keeps a single edit from also writing the deferred fields.
            if (
                !record.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .Select(p => GetManuscriptAttribute<ManuscriptPropertyAttribute>(p))
                    .Any(a => (a?.PersistOnlyWhenOtherChanges == true))
                 && !attr.DirectsOtherProperties
                 && ((record as IManuscriptPropertiesState)?.HasUnsavedProperties != true))
            {
                return StoreAPropertyValue(propertyInfo, record, attr, record as IPropertyDefault, converter, default, variables);
            }

            // Otherwise the whole record is stored, which also flushes the deferred fields.
            if (!StoreNestedRecord(record, converter, variables))
            {
                return null;
            }

            return attr.Description;
        }

        /// <summary>
        /// Stores all properties from the record.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="converter">Converter to convert the object if it's needed. Can be <c>null</c>.</param>
        /// <param name="variables">The variables. Can be <c>null</c>.</param>
        /// <returns><c>true</c> if changed.</returns>
        public bool StoreRecord(object record, IConverter? converter, IReadOnlyDictionary<string, Analyses.DocumentVariable>? variables = null)
            => StoreRecordCore(record, converter, new HashSet<string>(), variables);

        private bool StoreRecordCore(object record, IConverter? converter, HashSet<string>? updatedVariableTargets, IReadOnlyDictionary<string, DocumentVariable>? variables)
        {
            var oris = this.ManuscriptPropertyStore;
            var props = record.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            bool changed = false;

            foreach (var property in props)
            {
                var attr = GetManuscriptAttribute<ManuscriptPropertyAttribute>(property);

                if (StoreAPropertyValue(property, record, attr, record as IPropertyDefault, converter, updatedVariableTargets, variables) != null)
                {
                    changed = true;
                }
            }

            // Cleared even if nothing changed, since all fields have now been written.
            var unsaved = record as IManuscriptPropertiesState;
            if (unsaved != null)
            {
                unsaved.HasUnsavedProperties = false;
            }

            // Keys belonging only to PersistOnlyWhenOtherChanges properties are excluded. If every
            // key in the old and new store is such a property, the result is false even when one
            // of them changed.
            return (
                ManuscriptPropertyStore.Keys
                .Union(oris.Keys)
                .Except(props.Where(x =>
                {
                    var a = GetManuscriptAttribute<ManuscriptPropertyAttribute>(x);
                    return a != null && a.PersistOnlyWhenOtherChanges;
                }).Select(x => x.Name))
                .Any()) && changed;
        }

        /// <summary>
        /// Stores a record attributed as a nested property.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="converter">Converter to convert the object if it's needed. Can be <c>null</c>.</param>
        /// <param name="variables">The variables. Can be <c>null</c>.</param>
        /// <returns><c>true</c> if changed.</returns>
        /// <exception cref="InvalidOperationException"/>
        public bool StoreNestedRecord(object record, IConverter? converter, IReadOnlyDictionary<string, DocumentVariable>? variables = null)
        {
            var origs = this.ManuscriptPropertyStore;

            HashSet<string> updatedVariableTargets = new HashSet<string>();
            // The changed flag from the flat pass is ignored here. Change is judged afterwards
            // against the snapshot taken above.
            StoreRecordCore(record, converter, updatedVariableTargets, variables);

            var props = record.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            foreach (var (pi, nest) in props.Select(x => (pi: x, nest: GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(x))))
            {
                // Nested properties already filled from a variable in this pass are left as the
                // variable wrote them.
                if (nest != null && !updatedVariableTargets.Contains(pi.Name))
                // default behaviour is to use the combined record serialization
                // if this behaviour is given then use the individual property mechanism instead
                {
                    var value = pi.GetValue(record, null);
                    var defaultValue = ConvertDefaultValue(pi, nest.Default, record as IPropertyDefault, converter, pi.Name, true);

                    // A nested value equal to its default is dropped, so the nested tree is
                    // removed rather than stored.
                    if (object.Equals(value, defaultValue))
                    {
                        value = null;
                    }

                    // Runs before the null check, so the mirror target is updated from the default
                    // when the value is dropped. The mirror throws if both the value and the
                    // default are null.
                    ApplyMirror(record, converter, pi, value, defaultValue);

                    if (value == null)
                    {
                        StoreProperty(pi.Name, null);
                    }
                    else
                    {
                        // Starts from the stored subtree, so unchanged nested keys keep their tree
                        // instance and the reference check below can detect no change.
                        var oldValue = GetPropertyObject(pi.Name) as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty;
                        var ap = new AnalysisChannelProperties(pi.Name, oldValue);
                        ap.StoreNestedRecord(value, converter, variables);
                        if ((object)oldValue != ap.ManuscriptPropertyStore)
                        {
                            // An empty subtree is removed instead of being stored as an empty
                            // node.
                            StoreProperty(pi.Name, ap.ManuscriptPropertyStore.IsEmpty ? null : ap.ManuscriptPropertyStore)
                                ;
                        }
                    }
                }
            }

            var channelsPropInfo = props.FirstOrDefault(x => GetManuscriptAttribute<ManuscriptChannelsPropertyAttribute>(x) is not null);
            // Records with a channels list report change through the channel pass, which compares
            // against the snapshot taken before any nested writes. This covers flat, nested and
            // channel edits together.
            bool changed = channelsPropInfo is not null ? StoreChannelChanges(origs, channelsPropInfo, record, converter, variables) : origs != ManuscriptPropertyStore;

            return (
                ManuscriptPropertyStore.Keys
                .Union(origs.Keys)
                .Except(props.Where(x =>
                {
                    var a = GetManuscriptAttribute<ManuscriptPropertyAttribute>(x);
                    return a != null && a.PersistOnlyWhenOtherChanges;
                }).Select(x => x.Name))
                .Any()) && changed;
        }

        private void ApplyMirror(object record, IConverter? converter, PropertyInfo nestedProperty, object? value, object? defaultValue)
            => ApplyMirror(record.GetType(), converter, nestedProperty, value, defaultValue, record as IPropertyDefault);

        private void ApplyMirror(Type type, IConverter? converter, PropertyInfo nestedProperty, object? value, object? defaultValue, IPropertyDefault? propertyDefault)
        {
            var mirrorAttribute = GetManuscriptAttribute<ManuscriptPropertyMirrorAttribute>(nestedProperty);
            if (mirrorAttribute is not null)
            {
                var mirrorTarget = type.GetProperty(mirrorAttribute.Target)
                    ?? throw new InvalidOperationException(FormattableString.Invariant($"No property with name {mirrorAttribute.Target} exists in {type}"));
                var mirrorTargetAttribute = GetManuscriptAttribute<ManuscriptPropertyAttribute>(mirrorTarget)
                    ?? throw new InvalidOperationException(FormattableString.Invariant($"No attribute with name {nameof(ManuscriptPropertyAttribute)} exists in {mirrorTarget}"));
                // A mirror target must be read-only, so normal record storage never overwrites the
                // mirrored value.
                if (!mirrorTargetAttribute.ReadOnly)
                {
                    throw new InvalidOperationException("Attribute ManuscriptPropertyAttribute must be readonly");
                }

                var mirrorSourceObject = value ?? defaultValue ?? throw new InvalidOperationException("Mirror source must have a value or a default");

                var mirrorSource = mirrorSourceObject.GetType().GetProperty(mirrorAttribute.Source)
                    ?? throw new InvalidOperationException(FormattableString.Invariant($"No property with name {mirrorAttribute.Source} exists in {mirrorSourceObject}"));

                // Mirror source and target must have the same declared type. The value is copied
                // without conversion.
                if (mirrorTarget.PropertyType != mirrorSource.PropertyType)
                {
                    throw new InvalidOperationException(FormattableString.Invariant($"Source and target should be same type! Source was {mirrorSource.GetType()}, target was {mirrorTarget.GetType()}"));
                }

                var mirrorValue = mirrorSource.GetValue(mirrorSourceObject);
                // A mirrored value equal to the target's default becomes null and removes the
                // target key.
                mirrorValue = CheckIfDefault(mirrorTarget, mirrorTargetAttribute.Default, propertyDefault, converter, mirrorAttribute.Target, mirrorValue);

                StoreProperty(mirrorAttribute.Target, mirrorValue);
            }
        }

        private bool StoreChannelChanges(ImmutableSearchTree<string, object> originalStore, PropertyInfo channelsProperty, object record, IConverter? converter, IReadOnlyDictionary<string, DocumentVariable>? variables = null)
        {
            if (channelsProperty.GetValue(record) is IList channels)
            {
                // Every existing channel not matched by an id in the list is removed afterwards.
                // An empty list therefore deletes all stored channels.
                var knownChannels = Channels.ToDictionary(x => x.Id);

                foreach (var channel in channels)
                {
                    // Items with a null or empty id are skipped, and their existing channels are
                    // then removed as unmatched.
                    if (FindManuscriptChannelIdProperty(channel.GetType())?.GetValue(channel) is string id && !id.IsNullOrEmpty())
                    {
                        if (!knownChannels.TryGetValue(id, out var props))
                        {
                            props = CreateChannelProperties(id);
                        }

                        // A channel is written back only when its own store changed. New channels
                        // whose values are all defaults are not added.
                        if (props.StoreNestedRecord(channel, converter, variables))
                        {
                            StoreChannelProperties(props);
                        }

                        // A duplicate id in the list is stored on its first occurrence only. The
                        // second occurrence creates a fresh channel whose store starts empty.
                        knownChannels.Remove(id);
                    }
                }

                foreach (var channel in knownChannels.Values)
                {
                    RemoveChannelSettings(channel);
                }
            }

            return originalStore != ManuscriptPropertyStore;
        }

        /// <summary>
        /// Load a new generated record with properties from this instance.
        /// </summary>
        /// <typeparam name="T">The type of record - this must be a generated record.</typeparam>
        /// <param name="converter">Converter to convert the object if it's needed. Can be <c>null</c>.</param>
        /// <param name="factory">The factory used to create variables and other generated types. If not supplied the default factory (known versions of variables) will be used.</param>
        /// <returns>The loaded record.</returns>
        /// <exception cref="InvalidOperationException"/>
        public T LoadRecord<T>(IConverter? converter, IRecordFactory? factory = null)
            where T : IGeneratedLoadRecord, new()
        {
            var @record = new T();

            @record.LoadRecordFromStore(this, converter, factory ?? DefaultRecordFactory);

            return @record;
        }

        /// <summary>
        /// Load a new generated record with properties from this instance.
        /// </summary>
        /// <remarks>
        /// This API is non-generated record friendly.
        /// All code touching untracked property members is trimmed when this API is not referenced.
        /// </remarks>
        /// <param name="record">The record.</param>
        /// <param name="converter">Converter to convert the object if it's needed. Can be <c>null</c>.</param>
        public void LoadRecord(object record, IConverter? converter)
            => LoadRecord(record, converter, DefaultRecordFactory);

        /// <summary>
        /// Load a new generated record with properties from this instance.
        /// </summary>
        /// <typeparam name="T">The type of record.</typeparam>
        /// <param name="record">The record.</param>
        /// <param name="converter">Converter to convert the object if it's needed. Can be <c>null</c>.</param>
        public void LoadRecord<T>(T record, IConverter? converter)
            where T : IGeneratedLoadRecord
            => LoadRecord(record, converter, DefaultRecordFactory);

        /// <summary>
        /// Load a new generated record with properties from this instance.
        /// </summary>
        /// <remarks>
        /// This API is non-generated record friendly.
        /// All code touching untracked property members is trimmed when this API is not referenced.
        /// </remarks>
        /// <param name="record">The record.</param>
        /// <param name="converter">Converter to convert the object if it's needed. Can be <c>null</c>.</param>
        /// <param name="factory">The factory used to create variables and other generated types.</param>
        /// <exception cref="ArgumentNullException"/>
        public void LoadRecord(object record, IConverter? converter, IRecordFactory factory)
        {
            if (record is IGeneratedLoadRecord generated)
            {
                generated.LoadRecordFromStore(this, converter, factory);
            }
        }

        /// <summary>
        /// Load a new generated record with properties from this instance.
        /// </summary>
        /// <typeparam name="T">The type of record.</typeparam>
        /// <param name="record">The record.</param>
        /// <param name="converter">Converter to convert the object if it's needed. Can be <c>null</c>.</param>
        /// <param name="factory">The factory used to create variables and other generated types.</param>
        /// <exception cref="ArgumentNullException"/>
        public void LoadRecord<T>(T record, IConverter? converter, IRecordFactory factory)
            where T : IGeneratedLoadRecord
        {
            record.LoadRecordFromStore(this, converter, factory);
        }

        /// <summary>
        /// Reset the store to only contain the styles of an object with the style attribute.
        /// </summary>
        /// <param name="record">The record with the style attribute.</param>
        public void StoreStyle(object record)
        {
            var props = record.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            foreach (var property in props)
            {
                var attr = GetManuscriptAttribute<ManuscriptPropertyAttribute>(property);
                if (attr != null)
                {
                    if (attr.IsStyle)
                    {
                        var index = property.Name.LastIndexOf('.');
                        var name = index < 0 ? property.Name : property.Name.Substring(index + 1);
                        var value = property.GetValue(record);

                        this.StoreProperty(name, value);
                    }
                }
                else
                {
                    var attr2 = GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(property);
                    if (attr2 != null && attr2.IsStyle)
                    {
                        if (property.GetValue(record) is { } value8)
                        {
                            // Starts from an empty tree, so the nested style replaces the stored
                            // one. Comparing against the empty instance detects whether anything
                            // was written.
                            var ori = ImmutableSearchTree<string, object>.Empty;
                            var index = property.Name.LastIndexOf('.');
                            var name = index < 0 ? property.Name : property.Name.Substring(index + 1);
                            var ap = new AnalysisChannelProperties(name, ori);
                            ap.StoreStyle(value8);
                            if ((object)ori != ap.ManuscriptPropertyStore)
                            {
                                StoreProperty(name, ap.ManuscriptPropertyStore.IsEmpty ? null : ap.ManuscriptPropertyStore);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load the record with the style properties of this instance.
        /// </summary>
        /// <param name="record">The record with style properties.</param>
        /// <param name="converter">Converter to convert the object if it's needed. Should not be <c>null</c>.</param>
        /// <param name="factory">The factory used to create variables and other generated types.</param>
        public void LoadStyle(object record, IConverter converter, IRecordFactory factory)
        {
            // Properties marked IsUseCustomStyle sort first, so they are set before the other
            // style properties. OrderBy keeps the reflection order within each group.
            var props = record.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .OrderBy(obj => GetManuscriptAttribute<ManuscriptPropertyAttribute>(obj)?.IsUseCustomStyle != true ? 1 : 0);

            foreach (var property in props)
            {
                var attr = GetManuscriptAttribute<ManuscriptPropertyAttribute>(property);
                if (attr != null)
                {
                    if (attr.IsStyle)
                    {
                        // Explicitly implemented interface properties have dotted names. Only the
                        // last segment is used as the store key, matching StoreStyle.
                        var index = property.Name.LastIndexOf('.');
                        var name = index < 0 ? property.Name : property.Name.Substring(index + 1);
                        var value = this.GetPropertyObject(name);

                        // A missing style key leaves the record's current value unchanged.
                        if (value != null)
                        {
                            if (!property.PropertyType.IsInstanceOfType(value))
                            {
                                value = converter.ChangeType(property.PropertyType, value)!;
                            }

                            property.SetValue(record, value);
                        }
                    }
                }
                else
                {
                    var attr2 = GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(property);
                    if (attr2 != null && attr2.IsStyle)
                    {
                        var index = property.Name.LastIndexOf('.');
                        var name = index < 0 ? property.Name : property.Name.Substring(index + 1);
                        var value8 = GetPropertyObject(name) as ImmutableSearchTree<string, object>;
                        // A nested style treated as a value type is always rebuilt through the
                        // factory instead of being loaded into the existing instance.
                        var propValue = attr2.TreatAsValueType ? null : property.GetValue(record);

                        if (propValue == null)
                        {
                            var ap = new AnalysisChannelProperties(name, value8 ?? ImmutableSearchTree<string, object>.Empty);
                            // If the factory returns null, the property is left unset.
                            if ((propValue = factory.Create(property.PropertyType, name, ap)) != null)
                            {
                                ap.LoadStyle(propValue, converter, factory);
                                property.SetValue(record, propValue);
                            }
                        }
                        else
                        {
                            var ap = new AnalysisChannelProperties(name, value8 ?? ImmutableSearchTree<string, object>.Empty);
                            ap.LoadStyle(propValue, converter, factory);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Results are cached per type, including a null result. A type without an id property
        /// throws on every lookup, and a non-string id property throws on its first lookup.
        /// </summary>
        private static PropertyInfo? FindManuscriptChannelIdProperty([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] Type type)
            => ManuscriptChannelIdPropertyCache.GetOrAdd(type, t =>
            {
                foreach (var pi in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    var attr = pi.GetCustomAttributes(typeof(ManuscriptChannelIdPropertyAttribute), true).FirstOrDefault() as ManuscriptChannelIdPropertyAttribute;
                    if (attr != null)
                    {
                        if (pi.PropertyType != typeof(string))
                        {
                            throw new ArgumentException("The property marked with ManuscriptChannelIdAttribute must be of type string.", nameof(type));
                        }

                        return pi;
                    }
                }

                return null;
            }) ?? throw new ArgumentException("Items in the collection attributed with ManuscriptChannelsAttribute must have a property with ManuscriptChannelIdAttribute.", nameof(type));

        /// <summary>
        /// Applies variables specified by searchTree to type, overwriting any property already stored in this instance.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="variables">The variables.</param>
        /// <param name="converter">The converter.</param>
        public void ApplyVariables(Type type, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
            ManuscriptUtilities.ApplyVariables(type, this, variables, converter);
        }

        /// <summary>
        /// Gets the property store for all manuscript properties.
        /// </summary>
        public ImmutableSearchTree<string, object> ManuscriptPropertyStore { get; protected set; }


        /// <summary>
        /// Get the channel properties with the specified id, or <c>null</c> if it does not exist.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The properties or <c>null</c>.</returns>
        public AnalysisChannelProperties? GetChannelProperties(string id)
        {
            // Channel subtrees sit in the same store as plain properties, under the "#ch" prefix
            // plus the channel id.
            string key = "#ch" + id;
            if (!ManuscriptPropertyStore.TryGetValue(key, out var properties))
            {
                return null;
            }

            if (properties is ImmutableSearchTree<string, object> document)
            {
                return new AnalysisChannelProperties(id, document);
            }

            return null;
        }

        /// <summary>
        /// Get the channel properties with the specified id.
        /// </summary>
        /// <remarks>
        /// This method will always return an instance of properties, even if these doesn't exist in this instance.
        /// This is to support setting properties for non-existing channel ids.
        /// </remarks>
        /// <param name="id">The id.</param>
        /// <returns>The properties or a new clean instance if they didn't find the id.</returns>
        public AnalysisChannelProperties GetOrCreateChannelProperties(string id)
        {
            return GetChannelProperties(id)
                ?? CreateChannelProperties(id);
        }

        /// <summary>
        /// Create a new channel properties instance with a random GUID as id.
        /// </summary>
        /// <returns>The properties.</returns>
        public static AnalysisChannelProperties CreateChannelProperties()
            => new AnalysisChannelProperties(Manuscript.CreateChannelId());

        /// <summary>
        /// Create a new channel properties instance with the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The properties.</returns>
        public static AnalysisChannelProperties CreateChannelProperties(string id)
            => new AnalysisChannelProperties(id);

        /// <summary>
        /// Stores the channel properties.
        /// </summary>
        /// <param name="channelProperties">The channel properties.</param>
        public void StoreChannelProperties(AnalysisChannelProperties channelProperties)
        {
            string key = "#ch" + channelProperties.Id;
            ManuscriptPropertyStore = ManuscriptPropertyStore.AddOrReplace(key, channelProperties.ManuscriptPropertyStore);
        }

        /// <summary>
        /// Remove all stored settings relevant to a specific channels style
        /// </summary>
        /// <param name="channelProperties"> The channel properties </param>
        public void RemoveChannelSettings(AnalysisChannelProperties channelProperties)
        {
            string key = "#ch" + channelProperties.Id;
            ManuscriptPropertyStore = ManuscriptPropertyStore.RemoveIfExists(key);
        }

        /// <summary>
        /// Gets all channel properties.
        /// </summary>
        public IEnumerable<AnalysisChannelProperties> Channels
        {
            get
            {
                foreach (var kv in ManuscriptPropertyStore.Pairs)
                {
                    // Only tree values with the "#ch" prefix count as channels. The id is the key
                    // with the prefix removed.
                    if (kv.Value is ImmutableSearchTree<string,object> document && kv.Key.StartsWith("#ch", StringComparison.Ordinal))
                    {
                        yield return new AnalysisChannelProperties(kv.Key.Substring("#ch".Length), document);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the underlying object for a property with the specified name.
        /// </summary>
        /// <remarks>
        /// Casting of the object has to be done by the caller. This is different from the typed GetProperty methods
        /// because they auto cast the value to a property with the given type and returns the default value for
        /// that type if the property could not be found.
        /// </remarks>
        /// <param name="name">Name of the property to get.</param>
        /// <returns>The property.</returns>
        public object? GetPropertyObject(string name)
        {
            if (!ManuscriptPropertyStore.TryGetValue(name, out var document))
            {
                return null;
            }

            return document;
        }

        private string? StoreAPropertyValue(PropertyInfo propertyInfo, object record, ManuscriptPropertyAttribute? propertyAttribute, IPropertyDefault? propertyDefaultProvider, IConverter? converter, HashSet<string>? updatedVariableTargets, IReadOnlyDictionary<string, DocumentVariable>? variables)
        {
            if (propertyAttribute == null || propertyAttribute.ReadOnly)
            {
                return null;
            }

            var prefixIndex = propertyInfo.Name.LastIndexOf('.');
            var name = prefixIndex < 0 ? propertyInfo.Name : propertyInfo.Name.Substring(prefixIndex + 1);

            // A variable source handled earlier in this pass already wrote this field from the
            // variable. Skipping it keeps the record's own value from overwriting the
            // variable-derived one.
            if (updatedVariableTargets?.Contains(name) == true)
            {
                return null;
            }

            var value = propertyInfo.GetValue(record);

            value = CheckIfDefault(propertyInfo, propertyAttribute.Default, propertyDefaultProvider, converter, name, value);

            var storedValue = GetPropertyObject(name);

            // Stored values may come back as a different runtime type than the record property,
            // for example after serialization. Converting the stored value to the record's type
            // first keeps equal values from being reported as changed.
            if (value != null && storedValue != null && value.GetType() != storedValue.GetType() && converter.TryChangeType(value.GetType(), storedValue, out var n))
            {
                storedValue = n;
            }

            if (object.Equals(value, storedValue))
            {
                return null;
            }

            var previousStore = this.ManuscriptPropertyStore;

            StoreProperty(name, value);

            // The immutable store returns the same instance when nothing changed, so reference
            // equality detects a no-op, such as removing a key that was never stored.
            if (previousStore == this.ManuscriptPropertyStore)
            {
                // no change
                return null;
            }

            // A null value here means the new value equals the default. It still counts as a
            // change when the previous stored value was non-default; only a switch from default to
            // default is skipped.
            if (value is not null || CheckIfDefault(propertyInfo, propertyAttribute.Default, propertyDefaultProvider, converter, name, storedValue) is not null)
            {
                // value wasn't default
                if (propertyAttribute.IsSource)
                {
                    // At least one of the two is non-null here, because of the condition above.
                    var val = (value ?? storedValue)!;

                    if (variables != null && propertyAttribute.VariableTargets != null)
                    {
                        var stringId = val as string;
                        if (stringId != null && variables.TryGetValue(stringId, out var variable))
                        {
                            foreach (var target in propertyAttribute.VariableTargets)
                            {
                                var type = record.GetType();
                                var pi = type.GetPropertyOrThrow(target);
                                var mna = GetManuscriptAttribute<ManuscriptNestedPropertyAttribute>(pi);
                                var ma = GetManuscriptAttribute<ManuscriptVariableAttribute>(pi);

                                var varValue = variable.ValueFromField(pi.PropertyType, ma?.Field);
                                if (varValue is not null)
                                {
                                    if (ma?.ValueConverter is string s)
                                    {
                                        var convertMethod = type.GetMethod(s, BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static);
                                        if (convertMethod != null)
                                        {
                                            varValue = convertMethod.Invoke(null, new object[] { varValue });
                                        }
                                    }
                                }

                                // A nested value type is not stored as an object. It is flattened
                                // into its own property tree, and its mirror target is written
                                // first from the variable value.
                                if (varValue is not null && mna?.TreatAsValueType == true)
                                {
                                    // this is really bad hack - we need to account for the default value of the mirror attribute but it isn't
                                    // available until the whole object has been loaded after this point and we can't complete it here as the
                                    // loaded object will not exist yet (and we can't move code of loading from this method as it's quite coupled
                                    // to this code making things bad)

                                    var mirrorDefault = ConvertDefaultValue(pi, mna.Default, record as IPropertyDefault, converter, pi.Name, true);
                                    this.ApplyMirror(record, converter, pi, varValue, mirrorDefault);
                                    var analysisProperties = new AnalysisProperties(Guid.Empty, ImmutableSearchTree<string, object>.Empty);
                                    analysisProperties.StoreRecordCore(varValue, converter, new HashSet<string>(), variables);

                                    varValue = analysisProperties.ManuscriptPropertyStore;
                                }

                                // A null varValue removes the target from the store, because
                                // StoreProperty treats null as delete.
                                StoreProperty(target, varValue);
                                updatedVariableTargets?.Add(target);
                            }
                        }
                    }
                }
            }

            return propertyAttribute.Description;
        }

        private static object? CheckIfDefault(PropertyInfo propertyInfo, object? defaultValue, IPropertyDefault? propertyDefaultProvider, IConverter? converter, string name, object? value)
        {
            if (value is not null)
            {
                if (propertyDefaultProvider?.HasDefaultValue(name) == true)
                {
                    defaultValue = propertyDefaultProvider.GetDefaultValue(name);
                }

                // With no explicit default, string uses "" and value types use their zero
                // instance. For example, an int field holding 0 or a string holding "" is not
                // persisted.
                if (defaultValue == null)
                {
                    if (propertyInfo.PropertyType == typeof(string))
                    {
                        defaultValue = string.Empty;
                    }
                    else if (propertyInfo.PropertyType.IsValueType)
                    {
                        defaultValue = Activator.CreateInstance(propertyInfo.PropertyType);
                    }
                }

                if (defaultValue is not null)
                {
                    // The converter is the null-tolerant extension form. Without it, the default
                    // keeps its own type, and Equals on values of different types makes the value
                    // count as non-default.
                    if (value.GetType() != defaultValue?.GetType() && converter.TryChangeType(value.GetType(), defaultValue, out var n))
                    {
                        defaultValue = n;
                    }

                    // A value equal to the default becomes null, so defaults are never stored and
                    // StoreProperty removes any previous entry.
                    if (value.Equals(defaultValue))
                    {
                        value = null;
                    }
                }
            }

            return value;
        }

        [return: NotNullIfNotNull("defaultValue")]
        private static object? ConvertDefaultValue(PropertyInfo propertyInfo, object? defaultValue, IPropertyDefault? propertyDefaultProvider, IConverter? converter, string name, bool isStoreRecord)
        {
            if (propertyDefaultProvider?.HasDefaultValue(name) == true)
            {
                defaultValue = propertyDefaultProvider.GetDefaultValue(name);
            }

            if (defaultValue == null)
            {
                // A string property gets "" as its default only when storing. On other paths a
                // null default stays null.
                if (isStoreRecord && propertyInfo.PropertyType == typeof(string))
                {
                    defaultValue = string.Empty;
                }
                else if (propertyInfo.PropertyType.IsValueType)
                {
                    defaultValue = converter.CreateType(propertyInfo.PropertyType);
                }
            }

            if (defaultValue != null)
            {
                // Converts the default to the property's type so Equals against the record value
                // compares like with like.
                if (propertyInfo.PropertyType != defaultValue.GetType() && converter.TryChangeType(propertyInfo.PropertyType, defaultValue, out var n))
                {
                    defaultValue = n;
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if they are the same.</returns>
        public override bool Equals(object? obj)
        {
            return obj is ManuscriptPropertiesBase mp &&
                ManuscriptPropertyStore.Equals(mp.ManuscriptPropertyStore);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A value that can be used to index the object in a hash table.</returns>
        public override int GetHashCode()
            => ManuscriptPropertyStore.GetHashCode();

        /// <summary>
        /// Cached per property and attribute type. A null result (no attribute) is cached too, so
        /// each lookup reflects once per pair. Callers rely on null meaning "not attributed".
        /// </summary>
        private static T GetManuscriptAttribute<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.NonPublicConstructors)] T>(PropertyInfo propertyInfo)
            where T : Attribute
            => (T)ManuscriptAttributeCache.GetOrAdd((propertyInfo, typeof(T)), tuple => Attribute.GetCustomAttribute(tuple.pi, tuple.tsf, true)!);

        /// <summary>
        /// The default instance of the variable factory.
        /// </summary>
        public static readonly IRecordFactory DefaultRecordFactory = new DefaultFactory();

        private sealed class DefaultFactory : IRecordFactory
        {
            public object Create(Type targetType, string propertyName, object source)
            {
                if (targetType == typeof(Analyses.DocumentVariable))
                {
                    if (source is ManuscriptPropertiesBase l)
                    {
                        return VariableFactory.Instantiate(propertyName, l);
                    }
                    else if (source is Analyses.DocumentVariable r)
                    {
                        return VariableFactory.Instantiate2(propertyName, r);
                    }

                    // A variable target with any other kind of source yields null.
                    return null!;
                }
                return Activator.CreateInstance(targetType);
            }

            public Func<object, bool> ShouldDelete => null!;

            public Func<string, object, bool> ShouldAdd => null!;
            public Func<object, bool>? BlockChannelReuse { get; set;
            }
        }

        private static readonly ConcurrentDictionary<Type, PropertyInfo?> ManuscriptChannelIdPropertyCache = new ConcurrentDictionary<Type, PropertyInfo?>();

        private static readonly ConcurrentDictionary<(PropertyInfo pi, Type tsf), Attribute> ManuscriptAttributeCache = new ConcurrentDictionary<(PropertyInfo pi, Type tsf), Attribute>();
    }
}
