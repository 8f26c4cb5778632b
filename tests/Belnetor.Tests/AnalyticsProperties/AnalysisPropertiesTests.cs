/*
 * Tests for how analysis property records move in and out of AnalysisChannelProperties stores
 * through a shared Converter. A store keeps only values that differ from their defaults, and
 * loading a record resets any absent value to its default. Stored values can follow document
 * variables. Record sets are stored as nested records and matched back by ChannelId. Copying
 * between record sets goes through a RecordFactoryBase, which can refuse additions or choose the
 * type to create. The file also covers upgrading a legacy single conversion method and a JSON
 * round trip of whole AnalysisProperties.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Xunit;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties.Analyses.FrequencyConversion;
using ZallaRen.AnalyticsProperties.Analyses.Lag;
using ZallaRen.AnalyticsProperties.Analyses.Rebase;
using ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Analyses.Sort;
using ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.Common;
using ZallaRen.Common.Logging;

namespace Belnetor.Tests.AnalyticsProperties
{
    public class AnalysisPropertiesTests
    {
        /// <summary>
        /// One converter shared by every test. The NullLogger means conversions log nothing.
        /// </summary>
        private static readonly IConverter Converter = new Converter(NullLogger.Instance);

        [Fact]
        public void StoresOnlyValuesOtherThanTheirDefaultsAndLoadsDefaultsBack()
        {
            var store = new AnalysisChannelProperties("#ch1");
            var channel = new RebaseChannelProperties { Method = RebaseMethod.Absolute, BaseValue = 100 };

            // Method is not its default, so it is stored. BaseValue 100 is left out, because 100
            // is its default, as the load at the end shows.
            Assert.True(store.StoreRecord(channel, Converter));
            Assert.Equal(RebaseMethod.Absolute, store.GetPropertyObject("Method"));
            Assert.Null(store.GetPropertyObject("BaseValue"));

            // Going back to the default takes the value out of the store.
            channel.Method = RebaseMethod.None;
            Assert.True(store.StoreRecord(channel, Converter));
            Assert.Null(store.GetPropertyObject("Method"));

            // The target starts with values that are not defaults, to show that loading overwrites
            // them.
            var loaded = new RebaseChannelProperties { Method = RebaseMethod.Relative, BaseValue = 5 };
            store.LoadRecord(loaded, Converter);
            // Nothing is stored for Method or BaseValue, so both come back as their defaults: None
            // and 100.
            Assert.Equal(RebaseMethod.None, loaded.Method);
            Assert.Equal(100d, loaded.BaseValue);
        }

        [Fact]
        public void DocumentVariableDrivesTheValueThatItsSourceNames()
        {
            var store = new AnalysisChannelProperties("#ch1");
            // LengthSource names a document variable by its prefixed key, while Length holds a
            // value of 1.
            store.StoreRecord(new LagChannelProperties { Length = 1, LengthSource = DocumentVariable.VariablePrefix + "lag" }, Converter);
            // The dictionary is keyed by the prefixed name, the same string that LengthSource
            // holds.
            var variables = new Dictionary<string, DocumentVariable>
            {
                [DocumentVariable.VariablePrefix + "lag"] = new IntegerVariable { Name = "lag", Value = 4 },
            };

            // ApplyVariables is given the record type and rewrites the stored Length from the
            // variable the source names.
            store.ApplyVariables(typeof(LagChannelProperties), variables, Converter);

            var loaded = store.LoadRecord<LagChannelProperties>(Converter);
            Assert.Equal(4, loaded.Length);
            // The source stays after applying, so a later ApplyVariables follows the variable
            // again.
            Assert.Equal(DocumentVariable.VariablePrefix + "lag", loaded.LengthSource);
        }

        [Fact]
        public void SourceNamingAMissingVariableIsDroppedAndTheStoredValueKept()
        {
            var store = new AnalysisChannelProperties("#ch1");
            store.StoreRecord(new LagChannelProperties { Length = 3, LengthSource = DocumentVariable.VariablePrefix + "gone" }, Converter);

            // No variables exist at all, so the source matches nothing.
            store.ApplyVariables(typeof(LagChannelProperties), new Dictionary<string, DocumentVariable>(), Converter);

            var loaded = store.LoadRecord<LagChannelProperties>(Converter);
            Assert.Equal(3, loaded.Length);
            // The dangling source is cleared, and the value of 3 stored earlier survives.
            Assert.Null(loaded.LengthSource);
        }

        [Fact]
        public void RecordSetIsMatchedToItsStoredChannelsById()
        {
            var lags = new VectorAutoregressionLagDefinitions();
            lags.Lags.Add(new VectorAutoregressionLagDefinition { Index = 1 });
            // Each definition has its own ChannelId, and the assertions below match on these ids.
            // The second definition also stores a value that is not its default (IsLagged false).
            lags.Lags.Add(new VectorAutoregressionLagDefinition { Index = 2, IsLagged = false });
            var store = new AnalysisChannelProperties("EndogenousLags");
            store.StoreNestedRecord(lags, Converter);

            // The first record is kept (and updated), the stale one goes, the missing one is made.
            var target = new VectorAutoregressionLagDefinitions();
            // This shares the first stored id but has a different Index, so it should be kept and
            // overwritten.
            var kept = new VectorAutoregressionLagDefinition { ChannelId = lags.Lags[0].ChannelId, Index = 9 };
            target.Lags.Add(kept);
            // Its own id matches nothing stored, so it is stale.
            target.Lags.Add(new VectorAutoregressionLagDefinition { Index = 5 });
            store.LoadRecord(target, Converter);

            // Two records: the matched one kept, the stale one removed, and one created for the
            // second stored id.
            Assert.Equal(2, target.Lags.Count);
            Assert.Same(kept, target.Lags[0]);
            Assert.Equal(1, kept.Index);
            Assert.Equal(lags.Lags[1].ChannelId, target.Lags[1].ChannelId);
            Assert.Equal(2, target.Lags[1].Index);
            // The created record takes the stored value that is not a default, as well as its id.
            Assert.False(target.Lags[1].IsLagged);
        }

        [Fact]
        public void MatrixOrderComesBackByChannelIdWithItsDefaults()
        {
            var order = new SeriesMatrixOrderDefinitions();
            order.Order.Add(new SeriesMatrixOrderDefinition { MatrixIndex = 2, DisplayIndex = 0 });
            // MatrixIndex -1 is stored for the second definition, and it must come back onto the
            // matching instance.
            order.Order.Add(new SeriesMatrixOrderDefinition { MatrixIndex = -1, DisplayIndex = 1 });
            var store = new AnalysisChannelProperties("ColumnOrder");
            store.StoreNestedRecord(order, Converter);

            var target = new SeriesMatrixOrderDefinitions();
            var kept = new SeriesMatrixOrderDefinition { ChannelId = order.Order[1].ChannelId, MatrixIndex = 7 };
            // A default definition with no stored match comes first, and the matching one comes
            // second.
            target.Order.Add(new SeriesMatrixOrderDefinition());
            target.Order.Add(kept);
            store.LoadRecord(target, Converter);

            Assert.Equal(2, target.Order.Count);
            // The result follows the stored order, so the kept instance moves from second place to
            // first.
            Assert.Same(kept, target.Order[0]);
            Assert.Equal(-1, kept.MatrixIndex);
            Assert.Equal(order.Order[0].ChannelId, target.Order[1].ChannelId);
            // The created record takes the first stored id and its MatrixIndex of 2.
            Assert.Equal(2, target.Order[1].MatrixIndex);
        }

        [Fact]
        public void ARefusedNewRecordTakesNoPlaceWhenARecordSetIsCopied()
        {
            var source = new FrequencyConversionTimeRanges();
            source.TimeRanges.Add(new FrequencyConversionTimeRangeDefinition { ChannelId = "new" });
            source.TimeRanges.Add(new FrequencyConversionTimeRangeDefinition { ChannelId = "kept" });
            var target = new FrequencyConversionTimeRanges();
            var kept = new FrequencyConversionTimeRangeDefinition { ChannelId = "kept" };
            target.TimeRanges.Add(kept);
            var factory = new RecordFactoryBase(null!);
            // Registers how a time-range definition is created when a copy needs a new one.
            factory.RegisterType<FrequencyConversionTimeRangeDefinition>(_ => new FrequencyConversionTimeRangeDefinition());

            // The callback refuses every addition. The returned disposable scopes the refusal to
            // this using block.
            using (factory.UseShouldAddCallback((_, _) => false))
            {
                source.ApplyTo(target, factory);
            }

            // "new" was refused, so the target holds only the existing "kept" instance, with no
            // placeholder left in its place.
            Assert.Same(kept, Assert.Single(target.TimeRanges));
        }

        [Fact]
        public void CopiedSectionKeepsItsChildBlocks()
        {
            var document = new DocumentProperties();
            var section = new SectionProperties { AnalysisChannelId = "s" };
            section.Channels.Add(new SectionProperties { AnalysisChannelId = "inner" });
            document.Channels.Add(section);
            // As the binder's paginator makes a block for each source block.
            var factory = new RecordFactoryBase(null!);
            // Every block the copy needs is made as a SectionProperties, whatever the source block
            // is. The lambda's second argument is that source block.
            factory.RegisterType<BlockProperties, BlockProperties>((_, block) => new SectionProperties());

            var copied = new DocumentProperties();
            document.ApplyTo(copied, factory);

            // The copy holds one section, and the nested "inner" section came across with it, so
            // children are copied recursively.
            var copiedSection = Assert.IsType<SectionProperties>(Assert.Single(copied.Channels));
            Assert.Equal("inner", Assert.Single(copiedSection.Channels).AnalysisChannelId);
        }

        [Fact]
        public void ListWideLegacyConditionalPercentageChangeIsUpgraded()
        {
            // An older saved set holds only the list-wide single conversion method.
            var store = new AnalysisChannelProperties("InputProperties");
#pragma warning disable CS0618
            store.StoreRecord(new SeriesListInputProperties { FrequencyConversionMethod = FrequencyConversionMethod.ConditionalPercentageChange }, Converter);
#pragma warning restore CS0618

            var loaded = store.LoadRecord<SeriesListInputProperties>(Converter);

            // The single legacy method is spread to both conversion directions, to lower and to
            // higher frequency.
            Assert.Equal(ToLowerFrequencyConversionMethod.ConditionalPercentageChange, loaded.ToLowerFrequencyConversionMethod);
            Assert.Equal(ToHigherFrequencyConversionMethod.ConditionalPercentageChange, loaded.ToHigherFrequencyConversionMethod);
        }

        [Fact]
        public void DocumentPropertiesComeBackFromTheirJsonForm()
        {
            var properties = new AnalysisProperties(Guid.NewGuid());
            // A record stored on the properties themselves, at document level, as opposed to a
            // channel record.
            properties.StoreRecord(new SortProperties { ExcludeMissingRelativeObservations = true }, Converter);
            var channel = properties.GetOrCreateChannelProperties("#ch1");
            channel.StoreRecord(new RebaseChannelProperties { Method = RebaseMethod.Relative, BaseValue = 1.5, RelativeChannel = "#ch2" }, Converter);
            // The channel's record is written before the channel is stored back into the
            // properties.
            properties.StoreChannelProperties(channel);
            var options = new JsonSerializerOptions();
            // The JSON converter uses the same Converter as the stores, so the values written and
            // read match.
            options.Converters.Add(new AnalysisPropertiesJsonConverter(Converter));

            var json = JsonSerializer.Serialize(properties, options);
            var read = JsonSerializer.Deserialize<AnalysisProperties>(json, options);

            // The id, the document-level record and every channel value must survive the round
            // trip.
            Assert.Equal(properties.Id, read.Id);
            Assert.True(read.LoadRecord<SortProperties>(Converter).ExcludeMissingRelativeObservations);
            var readChannel = read.GetChannelProperties("#ch1").LoadRecord<RebaseChannelProperties>(Converter);
            Assert.Equal(RebaseMethod.Relative, readChannel.Method);
            Assert.Equal(1.5, readChannel.BaseValue);
            Assert.Equal("#ch2", readChannel.RelativeChannel);
        }
    }
}
