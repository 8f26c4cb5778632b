using System;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Dtos;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

namespace ZallaRen.AccountSettings;

/// <summary>
/// Asks the server, before sign-in, how a user signs in: with the password that the settings hold
/// or through an external account provider, and which provider that is.
/// </summary>
public sealed class AccountInformationHandler : IAccountInformationHandler
{
    private sealed record LoginStatus(AccountLoginStatus Info, string Description);

    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerOptions.Web) { Converters = { new JsonStringEnumConverter() } };

    private readonly IWebConnectorNoLogin m_webConnector;
    private readonly Func<IConnectorConfiguration> m_configuration;

    public AccountInformationHandler(IWebConnectorNoLogin webConnector, Func<IConnectorConfiguration> configuration)
    {
        m_webConnector = webConnector;
        m_configuration = configuration;
    }

    public Task<(AccountLoginStatus Info, string Description)> GetAccountLoginStatus(CancellationToken cancellationToken)
    {
        return GetAccountLoginStatus(m_configuration().UserName, cancellationToken);
    }

    public async Task<(AccountLoginStatus Info, string Description)> GetAccountLoginStatus(string userName, CancellationToken cancellationToken)
    {
        var status = await Download<LoginStatus>("AccountLoginStatus?user=" + Uri.EscapeDataString(userName ?? string.Empty), cancellationToken).ConfigureAwait(false);
        return (status.Info, status.Description);
    }

    /// <summary>
    /// Null for a user who signs in with a password.
    /// </summary>
    public async Task<ExternalAuthenticatorInfo> GetAccountProviderDescription(string userName, CancellationToken cancellationToken)
    {
        try
        {
            return await Download<ExternalAuthenticatorInfo>("AccountProvider?user=" + Uri.EscapeDataString(userName ?? string.Empty), cancellationToken).ConfigureAwait(false);
        }
        catch (WebConnectorException e) when (e.StatusCode == HttpStatusCode.NotFound)
        {
            return null;
        }
    }

    /// <summary>
    /// True for a user who signs in through an external account provider; an unknown status is
    /// not.
    /// </summary>
    public static bool IsThirdParty(AccountLoginStatus? status)
    {
        return status is AccountLoginStatus.ThirdParty or AccountLoginStatus.ThirdPartyLoggedIn or AccountLoginStatus.ThirdPartyLoggedInButNeedsRefresh;
    }

    private async Task<T> Download<T>(string pathAndQuery, CancellationToken cancellationToken)
    {
        using var response = await m_webConnector.DownloadWithoutLoginAsync(pathAndQuery, JsonRequestData.Get(), null, cancellationToken).ConfigureAwait(false);
        WebConnectorExtensions.ThrowOnError(response);
        return await JsonSerializer.DeserializeAsync<T>(response.ResponseStream(), JsonOptions, cancellationToken).ConfigureAwait(false);
    }
}
