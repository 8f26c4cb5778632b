/*
 * Supplies System.Text.Json metadata for observable collections of enum entries, covering the
 * rate-of-change method, rate-of-change mode and seasonal-adjustment method enums. Each Create_
 * method either takes the type info from a custom converter registered in the options or builds
 * list metadata around a handler that writes the collection directly. Each handler writes a JSON
 * array and passes every element to the matching per-entry handler. The public properties fetch
 * type info through the context's options on first use and keep it in a backing field.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Translations;
using System.Collections.Generic;

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
	/// <summary>
	/// Builds list metadata for rate-of-change method entries. When a runtime custom converter for
	/// this type is present in the options, that type info is used and the handler below is not
	/// wired in.
	/// </summary>
	private JsonTypeInfo<ObservableItemCollection<EnumEntry<RateOfChangeMethod>>> Create_ObservableItemCollectionEnumEntryRateOfChangeMethod(JsonSerializerOptions options)
	{
		if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableItemCollection<EnumEntry<RateOfChangeMethod>>>(options, out JsonTypeInfo<ObservableItemCollection<EnumEntry<RateOfChangeMethod>>> typeInfo))
		{
			// ObjectCreator is null, so this metadata gives no way to construct the collection
			// when reading. Only the serialize handler is provided.
			JsonCollectionInfoValues<ObservableItemCollection<EnumEntry<RateOfChangeMethod>>> objectInfo = new JsonCollectionInfoValues<ObservableItemCollection<EnumEntry<RateOfChangeMethod>>>
			{
				ObjectCreator = null,
				SerializeHandler = ObservableItemCollectionEnumEntryRateOfChangeMethodSerializeHandler
			};
			typeInfo = JsonMetadataServices.CreateIListInfo<ObservableItemCollection<EnumEntry<RateOfChangeMethod>>, EnumEntry<RateOfChangeMethod>>(options, objectInfo);
			// A null value applies no type-level number handling override, so the setting from the
			// options governs instead.
			typeInfo.NumberHandling = null;
		}
		// Set on both branches, so converter-backed and built type info alike record this context
		// as their resolver.
		typeInfo.OriginatingResolver = this;
		return typeInfo;
	}

	/// <summary>
	/// Writes the collection as a JSON array, keeping index order. For a collection of two entries,
	/// it writes the start of the array, entry 0, entry 1 and then the end; the writer places the
	/// comma between them.
	/// </summary>
	private void ObservableItemCollectionEnumEntryRateOfChangeMethodSerializeHandler(Utf8JsonWriter writer, ObservableItemCollection<EnumEntry<RateOfChangeMethod>>? value)
	{
		// A null collection becomes JSON null rather than an empty array. An empty, non-null
		// collection still writes [].
		if (value == null)
		{
			writer.WriteNullValue();
			return;
		}
		writer.WriteStartArray();
		// Indexed access over Count is used instead of an enumerator. Each element's output,
		// including any null element, is decided by the per-entry handler.
		for (int i = 0; i < value.Count; i++)
		{
			EnumEntryRateOfChangeMethodSerializeHandler(writer, value[i]);
		}
		writer.WriteEndArray();
	}

	/// <summary>
	/// Same pattern as the method variant, for rate-of-change mode entries, with its own handler
	/// below.
	/// </summary>
	private JsonTypeInfo<ObservableItemCollection<EnumEntry<RateOfChangeMode>>> Create_ObservableItemCollectionEnumEntryRateOfChangeMode(JsonSerializerOptions options)
	{
		if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableItemCollection<EnumEntry<RateOfChangeMode>>>(options, out JsonTypeInfo<ObservableItemCollection<EnumEntry<RateOfChangeMode>>> typeInfo))
		{
			JsonCollectionInfoValues<ObservableItemCollection<EnumEntry<RateOfChangeMode>>> objectInfo = new JsonCollectionInfoValues<ObservableItemCollection<EnumEntry<RateOfChangeMode>>>
			{
				ObjectCreator = null,
				SerializeHandler = ObservableItemCollectionEnumEntryRateOfChangeModeSerializeHandler
			};
			typeInfo = JsonMetadataServices.CreateIListInfo<ObservableItemCollection<EnumEntry<RateOfChangeMode>>, EnumEntry<RateOfChangeMode>>(options, objectInfo);
			typeInfo.NumberHandling = null;
		}
		typeInfo.OriginatingResolver = this;
		return typeInfo;
	}

	/// <summary>
	/// Null and empty cases behave exactly as in the method handler above, and elements go to the
	/// mode entry handler.
	/// </summary>
	private void ObservableItemCollectionEnumEntryRateOfChangeModeSerializeHandler(Utf8JsonWriter writer, ObservableItemCollection<EnumEntry<RateOfChangeMode>>? value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
			return;
		}
		writer.WriteStartArray();
		for (int i = 0; i < value.Count; i++)
		{
			EnumEntryRateOfChangeModeSerializeHandler(writer, value[i]);
		}
		writer.WriteEndArray();
	}

	/// <summary>
	/// Lazily caches the type info. The first read asks the options and casts the result to the
	/// exact generic type, and later reads return the cached field.
	/// </summary>
	public JsonTypeInfo<ObservableItemCollection<EnumEntry<RateOfChangeMode>>> ObservableItemCollectionEnumEntryRateOfChangeMode => this._ObservableItemCollectionEnumEntryRateOfChangeMode ?? (this._ObservableItemCollectionEnumEntryRateOfChangeMode = (JsonTypeInfo<ObservableItemCollection<EnumEntry<RateOfChangeMode>>>)base.Options.GetTypeInfo(typeof(ObservableItemCollection<EnumEntry<RateOfChangeMode>>)));

	/// <summary>
	/// Same pattern for seasonal-adjustment method entries.
	/// </summary>
	private JsonTypeInfo<ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>> Create_ObservableItemCollectionEnumEntrySeasonalAdjustmentMethod(JsonSerializerOptions options)
	{
		if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>>(options, out JsonTypeInfo<ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>> typeInfo))
		{
			JsonCollectionInfoValues<ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>> objectInfo = new JsonCollectionInfoValues<ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>>
			{
				ObjectCreator = null,
				SerializeHandler = ObservableItemCollectionEnumEntrySeasonalAdjustmentMethodSerializeHandler
			};
			typeInfo = JsonMetadataServices.CreateIListInfo<ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>, EnumEntry<SeasonalAdjustmentMethod>>(options, objectInfo);
			typeInfo.NumberHandling = null;
		}
		typeInfo.OriginatingResolver = this;
		return typeInfo;
	}

	/// <summary>
	/// Writes null for a null collection; otherwise it writes an array with each entry passed in
	/// order to the seasonal-adjustment entry handler.
	/// </summary>
	private void ObservableItemCollectionEnumEntrySeasonalAdjustmentMethodSerializeHandler(Utf8JsonWriter writer, ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>? value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
			return;
		}
		writer.WriteStartArray();
		for (int i = 0; i < value.Count; i++)
		{
			EnumEntrySeasonalAdjustmentMethodSerializeHandler(writer, value[i]);
		}
		writer.WriteEndArray();
	}

	/// <summary>
	/// Caches the seasonal-adjustment collection type info in the same way as the mode property.
	/// </summary>
	public JsonTypeInfo<ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>> ObservableItemCollectionEnumEntrySeasonalAdjustmentMethod => this._ObservableItemCollectionEnumEntrySeasonalAdjustmentMethod ?? (this._ObservableItemCollectionEnumEntrySeasonalAdjustmentMethod = (JsonTypeInfo<ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>>)base.Options.GetTypeInfo(typeof(ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>)));

	/// <summary>
	/// Resolves HP filter factor type collections through the same cached lookup on the options.
	/// </summary>
	public JsonTypeInfo<ObservableItemCollection<EnumEntry<HPFilterFactorType>>> ObservableItemCollectionEnumEntryHPFilterFactorType => this._ObservableItemCollectionEnumEntryHPFilterFactorType ?? (this._ObservableItemCollectionEnumEntryHPFilterFactorType = (JsonTypeInfo<ObservableItemCollection<EnumEntry<HPFilterFactorType>>>)base.Options.GetTypeInfo(typeof(ObservableItemCollection<EnumEntry<HPFilterFactorType>>)));
}
