/*
 * Round-trips meta attribute collections through the serializer. The serializer looks each
 * attribute up in the dictionary that the fixture's server provides through a file loader, and
 * converts values to the types the dictionary gives.
 */
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities;
using Xunit;

namespace Belnetor.Tests.Communication;

// Meta attributes in the XML that documents embed, typed by the server's attribute dictionary, as the macro provider stores them.
public sealed class MetaAttributeSerializerTests : IClassFixture<DataServerFixture>
{
    private readonly MetaAttributeCollectionSerializer m_serializer;

    public MetaAttributeSerializerTests(DataServerFixture server)
    {
        var dictionary = new DictionaryAttributeCollectionSource(DataServerFixture.CreateFileLoader(DataServerFixture.CreateConnector(server.Configuration())));
        m_serializer = new MetaAttributeCollectionSerializer(new MetaAttributeSerializer(dictionary, new Converter(NullLogger.Instance), NullLogger.Instance));
    }

    [Fact]
    public void Known_attributes_come_back_as_they_were_written_and_unknown_ones_are_dropped()
    {
        var meta = new MetaAttributeCollection { { "Region", new List<object> { "us", "de" } }, { "Unit", "USD" }, { "NoSuchAttribute", "x" } };

        // Region's list must come back as its values in order and Unit as a single string.
        // NoSuchAttribute, which is absent from the dictionary, must not come back at all.
        var read = m_serializer.Deserialize(m_serializer.Serialize(meta, false));

        Assert.Equal(["us", "de"], read.GetValues("Region"));
        Assert.Equal("USD", read.GetFirstValue<string>("Unit"));
        Assert.False(read.HasAttribute("NoSuchAttribute"));
    }

    [Fact]
    public void An_attribute_given_twice_names_itself()
    {
        // The second element differs from the first only in case, yet it clashes with it. The
        // exception is expected to name Unit as the first element spells it.
        var exception = Assert.Throws<MetaAttributeAlreadyExistsException>(() => m_serializer.Deserialize("<meta><attr name=\"Unit\">USD</attr><attr name=\"unit\">EUR</attr></meta>"));

        Assert.Equal("Unit", exception.AttributeName);
    }
}
