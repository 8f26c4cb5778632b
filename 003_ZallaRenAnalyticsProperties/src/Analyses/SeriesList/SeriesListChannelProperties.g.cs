using System;
using System.Collections.Immutable;
using ZallaRen.Common.Extensions;

#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    public class SeriesListChannelProperties : PropertyChangedBase, IGeneratedApplyProperties<SeriesListChannelProperties>, IGeneratedLoadRecord
    {
        private string?                      m_seriesExpression;
        private ExpressionDescriptionMode   m_expressionDescriptionMode;
        private string?                      m_customDescription;
        private string?                      m_descriptionEntity;
        private string?                      m_analysisText;
        private bool                         m_dummy;

        [ManuscriptProperty("Series expression")]
        public string? SeriesExpression
        {
            get
            {
                return m_seriesExpression;
            }
            set
            {
                if (value != m_seriesExpression)
                {
                    m_seriesExpression = value?.Trim();
                    OnPropertyChanged(nameof(SeriesExpression));
                }
            }
        }

        [ManuscriptProperty("Dummy used to not remove channels that gets an empty expression with default description")]
        public bool Dummy
        {
            get => m_dummy;
            set => UpdateProperty(ref m_dummy, value);
        }     

        [ManuscriptProperty("Series expression description mode", Default = ExpressionDescriptionMode.Auto)]
        public ExpressionDescriptionMode ExpressionDescriptionMode
        {
            get => m_expressionDescriptionMode;
            set => UpdateProperty(ref m_expressionDescriptionMode, value);
        }

        [ManuscriptProperty("Series expression description mode")]
        public string? CustomDescription
        {
            get => m_customDescription;
            set => UpdateProperty(ref m_customDescription, value);
        }

        [ManuscriptProperty("Series expression description entity")]
        public string? DescriptionEntity
        {
            get => m_descriptionEntity;
            set => UpdateProperty(ref m_descriptionEntity, value);
        }

        [ManuscriptProperty("Series expression analysis text")]
        public string? AnalysisText
        {
            get => m_analysisText;
            set => UpdateProperty(ref m_analysisText, value);
        }

#pragma warning disable CA1810
        static SeriesListChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<SeriesListChannelProperties>(ApplyVariablesGenerated);
        }
