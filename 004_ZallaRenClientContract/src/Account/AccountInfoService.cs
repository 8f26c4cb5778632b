/*
 * Declares the asynchronous contract for account queries (access checks, EULA status and consent,
 * user identity and an address book), plus the records those calls return and a JSON-mapped
 * consumer record.
 */
namespace ZallaRen.ClientContract.Account;

using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

public interface IAccountInfoService
{
    Task<bool> CanPublishPublicAssets();
    Task<bool> HasAccess(string accessName);
    /// <summary>
    /// Takes a params array, so callers may pass names one by one or as a single array, and it
    /// returns names rather than a boolean.
    /// </summary>
    Task<string[]> GetAccessList2(params string[] accessNames);
    Task<bool> HasAccessToAny(string[] accessNames);
    Task<EulaStatusResult> GetEulaStatus();
    Task<string> GetUserName();
    Task<string> GetDisplayName();
    Task<ConsentToEulaResult> ConsentToEula(
        string documentVersion,
        string firstName,
        string lastName,
        string companyName,
        string jobRole,
        string organisationType,
        string location,
        string phoneNumber,
        bool agreeingToMarketingEmail,
        string browserUserAgent);
    Task RevokeEula();
    Task<int> GetGkUserId();
    Task<Dictionary<string, string>> GetAddressBook();
}

public record ConsentToEulaResult(bool Saved, string Message);

/// <summary>
/// UnSubscribed is nullable, so callers must treat null as a third state apart from true and false.
/// </summary>
public record EulaStatusResult(bool Accepted, bool? UnSubscribed);

/// <summary>
/// System.Text.Json maps snake_case names such as gkuser_id onto these properties, and the string
/// properties start empty when the JSON omits them.
/// </summary>
public record ConsumerResponse
{
    [JsonPropertyName("gkuser_id")]
    public int GkuserId { get; set; }

    [JsonPropertyName("crm_id")]
    public int CrmId { get; set; }

    [JsonPropertyName("active")]
    public bool Active { get; set; }

    [JsonPropertyName("created")]
    public bool Created { get; set; }

    [JsonPropertyName("reason")]
    public string Reason { get; set; } = string.Empty;

    [JsonPropertyName("is_in_address_book")]
    public bool IsInAddressBook { get; set; }

    [JsonPropertyName("full_name")]
    public string FullName { get; set; } = string.Empty;
}
