/*
 * Maps a metadata attribute collection to and from JSON as an array of records, each holding a
 * name, a typed value and an "attr-type" discriminator. On write, each raw name/value pair is
 * turned into the generic record that matches the runtime type of its value. The serializer then
 * emits that record's Name and Value, using the discriminator registered for its closed generic
 * type. On read, the array is deserialized back into those records, and each record's ObjectValue
 * is added to a fresh collection, which is returned read-only. A separate type info resolver
 * attaches discriminator-based polymorphism to two settings/variable base types when their
 * contracts are built.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	/// <summary>
	/// The discriminator string is the only link between a written value and the closed generic
	/// type chosen on read, so renaming one breaks reading of stored JSON. FailSerialization makes
	/// writing an instance of any subtype not listed here throw instead of writing it as the base
	/// type.
	/// </summary>
	[JsonPolymorphic(TypeDiscriminatorPropertyName = "attr-type", UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FailSerialization, IgnoreUnrecognizedTypeDiscriminators = true)]
	[JsonDerivedType(typeof(SerializableMetaAttributeValue<bool>), "bool")]
	[JsonDerivedType(typeof(SerializableMetaAttributeValue<int>), "int")]
	[JsonDerivedType(typeof(SerializableMetaAttributeValue<double>), "double")]
	[JsonDerivedType(typeof(SerializableMetaAttributeValue<System.DateTime>), "datetime")]
	[JsonDerivedType(typeof(SerializableMetaAttributeValue<string>), "string")]
	[JsonDerivedType(typeof(SerializableMetaAttributeValue<SeriesCalendarFrequency>), "frequency")]
	[JsonDerivedType(typeof(SerializableMetaAttributeValue<Weekdays>), "weekdays")]
	[JsonDerivedType(typeof(SerializableMetaAttributeValue<StringWithTranslation>), "translation")]
	[JsonDerivedType(typeof(SerializableMetaAttributeValue<TitleWithMetadata>), "title")]
	

	[JsonDerivedType(typeof(SerializableMetaAttributeListValue<bool>), "boollist")]
	[JsonDerivedType(typeof(SerializableMetaAttributeListValue<int>), "intlist")]
	[JsonDerivedType(typeof(SerializableMetaAttributeListValue<double>), "doublelist")]
	[JsonDerivedType(typeof(SerializableMetaAttributeListValue<System.DateTime>), "datetimelist")]
	[JsonDerivedType(typeof(SerializableMetaAttributeListValue<string>), "stringlist")]
	[JsonDerivedType(typeof(SerializableMetaAttributeListValue<StringWithTranslation>), "translationlist")]

	public abstract record SerializableMetaAttributeValue(string Name)
	{
		// Returns the payload as a plain object so Read can add it without knowing T; JsonIgnore
		// keeps it out of the JSON, where only Name and Value appear.
		[JsonIgnore]
		internal abstract object ObjectValue { get; }

		// Selects the record type from the value's runtime type. The flag gates list values and
		// TitleWithMetadata: when it is false, those fall through to the default case and throw.
		// Weekdays and SeriesCalendarFrequency are accepted either way, but have no list form.
		public static SerializableMetaAttributeValue ToSerializable(string name, object value, bool allowListAndTitleWithMetadata)
		{
			// A null value matches no type pattern here, so it reaches the default case and
			// throws.
			switch (value)
			{
				case bool b: return new SerializableMetaAttributeValue<bool>(name, Value: b);
				case int i:  return new SerializableMetaAttributeValue<int>(name, Value: i);
				case double d: return new SerializableMetaAttributeValue<double>(name, Value: d);
				case System.DateTime dt: return new SerializableMetaAttributeValue<System.DateTime>(name, Value: dt);
				case string s: return new SerializableMetaAttributeValue<string>(name, Value: s);
				case StringWithTranslation t: return new SerializableMetaAttributeValue<StringWithTranslation>(name, Value: t);
				case SeriesCalendarFrequency sfeq: return new SerializableMetaAttributeValue<SeriesCalendarFrequency>(name, Value: sfeq);
				// The list patterns inspect only the first element to pick T. For example, a
				// List<object> holding 1 and 2 fails the bool pattern and matches the int one,
				// giving an "intlist" record with a List<int> of 1 and 2. An empty list matches no
				// pattern and throws. A mixed list such as 1 then 2.5 picks int, and Cast then
				// throws InvalidCastException when it reaches the boxed double.
				case List<object> list when allowListAndTitleWithMetadata && list is [ bool, ..]: return ToListValue<bool>(name, list);
				case List<object> list when allowListAndTitleWithMetadata && list is [ int, .. ]: return ToListValue<int>(name, list);
				case List<object> list when allowListAndTitleWithMetadata && list is [ double, .. ]: return ToListValue<double>(name, list);
				case List<object> list when allowListAndTitleWithMetadata && list is [ System.DateTime, .. ]: return ToListValue<System.DateTime>(name, list);
				case List<object> list when allowListAndTitleWithMetadata && list is [ string, .. ]: return ToListValue<string>(name, list);
				case List<object> list when allowListAndTitleWithMetadata && list is [ StringWithTranslation, .. ]: return ToListValue<StringWithTranslation>(name, list);
				// TitleWithMetadata is only accepted when the flag allows it; otherwise the
				// default case throws.
				case TitleWithMetadata t when allowListAndTitleWithMetadata: return new SerializableMetaAttributeValue<TitleWithMetadata>(name, Value: t);
				case Weekdays w: return new SerializableMetaAttributeValue<Weekdays>(name, Value: w);

				// Also reached by lists typed other than List<object> and by unlisted element
				// types, such as a list of Weekdays.
				default: throw new System.ArgumentOutOfRangeException(nameof(value), value, $"Unsupported type for attribute {name}");
			}
		}

		// Cast unboxes each element to T and ToList forces it at once, so a wrong element type
		// throws here rather than later during serialization.
		private static SerializableMetaAttributeListValue<T> ToListValue<T>(string name, List<object> list)
			=> new SerializableMetaAttributeListValue<T>(name, Value: list.Cast<T>().ToList());
	}




	/***************************************
	   SerializableMetaAttributeValue<T>
	 **************************************/
	public record SerializableMetaAttributeValue<T>(string Name, T Value) : SerializableMetaAttributeValue(Name)
	{
		/// <summary>
		/// For value types, returning Value as object boxes it, which is the form Read hands to the
		/// collection.
		/// </summary>
		[JsonIgnore]
		internal override object ObjectValue => Value;
	}



	/***************************************
	   SerializableMetaAttributeListValue<T>
	 **************************************/
	public record SerializableMetaAttributeListValue<T>(string Name, List<T> Value) : SerializableMetaAttributeValue(Name)
	{
		/// <summary>
		/// Rebuilds a new List&lt;object&gt;, so a value read back is again a List&lt;object&gt;.
		/// Passing it to ToSerializable then matches the same list case, letting a value
		/// round-trip.
		/// </summary>
		[JsonIgnore]
		internal override object ObjectValue => Value.Cast<object>().ToList();
	}



	/***************************************
	   Meta Attribute Collection Serializer
	 **************************************/
	public sealed class MetadataJsonConverter : JsonConverter<MetaAttributeCollection>
	{
		/// <summary>
		/// Expects the reader to be positioned on a JSON array of discriminated attribute records.
		/// The null-forgiving operator assumes the payload is not JSON null.
		/// </summary>
		public override MetaAttributeCollection Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
		{
			// Attributes are collected in a mutable collection first and frozen only after every
			// record has been added.
			var attrs = new MetaAttributeCollection();
			// Deserializing through the abstract base makes the serializer use the "attr-type"
			// discriminator to choose each element's concrete generic record type.
			foreach (var a in JsonSerializer.Deserialize<List<SerializableMetaAttributeValue>>(ref reader, options)!)
			{
				// Attributes are added in array order with their unwrapped values, so a string
				// comes back as a string and an "intlist" comes back as a List<object> of boxed
				// ints.
				attrs.Add(a.Name, a.ObjectValue);
			}
			// The caller receives whatever MakeReadOnly returns, not the mutable instance built
			// above.
			return attrs.MakeReadOnly();
		}

		/// <summary>
		/// Passes true so lists and TitleWithMetadata can be written. Any unsupported value throws
		/// from ToSerializable partway through, after earlier elements may already have been
		/// written.
		/// </summary>
		public override void Write(Utf8JsonWriter writer, MetaAttributeCollection value, JsonSerializerOptions options)
		{
			// Select is lazy, so each pair is converted only as the serializer enumerates it.
			// Item1 is the attribute name and Item2 its raw value.
			var serializable = value.EnumerateRaw().Select(t => SerializableMetaAttributeValue.ToSerializable(t.Item1, t.Item2, true));
			// The element type of the sequence is the abstract base record, which is what makes
			// the serializer emit the "attr-type" discriminator for each element.
			JsonSerializer.Serialize(writer, serializable, options);
		}
	}

	/// <summary>
	/// Adds polymorphism to contracts built by the default reflection resolver, for two base types
	/// that carry no discriminator attributes in this code.
	/// </summary>
	public sealed class PolymorphicTypeResolver : System.Text.Json.Serialization.Metadata.DefaultJsonTypeInfoResolver
	{
		/// <summary>
		/// Changes jsonTypeInfo in place. A type matching neither check is left unchanged. Each
		/// discriminator must stay unique within its own list, since it alone selects the subtype
		/// on read.
		/// </summary>
		public static void AddPolymorphicTypeInfo(System.Text.Json.Serialization.Metadata.JsonTypeInfo jsonTypeInfo)
		{
			// Registers the four presentation/formatting subtypes under "$iinternalsettings-type".
			// Unknown subtypes fail on write, as in the attribute records above.
			if (jsonTypeInfo.Type == typeof(Analyses.IInternalSettings))
			   jsonTypeInfo.PolymorphismOptions = new()
			   {
				   TypeDiscriminatorPropertyName = "$iinternalsettings-type",
				   IgnoreUnrecognizedTypeDiscriminators = true,
				   UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FailSerialization,
				   DerivedTypes =
				   {
					   new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.PieChart.PieChartPresentationSettings), "piechart"),
					   new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.TimeChart.ChartPresentationSettings), "timechart"),
					   new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.BarChart.BarChartPresentationSettings), "barchart"),
					   new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction), "seriestable"),
				   },
			   };

			// Registers each listed variable subtype under the "$documentvariable-type" property.
			// A subtype missing from this list cannot be written through the base type.
			if (jsonTypeInfo.Type == typeof(Analyses.DocumentVariable))
				jsonTypeInfo.PolymorphismOptions = new()
				{
					TypeDiscriminatorPropertyName = "$documentvariable-type",
					IgnoreUnrecognizedTypeDiscriminators = true,
					UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FailSerialization,
					DerivedTypes =
					{
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.ListVariable), "List"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.ListItemVariable), "ListItem"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.IntegerVariable), "Integer"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.DecimalVariable), "Decimal"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.TextVariable), "Text"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.BooleanVariable), "Boolean"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.LineStyleVariable), "LineStyle"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.LineWidthVariable), "LineWidth"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.MarkerStyleVariable), "MarkerStyle"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.MarkerSizeVariable), "MarkerSize"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.ContentAlignmentVariable), "ContentAlignment"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.AxisMinimumDetailVariable), "AxisMinimumDetail"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.AxisTickModeVariable), "AxisTickMode"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.AxisManualStepUnitVariable), "AxisManualStepUnit"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.ScaleModeVariable), "ScaleMode"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.DockVariable), "Dock"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.SyncScaleModeVariable), "SyncScaleMode"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.AxisTitleLocationVariable), "AxisTitleLocation"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.ArrowStyleVariable), "ArrowStyle"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.LegendLayoutModeVariable), "LegendLayoutMode"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.LegendLocationVariable), "LegendLocation"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.LineEndStyleVariable), "LineEndStyle"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.BalloonStyleVariable), "BalloonStyle"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.AnchorStyleVariable), "AnchorStyle"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.BorderSidesVariable), "BorderSides"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.OrientationVariable), "Orientation"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.AxisLocationVariable), "AxisLocation"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.ChartTextModeVariable), "ChartTextMode"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Variables.ChartTitleModeVariable), "ChartTitleMode"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.DateTimeVariable), "DateTime"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.DateTimeOffsetVariable), "DateTimeOffset"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.LagVariable), "Lag"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.RateOfChangeMethodVariable), "RateOfChangeMethod"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.RateOfChangeModeVariable), "RateOfChangeMode"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.HPFilterFactorTypeVariable), "HPFilterFactorType"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.PointInTimeVariable), "PointInTime"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.FrequencyVariable), "Frequency"),

						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Variables.ColorVariable), "piechart"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Variables.FontVariable), "font"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Variables.GradientVariable), "gradient"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Variables.MarginVariable), "margin"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Variables.PatternVariable), "pattern"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Variables.SizeAlignmentVariable), "sizealignment"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Variables.SizeVariable), "size"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Variables.TextAlignmentVariable), "textalignment"),

						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.StatisticsCalculationMethodVariable), "StatisticsCalculationMethod"),
						new System.Text.Json.Serialization.Metadata.JsonDerivedType(typeof(Analyses.SeasonalAdjustmentMethodVariable), "SeasonalAdjustmentMethod"),
					},
				};
		}

		/// <summary>
		/// Every contract the serializer requests from this resolver passes through here, so the
		/// patch applies wherever these options are used.
		/// </summary>
		public override System.Text.Json.Serialization.Metadata.JsonTypeInfo GetTypeInfo(System.Type type, JsonSerializerOptions options)
		{
			// The base contract must exist before PolymorphismOptions can be attached, which is
			// why the patch runs after this call.
			var json = base.GetTypeInfo(type, options);
			AddPolymorphicTypeInfo(json);
			return json;
		}
	}

}
