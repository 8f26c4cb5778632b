using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Communication.AccountInformation;
using Xunit;

namespace Belnetor.Tests.Communication;

// The start page's add-on datasets: the tree from the account information endpoint, with the packages the user owns active.
public sealed class AddOnDatabaseTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public AddOnDatabaseTests(DataServerFixture server) => m_server = server;

    [Fact]
    public async Task The_packages_that_the_user_owns_are_active()
    {
        var provider = new AddOnDatabaseProvider(DataServerFixture.CreateConnector(m_server.Configuration()));

        var groups = (await provider.GetAddOnDatabases()).Classifications.Single().Items;

        Assert.Equal(["OECD", "IMF"], groups.Select(g => g.Name));
        Assert.Equal([true, false], groups[0].Items.Select(p => p.Active));
        Assert.False(groups[1].Items.Single().Active);
    }
}
