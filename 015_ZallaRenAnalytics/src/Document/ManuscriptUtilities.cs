using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Collections;
using ZallaRen.Configuration;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Document;

public static class ManuscriptUtilities
{
    /// <summary>
    /// The cache is keyed by the (source, target) type pair. A null entry records that the pair has
    /// nothing to copy, so its expression is never built again. All access goes through the lock.
    /// </summary>
    private static readonly Dictionary<Pair<Type, Type>, Delegate> PropertyTransferCache = new();
    private static readonly ConstructorInfo ArgumentExceptionStringConstructor = typeof(ArgumentException).GetConstructor(new[] { typeof(string) });
    private static readonly MethodInfo ForEachMethod = typeof(ManuscriptUtilities).GetMethod(nameof(ForEach), BindingFlags.NonPublic | BindingFlags.Static);
    private static readonly MethodInfo ForEachIndexMethod = typeof(ManuscriptUtilities).GetMethod(nameof(ForEachIndex), BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>
    /// Applies the properties of the given source object to the given target object
    /// based on ManuscriptPropertyAttribute, PresentationPropertyAttribute, and ManuscriptNestedPropertyAttribute.
    /// </summary>
    /// <typeparam name="TSource">The type of the source object. Must be a reference type.</typeparam>
    /// <typeparam name="TTarget">The type of the target object. Must be a reference type.</typeparam>
    /// <param name="source">The source object from which properties are applied.</param>
    /// <param name="target">The target object to which properties are applied.</param>
    /// <param name="recordFactory">The factory used to create instances within properties decorated with ManuscriptPropertyAttribute.</param>
    /// <param name="filter">An optional filter function that determines which properties should be applied based on their name and value.</param>
    public static void ApplyProperties<TSource, TTarget>(TSource source, TTarget target, IRecordFactory recordFactory, Func<object, PropertyInfo, bool> filter = null) where TSource : class where TTarget : class
    {
        ApplyProperties(typeof(TSource), source, typeof(TTarget), target, recordFactory, filter);
    }

    /// <summary>
    /// Applies the properties of the given source object to the given target object
    /// based on ManuscriptPropertyAttribute, PresentationPropertyAttribute, and ManuscriptNestedPropertyAttribute.
    /// </summary>
    /// <param name="sourceType">The type of the source object from which properties are applied.</param>
    /// <param name="source">The source object from which properties are applied.</param>
    /// <param name="targetType">The type of the target object to which properties are applied.</param>
    /// <param name="target">The target object to which properties are applied.</param>
    /// <param name="recordFactory">The factory used to create instances within properties decorated with ManuscriptPropertyAttribute.</param>
    /// <param name="filter">An optional filter function that determines which properties should be applied based on their name and value.</param>
    public static void ApplyProperties(Type sourceType, object source, Type targetType, object target, IRecordFactory recordFactory, Func<object, PropertyInfo, bool> filter = null)
    {
        ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));
        ArgumentNullExceptionEx.ThrowIfNull(target, nameof(target));

