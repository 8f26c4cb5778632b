using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// A static class containing utility helper methods for recursively setting and traversing declared properties
    /// annotated with <see cref="ManuscriptPropertyAttribute"/> attributes.
    /// </summary>
    public static class ManuscriptUtilities
    {
        /// <summary>
        /// Applies the declared properties of <paramref name="source"/> to <paramref name="target"/>.
        /// </summary>
        /// <typeparam name="T"> The type of the item must implement <see cref="IGeneratedApplyProperties{T}"/>.</typeparam>
        /// <param name="source"> The source of the values.</param>
        /// <param name="target"> The object receiving the values.</param>
        /// <param name="recordFactory"> A class for hosting sepcialized behavior.</param>
        /// <param name="filter"> Filters which properties will be copied.</param>
        public static void ApplyProperties2<T>(T source, T target, IRecordFactory recordFactory, Func<object,string,bool> filter = null)
            where T : IGeneratedApplyProperties<T>
        {
            // Calls the generated copy directly through the constraint on T, so no reflection or
            // type test is needed, unlike the overload that takes a Type.
            source.ApplyTo(target, recordFactory, filter);
         }

        /// <summary>
        /// Applies the declared properties of <paramref name="source"/> to <paramref name="target"/>.
        /// </summary>
        /// <param name="type"> The type of the item, used for error reporting.</param>
        /// <param name="source"> The source of the values, which must implement <see cref="IGeneratedApplyProperties"/>.</param>
        /// <param name="target"> The object receiving the values.</param>
        /// <param name="recordFactory"> A class for hosting sepcialized behavior.</param>
        /// <param name="filter"> Filters which properties will be copied.</param>
        /// <exception cref="InvalidOperationException"> Thrown when the source does not implement <see cref="IGeneratedApplyProperties"/>.</exception>
        public static void ApplyProperties2(Type type, object source, object target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // Each generated type supplies its own copy through this interface; a source without
            // it has no copy routine at all, so it fails loudly rather than copying nothing.
            if (source is IGeneratedApplyProperties generatedApplyProperties)
            {
                generatedApplyProperties.ApplyPropertiesToTarget(target, recordFactory, filter);
            }
            else
            {
                // Here type is used only for the message; a null type throws
                // NullReferenceException at this point instead of the intended
                // InvalidOperationException.
                throw new InvalidOperationException($"Type {type.FullName} does not implement {nameof(IGeneratedApplyProperties)}.");
            }
        }

        /// <summary>
        /// Automates the process of forming strongly-typed <see cref="IChannelItem"/> collections based on the <see cref="IChannelItem.AnalysisChannelId"/> and change in order.
        /// For lists in the analysis manuscript property heirarchies representing groups containing analysis piplines and/or time series entries.
        /// </summary>
        /// <typeparam name="T">The type of <see cref="IChannelItem"/>.</typeparam>
        /// <param name="sourceList">The source item collection.</param>
        /// <param name="targetList">The target item collection.</param>
        /// <param name="recordFactory">The data binding factory, which provides awareness of the type being mirrored, and provides events to control behavior.</param>
        /// <exception cref="ArgumentException"></exception>
        public static void ForEach<T>(IList<T> sourceList, IList<T> targetList, IRecordFactory recordFactory, Func<object, string, bool> filter)
            where T : IChannelItem
        {
            // Note: chosen dictionary de-structuring approach members of targetList are removed as they are updated and re-used.
            var targetItemsById = targetList.Where(item => item.AnalysisChannelId != null).ToDictionary(item => item.AnalysisChannelId);

            // index counts only source items that have a channel id, so items without an id take
            // no slot in the target ordering.
            int index = 0;
            foreach (var sourceItem in sourceList)
            {
                // Source items with a null id are skipped entirely: no target is updated, created
                // or moved for them.
                if (sourceItem.AnalysisChannelId != null)
                {
                    var channelId = sourceItem.AnalysisChannelId;

                    if (targetItemsById.TryGetValue(channelId, out var targetItem))
                    {
                        // Target items are matched by id alone, so an item keeps its object
                        // identity, and any bindings on it, while its values are overwritten.
                        ApplyProperties2(typeof(T), sourceItem, targetItem, recordFactory, filter); //<-- this should apply every proterty declared in the mainfest of type T dilligently
                        // Removing the match leaves in the dictionary only the target items that
                        // have no source counterpart, which the loop after this one treats as
                        // deletions.
                        targetItemsById.Remove(channelId);
                        // Puts the reused item at the source position; items ahead of it in the
                        // list may move down by one, and later iterations place them again.
                        Move(targetList, targetItem, index);
                    }
                    else
                    {
                        // The factory decides the concrete type; the cast throws
                        // InvalidCastException if it returns something that is not a T.
                        targetItem = (T)recordFactory.Create(typeof(T), channelId, sourceItem);

                        ApplyProperties2(typeof(T), sourceItem, targetItem, recordFactory, filter); //<-- this should apply every proterty declared in the mainfest of type T dilligently

                        // Set after the copy so a copied value cannot replace the id this entry is
                        // matched by.
                        targetItem.AnalysisChannelId = channelId;

                        // A ShouldAdd that returns false throws the new item away, and index does
                        // not advance for it, so later items keep the positions the list actually
                        // holds.
                        if (recordFactory.ShouldAdd == null || recordFactory.ShouldAdd(channelId, targetItem))
                        {
                            // Insert when the slot exists, otherwise append, so an index past the
                            // end never throws.
                            if (index < targetList.Count)
                            {
                                targetList.Insert(index, targetItem);
                            }
                            else
                            {
                                targetList.Add(targetItem);
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Incremented for every source item with an id, whether it was reused or newly
                    // added, so positions follow the source order.
                    index += 1;
                }
            }

            // Whatever is left had no matching source id. Target items with a null id were never
            // put in the dictionary, so they are never removed here.
            foreach (var presentationProperties in targetItemsById.Values)
            {
                // A ShouldDelete that returns false keeps the stale item; it stays after the items
                // that were moved into source order.
                if (recordFactory.ShouldDelete == null || recordFactory.ShouldDelete(presentationProperties))
                {
                    targetList.Remove(presentationProperties);
                }
            }
        }

        /// <summary>
        /// Automates the process of forming strongly-typed <see cref="IOrderedChannelProperties"/> collections based on the <see cref="IChannelItem.AnalysisChannelId"/> and <see cref="IOrderedChannelProperties.Index"/>.
        /// For lists in the analysis manuscript property heirarchies representing groups containing analysis piplines and/or time series entries.
        /// </summary>
        /// <typeparam name="T"> The type of <see cref="IOrderedChannelProperties"/>.</typeparam>
        /// <param name="sourceList"> The source item collection.</param>
        /// <param name="targetList"> The target item collection.</param>
        /// <param name="recordFactory"> The data binding factory, which provides awareness of the type being mirrored, and provides events to control behavior.</param>
        /// <exception cref="ArgumentException"></exception>
        public static void ForEachIndex<T>(IList<T> sourceList, IList<T> targetList, IRecordFactory recordFactory, Func<object, string, bool> filter)
            where T : IOrderedChannelProperties
        {
            // ToDictionary throws ArgumentException if two target items share an id, so every id
            // in targetList must be unique; the same holds in ForEach.
            var targetItemsById = targetList
                .Where(i => i.AnalysisChannelId != null).ToDictionary(i => i.AnalysisChannelId);

            // Holds every target item, with or without an id; whatever is still here when the
            // reuse pass ends has been claimed by no source item and is up for deletion.
            var textboxIndexes = new HashSet<T>();
            foreach (var textbox in targetList)
            {
                textboxIndexes.Add(textbox);
            }

            // New items are kept back until all id matches are done, so a target item that is
            // matched by id later cannot be taken as a reuse slot first.
            var elementsForProcessing = new List<(T element, int index)>();

            int index = 0;
            foreach (var item in sourceList)
            {
                if (item.AnalysisChannelId != null)
                {
                    var channelId = item.AnalysisChannelId;
                    if (targetItemsById.TryGetValue(channelId, out var targetItem))
                    {
                        ApplyProperties2(typeof(T), item, targetItem, recordFactory, filter); //<-- this should apply every proterty declared in the mainfest of type T dilligently

                        targetItemsById.Remove(channelId);
                        textboxIndexes.Remove(targetItem);
                    }
                    else
                    {
                        // index is that item's position among the source items that have an id;
                        // the reuse pass uses it as a target list position.
                        elementsForProcessing.Add((item, index));
                    }

                    index++;
                }
            }

            // Without a BlockChannelReuse hook, reuse is always allowed.
            var blockChannelReuse = recordFactory.BlockChannelReuse ?? ((o) => false);
            foreach (var (newItem, i) in elementsForProcessing)
            {
                if (newItem.AnalysisChannelId != null)
                {
                    var channelId = newItem.AnalysisChannelId;

                    // TryGetItem==true when a member of targetList contains 
                    if (!blockChannelReuse(newItem) && TryGetItem(targetList, i, out var reusableItem) && newItem.Index == reusableItem.Index && textboxIndexes.Contains(reusableItem))
                    {
                        // Reuse needs the target item at the same position to have the same Index
                        // and to be unclaimed. Only values are copied, so the reused item keeps
                        // its old AnalysisChannelId.
                        ApplyProperties2(typeof(T), newItem, reusableItem, recordFactory, filter); //<-- this should apply every proterty declared in the mainfest of type T dilligently
                        // Taking it out of the set stops a second new item from claiming it, and
                        // keeps it from being deleted.
                        textboxIndexes.Remove(reusableItem);
                    }
                    else
                    {
                        reusableItem = (T)recordFactory.Create(typeof(T), channelId, newItem);

                        ApplyProperties2(typeof(T), newItem, reusableItem, recordFactory, filter); //<-- this should apply every proterty declared in the mainfest of type T dilligently

                        reusableItem.AnalysisChannelId = channelId;

                        if (recordFactory.ShouldAdd == null || recordFactory.ShouldAdd(channelId, reusableItem))
                        {
                            // New items are appended here; where they end up is set by the sort at
                            // the end of the method, not by their source position.
                            targetList.Add(reusableItem);
                        }
                    }
                }
            }

            // Removal happens after the reuse pass, so the positions that TryGetItem checked all
            // refer to the list as it was before any delete.
            foreach (var presentationProperties in textboxIndexes)
            {
                if (recordFactory.ShouldDelete == null || recordFactory.ShouldDelete(presentationProperties))
                {
                    targetList.Remove(presentationProperties);
                }
            }

            // The ToList snapshot means Move can reorder targetList without changing the sequence
            // being walked. Ties on Index fall back to id order, for example Index 2 items "b" and
            // "a" end up a then b.
            targetList.ToList().OrderBy(c => c.Index).ThenBy(i => i.AnalysisChannelId).ForEachWithIndex((c, i) => Move(targetList, c, i));
        }

        /// <summary>
        /// Allows copying properties from the declared properties of an <see cref="ManuscriptPropertiesBase"/> instance to a Analysis UI template type.
        /// This type of data and behavior is common in tasking systems where a concept of <see cref="object.ReferenceEquals(object, object)"/> is not available.
        /// </summary>
        /// <param name="source">The source declared properties object which implements <see cref="ManuscriptPropertiesBase"/>.</param>
        /// <param name="target">The target object which does not need to implement any particular type in its heirarchy.</param>
        /// <param name="templateOverrides">Overrides specific properties by name included in the source declared properties object to the target which may have different names for those properties.</param>
        /// <exception cref="ArgumentNullException">Thrown if <see cref="source"/> or <see cref="target"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException">Thrown if an <see cref="ActualPropertyAttribute"/> name is specified that does not exist on the target.</exception>
        public static void ApplyActualPropertiesToTemplate(object source, object target, Dictionary<string, string> templateOverrides = null)
        {
            // Null-checked up front because both are used through GetType right after.
            ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));
            ArgumentNullExceptionEx.ThrowIfNull(target, nameof(target));

            var sourceType = source.GetType();
            var targetType = target.GetType();

            foreach (var sourceProperty in sourceType.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
            {
                var actualAttr = (ActualPropertyAttribute)sourceProperty.GetCustomAttribute(typeof(ActualPropertyAttribute));

                if (actualAttr != null)
                {               
                    string targetPropertyName;

                    // A templateOverrides entry wins over the attribute's PropertyName and over
                    // the name derived from the property.
                    if (templateOverrides == null || !templateOverrides.TryGetValue(sourceProperty.Name, out targetPropertyName))
                    {
                        if (actualAttr.PropertyName == null)
                        {
                            // Ordinal check, so "ActualWidth" maps to "Width" while "actualWidth"
                            // stays unchanged; a property named just "Actual" maps to an empty
                            // name.
                            if (sourceProperty.Name.StartsWith("Actual", StringComparison.Ordinal))
                            {
                                targetPropertyName = sourceProperty.Name.Substring("Actual".Length);
                            }
                            else
                            {
                                targetPropertyName = sourceProperty.Name;
                            }
                        }
                        else
                        {
                            targetPropertyName = actualAttr.PropertyName;
                        }
                    }

                    var targetProperty = targetType.GetProperty(targetPropertyName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

                    if (targetProperty == null)
                    {
                        // A mapped name missing from the target is treated as a configuration
                        // error and throws; there is no silent skip.
                        throw new InvalidOperationException("Target property " + targetPropertyName + " not found on " + targetType);
                    }

                    var value = sourceProperty.GetValue(source);

                    // If the target property is also a nested item, do this recursively.
                    var nestedAttr = (ManuscriptNestedPropertyAttribute)targetProperty.GetCustomAttribute(typeof(ManuscriptNestedPropertyAttribute));
                    // A nested target that is not treated as a value type gets its own members
                    // copied recursively, so the existing target sub-object is kept rather than
                    // replaced.
                    if (nestedAttr != null && !nestedAttr.TreatAsValueType)
                    {
                        var targetValue = targetProperty.GetValue(target);
                        // The recursion null-checks both sides, so a null source value or a null
                        // target sub-object throws ArgumentNullException here.
                        ApplyActualPropertiesToTemplate(value, targetValue, null);
                    }
                    else
                    {
                        // SetValue throws if the value's type cannot be assigned to the target
                        // property type; nothing is converted.
                        targetProperty.SetValue(target, value);
                    }
                }
                else
                {
                    // A nested source property without an Actual attribute is searched in turn for
                    // Actual-marked members, and it must have the same name on the target.
                    var nestedAttr = sourceProperty.GetCustomAttribute<ManuscriptNestedPropertyAttribute>();

                    if (nestedAttr != null)
                    {
                        // If we did not find the ActualPropertyAttribute on this property, it may be a nested sub-object.
                        // Check if any of the properties on this sub-object have an ActualPropertyAttribute.
                        var subObject = sourceProperty.GetValue(source);

                        var targetProperty = targetType.GetProperty(sourceProperty.Name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                        // A nested property with no same-named target property is skipped without
                        // error, unlike an Actual mapping that cannot be found.
                        if (targetProperty != null)
                        {
                            var targetSubObject = targetProperty.GetValue(target);
                            ApplyActualPropertiesToTemplate(subObject, targetSubObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Traverses the nested object heirarchies derived from the specified <see cref="ManuscriptPropertiesBase.ManuscriptPropertyStore"/>
        /// object instance.
        /// </summary>
        /// <typeparam name="T">The type of object to be be used for declared properties to search for nested properties.</typeparam>
        /// <param name="properties">The object containing declared properties.</param>
        /// <param name="typeMapper">A service that can map a given declared property type to a <see cref="ManuscriptPropertiesBase"/> derived type.</param>
        /// <param name="action">Action on each declared property with the <see cref="ManuscriptPropertiesBase"/> instance and the associated <see cref="PropertyInfo"/> and <see cref="ManuscriptPropertyAttribute"/>.</param>
        /// <exception cref="InvalidOperationException"></exception>
        /// <remarks>
        /// <para>
        /// This method is intended for use by both the <see cref="Elvelio.Framework.Runtime.Analyses.DataTemplateConverter"/>
        /// for traversing an Analysis Manuscript heirarchy that will be serialized to UI data within an Analysis Notation representation, and then
        /// in turn. And, Analysis Manuscript Reconstitution process, both in order to locate collections of <see cref="Healthcare.Wellness.Belnetor.AnalysisManuscriptAnalysisPipelineScalarChannel"/>
        /// objects formed <see cref="AnalysisManuscriptAnalysisPipelineCollectionChannel.AnalysisItems"/>.
        /// </para>
        /// <para>
        /// For every occurance of an <see cref="AnalysisChannelPropertiesxxx"/> object <see cref="Type"/> member <c>T</c> in the members of <see cref="PropertyInfo"/> of <c>type</c> <c><![CDATA[ICollection<AnalysisChannelPropertiesxxx>]]></c>, the <see cref="ManuscriptPropertiesBase.ManuscriptPropertyStore"/> object is traversed for the associated <see cref="ManuscriptPropertiesBase.StoreProperty(string, object)"/> <c>key</c> value representing collection of a fixed size that holds zero
        /// or more unique <see cref="AnalysisManuscriptAnalysisPipelineScalarChannel"/> objects.
        /// </para>
        /// </remarks>
        public static void TraverseProperties<T>(ManuscriptPropertiesBase properties, IRecordTypeMapper typeMapper, Action<ManuscriptPropertiesBase, PropertyInfo, ManuscriptPropertyAttribute> action)
            where T : class
        {
            TraverseProperties(typeof(T), properties, typeMapper, action);
        }

        /// <summary>
        /// Defines recursive behaviors specific to each type that implements <see cref="ManuscriptPropertiesBase"/> to be invoked in the context of <see cref="ApplyVariables(Type, ManuscriptPropertiesBase, IReadOnlyDictionary{string, DocumentVariable}, IConverter)"/>.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Action<ManuscriptPropertiesBase, IReadOnlyDictionary<string, DocumentVariable>, IConverter>> ApplyVariablesActions = new ConcurrentDictionary<Type, Action<ManuscriptPropertiesBase, IReadOnlyDictionary<string, DocumentVariable>, IConverter>>();

        /// <summary>
        /// Allows public interface consumers to adapt behaviors to specific types in heirarchy without reflection,
        /// just the "third strongest" type binding of <c>T</c>.
        /// This is part of a modification in behavior over checking interfaces somewhere higher in a heirarchy,
        /// i.e. instead of applying every discovered <see cref="ManuscriptVariableAttribute"/> defined on types only of the class <c>T</c> and no derived types
        /// are utilized to set values. 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="applyVariables">A <see cref="ApplyVariablesActions"/> to be executed in the context of <see cref="ApplyVariables(Type, ManuscriptPropertiesBase, IReadOnlyDictionary{string, DocumentVariable}, IConverter)"/> to properly apply values to any discovered variable stored in the analysis manuscript object provided at runtime.</param>
        public static void RegisterApplyVariables<T>(Action<ManuscriptPropertiesBase, IReadOnlyDictionary<string, DocumentVariable>, IConverter> applyVariables)
            where T : class
        {
            // TryAdd keeps the first registration for a type; a second call for the same T is
            // ignored.
            ApplyVariablesActions.TryAdd(typeof(T), applyVariables);
        }

        /// <summary>
        /// Used by <see cref="ApplyVariablesActions"/> to be executed in the context of <see cref="ApplyVariables(Type, ManuscriptPropertiesBase, IReadOnlyDictionary{string, DocumentVariable}, IConverter)"/> to properly apply values to any discovered variable stored in the analysis manuscript object provided at runtime.
        /// </summary>
        public static void ApplyVariables(Type type, ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
            if (!ApplyVariablesActions.TryGetValue(type, out var applyVariables))
            {
                // Registrations happen in static constructors, which may not have run yet; running
                // the type's static constructor here lets it register itself and then the lookup
                // is tried once more.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);

                if (!ApplyVariablesActions.TryGetValue(type, out applyVariables))
                {
                    // Types that never register are skipped without error, so ApplyVariables does
                    // nothing for them.
                    return;
                }
            }

            applyVariables(store, variables, converter);
        }

        /// <summary>
        /// This method is intended to be called internally and recursively from the source generators by way of <see cref="ManuscriptUtilities.RegisterApplyVariables{T}(Action{ManuscriptPropertiesBase, IReadOnlyDictionary{string, DocumentVariable}, IConverter})"/>.
        /// This method is relatively computationally expensive for what it does, and should be used only once per object declaration so as to avoid expensive reflection when dealing with a large amounts of declared properties.
        /// </summary>
        /// <param name="type">The <see cref="Type"/> of object to be be used for declared properties to search for nested properties.</param>
        /// <param name="properties">The object containing declared properties.</param>
        /// <param name="typeMapper">A service that can map a given declared property type to a <see cref="ManuscriptPropertiesBase"/> derived type.</param>
        /// <param name="action">Action on each declared property with the <see cref="ManuscriptPropertiesBase"/> instance and the associated <see cref="PropertyInfo"/> and <see cref="ManuscriptPropertyAttribute"/>.</param>
        /// <exception cref="InvalidOperationException"></exception>
        /// <seealso cref="TraverseProperties{T}(ManuscriptPropertiesBase, IRecordTypeMapper, Action{ManuscriptPropertiesBase, PropertyInfo, ManuscriptPropertyAttribute})"/>
        public static void TraverseProperties(Type type, ManuscriptPropertiesBase properties, IRecordTypeMapper typeMapper, Action<ManuscriptPropertiesBase, PropertyInfo, ManuscriptPropertyAttribute> action)
        {
            // Non-public instance properties are included as well. Each property is handled by its
            // first matching attribute only: property, then nested, then channels.
            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Any AnalysisManuscriptAnalysisPipelineScalarChannel, AnalysisManuscriptAnalysisPipelineProcessorChannel or AnalysisManuscriptTimeSeriesHostChannel is serialized into a UI notation format. //
                var presentationAttribute = (ManuscriptPropertyAttribute)property.GetCustomAttribute(typeof(ManuscriptPropertyAttribute));

                if (presentationAttribute != null)
                {
                    action(properties, property, presentationAttribute);
                    // A property marked with ManuscriptPropertyAttribute is passed to the action
                    // and is not searched further, even if it also has the nested or channels
                    // attribute.
                    continue;
                }

                // A nested channel is any other instance of a type ManuscriptPropertyBase as a member of a ManuscriptPropertyBase. ////
                if (property.GetCustomAttribute(typeof(ManuscriptNestedPropertyAttribute)) != null)
                {
                    // A nested property missing from the store is skipped, and so is one stored as
                    // null.
                    if (properties.ManuscriptPropertyStore.TryGetValue(property.Name, out var value))
                    {
                        if (value == null)
                        {
                            continue;
                        }

                        // AP instantiated in each loop for thread lock contention and context sepcific data... //
                        var serialized = new AnalysisProperties(Guid.Empty, (Common.Collections.ImmutableSearchTree<string, object>)value);

                        // The hard cast requires nested values to be stored as an
                        // ImmutableSearchTree; any other stored type throws InvalidCastException.
                        TraverseProperties(typeMapper.GetMappedType(property.PropertyType, serialized), serialized, typeMapper, action);

                        // The store that the recursion changed is written back under the same key,
                        // so changes made in nested levels are saved in the parent.
                        properties.StoreProperty(property.Name, serialized.ManuscriptPropertyStore);
                    }

                    continue;
                }

                // A channel collection is a collection of AnalysisManuscriptAnalysisPipeline instances. ///
                if (property.GetCustomAttribute(typeof(ManuscriptChannelsPropertyAttribute)) != null)
                {
                    // Only the element type is taken from the property; the loop walks
                    // properties.Channels, not the property's own value.
                    var channelType = DetermineChannelType(property);

                    foreach (AnalysisChannelProperties channelProperties /* = AnalysisChannelPropertiesxxx, or some known derrived type */ in properties.Channels)
                    {
                        TraverseProperties(typeMapper.GetMappedType(channelType, channelProperties), channelProperties, typeMapper, action);

                        properties.StoreChannelProperties(channelProperties);
                    }

                    continue;
                }
            }
        }

        private static Type DetermineChannelType(PropertyInfo propertyInfo)
        {
            var type = propertyInfo.PropertyType;

            if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(IList<>))
            {
                // When the declared type is not IList<T> itself, First throws
                // InvalidOperationException if the type implements no IList<T> at all.
                type = propertyInfo.PropertyType
                    .GetInterfaces()
                    .Where(t => t.IsGenericType)
                    .First(t => t.GetGenericTypeDefinition() == typeof(IList<>));
            }

            return type
                .GetGenericArguments()
                .First();
        }

        /// <summary>
        /// Bounds check so a position past the end of the list counts as no reusable item rather
        /// than throwing.
        /// </summary>
        private static bool TryGetItem<T>(IList<T> targetList, int index, [NotNullWhen(true)] out T targetChannelItem)
        {
            if (0 <= index && index < targetList.Count)
            {
                targetChannelItem = targetList[index];
                return true;
            }
            else
            {
                targetChannelItem = default;
                return false;
            }
        }

        private static void Move<T>(IList<T> targetList, T targetItem, int index)
        {
            // When the item is not in the list, IndexOf returns -1, and the Move or RemoveAt below
            // throws.
            var oldIndex = targetList.IndexOf(targetItem);

            if (index != oldIndex)
            {
                // ObservableCollection.Move raises one Move notification, so bound views reorder
                // the item rather than removing and adding it.
                if (targetList is ObservableCollection<T> observableCollection)
                {
                    observableCollection.Move(oldIndex, index);
                }
                else
                {
                    // After the removal the list is one shorter, so an index equal to the old last
                    // position becomes an append.
                    targetList.RemoveAt(oldIndex);
                    if (targetList.Count <= index)
                    {
                        targetList.Add(targetItem);
                    }
                    else
                    {
                        targetList.Insert(index, targetItem);
                    }
                }
            }
        }
    }
}
