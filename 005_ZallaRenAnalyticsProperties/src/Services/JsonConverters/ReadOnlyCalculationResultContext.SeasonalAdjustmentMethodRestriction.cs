/*
 * Supplies System.Text.Json metadata and direct writers for a scale-mode variable, the
 * SeasonalAdjustmentMethod enum and its restriction type, as part of a partial
 * JsonSerializerContext. The public type-info properties fetch their metadata from Options on
 * first access and cache it in a backing field. The Create_ methods build that metadata, but first
 * defer to any custom converter registered at runtime for the type. The restriction's metadata
 * lists four properties, of which only Entries and Enabled are read or written. Its serialize
 * handler writes those same two members straight to the Utf8JsonWriter.
 */
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable IDE0055 // Fix formatting
#pragma warning disable SYSLIB1210 // disable experimental warning

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
	{
		/// <summary>
		/// Writes a scale-mode variable as one JSON object with its members in a fixed order:
		/// TypeName, InstanceType, ScaleModes, Value, Name, Description, DescriptionOrName,
		/// Restriction, SupportsRestrictions, Error, BaseName, ChannelId. Each cast picks the base
		/// type (DocumentVariable, PrimitiveVariable of ChartScaleMode, or ChannelIdPropertiesBase)
		/// through which that member is read.
		/// </summary>
		private void ScaleModeVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.ScaleModeVariable value)
		{
			// A null variable becomes the JSON literal null instead of an object, and nothing else
			// is written for it.
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			writer.WriteString(PropName_TypeName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).TypeName);
			writer.WritePropertyName(PropName_InstanceType);
			// InstanceType goes through JsonSerializer with the VariableType metadata, so whatever
			// converter that metadata carries decides its JSON form.
			global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).InstanceType, VariableType);
			writer.WritePropertyName(PropName_ScaleModes);
			// ScaleModes is handed to this context's collection writer, which appends the whole
			// array at the current position after the property name.
			IEnumerableValueDescriptionChartScaleModeSerializeHandler(writer, value.ScaleModes);
			writer.WritePropertyName(PropName_Value);
			// The cast reaches Value as declared on PrimitiveVariable of ChartScaleMode, and the
			// ChartScaleMode metadata decides how the enum value is written.
			global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.ChartScaleMode>)value).Value, ChartScaleMode);
			writer.WriteString(PropName_Name, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Name);
			writer.WriteString(PropName_Description, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Description);
			writer.WriteString(PropName_DescriptionOrName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).DescriptionOrName);
			writer.WritePropertyName(PropName_Restriction);
			// Restriction is written with the VariableRestriction metadata, the same way
			// InstanceType is written with its own metadata.
			global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Restriction, VariableRestriction);
			writer.WriteBoolean(PropName_SupportsRestrictions, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).SupportsRestrictions);
			writer.WriteString(PropName_Error, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).Error);
			writer.WriteString(PropName_BaseName, ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)value).BaseName);
			writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);
			// Closes the object opened at the top; if any write above throws, the writer is left
			// with the object still open.
			writer.WriteEndObject();
		}
		/// <summary>
		/// Read lazily: the first get asks Options for the SeasonalAdjustmentMethod metadata and
		/// stores it in the backing field, and later gets return the stored value.
		/// </summary>
		public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod> SeasonalAdjustmentMethod => _SeasonalAdjustmentMethod ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod));

		private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod> Create_SeasonalAdjustmentMethod(global::System.Text.Json.JsonSerializerOptions options)
		{
			// A converter for this enum registered on the options at runtime takes precedence, and
			// the enum converter below is used only when there is none.
			if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod> jsonTypeInfo))
			{
				// The enum is treated as a plain value and handled by the library's enum
				// converter, obtained for these options.
				jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>(options, (global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>(options));
			}
			// Both branches mark the metadata as coming from this context before returning it.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}

		public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction> SeasonalAdjustmentMethodRestriction
		{
			get
			{
				// Same lazy pattern as the enum property: computed through Options.GetTypeInfo on
				// first use, cached in the backing field afterwards.
				return _SeasonalAdjustmentMethodRestriction ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction));
			}
		}
		private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction> Create_SeasonalAdjustmentMethodRestriction(global::System.Text.Json.JsonSerializerOptions options)
		{
			if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction> jsonTypeInfo))
			{
				// Reading creates instances through the public parameterless constructor, with no
				// constructor-parameter binding. Property metadata is built only when the
				// initializer is first invoked. SerializeHandler gives the library a direct writer
				// it can use in place of walking the property metadata.
				global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction> objectInfo = new()
				{
					ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => SeasonalAdjustmentMethodRestrictionPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
					SerializeHandler = SeasonalAdjustmentMethodRestrictionSerializeHandler
				};
				jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
				// A null NumberHandling sets no per-type number handling, so the options' setting
				// applies.
				jsonTypeInfo.NumberHandling = null;
			}
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
		/// <summary>
		/// Builds the four property descriptors for the restriction: Entries, AvailableValues and
		/// Header from EnumRestriction of SeasonalAdjustmentMethod, and Enabled from
		/// VariableRestriction. AvailableValues and Header are always ignored, so only Entries and
		/// Enabled take part in JSON.
		/// </summary>
		private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SeasonalAdjustmentMethodRestrictionPropInit(global::System.Text.Json.JsonSerializerOptions options)
		{
			var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];

			// Entries has a getter and no setter, so reading JSON cannot assign a new collection
			// to the property.
			var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>>()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)obj).Entries,
				Setter = null,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Entries",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty("Entries", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};
			properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
			// Marks the Entries getter as not returning null.
			properties[0].IsGetNullable = false;

			// AvailableValues is listed with type object, no getter or setter and
			// JsonIgnoreCondition.Always, so it appears in the metadata but is never written or
			// read.
			var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object>()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
				Converter = null,
				Getter = null,
				Setter = null,
				IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "AvailableValues",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => null,
			};
			properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
			properties[1].IsGetNullable = false;

			// Header is likewise ignored in both directions; unlike AvailableValues, its attribute
			// provider still resolves the real Header property by reflection.
			var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>),
				Converter = null,
				Getter = null,
				Setter = null,
				IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Header",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>).GetProperty("Header", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};
			properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
			properties[2].IsGetNullable = false;

			// Enabled is the only one of the four with both getter and setter, so it is the only
			// value that reading JSON can set.
			var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Enabled",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};
			// Enabled is a bool, a value type, so no IsGetNullable flag is set for it.
			properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

			return properties;
		}

		/// <summary>
		/// Writes the restriction with only the two members that are not ignored, for example
		/// {"Entries":[...],"Enabled":true}, and uses this context's PropName_ fields as the JSON
		/// names.
		/// </summary>
		private void SeasonalAdjustmentMethodRestrictionSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodRestriction value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			writer.WritePropertyName(PropName_Entries);
			// Entries is read through the EnumRestriction base type and written by the
			// nested-items collection writer, which emits the entry array.
			ObservableNestedItemsEnumEntrySeasonalAdjustmentMethodSerializeHandler(writer, ((global::ZallaRen.AnalyticsProperties.Analyses.EnumRestriction<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>)value).Entries);
			// Enabled is read through the VariableRestriction base and written as a JSON true or
			// false.
			writer.WriteBoolean(PropName_Enabled, ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)value).Enabled);
			writer.WriteEndObject();
		}
	}
}
