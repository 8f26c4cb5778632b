using System.Xml.Linq;
using ZallaRen.EntityList;
using Xunit;

namespace Belnetor.Tests.Communication;

/// <summary>
/// An entity list document as My Lists saves it and the list properties read it back.
/// </summary>
public sealed class StaticEntityListTests
{
    [Fact]
    public void A_saved_entity_list_reads_back_with_its_descriptions_in_step_with_the_names()
    {
        XNamespace ns = "http://schemas.garderen.eu/2016/entitylist";
        var entityModel = new XElement(ns + "EntityModel", new XAttribute(ns + "Name", "Region"));
        new StaticEntityList("Region", [("us", "United States"), ("xx", null), ("de", "Germany")]).SaveToXml(entityModel);

        var list = new StaticAttributeEntityList(XElement.Parse(entityModel.ToString()));

        Assert.Equal("Region", list.EntityType);
        Assert.Equal(["us", "xx", "de"], list.EntityNames);
        Assert.Equal(["United States", null, "Germany"], list.EntityDescriptions);
    }
}
