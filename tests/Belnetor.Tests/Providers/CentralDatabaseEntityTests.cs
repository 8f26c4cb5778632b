/*
 * Loads a dictionary of three attributes from XML, builds the entity over it, loads a series
 * element and checks the typed meta attributes that result. Each meta attr is matched against the
 * dictionary: the name "scale" still reaches "Scale" and is typed Int32, a value list gives one
 * value per value element, a list separator splits the text, and a name the dictionary lacks is
 * dropped. The primname attribute also appears as PrimName beside an EntityType of TimeSeries, and
 * the loaded meta is read-only.
 */
using System.Xml.Linq;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using Xunit;

namespace Belnetor.Tests.Providers;

// A central database series entity read from the server's XML form, its meta attributes typed
// through the attribute dictionary.
public sealed class CentralDatabaseEntityTests
{
    [Fact]
    public void LoadsTypedMetaAttributesAndSkipsUnknownOnes()
    {
        var collection = DictionaryAttributeCollection.LoadFromXml(XElement.Parse(
            """
            <dictionary>
              <attribute id="Scale" serverId="1" type="Int32" />
              <attribute id="Region" serverId="2" usesValueList="true" />
              <attribute id="Keywords" serverId="3" listSeparator=";" />
            </dictionary>
            """));
        // The entity gets its attribute dictionary and converter at construction, before any XML
        // is loaded, because the load types each value through them.
        var entity = new CentralDatabaseEntity(new TestAttributeSource(collection), NullLogger.Instance, new Converter(NullLogger.Instance));

        ((IXmlLoadSave)entity).LoadFromXml(XElement.Parse(
            """
            <series xmlns="http://schemas.garderen.eu/2010/series" primname="gdp_se">
              <MetaProperties><meta>
                <attr name="scale">3</attr>
                <attr name="Region"><value>se</value><value>no</value></attr>
                <attr name="Keywords">gdp;growth</attr>
                <attr name="NotInDictionary">x</attr>
              </meta></MetaProperties>
            </series>
            """));

        var meta = ((IEntityContent)entity).MetaAttributes;
        Assert.Equal("gdp_se", ((IEntity)entity).PrimaryName);
        Assert.Equal(3, meta.GetFirstValue<int>("Scale"));
        Assert.Equal(new object[] { "se", "no" }, meta.GetValues("Region"));
        Assert.Equal(new object[] { "gdp", "growth" }, meta.GetValues("Keywords"));
        Assert.False(meta.HasAttribute("NotInDictionary"));
        Assert.Equal("gdp_se", meta.GetFirstValue<string>("PrimName"));
        Assert.Equal("TimeSeries", meta.GetFirstValue<string>("EntityType"));
        Assert.True(meta.IsReadOnly);
    }
}
