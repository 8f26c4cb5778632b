/*
 * Checks how the command-line handler sorts its arguments. The -Embedding switch sets the embedded
 * start mode, the /user and /proxy switches set credentials, and every other argument is kept as a
 * link in the order given.
 */
using ZallaRen.WpfClient.ClientCommon;
using Xunit;

namespace Belnetor.Tests.WpfClient;

public class CommandLineHandlerTests
{
    [Fact]
    public void OptionsSetTheStartupModeAndCredentialsAndOtherArgumentsBecomeLinks()
    {
        var handler = new CommandLineHandler(new[]
        {
            "-Embedding", "/user:anna", "/PROXYUSER:proxy", "/proxypassword:", "quanovel://cloud/list.mbnd", "report.mbnd"
        });

        Assert.True(handler.InitializeAsEmbedded);
        Assert.True(handler.HasCredentials);
        Assert.Equal("anna", handler.UserName);
        // Only /user was passed, so the password stays null. The empty /proxypassword: value below
        // gives an empty string instead, and /PROXYUSER in upper case still counts as the proxy
        // user.
        Assert.Null(handler.Password);
        Assert.True(handler.HasProxyCredentials);
        Assert.Equal(string.Empty, handler.ProxyPassword);
        Assert.Equal(2, handler.Links.Count);
        Assert.EndsWith("report.mbnd", handler.Links.Last().ToString());

        // With no arguments the mode and both credential flags stay false.
        var plain = new CommandLineHandler(Array.Empty<string>());
        Assert.False(plain.InitializeAsEmbedded || plain.HasCredentials || plain.HasProxyCredentials);
    }
}
