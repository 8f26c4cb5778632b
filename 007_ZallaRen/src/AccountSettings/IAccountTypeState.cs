namespace ZallaRen.AccountSettings;

/// <summary>
///     Read/write state for the account type.
/// </summary>
public interface IAccountTypeState
{
    /// <summary>
    ///     Get/set role (i.e., DSAdmin).
    /// </summary>
    string? Role { get; set; }
}
