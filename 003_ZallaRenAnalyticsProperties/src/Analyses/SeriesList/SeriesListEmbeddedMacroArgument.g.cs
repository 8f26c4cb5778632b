using System;
using System.Collections.Immutable;
using ZallaRen.Common.Extensions;

#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    public class SeriesListEmbeddedMacroArgument : ChannelIdPropertiesBase, IGeneratedApplyProperties<SeriesListEmbeddedMacroArgument>, IGeneratedLoadRecord
    {
        public SeriesListEmbeddedMacroArgument() { }

        public SeriesListEmbeddedMacroArgument(string sourceId, string identifier)
        {
            ChannelId = Manuscript.CreateChannelId();
            this.SourceId = sourceId;
            this.Identifier = identifier;
        }
        private string? m_identifier;
        private string? m_sourceId;

        [ManuscriptProperty("The source id.")]
        public string SourceId
        {
            get => m_sourceId!;
            set => UpdateProperty(ref m_sourceId, value!);
        }

        [ManuscriptProperty("The identifier.")]
        public string Identifier
        {
            get => m_identifier!;
            set => UpdateProperty(ref m_identifier, value!);
        }

#pragma warning disable CA1810
        static SeriesListEmbeddedMacroArgument()
        {
            ManuscriptUtilities.RegisterApplyVariables<SeriesListEmbeddedMacroArgument>(ApplyVariablesGenerated);
        }
#pragma warning restore CA1810

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory? recordFactory, Func< object, string,bool> filter)
            => ApplyTo((SeriesListEmbeddedMacroArgument)target, recordFactory, filter);

        public virtual void ApplyTo(SeriesListEmbeddedMacroArgument target, IRecordFactory? recordFactory, Func<object?, string, bool>? filter = null)
        {
            if (target is null) { throw new ArgumentNullException(nameof(target)); }

            if (filter is null || filter(this, nameof(SourceId))) target.SourceId = SourceId;
            if (filter is null || filter(this, nameof(Identifier))) target.Identifier = Identifier;
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables,
            ZallaRen.Common.IConverter                 __converter)
        {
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
                    SourceId =  __converter.ChangeType<string>(param0Value);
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
                    SourceId = __converter.ChangeType<string>(d0);
                }
                else
                {
                    SourceId = null!;
                }
            }
            else
            {
                SourceId = null!;
            }

            var param1Value = __store.GetPropertyObject(nameof(Identifier));
            if (param1Value is not null)
            {
                if (param1Value is string c1)
                {
                    Identifier = c1;
                }
                else
                {
                    Identifier =  __converter.ChangeType<string>(param1Value);
                }
            }
            else if (this is IPropertyDefault sd1 && sd1.HasDefaultValue(nameof(Identifier)) && sd1.GetDefaultValue(nameof(Identifier)) is var d1)
            {
                if (d1 is string dc1)
                {
                    Identifier = dc1;
                }
                else if (d1 is not null)
                {
                    Identifier = __converter.ChangeType<string>(d1);
                }
                else
                {
                    Identifier = null!;
                }
            }
            else
            {
                Identifier = null!;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
