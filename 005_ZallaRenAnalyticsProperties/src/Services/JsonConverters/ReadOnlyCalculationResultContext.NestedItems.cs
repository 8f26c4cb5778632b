/*
 * Supplies System.Text.Json source-generated metadata and write paths for NestedItems<T> with
 * DocumentVariable, ListRestrictionItem and ActivatableVariable as T. For each of the last two, a
 * public property caches the JsonTypeInfo it gets from Options, a Create_ method builds that
 * metadata unless a runtime custom converter applies, a PropInit method describes the single Items
 * property, and a serialize handler writes the object directly. The DocumentVariable variant
 * appears here only through its PropInit and serialize handler. Each serialize handler passes the
 * Items collection on to the matching ObservableCollection handler, so nested output follows that
 * handler's format.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
public partial class ReadOnlyCalculationResultContext
{
		/// <summary>
		/// Builds the property list for NestedItems&lt;DocumentVariable&gt;; Items is its only
		/// entry, so the array length is fixed at one.
		/// </summary>
		private static JsonPropertyInfo[] NestedItemsDocumentVariablePropInit(JsonSerializerOptions options)
		{
			JsonPropertyInfo[] jsonPropertyInfos = new JsonPropertyInfo[1];

			// The getter casts the boxed instance back to NestedItems<DocumentVariable>. Setter is
			// null, so this metadata gives Items no write accessor. The attribute provider finds
			// the Items property by name and type, so renaming or retyping that property makes the
			// lookup return null.
			JsonPropertyInfoValues<ObservableCollection<DocumentVariable>> info0 = new JsonPropertyInfoValues<ObservableCollection<DocumentVariable>>()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(NestedItems<ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>),
				Converter = null,
				Getter = static (obj) => ((NestedItems<ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>)obj).Items,
				Setter = null,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Items",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(NestedItems<ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>).GetProperty("Items", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(ObservableCollection<DocumentVariable>), Array.Empty<Type>(), modifiers: null)
			};

			jsonPropertyInfos[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
			// Records in the metadata that the Items getter is declared as not returning null.
			jsonPropertyInfos[0].IsGetNullable = false;

			return jsonPropertyInfos;
		}

		/// <summary>
		/// Fast-path writer that bypasses the per-property metadata. A null NestedItems becomes a
		/// JSON null, and any other value becomes an object with exactly one member.
		/// </summary>
		private void NestedItemsDocumentVariableSerializeHandler(Utf8JsonWriter writer, NestedItems<ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>? value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			// Uses the property name cached in PropName_Items, so the name is not encoded on every
			// write.
			writer.WritePropertyName(PropName_Items);
			// The collection handler writes the member's value, which must follow the property
			// name before the object is closed.
			ObservableCollectionDocumentVariableSerializeHandler(writer, value.Items);
			writer.WriteEndObject();
		}

		/// <remarks>
		/// Root type: <see cref="NestedItems{ListRestrictionItem}"/>
		/// </remarks>
		public JsonTypeInfo<NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> NestedItemsListRestrictionItem
		{
			// On the first read, the type info is fetched from Options and stored in the backing
			// field. Later reads return the stored instance without another lookup.
			get => _NestedItemsListRestrictionItem ?? (_NestedItemsListRestrictionItem = (JsonTypeInfo<NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>)Options.GetTypeInfo(typeof(NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>)));
		}

		/// <summary>
		/// A runtime custom converter registered for this type in the options takes precedence.
		/// Only when there is none is object metadata assembled from the values below.
		/// </summary>
		private JsonTypeInfo<NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> Create_NestedItemsListRestrictionItem(JsonSerializerOptions options)
		{
			if (!TryGetTypeInfoForRuntimeCustomConverter<NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>(options, out JsonTypeInfo<NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> jsonTypeInfo))
			{
				// Instances are created with the parameterless constructor, and no
				// constructor-parameter metadata is given. The property list is built lazily
				// through NestedItemsListRestrictionItemPropInit with the same options.
				JsonObjectInfoValues<NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> objectInfo = new JsonObjectInfoValues<NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>()
				{
					ObjectCreator = () => new NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => NestedItemsListRestrictionItemPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = static () => typeof(NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, Array.Empty<Type>(), modifiers: null),
					SerializeHandler = NestedItemsListRestrictionItemSerializeHandler
				};

				// Turns the gathered values into a JsonTypeInfo bound to these options, and leaves
				// number handling to the options' default.
				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
				jsonTypeInfo.NumberHandling = null;
			}

			// This runs on both branches, so type info from a custom converter is also marked as
			// coming from this context.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}

		/// <summary>
		/// Same single-property layout as the DocumentVariable variant, typed for
		/// ListRestrictionItem.
		/// </summary>
		private static JsonPropertyInfo[] NestedItemsListRestrictionItemPropInit(JsonSerializerOptions options)
		{
			JsonPropertyInfo[] jsonPropertyInfos = new JsonPropertyInfo[1];

			JsonPropertyInfoValues<ObservableCollection<ListRestrictionItem>> info0 = new JsonPropertyInfoValues<ObservableCollection<ListRestrictionItem>>()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>),
				Converter = null,
				Getter = static (obj) => ((NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>)obj).Items,
				Setter = null,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Items",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>).GetProperty("Items", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(ObservableCollection<ListRestrictionItem>), Array.Empty<Type>(), modifiers: null)
			};

			jsonPropertyInfos[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
			// Marks the getter as non-nullable, as in the other PropInit methods.
			jsonPropertyInfos[0].IsGetNullable = false;

			return jsonPropertyInfos;
		}

		/// <summary>
		/// Writes null for a null value. Otherwise it writes an object whose only member holds the
		/// output of ObservableCollectionListRestrictionItemSerializeHandler.
		/// </summary>
		private void NestedItemsListRestrictionItemSerializeHandler(Utf8JsonWriter writer, NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>? value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			writer.WritePropertyName(PropName_Items);
			ObservableCollectionListRestrictionItemSerializeHandler(writer, value.Items);
			writer.WriteEndObject();
		}

		/// <remarks>
		/// Root type: <see cref="NestedItems{ActivatableVariable}"/>
		/// </remarks>
		public JsonTypeInfo<NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>> NestedItemsActivatableVariable
		{
			// Lazily cached in the same way as NestedItemsListRestrictionItem, here for the
			// ActivatableVariable element type.
			get => _NestedItemsActivatableVariable ?? (_NestedItemsActivatableVariable = (JsonTypeInfo<NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>>)Options.GetTypeInfo(typeof(NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>)));
		}

		private JsonTypeInfo<NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>> Create_NestedItemsActivatableVariable(JsonSerializerOptions options)
		{
			// The same converter check and fallback as Create_NestedItemsListRestrictionItem, with
			// every generic argument switched to ActivatableVariable.
			if (!TryGetTypeInfoForRuntimeCustomConverter<NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>>(options, out JsonTypeInfo<NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>> jsonTypeInfo))
			{
				JsonObjectInfoValues<NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>> objectInfo = new JsonObjectInfoValues<NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>>()
				{
					ObjectCreator = () => new NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => NestedItemsActivatableVariablePropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = static () => typeof(NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, Array.Empty<Type>(), modifiers: null),
					SerializeHandler = NestedItemsActivatableVariableSerializeHandler
				};

				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
				jsonTypeInfo.NumberHandling = null;
			}

			// Tags the result with this context whichever branch produced it.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}

		/// <summary>
		/// One property entry for Items, typed ObservableCollection&lt;ActivatableVariable&gt;,
		/// read through a cast getter with no setter.
		/// </summary>
		private static JsonPropertyInfo[] NestedItemsActivatableVariablePropInit(JsonSerializerOptions options)
		{
			JsonPropertyInfo[] jsonPropertyInfos = new JsonPropertyInfo[1];

			JsonPropertyInfoValues<ObservableCollection<ActivatableVariable>> info0 = new JsonPropertyInfoValues<ObservableCollection<ActivatableVariable>>()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>),
				Converter = null,
				Getter = static (obj) => ((NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>)obj).Items,
				Setter = null,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Items",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>).GetProperty("Items", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(ObservableCollection<ActivatableVariable>), Array.Empty<Type>(), modifiers: null)
			};

			jsonPropertyInfos[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
			jsonPropertyInfos[0].IsGetNullable = false;

			return jsonPropertyInfos;
		}

		/// <summary>
		/// Example: a null value writes null. A value with an empty Items collection still writes
		/// an object with one member, and the collection handler decides that member's value.
		/// </summary>
		private void NestedItemsActivatableVariableSerializeHandler(Utf8JsonWriter writer, NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>? value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			writer.WritePropertyName(PropName_Items);
			// Passes the collection to ObservableCollectionActivatableVariableSerializeHandler
			// without checking it for null, so handling of a null Items is left to that handler.
			ObservableCollectionActivatableVariableSerializeHandler(writer, value.Items);
			writer.WriteEndObject();
		}
}
}
