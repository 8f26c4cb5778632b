/*
 * Builds the attribute dictionary source from a file loader over a signed-in connector, using the
 * shared server configuration, and reads the region attribute from it.
 */
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities;
using Xunit;

namespace Belnetor.Tests.Communication;

// The server's attribute dictionary, as titles and meta attribute lists read it: an attribute's list value shows its description.
public sealed class AttributeDictionaryTests : IClassFixture<DataServerFixture>
{
    private readonly DictionaryAttributeCollectionSource m_source;

    public AttributeDictionaryTests(DataServerFixture server)
    {
        // The source is created anew for each test, and AttributeCollectionAsync is awaited again
        // at every use.
        m_source = new DictionaryAttributeCollectionSource(DataServerFixture.CreateFileLoader(DataServerFixture.CreateConnector(server.Configuration())));
    }

    [Fact]
    public async Task A_list_value_shows_its_description_and_other_text_shows_itself()
    {
        var region = (await m_source.AttributeCollectionAsync)["region"];

        Assert.Equal("Germany", await region.GetValuePresentationText("DE"));
        // A value that is not in the list is shown as given rather than failing.
        Assert.Equal("XX", await region.GetValuePresentationText("XX"));
        Assert.Equal(8, region.GetValueList().Count);
        // An unknown attribute name makes TryGetValue return false rather than throwing.
        Assert.False((await m_source.AttributeCollectionAsync).TryGetValue("NoSuchAttribute", out _));
    }
}
