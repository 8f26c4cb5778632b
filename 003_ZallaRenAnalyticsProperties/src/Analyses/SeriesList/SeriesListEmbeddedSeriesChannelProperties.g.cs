using System;
using System.Collections.Immutable;
using ZallaRen.Common.Extensions;

#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    public class SeriesListEmbeddedSeriesChannelProperties : ChannelIdPropertiesBase, IGeneratedApplyProperties<SeriesListEmbeddedSeriesChannelProperties>, IGeneratedLoadRecord
    {
        private string? m_sourceId;
        private string? m_primaryName;
        private ZallaRen.Common.Entities.Revision? m_revision;
        private string? m_seriesData;

        [ManuscriptNestedProperty]
        public NestedItems<SeriesListEmbeddedMacroArgument> MacroArguments { get; } = new NestedItems<SeriesListEmbeddedMacroArgument>();

        [ManuscriptProperty("The source id.")]
        public string? SourceId
        {
            get => m_sourceId;
            set => UpdateProperty(ref m_sourceId, value);
        }

        [ManuscriptProperty("The primary name.")]
        public required string PrimaryName
        {
            get => m_primaryName!;
            set => UpdateProperty(ref m_primaryName, value!);
        }

        [ManuscriptProperty("The revision.")]
        public ZallaRen.Common.Entities.Revision? Revision
        {
            get => m_revision;
            set => UpdateProperty(ref m_revision, value);
        }

        [ManuscriptProperty("The series data.")]
        public required string SeriesData
        {
            get => m_seriesData!;
            set => UpdateProperty(ref m_seriesData, value!);
        }

        public ZallaRen.Common.Entities.ItemIdentifier Identifier => m_identifier ??= PrimaryName is { } name ? new(name, name, Revision) : throw new System.InvalidOperationException();

        private ZallaRen.Common.Entities.ItemIdentifier? m_identifier;
        private ZallaRen.Common.Entities.Series? m_series;

        [PresentationProperty]
        public ZallaRen.Common.Entities.Series? Series
        {
            get => m_series;
            set => UpdateProperty(ref m_series, value);
        }

#pragma warning disable CA1810
        static SeriesListEmbeddedSeriesChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<SeriesListEmbeddedSeriesChannelProperties>(ApplyVariablesGenerated);
        }
