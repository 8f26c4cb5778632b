using System.Text.Json.Serialization;

namespace ZallaRen.ClientContract.Publish;

/// <summary>
/// Root polymorphic type for error responses.
/// Serialized to JSON with a <c>$resourceerror-type</c> discriminator property.
/// </summary>
[JsonPolymorphic(
    TypeDiscriminatorPropertyName = "$resourceerror-type",
    UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FailSerialization,
    IgnoreUnrecognizedTypeDiscriminators = true)]
[JsonDerivedType(typeof(ResourceNotFoundError), "notfound")]
[JsonDerivedType(typeof(UnauthorizedError), "unauthorized")]
[JsonDerivedType(typeof(ForbiddenError), "forbidden")]
public record ResourceError;

/// <summary>The requested resource does not exist.</summary>
public record ResourceNotFoundError : ResourceError;

/// <summary>The caller is not authenticated.</summary>
public record UnauthorizedError : ResourceError;

/// <summary>
/// The caller lacks permission to access the resource.
/// </summary>
public record ForbiddenError(bool DataSharingIsNotAccepted, bool RequiresAddressBookConsent) : ResourceError;
