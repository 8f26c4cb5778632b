#pragma warning disable CS0618 // Type or member is obsolete
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Buffers;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.CodeDom.Compiler;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Nodes;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using Analyses;
    using Analyses.TimeChart;
    using Analyses.PieChart;
    using Analyses.BarChart;
    using Analyses.SeriesTable;
    using Variables;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the serializer metadata for ListItemVariable, one entry per JSON property,
        /// covering its own members and those inherited from DocumentVariable and
        /// ChannelIdPropertiesBase.
        /// </summary>
        private static JsonPropertyInfo[] ListItemVariablePropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of entries filled below (indices 0 to 16). A larger
            // size leaves null slots, and a smaller one throws IndexOutOfRangeException.
            var properties = new JsonPropertyInfo[17];

            // Value is a writable string with no nullability flags. The setter's null-forgiving
            // operator adds no runtime check, so an explicit JSON null is stored as null.
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable)obj).Value,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable)obj).Value = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable).GetProperty("Value", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), [], null),
            };

            // AttributeProviderFactory looks up the property by name and type only when attributes
            // are requested. If either no longer matches the model class, the lookup returns null.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

            // JsonPropertyName is null, so the written name is PropertyName passed through the
            // options' naming policy. With a camel-case policy, ListIdentifier appears in the JSON
            // as listIdentifier.
            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable)obj).ListIdentifier,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable)obj).ListIdentifier = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ListIdentifier",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable).GetProperty("ListIdentifier", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), [], null),
            };

            // Every entry is created against the same options passed into the method, so
            // converters, naming and number handling for the whole array come from that one
            // options instance.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

            // ChildLists has no setter, so reading cannot assign a new collection to this
            // property. It is still written out through the getter.
            var info2 = new JsonPropertyInfoValues<NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.ChildListItemVariable>>
            {
                // Converter is null, so the converter for NestedItems<ChildListItemVariable> comes
                // from the options. Each child item is then written with whatever metadata those
                // options resolve for ChildListItemVariable.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable)obj).ChildLists,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ChildLists",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable).GetProperty("ChildLists", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.ChildListItemVariable>), [], null),
            };

            // ChildLists has no setter, so only IsGetNullable is set on this entry. An
            // IsSetNullable flag would have no setter to guard.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.ChildListItemVariable>>(options, info2);
            // The getter is marked non-nullable. When the options respect nullable annotations, a
            // null ChildLists fails serialization instead of being written as null.
            properties[2].IsGetNullable = false;

            // The serializer builds a fresh ObservableCollection<ListKeyItem> on read and passes
            // it to the setter. Handlers attached to the previous collection's change events stay
            // on the old instance and do not see items loaded from JSON.
            var info3 = new JsonPropertyInfoValues<ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem>>
            {
                // Converter is null here as well, so each ListKeyItem element uses the metadata
                // the options resolve for that type.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable)obj).ListKeyItems,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable)obj).ListKeyItems = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ListKeyItems",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable).GetProperty("ListKeyItems", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem>), [], null),
            };

            // ListKeyItems is settable, so on read the deserialized collection replaces the
            // instance held by the object.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.ListKeyItem>>(options, info3);
            properties[3].IsGetNullable = false;
            // A JSON null for ListKeyItems is rejected on read when nullable annotations are
            // respected, so the property never receives null from a document.
            properties[3].IsSetNullable = false;

            // Entries 4 to 6 reuse the JSON names TypeName, BaseName and InstanceType, which
            // entries 13 to 15 also declare on DocumentVariable. Both sets are virtual. Keep the
            // pairs consistent when one side changes.
            var info4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable).GetProperty("TypeName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), [], null),
            };

            // The getter casts to DocumentVariable before reading TypeName. Because the member is
            // virtual, the call still runs the most derived implementation, so for the same object
            // entries 4 and 13 return the same value.
            properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            properties[4].IsGetNullable = false;

            // BaseName has no setter, like TypeName, so a BaseName found in the JSON is not
            // assigned on read. After deserialization the object reports whatever its own code
            // returns.
            var info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable)obj).BaseName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BaseName",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable).GetProperty("BaseName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), [], null),
            };

            properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            properties[5].IsGetNullable = false;

            // InstanceType is get-only, so the JSON value never changes the instance's type. A
            // document claiming a different InstanceType still yields the object's own value.
            var info6 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                // With no converter given, VariableType uses the converter the options supply.
                // Without an added string converter, the enum is written as a number.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable).GetProperty("InstanceType", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), [], null),
            };

            // InstanceType is a value type, so it has no nullability flags.
            properties[6] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info6);

            // From here to entry 15 the members are declared on DocumentVariable, and the getters
            // cast straight to that type. The cast succeeds for a ListItemVariable only because it
            // inherits those members; any other object throws InvalidCastException.
            var info7 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Name", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), [], null),
            };

            // Name is non-nullable for both get and set. A missing value is tolerated, but an
            // explicit JSON null is rejected when annotations are respected.
            properties[7] = JsonMetadataServices.CreatePropertyInfo<string>(options, info7);
            properties[7].IsGetNullable = false;
            // The setter's null-forgiving operator does no checking of its own. This flag is the
            // only guard against a null Name arriving from JSON, and it takes effect only when the
            // options respect nullable annotations.
            properties[7].IsSetNullable = false;

            // Description is writable and is read back on its own. Its value is also one of the
            // inputs to DescriptionOrName in entry 9.
            var info8 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Description", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), [], null),
            };

            // Description follows the same non-nullable rule as Name.
            properties[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
            properties[8].IsGetNullable = false;
            properties[8].IsSetNullable = false;

            // DescriptionOrName is computed and has no setter, so it is output only. Changing
            // Description or Name changes what is written here.
            var info9 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).DescriptionOrName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DescriptionOrName",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("DescriptionOrName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), [], null),
            };

            // A DescriptionOrName found in the JSON is not assigned on read, because the entry has
            // no setter. Only its output is affected by the Name and Description read into entries
            // 7 and 8.
            properties[9] = JsonMetadataServices.CreatePropertyInfo<string>(options, info9);
            properties[9].IsGetNullable = false;

            // Restriction is serialized through the metadata the options resolve for
            // VariableRestriction. Its nested shape is defined by that type's own metadata, not by
            // this entry.
            var info10 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
            {
                // Restriction is a reference type read and written in full, and it may not be null
                // in either direction.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Restriction",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Restriction", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction), [], null),
            };

            properties[10] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, info10);
            properties[10].IsGetNullable = false;
            properties[10].IsSetNullable = false;

            // SupportsRestrictions is get-only and is emitted on every write. It is never read
            // back.
            var info11 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).SupportsRestrictions,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SupportsRestrictions",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("SupportsRestrictions", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), [], null),
            };

            // bool is a value type, so this entry sets no nullability flags. NumberHandling null
            // has no effect on a Boolean, which is always written as true or false.
            properties[11] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info11);

            // Error is get-only, so any text it returns is written but dropped on read.
            var info12 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Error,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Error",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Error", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), [], null),
            };

            properties[12] = JsonMetadataServices.CreatePropertyInfo<string>(options, info12);
            // Error has no setter, so only the get flag applies. A null Error fails writing when
            // annotations are respected, while any Error text in a document is skipped on read.
            properties[12].IsGetNullable = false;

            // This getter casts straight to DocumentVariable, while entry 4 casts through
            // ListItemVariable first. For a ListItemVariable instance, both reach the same virtual
            // TypeName.
            var info13 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TypeName",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("TypeName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), [], null),
            };

            properties[13] = JsonMetadataServices.CreatePropertyInfo<string>(options, info13);
            properties[13].IsGetNullable = false;

            // Like entry 5, this BaseName entry is get-only and virtual. It is listed after
            // ListItemVariable's own BaseName in the array.
            var info14 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).BaseName,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BaseName",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("BaseName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), [], null),
            };

            properties[14] = JsonMetadataServices.CreatePropertyInfo<string>(options, info14);
            properties[14].IsGetNullable = false;

            // This repeats entry 6 from the DocumentVariable side. It is a value type with no
            // setter, so it has neither nullability flags nor a read path.
            var info15 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InstanceType",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("InstanceType", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), [], null),
            };

            // With no setter on either InstanceType entry, the serializer has no path from the
            // JSON value back into the object under either declaring type.
            properties[15] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info15);

            // ChannelId comes from ChannelIdPropertiesBase. It sets no nullability flags, so null
            // is allowed both when reading and when writing.
            var info16 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ChannelIdPropertiesBase),
                Converter = null,
                Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
                Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ChannelId",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), [], null),
            };

            // IgnoreCondition is null, so the options' default applies. With
            // DefaultIgnoreCondition set to WhenWritingNull, a null ChannelId is left out of the
            // output. With the default Never, it is written as "ChannelId": null.
            properties[16] = JsonMetadataServices.CreatePropertyInfo<string>(options, info16);

            // None of the entries sets a property order, so members are written in array order.
            // Output begins with Value, ListIdentifier, ChildLists and ListKeyItems, which are
            // declared on ListItemVariable, before the DocumentVariable members and ChannelId.
            return properties;
        }
    }
}
