/*
 * Maps a requested .NET type to the JSON serialization metadata this context can supply for it,
 * covering the published-asset DTOs, the analysis restriction and result types, common entity
 * types, the collections and dictionaries that hold them, and the primitives and framework types
 * they contain. The resolver method runs one exact-type test after another, and the first match
 * hands the caller's options to a per-type factory method on this same context. Any type not
 * listed returns null, so System.Text.Json can treat this context as one resolver among several.
 * The method keeps no state of its own; everything it returns comes from the factory methods it
 * calls.
 */
namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.Analytics;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
    using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
    using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
    using ZallaRen.AnalyticsProperties.Analyses.Statistics2;
    using ZallaRen.Common.Entities;

    public partial class PublishedAssetDtoSerializationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Explicit implementation of IJsonTypeInfoResolver, so it is reached only through the
        /// interface, for example when a JsonSerializerOptions uses this context as its
        /// TypeInfoResolver. The options passed in go straight to the factory instead of the
        /// context's own Options property, so the metadata is built for whichever options instance
        /// asked for it. Every test uses == on Type, which matches only the exact type and never a
        /// subclass or implementation. No type appears twice in the chain, so the order decides
        /// only how many comparisons run before a match, not which branch wins.
        /// </summary>
        global::System.Text.Json.Serialization.Metadata.JsonTypeInfo global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver.GetTypeInfo(global::System.Type type, global::System.Text.Json.JsonSerializerOptions options)
        {
            // Primitives come first. A request for bool is settled by a single comparison, while
            // types near the end of the chain pass through every earlier test first.
            if (type == typeof(global::System.Boolean))
            {
                return this.Create_Boolean(options);
            }

            // Only double itself matches here. A double? (Nullable<double>) is a different Type
            // and has no branch in this method, so such a request falls through to the final null.
            if (type == typeof(global::System.Double))
            {
                return this.Create_Double(options);
            }

            // The asset DTO types in this namespace are each matched by their exact type. A class
            // derived from one of them gets no match and falls through to null unless it is listed
            // by name.
            if (type == typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity))
            {
                return this.Create_AssetInteractivity(options);
            }

            if (type == typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout))
            {
                return this.Create_AssetLayout(options);
            }

            if (type == typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage))
            {
                return this.Create_AssetPage(options);
            }

            if (type == typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout))
            {
                return this.Create_AssetPageLayout(options);
            }

            if (type == typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource))
            {
                return this.Create_ChartResource(options);
            }

            if (type == typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.LegacyAssetChart))
            {
                return this.Create_LegacyAssetChart(options);
            }

            // PublishedAsset is matched like the other DTOs; the factory decides how its members
            // are described, and this method only routes the request.
            if (type == typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.PublishedAsset))
            {
                return this.Create_PublishedAsset(options);
            }

            // The restriction types are listed one by one. A Type object for a base or shared
            // restriction type, if one exists, would not pick up these branches, because equality
            // is exact.
            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction))
            {
                return this.Create_DateTimeOffsetRestriction(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeRestriction))
            {
                return this.Create_DateTimeRestriction(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.DecimalRestriction))
            {
                return this.Create_DecimalRestriction(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable))
            {
                return this.Create_DocumentVariable(options);
            }

            // Each closed EnumEntry<T> is a distinct Type, so every enum argument needs its own
            // branch. EnumEntry<RateOfChangeMethod> and EnumEntry<RateOfChangeMode> resolve
            // separately, and EnumEntry over any other enum returns null.
            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>))
            {
                return this.Create_EnumEntryRateOfChangeMethod(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>))
            {
                return this.Create_EnumEntryRateOfChangeMode(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>))
            {
                return this.Create_EnumEntrySeasonalAdjustmentMethod(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>))
            {
                return this.Create_EnumEntryHPFilterFactorType(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>))
            {
                return this.Create_EnumEntryCalculationMethod(options);
            }

            // The restriction type for HPFilterFactorType sits apart from the
            // EnumEntry<HPFilterFactorType> branch above and from the bare enum branch further
            // down. Each of the three is requested and resolved on its own.
            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.HPFilterFactorTypeRestriction))
            {
                return this.Create_HPFilterFactorTypeRestriction(options);
            }

            // Interface types match only when the declared type is exactly the interface, for
            // example a property typed IInternalChannelSettings. A concrete implementation
            // requested by its own type does not reach this branch.
            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings))
            {
                return this.Create_IInternalChannelSettings(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings))
            {
                return this.Create_IInternalSettings(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction))
            {
                return this.Create_IntegerRestriction(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListRestriction))
            {
                return this.Create_ListRestriction(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem))
            {
                return this.Create_ListRestrictionItem(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.NullRestriction))
            {
                return this.Create_NullRestriction(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeRestriction))
            {
                return this.Create_PointInTimeRestriction(options);
            }

            // The bare enum types are resolved separately from their EnumEntry wrappers, so a
            // value typed RateOfChangeMethod uses this branch and never the wrapper's.
            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod))
            {
                return this.Create_RateOfChangeMethod(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode))
            {
                return this.Create_RateOfChangeMode(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodRestriction))
            {
                return this.Create_RateOfChangeMethodRestriction(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeRestriction))
            {
                return this.Create_RateOfChangeModeRestriction(options);
            }

            // Each calculation-result type, including the list and channel variants, has its own
            // branch. A request for one variant never receives metadata built for another.
            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult))
            {
                return this.Create_ReadOnlyCalculationResult(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResultGroup))
            {
                return this.Create_ReadOnlyCalculationResultGroup(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult))
            {
                return this.Create_ReadOnlyChannelCalculationResult(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListCalculationResult))
            {
                return this.Create_ReadOnlyListCalculationResult(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult))
            {
                return this.Create_ReadOnlyListChannelCalculationResult(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod))
            {
                return this.Create_SeasonalAdjustmentMethod(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction))
            {
                return this.Create_SeasonalAdjustmentMethodRestriction(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType))
            {
                return this.Create_HPFilterFactorType(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod))
            {
                return this.Create_CalculationMethod(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodRestriction))
            {
                return this.Create_StatisticsCalculationMethodRestriction(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction))
            {
                return this.Create_VariableRestriction(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType))
            {
                return this.Create_VariableType(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties))
            {
                return this.Create_AnalysisChannelProperties(options);
            }

            // NestedItems<ListRestrictionItem> is the only closed NestedItems type listed.
            // NestedItems over any other item type returns null from this method.
            if (type == typeof(global::ZallaRen.AnalyticsProperties.NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>))
            {
                return this.Create_NestedItemsListRestrictionItem(options);
            }

            // Each ObservableNestedItems<EnumEntry<T>> mirrors one of the five EnumEntry branches
            // above. Adding a new enum to EnumEntry therefore needs a matching branch here, in the
            // ObservableItemCollection group, and for the enum itself.
            if (type == typeof(global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>))
            {
                return this.Create_ObservableNestedItemsEnumEntryRateOfChangeMethod(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>))
            {
                return this.Create_ObservableNestedItemsEnumEntryRateOfChangeMode(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>))
            {
                return this.Create_ObservableNestedItemsEnumEntrySeasonalAdjustmentMethod(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>>))
            {
                return this.Create_ObservableNestedItemsEnumEntryHPFilterFactorType(options);
            }

            if (type == typeof(global::ZallaRen.AnalyticsProperties.ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>>))
            {
                return this.Create_ObservableNestedItemsEnumEntryCalculationMethod(options);
            }

            // Only the string-to-object instantiation of ImmutableSearchTree is resolved. Other
            // key or value types fall through to null.
            if (type == typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<global::System.String, global::System.Object>))
            {
                return this.Create_ImmutableSearchTreeStringObject(options);
            }

            // ResourceReferencesDto comes from the PublishedAssets namespace, which has no using
            // directive in this file, so it is written fully qualified here, like the other
            // global:: names.
            if (type == typeof(global::ZallaRen.AnalyticsProperties.PublishedAssets.ResourceReferencesDto))
            {
                return this.Create_ResourceReferencesDto(options);
            }

            // ObservableItemCollection<EnumEntry<T>> is a different generic type from
            // ObservableNestedItems<EnumEntry<T>>, so both families need their own five branches.
            // These five mirror the five above.
            if (type == typeof(global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>))
            {
                return this.Create_ObservableItemCollectionEnumEntryRateOfChangeMethod(options);
            }

            if (type == typeof(global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>))
            {
                return this.Create_ObservableItemCollectionEnumEntryRateOfChangeMode(options);
            }

            if (type == typeof(global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>))
            {
                return this.Create_ObservableItemCollectionEnumEntrySeasonalAdjustmentMethod(options);
            }

            if (type == typeof(global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>>))
            {
                return this.Create_ObservableItemCollectionEnumEntryHPFilterFactorType(options);
            }

            if (type == typeof(global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>>))
            {
                return this.Create_ObservableItemCollectionEnumEntryCalculationMethod(options);
            }

            // The entity types from Common.Entities are matched one by one, like the DTOs. Exact
            // equality means derived entity classes are not covered.
            if (type == typeof(global::ZallaRen.Common.Entities.ListChannelMetadata))
            {
                return this.Create_ListChannelMetadata(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.ListKeyValue))
            {
                return this.Create_ListKeyValue(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.ListMetadata))
            {
                return this.Create_ListMetadata(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection))
            {
                return this.Create_MetaAttributeCollection(options);
            }

            // An array type is distinct from its element type. MetaAttributeCollection and
            // MetaAttributeCollection[] each need a branch, and a List<MetaAttributeCollection>
            // would match neither.
            if (type == typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection[]))
            {
                return this.Create_MetaAttributeCollectionArray(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.ObservationProperties))
            {
                return this.Create_ObservationProperties(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.ObservationValue))
            {
                return this.Create_ObservationValue(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.ObservationValueCollection))
            {
                return this.Create_ObservationValueCollection(options);
            }

            // Only PointInTime itself is listed. If it is a struct, a PointInTime? property would
            // need its own branch, as DateTime? has further down.
            if (type == typeof(global::ZallaRen.Common.Entities.PointInTime))
            {
                return this.Create_PointInTime(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.PointInTimeRelativeUnit))
            {
                return this.Create_PointInTimeRelativeUnit(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.Series))
            {
                return this.Create_Series(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.SeriesCalendar))
            {
                return this.Create_SeriesCalendar(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.SeriesCalendarFrequency))
            {
                return this.Create_SeriesCalendarFrequency(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.ValueLabels))
            {
                return this.Create_ValueLabels(options);
            }

            if (type == typeof(global::ZallaRen.Common.Entities.Weekdays))
            {
                return this.Create_Weekdays(options);
            }

            // Mri is resolved by exact type like every other entry.
            if (type == typeof(global::ZallaRen.Common.Mri))
            {
                return this.Create_Mri(options);
            }

            // Each dictionary is matched by its exact closed type. A Dictionary<string, T> with
            // any value type not listed here, or an IDictionary or IReadOnlyDictionary declared
            // instead of Dictionary, returns null.
            if (type == typeof(global::System.Collections.Generic.Dictionary<global::System.String, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>))
            {
                return this.Create_DictionaryStringIInternalChannelSettings(options);
            }

            if (type == typeof(global::System.Collections.Generic.Dictionary<global::System.String, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>))
            {
                return this.Create_DictionaryStringReadOnlyChannelCalculationResult(options);
            }

            if (type == typeof(global::System.Collections.Generic.Dictionary<global::System.String, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>))
            {
                return this.Create_DictionaryStringReadOnlyListChannelCalculationResult(options);
            }

            if (type == typeof(global::System.Collections.Generic.Dictionary<global::System.String, global::System.String>))
            {
                return this.Create_DictionaryStringString(options);
            }

            // HashSet<object> is the only set type listed. Its elements are typed object, so each
            // element is described by whatever metadata exists for object or for its runtime type.
            if (type == typeof(global::System.Collections.Generic.HashSet<global::System.Object>))
            {
                return this.Create_HashSetObject(options);
            }

            // The IEnumerable<T> branches serve members declared as the interface. A concrete
            // List<string> is resolved by its own branch further down, never by
            // IEnumerable<string>.
            if (type == typeof(global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>))
            {
                return this.Create_IEnumerableAnalysisChannelProperties(options);
            }

            if (type == typeof(global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.Object>>))
            {
                return this.Create_IEnumerableKeyValuePairStringObject(options);
            }

            if (type == typeof(global::System.Collections.Generic.IEnumerable<global::System.Object>))
            {
                return this.Create_IEnumerableObject(options);
            }

            if (type == typeof(global::System.Collections.Generic.IEnumerable<global::System.String>))
            {
                return this.Create_IEnumerableString(options);
            }

            // IReadOnlyDictionary<string, DocumentVariable> is distinct from any
            // Dictionary<string, DocumentVariable>, and only the interface form is listed.
            if (type == typeof(global::System.Collections.Generic.IReadOnlyDictionary<global::System.String, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>))
            {
                return this.Create_IReadOnlyDictionaryStringDocumentVariable(options);
            }

            // IReadOnlyList<T> branches match only members declared with that interface type.
            // IReadOnlyList<string> and List<string> are resolved independently.
            if (type == typeof(global::System.Collections.Generic.IReadOnlyList<global::ZallaRen.Common.Entities.ListChannelMetadata>))
            {
                return this.Create_IReadOnlyListListChannelMetadata(options);
            }

            if (type == typeof(global::System.Collections.Generic.IReadOnlyList<global::System.String>))
            {
                return this.Create_IReadOnlyListString(options);
            }

            // KeyValuePair<string, List<object>> and KeyValuePair<string, object> are unrelated
            // closed types and each has its own factory. A pair with a different value type
            // returns null.
            if (type == typeof(global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.Collections.Generic.List<global::System.Object>>))
            {
                return this.Create_KeyValuePairStringListObject(options);
            }

            if (type == typeof(global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.Object>))
            {
                return this.Create_KeyValuePairStringObject(options);
            }

            // List<object> and List<string> are the only List<T> instantiations resolved directly
            // here.
            if (type == typeof(global::System.Collections.Generic.List<global::System.Object>))
            {
                return this.Create_ListObject(options);
            }

            if (type == typeof(global::System.Collections.Generic.List<global::System.String>))
            {
                return this.Create_ListString(options);
            }

            // Collection<T> and ObservableCollection<T> from System.Collections.ObjectModel are
            // separate types. Collection<AssetPage> does not cover
            // ObservableCollection<AssetPage>, and only ObservableCollection<ListRestrictionItem>
            // is listed.
            if (type == typeof(global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage>))
            {
                return this.Create_CollectionAssetPage(options);
            }

            if (type == typeof(global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource>))
            {
                return this.Create_CollectionChartResource(options);
            }

            if (type == typeof(global::System.Collections.ObjectModel.Collection<global::System.String>))
            {
                return this.Create_CollectionString(options);
            }

            if (type == typeof(global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>))
            {
                return this.Create_ObservableCollectionListRestrictionItem(options);
            }

            // DateTime and Nullable<DateTime> are different Type objects, so a DateTime? member
            // resolves through its own branch below and not through this one. The same pairing
            // holds for DateTimeOffset.
            if (type == typeof(global::System.DateTime))
            {
                return this.Create_DateTime(options);
            }

            if (type == typeof(global::System.Nullable<global::System.DateTime>))
            {
                return this.Create_NullableDateTime(options);
            }

            if (type == typeof(global::System.DateTimeOffset))
            {
                return this.Create_DateTimeOffset(options);
            }

            if (type == typeof(global::System.Nullable<global::System.DateTimeOffset>))
            {
                return this.Create_NullableDateTimeOffset(options);
            }

            // Only non-nullable Guid is listed, so a Guid? member is not resolved by this method.
            if (type == typeof(global::System.Guid))
            {
                return this.Create_Guid(options);
            }

            // JsonDocument and JsonDocument[] are resolved separately. The array branch is needed
            // for members declared as an array of documents.
            if (type == typeof(global::System.Text.Json.JsonDocument))
            {
                return this.Create_JsonDocument(options);
            }

            if (type == typeof(global::System.Text.Json.JsonDocument[]))
            {
                return this.Create_JsonDocumentArray(options);
            }

            // Int32 here is written without global:: and binds through the using System directive.
            // Only Tuple<int, int> matches; tuples with other arity or element types return null.
            if (type == typeof(global::System.Tuple<Int32, Int32>))
            {
                return this.Create_TupleInt32Int32(options);
            }

            if (type == typeof(global::System.Int32))
            {
                return this.Create_Int32(options);
            }

            // Matches only a request for object itself, such as a member declared as object. That
            // does not make this resolver handle every type: System.Text.Json serializes an
            // object-typed value by its runtime type, which needs its own entry here or in another
            // resolver.
            if (type == typeof(global::System.Object))
            {
                return this.Create_Object(options);
            }

            // string and string[] come last, so every string lookup runs through all the earlier
            // comparisons before it matches.
            if (type == typeof(global::System.String))
            {
                return this.Create_String(options);
            }

            if (type == typeof(global::System.String[]))
            {
                return this.Create_StringArray(options);
            }

            // Null tells System.Text.Json that this resolver has no metadata for the type. When
            // resolvers are combined, the next one is asked; otherwise the serializer reports the
            // type as unsupported.
            return null;
        }
    }
}
