/*
 * Describes FrequencyVariable to System.Text.Json as fifteen property entries, each with a static
 * getter and, where the property is writable, a static setter, so values move without reflection.
 * The entries come from three levels: Unit and Length on FrequencyVariable itself; Name,
 * Description, Restriction and several computed members on DocumentVariable; and ChannelId on
 * ChannelIdPropertiesBase. Each delegate's cast therefore requires the object to be all of these
 * types. Entries with a null Setter are written out but have no way to be assigned from JSON. The
 * string and Restriction entries marked not nullable make the serializer reject null for them when
 * the options turn on nullable-annotation checks.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;


#pragma warning disable CA2252 // This API requires opting into preview features
// The default JsonSerializerContext for serialization and deserialization of CalculationResult object.
// The default system constructors (that do not require a JsonSerializerContext) need reflection at runtime
// and are hence, not efficient. AOT can pre-generate a JsonSerializerContext that contains a static optimized
// serializer/deserializer.



public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Builds a new array on every call from the supplied options. Each entry is first described in
    /// a JsonPropertyInfoValues&lt;T&gt; local and then turned into a JsonPropertyInfo bound to
    /// those options. Some entries then get their nullability flags adjusted. JsonPropertyName is
    /// null throughout, so each JSON name is the PropertyName after the options' naming policy, if
    /// one is set.
    /// </summary>
    private static JsonPropertyInfo[] FrequencyVariablePropInit(JsonSerializerOptions options)
    {
        // Fifteen slots, indices 0 to 14, one per entry below. The count must stay in step with
        // the assignments, and the index also sets the order in which properties are written.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[15];

        // Unit is read and written through a cast to FrequencyVariable. Its JSON form depends on
        // the converter the options resolve for StandardLengthUnit, because Converter is null.
        var info0 = new JsonPropertyInfoValues<StandardLengthUnit>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(FrequencyVariable),
            Converter = null,
            Getter = static obj => ((FrequencyVariable)obj).Unit,
            Setter = static (obj, value) => ((FrequencyVariable)obj).Unit = value!,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "Unit",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(FrequencyVariable).GetProperty("Unit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(StandardLengthUnit), global::System.Type.EmptyTypes, null)
        };
        // CreatePropertyInfo infers T from info0, so the entry's property type is
        // StandardLengthUnit without it being repeated here.
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
        // Length is an int. With NumberHandling at its default, the options decide whether quoted
        // numbers are accepted. A JSON number outside the int range fails to read instead of being
        // truncated.
        var info1 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(FrequencyVariable),
            Converter = null,
            Getter = static obj => ((FrequencyVariable)obj).Length,
            Setter = static (obj, value) => ((FrequencyVariable)obj).Length = value!,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "Length",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(FrequencyVariable).GetProperty("Length", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Type.EmptyTypes, null)
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        // TypeName is virtual and read-only, since Setter is null. The getter casts to
        // DocumentVariable before reading it, but a virtual property still dispatches to the
        // runtime type's override. The value is therefore the same one the
        // DocumentVariable-declared entry in slot 11 returns.
        var info2 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(FrequencyVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)(FrequencyVariable)obj).TypeName,
            Setter = null,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "TypeName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(FrequencyVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Type.EmptyTypes, null)
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
        // IsGetNullable false marks TypeName as never null on write. If the options respect
        // nullable annotations, a null from the getter throws during serialization instead of
        // being written as null.
        properties[2].IsGetNullable = false;
        // BaseName mirrors TypeName: it is virtual, read-only, reached through a DocumentVariable
        // cast and declared here on FrequencyVariable.
        var info3 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(FrequencyVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)(FrequencyVariable)obj).BaseName,
            Setter = null,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "BaseName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(FrequencyVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Type.EmptyTypes, null)
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
        // Same non-null rule on write as TypeName. There is no IsSetNullable, because the entry
        // has no setter.
        properties[3].IsGetNullable = false;
        // InstanceType is a read-only VariableType reached through the same DocumentVariable cast.
        // It gets no nullability flag.
        var info4 = new JsonPropertyInfoValues<VariableType>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(FrequencyVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)(FrequencyVariable)obj).InstanceType,
            Setter = null,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "InstanceType",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(FrequencyVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(VariableType), global::System.Type.EmptyTypes, null)
        };
        properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
        // Name begins the entries declared on DocumentVariable. The getter and setter cast
        // straight to DocumentVariable, so any instance derived from it works here.
        var info5 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DocumentVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)obj).Name,
            Setter = static (obj, value) => ((DocumentVariable)obj).Name = value,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "Name",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Type.EmptyTypes, null)
        };
        properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
        // Name is marked not nullable in both directions. When nullable annotations are respected,
        // writing a null Name throws, and so does reading a JSON null into it.
        properties[5].IsGetNullable = false;
        properties[5].IsSetNullable = false;
        // Description is a writable string with the same two-way non-null marking as Name.
        var info6 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DocumentVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)obj).Description,
            Setter = static (obj, value) => ((DocumentVariable)obj).Description = value,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "Description",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Type.EmptyTypes, null)
        };
        properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
        // As with Name, a null Description is rejected on both write and read when the options
        // respect nullable annotations.
        properties[6].IsGetNullable = false;
        properties[6].IsSetNullable = false;
        // DescriptionOrName is a read-only value computed on DocumentVariable. It is written out
        // but has no setter, so a value for it in incoming JSON cannot change the object.
        var info7 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DocumentVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)obj).DescriptionOrName,
            Setter = null,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "DescriptionOrName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("DescriptionOrName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Type.EmptyTypes, null)
        };
        properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);
        // Only the get side is marked non-null, because there is nothing to set.
        properties[7].IsGetNullable = false;
        // Restriction, of type VariableRestriction, is writable. Like Name it is marked non-null
        // both ways, so a JSON null for it is refused when annotations are respected.
        var info8 = new JsonPropertyInfoValues<VariableRestriction>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DocumentVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)obj).Restriction,
            Setter = static (obj, value) => ((DocumentVariable)obj).Restriction = value,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "Restriction",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Restriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(VariableRestriction), global::System.Type.EmptyTypes, null)
        };
        properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);
        properties[8].IsGetNullable = false;
        properties[8].IsSetNullable = false;
        // SupportsRestrictions is a read-only bool. It appears only in the output, and nothing
        // read back changes it.
        var info9 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DocumentVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)obj).SupportsRestrictions,
            Setter = null,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "SupportsRestrictions",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("SupportsRestrictions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Type.EmptyTypes, null)
        };
        properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);
        // Error is a read-only string that is only written. Its get side is marked non-null below.
        var info10 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DocumentVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)obj).Error,
            Setter = null,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "Error",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Type.EmptyTypes, null)
        };
        properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);
        properties[10].IsGetNullable = false;
        // Slots 11 to 13 describe TypeName, BaseName and InstanceType again, this time with
        // DeclaringType DocumentVariable. Their getters call the same virtual members as slots 2
        // to 4, so both sets read the same values.
        var info11 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(DocumentVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)obj).TypeName,
            Setter = null,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "TypeName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Type.EmptyTypes, null)
        };
        properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);
        // Same get-side non-null marking as slot 2.
        properties[11].IsGetNullable = false;
        // BaseName declared on DocumentVariable, the counterpart of slot 3.
        var info12 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(DocumentVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)obj).BaseName,
            Setter = null,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "BaseName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Type.EmptyTypes, null)
        };
        properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12);
        properties[12].IsGetNullable = false;
        // InstanceType declared on DocumentVariable, the counterpart of slot 4. As there, it gets
        // no nullability flag.
        var info13 = new JsonPropertyInfoValues<VariableType>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(DocumentVariable),
            Converter = null,
            Getter = static obj => ((DocumentVariable)obj).InstanceType,
            Setter = null,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "InstanceType",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(DocumentVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(VariableType), global::System.Type.EmptyTypes, null)
        };
        properties[13] = JsonMetadataServices.CreatePropertyInfo(options, info13);
        // ChannelId is declared on ChannelIdPropertiesBase, so its cast succeeds only when the
        // FrequencyVariable instance also derives from that type. Unlike the DocumentVariable
        // strings it carries no non-null marking, so null is accepted in both directions.
        var info14 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ChannelIdPropertiesBase),
            Converter = null,
            Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
            Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value,
            NumberHandling = default,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            PropertyName = "ChannelId",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Type.EmptyTypes, null)
        };
        // Index 14 is the last slot, so the array is filled exactly.
        properties[14] = JsonMetadataServices.CreatePropertyInfo(options, info14);
        // Returns the completed array. The entries keep their slot order, which is the order in
        // which they are written.
        return properties;
    }
}