        // A null delegate means the types share no marked properties, so the call does nothing.
        // DynamicInvoke wraps any exception thrown inside in a TargetInvocationException.
        GetApplyPropertiesDelegate(sourceType, targetType)?.DynamicInvoke(source, target, recordFactory, filter);
    }

    private static Delegate GetApplyPropertiesDelegate(Type sourceType, Type targetType)
    {
        Delegate applyDelegate;
        // Compiling happens while the lock is held, so each type pair is built and compiled only
        // once, even under concurrent calls. The cost is that other threads wait during
        // compilation.
        lock (PropertyTransferCache)
        {
            var key = Pair.Create(sourceType, targetType);
            if (!PropertyTransferCache.TryGetValue(key, out applyDelegate))
            {
                // This recurses into nested and channel property types, but results for those
                // types are not stored in the cache; only the top-level pair is.
                var lambda = CreatePropertyTransferExpression(sourceType, targetType);
                if (lambda == null)
                {
                    PropertyTransferCache.Add(key, null);
                }
                else
                {
                    applyDelegate = lambda.Compile();
                    PropertyTransferCache.Add(key, applyDelegate);
                }
            }
        }

        return applyDelegate;
    }

    ///<summary >
    /// Transfers the properties of the source object that are annotated with ActualPropertyAttribute
    /// to the corresponding properties of the target object.
    ///</summary>
    ///<param name="source">The object whose properties will be used to set corresponding actual properties on the target.</param>
    ///<param name="target">The object whose properties will be set based on the corresponding actual properties on the source.</param>
    ///<param name="templateOverrides">
    /// Optional dictionary of template overrides. If provided, the method will use this dictionary to set the properties.
    /// The keys are original property names and the values are property names that should be used in the target object.
    /// </param>
    /// <exception cref="ArgumentNullException">Thrown when source or target is null.</exception>
    /// <exception cref="InvalidOperationException">Thrown when the target property is not found on the target object.</exception>
    public static void ApplyActualPropertiesToTemplate(object source, object target, Dictionary<string, string> templateOverrides = null)
    {
        ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));
        ArgumentNullExceptionEx.ThrowIfNull(target, nameof(target));

        Type sourceType = source.GetType();
        Type targetType = target.GetType();

        foreach (var sourceProperty in sourceType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            var attribute = (ActualPropertyAttribute)Attribute.GetCustomAttribute(sourceProperty, typeof(ActualPropertyAttribute));
            if (attribute != null)
            {
                string targetPropertyName;

                // Check if templateOverrides contains the key
                if (templateOverrides == null || !templateOverrides.TryGetValue(sourceProperty.Name, out targetPropertyName))
                {
                    // Fall back to default logic if the key is not found
                    if (attribute.PropertyName == null)
                    {
                        // Compute the name of the target property if none is given in the attribute
                        targetPropertyName = sourceProperty.Name.StartsWith(nameof(OutputProperties.Actual), StringComparison.Ordinal)
                            ? sourceProperty.Name.Substring(nameof(OutputProperties.Actual).Length)
                            : sourceProperty.Name;
                    }
                    else
                    {
                        // Use the PropertyName from the attribute if provided
                        targetPropertyName = attribute.PropertyName;
                    }
                }

                // Get the target property
                var targetProperty = targetType.GetProperty(targetPropertyName,
                                        BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (targetProperty == null)
                {
                    throw new InvalidOperationException("Target property " + targetPropertyName + " not found on " + targetType);
                }

                // Get the value from the source property
                var value = sourceProperty.GetValue(source);

                var attr = (ManuscriptNestedPropertyAttribute)Attribute.GetCustomAttribute(targetProperty, typeof(ManuscriptNestedPropertyAttribute));
                // A nested target that is not treated as a value type is filled in place, not
                // replaced. A null value or a null nested target is passed on to the recursive
                // call, which throws ArgumentNullException.
                if (attr != null && !attr.TreatAsValueType)
                {
                    var nestedTarget = targetProperty.GetValue(target);
                    ApplyActualPropertiesToTemplate(value, nestedTarget, null);
                }
                else
                {
                    // Set the value to the target property
                    targetProperty.SetValue(target, value);
                }
            }
            else if (sourceProperty.GetCustomAttribute<ManuscriptNestedPropertyAttribute>() != null)
            {
                // Handle nested properties
                var sourceValue = sourceProperty.GetValue(source);
                var correspondingTargetProperty = targetType.GetProperty(sourceProperty.Name,
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                // For nested properties a missing target property is silently skipped. This
                // differs from ActualPropertyAttribute properties, which throw.
                if (correspondingTargetProperty != null)
                {
                    var nestedTargetValue = correspondingTargetProperty.GetValue(target);
                    ApplyActualPropertiesToTemplate(sourceValue, nestedTargetValue, null); // Recursively apply for nested properties
                }
            }
        }
    }

    public static void TraverseProperties<T>(ManuscriptPropertiesBase properties, IRecordTypeMapper typeMapper, Action<ManuscriptPropertiesBase, PropertyInfo, ManuscriptPropertyAttribute> action) where T : class
    {
        TraverseProperties(typeof(T), properties, typeMapper, action);
    }

    public static void TraverseProperties(Type type, ManuscriptPropertiesBase properties, IRecordTypeMapper typeMapper, Action<ManuscriptPropertiesBase, PropertyInfo, ManuscriptPropertyAttribute> action)
    {
        foreach (var propertyInfo in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            // The attribute checks are exclusive and run in order: a plain property, then a nested
            // one, then a channel list. The first attribute that matches decides, and the rest are
            // skipped.
            if (Attribute.GetCustomAttribute(propertyInfo, typeof(ManuscriptPropertyAttribute)) is ManuscriptPropertyAttribute propertyAttribute)
            {
                //If the property is marked with ManuscriptPropertyAttribute, then the templated property value will be visited and potentially published
                action.Invoke(properties, propertyInfo, propertyAttribute);
                continue;
            }

            if (Attribute.GetCustomAttribute(propertyInfo, typeof(ManuscriptNestedPropertyAttribute)) is ManuscriptNestedPropertyAttribute)
            {
                //If the property is marked with ManuscriptNestedPropertyAttribute, then the nested properties will also be traversed
                if (properties.ManuscriptPropertyStore.TryGetValue(propertyInfo.Name, out var videslProperties) && videslProperties != null)
                {
                    // The stored nested settings are wrapped in a temporary AnalysisProperties so
                    // the same traversal can run on them. The cast fails if the stored value is
                    // not an ImmutableSearchTree.
                    var analysisProperties = new AnalysisProperties(Guid.Empty, (ImmutableSearchTree<string, object>)videslProperties);

                    TraverseProperties(typeMapper.GetMappedType(propertyInfo.PropertyType, analysisProperties), analysisProperties, typeMapper, action);

                    // The store is written back after traversal because the action may have
                    // changed the nested values.
                    properties.StoreProperty(propertyInfo.Name, analysisProperties.ManuscriptPropertyStore);
                }
                continue;
            }

            if (Attribute.GetCustomAttribute(propertyInfo, typeof(ManuscriptChannelsPropertyAttribute)) is ManuscriptChannelsPropertyAttribute)
            {
                //If the property is marked with ManuscriptChannelsPropertyAttribute, then the channel properties will also be traversed
                var channelType = DetermineChannelType(propertyInfo);

                foreach (var channel in properties.Channels)
                {
                    TraverseProperties(typeMapper.GetMappedType(channelType, channel), channel, typeMapper, action);

                    // Each channel is written back after traversal so that changes made by the
                    // action are kept.
                    properties.StoreChannelProperties(channel);
                }
                continue;
            }
        }
    }

    private static LambdaExpression CreatePropertyTransferExpression(Type source, Type target)
    {
        var sourceExpression = Expression.Parameter(source, "source");
        var targetExpression = Expression.Parameter(target, "target");
        var recordFactoryParameter = Expression.Parameter(typeof(IRecordFactory), "recordFactory");
        var filterExpression = Expression.Parameter(typeof(Func<object, PropertyInfo, bool>), "filter");

        var propertyAssignments = new List<Expression>();

        foreach (var sourceProperty in source.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            var templateAttribute = (ManuscriptPropertyAttribute)Attribute.GetCustomAttribute(sourceProperty, typeof(ManuscriptPropertyAttribute), true);
            var presentationAttribute = (PresentationPropertyAttribute)Attribute.GetCustomAttribute(sourceProperty, typeof(PresentationPropertyAttribute), true);
            // A presentation property counts as a plain value only when it is not nested. A nested
            // presentation property goes to the nested branch below.
            if (templateAttribute != null || presentationAttribute is { IsNested: false })
            {
                var targetProperty = target.GetProperty(sourceProperty.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (targetProperty == null)
                {
                    // A missing target property fails while the expression is being built, not
                    // while it runs. Every marked source property must exist on the target by
                    // name.
                    throw new InvalidOperationException("Target property " + sourceProperty.Name + " not found on " + target);
                }

                // Target properties without a setter are skipped silently, so the source value is
                // not copied to them.
                if (targetProperty.CanWrite)
                {
                    //Create conditional expression that checks if the filter is null or the filter returns true for the property, then applies it to the target
                    var setFromSource =
                        Expression.IfThen(
                            Expression.OrElse(
                                Expression.Equal(filterExpression, Expression.Constant(null)),
                                Expression.Invoke(filterExpression, sourceExpression, Expression.Constant(sourceProperty))),
                            Expression.Call(targetExpression, targetProperty.GetSetMethod(true), Expression.Property(sourceExpression, sourceProperty)));

                    propertyAssignments.Add(setFromSource);
                }
            }
            else
            {
                var nestedProperty =
                    (ManuscriptNestedPropertyAttribute)Attribute.GetCustomAttribute(sourceProperty, typeof(ManuscriptNestedPropertyAttribute), true);
                // This branch handles nested presentation properties and ManuscriptNestedProperty
                // properties. Both recurse into the child object instead of copying its reference.
                if (presentationAttribute != null || nestedProperty != null)
                {
                    var targetProperty = target.GetProperty(sourceProperty.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                    if (targetProperty == null)
                    {
                        throw new InvalidOperationException("Target property " + sourceProperty.Name + " not found on " + target);
                    }

                    var nestedSourceVariable = Expression.Variable(sourceProperty.PropertyType, "nestedSource");
                    var assignNestedSource = Expression.Assign(nestedSourceVariable, Expression.Property(sourceExpression, sourceProperty));
                    var checkIfNestedSourceIsNull = Expression.IfThen(
                        Expression.Equal(nestedSourceVariable, Expression.Constant(null)),
                        Expression.Throw(
                            Expression.New(
                                ArgumentExceptionStringConstructor,
                                Expression.Constant(
                                    $"Nested property '{source}.{sourceProperty.Name}' in source must not be null."))));

                    var nestedTargetVariable = Expression.Variable(targetProperty.PropertyType, "nestedTarget");
                    var assignNestedTarget = Expression.Assign(nestedTargetVariable, Expression.Property(targetExpression, targetProperty));

                    //Since serialization only writes the final name and not full namespace, we split the namespace out
                    var sourceNestPropertyName = sourceProperty.Name;
                    var lastIndex = sourceNestPropertyName.LastIndexOf('.');
                    // Keeps only the text after the last dot. A name such as "Ns.Foo" becomes
                    // "Foo", which is the name passed to recordFactory.Create.
                    var sourceNestedPropertyName = lastIndex >= 0 ? sourceNestPropertyName.Substring(lastIndex + 1) : sourceProperty.Name;

                    var setMethod = targetProperty.GetSetMethod(true);
                    Expression checkIfNestedTargetIsNull;
                    // Without a setter there is no way to attach a new instance, so the existing
                    // nested target must already be non-null.
                    if (setMethod == null)
                    {
                        checkIfNestedTargetIsNull = Expression.IfThen(Expression.Equal(nestedTargetVariable, Expression.Constant(null)),
                            Expression.Throw(
                                Expression.New(
                                    ArgumentExceptionStringConstructor,
                                    Expression.Constant(
                                        $"Nested property '{target}.{sourceProperty.Name}' in target must not be null because it does not have a setter."))));
                    }
                    else
                    {
                        // When the nested value is treated as a value type, a fresh record is
                        // created from the source on every run, replacing the old one. It is
                        // assigned back after the recursive copy, below.
                        if(nestedProperty is { TreatAsValueType : true })
                        {
                            checkIfNestedTargetIsNull = Expression.Assign(nestedTargetVariable,
                                Expression.Convert(Expression.Call(recordFactoryParameter, typeof(IRecordFactory).GetMethod(nameof(IRecordFactory.Create), new[] { typeof(Type), typeof(string), typeof(object) }),
                                    Expression.Constant(sourceProperty.PropertyType), Expression.Constant(sourceNestedPropertyName), nestedSourceVariable), targetProperty.PropertyType));
                        }
                        else
                        {
                            // If the target nested record is null, create a new instance and set it to the target
                            checkIfNestedTargetIsNull = Expression.IfThen(Expression.Equal(nestedTargetVariable, Expression.Constant(null)),
                                Expression.Block(
                                    Expression.Assign(nestedTargetVariable,
                                        Expression.Convert(Expression.Call(recordFactoryParameter, typeof(IRecordFactory).GetMethod(nameof(IRecordFactory.Create), new[] { typeof(Type), typeof(string), typeof(object) }),
                                            Expression.Constant(sourceProperty.PropertyType), Expression.Constant(sourceNestedPropertyName), nestedSourceVariable), targetProperty.PropertyType)),
                                    Expression.Call(targetExpression, setMethod, nestedTargetVariable)));
                        }
                    }

                    // Recursion has no guard against cycles, so a type that nests itself, directly
                    // or indirectly, recurses without end.
                    var recurse = CreatePropertyTransferExpression(sourceProperty.PropertyType, targetProperty.PropertyType);

                    var assignments = new List<Expression>
                    {
                        //Throw an exception if the nested source is null
                        assignNestedSource,
                        checkIfNestedSourceIsNull,

                        //If the nested target is null, create a new instance and set it to the target
                        assignNestedTarget,
                        checkIfNestedTargetIsNull
                    };

                    if (recurse != null)
                    {
                        //Recursively transfer properties from the source to the target
                        assignments.Add(Expression.Invoke(recurse, nestedSourceVariable, nestedTargetVariable, recordFactoryParameter, filterExpression));
                    }

                    // Only value-type-like nested records need assigning back. Reference records
                    // were already attached when created, or were changed in place.
                    if (setMethod != null && nestedProperty is { TreatAsValueType: true })
                    {
                        // Set the nested target to the target property
                        assignments.Add(Expression.Call(targetExpression, setMethod, nestedTargetVariable));
                    }

                    var blockAssignments = Expression.Block(
                        new[] { nestedSourceVariable, nestedTargetVariable }, // Variables for the block
                        assignments
                    );

                    propertyAssignments.Add(
                        Expression.IfThen(
                            Expression.OrElse(
                                Expression.Equal(filterExpression, Expression.Constant(null)),
                                Expression.Invoke(filterExpression, sourceExpression, Expression.Constant(sourceProperty))),
                            blockAssignments));
                }
                else if (Attribute.GetCustomAttribute(sourceProperty, typeof(ManuscriptChannelsPropertyAttribute), true) is ManuscriptChannelsPropertyAttribute)
                {
                    var targetProperty = target.GetProperty(sourceProperty.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                    if (targetProperty == null)
                    {
                        throw new InvalidOperationException("Target property " + sourceProperty.Name + " not found on " + target);
                    }

                    var sourcePropertyIListType = DetermineChannelType(sourceProperty);
                    var targetPropertyIListType = DetermineChannelType(targetProperty);

                    var sourceChannelIdPropertyInfo = FindManuscriptChannelIdProperty(sourcePropertyIListType);
                    var targetChannelIdPropertyInfo = FindManuscriptChannelIdProperty(targetPropertyIListType);

                    var sourcePropertyIList = typeof(IList<>).MakeGenericType(sourcePropertyIListType);
                    var targetPropertyIList = typeof(IList<>).MakeGenericType(targetPropertyIListType);

                    var sourcePropertyListVariable = Expression.Variable(sourcePropertyIList, "sourceList");
                    var targetPropertyListVariable = Expression.Variable(targetPropertyIList, "targetList");

                    var assignSourceList = Expression.Assign(sourcePropertyListVariable, Expression.Property(sourceExpression, sourceProperty));
                    var assignTargetList = Expression.Assign(targetPropertyListVariable, Expression.Property(targetExpression, targetProperty));

                    var itemExpressionSource = Expression.Parameter(sourcePropertyIListType, "item");
                    var sourceChannelIdProperty = Expression.Property(itemExpressionSource, sourceChannelIdPropertyInfo);
                    LambdaExpression getSourceChannelId = Expression.Lambda(sourceChannelIdProperty, itemExpressionSource);
                    // The id getters and setter are compiled once while the expression is built,
                    // then embedded as constants in the cached delegate.
                    var getSourceChannelIdDelegate = getSourceChannelId.Compile();

                    var itemExpressionTarget = Expression.Parameter(targetPropertyIListType, "item");
                    var targetChannelidProperty = Expression.Property(itemExpressionTarget, targetChannelIdPropertyInfo);
                    LambdaExpression getTargetChannelId = Expression.Lambda(targetChannelidProperty, itemExpressionTarget);
                    var getTargetChannelDelegate = getTargetChannelId.Compile();

                    var targetItemExpression = Expression.Parameter(targetPropertyIListType, "item");
                    var id = Expression.Parameter(typeof(string), "value");
                    LambdaExpression setTargetChannelId = Expression.Lambda(
                        Expression.Call(targetItemExpression, targetChannelIdPropertyInfo.GetSetMethod(true), id),
                        targetItemExpression,
                        id);

                    var checkIfSourceListIsNull = Expression.IfThen(
                        Expression.Equal(sourcePropertyListVariable, Expression.Constant(null)),
                        Expression.Throw(
                            Expression.New(
                                ArgumentExceptionStringConstructor,
                                Expression.Constant(
                                    $"Channel property '{source}.{sourceProperty.Name}' in source must not be null."))));

                    var checkIfTargetListIsNull = Expression.IfThen(
                        Expression.Equal(targetPropertyListVariable, Expression.Constant(null)),
                        Expression.Throw(
                            Expression.New(
                                ArgumentExceptionStringConstructor,
                                Expression.Constant(
                                    $"Channel property '{target}.{sourceProperty.Name}' in target must not be null."))));

                    MethodInfo forEachMethod;
                    // Index-aware syncing is used only when both item types carry an Index;
                    // otherwise plain id-order syncing is used.
                    if (typeof(IOrderedChannelProperties).IsAssignableFrom(sourcePropertyIListType) &&
                        typeof(IOrderedChannelProperties).IsAssignableFrom(targetPropertyIListType))
                    {
                        forEachMethod = ForEachIndexMethod.MakeGenericMethod(sourcePropertyIListType, targetPropertyIListType);
                    }
                    else
                    {
                        forEachMethod = ForEachMethod.MakeGenericMethod(sourcePropertyIListType, targetPropertyIListType);
                    }

                    var callForEach = Expression.Call(forEachMethod,
                        sourcePropertyListVariable,
                        targetPropertyListVariable,
                        recordFactoryParameter,
                        filterExpression,
                        Expression.Constant(getSourceChannelIdDelegate),
                        Expression.Constant(getTargetChannelDelegate),
                        Expression.Constant(setTargetChannelId.Compile()));

                    var assignments = Expression.Block(
                        new[] { sourcePropertyListVariable, targetPropertyListVariable }, // Variables for the block
                        assignSourceList,
                        assignTargetList,
                        checkIfSourceListIsNull,
                        checkIfTargetListIsNull,
                        callForEach
                    );

                    propertyAssignments.Add(
                        Expression.IfThen(
                            Expression.OrElse(
                                Expression.Equal(filterExpression, Expression.Constant(null)),
                                Expression.Invoke(filterExpression, sourceExpression, Expression.Constant(sourceProperty))),
                            assignments));
                }
            }
        }

        // Returning null marks a type pair with nothing to copy; callers and the cache treat null
        // as "nothing to do".
        if (propertyAssignments.Count == 0)
        {
            return null;
        }

        var transferExpression = Expression.Lambda(
            Expression.Block(propertyAssignments),
            sourceExpression, targetExpression, recordFactoryParameter, filterExpression);

        return transferExpression;
    }

    private static Type DetermineChannelType(PropertyInfo propertyInfo)
    {
        Type interfaceType;
        if (propertyInfo.PropertyType.IsGenericType && propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(IList<>))
        {
            interfaceType = propertyInfo.PropertyType;
        }
        else
        {
            // Uses the first IList<T> interface the type implements. A type with no such interface
            // makes First throw InvalidOperationException.
            interfaceType = propertyInfo.PropertyType.GetInterfaces()
                .Where(t => t.IsGenericType)
                .First(t => t.GetGenericTypeDefinition() == typeof(IList<>));
        }

        var listArgumentType = interfaceType.GetGenericArguments().First();
        return listArgumentType;
    }

    private static void ForEach<TSource, TTarget>(IList<TSource> sourceList, IList<TTarget> targetList, IRecordFactory recordFactory,
        Func<object, PropertyInfo, bool> filter,
        Func<TSource, string> getManuscriptChannelId,
        Func<TTarget, string> getTargetManuscriptChannelId,
        Action<TTarget, string> setManuscriptChannelId)
    {
        // Throws ArgumentException if two target channels share an id; a null id in the target
        // also throws. Every id must be unique and non-null before syncing.
        var dictionary = targetList.ToDictionary(getTargetManuscriptChannelId);
        // Iterate over sourceList and manage targetList
        int i = 0;
        foreach (var sourceChannel in sourceList)
        {
            var sourceId = getManuscriptChannelId(sourceChannel);
            if (dictionary.TryGetValue(sourceId, out var targetChannel))
            {
                // Channel already exists, update it
                var applyDelegate = GetApplyPropertiesDelegate(sourceChannel.GetType(), targetChannel.GetType());
                applyDelegate?.DynamicInvoke(sourceChannel, targetChannel, recordFactory, filter);

                // Remove from dictionary since we found it in sourceList
                dictionary.Remove(sourceId);
                // Moves the matched channel to position i so the target follows source order.
                // Items before i are already placed, so later moves never disturb them.
                Move(targetList, targetChannel, i);
            }
            else
            {
                // Channel doesn't exists in target, create it
                targetChannel = (TTarget)recordFactory.Create(typeof(TTarget), sourceId, sourceChannel);

                GetApplyPropertiesDelegate(sourceChannel.GetType(), targetChannel.GetType())?.DynamicInvoke(sourceChannel, targetChannel, recordFactory, filter);
                setManuscriptChannelId(targetChannel, sourceId);
                
                if (recordFactory.ShouldAdd == null || recordFactory.ShouldAdd(sourceId, targetChannel))
                {
                    // A new channel is inserted at its source position. When ShouldAdd rejects it,
                    // nothing is inserted and i does not advance for it.
                    if (i < targetList.Count)
                    {
                        targetList.Insert(i, targetChannel);
                    }
                    else
                    {
                        targetList.Add(targetChannel);
                    }
                }
                else
                {
                    continue;
                }
            }

            // Increment index
            i++;
        }

        // Remaining properties in targetList must be deleted
        foreach (var targetChannel in dictionary.Values)
        {
            if (recordFactory.ShouldDelete == null || recordFactory.ShouldDelete(targetChannel))
            {
                targetList.Remove(targetChannel);
            }
        }
    }
    
    private static void ForEachIndex<TSource, TTarget>(IList<TSource> sourceList, IList<TTarget> targetList, IRecordFactory recordFactory,
        Func<object, PropertyInfo, bool> filter,
        Func<TSource, string> getManuscriptChannelId,
        Func<TTarget, string> getTargetManuscriptChannelId,
        Action<TTarget, string> setManuscriptChannelId) where TSource : IOrderedChannelProperties where TTarget : IOrderedChannelProperties
    {
        // Two tracking structures are kept. The dictionary finds channels by id, and updatedSet
        // holds every target channel not yet claimed by a source channel. Whatever is left in the
        // set at the end is deleted.
        var dictionary = targetList.ToDictionary(getTargetManuscriptChannelId);
        var updatedSet = targetList.ToHashSet();

        // Unmatched channels are handled after the first pass. Only then does updatedSet show
        // which unmatched target items are free for reuse at the same index.
        var itemsToInsert = new List<Pair<TSource, int>>();
        // Iterate over sourceList and manage targetList
        int i = 0;
        foreach (var sourceChannel in sourceList)
        {
            var sourceId = getManuscriptChannelId(sourceChannel);
            if (dictionary.TryGetValue(sourceId, out var targetChannel))
            {
                // Channel already exists, update it
                var targetType = targetChannel.GetType();
                // The delegate is built from the source and target runtime types, so the matched
                // target must have every marked source property. Otherwise building it throws
                // InvalidOperationException.
                var applyDelegate = GetApplyPropertiesDelegate(sourceChannel.GetType(), targetType);
                applyDelegate?.DynamicInvoke(sourceChannel, targetChannel, recordFactory, filter);

                // Remove from dictionary since we found it in sourceList
                dictionary.Remove(sourceId);

                // Update this item in the set
                updatedSet.Remove(targetChannel);
            }
            else
            {
                // Add this item in the insert list, we will add it later
                itemsToInsert.Add(Pair.Create(sourceChannel, i));                
            }

            // Increment index
            i++;
        }

        // With no BlockChannelReuse predicate, reuse is always allowed.
        var checkChannelReuse = recordFactory.BlockChannelReuse ?? (_ => false);

        foreach (var itemToInsert in itemsToInsert)
        {
            var sourceChannelProperty = itemToInsert.First;
            var index = itemToInsert.Second;
            var sourceId = getManuscriptChannelId(sourceChannelProperty);
            var sourceType = sourceChannelProperty.GetType();

            // If we are allowed, and we have a target item at the index and that item is still available, use it...
            if (!checkChannelReuse(sourceChannelProperty) &&
                TryGetItem(targetList, index, out var targetChannel) &&
                sourceChannelProperty.Index == targetChannel.Index &&
                updatedSet.Contains(targetChannel))
            {
                var applyDelegate = GetApplyPropertiesDelegate(sourceType, targetChannel.GetType());
                applyDelegate?.DynamicInvoke(sourceChannelProperty, targetChannel, recordFactory, filter);
                setManuscriptChannelId(targetChannel, sourceId);

                // Update Set so we don't delete this item
                updatedSet.Remove(targetChannel);
            }
            else
            {
                targetChannel = (TTarget)recordFactory.Create(typeof(TTarget), sourceId, sourceChannelProperty);

                var applyDelegate = GetApplyPropertiesDelegate(sourceType, targetChannel.GetType());
                applyDelegate?.DynamicInvoke(sourceChannelProperty, targetChannel, recordFactory, filter);
                setManuscriptChannelId(targetChannel, sourceId);

                // Channel doesn't exists in target or we refused to use this item, create it
                if (recordFactory.ShouldAdd == null || recordFactory.ShouldAdd(sourceId, targetChannel))
                {
                    // New channels are appended here; the final sort below puts them in place.
                    targetList.Add(targetChannel);
                }
            }
        }

        // Remaining properties in targetList must be deleted
        foreach (var targetChannel in updatedSet)
        {
            if (recordFactory.ShouldDelete == null || recordFactory.ShouldDelete(targetChannel))
            {
                targetList.Remove(targetChannel);
            }
        }

        // Force the display order according to the original index
        targetList.OrderBy(c => c.Index).ThenBy(getTargetManuscriptChannelId).ToList().ForEachWithIndex((c, i) => Move(targetList, c, i));
    }

    private static bool TryGetItem<T>(IList<T> targetList, int index, out T targetChannelItem)
    {
        if (index >= 0 && index < targetList.Count)
        {
            targetChannelItem = targetList[index];
            return true;
        }

        targetChannelItem = default;
        return false;
    }

    /// <summary>
    /// The item must already be in the list. If it is missing, currentIndex is -1, and RemoveAt(-1)
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    private static void Move<T>(IList<T> targetList, T targetItem, int index)
    {
        var currentIndex = targetList.IndexOf(targetItem);
        if (index != currentIndex)
        {
            if (targetList is ObservableCollection<T> observableCollection)
            {
                // ObservableCollection.Move raises one Move notification in place of a Remove
                // followed by an Insert. This keeps bound views stable.
                observableCollection.Move(currentIndex, index);
            }
            else
            {
                targetList.RemoveAt(currentIndex);
                // After the removal the list is one shorter. An index at or past the new count
                // therefore appends the item instead of inserting it.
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

    private static PropertyInfo FindManuscriptChannelIdProperty(Type type)
    {
        // Only public properties are searched here, unlike the other lookups, which also include
        // non-public ones. The first property carrying the attribute wins.
        foreach (var propertyInfo in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (propertyInfo.GetCustomAttributes(typeof(ManuscriptChannelIdPropertyAttribute), true).FirstOrDefault() is ManuscriptChannelIdPropertyAttribute)
            {
                if (propertyInfo.PropertyType != typeof(string))
                {
                    throw new ArgumentException("The property marked with ManuscriptChannelIdAttribute must be of type string.", nameof(type));
                }

                return propertyInfo;
            }
        }

        throw new ArgumentException($"Items in the collection attributed with ManuscriptChannelsAttribute must have a property with ManuscriptChannelIdAttribute.", nameof(type));
    }
}
