/*
 * Holds one series-list channel: a series expression, the description mode (Auto by default) with
 * custom description text, a description entity, analysis text and a dummy flag. The expression
 * setter trims its input, while the other setters go through UpdateProperty.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListChannelProperties : PropertyChangedBase
    {
        private string m_seriesExpression;
        private ExpressionDescriptionMode m_expressionDescriptionMode;
        private string m_customDescription;
        private string m_descriptionEntity;
        private string m_analysisText;
        private bool m_dummy;

        [ManuscriptProperty("Series expression")]
        public string SeriesExpression
        {
            get
            {
                return m_seriesExpression;
            }
            set
            {
                // This compares the raw value with the stored trimmed one. Setting " a " while "a"
                // is stored still passes, stores "a" again and raises a notification, while
                // setting the identical string does neither.
                if (value != m_seriesExpression)
                {
                    // Null stays null through the null-conditional, while whitespace-only input
                    // becomes an empty string.
                    m_seriesExpression = value?.Trim();
                    // Raised directly because the stored value is the trimmed one, not the value
                    // that was passed in.
                    OnPropertyChanged(nameof(SeriesExpression));
                }
            }
        }

        [ManuscriptProperty("Dummy used to not remove channels that gets an empty expression with default description")]
        public bool Dummy
        {
            get
            {
                return m_dummy;
            }
            set
            {
                UpdateProperty(ref m_dummy, value);
            }
        }

        [ManuscriptProperty("Series expression description mode", Default = ExpressionDescriptionMode.Auto)]
        public ExpressionDescriptionMode ExpressionDescriptionMode
        {
            get
            {
                return m_expressionDescriptionMode;
            }
            set
            {
                UpdateProperty(ref m_expressionDescriptionMode, value);
            }
        }

        [ManuscriptProperty("Series expression description mode")]
        public string CustomDescription
        {
            get
            {
                return m_customDescription;
            }
            set
            {
                UpdateProperty(ref m_customDescription, value);
            }
        }

        [ManuscriptProperty("Series expression description entity")]
        public string DescriptionEntity
        {
            get
            {
                return m_descriptionEntity;
            }
            set
            {
                UpdateProperty(ref m_descriptionEntity, value);
            }
        }

        [ManuscriptProperty("Series expression analysis text")]
        public string AnalysisText
        {
            get
            {
                return m_analysisText;
            }
            set
            {
                UpdateProperty(ref m_analysisText, value);
            }
        }

    }
}
