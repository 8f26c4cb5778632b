/*
 * Holds the shared serializer settings and the pre-encoded property names for a System.Text.Json
 * context over published asset DTOs. A static options object sets how JSON is read and written,
 * and the Default context is built on a copy of it. Each JsonEncodedText field is computed once,
 * when the class is first used. Code that writes a property can pass one of these fields straight
 * to Utf8JsonWriter, which then skips escaping the name on every write. On read, the options still
 * accept these names in other letter cases.
 */
#pragma warning disable

namespace ZallaRen.Analytics.PublishedAssetDtoService;

using global::ZallaRen.Analytics.Analyses.TimeChart;
using global::ZallaRen.Common.Entities;
using global::System;
using global::System.Buffers;
using global::System.CodeDom.Compiler;
using global::System.Collections.Generic;
using global::System.Diagnostics;
using global::System.Globalization;
using global::System.Runtime.CompilerServices;
using global::System.Text.Encodings.Web;
using global::System.Text.Json;
using global::System.Text.Json.Nodes;
using global::System.Text.Json.Serialization;
using global::System.Text.Json.Serialization.Metadata;

/// <summary>
/// PublishedAssetDto - Source Generator
/// </summary>
public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// PropertyNameCaseInsensitive lets input such as "title" bind to a Title member.
    /// AllowNamedFloatingPointLiterals writes a double NaN or infinity as the JSON strings "NaN",
    /// "Infinity" or "-Infinity" and reads them back; without it, serializing such a value throws.
    /// Populate makes deserialization fill an object or collection that the property already holds
    /// instead of assigning a new one, so getter-only collections can still receive data. Default
    /// wraps a copy of this object rather than the object itself, so this static instance is not
    /// bound to that context.
    /// </summary>
    private static readonly JsonSerializerOptions s_defaultOptions = new JsonSerializerOptions
    {
        PropertyNameCaseInsensitive = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate
    };
    /// <summary>
    /// The default <see cref="PublishedAssetDtoSerializationContext" /> instance for use with
    /// JsonSerializerOptions with property values specified in 'JsonSourceGenerationOptionsAttribute', and using
    /// the default <see cref="JsonSerializerOptions" /> as baseline
    /// </summary>
    public static PublishedAssetDtoSerializationContext Default { get; } = new(new JsonSerializerOptions(s_defaultOptions));

    /// <summary>
    /// Encode escapes with the default JavaScript encoder. Every name here is plain ASCII letters
    /// and digits, so the encoded bytes equal the raw text. A new name containing a character such
    /// as '&lt;' or '+' would be written in escaped form.
    /// </summary>
    private static readonly JsonEncodedText PropName_AllowAnimation = JsonEncodedText.Encode("AllowAnimation");
    private static readonly JsonEncodedText PropName_AllowRuler = JsonEncodedText.Encode("AllowRuler");
    private static readonly JsonEncodedText PropName_AllowVariables = JsonEncodedText.Encode("AllowVariables");
    private static readonly JsonEncodedText PropName_AllowOpenInAnalysis = JsonEncodedText.Encode("AllowOpenInAnalysis");
    private static readonly JsonEncodedText PropName_AllowAxisZoom = JsonEncodedText.Encode("AllowAxisZoom");
    /// <summary>
    /// Each field is static readonly, so its encoded form is built once per process and reused on
    /// every write that uses it. Changing a string here changes the name written by every writer
    /// that uses that field.
    /// </summary>
    private static readonly JsonEncodedText PropName_Pages = JsonEncodedText.Encode("Pages");
    private static readonly JsonEncodedText PropName_Id = JsonEncodedText.Encode("Id");
    private static readonly JsonEncodedText PropName_Title = JsonEncodedText.Encode("Title");
    private static readonly JsonEncodedText PropName_Description = JsonEncodedText.Encode("Description");
    private static readonly JsonEncodedText PropName_Layout = JsonEncodedText.Encode("Layout");
    private static readonly JsonEncodedText PropName_Charts = JsonEncodedText.Encode("Charts");
    private static readonly JsonEncodedText PropName_Comment = JsonEncodedText.Encode("Comment");
    private static readonly JsonEncodedText PropName_OriginalComment = JsonEncodedText.Encode("OriginalComment");
    private static readonly JsonEncodedText PropName_UsedSeriesNames = JsonEncodedText.Encode("UsedSeriesNames");
    private static readonly JsonEncodedText PropName_Tags = JsonEncodedText.Encode("Tags");
    private static readonly JsonEncodedText PropName_Interactivity = JsonEncodedText.Encode("Interactivity");
    private static readonly JsonEncodedText PropName_DocumentLink = JsonEncodedText.Encode("DocumentLink");
    private static readonly JsonEncodedText PropName_Author = JsonEncodedText.Encode("Author");
    /// <summary>
    /// Writing keeps the exact spelling given here even though reading ignores case. Output written
    /// with an older casing still loads, but any other spelling change breaks reading of earlier
    /// JSON.
    /// </summary>
    private static readonly JsonEncodedText PropName_Created = JsonEncodedText.Encode("Created");
    private static readonly JsonEncodedText PropName_EmbeddedDocumentId = JsonEncodedText.Encode("EmbeddedDocumentId");
    private static readonly JsonEncodedText PropName_DocumentId = JsonEncodedText.Encode("DocumentId");
    private static readonly JsonEncodedText PropName_DocumentLastModified = JsonEncodedText.Encode("DocumentLastModified");
    private static readonly JsonEncodedText PropName_PresentationId = JsonEncodedText.Encode("PresentationId");
    private static readonly JsonEncodedText PropName_CachedResultVersion = JsonEncodedText.Encode("CachedResultVersion");
    private static readonly JsonEncodedText PropName_CachedResult = JsonEncodedText.Encode("CachedResult");
    private static readonly JsonEncodedText PropName_Chart = JsonEncodedText.Encode("Chart");
    private static readonly JsonEncodedText PropName_PublisherEmail = JsonEncodedText.Encode("PublisherEmail");
    /// <summary>
    /// The order of these fields has no effect on the JSON. The order of properties in the output
    /// is set by the order in which the writes are made, not by the order of declaration.
    /// </summary>
    private static readonly JsonEncodedText PropName_Min = JsonEncodedText.Encode("Min");
    private static readonly JsonEncodedText PropName_Max = JsonEncodedText.Encode("Max");
    private static readonly JsonEncodedText PropName_Enabled = JsonEncodedText.Encode("Enabled");
    private static readonly JsonEncodedText PropName_StepLength = JsonEncodedText.Encode("StepLength");
    private static readonly JsonEncodedText PropName_Name = JsonEncodedText.Encode("Name");
    private static readonly JsonEncodedText PropName_DescriptionOrName = JsonEncodedText.Encode("DescriptionOrName");
    private static readonly JsonEncodedText PropName_Restriction = JsonEncodedText.Encode("Restriction");
    private static readonly JsonEncodedText PropName_SupportsRestrictions = JsonEncodedText.Encode("SupportsRestrictions");
    private static readonly JsonEncodedText PropName_Error = JsonEncodedText.Encode("Error");
    private static readonly JsonEncodedText PropName_TypeName = JsonEncodedText.Encode("TypeName");
    private static readonly JsonEncodedText PropName_BaseName = JsonEncodedText.Encode("BaseName");
    private static readonly JsonEncodedText PropName_InstanceType = JsonEncodedText.Encode("InstanceType");
    private static readonly JsonEncodedText PropName_ChannelId = JsonEncodedText.Encode("ChannelId");
    /// <summary>
    /// Value is also the start of ValueAsInteger and ValueAsZeroIfMissing. Property lookup compares
    /// whole names, so a shared prefix does not cause one name to match another.
    /// </summary>
    private static readonly JsonEncodedText PropName_Value = JsonEncodedText.Encode("Value");
    private static readonly JsonEncodedText PropName_HelpText = JsonEncodedText.Encode("HelpText");
    private static readonly JsonEncodedText PropName_Entries = JsonEncodedText.Encode("Entries");
    private static readonly JsonEncodedText PropName_Lists = JsonEncodedText.Encode("Lists");
    private static readonly JsonEncodedText PropName_AnalysisChannelId = JsonEncodedText.Encode("AnalysisChannelId");
    private static readonly JsonEncodedText PropName_Identifier = JsonEncodedText.Encode("Identifier");
    private static readonly JsonEncodedText PropName_Frequency = JsonEncodedText.Encode("Frequency");
    private static readonly JsonEncodedText PropName_Calendar = JsonEncodedText.Encode("Calendar");
    private static readonly JsonEncodedText PropName_Items = JsonEncodedText.Encode("Items");
    private static readonly JsonEncodedText PropName_SettingsId = JsonEncodedText.Encode("SettingsId");
    private static readonly JsonEncodedText PropName_ErrorMessage = JsonEncodedText.Encode("ErrorMessage");
    private static readonly JsonEncodedText PropName_MetaAttributes = JsonEncodedText.Encode("MetaAttributes");
    private static readonly JsonEncodedText PropName_Series = JsonEncodedText.Encode("Series");
    private static readonly JsonEncodedText PropName_IsOrdinal = JsonEncodedText.Encode("IsOrdinal");
    private static readonly JsonEncodedText PropName_ListId = JsonEncodedText.Encode("ListId");
    private static readonly JsonEncodedText PropName_ChannelIds = JsonEncodedText.Encode("ChannelIds");
    private static readonly JsonEncodedText PropName_ListMeta = JsonEncodedText.Encode("ListMeta");
    /// <summary>
    /// ManuscriptPropertyStore is the longest name here. Because JsonEncodedText holds it already
    /// encoded, each write costs only a byte copy, whatever the length.
    /// </summary>
    private static readonly JsonEncodedText PropName_ManuscriptPropertyStore = JsonEncodedText.Encode("ManuscriptPropertyStore");
    private static readonly JsonEncodedText PropName_Channels = JsonEncodedText.Encode("Channels");
    private static readonly JsonEncodedText PropName_KeyValue = JsonEncodedText.Encode("KeyValue");
    private static readonly JsonEncodedText PropName_ResultMeta = JsonEncodedText.Encode("ResultMeta");
    private static readonly JsonEncodedText PropName_IsInputError = JsonEncodedText.Encode("IsInputError");
    private static readonly JsonEncodedText PropName_Meta = JsonEncodedText.Encode("Meta");
    private static readonly JsonEncodedText PropName_Family = JsonEncodedText.Encode("Family");
    private static readonly JsonEncodedText PropName_AttributeKey = JsonEncodedText.Encode("AttributeKey");
    /// <summary>
    /// Case-insensitive reading does not merge these names with Value, because they differ in
    /// letters and not only in case.
    /// </summary>
    private static readonly JsonEncodedText PropName_ValueAsInteger = JsonEncodedText.Encode("ValueAsInteger");
    private static readonly JsonEncodedText PropName_ValueAsZeroIfMissing = JsonEncodedText.Encode("ValueAsZeroIfMissing");
    private static readonly JsonEncodedText PropName_IsMissing = JsonEncodedText.Encode("IsMissing");
    private static readonly JsonEncodedText PropName_IsForecast = JsonEncodedText.Encode("IsForecast");
    private static readonly JsonEncodedText PropName_IsRevision = JsonEncodedText.Encode("IsRevision");
    private static readonly JsonEncodedText PropName_IsError = JsonEncodedText.Encode("IsError");
    private static readonly JsonEncodedText PropName_IsTrue = JsonEncodedText.Encode("IsTrue");
    private static readonly JsonEncodedText PropName_Properties = JsonEncodedText.Encode("Properties");
    private static readonly JsonEncodedText PropName_IsEmpty = JsonEncodedText.Encode("IsEmpty");
    /// <summary>
    /// A new name needs its own field with a unique spelling. Two fields that differ only in case
    /// would each be written as given, but these options could not tell them apart when reading.
    /// </summary>
    private static readonly JsonEncodedText PropName_HasDate = JsonEncodedText.Encode("HasDate");
    private static readonly JsonEncodedText PropName_HasMonth = JsonEncodedText.Encode("HasMonth");
    private static readonly JsonEncodedText PropName_HasYear = JsonEncodedText.Encode("HasYear");
    private static readonly JsonEncodedText PropName_HasPeriod = JsonEncodedText.Encode("HasPeriod");
    private static readonly JsonEncodedText PropName_HasIndex = JsonEncodedText.Encode("HasIndex");
    private static readonly JsonEncodedText PropName_IsRelative = JsonEncodedText.Encode("IsRelative");
    private static readonly JsonEncodedText PropName_RelativeUnit = JsonEncodedText.Encode("RelativeUnit");
    private static readonly JsonEncodedText PropName_WorksWithOrdinal = JsonEncodedText.Encode("WorksWithOrdinal");
    private static readonly JsonEncodedText PropName_PrimaryName = JsonEncodedText.Encode("PrimaryName");
    private static readonly JsonEncodedText PropName_EntityType = JsonEncodedText.Encode("EntityType");
    private static readonly JsonEncodedText PropName_Observations = JsonEncodedText.Encode("Observations");
    private static readonly JsonEncodedText PropName_Labels = JsonEncodedText.Encode("Labels");
    private static readonly JsonEncodedText PropName_StartDate = JsonEncodedText.Encode("StartDate");
    private static readonly JsonEncodedText PropName_StartIndex = JsonEncodedText.Encode("StartIndex");
    private static readonly JsonEncodedText PropName_Count = JsonEncodedText.Encode("Count");
    private static readonly JsonEncodedText PropName_ValidIndexRange = JsonEncodedText.Encode("ValidIndexRange");
    private static readonly JsonEncodedText PropName_IsAnyTimeSkipped = JsonEncodedText.Encode("IsAnyTimeSkipped");
    private static readonly JsonEncodedText PropName_DayMask = JsonEncodedText.Encode("DayMask");
    private static readonly JsonEncodedText PropName_Key = JsonEncodedText.Encode("Key");
    /// <summary>
    /// Item1 and Item2 are the member names of .NET tuple types. Writing through these fields gives
    /// the same keys that the reflection-based serializer emits for the properties of a Tuple.
    /// </summary>
    private static readonly JsonEncodedText PropName_Item1 = JsonEncodedText.Encode("Item1");
    private static readonly JsonEncodedText PropName_Item2 = JsonEncodedText.Encode("Item2");
}
