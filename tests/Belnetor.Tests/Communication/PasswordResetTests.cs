using System.Net;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.PasswordReset;
using Xunit;

namespace Belnetor.Tests.Communication;

/// <summary>
/// The settings dialog's request for a temporary password, sent before the user can sign in.
/// </summary>
public sealed class PasswordResetTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public PasswordResetTests(DataServerFixture server) => m_server = server;

    [Fact]
    public void A_reset_is_asked_for_without_a_session_and_fails_for_a_user_the_server_does_not_know()
    {
        // The wrong password: the request must not need a sign-in.
        var handler = new PasswordResetHandler(DataServerFixture.CreateConnector(m_server.Configuration(password: "wrong")));

        handler.RequestPasswordReset("demo");

        var error = Assert.Throws<WebConnectorException>(() => handler.RequestPasswordReset("nobody"));
        Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
    }
}
