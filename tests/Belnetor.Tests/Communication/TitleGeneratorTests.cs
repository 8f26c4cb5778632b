/*
 * Builds a title generator over a hand-made entity definition collection and an attribute source
 * with an empty dictionary, then checks the titles of single entities and the common and unique
 * title parts of several. TimeSeries names Region, Concept and Unit as its title attributes, in
 * that order, while Label names none.
 */
using System.Xml.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using Xunit;

namespace Belnetor.Tests.Communication;

/// <summary>
/// Titles assembled from the title attributes that the entity dictionary names for a type.
/// </summary>
public sealed class TitleGeneratorTests
{
    private sealed class Definitions : IEntityDefinitionCollectionSource
    {
        /// <summary>
        /// The same collection backs both the property and the completed task, so what
        /// CreateGenerator loads into it is seen through either.
        /// </summary>
        public EntityDefinitionCollection EntityDefinitionCollection { get; } = new();

        public Task<EntityDefinitionCollection> EntityDefinitionCollectionAsync => Task.FromResult(EntityDefinitionCollection);
    }

    private static TitleGenerator CreateGenerator()
    {
        var definitions = new Definitions();
        definitions.EntityDefinitionCollection.LoadFromXml(XElement.Parse(
            "<entities><entity name='TimeSeries' id='1'><title><attr>Region</attr><attr>Concept</attr><attr>Unit</attr></title></entity>" +
            "<entity name='Label' id='2'><title/></entity></entities>"));
        return new TitleGenerator(definitions, new TestAttributeSource(new EmptyDictionaryAttributeCollection()));
    }

    private static MetaAttributeCollection Meta(params (string Name, object Value)[] attributes)
    {
        var meta = new MetaAttributeCollection();
        foreach (var (name, value) in attributes)
        {
            meta.Add(name, value);
        }
        return meta;
    }

    [Fact]
    public async Task A_title_joins_the_title_attributes_in_the_types_order_without_the_excluded_ones()
    {
        var generator = CreateGenerator();
        var meta = Meta(("Unit", "USD"), ("Concept", new StringWithTranslation("GDP", "国内生产总值")), ("Region", "United States"), ("Source", "BEA"));

        // The attributes were added as Unit, Concept, Region, Source, but the title follows the
        // type's order and joins parts with a comma and a space; Source is not a title attribute.
        // Excluding Unit and asking for Chinese drops USD and picks the translation held in the
        // Concept value.
        Assert.Equal("United States, GDP, USD", await generator.GetTitleForEntity("TimeSeries", meta));
        Assert.Equal("United States, 国内生产总值", await generator.GetTitleForEntity("TimeSeries", meta, ["Unit"], Language.Chinese, CancellationToken.None));
        // Complete adds the entity's other attributes after the title attributes.
        Assert.Equal("United States, GDP, USD, BEA",
            await generator.GetTitleForEntity("TimeSeries", meta, [], TitleGenerationFlags.Complete, CancellationToken.None));
        // A type without title attributes is titled by the entity's full description.
        Assert.Equal("Total", await generator.GetTitleForEntity("Label", Meta(("FullDescription", "Total"), ("ValueId", 3))));
    }

    [Fact]
    public async Task Entities_share_a_common_title_and_keep_their_unique_parts()
    {
        var generator = CreateGenerator();
        var nominal = Meta(("Region", "United States"), ("Concept", "GDP"), ("Unit", "USD"));
        var real = Meta(("Region", "United States"), ("Concept", "Real GDP"), ("Unit", "USD"));

        var result = await generator.GetCommonAndUniqueTitlesForEntities("TimeSeries", [nominal, real]);
        // Region and Unit are equal in both entities, so they form the common title in the type's
        // order. Concept differs, so each entity's unique title is its Concept.
        Assert.Equal("United States, USD", result.CommonTitle);
        Assert.Equal(["GDP", "Real GDP"], result.UniqueTitles);

        // Two entities with the same title: Avoid gives each its whole title, Accept leaves them empty.
        var avoided = await generator.GetCommonAndUniqueTitlesForEntities("TimeSeries", [nominal, nominal.Clone()]);
        Assert.Equal("", avoided.CommonTitle);
        Assert.Equal(["United States, GDP, USD", "United States, GDP, USD"], avoided.UniqueTitles);
        var accepted = await generator.GetCommonAndUniqueTitlesForEntities("TimeSeries", [nominal, nominal.Clone()], null, EmptyTitleTreatment.Accept);
        Assert.Equal("United States, GDP, USD", accepted.CommonTitle);
        Assert.Equal(["", ""], accepted.UniqueTitles);
    }
}
