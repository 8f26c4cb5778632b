/*
 * Supplies System.Text.Json metadata and direct write routines for the published-asset types
 * AssetInteractivity, AssetLayout, AssetPage, AssetPageLayout and ChartResource, so the serializer
 * does not discover their shapes by reflection. The public typed properties resolve type info
 * lazily through Options.GetTypeInfo and cache it. Each Create_ method either takes the info
 * returned by TryGetTypeInfoForRuntimeCustomConverter or builds object metadata from a property
 * initializer, a constructor-parameter table and a serialize handler. The handlers nest when
 * writing: a layout writes its pages, and each page writes its layout value and its charts.
 * Reading goes through parameterized constructors whose argument order is fixed by the parameter
 * tables.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.PublishedAssets;

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the five property descriptors for AssetInteractivity, one per boolean flag, each
        /// with both a getter and a setter. The order of the array is the order the serializer uses
        /// when it writes through metadata rather than through AssetInteractivitySerializeHandler.
        /// </summary>
        private static JsonPropertyInfo[] AssetInteractivityPropInit(JsonSerializerOptions options)
        {
            // The array size must equal the number of descriptors filled below. A slot left
            // unfilled would hand a null entry to the serializer.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[5];
            // Converter = null means the converter for bool comes from the options. PropertyName
            // is the CLR name, and with JsonPropertyName null the options' naming policy decides
            // the JSON key.
            var info0 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity)obj).AllowAnimation,
                Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity)obj).AllowAnimation = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AllowAnimation",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity).GetProperty("AllowAnimation", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Type.EmptyTypes, null),
            };
            // CreatePropertyInfo binds the descriptor to these options. It must run with the same
            // options object that the type info is built for.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            var info1 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity)obj).AllowRuler,
                Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity)obj).AllowRuler = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AllowRuler",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity).GetProperty("AllowRuler", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Type.EmptyTypes, null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            var info2 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity)obj).AllowVariables,
                Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity)obj).AllowVariables = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AllowVariables",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity).GetProperty("AllowVariables", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Type.EmptyTypes, null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            var info3 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity)obj).AllowOpenInAnalysis,
                Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity)obj).AllowOpenInAnalysis = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AllowOpenInAnalysis",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity).GetProperty("AllowOpenInAnalysis", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Type.EmptyTypes, null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            var info4 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity)obj).AllowAxisZoom,
                Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity)obj).AllowAxisZoom = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AllowAxisZoom",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity).GetProperty("AllowAxisZoom", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Type.EmptyTypes, null),
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            // Returns the array to the metadata initializer that is registered for
            // AssetInteractivity.
            return properties;
        }
        /// <summary>
        /// Writes AssetInteractivity without going through metadata, in the key order
        /// AllowAnimation, AllowRuler, AllowVariables, AllowOpenInAnalysis, AllowAxisZoom. Adding a
        /// flag means updating this handler, the property initializer and the constructor table
        /// together, or the two write paths will produce different output.
        /// </summary>
        private void AssetInteractivitySerializeHandler(Utf8JsonWriter writer, global::ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity value)
        {
            // A null instance becomes the JSON literal null rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            // The keys come from the PropName_ fields. If those are pre-encoded names, the
            // options' naming policy has no effect on this path.
            writer.WriteStartObject();
            writer.WriteBoolean(PropName_AllowAnimation, value.AllowAnimation);
            writer.WriteBoolean(PropName_AllowRuler, value.AllowRuler);
            writer.WriteBoolean(PropName_AllowVariables, value.AllowVariables);
            writer.WriteBoolean(PropName_AllowOpenInAnalysis, value.AllowOpenInAnalysis);
            writer.WriteBoolean(PropName_AllowAxisZoom, value.AllowAxisZoom);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Describes the AssetInteractivity constructor parameters for reading. Each has a default
        /// value of true, so a flag that is missing from the JSON is treated as true. For example,
        /// {"AllowRuler":false} gives AllowRuler false and the other four flags true.
        /// </summary>
        private static JsonParameterInfoValues[] AssetInteractivityCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues
            {
                // The name is matched against incoming JSON keys, and Position is the index in the
                // constructor's argument array. These must stay in step with the actual
                // constructor signature.
                Name = "allowAnimation",
                ParameterType = typeof(bool),
                Position = 0,
                HasDefaultValue = true,
                DefaultValue = true,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "allowRuler",
                ParameterType = typeof(bool),
                Position = 1,
                HasDefaultValue = true,
                DefaultValue = true,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "allowVariables",
                ParameterType = typeof(bool),
                Position = 2,
                HasDefaultValue = true,
                DefaultValue = true,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "allowOpenInAnalysis",
                ParameterType = typeof(bool),
                Position = 3,
                HasDefaultValue = true,
                DefaultValue = true,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "allowAxisZoom",
                ParameterType = typeof(bool),
                Position = 4,
                HasDefaultValue = true,
                DefaultValue = true,
                IsNullable = false
            }
        };
        /// <summary>
        /// Typed metadata for AssetLayout. On the first read it asks Options.GetTypeInfo for the
        /// info and stores it in _AssetLayout. Later reads return the stored instance. There is no
        /// lock, so two threads reading it for the first time may each resolve it, and the last
        /// assignment is kept.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout> AssetLayout
        {
            // The cast is valid only because GetTypeInfo is asked for exactly typeof(AssetLayout)
            // and returns the generic JsonTypeInfo for that type.
            get => _AssetLayout ?? (_AssetLayout = (JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout>)Options.GetTypeInfo(typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout)));
        }

        /// <summary>
        /// Produces AssetLayout metadata for the given options. A type info returned by
        /// TryGetTypeInfoForRuntimeCustomConverter takes priority, and in that case none of the
        /// object metadata below is built.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout> Create_AssetLayout(JsonSerializerOptions options)
        {
            // The object-metadata branch runs only when the call reports false and leaves
            // jsonTypeInfo unset.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout>(options, out JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout>
                {
                    // ObjectCreator is null, so there is no parameterless path. Reading always
                    // calls the one-argument constructor, and args[0] holds the value matched to
                    // the parameter named "pages".
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static (object[] args) => new global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout((global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage>)args[0]),
                    PropertyMetadataInitializer = (JsonSerializerContext _) => AssetLayoutPropInit(options),
                    ConstructorParameterMetadataInitializer = AssetLayoutCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, [typeof(global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage>)], null),
                    SerializeHandler = AssetLayoutSerializeHandler
                };
                // CreateObjectInfo ties together the property initializer, the constructor table
                // and SerializeHandler. The serializer uses the handler as its fast path only when
                // the options are compatible with those this context was set up with.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout>(options, objectInfo);
                // No per-type number handling is set, so the setting on the options applies.
                jsonTypeInfo.NumberHandling = null;
            }
            // Marks this context as the resolver that produced the info. This is set on both
            // branches, including for an info taken from a runtime converter.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// AssetLayout exposes one property, Pages. It is read-only, with no setter, so on reading
        /// it can only arrive through the constructor argument.
        /// </summary>
        private static JsonPropertyInfo[] AssetLayoutPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[1];
            var info0 = new JsonPropertyInfoValues<global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout)obj).Pages,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Pages",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout).GetProperty("Pages", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage>), Type.EmptyTypes, null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Declares that the Pages getter does not return null. The serializer enforces this
            // only when the options respect nullable annotations.
            properties[0].IsGetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes {"Pages": ...}, or null for a null layout.
        /// </summary>
        private void AssetLayoutSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // After this property name the writer needs exactly one JSON value, so the next call
            // must write one complete value or the writer is left in an invalid state.
            writer.WritePropertyName(PropName_Pages);
            // The Pages collection is handed to CollectionAssetPageSerializeHandler. Every
            // AssetPage inside it passes through AssetPageSerializeHandler, as far as that handler
            // calls it.
            CollectionAssetPageSerializeHandler(writer, value.Pages);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Pages has no default value, so it has to be present in the incoming JSON for the
        /// constructor to get a collection.
        /// </summary>
        private static JsonParameterInfoValues[] AssetLayoutCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues
            {
                // Matched against the JSON key, which is the property name "Pages" after the
                // options' case handling. Position 0 is the slot read by the constructor delegate
                // as args[0].
                Name = "pages",
                ParameterType = typeof(global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage>),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        };
        /// <summary>
        /// Lazily resolves and caches AssetPage metadata in _AssetPage, following the same pattern
        /// as AssetLayout.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage> AssetPage
        {
            get => _AssetPage ?? (_AssetPage = (JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage>)Options.GetTypeInfo(typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage)));
        }

        /// <summary>
        /// Builds AssetPage metadata unless TryGetTypeInfoForRuntimeCustomConverter supplies an
        /// info. On reading, the five-argument constructor is called.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage> Create_AssetPage(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage>(options, out JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage>
                {
                    // The argument casts follow the order id, title, description, layout, charts.
                    // This must match the Position values in AssetPageCtorParamInit. A mismatch
                    // would throw InvalidCastException or put values into the wrong parameters.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static (object[] args) => new global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage((string)args[0], (string)args[1], (string)args[2], (global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout)args[3], (global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource>)args[4]),
                    PropertyMetadataInitializer = (JsonSerializerContext _) => AssetPagePropInit(options),
                    ConstructorParameterMetadataInitializer = AssetPageCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, [typeof(string), typeof(string), typeof(string), typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout), typeof(global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource>)], null),
                    SerializeHandler = AssetPageSerializeHandler
                };
                // Combines the five property descriptors, the constructor table and
                // AssetPageSerializeHandler into one JsonTypeInfo for these options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Id and Charts have no setters and can be filled only by the constructor. Title,
        /// Description and Layout also have setters.
        /// </summary>
        private static JsonPropertyInfo[] AssetPagePropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[5];
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage)obj).Id,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Id",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage).GetProperty("Id", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Type.EmptyTypes, null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Declares that the Id getter does not return null. It has no matching set flag
            // because the property has no setter.
            properties[0].IsGetNullable = false;
            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage)obj).Title,
                Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage)obj).Title = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Title",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage).GetProperty("Title", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Type.EmptyTypes, null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[1].IsGetNullable = false;
            // Title is declared non-nullable for both reading and writing. When the options
            // respect nullable annotations, a JSON null here is rejected.
            properties[1].IsSetNullable = false;
            var info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage)obj).Description,
                Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage)obj).Description = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage).GetProperty("Description", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Type.EmptyTypes, null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;
            // Layout is an enum, so neither nullability flag applies to it. Its value is converted
            // through the AssetPageLayout type info.
            var info3 = new JsonPropertyInfoValues<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage)obj).Layout,
                Setter = static (obj, value) => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage)obj).Layout = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Layout",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage).GetProperty("Layout", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout), Type.EmptyTypes, null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // Charts has no setter, so on reading the collection comes only from the constructor
            // parameter "charts".
            var info4 = new JsonPropertyInfoValues<global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage)obj).Charts,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Charts",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage).GetProperty("Charts", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource>), Type.EmptyTypes, null),
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            // Declares that the Charts getter does not return null.
            properties[4].IsGetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes an AssetPage as an object with the keys Id, Title, Description, Layout and
        /// Charts, in that order, or null for a null page.
        /// </summary>
        private void AssetPageSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPage value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // When Id is null, Utf8JsonWriter.WriteString writes the JSON literal null, so this
            // path does not enforce the non-null declaration on Id.
            writer.WriteString(PropName_Id, value.Id);
            writer.WriteString(PropName_Title, value.Title);
            writer.WriteString(PropName_Description, value.Description);
            writer.WritePropertyName(PropName_Layout);
            // The enum is written through the AssetPageLayout type info, so any converter or enum
            // option in effect for that info also applies inside pages.
            JsonSerializer.Serialize(writer, value.Layout, AssetPageLayout);
            writer.WritePropertyName(PropName_Charts);
            // The Charts collection is written by CollectionChartResourceSerializeHandler, which
            // must write exactly one value after the property name.
            CollectionChartResourceSerializeHandler(writer, value.Charts);
            writer.WriteEndObject();
        }
        /// <summary>
        /// None of the AssetPage parameters has a default value, so a key missing from the JSON
        /// leaves that constructor argument at the default for its type.
        /// </summary>
        private static JsonParameterInfoValues[] AssetPageCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues
            {
                // The names must match the parameter names of the real constructor, because they
                // also link each parameter to the property with the same name, ignoring case.
                Name = "id",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "title",
                ParameterType = typeof(string),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "description",
                ParameterType = typeof(string),
                Position = 2,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "layout",
                ParameterType = typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout),
                Position = 3,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "charts",
                ParameterType = typeof(global::System.Collections.ObjectModel.Collection<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource>),
                Position = 4,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        };
        /// <summary>
        /// Typed metadata for the AssetPageLayout enum. It is cached in _AssetPageLayout after the
        /// first Options.GetTypeInfo call, and AssetPageSerializeHandler uses it to write the
        /// Layout value.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout> AssetPageLayout
        {
            get => _AssetPageLayout ?? (_AssetPageLayout = (JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout>)Options.GetTypeInfo(typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout)));
        }

        /// <summary>
        /// An enum is a single JSON value, not an object, so its info is built with CreateValueInfo
        /// and has no property or constructor metadata.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout> Create_AssetPageLayout(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout>(options, out JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout> jsonTypeInfo))
            {
                // GetEnumConverter returns the default enum converter, which writes the numeric
                // value of the enum. It is used only when no runtime converter was found, so a
                // string enum converter found for these options takes its place.
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout>(options, JsonMetadataServices.GetEnumConverter<global::ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout>(options));
            }
            // Set on both branches, as with the object types.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Lazily resolves and caches ChartResource metadata in _ChartResource through
        /// Options.GetTypeInfo, so the first read does the lookup and later reads return the stored
        /// info.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource> ChartResource
        {
            get => _ChartResource ?? (_ChartResource = (JsonTypeInfo<global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource>)Options.GetTypeInfo(typeof(global::ZallaRen.Analytics.PublishedAssetDtoService.ChartResource)));
        }
    }
}