#pragma warning restore CA1810

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory? recordFactory, Func< object, string,bool> filter)
            => ApplyTo((SeriesListChannelProperties)target, recordFactory, filter);

        public virtual void ApplyTo(SeriesListChannelProperties target, IRecordFactory? recordFactory, Func<object?, string, bool>? filter = null)
        {
            if (target is null) { throw new ArgumentNullException(nameof(target)); }

            if (filter is null || filter(this, nameof(SeriesExpression))) target.SeriesExpression = SeriesExpression;
            if (filter is null || filter(this, nameof(Dummy))) target.Dummy = Dummy;
            if (filter is null || filter(this, nameof(ExpressionDescriptionMode))) target.ExpressionDescriptionMode = ExpressionDescriptionMode;
            if (filter is null || filter(this, nameof(CustomDescription))) target.CustomDescription = CustomDescription;
            if (filter is null || filter(this, nameof(DescriptionEntity))) target.DescriptionEntity = DescriptionEntity;
            if (filter is null || filter(this, nameof(AnalysisText))) target.AnalysisText = AnalysisText;
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables,
            ZallaRen.Common.IConverter                 __converter)
        {
            }
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory? __factory)
            => LoadRecordFromStoreGenerated(__store, __converter, __factory);

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory? __factory)
        {
            var param0Value = __store.GetPropertyObject(nameof(SeriesExpression));
            if (param0Value is not null)
            {
                if (param0Value is string c0)
                {
                    SeriesExpression = c0;
                }
                else
                {
                    SeriesExpression =  __converter.ChangeType<string?>(param0Value);
                }
            }
            else if (this is IPropertyDefault sd0 && sd0.HasDefaultValue(nameof(SeriesExpression)) && sd0.GetDefaultValue(nameof(SeriesExpression)) is var d0)
            {
                if (d0 is string dc0)
                {
                    SeriesExpression = dc0;
                }
                else if (d0 is not null)
                {
                    SeriesExpression = __converter.ChangeType<string?>(d0);
                }
                else
                {
                    SeriesExpression = null;
                }
            }
            else
            {
                SeriesExpression = null;
            }

            var param1Value = __store.GetPropertyObject(nameof(Dummy));
            if (param1Value is not null)
            {
                if (param1Value is bool c1)
                {
                    Dummy = c1;
                }
                else
                {
                    Dummy = __converter.ChangeType<bool>(param1Value);
                }
            }
            else if (this is IPropertyDefault sd1 && sd1.HasDefaultValue(nameof(Dummy)) && sd1.GetDefaultValue(nameof(Dummy)) is var d1)
            {
                if (d1 is bool dc1)
                {
                    Dummy = dc1;
                }
                else if (d1 is not null)
                {
                    Dummy = __converter.ChangeType<bool>(d1);
                }
            }
            else
            {
                Dummy = (bool)__converter.CreateType(typeof(bool));
            }

            var param2Value = __store.GetPropertyObject(nameof(ExpressionDescriptionMode));
            if (param2Value is not null)
            {
                if (param2Value is ExpressionDescriptionMode c2)
                {
                    ExpressionDescriptionMode = c2;
                }
                else
                {
                    ExpressionDescriptionMode =  __converter.ChangeType<ExpressionDescriptionMode>(param2Value);
                }
            }
            else if (this is IPropertyDefault sd2 && sd2.HasDefaultValue(nameof(ExpressionDescriptionMode)) && sd2.GetDefaultValue(nameof(ExpressionDescriptionMode)) is var d2)
            {
                if (d2 is ExpressionDescriptionMode dc2)
                {
                    ExpressionDescriptionMode = dc2;
                }
                else if (d2 is not null)
                {
                    ExpressionDescriptionMode = __converter.ChangeType<ExpressionDescriptionMode>(d2);
                }
            }
            else
            {
                ExpressionDescriptionMode = ExpressionDescriptionMode.Auto;
            }

            var param3Value = __store.GetPropertyObject(nameof(CustomDescription));
            if (param3Value is not null)
            {
                if (param3Value is string c3)
                {
                    CustomDescription = c3;
                }
                else
                {
                    CustomDescription =  __converter.ChangeType<string?>(param3Value);
                }
            }
            else if (this is IPropertyDefault sd3 && sd3.HasDefaultValue(nameof(CustomDescription)) && sd3.GetDefaultValue(nameof(CustomDescription)) is var d3)
            {
                if (d3 is string dc3)
                {
                    CustomDescription = dc3;
                }
                else if (d3 is not null)
                {
                    CustomDescription = __converter.ChangeType<string?>(d3);
                }
                else
                {
                    CustomDescription = null;
                }
            }
            else
            {
                CustomDescription = null;
            }

            var param4Value = __store.GetPropertyObject(nameof(DescriptionEntity));
            if (param4Value is not null)
            {
                if (param4Value is string c4)
                {
                    DescriptionEntity = c4;
                }
                else
                {
                    DescriptionEntity =  __converter.ChangeType<string?>(param4Value);
                }
            }
            else if (this is IPropertyDefault sd4 && sd4.HasDefaultValue(nameof(DescriptionEntity)) && sd4.GetDefaultValue(nameof(DescriptionEntity)) is var d4)
            {
                if (d4 is string dc4)
                {
                    DescriptionEntity = dc4;
                }
                else if (d4 is not null)
                {
                    DescriptionEntity = __converter.ChangeType<string?>(d4);
                }
                else
                {
                    DescriptionEntity = null;
                }
            }
            else
            {
                DescriptionEntity = null;
            }

            var param5Value = __store.GetPropertyObject(nameof(AnalysisText));
            if (param5Value is not null)
            {
                if (param5Value is string c5)
                {
                    AnalysisText = c5;
                }
                else
                {
                    AnalysisText =  __converter.ChangeType<string?>(param5Value);
                }
            }
            else if (this is IPropertyDefault sd5 && sd5.HasDefaultValue(nameof(AnalysisText)) && sd5.GetDefaultValue(nameof(AnalysisText)) is var d5)
            {
                if (d5 is string dc5)
                {
                    AnalysisText = dc5;
                }
                else if (d5 is not null)
                {
                    AnalysisText = __converter.ChangeType<string?>(d5);
                }
                else
                {
                    AnalysisText = null;
                }
            }
            else
            {
                AnalysisText = null;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
