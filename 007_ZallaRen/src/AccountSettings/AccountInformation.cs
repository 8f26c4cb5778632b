using ZallaRen.Common.Dtos;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.AccountSettings;

/// <summary>
///     Status of account login.
/// </summary>
public enum AccountLoginStatus
{
    /// <summary>
    ///     Quanovel login.
    /// </summary>
    QuanovelLogin = 0,

    /// <summary>
    ///     Third party login.
    /// </summary>
    ThirdParty = 1,

    /// <summary>
    ///     Login to third party is active (recently logged in).
    /// </summary>
    ThirdPartyLoggedIn = 2,

    /// <summary>
    ///     Login to third party is active but needs refreshing.
    /// </summary>
    ThirdPartyLoggedInButNeedsRefresh = 3,
}

/// <summary>
///     Account information handler.
/// </summary>
public interface IAccountInformationHandler
{
    /// <summary>
    ///     Get the login status for a specific user.
    /// </summary>
    /// <param name="userName">User name.</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Account status.</returns>
    Task<(AccountLoginStatus Info, string Description)> GetAccountLoginStatus(string userName, CancellationToken cancellationToken);

    /// <summary>
    ///     Get the login status for the currently logged in user.
    /// </summary>
    /// <param name="cancellationToken"></param>
    Task<(AccountLoginStatus Info, string Description)> GetAccountLoginStatus(CancellationToken cancellationToken);

    /// <summary>
    ///     Get account provider information for a specific user.
    /// </summary>
    /// <param name="userName">User name.</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Description (name of OAUTH provider).</returns>
    Task<ExternalAuthenticatorInfo> GetAccountProviderDescription(string userName, CancellationToken cancellationToken);
}
