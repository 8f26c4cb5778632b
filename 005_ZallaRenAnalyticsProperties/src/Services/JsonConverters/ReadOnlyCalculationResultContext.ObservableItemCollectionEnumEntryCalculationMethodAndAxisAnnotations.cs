/*
 * Supplies serializer metadata for lists of EnumEntry<HPFilterFactorType>,
 * EnumEntry<CalculationMethod>, AxisAnnotationProperties and GraphReferenceProperties. Each public
 * property resolves its JsonTypeInfo through Options on first read and keeps it in a backing
 * field. Each Create_ method either takes the metadata from a custom converter registered at
 * runtime in the options, or describes the type as an IList with a fast-path writer. Each list
 * handler writes the items as a JSON array and hands every element to that element type's own
 * handler. Only writing is wired up for these lists: none of them is given an object creator.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using Smoothing = ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using Statistics2 = ZallaRen.AnalyticsProperties.Analyses.Statistics2;
using TimeChart = ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	/// <summary>
	/// Serialization context for JSON serializations of <see cref="ReadOnlyCalculationResult" />.
	/// </summary>
	public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
	{
		/// <summary>
		/// Builds the metadata for a list of EnumEntry&lt;HPFilterFactorType&gt;. Every Create_
		/// method in this class runs the same three steps in order: use a runtime custom converter
		/// if the options have one, otherwise describe an IList with a fast-path writer, then stamp
		/// this context as the originating resolver.
		/// </summary>
		private JsonTypeInfo<ObservableItemCollection<EnumEntry<Smoothing.HPFilterFactorType>>> Create_ObservableItemCollectionEnumEntryHPFilterFactorType(JsonSerializerOptions options)
		{
			// When the options carry a custom converter for this exact collection type, the
			// metadata it yields is used as is, and the list description below is skipped
			// entirely.
			if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableItemCollection<EnumEntry<Smoothing.HPFilterFactorType>>>(options, out JsonTypeInfo<ObservableItemCollection<EnumEntry<Smoothing.HPFilterFactorType>>> jsonTypeInfo))
			{
				// ObjectCreator stays null, so this metadata gives the serializer no way to
				// construct the collection; only the write path is supplied, through
				// SerializeHandler.
				JsonCollectionInfoValues<ObservableItemCollection<EnumEntry<Smoothing.HPFilterFactorType>>> info = new()
				{
					ObjectCreator = null,
					SerializeHandler = ObservableItemCollectionEnumEntryHPFilterFactorTypeSerializeHandler
				};
				// The second type argument names the item type, EnumEntry<HPFilterFactorType>, so
				// the serializer treats the collection as an indexed list of those entries.
				jsonTypeInfo = JsonMetadataServices.CreateIListInfo<ObservableItemCollection<EnumEntry<Smoothing.HPFilterFactorType>>, EnumEntry<Smoothing.HPFilterFactorType>>(options, info);
				// Null sets no number handling for this type, so whatever the options specify
				// applies.
				jsonTypeInfo.NumberHandling = null;
			}
			// This runs on both branches, so even metadata that came from a runtime converter
			// reports this context as the resolver that produced it.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
		/// <summary>
		/// Writes JSON null for a null collection and a JSON array otherwise; an empty collection
		/// gives [], and one holding three entries gives three array elements, written in index
		/// order.
		/// </summary>
		private void ObservableItemCollectionEnumEntryHPFilterFactorTypeSerializeHandler(Utf8JsonWriter writer, ObservableItemCollection<EnumEntry<Smoothing.HPFilterFactorType>> value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			writer.WriteStartArray();
			// Count is read again before every pass, so the loop covers exactly the items present
			// at each step of the write.
			for (int i = 0; i < value.Count; i++)
			{
				EnumEntryHPFilterFactorTypeSerializeHandler(writer, value[i]);
			}
			writer.WriteEndArray();
		}
		
		/// <summary>
		/// Resolved on first read: Options is asked for the type info and the result is stored in
		/// the backing field, and later reads return the stored instance. The explicit cast throws
		/// InvalidCastException if Options returns info for a different type.
		/// </summary>
		public JsonTypeInfo<ObservableItemCollection<EnumEntry<Statistics2.CalculationMethod>>> ObservableItemCollectionEnumEntryCalculationMethod
		{
			get => _ObservableItemCollectionEnumEntryCalculationMethod ?? (_ObservableItemCollectionEnumEntryCalculationMethod = (JsonTypeInfo<ObservableItemCollection<EnumEntry<Statistics2.CalculationMethod>>>)Options.GetTypeInfo(typeof(ObservableItemCollection<EnumEntry<Statistics2.CalculationMethod>>)));
		}
		/// <summary>
		/// Same steps as the HPFilterFactorType builder, for items of type
		/// EnumEntry&lt;CalculationMethod&gt;, with the list writer below as the fast path.
		/// </summary>
		private JsonTypeInfo<ObservableItemCollection<EnumEntry<Statistics2.CalculationMethod>>> Create_ObservableItemCollectionEnumEntryCalculationMethod(JsonSerializerOptions options)
		{
			if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableItemCollection<EnumEntry<Statistics2.CalculationMethod>>>(options, out JsonTypeInfo<ObservableItemCollection<EnumEntry<Statistics2.CalculationMethod>>> jsonTypeInfo))
			{
				JsonCollectionInfoValues<ObservableItemCollection<EnumEntry<Statistics2.CalculationMethod>>> info = new()
				{
					ObjectCreator = null,
					SerializeHandler = ObservableItemCollectionEnumEntryCalculationMethodSerializeHandler
				};
				jsonTypeInfo = JsonMetadataServices.CreateIListInfo<ObservableItemCollection<EnumEntry<Statistics2.CalculationMethod>>, EnumEntry<Statistics2.CalculationMethod>>(options, info);
				jsonTypeInfo.NumberHandling = null;
			}
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
		/// <summary>
		/// Null gives JSON null; otherwise every item, in index order, goes through
		/// EnumEntryCalculationMethodSerializeHandler inside a single array.
		/// </summary>
		private void ObservableItemCollectionEnumEntryCalculationMethodSerializeHandler(Utf8JsonWriter writer, ObservableItemCollection<EnumEntry<Statistics2.CalculationMethod>> value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			writer.WriteStartArray();
			for (int i = 0; i < value.Count; i++)
			{
				EnumEntryCalculationMethodSerializeHandler(writer, value[i]);
			}
			writer.WriteEndArray();
		}
		
		/// <summary>
		/// While the backing field is still null, every read calls Options.GetTypeInfo again; two
		/// threads reading at once may each resolve an instance, and the later assignment is the
		/// one kept.
		/// </summary>
		public JsonTypeInfo<ObservableItemCollection<TimeChart.AxisAnnotationProperties>> ObservableItemCollectionAxisAnnotationProperties
		{
			get => _ObservableItemCollectionAxisAnnotationProperties ?? (_ObservableItemCollectionAxisAnnotationProperties = (JsonTypeInfo<ObservableItemCollection<TimeChart.AxisAnnotationProperties>>)Options.GetTypeInfo(typeof(ObservableItemCollection<TimeChart.AxisAnnotationProperties>)));
		}
		/// <summary>
		/// Builds list metadata whose items are AxisAnnotationProperties objects rather than enum
		/// entries; otherwise the steps match the other list builders.
		/// </summary>
		private JsonTypeInfo<ObservableItemCollection<TimeChart.AxisAnnotationProperties>> Create_ObservableItemCollectionAxisAnnotationProperties(JsonSerializerOptions options)
		{
			if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableItemCollection<TimeChart.AxisAnnotationProperties>>(options, out JsonTypeInfo<ObservableItemCollection<TimeChart.AxisAnnotationProperties>> jsonTypeInfo))
			{
				JsonCollectionInfoValues<ObservableItemCollection<TimeChart.AxisAnnotationProperties>> info = new()
				{
					ObjectCreator = null,
					SerializeHandler = ObservableItemCollectionAxisAnnotationPropertiesSerializeHandler
				};
				jsonTypeInfo = JsonMetadataServices.CreateIListInfo<ObservableItemCollection<TimeChart.AxisAnnotationProperties>, TimeChart.AxisAnnotationProperties>(options, info);
				jsonTypeInfo.NumberHandling = null;
			}
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
		/// <summary>
		/// Each element, a null one included, is passed unchanged to
		/// AxisAnnotationPropertiesSerializeHandler, which alone decides how that element is
		/// written.
		/// </summary>
		private void ObservableItemCollectionAxisAnnotationPropertiesSerializeHandler(Utf8JsonWriter writer, ObservableItemCollection<TimeChart.AxisAnnotationProperties> value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			writer.WriteStartArray();
			for (int i = 0; i < value.Count; i++)
			{
				AxisAnnotationPropertiesSerializeHandler(writer, value[i]);
			}
			writer.WriteEndArray();
		}
		
		/// <summary>
		/// Cached the same way as the other list properties, keyed on
		/// ObservableItemCollection&lt;GraphReferenceProperties&gt;.
		/// </summary>
		public JsonTypeInfo<ObservableItemCollection<TimeChart.GraphReferenceProperties>> ObservableItemCollectionGraphReferenceProperties
		{
			get => _ObservableItemCollectionGraphReferenceProperties ?? (_ObservableItemCollectionGraphReferenceProperties = (JsonTypeInfo<ObservableItemCollection<TimeChart.GraphReferenceProperties>>)Options.GetTypeInfo(typeof(ObservableItemCollection<TimeChart.GraphReferenceProperties>)));
		}
		private JsonTypeInfo<ObservableItemCollection<TimeChart.GraphReferenceProperties>> Create_ObservableItemCollectionGraphReferenceProperties(JsonSerializerOptions options)
		{
			if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableItemCollection<TimeChart.GraphReferenceProperties>>(options, out JsonTypeInfo<ObservableItemCollection<TimeChart.GraphReferenceProperties>> jsonTypeInfo))
			{
				JsonCollectionInfoValues<ObservableItemCollection<TimeChart.GraphReferenceProperties>> info = new()
				{
					ObjectCreator = null,
					SerializeHandler = ObservableItemCollectionGraphReferencePropertiesSerializeHandler
				};
				// Items are GraphReferenceProperties; the writer registered in the values above is
				// ObservableItemCollectionGraphReferencePropertiesSerializeHandler.
				jsonTypeInfo = JsonMetadataServices.CreateIListInfo<ObservableItemCollection<TimeChart.GraphReferenceProperties>, TimeChart.GraphReferenceProperties>(options, info);
				jsonTypeInfo.NumberHandling = null;
			}
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
	}
}
