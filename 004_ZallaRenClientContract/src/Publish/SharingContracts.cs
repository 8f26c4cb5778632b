namespace ZallaRen.ClientContract.Publish;

/// <summary>
/// Invitation target; neither string is validated by this record.
/// </summary>
public record InviteInfo(string Email, string FullName);

/// <summary>
/// Reason for a failed access-settings save.
/// </summary>
public sealed record SaveAccessSettingsError(string Reason);
