/*
 * Records for the snake_case JSON of a server access list and of an entry pairing that list with
 * allowed user ids.
 */
using System;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.PublishedAssets
{
    /// <summary>
    /// Uuid is bound to the "guid" key, both timestamps stay raw strings, and Label is the only
    /// nullable member.
    /// </summary>
    public sealed record class ServerAccessList(
        [property:JsonPropertyName("id")]
        int Id,
        [property: JsonPropertyName("guid")]
        Guid Uuid,
        [property: JsonPropertyName("crm_id")]
        int CrmId,
        [property: JsonPropertyName("description")]
        string Description,
        [property: JsonPropertyName("created_at")]
        string CreatedAt,
        [property: JsonPropertyName("last_update")]
        string LastUpdate,
        [property: JsonPropertyName("last_modified_by")]
        string LastModifiedBy,
        [property: JsonPropertyName("label")]
        string? Label
    );

    /// <summary>
    /// Record equality compares AllowedGkUserIds by array reference, so entries holding equal ids
    /// in separate arrays are unequal.
    /// </summary>
    public sealed record class ServerAccessListEntry(
        [property:JsonPropertyName("access_list")]
        ServerAccessList AccessList,
        [property: JsonPropertyName("allowed_gkuser_ids")]
        int[] AllowedGkUserIds
    );
}