#pragma warning restore CA1810

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory? recordFactory, Func< object, string,bool> filter)
            => ApplyTo((SeriesListEmbeddedSeriesChannelProperties)target, recordFactory, filter);

        public virtual void ApplyTo(SeriesListEmbeddedSeriesChannelProperties target, IRecordFactory? recordFactory, Func<object?, string, bool>? filter = null)
        {
            if (target is null) { throw new ArgumentNullException(nameof(target)); }

            if (filter is null || filter(this, nameof(SourceId))) target.SourceId = SourceId;
            if (filter is null || filter(this, nameof(PrimaryName))) target.PrimaryName = PrimaryName;
            if (filter is null || filter(this, nameof(Revision))) target.Revision = Revision;
            if (filter is null || filter(this, nameof(SeriesData))) target.SeriesData = SeriesData;
            if (filter is null || filter(this, nameof(Series))) target.Series = Series;
            if (filter is null || filter(this, nameof(MacroArguments)))
            {
                var sourceValue = (MacroArguments ?? throw new ArgumentException("Nested property 'MacroArguments' in source must not be null."));
                var targetValue = (target.MacroArguments ?? throw new ArgumentException("Nested target property 'MacroArguments' must not be null because it does not have a setter."));
                ManuscriptUtilities.ApplyProperties2(sourceValue, targetValue, recordFactory, filter);
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables,
            ZallaRen.Common.IConverter                 __converter)
        {
            if (__store.TryGetNestedProperty(nameof(MacroArguments), out var nestedStore))
            {
                nestedStore.ApplyVariables(typeof(NestedItems<SeriesListEmbeddedMacroArgument>), __variables, __converter);
                __store.StoreProperty(nameof(MacroArguments), nestedStore.ManuscriptPropertyStore);
            }
            }
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory? __factory)
            => LoadRecordFromStoreGenerated(__store, __converter, __factory);

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory? __factory)
        {
            var param0Value = __store.GetPropertyObject(nameof(SourceId));
            if (param0Value is not null)
            {
                if (param0Value is string c0)
                {
                    SourceId = c0;
                }
                else
                {
                    SourceId =  __converter.ChangeType<string?>(param0Value);
                }
            }
            else if (this is IPropertyDefault sd0 && sd0.HasDefaultValue(nameof(SourceId)) && sd0.GetDefaultValue(nameof(SourceId)) is var d0)
            {
                if (d0 is string dc0)
                {
                    SourceId = dc0;
                }
                else if (d0 is not null)
                {
                    SourceId = __converter.ChangeType<string?>(d0);
                }
                else
                {
                    SourceId = null;
                }
            }
            else
            {
                SourceId = null;
            }

            var param1Value = __store.GetPropertyObject(nameof(PrimaryName));
            if (param1Value is not null)
            {
                if (param1Value is string c1)
                {
                    PrimaryName = c1;
                }
                else
                {
                    PrimaryName =  __converter.ChangeType<string>(param1Value);
                }
            }
            else if (this is IPropertyDefault sd1 && sd1.HasDefaultValue(nameof(PrimaryName)) && sd1.GetDefaultValue(nameof(PrimaryName)) is var d1)
            {
                if (d1 is string dc1)
                {
                    PrimaryName = dc1;
                }
                else if (d1 is not null)
                {
                    PrimaryName = __converter.ChangeType<string>(d1);
                }
                else
                {
                    PrimaryName = null!;
                }
            }
            else
            {
                PrimaryName = null!;
            }

            var param2Value = __store.GetPropertyObject(nameof(Revision));
            if (param2Value is not null)
            {
                if (param2Value is ZallaRen.Common.Entities.Revision c2)
                {
                    Revision = c2;
                }
                else
                {
                    Revision =  __converter.ChangeType<ZallaRen.Common.Entities.Revision?>(param2Value);
                }
            }
            else if (this is IPropertyDefault sd2 && sd2.HasDefaultValue(nameof(Revision)) && sd2.GetDefaultValue(nameof(Revision)) is var d2)
            {
                if (d2 is ZallaRen.Common.Entities.Revision dc2)
                {
                    Revision = dc2;
                }
                else if (d2 is not null)
                {
                    Revision = __converter.ChangeType<ZallaRen.Common.Entities.Revision?>(d2);
                }
            }
            else
            {
                Revision = (ZallaRen.Common.Entities.Revision?)__converter.CreateType(typeof(ZallaRen.Common.Entities.Revision?));
            }

            var param3Value = __store.GetPropertyObject(nameof(SeriesData));
            if (param3Value is not null)
            {
                if (param3Value is string c3)
                {
                    SeriesData = c3;
                }
                else
                {
                    SeriesData =  __converter.ChangeType<string>(param3Value);
                }
            }
            else if (this is IPropertyDefault sd3 && sd3.HasDefaultValue(nameof(SeriesData)) && sd3.GetDefaultValue(nameof(SeriesData)) is var d3)
            {
                if (d3 is string dc3)
                {
                    SeriesData = dc3;
                }
                else if (d3 is not null)
                {
                    SeriesData = __converter.ChangeType<string>(d3);
                }
                else
                {
                    SeriesData = null!;
                }
            }
            else
            {
                SeriesData = null!;
            }

            var param4 = __store.GetPropertyObject(nameof(MacroArguments)) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            var nestedItems4 = MacroArguments;
            if (nestedItems4 is not null)
            {
                var nestedStore = new AnalysisChannelProperties(nameof(MacroArguments), param4 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                nestedStore.LoadRecord<NestedItems<SeriesListEmbeddedMacroArgument>>(nestedItems4, __converter, __factory);
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
