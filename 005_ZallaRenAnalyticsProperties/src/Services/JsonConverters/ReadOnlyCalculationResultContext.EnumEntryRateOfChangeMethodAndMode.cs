/*
 * Describes to System.Text.Json how to read and write EnumEntry objects for two rate-of-change
 * enums, RateOfChangeMethod and RateOfChangeMode, as part of a larger partial
 * JsonSerializerContext. The property-initializer method builds metadata for the five JSON
 * properties: Value, Description, HelpText, Enabled and ChannelId. The serialize handler writes
 * those same five properties directly, in the same order, without consulting that metadata. For
 * the mode variant, a lazily cached property fetches its type info through Options, and a factory
 * builds that metadata. The factory defers to a runtime custom converter when the options register
 * one.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

using RateOfChange = ZallaRen.AnalyticsProperties.Analyses.RateOfChange;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
	{
		/// <summary>
		/// Returns a fresh array on each call, so every options instance gets its own property
		/// metadata; the serializer calls it lazily through PropertyMetadataInitializer.
		/// </summary>
		private static JsonPropertyInfo[] EnumEntryRateOfChangeMethodPropInit(JsonSerializerOptions options)
		{
			// Five slots, one per JSON property; the index order here matches the order the
			// serialize handler writes them.
			JsonPropertyInfo[] properties = new JsonPropertyInfo[5];

			// Converter is null, so the enum's converter is resolved from the options, for example
			// a string enum converter if one is registered there.
			var info0 = new JsonPropertyInfoValues<RateOfChange.RateOfChangeMethod>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(EnumEntry<RateOfChange.RateOfChangeMethod>),
				Converter = null,
				Getter = static (obj) => ((EnumEntry<RateOfChange.RateOfChangeMethod>)obj).Value,
				Setter = static (obj, value) => ((EnumEntry<RateOfChange.RateOfChangeMethod>)obj).Value = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Value",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(EnumEntry<RateOfChange.RateOfChangeMethod>).GetProperty("Value", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(RateOfChange.RateOfChangeMethod), Array.Empty<Type>(), modifiers: null),
			};

			// CreatePropertyInfo binds the getter, setter and name above into a JsonPropertyInfo
			// tied to these options.
			properties[0] = JsonMetadataServices.CreatePropertyInfo<RateOfChange.RateOfChangeMethod>(options, info0);
			var info1 = new JsonPropertyInfoValues<string>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(EnumEntry<RateOfChange.RateOfChangeMethod>),
				Converter = null,
				Getter = static (obj) => ((EnumEntry<RateOfChange.RateOfChangeMethod>)obj).Description,
				Setter = static (obj, value) => ((EnumEntry<RateOfChange.RateOfChangeMethod>)obj).Description = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Description",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(EnumEntry<RateOfChange.RateOfChangeMethod>).GetProperty("Description", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
			};

			properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
			var info2 = new JsonPropertyInfoValues<string>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(EnumEntry<RateOfChange.RateOfChangeMethod>),
				Converter = null,
				Getter = static (obj) => ((EnumEntry<RateOfChange.RateOfChangeMethod>)obj).HelpText,
				Setter = static (obj, value) => ((EnumEntry<RateOfChange.RateOfChangeMethod>)obj).HelpText = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "HelpText",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(EnumEntry<RateOfChange.RateOfChangeMethod>).GetProperty("HelpText", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
			};

			// HelpText uses the same string pattern as Description.
			properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
			var info3 = new JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(EnumEntry<RateOfChange.RateOfChangeMethod>),
				Converter = null,
				Getter = static (obj) => ((EnumEntry<RateOfChange.RateOfChangeMethod>)obj).Enabled,
				Setter = static (obj, value) => ((EnumEntry<RateOfChange.RateOfChangeMethod>)obj).Enabled = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Enabled",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(EnumEntry<RateOfChange.RateOfChangeMethod>).GetProperty("Enabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), Array.Empty<Type>(), modifiers: null),
			};

			// Enabled is a bool, so it is always written as true or false, never null.
			properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);
			// ChannelId is declared on ChannelIdPropertiesBase, so both its accessors cast to that
			// base type rather than to EnumEntry.
			var info4 = new JsonPropertyInfoValues<string>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(ChannelIdPropertiesBase),
				Converter = null,
				Getter = static (obj) => ((ChannelIdPropertiesBase)obj).ChannelId,
				Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "ChannelId",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null),
			};

			// All five slots are filled before returning, so no null entries reach the serializer.
			properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
			return properties;
		}

		/// <summary>
		/// Fast-path writer that emits JSON straight to the Utf8JsonWriter instead of walking the
		/// property metadata; the two must be kept in step when properties change.
		/// </summary>
		private void EnumEntryRateOfChangeMethodSerializeHandler(Utf8JsonWriter writer, EnumEntry<RateOfChange.RateOfChangeMethod> value)
		{
			// Casting to object makes this a reference-null check that ignores any user-defined
			// equality operator; a null entry becomes the JSON literal null.
			if ((object)value == null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();

			writer.WritePropertyName(PropName_Value);
			// Value is routed through the RateOfChangeMethod type info so enum formatting follows
			// that contract instead of a raw number write.
			JsonSerializer.Serialize(writer, value.Value, RateOfChangeMethod);

			// Passing a null string to WriteString emits a JSON null for that property rather than
			// omitting it.
			writer.WriteString(PropName_Description, value.Description);
			writer.WriteString(PropName_HelpText, value.HelpText);
			writer.WriteBoolean(PropName_Enabled, value.Enabled);
			// The explicit cast reads the ChannelId declared on the base type, matching the
			// metadata entry built in slot 4.
			writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);
			writer.WriteEndObject();
		}

		/// <summary>
		/// Defines the source generated JSON serialization contract metadata for the given type.
		/// </summary>
		public JsonTypeInfo<EnumEntry<RateOfChange.RateOfChangeMode>> EnumEntryRateOfChangeMode
		{
			// The ??= caches the first lookup; concurrent first calls may each call GetTypeInfo,
			// and the last assignment wins.
			get => _EnumEntryRateOfChangeMode ??= (JsonTypeInfo<EnumEntry<RateOfChange.RateOfChangeMode>>)Options.GetTypeInfo(typeof(EnumEntry<RateOfChange.RateOfChangeMode>));
		}

		/// <summary>
		/// Builds the mode-variant contract; it has the same shape as the method variant, but its
		/// property initializer and serialize handler are separate.
		/// </summary>
		private JsonTypeInfo<EnumEntry<RateOfChange.RateOfChangeMode>> Create_EnumEntryRateOfChangeMode(JsonSerializerOptions options)
		{
			// If the options supply a custom converter for this type, that converter's type info
			// is used and the object metadata below is skipped.
			if (!TryGetTypeInfoForRuntimeCustomConverter<EnumEntry<RateOfChange.RateOfChangeMode>>(options, out JsonTypeInfo<EnumEntry<RateOfChange.RateOfChangeMode>> jsonTypeInfo))
			{
				// ObjectCreator uses the parameterless constructor, and properties are then filled
				// through setters. The discard parameter in PropertyMetadataInitializer means the
				// captured options are used instead.
				JsonObjectInfoValues<EnumEntry<RateOfChange.RateOfChangeMode>> objectInfo = new JsonObjectInfoValues<EnumEntry<RateOfChange.RateOfChangeMode>>
				{
					ObjectCreator = () => new EnumEntry<RateOfChange.RateOfChangeMode>(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => EnumEntryRateOfChangeModePropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = static () => typeof(EnumEntry<RateOfChange.RateOfChangeMode>).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, Array.Empty<Type>(), modifiers: null),
					SerializeHandler = EnumEntryRateOfChangeModeSerializeHandler
				};

				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
				// Null leaves number handling to whatever the options specify.
				jsonTypeInfo.NumberHandling = null;
			}

			// Set on both branches, so the returned info always reports this context as the
			// resolver it came from.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
	}
}
